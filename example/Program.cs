// The pendant shell's part in opening a control panel, and no more: it finds the panel's
// TacControlPanelInfoAttribute, prints its title and comment, creates the class that it names from
// the DLL that it names, installs it, shows it and uninstalls it after.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Resources;

static class Program
{
    [STAThread]
    static void Main()
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        Assembly panelDll = Assembly.LoadFrom(Path.Combine(folder, "TpsControlPanelProgKeys.dll"));
        foreach (Type type in panelDll.GetTypes())
        {
            TacControlPanelInfoAttribute info = (TacControlPanelInfoAttribute)Attribute.GetCustomAttribute(type, typeof(TacControlPanelInfoAttribute));
            if (info == null)
                continue;
            TpsResourceManager rm = new TpsResourceManager();
            Console.WriteLine(rm.GetString(info.Title));
            Console.WriteLine(rm.GetString(info.Comment));
            Form panel = (Form)Assembly.LoadFrom(Path.Combine(folder, info.DllName)).CreateInstance(info.ClassName);
            ITacSetup setup = (ITacSetup)panel;
            setup.Install(null, null);
            Application.Run(panel);
            setup.Uninstall();
        }
    }
}
