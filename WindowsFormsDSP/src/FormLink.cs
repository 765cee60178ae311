/*
 * Shows one drop-down per input and output channel, each listing "not linked" and then group
 * letters, and turns the selections back into link bytes. Nothing appears until a LINK_GROUP
 * message arrives: MessageProcess normalises its bytes through LinkTurn and keeps the counts and
 * bytes, and then BuildRows lays out the columns from them. On OK, ReadSide reads each side's
 * selections into a copy of the kept bytes and clears any group that holds one channel, and the
 * copy is raised through MessageEvent. A Language message relabels the fixed controls and the
 * first item of every drop-down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Edits the channel link groups of a device (LinkTurn): for each input and each output
    /// channel, the group it belongs to (A, B, ...) or none. The scheme page passes the channel
    /// counts and the 16 link bytes in as LINK_GROUP; OK answers LINK_GROUP with the same counts
    /// and the edited bytes.
    /// </summary>
    public class FormLink : Form
    {
        /// <summary>
        /// Receives the edited link groups on OK; with no handler attached, OK only closes the
        /// dialog.
        /// </summary>
        public UserBaseMsgEvent MessageEvent;

        /// <summary>
        /// Bytes 0..7 are the input channels' groups and 8..15 the outputs' (see LinkTurn).
        /// </summary>
        private const int OutOffset = LinkTurn.Length / 2;
        /// <summary>
        /// Channel counts taken from the last LINK_GROUP message; both stay 0 until one arrives, so
        /// BuildRows makes no drop-downs before that.
        /// </summary>
        private int countInt;
        private int countOut;
        /// <summary>
        /// Link bytes from the last LINK_GROUP message; BtnOK_Click edits a copy, so positions past
        /// the shown channels go back as they came.
        /// </summary>
        private byte[] bytes = new byte[LinkTurn.Length];
        /// <summary>
        /// Drop-downs built by BuildRows, where index i is channel i of that side; listChan holds
        /// the channel captions above them.
        /// </summary>
        private List<ComboBox> listInt = new List<ComboBox>();
        private List<ComboBox> listOut = new List<ComboBox>();
        private List<Label> listChan = new List<Label>();
        private Label labelInt;
        private Label labelOut;
        private Button btnOK;
        private Button btnCancel;

        public FormLink()
        {
            InitializeComponent();
            ChangeLanguage();
        }

        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            switch (cmd)
            {
                case MSG_TYPE.Language:
                    ChangeLanguage();
                    break;
                case MSG_TYPE.LINK_GROUP:
                    ThreeValueMessage<int, int, byte[]> link = msg as ThreeValueMessage<int, int, byte[]>;
                    if (link != null)
                    {
                        // Passing the bytes through a LinkTurn drops group numbers it would not
                        // read either.
                        LinkTurn turn = new LinkTurn(link.value1, link.value2);
                        turn.ArryToData(link.value3);
                        countInt = turn.CountInt;
                        countOut = turn.CountOut;
                        bytes = turn.GetBytes();
                        // Rebuilding here replaces any rows left from an earlier message.
                        BuildRows();
                    }
                    break;
            }
            return 0;
        }

        private void ChangeLanguage()
        {
            Text = Resource.LinkGroup;
            labelInt.Text = Resource.IntputEqualizer;
            labelOut.Text = Resource.OutputEqualizer;
            btnOK.Text = Resource.OK;
            btnCancel.Text = Resource.Cancel;
            foreach (ComboBox cb in listInt)
            {
                // Only the first item is translated, and in place, so each drop-down keeps its
                // selection; the letters need no translation.
                cb.Items[0] = Resource.LinkNot;
            }
            foreach (ComboBox cb in listOut)
            {
                cb.Items[0] = Resource.LinkNot;
            }
        }

        /// <summary>
        /// One column per channel; a channel's choices are "not linked" and one group letter per
        /// channel of its side, so every channel can be put in a group of its own.
        /// </summary>
        private void BuildRows()
        {
            SuspendLayout();
            // Controls from an earlier build are removed and disposed before new ones are made, so
            // a second LINK_GROUP does not stack rows.
            foreach (Control c in listInt) { Controls.Remove(c); c.Dispose(); }
            foreach (Control c in listOut) { Controls.Remove(c); c.Dispose(); }
            foreach (Control c in listChan) { Controls.Remove(c); c.Dispose(); }
            listInt.Clear();
            listOut.Clear();
            listChan.Clear();
            // Captions cover the wider side; e.g. 2 inputs and 4 outputs give CH1..CH4, with input
            // drop-downs under the first two only.
            int count = Math.Max(countInt, countOut);
            for (int i = 0; i < count; i++)
            {
                Label lb = new Label();
                lb.AutoSize = true;
                lb.ForeColor = SystemColors.ButtonFace;
                // Each column is 120 px wide starting at x 130; the caption sits 35 px in from the
                // left edge of the 110 px drop-down below it.
                lb.Location = new Point(130 + 120 * i + 35, 14);
                lb.Text = "CH" + (i + 1).ToString();
                listChan.Add(lb);
                Controls.Add(lb);
            }
            for (int i = 0; i < countInt; i++)
            {
                listInt.Add(NewCombo(130 + 120 * i, 40, countInt, bytes[i], i));
            }
            for (int i = 0; i < countOut; i++)
            {
                // Outputs read their bytes from OutOffset on and take tab indexes from 10, after
                // the input row's indexes starting at 0.
                listOut.Add(NewCombo(130 + 120 * i, 80, countOut, bytes[OutOffset + i], 10 + i));
            }
            // Width fits the columns with room for at least two: 4 columns give 140 + 480 = 620,
            // and 0 or 1 columns give 380.
            ClientSize = new Size(140 + 120 * Math.Max(count, 2), 165);
            // Buttons sit either side of the middle: at width 620 OK spans 225..300 and Cancel
            // starts at 320, each 10 px from 310.
            btnOK.Location = new Point((ClientSize.Width >> 1) - 85, 125);
            btnCancel.Location = new Point((ClientSize.Width >> 1) + 10, 125);
            ResumeLayout(false);
            PerformLayout();
        }

        private ComboBox NewCombo(int x, int y, int count, byte group, int tabIndex)
        {
            ComboBox cb = new ComboBox();
            cb.BackColor = Color.FromArgb(76, 83, 90);
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            cb.FlatStyle = FlatStyle.Flat;
            cb.ForeColor = Color.LightGray;
            cb.Location = new Point(x, y);
            cb.Size = new Size(110, 21);
            cb.TabIndex = tabIndex;
            cb.Items.Add(Resource.LinkNot);
            // Item g is the letter for group g, so a drop-down's SelectedIndex is the group number
            // itself and ReadSide stores it unchanged.
            for (int g = 1; g <= count; g++)
            {
                cb.Items.Add(((char)('A' + g - 1)).ToString());
            }
            // A group number beyond this side's choices shows as not linked; e.g. with 4 channels,
            // byte 2 selects B and byte 6 selects item 0.
            cb.SelectedIndex = group <= count ? group : 0;
            Controls.Add(cb);
            return cb;
        }

        /// <summary>
        /// A group left with a single channel is no link, so that channel is stored as not linked,
        /// as LinkTurn.Change does.
        /// </summary>
        private static void ReadSide(List<ComboBox> list, byte[] dest, int offset)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // First pass: copy every selection, so the counts below see the whole side.
                dest[offset + i] = (byte)list[i].SelectedIndex;
            }
            for (int i = 0; i < list.Count; i++)
            {
                byte g = dest[offset + i];
                if (g == 0)
                {
                    continue;
                }
                // Counts the channels of this side that share group g; e.g. selections A, B, A,
                // none give bytes 1, 2, 1, 0; B counts 1 and becomes 0, giving 1, 0, 1, 0.
                int n = 0;
                for (int j = 0; j < list.Count; j++)
                {
                    if (dest[offset + j] == g)
                    {
                        n++;
                    }
                }
                if (n == 1)
                {
                    // Zeroing a singleton changes no other channel's count, because no other
                    // channel had that group.
                    dest[offset + i] = 0;
                }
            }
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            byte[] edited = (byte[])bytes.Clone();
            ReadSide(listInt, edited, 0);
            ReadSide(listOut, edited, OutOffset);
            ThreeValueMessage<int, int, byte[]> msg = new ThreeValueMessage<int, int, byte[]>(countInt, countOut, edited);
            MessageEvent?.Invoke(new P2P(MsgSource.Link), MSG_TYPE.LINK_GROUP, msg);
            // DialogResult is set before Close, so a caller using ShowDialog sees OK; Cancel sets
            // Cancel and sends nothing.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            labelInt = new Label();
            labelOut = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // labelInt
            // 
            labelInt.AutoSize = true;
            labelInt.ForeColor = SystemColors.ButtonFace;
            labelInt.Location = new Point(12, 44);
            labelInt.Name = "labelInt";
            labelInt.Text = "输入均衡";
            // 
            // labelOut
            // 
            labelOut.AutoSize = true;
            labelOut.ForeColor = SystemColors.ButtonFace;
            labelOut.Location = new Point(12, 84);
            labelOut.Name = "labelOut";
            labelOut.Text = "输出均衡";
            // 
            // btnOK
            // 
            btnOK.BackColor = Color.FromArgb(76, 83, 90);
            btnOK.FlatAppearance.BorderSize = 0;
            btnOK.FlatStyle = FlatStyle.Flat;
            btnOK.ForeColor = Color.LightGray;
            btnOK.Location = new Point(85, 125);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 25);
            btnOK.TabIndex = 20;
            btnOK.Text = "确定";
            btnOK.UseVisualStyleBackColor = false;
            btnOK.Click += new EventHandler(BtnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.BackColor = Color.FromArgb(76, 83, 90);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.ForeColor = Color.LightGray;
            btnCancel.Location = new Point(180, 125);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 25);
            btnCancel.TabIndex = 21;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += new EventHandler(BtnCancel_Click);
            // 
            // FormLink
            // 
            AcceptButton = btnOK;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(28, 27, 23);
            CancelButton = btnCancel;
            ClientSize = new Size(340, 165);
            Controls.Add(labelInt);
            Controls.Add(labelOut);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormLink";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "联调分组";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
