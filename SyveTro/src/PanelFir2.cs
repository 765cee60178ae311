/*
 * A one-line panel showing a sample rate, three check boxes and a name for one numbered item. Set
 * fills the labels, attaches the caller's click and check handlers and gives the boxes their
 * starting states. Clicks on either label are passed on as the panel's own Click. Each box change
 * raises CheckClick with the item number, the box index and its state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyveTro
{
    public partial class PanelFir2 : Panel
    {
        int no;
        public float Rate;
        public event CheckHandler CheckClick;
        public PanelFir2()
        {
            InitializeComponent();
        }

        public int No
        {
            set
            {
                no = value;
                // The number picks a channel colour, wrapping around the colour table.
                Color foreColor = UserColor.Chan[no % UserColor.Chan.Length];
                this.ForeColor = foreColor;
                labelName.ForeColor = foreColor;
                labelRate.ForeColor = foreColor;
            }
            get { return no; }
        }

        /// <summary>
        /// rate is shown as given with KHz appended, so it is expected in kilohertz. The boxes get
        /// their starting states before CheckedChanged is hooked, so on the first call these
        /// assignments raise no CheckClick.
        /// </summary>
        public void Set(string text, float rate, EventHandler click, CheckHandler ckeck)
        {
            this.Text = text;
            this.Rate = rate;
            labelName.Text = text;
            labelRate.Text = string.Format("{0}KHz", rate);
            this.Click += click;
            this.CheckClick += ckeck;
            cbMage.Checked = true;
            cbPhas.Checked = false;
            cbTaps.Checked = true;
            cbMage.Enabled = true;
            cbPhas.Enabled = true;
            cbTaps.Enabled = true;
            cbMage.CheckedChanged += CheckBox_Click;
            cbPhas.CheckedChanged += CheckBox_Click;
            cbTaps.CheckedChanged += CheckBox_Click;
        }
        public void SetRate(int rate)
        {
            // Takes hertz: 44100 shows as 44.1KHz. Rate keeps the value Set stored.
            labelRate.Text = string.Format("{0}KHz", (float)rate / 1000);
        }

        private void Label_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }
        private void CheckBox_Click(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            int Index = -1;
            // Index is 0, 1 or 2 for the first, second and third box in the row.
            if (checkBox == cbMage)
            {
                Index = 0;
            }
            if (checkBox == cbPhas)
            {
                Index = 1;
            }
            if (checkBox == cbTaps)
            {
                Index = 2;
            }
            bool Checked = checkBox.Checked;
            CheckClick?.Invoke(this, new CheckArgs(No, Index, Checked));
        }
    }

    /// <summary>
    /// Event data for CheckClick: the panel's No, the box index and its checked state.
    /// </summary>
    public class CheckArgs : EventArgs
    {
        public int No;
        public int Index;
        public bool Checked;
        public CheckArgs(int no, int index, bool check)
        {
            No = no;
            Index = index;
            Checked = check;
        }
    }
}
