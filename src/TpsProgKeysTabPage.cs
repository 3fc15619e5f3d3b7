/*
 * Lets the user configure one programmable key on a tab page: its type (none, digital input,
 * digital output or system), the action on key press, whether it is allowed in auto mode, and a
 * target signal chosen from a list. Four public properties store the key's number, type, pressed
 * action and target, and every setter rebuilds the tab caption through UpdateTab. Changing the
 * type, either through UpdateType or the type combo box, runs SetProgKeyType. SetProgKeyType shows
 * or hides controls for that type and, for inputs and outputs, fills the list view from the
 * controller's IO system and then selects the entry matching ProgKeyTarget. Activating a list item
 * or changing the allow-in-auto choice reads the controller configuration and may show an
 * information box, unless IgnoreEventsDuringInitialization is set.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Text;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Resources;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Dcl.IOSystem;
using DRAVEVIO.Robotics.Dcl.Cfg;

namespace DRAVEVIO.Robotics.Tps.ControlPanel
{
    /// <summary>
    /// Keeps the key settings in private fields and reflects them in its controls; the combo boxes
    /// and list view are public so that other code can read what the user chose.
    /// </summary>
    internal class TpsProgKeysTabPage : DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage
    {
        #region Construction and Destruction

        /// <summary>
        /// The order of steps matters: the resource manager must exist before InitializeTexts, the
        /// texts must be loaded before InitializeComponent fills the combo boxes with them, and
        /// ABBinit needs the controls that InitializeComponent creates.
        /// </summary>
        public TpsProgKeysTabPage()
        {
            try
            {
                this.Name = this._name;
                this._rm = new TpsResourceManager();
                this.InitializeTexts();
                this.InitializeComponent();

                // Gives the four input controls fixed Name values; this only works after
                // InitializeComponent has created them.
                this.ABBinit();
            }
            catch (Exception ex)
            {
                Dcl.ExceptionHelp.GenerateException(this, "TpsProgKeysTabPage", ex);
            }
        }

        //initialize all shown strings
        private void InitializeTexts()
        {
            try
            {
                // Each string loaded here is used later as a combo box item or a caption, so a
                // missing resource shows up as an empty or wrong entry instead of stopping
                // construction.
                this._noneStr = this._rm.GetString("VIEWCPP_TXT_NONE");
                this._inputStr = this._rm.GetString("VIEWCPP_TXT_INPUT");
                this._outputStr = this._rm.GetString("VIEWCPP_TXT_OUTPUT");
                this._systemStr = this._rm.GetString("VIEWCPP_TXT_SYSTEM");
                this._keyStr = this._rm.GetString("VIEWCPP_TXT_KEY");
                this._toggleStr = this._rm.GetString("VIEWCPP_TXT_TOGGLE");
                this._setToOneStr = this._rm.GetString("VIEWCPP_TXT_SET_TO_1");
                this._setToZeroStr = this._rm.GetString("VIEWCPP_TXT_SET_TO_0");
                this._pressReleaseStr = this._rm.GetString("VIEWCPP_TXT_PRESS_RELEASE");
                this._pulseStr = this._rm.GetString("VIEWCPP_TXT_PULSE");
                this._movePPToMainStr = this._rm.GetString("VIEWCPP_TXT_MOVE_PP_TO_MAIN");
                this._digInputStr = this._rm.GetString("VIEWCPP_TXT_DIGITAL_INPUTS");
                this._digOutputStr = this._rm.GetString("VIEWCPP_TXT_DIGITAL_OUTPUTS");
            }
            catch (Exception ex)
            {
                Dcl.ExceptionHelp.GenerateException(this, "InitializeTexts", ex);
            }
        }

        #endregion
        #region Public Properties

        //Ignore events during initialization
        public bool IgnoreEventsDuringInitialization
        {
            get
            {
                return this._ignoreEventsDuringInitialization;
            }
            set
            {
                // Only the allow-in-auto handler and the list view activation handler read this
                // flag, and it only suppresses their information box; property setters and
                // SetProgKeyType still run while it is set, and an activated item still becomes
                // the target.
                this._ignoreEventsDuringInitialization = value;
            }
        }

        //programkey pressed action
        public int ProgKeyPressed
        {
            get
            {
                return this._keyPressed;
            }
            set
            {
                try
                {
                    // The stored value is read only by the Output branch of SetProgKeyType, where
                    // it becomes the keyPressedComboBox index (0 toggle up to 4 pulse), so set it
                    // before switching the type to Output.
                    this._keyPressed = value;
                    this.UpdateTab();
                }
                catch (Exception ex)
                {
                    Dcl.ExceptionHelp.GenerateException(this, "ProgKeyPressed", ex);
                }
            }
        }

        //programkey targetsignal
        public string ProgKeyTarget
        {
            get
            {
                return this._keyTarget;
            }
            set
            {
                try
                {
                    // ShowListViewSelection compares list item texts with this value, so assign it
                    // before the type is applied if the matching signal should come up selected.
                    this._keyTarget = value;
                    this.UpdateTab();
                }
                catch (Exception ex)
                {
                    Dcl.ExceptionHelp.GenerateException(this, "ProgKeyTarget", ex);
                }
            }
        }

        //programkey name
        public int ProgKeyName
        {
            get
            {
                return this._keyName;
            }
            set
            {
                try
                {
                    // Zero based, as in ProgKeyNameEnum; UpdateTab adds one to it for the caption.
                    this._keyName = value;
                    this.UpdateTab();
                }
                catch (Exception ex)
                {
                    Dcl.ExceptionHelp.GenerateException(this, "ProgKeyName", ex);
                }
            }
        }

        //programkey type: input, output or system
        public int ProgKeyType
        {
            get
            {
                return this._keyType;
            }
            set
            {
                try
                {
                    // Only stores the value and refreshes the caption; it does not call
                    // SetProgKeyType, so the visible controls and the signal list stay as they
                    // were until UpdateType runs.
                    this._keyType = value;
                    this.UpdateTab();
                }
                catch (Exception ex)
                {
                    Dcl.ExceptionHelp.GenerateException(this, "ProgKeyType", ex);
                }
            }
        }

        #endregion
        #region Private data
        //type of programkeys
        public enum ProgKeyTypeEnum : int
        {
            /// <summary>
            /// The values match the order in which the type strings are added to typeComboBox,
            /// which lets a SelectedIndex be cast straight to this enum.
            /// </summary>
            None = 0,
            Input = 1,
            Output = 2,
            System = 3
        }
        
        //programkeys
        public enum ProgKeyNameEnum : int
        {
            /// <summary>
            /// Zero based key numbers; the tab caption shows them one higher.
            /// </summary>
            Key_1 = 0,				// programmable key 1
			Key_2 = 1,				// programmable key 2
			Key_3 = 2,				// programmable key 3
			Key_4 = 3,				// programmable key 4
			Key_undef = 4			// undefined programmable key
        }
        // flags for initializing the control
        private bool _ignoreEventsDuringInitialization;

        /// <summary>
        /// Holds a ProgKeyTypeEnum value as an int, also used as the typeComboBox index.
        /// </summary>
        private int _keyType;
        private int _keyName;
        /// <summary>
        /// Index into the five pressed actions listed for outputs.
        /// </summary>
        private int _keyPressed;
        /// <summary>
        /// Name of the chosen IO signal; it is set to an empty string when the type becomes None.
        /// </summary>
        private string _keyTarget;
        private string _name = "PrgKeyTabPage";

        //Components
        private System.Windows.Forms.Label typeLabel;
        public ComboBox typeComboBox;
        private System.Windows.Forms.Label allowInAutoLabel;
        public ComboBox allowInAutoComboBox;
        private System.Windows.Forms.Label keyPressedLabel;
        public ComboBox keyPressedComboBox;
        private System.Windows.Forms.Label choicesLabel;
        public ListView choicesListview;
 	    private ColumnHeader col1;
        private TpsResourceManager _rm;
        /// <summary>
        /// Path fragments that showAlertMessageForAcessLevel joins with the controller URL, a
        /// signal name and an access level name to form configuration keys.
        /// </summary>
        const string CFGIOSIGNAL = "/CONFIG/EIO/EIO_SIGNAL/";
        const string CFGSIGNALACCESS = "/Access";
        const string CFGIOACESS = "/CONFIG/EIO/EIO_ACCESS/";
        const string CFGLOCALAUTO = "/LocalAuto";

        //iosystem
        DRAVEVIO.Robotics.Dcl.IOSystem.IOSystem _dclIO;
        /// <summary>
        /// Signal collections cached per direction by getIOSignals so that the IO system is queried
        /// once for inputs and once for outputs.
        /// </summary>
        DRAVEVIO.Robotics.Dcl.IOSystem.IODataInfoCollection _iosDO;
        ArrayList _statesDO;
        DRAVEVIO.Robotics.Dcl.IOSystem.IODataInfoCollection _iosDI;
        ArrayList _statesDI;

        //texts
        private string _noneStr;
        private string _inputStr;
        private string _outputStr;
        private string _systemStr;
        private string _keyStr;
        private string _toggleStr;
        private string _setToOneStr;
        private string _setToZeroStr;
        private string _pressReleaseStr;
        private string _pulseStr;
        private string _movePPToMainStr;
        private string _digInputStr;
        private string _digOutputStr;

        #endregion

        #region Eventhandlers
        /// <summary>
        /// Disposes the IO system object and clears the cached collections before handing over to
        /// the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (this._dclIO != null)
                    {
                        this._dclIO.Dispose();
                    }
                    if (this._iosDO != null)
                    {
                        this._iosDO.Clear();
                        this._iosDO = null;
                    }
                    if (this._statesDO != null)
                    {
                        this._statesDO.Clear();
                        this._statesDO = null;
                    }
                    if (this._iosDI != null)
                    {
                        this._iosDI.Clear();
                        this._iosDI = null;
                    }
                    if (this._statesDI != null)
                    {
                        this._statesDI.Clear();
                        this._statesDI = null;
                    }           
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Dcl.ExceptionHelp.GenerateException(this, "Dispose", ex);
            }
        }
        #endregion
        #region Public methods

        // When user updates the type of programkeys
        public void UpdateType()
        {
            try
            {
                // Takes the type from the combo box index, relying on the item order matching
                // ProgKeyTypeEnum.
                this.SetProgKeyType((ProgKeyTypeEnum)this.typeComboBox.SelectedIndex);
                this.UpdateTab(); //set tabname
            }
            catch (GeneralException ex)
            {
                // GeneralException goes to ReThrowException and any other exception to
                // GenerateException, the same split used by SetProgKeyType and getIOSignals.
                Dcl.ExceptionHelp.ReThrowException(this, "UpdateType", ex);
            }
            catch (Exception ex)
            {
                Dcl.ExceptionHelp.GenerateException(this, "UpdateType", ex);
            }
        }

        // When user updates the type of programkeys
        public void UpdateType(int typeID)
        {
            try
            {
                // The integer is cast without a range check, so any value other than 0 to 3 ends
                // up in the default branch of SetProgKeyType.
                this.SetProgKeyType((ProgKeyTypeEnum)typeID);
                this.UpdateTab(); //set tabname
            }
            catch (GeneralException ex)
            {
                Dcl.ExceptionHelp.ReThrowException(this, "UpdateType", ex);
            }
            catch (Exception ex)
            {
                Dcl.ExceptionHelp.GenerateException(this, "UpdateType", ex);
            }
        }

        #endregion Public methods

        #region Private methods
        //initialize all windows controls
        private void InitializeComponent()
        {
            try
            {
                //set properties of the TpsProgKeysTabPage
                this.Size = new System.Drawing.Size(640, 349);
                this.Location = new Point(0, 50);

                this.typeLabel = new System.Windows.Forms.Label();
                this.typeComboBox = new ComboBox();
                this.allowInAutoLabel = new System.Windows.Forms.Label();
                this.allowInAutoComboBox = new ComboBox();
                this.keyPressedLabel = new System.Windows.Forms.Label();
                this.keyPressedComboBox = new ComboBox();
                this.choicesLabel = new System.Windows.Forms.Label();
                this.choicesListview = new ListView();
                //
                // typeLabel
                //
                this.typeLabel.Location = new System.Drawing.Point(15, 5);
                this.typeLabel.Size = new System.Drawing.Size(200, 20);
                this.typeLabel.Font = TpsFont.CaptionFont;
                this.typeLabel.Text = this._rm.GetString("VIEWCPP_TXT_TYPE");
                //
                // typeComboBox
                //
                this.typeComboBox.Location = new System.Drawing.Point(15, 28);
                this.typeComboBox.Size = new System.Drawing.Size(250, 34);
                this.typeComboBox.Font = TpsFont.Font16;
                // add strings
                this.typeComboBox.Items.Add(this._noneStr);
                this.typeComboBox.Items.Add(this._inputStr);
                this.typeComboBox.Items.Add(this._outputStr);
                this.typeComboBox.Items.Add(this._systemStr);
                
                // select first string
                this.typeComboBox.SelectedIndex = 0;
                //
                // allowInAutoLabel
                //
                this.allowInAutoLabel.Location = new System.Drawing.Point(15, 148);
                this.allowInAutoLabel.Size = new System.Drawing.Size(200, 20);
                this.allowInAutoLabel.Font = TpsFont.CaptionFont;
                this.allowInAutoLabel.Text = this._rm.GetString("VIEWCPP_TXT_ALLOW_IN_AUTO");
                //
                // allowInAutoComboBox
                //
                this.allowInAutoComboBox.Location = new System.Drawing.Point(15, 171);
                this.allowInAutoComboBox.Size = new System.Drawing.Size(250, 34);
                this.allowInAutoComboBox.Font = TpsFont.Font16;
                // add strings
                this.allowInAutoComboBox.Items.Add(this._rm.GetString("VIEWCPP_TXT_YES"));
                this.allowInAutoComboBox.Items.Add(this._rm.GetString("VIEWCPP_TXT_NO"));
                
                // select first string
                this.allowInAutoComboBox.SelectedIndex = 0;
                //
                // keyPressedLabel
                //
                this.keyPressedLabel.Location = new System.Drawing.Point(15, 77);
                this.keyPressedLabel.Size = new System.Drawing.Size(200, 20);
                this.keyPressedLabel.Font = TpsFont.CaptionFont;
                this.keyPressedLabel.Text = this._rm.GetString("VIEWCPP_TXT_KEY_PRESSED");
                //
                // keyPressedComboBox
                //
                this.keyPressedComboBox.Location = new System.Drawing.Point(15, 100);
                this.keyPressedComboBox.Size = new System.Drawing.Size(250, 34);
                this.keyPressedComboBox.Font = TpsFont.Font16;
                // add strings
                this.keyPressedComboBox.Items.Add(this._toggleStr);
                this.keyPressedComboBox.Items.Add(this._setToOneStr);
                this.keyPressedComboBox.Items.Add(this._setToZeroStr);
                this.keyPressedComboBox.Items.Add(this._pressReleaseStr);
                this.keyPressedComboBox.Items.Add(this._pulseStr);
                
                // select first string
                this.keyPressedComboBox.SelectedIndex = 0;
                //
                // choicesLabel
                //
                this.choicesLabel.Location = new System.Drawing.Point(300, 5);
                this.choicesLabel.Size = new System.Drawing.Size(310, 20);
                this.choicesLabel.Font = TpsFont.CaptionFont;
                this.choicesLabel.Text = "";
                //
                // choicesListview (Input and output signals)
                //
                this.choicesListview.Location = new System.Drawing.Point(300, 28);
                this.choicesListview.Size = new System.Drawing.Size(310, 210);
                this.choicesListview.Font = TpsFont.Font12;
                this.choicesListview.Text = "";
                this.choicesListview.View = System.Windows.Forms.View.List;
                this.choicesListview.ShowNumberOfItems = true;
                this.choicesListview.ShowSelection = true;
                this.col1 = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
                this.col1.Width = 120;
                this.choicesListview.Columns.Add(col1);
                //
                // add eventhandlers to buttons
                //
                this.typeComboBox.SelectedIndexChanged += new EventHandler(this.typeComboBox_SelectedIndexChanged);
                this.allowInAutoComboBox.SelectedIndexChanged += new EventHandler(this.allowInAutoComboBox_SelectedIndexChanged);
                this.keyPressedComboBox.SelectedIndexChanged += new EventHandler(this.keyPressedComboBox_SelectedIndexChanged);
                this.choicesListview.ItemActivate += new EventHandler(this.choicesListview_ItemActivate);
                // add controls
                this.Controls.Add(this.typeLabel); 
                this.Controls.Add(this.typeComboBox);
                this.Controls.Add(this.allowInAutoLabel); 
                this.Controls.Add(this.allowInAutoComboBox);
                this.Controls.Add(this.choicesListview);
                this.Controls.Add(this.keyPressedLabel);
                this.Controls.Add(this.keyPressedComboBox);
                this.Controls.Add(this.choicesLabel);
            }
            catch (Exception ex)
            {
                Dcl.ExceptionHelp.GenerateException(this, "InitializeComponent", ex);
            }
        }

        private string ProgKeyTypeToString(int ktype)
        { 
            // Starts out empty so that a failure inside the switch still returns a string.
            string str = string.Empty;

            try
            {
                switch (ktype)
                {
                    case (int)ProgKeyTypeEnum.None:
                        str = this._noneStr;
                        break;
                    case (int)ProgKeyTypeEnum.Input:
                        str = this._inputStr;
                        break;
                    case (int )ProgKeyTypeEnum.Output:
                        str = this._outputStr;
                        break;
                    case (int)ProgKeyTypeEnum.System:
                        str = this._systemStr;
                        break;
                    // Unknown type values are shown as the None text.
                    default:
                        str = this._noneStr;
                        break;
                }
            }
            catch (Exception ex)
            {
                Dcl.ExceptionHelp.GenerateException(this, "ProgKeyTypeToString", ex);
            }
            return str;
        }

        //update tabname
        private void UpdateTab()
        {
            try
            {
                // The key number shown is one higher than the stored index, so ProgKeyName 2 gives
                // the key text followed by " 3". The type text then goes on a second line.
                string nametxt = _keyStr + " " + (this.ProgKeyName + 1).ToString();
                this.Text = nametxt + "\r\n" + ProgKeyTypeToString(this.ProgKeyType);
                // Forces a repaint so that the new two-line caption appears.
                this.Invalidate();
            }
            catch (Exception ex)
            {
                Dcl.ExceptionHelp.GenerateException(this, "UpdateTab", ex);
            }
        }

        //function to show a selected item in the listview
        private void ShowListViewSelection()
        {
            try
            {
                // Selects every item whose text equals the target and scrolls to it; items
                // selected earlier are not cleared, and an empty target matches only items with
                // empty text.
                for (int i = 0; i < this.choicesListview.Items.Count; i++)
                {
                    if (this.choicesListview.Items[i].Text == this.ProgKeyTarget)
                    {
                        this.choicesListview.Items[i].Selected = true;
                        this.choicesListview.EnsureVisible(i);
                    }
                }
            }
            catch (Exception ex)
            {
                Dcl.ExceptionHelp.GenerateException(this, "ShowListViewSelection", ex);
            }
        }


        //set type of control
        private void SetProgKeyType(ProgKeyTypeEnum progKeyType)
        {
            try
            {
                // The field is stored before the combo box index changes, so code that runs from
                // the combo box handler already sees the new type.
                this._keyType = (int)progKeyType;
                this.typeComboBox.SelectedIndex = this._keyType;

                switch (progKeyType)
                {
                    // Hides every control, then shows only the type selector again and resets the
                    // other choices to their defaults.
                    case ProgKeyTypeEnum.None: //progkey not declared

                        //hide all controls
                        foreach (System.Windows.Forms.Control cnt in this.Controls)
                        {
                            cnt.Visible = false;
                        }
                        this.typeLabel.Visible = true;
                        this.typeComboBox.Visible = true;
                        this.typeComboBox.SelectedIndex = 0;
                        this.keyPressedComboBox.SelectedIndex = 0;
                        // Index 1 is the No entry of the allow-in-auto box.
                        this.allowInAutoComboBox.SelectedIndex = 1;
                        // Sets the field directly, so UpdateTab is not called here; both callers
                        // refresh the caption right after this method.
                        this._keyTarget = "";
                        break;

                    case ProgKeyTypeEnum.Input: //digital input

                        //show all controls
                        foreach (System.Windows.Forms.Control cnt in this.Controls)
                        {
                            cnt.Visible = true;
                        }
                        //and hide the following
                        this.keyPressedLabel.Visible = false;
                        this.keyPressedComboBox.Visible = false;     
                        this.keyPressedComboBox.SelectedIndex = 0;
                        //show the choices text and the available digital input signals
                        this.choicesLabel.Visible = true;
                        this.choicesLabel.Text = this._digInputStr;
                        // The list must be filled before ShowListViewSelection can find the target
                        // among its items.
                        this.getIOSignals(IOFilterType.AllInputs);
                        //and show the box with the selected signal
                        this.ShowListViewSelection();
                        break;

                    case ProgKeyTypeEnum.Output: //digital output

                        //show all controls
                        foreach (System.Windows.Forms.Control cnt in this.Controls)
                        {
                            cnt.Visible = true;
                        }
                        // add strings
                        this.keyPressedComboBox.Items.Clear();
                        this.keyPressedComboBox.Items.Add(this._toggleStr);
                        this.keyPressedComboBox.Items.Add(this._setToOneStr);
                        this.keyPressedComboBox.Items.Add(this._setToZeroStr);
                        this.keyPressedComboBox.Items.Add(this._pressReleaseStr);
                        this.keyPressedComboBox.Items.Add(this._pulseStr);

                        // ProgKeyPressed must be between 0 and 4 here, the indices of the five
                        // entries just added.
                        this.keyPressedComboBox.SelectedIndex = this.ProgKeyPressed;

                        //show the choices text and the available digital output signals
                        this.choicesLabel.Visible = true;
                        this.choicesLabel.Text = this._digOutputStr;
                        this.getIOSignals(IOFilterType.AllOutputs);
                        //and show the box with the selected signal
                        this.ShowListViewSelection();
                        break;

                    // A system key offers only the move-to-main action and has no target signal,
                    // so the list view is hidden and allow-in-auto is set to No.
                    case ProgKeyTypeEnum.System: //system

                        //show all controls
                        foreach (System.Windows.Forms.Control cnt in this.Controls)
                        {
                            cnt.Visible = true;
                        }
                        // and hide the following
                        this.keyPressedLabel.Visible = true;
                        this.keyPressedComboBox.Visible = true;
                        this.keyPressedComboBox.SelectedIndex = 0;
                        this.allowInAutoComboBox.SelectedIndex = 1;
                        this.choicesListview.Visible = false;
                        // add string of choices
                        this.keyPressedComboBox.Items.Clear();
                        this.keyPressedComboBox.Items.Add(this._movePPToMainStr);
                        this.keyPressedComboBox.SelectedIndex = 0;
                        break;
                    // Reached only through an out-of-range cast; it leaves just the type selector
                    // visible.
                    default: //hide all
                        foreach (System.Windows.Forms.Control cnt in this.Controls)
                        {
                            cnt.Visible = false;
                        }
                        this.typeLabel.Visible = true;
                        this.typeComboBox.Visible = true;
                        break;
                }
                this.Invalidate();
            }
            catch (GeneralException ex)
            {
                Dcl.ExceptionHelp.ReThrowException(this, "SetProgKeyType", ex);
            }
            catch (Exception ex)
            {
                Dcl.ExceptionHelp.GenerateException(this, "SetProgKeyType", ex);
            }
        }

        private void getIOSignals(IOFilterType filter)
        {
            try
            {
                // The IO system object is created on first use and kept until Dispose.
                if (this._dclIO == null)
                {
                    this._dclIO = new DRAVEVIO.Robotics.Dcl.IOSystem.IOSystem();
                }
                IODataInfoCollection ios = null;
                if (filter == IOFilterType.AllOutputs)
                {
                    // Once a direction has been fetched it is not fetched again, so signals added
                    // on the controller later do not appear until the page is recreated.
                    if (this._iosDO == null)
                    {
                        this._iosDO = _dclIO.GetSignals(IOFilterType.AllOutputs);
                    }
                    ios = this._iosDO;
                }
                else if (filter == IOFilterType.AllInputs)
                {
                    if (this._iosDI == null)
                    {
                        this._iosDI = _dclIO.GetSignals(IOFilterType.AllInputs);
                    }
                    ios = this._iosDI;
                }

                // clear old list
                this.choicesListview.SuspendLayout();
                this.choicesListview.Items.Clear();
                // add signals
                // Any filter other than AllInputs or AllOutputs leaves ios null, and the loop then
                // throws; only those two filters are passed by this class.
                foreach (IODataInfo info in ios)
                {
                    this.choicesListview.Items.Add(new DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem(info.Name));
                }
                // Sorting is set to None before Sort is called, so the items stay in the order the
                // IO system returned them.
                this.choicesListview.Sorting = SortOrder.None;
                this.choicesListview.Sort();
                this.choicesListview.ResumeLayout();

            }
            catch (GeneralException ex)
            {
                Dcl.ExceptionHelp.ReThrowException(this, "getIOSignals", ex);
            }
            catch (Exception ex)
            {
                Dcl.ExceptionHelp.GenerateException(this, "getIOSignals", ex);
            }
        }
        #endregion

        #region ABBinit
        private void ABBinit()
        {
            this.typeComboBox.Name = "ConPanPrgKeyTypeCbox";
            this.allowInAutoComboBox.Name = "ConPanPrgKeyAllAutoCbox";
            this.keyPressedComboBox.Name = "ConPanPrgKeyKeyPreCbox";
            this.choicesListview.Name = "ConPanPrgKeyChoiceLV";
        }
        #endregion

        #region Eventhandlers
        // When users select item in the list, save it into the type parameter.
        private void choicesListview_ItemActivate(object sender, EventArgs e)
        {
            try
            {
                // Uses the list view's SelectedItem; nothing happens when no item is selected.
                ListViewItem lvi = this.choicesListview.SelectedItem;
                if (lvi != null)
                {
                    // Goes through the property, so the tab caption is rebuilt as well.
                    this.ProgKeyTarget = lvi.Text;
                    // The choice is stored even during initialization; only the information box is
                    // suppressed.
                    if (!this._ignoreEventsDuringInitialization)
                    {
                        bool result = showAlertMessageForAcessLevel(this.ProgKeyTarget);
                        if (result)
                        {                        
                           GTPUMessageBox.Show(null,
                               null,
                               this._rm.GetString("VIEWPGK_TXT_ALLOWINAUTO"),
                               this._rm.GetString("VIEWPGK_TXT_ALLOWINAUTOTITLE"),
                               System.Windows.Forms.MessageBoxIcon.Asterisk,
                               System.Windows.Forms.MessageBoxButtons.OK);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Dcl.ExceptionHelp.HandleException(this, "choicesListview_ItemActivate", ex);
            }
        }

        private void typeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ComboBox typeCbox = (ComboBox)sender;
                int idx = typeCbox.SelectedIndex;
                // Applies the newly chosen type in the same way as UpdateType.
                this.SetProgKeyType((ProgKeyTypeEnum)idx);
                this.UpdateTab(); //set tabname
            }
            catch (Exception ex)
            {
                Dcl.ExceptionHelp.HandleException(this, "typeComboBox_SelectedIndexChanged", ex);
            }
        }

        /// <summary>
        /// Returns true when an information box about auto mode should be shown, and false
        /// otherwise.
        /// </summary>
        private bool showAlertMessageForAcessLevel(string ioSignalName)
        {
             try
             {
                 // Starts as true, so an empty signal name, or an empty access level read from
                 // configuration, also leads to the box being shown.
                 bool result = true;
                 // Checks only an output key with allow-in-auto set to index 0, the Yes entry;
                 // every other combination returns false.
                 if ((this.typeComboBox.SelectedIndex == (int)ProgKeyTypeEnum.Output) 
                     && (this.allowInAutoComboBox.SelectedIndex == 0))
                {
                   // The name checked here is the parameter, but the configuration path below is
                   // built from ProgKeyTarget; both callers pass ProgKeyTarget, so the two are the
                   // same.
                   if (ioSignalName != string.Empty)
                    {
                        using (DRAVEVIO.Robotics.Dcl.Cfg.Cfg cfgUtil = new DRAVEVIO.Robotics.Dcl.Cfg.Cfg())
                        {
                            string accessLevel = string.Empty;
                            // Read ACCESS level for the IO_SIGNAL
                            cfgUtil.ReadData(Dcl.DclBase.ControllerUrl + CFGIOSIGNAL + ProgKeyTarget + CFGSIGNALACCESS, out accessLevel);
                            // The signal's Access value names an entry under EIO_ACCESS, whose
                            // LocalAuto value is then read.
                            if (accessLevel != string.Empty)
                            {
                                string allowedInAuto = string.Empty;
                                // Read allowed in Auto
                                cfgUtil.ReadData(Dcl.DclBase.ControllerUrl + CFGIOACESS + accessLevel + CFGLOCALAUTO, out allowedInAuto);
                                // The comparison is exact and case sensitive; only the text TRUE
                                // clears the result, so for example "True" still leads to the box
                                // being shown.
                                if (allowedInAuto != string.Empty && allowedInAuto.Equals("TRUE"))
                                {
                                    result = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                     // Non-output keys, or an allow-in-auto choice of No, never lead to the box
                     // being shown.
                     result = false;
                }
                return result;
             
            }
            catch(Exception e)
            {
                Dcl.ExceptionHelp.HandleException(this, "showAlertMessageForAcessLevel", e);
                // After the exception is handled, the method returns true, so a failed
                // configuration read also leads to the box being shown.
                return true;
            }
        }
        private void allowInAutoComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Uses the same check and box as list view activation, so changing either the
                // signal or the allow-in-auto choice shows it.
                if (!this._ignoreEventsDuringInitialization)
                {
                    bool result = showAlertMessageForAcessLevel(this.ProgKeyTarget);
                    if (result)
                    {
                       GTPUMessageBox.Show(null,
                           null,
                           this._rm.GetString("VIEWPGK_TXT_ALLOWINAUTO"),
                           this._rm.GetString("VIEWPGK_TXT_ALLOWINAUTOTITLE"),
                           System.Windows.Forms.MessageBoxIcon.Asterisk,
                           System.Windows.Forms.MessageBoxButtons.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                Dcl.ExceptionHelp.HandleException(this, "allowInAutoComboBox_SelectedIndexChanged", ex);
            }
        }

        private void keyPressedComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ComboBox myCbox = (ComboBox)sender; //set keypressed
                // Only changes visibility: for a system key with its first action selected, the
                // list and its caption are hidden; the selected index is not written to
                // ProgKeyPressed here.
                if (this._keyType == (int)ProgKeyTypeEnum.System && myCbox.SelectedIndex == 0) 
                {
                    this.choicesListview.Visible = false;
                    this.choicesLabel.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Dcl.ExceptionHelp.HandleException(this, "keyPressedComboBox_SelectedIndexChanged", ex);
            }
        }

        #endregion
    }
}
