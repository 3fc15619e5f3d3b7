// Stand-in for the pendant shell's exception library: GeneralException and ExceptionHelp.
using System;

namespace DRAVEVIO.Robotics
{
    public class GeneralException : Exception
    {
        public GeneralException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}

namespace DRAVEVIO.Robotics.Dcl
{
    public static class ExceptionHelp
    {
        // Wraps ex, naming the class and method it came from, and throws it as a GeneralException.
        public static void GenerateException(object sender, string method, Exception ex)
        {
            throw new GeneralException(sender.GetType().Name + "." + method + ": " + ex.Message, ex);
        }

        public static void ReThrowException(object sender, string method, GeneralException ex)
        {
            throw ex;
        }

        // Reports ex on the console and lets the caller go on.
        public static void HandleException(object sender, string method, Exception ex)
        {
            Console.Error.WriteLine(sender.GetType().Name + "." + method + ": " + ex);
        }
    }
}
