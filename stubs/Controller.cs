// Stand-in for the robot controller's Dcl library: the configuration (Cfg) and the IO system.
// The controller is the folder DclBase.ControllerUrl, one file per configuration value at the
// path that is read, e.g. CONFIG/EIO/EIO_SIGNAL/<signal>/SignalType holding DI or DO.
using System;
using System.Collections.Generic;
using System.IO;

namespace DRAVEVIO.Robotics.Dcl
{
    public static class DclBase
    {
        public static string ControllerUrl { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "controller");
    }
}

namespace DRAVEVIO.Robotics.Dcl.Cfg
{
    public class Cfg : IDisposable
    {
        // Gives the value stored at path, empty where there is none.
        public void ReadData(string path, out string value)
        {
            value = File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
        }

        public void Dispose()
        {
        }
    }
}

namespace DRAVEVIO.Robotics.Dcl.IOSystem
{
    public enum IOFilterType
    {
        AllInputs,
        AllOutputs
    }

    public class IODataInfo
    {
        public string Name { get; set; }
    }

    public class IODataInfoCollection : List<IODataInfo>
    {
    }

    public class IOSystem : IDisposable
    {
        // Lists the signals whose SignalType is DI (AllInputs) or DO (AllOutputs), by name.
        public IODataInfoCollection GetSignals(IOFilterType filter)
        {
            string wanted = filter == IOFilterType.AllInputs ? "DI" : "DO";
            IODataInfoCollection signals = new IODataInfoCollection();
            string[] dirs = Directory.GetDirectories(DclBase.ControllerUrl + "/CONFIG/EIO/EIO_SIGNAL");
            Array.Sort(dirs, StringComparer.Ordinal);
            using (Cfg.Cfg cfg = new Cfg.Cfg())
            {
                foreach (string dir in dirs)
                {
                    string type;
                    cfg.ReadData(Path.Combine(dir, "SignalType"), out type);
                    if (type == wanted)
                        signals.Add(new IODataInfo { Name = Path.GetFileName(dir) });
                }
            }
            return signals;
        }

        public void Dispose()
        {
        }
    }
}
