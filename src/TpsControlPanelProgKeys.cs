/*
 * A dialog that lets the user view and edit the settings of four programmable keys. The
 * constructor loads the key data from an XML file through a TpsProgrammableKeys object. It then
 * builds a tab control with one TpsProgKeysTabPage per key, filled from keyID entries 0 to 3, and
 * places it in the dialog's main panel. When the Action item is clicked, the page values are
 * copied back into the same keyID entries and written to the XML file before the base dialog
 * handles the click. The dialog owns the four pages and the key data object and releases them in
 * Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Controls;

namespace DRAVEVIO.Robotics.Tps.ControlPanel
{
    /// <summary>
    /// Main class for the Programmable Keys control panel dialog.
    /// </summary>
    [TacAttribute(TacContainerType.WINDOWS_FORM),
    TacControlPanelInfoAttribute("VIEWCPP_TXT_TITLE", "VIEWCPP_TXT_COMMENT",
    "TpsControlPanelProgKeys.dll", "DRAVEVIO.Robotics.Tps.ControlPanel.TpsControlPanelProgKeys", ImagePath="tpu-progKeys32.png")]

    public class TpsControlPanelProgKeys : GTPUMasterDialog, ITacSetup
    {

        /// <summary>
        /// Used for the dialog icon and for the tab images, so it is created before
        /// InitializeComponent and _createTabControl run.
        /// </summary>
        private TpsResourceManager _tpsRM;
        /// <summary>
        /// Starts at -1 because no tab was selected before the first one; _onTabPageChanged moves
        /// the current index into it on each change.
        /// </summary>
        private int _prevTabIndex = -1;
        /// <summary>
        /// Starts at 0, so _createTabControl selects the first key's page when the dialog opens.
        /// </summary>
        private int _curTabIndex = 0;

        /// <summary>
        /// Created in _createTabControl, sized to the full main panel and added to it.
        /// </summary>
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TabControl _tabCtrl;

        /// <summary>
        /// Each page is tied to one keyID entry: _tabKey1 to keyID[0] through _tabKey4 to keyID[3].
        /// Adding them in this order makes the tab indexes 0 to 3 match the same entries.
        /// </summary>
        private TpsProgKeysTabPage _tabKey1;
        private TpsProgKeysTabPage _tabKey2;
        private TpsProgKeysTabPage _tabKey3;
        private TpsProgKeysTabPage _tabKey4;

        /// <summary>
        /// Holds the key records that are read from and written to the XML file. It must be loaded
        /// before _createTabControl reads keyID.
        /// </summary>
        TpsProgrammableKeys tpsProgKeys;

        // The image list which contains the tab icons
        private ImageList _imageList;

        /// <summary>
        /// Creates a new object of TpsControlPanelProgKeys
        /// </summary>

        public TpsControlPanelProgKeys()
        {

            // The order of steps matters. The resource manager is needed by InitializeComponent
            // for the icon. Key data must be loaded before the pages read keyID. ABBinit
            // dereferences the tab control and pages, so it can only run after they exist.
            try
            {
                _tpsRM = new TpsResourceManager();

                InitializeComponent();

                tpsProgKeys = new TpsProgrammableKeys();
                tpsProgKeys.GetKeyDataFromXMLFile();
                _createTabControl();
                ABBinit();
                this.Name = "ConPanPrgKey";
            }
            catch (GeneralException Ex)
            {
                // GeneralException is passed on through ReThrowException, while every other
                // exception type goes to GenerateException below.
                ExceptionHelp.ReThrowException(this, "TpsControlPanelProgKeys", Ex);
            }
            catch (Exception Ex)
            {
                ExceptionHelp.GenerateException(this, "TpsControlPanelProgKeys", Ex);
            }
        }

        /// <summary>
        /// Disposes resources used by TpsControlPanelProgKeys.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Each owned object is disposed only when disposing is true. Each field is then
                // set to null, so the null checks skip it on a later call.
                if (!this.IsDisposed)
                {
                    if (disposing)
                    {
                        if (_tabKey1 != null)
                        {
                            _tabKey1.Dispose();
                            _tabKey1 = null;
                        }

                        if (_tabKey2 != null)
                        {
                            _tabKey2.Dispose();
                            _tabKey2 = null;
                        }

                        if (_tabKey3 != null)
                        {
                            _tabKey3.Dispose();
                            _tabKey3 = null;
                        }

                        if (_tabKey4 != null)
                        {
                            _tabKey4.Dispose();
                            _tabKey4 = null;
                        }

                        if (tpsProgKeys != null)
                        {
                            tpsProgKeys.Dispose();
                            tpsProgKeys = null;
                        }
                    }
                }
                // Runs whether or not disposing is true, so the base dialog always gets to release
                // its own resources.
                base.Dispose(disposing); // Call base
            }
            catch (Exception Ex)
            {
                ExceptionHelp.GenerateException(this, "Dispose", Ex);
            }
        }

        /// <summary>
        /// Initializes class members.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                this.ActionItemEnabled = true;
                this.CancelItemEnabled = true;
                this.Menu = new DRAVEVIO.Robotics.Tps.Windows.Forms.MainMenu();

                Icon = _tpsRM.GetImage("tpu-progKeys16.png");
            }
            catch (Exception Ex)
            {
                ExceptionHelp.GenerateException(this, "InitilizeComponent", Ex);
            }
        }

        /// <summary>
        /// Assigns fixed Name values to the tab control and to each page.
        /// </summary>
        private void ABBinit()
        {
            _tabCtrl.Name = "ConPanPrgKeyTabCtrl";
            _tabKey1.Name = "ConPanPrgKeyPage1";
            _tabKey2.Name = "ConPanPrgKeyPage2";
            _tabKey3.Name = "ConPanPrgKeyPage3";
            _tabKey4.Name = "ConPanPrgKeyPage4";
        }

        /// <summary>
        /// The tab control with one tab page per programmable key
        /// is created and its controls are properly sized/positioned.
        /// </summary>
        private void _createTabControl()
        {
            try
            {
                _tabCtrl = new DRAVEVIO.Robotics.Tps.Windows.Forms.TabControl();
                _imageList = new ImageList();
                // Every tab icon is shown at 32 by 26 pixels, whatever the size of the loaded
                // image.
                _imageList.ImageSize = new Size(32, 26);

                // The tab control takes the main panel's size at the moment it is built.
                _tabCtrl.Size = new Size(MainPanel.Width, MainPanel.Height);
                _tabCtrl.ImageList = _imageList;


                // Create and add the dynamic tab page for program keys tab page #1
                _tabKey1 = new TpsProgKeysTabPage();

                // The page ignores its events while its fields are loaded, and the flag is cleared
                // only once the page is filled and added. Setting SelectedIndex on the combo boxes
                // can raise change events in Windows Forms.
                _tabKey1.IgnoreEventsDuringInitialization = true;
                // Key data is held as enums and passed to the page as ints. SaveChanges casts the
                // values back, so each enum's numeric value must match the position of the
                // matching combo box item.
                _tabKey1.ProgKeyName = (int) tpsProgKeys.keyID[0].KeyName;
                _tabKey1.ProgKeyTarget = tpsProgKeys.keyID[0].KeyTarget;
                // KeyPressed is set both as ProgKeyPressed and as the combo box index. SaveChanges
                // reads it back from the combo box only.
                _tabKey1.ProgKeyPressed = (int) tpsProgKeys.keyID[0].KeyPressed;
                _tabKey1.allowInAutoComboBox.SelectedIndex = (int) tpsProgKeys.keyID[0].KeyAllowInAuto;
                _tabKey1.keyPressedComboBox.SelectedIndex = (int) tpsProgKeys.keyID[0].KeyPressed;
                // The key type goes in through UpdateType, but SaveChanges reads it back from
                // typeComboBox.SelectedIndex.
                _tabKey1.UpdateType((int)tpsProgKeys.keyID[0].KeyType);
                _tabCtrl.TabPages.Add(_tabKey1);
            
                Image img = _tpsRM.GetImage("tpu-progKey132.png");
                // An image is added only when the resource is found. The page then points at the
                // entry just added, which is always Count - 1. For example, if key 1's image is
                // missing and key 2's is found, key 2 gets index 0 and key 1 keeps its default
                // ImageIndex.
                if (img != null)
                {
                    _imageList.Images.Add(img);
                    _tabKey1.ImageIndex = _imageList.Images.Count - 1;
                }
                _tabKey1.IgnoreEventsDuringInitialization = false;

                // Create and add the dynamic tab page for program Key tab page #2
                _tabKey2 = new TpsProgKeysTabPage();
                _tabKey2.IgnoreEventsDuringInitialization = true;
                
                _tabKey2.ProgKeyName = (int)tpsProgKeys.keyID[1].KeyName;
                _tabKey2.ProgKeyTarget = tpsProgKeys.keyID[1].KeyTarget;
                _tabKey2.ProgKeyPressed = (int) tpsProgKeys.keyID[1].KeyPressed;

                _tabKey2.allowInAutoComboBox.SelectedIndex = (int) tpsProgKeys.keyID[1].KeyAllowInAuto;
                _tabKey2.keyPressedComboBox.SelectedIndex = (int) tpsProgKeys.keyID[1].KeyPressed;
                _tabKey2.UpdateType((int)tpsProgKeys.keyID[1].KeyType);
                
                _tabCtrl.TabPages.Add(_tabKey2);
                img = _tpsRM.GetImage("tpu-progKey232.png");

                if (img != null)
                {
                    _imageList.Images.Add(img);
                    _tabKey2.ImageIndex = _imageList.Images.Count - 1;
                }
                _tabKey2.IgnoreEventsDuringInitialization = false;


                // Create and add the dynamic tab page for program keys tab page #3
                _tabKey3 = new TpsProgKeysTabPage();
                _tabKey3.IgnoreEventsDuringInitialization = true;
                
                _tabKey3.ProgKeyName = (int)tpsProgKeys.keyID[2].KeyName;
                _tabKey3.ProgKeyTarget = tpsProgKeys.keyID[2].KeyTarget;
                _tabKey3.ProgKeyPressed = (int) tpsProgKeys.keyID[2].KeyPressed;

                _tabKey3.allowInAutoComboBox.SelectedIndex = (int) tpsProgKeys.keyID[2].KeyAllowInAuto;
                _tabKey3.keyPressedComboBox.SelectedIndex = (int) tpsProgKeys.keyID[2].KeyPressed;
                _tabKey3.UpdateType((int)tpsProgKeys.keyID[2].KeyType);

                _tabCtrl.TabPages.Add(_tabKey3);
                img = _tpsRM.GetImage("tpu-progKey332.png");
                if (img != null)
                {
                    _imageList.Images.Add(img);
                    _tabKey3.ImageIndex = _imageList.Images.Count - 1;
                }
                _tabKey3.IgnoreEventsDuringInitialization = false;

                // Create and add the dynamic tab page for program keys tab page #4
                _tabKey4 = new TpsProgKeysTabPage();
                _tabKey4.IgnoreEventsDuringInitialization = true;
                
                _tabKey4.ProgKeyName = (int)tpsProgKeys.keyID[3].KeyName;
                _tabKey4.ProgKeyTarget = tpsProgKeys.keyID[3].KeyTarget;
                _tabKey4.ProgKeyPressed = (int) tpsProgKeys.keyID[3].KeyPressed;

                _tabKey4.allowInAutoComboBox.SelectedIndex = (int) tpsProgKeys.keyID[3].KeyAllowInAuto;
                _tabKey4.keyPressedComboBox.SelectedIndex = (int) tpsProgKeys.keyID[3].KeyPressed;
                _tabKey4.UpdateType((int)tpsProgKeys.keyID[3].KeyType);

                _tabCtrl.TabPages.Add(_tabKey4);
                img = _tpsRM.GetImage("tpu-progKey432.png");
                if (img != null)
                {
                    _imageList.Images.Add(img);
                    _tabKey4.ImageIndex = _imageList.Images.Count - 1;
                }
                
                _tabKey4.IgnoreEventsDuringInitialization = false;

                // The first tab is selected before the handler is attached, so this initial
                // selection does not run _onTabPageChanged.
                _tabCtrl.SelectedIndex = _curTabIndex;
                _tabCtrl.SelectedIndexChanged += new EventHandler(_onTabPageChanged);
                // The tab control is added to the main panel only after all four pages are filled.
                MainPanel.Controls.Add(_tabCtrl);
            }
            catch (GeneralException Ex)
            {
                ExceptionHelp.ReThrowException(this, "_createTabControl", Ex);
            }
            catch (Exception Ex)
            {
                ExceptionHelp.GenerateException(this, "_createTabControl", Ex);
            }
        }

        /// <summary>
        /// When the tab page changed the prev and cur tab index are updated accordingly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _onTabPageChanged(object sender, EventArgs e)
        {
            try
            {
                // Moving from tab 0 to tab 2 leaves _prevTabIndex at 0 and _curTabIndex at 2.
                _prevTabIndex = _curTabIndex;
                _curTabIndex = _tabCtrl.SelectedIndex;
            }
            catch (Exception Ex)
            {
                ExceptionHelp.HandleException(this, "_onTabPageChanged", Ex);
            }
        }

        /// <summary>
        /// Responds to the Action button click.
        /// This method saves the tab page data of all programmable keys.
        /// </summary>
        protected override void ActionItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Changes are saved before the base handler runs. SaveChanges catches its own
                // exceptions, so a failed save still reaches the base call.
                SaveChanges();
                base.ActionItem_Click(sender, e);
            }
            catch (Exception Ex)
            {
                ExceptionHelp.HandleException(this, "ActionItem_Click", Ex);
            }
        }

        /// <summary>
        /// This method stores the tab page fields in the programmable keys data
        /// and writes it to the XML file.
        /// </summary>
        private void SaveChanges()
        {
            try
            {
                // Copies each page back into the same keyID entry it was loaded from. Name and
                // target come from page properties; pressed, type and allow-in-auto come from
                // combo box SelectedIndex values cast to the matching enums.
                tpsProgKeys.keyID[0].KeyName = (TpsProgrammableKeys.ProgKeyNameEnum)_tabKey1.ProgKeyName;
                tpsProgKeys.keyID[0].KeyPressed = (TpsProgrammableKeys.KeyPressedEnum)_tabKey1.keyPressedComboBox.SelectedIndex;
                tpsProgKeys.keyID[0].KeyType = (TpsProgrammableKeys.ProgKeyTypeEnum) _tabKey1.typeComboBox.SelectedIndex;
                tpsProgKeys.keyID[0].KeyTarget = _tabKey1.ProgKeyTarget;
                tpsProgKeys.keyID[0].KeyAllowInAuto = (TpsProgrammableKeys.AllowInAutoEnum)_tabKey1.allowInAutoComboBox.SelectedIndex;

                tpsProgKeys.keyID[1].KeyName = (TpsProgrammableKeys.ProgKeyNameEnum)_tabKey2.ProgKeyName;
                tpsProgKeys.keyID[1].KeyPressed = (TpsProgrammableKeys.KeyPressedEnum)_tabKey2.keyPressedComboBox.SelectedIndex;
                tpsProgKeys.keyID[1].KeyType = (TpsProgrammableKeys.ProgKeyTypeEnum)_tabKey2.typeComboBox.SelectedIndex;
                tpsProgKeys.keyID[1].KeyTarget = _tabKey2.ProgKeyTarget;
                tpsProgKeys.keyID[1].KeyAllowInAuto = (TpsProgrammableKeys.AllowInAutoEnum)_tabKey2.allowInAutoComboBox.SelectedIndex;

                // The third page, _tabKey3, writes back to keyID[2].
                tpsProgKeys.keyID[2].KeyName = (TpsProgrammableKeys.ProgKeyNameEnum)_tabKey3.ProgKeyName;
                tpsProgKeys.keyID[2].KeyPressed = (TpsProgrammableKeys.KeyPressedEnum)_tabKey3.keyPressedComboBox.SelectedIndex;
                tpsProgKeys.keyID[2].KeyType = (TpsProgrammableKeys.ProgKeyTypeEnum)_tabKey3.typeComboBox.SelectedIndex;
                tpsProgKeys.keyID[2].KeyTarget = _tabKey3.ProgKeyTarget;
                tpsProgKeys.keyID[2].KeyAllowInAuto = (TpsProgrammableKeys.AllowInAutoEnum)_tabKey3.allowInAutoComboBox.SelectedIndex;

                // The fourth page, _tabKey4, writes back to keyID[3].
                tpsProgKeys.keyID[3].KeyName = (TpsProgrammableKeys.ProgKeyNameEnum)_tabKey4.ProgKeyName;
                tpsProgKeys.keyID[3].KeyPressed = (TpsProgrammableKeys.KeyPressedEnum)_tabKey4.keyPressedComboBox.SelectedIndex;
                tpsProgKeys.keyID[3].KeyType = (TpsProgrammableKeys.ProgKeyTypeEnum)_tabKey4.typeComboBox.SelectedIndex;
                tpsProgKeys.keyID[3].KeyTarget = _tabKey4.ProgKeyTarget;
                tpsProgKeys.keyID[3].KeyAllowInAuto = (TpsProgrammableKeys.AllowInAutoEnum)_tabKey4.allowInAutoComboBox.SelectedIndex;

                // The file is written once, after all four entries have been updated. If an
                // earlier assignment throws, the file is not written.
                tpsProgKeys.WriteKeyDataToXMLFile();
            }
            catch (Exception Ex)
            {
                ExceptionHelp.GenerateException(this, "_onTabPageChanged", Ex);
            }
        }

        

        #region ITacSetup Members

        /// <summary>
        /// Part of ITacSetup; it has an empty body.
        /// </summary>
        public void Uninstall()
        {
        }

        /// <summary>
        /// Returns true without using tafSite or initData.
        /// </summary>
        public bool Install(object tafSite, object initData)
        {
            return true;
        }

        #endregion
    }
}
