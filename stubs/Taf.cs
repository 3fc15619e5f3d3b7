// Stand-in for the pendant shell's application framework (Taf): how a control panel declares itself
// to the shell that lists, creates and installs it.
using System;

namespace DRAVEVIO.Robotics.Taf.Base
{
    public enum TacContainerType
    {
        WINDOWS_FORM
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TacAttribute : Attribute
    {
        public TacAttribute(TacContainerType containerType)
        {
        }
    }

    // Title and Comment are text keys of the panel's resources; DllName and ClassName name the
    // panel class that the shell creates.
    [AttributeUsage(AttributeTargets.Class)]
    public class TacControlPanelInfoAttribute : Attribute
    {
        public TacControlPanelInfoAttribute(string title, string comment, string dllName, string className)
        {
            Title = title;
            Comment = comment;
            DllName = dllName;
            ClassName = className;
        }

        public string Title { get; }
        public string Comment { get; }
        public string DllName { get; }
        public string ClassName { get; }
        public string ImagePath { get; set; }
    }

    public interface ITacSetup
    {
        bool Install(object tafSite, object initData);
        void Uninstall();
    }
}
