/*
 * Tests the programmable-keys panel through its named controls, the same way a user would operate
 * it. Each test instance reads the key XML file into _shipped when it is constructed, and Dispose
 * writes those bytes back, so saves made by one test never reach the next one. Most tests open the
 * panel with a plain Show; OpensAsTheHostDoes instead goes through the attribute and Install, as
 * the example host does. Reflection raises ListView activation, and warning boxes are counted by
 * their caption among Application.OpenForms.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.ControlPanel;
using DRAVEVIO.Robotics.Tps.Controls;
using Xunit;

// Drives the panel as a user would, through its controls; each test starts from the shipped key data.
public class PanelTests : IDisposable
{
    /// <summary>
    /// Warning boxes are recognised only by this exact caption, so if the panel changes its
    /// caption, Warnings returns 0 and CloseWarnings closes nothing.
    /// </summary>
    private const string Warning = "Allow in Auto";
    /// <summary>
    /// This must stay the same path that TpsProgrammableKeys reads and writes: BaseDirectory plus
    /// TpsProgrammableKeys.xml.
    /// </summary>
    private static readonly string KeyFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TpsProgrammableKeys.xml");
    /// <summary>
    /// This is read in a field initializer, so it runs once per test instance, and a missing file
    /// makes the test fail before it runs.
    /// </summary>
    private readonly byte[] _shipped = File.ReadAllBytes(KeyFile);

    public void Dispose()
    {
        CloseWarnings();
        File.WriteAllBytes(KeyFile, _shipped);
    }

    /// <summary>
    /// The panel must be shown, because a WinForms control reports Visible false while its form is
    /// hidden, and the Visible asserts depend on that.
    /// </summary>
    private static TpsControlPanelProgKeys Open()
    {
        TpsControlPanelProgKeys panel = new TpsControlPanelProgKeys();
        panel.Show();
        return panel;
    }

    private static TabControl Tabs(TpsControlPanelProgKeys panel)
    {
        // This assumes the tab control is the first control in MainPanel; any other layout breaks
        // every test with a cast error.
        return (TabControl)panel.MainPanel.Controls[0];
    }

    private static T Find<T>(Control page, string name) where T : Control
    {
        // The search covers nested controls, so each tab page is searched separately and can reuse
        // the same names; it throws when no control has the name.
        return (T)page.Controls.Find(name, true)[0];
    }

    private static ComboBox Type(Control page) { return Find<ComboBox>(page, "ConPanPrgKeyTypeCbox"); }
    private static ComboBox Pressed(Control page) { return Find<ComboBox>(page, "ConPanPrgKeyKeyPreCbox"); }
    private static ComboBox Auto(Control page) { return Find<ComboBox>(page, "ConPanPrgKeyAllAutoCbox"); }
    private static ListView List(Control page) { return Find<ListView>(page, "ConPanPrgKeyChoiceLV"); }

    private static string[] Texts(ListView list)
    {
        // The items come back in list order, so the equality asserts check the order as well as
        // the names.
        return list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
    }

    private static string Selected(Control page)
    {
        // Single throws unless exactly one item is selected, so this also checks that no other
        // signal stays selected.
        return List(page).Items.Cast<ListViewItem>().Single(i => i.Selected).Text;
    }

    // Selects the signal alone and activates it, as a double click does.
    private static void Activate(Control page, string signal)
    {
        ListView list = List(page);
        // Every other item is deselected, so the panel sees only this signal.
        foreach (ListViewItem item in list.Items)
            item.Selected = item.Text == signal;
        // OnItemActivate is protected, so it is invoked through reflection to raise ItemActivate
        // without a mouse.
        typeof(ListView).GetMethod("OnItemActivate", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(list, new object[] { EventArgs.Empty });
    }

    private static void Click(TpsControlPanelProgKeys panel, string button)
    {
        ((Button)panel.Controls.Find(button, false)[0]).PerformClick();
    }

    private static int Warnings()
    {
        // The message box is modeless, so it is already in OpenForms when the call that opened it
        // returns.
        return Application.OpenForms.Cast<Form>().Count(f => f.Text == Warning);
    }

    private static void CloseWarnings()
    {
        // The list is copied with ToList first, because closing a form removes it from OpenForms
        // during the loop.
        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == Warning).ToList())
            box.Close();
    }

    [Fact]
    public void OpensAsTheHostDoes()
    {
        Assembly dll = typeof(TpsControlPanelProgKeys).Assembly;
        // Single fails unless exactly one class in the DLL carries the attribute.
        TacControlPanelInfoAttribute info = dll.GetTypes()
            .Select(t => (TacControlPanelInfoAttribute)Attribute.GetCustomAttribute(t, typeof(TacControlPanelInfoAttribute)))
            .Single(a => a != null);
        // The attribute's DllName must match the real file name, or the host's LoadFrom finds
        // nothing.
        Assert.Equal("TpsControlPanelProgKeys.dll", Path.GetFileName(dll.Location));
        Assert.Equal("TpsControlPanelProgKeys.dll", info.DllName);
        // A missing text key would come back unchanged rather than throw, so this assert catches a
        // missing resource.
        Assert.Equal("Programmable Keys", new DRAVEVIO.Robotics.Tps.Resources.TpsResourceManager().GetString(info.Title));
        Assert.NotNull(new DRAVEVIO.Robotics.Tps.Resources.TpsResourceManager().GetImage(info.ImagePath));

        TpsControlPanelProgKeys panel = (TpsControlPanelProgKeys)dll.CreateInstance(info.ClassName);
        Assert.True(panel.Install(null, null));
        panel.Show();
        TabControl tabs = Tabs(panel);
        // Each tab reads "Key n", a line break, then the key type; in the shipped data all four
        // keys are None.
        Assert.Equal(new[] { "Key 1\r\nNone", "Key 2\r\nNone", "Key 3\r\nNone", "Key 4\r\nNone" },
            tabs.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray());
        Assert.Equal(new[] { 0, 1, 2, 3 }, tabs.TabPages.Cast<TabPage>().Select(p => p.ImageIndex).ToArray());
        // The tab control must fit inside MainPanel, which is 430 pixels high in the dialog.
        Assert.True(tabs.Bottom <= panel.MainPanel.Height);
        panel.Close();
        panel.Uninstall();
    }

    [Fact]
    public void TypeChoosesTheSignalListAndCaption()
    {
        TpsControlPanelProgKeys panel = Open();
        TabPage page = Tabs(panel).TabPages[0];
        // The type indexes follow ProgKeyTypeEnum: 0 None, 1 Input, 2 Output, 3 System.
        Type(page).SelectedIndex = 1;
        Assert.Equal(new[] { "diStart", "diStop" }, Texts(List(page)));
        Assert.False(Pressed(page).Visible);
        Type(page).SelectedIndex = 2;
        Assert.Equal(new[] { "doGripper", "doLamp", "doSpare" }, Texts(List(page)));
        Assert.True(Pressed(page).Visible);
        Assert.Equal("Key 1\r\nOutput", page.Text);
        Type(page).SelectedIndex = 0;
        Assert.False(List(page).Visible);
        Assert.Equal("Key 1\r\nNone", page.Text);
        panel.Close();
    }

    [Fact]
    public void AllowInAutoWarnsUnlessTheAccessLevelAllowsLocalAuto()
    {
        TpsControlPanelProgKeys panel = Open();
        TabPage page = Tabs(panel).TabPages[0];
        Type(page).SelectedIndex = 2;
        Activate(page, "doLamp");
        Assert.Equal(0, Warnings()); // allow in auto = No
        // Index 0 is Yes in AllowInAutoEnum.
        Auto(page).SelectedIndex = 0;
        Assert.Equal(1, Warnings()); // doLamp's level has LocalAuto FALSE
        CloseWarnings();
        Activate(page, "doGripper");
        Assert.Equal(0, Warnings()); // its level has LocalAuto TRUE
        Assert.Equal("doGripper", Selected(page));
        Activate(page, "doSpare");
        Assert.Equal(1, Warnings()); // no access level
        CloseWarnings();
        Type(page).SelectedIndex = 1;
        Auto(page).SelectedIndex = 0;
        Activate(page, "diStart");
        Assert.Equal(0, Warnings()); // an input key
        panel.Close();
    }

    [Fact]
    public void OkSavesAllKeysAndTheyShowAgain()
    {
        TpsControlPanelProgKeys panel = Open();
        TabPage page1 = Tabs(panel).TabPages[0], page2 = Tabs(panel).TabPages[1];
        Type(page1).SelectedIndex = 2;
        Activate(page1, "doGripper");
        // Index 4 is Pulse, and 0 on the next line is Yes.
        Pressed(page1).SelectedIndex = 4;
        Auto(page1).SelectedIndex = 0;
        Tabs(panel).SelectedIndex = 1;
        Type(page2).SelectedIndex = 1;
        Activate(page2, "diStop");
        Click(panel, "ActionItem");
        // Closing a modeless form disposes it, so this shows that OK closed the panel.
        Assert.True(panel.IsDisposed);

        panel = Open();
        page1 = Tabs(panel).TabPages[0];
        page2 = Tabs(panel).TabPages[1];
        // This reads back as Output, Pulse, Yes, the values chosen before OK.
        Assert.Equal(new[] { 2, 4, 0 }, new[] { Type(page1).SelectedIndex, Pressed(page1).SelectedIndex, Auto(page1).SelectedIndex });
        Assert.Equal("doGripper", Selected(page1));
        Assert.Equal("Key 2\r\nInput", page2.Text);
        Assert.Equal("diStop", Selected(page2));
        // Key 3 was never touched, so it keeps its shipped None.
        Assert.Equal("Key 3\r\nNone", Tabs(panel).TabPages[2].Text);
        panel.Close();
    }

    [Fact]
    public void CancelWritesNothing()
    {
        TpsControlPanelProgKeys panel = Open();
        // Key 4 is set to System and then cancelled; the file must stay byte for byte as shipped.
        Type(Tabs(panel).TabPages[3]).SelectedIndex = 3;
        Click(panel, "CancelItem");
        Assert.True(panel.IsDisposed);
        Assert.Equal(_shipped, File.ReadAllBytes(KeyFile));
    }

    [Fact]
    public void StoredPulseOutputKeySwitchedToSystemSavesMovePPToMain()
    {
        // The key data is written directly, without the panel, so the panel must load a stored
        // Pulse output on key 1.
        TpsProgrammableKeys keys = new TpsProgrammableKeys();
        keys.GetKeyDataFromXMLFile();
        keys.keyID[0].KeyType = TpsProgrammableKeys.ProgKeyTypeEnum.Output;
        keys.keyID[0].KeyPressed = TpsProgrammableKeys.KeyPressedEnum.Pulse;
        keys.keyID[0].KeyTarget = "doLamp";
        keys.WriteKeyDataToXMLFile();

        TpsControlPanelProgKeys panel = Open();
        TabPage page = Tabs(panel).TabPages[0];
        Assert.Equal(4, Pressed(page).SelectedIndex);
        Type(page).SelectedIndex = 3;
        // For a System key the key-pressed box offers system actions such as Move PP to Main
        // instead of output actions, and the signal list is hidden.
        Assert.Equal("Move PP to Main", Pressed(page).Text);
        Assert.False(List(page).Visible);
        Click(panel, "ActionItem");

        keys.GetKeyDataFromXMLFile();
        Assert.Equal(TpsProgrammableKeys.ProgKeyTypeEnum.System, keys.keyID[0].KeyType);
        // Move PP to Main is stored as KeyPressed 0, the value that the enum calls Toggle.
        Assert.Equal(TpsProgrammableKeys.KeyPressedEnum.Toggle, keys.keyID[0].KeyPressed);
    }
}
