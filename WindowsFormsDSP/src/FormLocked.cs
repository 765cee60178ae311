/*
 * Builds a grid of check boxes, with one row per lockable part of the product's current parameters
 * and one column per channel, and fills it from the lock record; the boxes are written back into
 * that record only when OK is pressed. Set must run before the dialog is shown: it keeps the
 * record and mode parameters, lays out rows with NewRow while the short-unlock flag is cleared,
 * and sizes the form. FormLocked_Shown asks for the password when the record is key protected and
 * cancels if it is not given. BtnOK_Click checks the key box, stores a CRC of any new password and
 * copies every existing box into the record.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Edits the lock bits of a device's current parameters (ParaArea().locked): signal route,
    /// signal source, each input and output EQ, each output's RMS and peak limiter and damping,
    /// and the password key whose CRC protects the preset. A key already set must be answered
    /// first. OK writes the bits into the product's lock record, which goes to the device with
    /// the parameter area.
    /// </summary>
    public class FormLocked : Form
    {
        /// <summary>
        /// At most four channel columns are shown; channels past the fourth get no box, and their
        /// lock bits are not changed.
        /// </summary>
        private const int MaxChan = 4;
        private Locked locked;
        private ModePara modePara;
        private CheckBox cbRoute;
        private CheckBox cbSignal;
        /// <summary>
        /// Each row array has MaxChan slots; a slot stays null where no box was made, and
        /// BtnOK_Click skips null slots. Rows that are not built keep these all-null arrays.
        /// </summary>
        private CheckBox[] cbIntEQ = new CheckBox[MaxChan];
        private CheckBox[] cbOutEQ = new CheckBox[MaxChan];
        private CheckBox[] cbRmsl = new CheckBox[MaxChan];
        private CheckBox[] cbPeak = new CheckBox[MaxChan];
        private CheckBox[] cbDamp = new CheckBox[MaxChan];
        private CheckBox cbKey;
        private TextBox textBoxKey;
        private Label labelKey;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// Top of the next row while Set lays out the form; NewRow moves it down 28 px per row.
        /// </summary>
        private int rowY;

        public FormLocked()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds one row per lockable part the product has; an output without a limiter or
        /// damping block gets no box in that row.
        /// </summary>
        public void Set(ProductDspBase product)
        {
            ParaAreaBass area = product.ParaArea();
            locked = area.locked;
            modePara = area.modePara;
            // The getters report "unlocked" while shortUnLock is set; the stored bits are shown.
            bool shortUnLock = locked.shortUnLock;
            // Cleared only while the boxes are filled and restored afterwards, so the flag itself
            // is left as found.
            locked.shortUnLock = false;

            SuspendLayout();
            rowY = 12;
            // Column captions cover the wider side, capped at four; e.g. 2 inputs and 6 outputs
            // give CH1..CH4.
            int count = Math.Min(MaxChan, Math.Max(modePara.CountIntMid, modePara.CountOutPut));
            for (int i = 0; i < count; i++)
            {
                NewLabel(160 + 60 * i, rowY, "CH" + (i + 1).ToString());
            }
            rowY += 28;
            // Route and signal source are single boxes, so only slot 0 of their rows is used.
            cbRoute = NewRow(Resource.SignalRoute, 1, i => locked.Route)[0];
            cbSignal = NewRow(Resource.SignalSource, 1, i => locked.Signal)[0];
            if (modePara.CountIntMid > 0)
            {
                cbIntEQ = NewRow(Resource.IntputEqualizer, modePara.CountIntMid, i => locked.GetIntEQ(i));
            }
            if (modePara.CountOutPut > 0)
            {
                cbOutEQ = NewRow(Resource.OutputEqualizer, modePara.CountOutPut, i => locked.GetOutEQ(i));
                // A limiter or damping row appears only if some output has that block; e.g. if no
                // output has a damping block, there is no damping row and cbDamp keeps all nulls.
                if (HasOutPart(o => o.rmsl != null))
                {
                    cbRmsl = NewRow(Resource.Limiter, modePara.CountOutPut, i => locked.GetRmsl(i), o => o.rmsl != null);
                }
                if (HasOutPart(o => o.peak != null))
                {
                    cbPeak = NewRow(Resource.LimiterPeak, modePara.CountOutPut, i => locked.GetPeak(i), o => o.peak != null);
                }
                if (HasOutPart(o => o.damp != null))
                {
                    cbDamp = NewRow(Resource.Damp, modePara.CountOutPut, i => locked.GetDamp(i), o => o.damp != null);
                }
            }
            locked.shortUnLock = shortUnLock;

            rowY += 8;
            // The key row sits 8 px below the last row, and labelKey, the red marker for a missing
            // password, sits to the right of the text box.
            cbKey.Checked = locked.Key;
            cbKey.Text = Resource.Password;
            cbKey.Location = new Point(12, rowY);
            textBoxKey.Location = new Point(160, rowY - 2);
            labelKey.Location = new Point(290, rowY);
            rowY += 40;
            btnOK.Text = Resource.OK;
            btnOK.Location = new Point(100, rowY);
            btnCancel.Text = Resource.Cancel;
            btnCancel.Location = new Point(200, rowY);
            Text = Resource.Locking;
            // Width fits the columns with a floor of 380; e.g. four columns give 170 + 240 = 410.
            ClientSize = new Size(Math.Max(380, 170 + 60 * count), rowY + 40);
            ResumeLayout(false);
            PerformLayout();
        }

        private bool HasOutPart(Func<OutPutPara, bool> has)
        {
            // Scans every output, not only the first four; one output with the part is enough for
            // the row.
            for (int i = 0; i < modePara.CountOutPut; i++)
            {
                if (has(modePara.OutPutPart[i]))
                {
                    return true;
                }
            }
            return false;
        }

        private CheckBox[] NewRow(string caption, int count, Func<int, bool> get, Func<OutPutPara, bool> has = null)
        {
            // Boxes are stored at their channel index, so row[i] is channel i's box or null.
            CheckBox[] row = new CheckBox[MaxChan];
            NewLabel(12, rowY, caption);
            for (int i = 0; i < Math.Min(count, MaxChan); i++)
            {
                // With a filter, outputs that lack the block are skipped, which leaves a gap in
                // their column.
                if (has != null && !has(modePara.OutPutPart[i]))
                {
                    continue;
                }
                CheckBox cb = new CheckBox();
                cb.AutoSize = true;
                cb.Checked = get(i);
                // Boxes sit 10 px right of the column captions from Set; TabIndex is the row's y,
                // so tabbing runs down the rows before it reaches the key box at 900.
                cb.Location = new Point(170 + 60 * i, rowY);
                cb.TabIndex = rowY;
                Controls.Add(cb);
                row[i] = cb;
            }
            rowY += 28;
            return row;
        }

        private void NewLabel(int x, int y, string text)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.ForeColor = SystemColors.ButtonFace;
            label.Location = new Point(x, y);
            label.Text = text;
            Controls.Add(label);
        }

        /// <summary>
        /// A password-protected record is shown only after its password has been given.
        /// </summary>
        private void FormLocked_Shown(object sender, EventArgs e)
        {
            // If Set was never called, the record is null and the dialog opens without a prompt.
            if (locked == null || !locked.Key)
            {
                return;
            }
            // The verifier gets the stored CRC of the password; any result other than OK cancels
            // this dialog before any bit is changed.
            FormPassWordVerify verify = new FormPassWordVerify(Resource.PasswordProtected + "!", locked.pwcrc);
            DialogResult result = verify.ShowDialog(this);
            verify.Dispose();
            if (result != DialogResult.OK)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// Setting the key needs a password unless one is already stored; an empty box keeps the
        /// stored one.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            // If the key is checked while none is stored and no password is typed, the red marker
            // is shown and the record is left untouched.
            if (cbKey.Checked && !locked.Key && textBoxKey.Text.Length == 0)
            {
                labelKey.Visible = true;
                textBoxKey.Focus();
                return;
            }
            if (cbKey.Checked && textBoxKey.Text.Length > 0)
            {
                byte[] stream = Encoding.UTF8.GetBytes(textBoxKey.Text);
                // Only CRC.CRC16_1021 of the UTF-8 bytes, started from 0, is kept; the text itself
                // is not stored.
                locked.pwcrc = CRC.CRC16_1021(0, stream, 0, stream.Length);
            }
            // Unchecking the key clears the protection flag but leaves the old value in pwcrc.
            locked.Key = cbKey.Checked;
            locked.Route = cbRoute.Checked;
            locked.Signal = cbSignal.Checked;
            // Only slots that have a box are written, so parts the product lacks keep their stored
            // bits.
            for (int i = 0; i < MaxChan; i++)
            {
                if (cbIntEQ[i] != null) locked.SetInEQ(i, cbIntEQ[i].Checked);
                if (cbOutEQ[i] != null) locked.SetOutEQ(i, cbOutEQ[i].Checked);
                if (cbRmsl[i] != null) locked.SetRms(i, cbRmsl[i].Checked);
                if (cbPeak[i] != null) locked.SetPeak(i, cbPeak[i].Checked);
                if (cbDamp[i] != null) locked.SetDamp(i, cbDamp[i].Checked);
            }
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
            cbKey = new CheckBox();
            textBoxKey = new TextBox();
            labelKey = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // cbKey
            // 
            cbKey.AutoSize = true;
            cbKey.ForeColor = SystemColors.ButtonFace;
            cbKey.Name = "cbKey";
            cbKey.TabIndex = 900;
            cbKey.Text = "密码";
            // 
            // textBoxKey
            // 
            textBoxKey.BackColor = Color.FromArgb(76, 83, 90);
            textBoxKey.BorderStyle = BorderStyle.FixedSingle;
            textBoxKey.ForeColor = Color.LightGray;
            textBoxKey.MaxLength = 50;
            textBoxKey.Name = "textBoxKey";
            textBoxKey.PasswordChar = '*';
            textBoxKey.Size = new Size(120, 21);
            textBoxKey.TabIndex = 901;
            // 
            // labelKey
            // 
            labelKey.AutoSize = true;
            labelKey.ForeColor = Color.Red;
            labelKey.Name = "labelKey";
            labelKey.Text = "*";
            labelKey.Visible = false;
            // 
            // btnOK
            // 
            btnOK.BackColor = Color.FromArgb(76, 83, 90);
            btnOK.FlatAppearance.BorderSize = 0;
            btnOK.FlatStyle = FlatStyle.Flat;
            btnOK.ForeColor = Color.LightGray;
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 25);
            btnOK.TabIndex = 902;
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
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 25);
            btnCancel.TabIndex = 903;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += new EventHandler(BtnCancel_Click);
            // 
            // FormLocked
            // 
            AcceptButton = btnOK;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(28, 27, 23);
            CancelButton = btnCancel;
            ClientSize = new Size(380, 300);
            Controls.Add(cbKey);
            Controls.Add(textBoxKey);
            Controls.Add(labelKey);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormLocked";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "锁定";
            Shown += new EventHandler(FormLocked_Shown);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
