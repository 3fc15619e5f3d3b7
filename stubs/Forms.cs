// Stand-in for the teach pendant's UI library: thin subclasses of System.Windows.Forms with the
// members that the pendant adds, and its pendant-sized master dialog with OK and Cancel.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    public enum SortOrder
    {
        None,
        Ascending,
        Descending
    }

    public class MainMenu : System.Windows.Forms.MainMenu
    {
    }

    public class TabControl : System.Windows.Forms.TabControl
    {
    }

    public class TabPage : System.Windows.Forms.TabPage
    {
    }

    public class ColumnHeader : System.Windows.Forms.ColumnHeader
    {
    }

    public class ComboBox : System.Windows.Forms.ComboBox
    {
        public ComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }
    }

    public class ListViewItem : System.Windows.Forms.ListViewItem
    {
        public ListViewItem(string text) : base(text)
        {
        }
    }

    public class ListView : System.Windows.Forms.ListView
    {
        public ListViewItem SelectedItem
        {
            get { return SelectedItems.Count > 0 ? (ListViewItem)SelectedItems[0] : null; }
        }

        public bool ShowNumberOfItems { get; set; }

        public bool ShowSelection
        {
            get { return !HideSelection; }
            set { HideSelection = !value; }
        }

        public new SortOrder Sorting
        {
            get { return (SortOrder)base.Sorting; }
            set { base.Sorting = (System.Windows.Forms.SortOrder)value; }
        }
    }

    // The pendant's 640 x 480 dialog: MainPanel above, OK (ActionItem) and Cancel buttons below.
    public class GTPUMasterDialog : Form
    {
        private readonly Panel _mainPanel = new Panel();
        private readonly Button _actionItem = new Button();
        private readonly Button _cancelItem = new Button();

        public GTPUMasterDialog()
        {
            ClientSize = new Size(640, 480);
            _mainPanel.Bounds = new Rectangle(0, 0, 640, 430);
            _actionItem.Bounds = new Rectangle(400, 440, 110, 32);
            _actionItem.Name = "ActionItem";
            _actionItem.Text = "OK";
            _actionItem.Visible = false;
            _actionItem.Click += delegate(object sender, EventArgs e) { ActionItem_Click(sender, e); };
            _cancelItem.Bounds = new Rectangle(520, 440, 110, 32);
            _cancelItem.Name = "CancelItem";
            _cancelItem.Text = "Cancel";
            _cancelItem.Visible = false;
            _cancelItem.Click += delegate { Close(); };
            Controls.Add(_mainPanel);
            Controls.Add(_actionItem);
            Controls.Add(_cancelItem);
        }

        public Panel MainPanel
        {
            get { return _mainPanel; }
        }

        public bool ActionItemEnabled
        {
            get { return _actionItem.Visible; }
            set { _actionItem.Visible = value; }
        }

        public bool CancelItemEnabled
        {
            get { return _cancelItem.Visible; }
            set { _cancelItem.Visible = value; }
        }

        // The dialog's icon, as the pendant's task bar would show it.
        public new Image Icon { get; set; }

        protected virtual void ActionItem_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
    }

    // A message box that does not block its caller: callback, if any, runs when the box closes.
    public static class GTPUMessageBox
    {
        public static void Show(IWin32Window owner, EventHandler callback, string text, string caption,
            MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            Form box = new Form();
            box.Text = caption;
            box.ClientSize = new Size(400, 150);
            box.StartPosition = FormStartPosition.CenterScreen;
            Label label = new Label();
            label.Bounds = new Rectangle(10, 10, 380, 90);
            label.Text = text;
            Button ok = new Button();
            ok.Bounds = new Rectangle(300, 110, 90, 30);
            ok.Text = "OK";
            ok.Click += delegate { box.Close(); };
            box.Controls.Add(label);
            box.Controls.Add(ok);
            box.Closed += callback;
            box.Show(owner);
        }
    }
}
