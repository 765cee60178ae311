/*
 * Shows and edits one device's identity (alias, model, serial number) in a three-row grid.
 * BuildingForm checks the runtime type of the shared product field and calls the matching
 * overload, which fills the ID label and the rows, and turns the model cell into a combo box when
 * factory mode or device info is enabled. Fresh queues read-ident packs and Apply queues write
 * packs, and each hands its list to the shared WaitEnd object and runs its Wait on a new thread.
 * WaitEnd reports back through ShowMsg, which moves to the UI thread and rebuilds the grid after a
 * successful refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using WindowsFormsDSP.Communication;
using WindowsFormsDSP.UserMessage;
using SyveTro;

namespace WindowsFormsDSP
{
    public partial class FormSetting : Form
    {
        /// <summary>
        /// Device being edited; every builder and button handler reads this field, and Set replaces
        /// it. When it is null the grid shows placeholder rows.
        /// </summary>
        private ProductBase product;
        /// <summary>
        /// Raised by btnApply_Click with M_PRODUCT_IDENT once the write packs are queued; when
        /// nothing is attached, no notification is sent.
        /// </summary>
        public UserBaseMsgEvent MessageEvent;
        /// <summary>
        /// Holds only the latest worker thread; each Fresh or Apply click overwrites it with a
        /// newly started thread.
        /// </summary>
        private Thread thread;
        /// <summary>
        /// Shared worker for both buttons: its list is replaced on each click, and the constructors
        /// wire its showMsg callback to ShowMsg.
        /// </summary>
        private WaitEnd wait = new WaitEnd();
        /// <summary>
        /// With no product, BuildingForm falls through to BuildingFormNull, so the form opens with
        /// placeholder rows.
        /// </summary>
        public FormSetting()
        {
            InitializeComponent();
            BuildingForm();
            wait.showMsg = new ShowMsg(this.ShowMsg);
            Text = Resource.Setting;
        }

        public FormSetting(ref ProductBase prod)
        {
            // product is assigned before BuildingForm because the builders read the field, not the
            // argument.
            InitializeComponent();
            product = prod;
            BuildingForm();
            wait.showMsg = new ShowMsg(this.ShowMsg);
            Text = Resource.Setting;
        }
        /// <summary>
        /// Retargets the form and rebuilds the rows; wait.showMsg was already wired by the
        /// constructor.
        /// </summary>
        public void Set(ref ProductBase prod)
        {
            product = prod;
            BuildingForm();
        }
        private void _actived(object sender, EventArgs e)
        {
            labelID.Focus();
        }

        private void FormSetting_Click(object sender, EventArgs e)
        {
            labelID.Focus();
        }

        private void BuildingForm()
        {
            // The type tests are separate ifs; a non-null product of none of these types leaves
            // the grid with whatever rows it had before.
            if (product is ProductDspd)
            {
                ProductDspd pd = product as ProductDspd;
                BuildingForm(pd);
            }
            if (product is ProductDspp)
            {
                ProductDspp pd = product as ProductDspp;
                BuildingForm(pd);
            }
            if (product is ProductDspt)
            {
                ProductDspt pd = product as ProductDspt;
                BuildingForm(pd);
            }
            if (product is ProductCCnD)
            {
                ProductCCnD pd = product as ProductCCnD;
                BuildingForm(pd);
            }

            // Checked after the type tests because "is" is false for null, so none of the
            // overloads above ran.
            if (product == null)
            {
                BuildingFormNull();
            }
            // Headers stay hidden in every case because column 0 already labels each row.
            dgvSetting.ColumnHeadersVisible = false;
        }
        /// <summary>
        /// Placeholder layout: label "ID: null", alias "Alias", a combo with the whole unfiltered
        /// TypeList and serial "0". Apply returns early while product is null.
        /// </summary>
        private void BuildingFormNull()
        {
            labelID.Text = "ID: null";

            dgvSetting.Rows.Clear();
            dgvSetting.Rows.Add(3);
            dgvSetting.Rows[0].Cells[0].Value = Resource.NName;
            dgvSetting.Rows[1].Cells[0].Value = Resource.Model;
            dgvSetting.Rows[2].Cells[0].Value = Resource.Serial;
            // Replaces row 1's text cell with a combo cell so the model can be picked from a list.
            DataGridViewComboBoxCell cb = new DataGridViewComboBoxCell();
            cb.Items.Clear();

            cb.FlatStyle = FlatStyle.Flat;
            cb.Items.AddRange(DspAndDeviceName.TypeList);
            dgvSetting.Rows[0].Cells[1].Value = "Alias";
            dgvSetting.Rows[1].Cells[1] = cb;
            dgvSetting.Rows[2].Cells[1].Value = 0.ToString() ?? "";
            // Three 30-pixel rows with headers hidden: 3 × 30 = 90, plus 2 pixels.
            dgvSetting.Height = 92;
        }
        private void BuildingForm(ProductDspd pd)
        {
            if (pd.io.Contains("COM"))
                labelID.Text = string.Format("ID: {0}|{1}", pd.io, pd.id);
            else
                labelID.Text = string.Format("ID: {0}|{1}", pd.ip.Substring(0, pd.ip.IndexOf(':')), pd.id);

            dgvSetting.Rows.Clear();
            dgvSetting.Rows.Add(3);
            dgvSetting.Rows[0].Cells[0].Value = Resource.NName;
            dgvSetting.Rows[1].Cells[0].Value = Resource.Model;
            dgvSetting.Rows[2].Cells[0].Value = Resource.Serial;
            // Current model text: the short DSP name, looked up by the code of DspMode, then a
            // space and AmpMode. It becomes the first combo item so the current model can be kept.
            string str = DspName.SName[(int)DspName.ANameToCode(pd.DspMode)] + " " + pd.AmpMode;
            // The model is editable only in factory mode or with EnDevInfo; otherwise model and
            // serial are read-only text and only the alias can be edited.
            if (PublicVar.FactoryMode || PublicVar.EnDevInfo)
            {
                DataGridViewComboBoxCell cb = new DataGridViewComboBoxCell();
                cb.FlatStyle = FlatStyle.Flat;
                cb.Items.Clear();
                if (!string.IsNullOrEmpty(str))
                    cb.Items.Add(str);
                foreach (string value in DspAndDeviceName.TypeList)
                {
                    // A DSPD device is offered only models whose names contain DSPD, DSPL or
                    // DSPMini.
                    if (value.Contains("DSPD") || value.Contains("DSPL") || value.Contains("DSPMini"))
                        cb.Items.Add(value);
                }
                // If NameDspAmp is not among the items, the grid can raise DataError, which
                // dataGridView_DataError only logs.
                cb.Value = pd.NameDspAmp;
                dgvSetting.Rows[1].Cells[1] = cb;
                Console.WriteLine(pd.NameDspAmp);
            }
            else
            {
                dgvSetting.Rows[1].Cells[1].Value = str;
                dgvSetting.Rows[1].Cells[1].ReadOnly = true;
                dgvSetting.Rows[2].Cells[1].ReadOnly = true;
            }


            // Alias and serial are filled after the branch, so both layouts show them the same
            // way.
            dgvSetting.Rows[0].Cells[1].Value = pd.Alias ?? "";
            dgvSetting.Rows[2].Cells[1].Value = product.sn;
            dgvSetting.Height = 92;
        }
        /// <summary>
        /// Same layout as the DSPD overload; only the combo filter differs, keeping TypeList
        /// entries that contain DSPP.
        /// </summary>
        private void BuildingForm(ProductDspp pd)
        {
            if (pd.io.Contains("COM"))
                labelID.Text = string.Format("ID: {0}|{1}", pd.io, pd.id);
            else
                labelID.Text = string.Format("ID: {0}|{1}", pd.ip.Substring(0, pd.ip.IndexOf(':')), pd.id);

            dgvSetting.Rows.Clear();
            dgvSetting.Rows.Add(3);
            dgvSetting.Rows[0].Cells[0].Value = Resource.NName;
            dgvSetting.Rows[1].Cells[0].Value = Resource.Model;
            dgvSetting.Rows[2].Cells[0].Value = Resource.Serial;

            string str = DspName.SName[(int)DspName.ANameToCode(pd.DspMode)] + " " + pd.AmpMode;
            if (PublicVar.FactoryMode || PublicVar.EnDevInfo)
            {
                DataGridViewComboBoxCell cb = new DataGridViewComboBoxCell();
                cb.FlatStyle = FlatStyle.Flat;
                cb.Items.Clear();
                if (!string.IsNullOrEmpty(str))
                    cb.Items.Add(str);
                foreach (string value in DspAndDeviceName.TypeList)
                {
                    if (value.Contains("DSPP"))
                        cb.Items.Add(value);
                }
                cb.Value = pd.NameDspAmp;
                dgvSetting.Rows[1].Cells[1] = cb;
                Console.WriteLine(pd.NameDspAmp);
            }
            else
            {
                dgvSetting.Rows[1].Cells[1].Value = str;
                dgvSetting.Rows[1].Cells[1].ReadOnly = true;
                dgvSetting.Rows[2].Cells[1].ReadOnly = true;
            }
            dgvSetting.Rows[0].Cells[1].Value = (pd.Alias ?? "");
            dgvSetting.Rows[2].Cells[1].Value = (product.sn.ToString() ?? "");
            dgvSetting.Height = 92;
        }
        /// <summary>
        /// Same layout as the DSPD overload, with the combo keeping TypeList entries that contain
        /// DSPT.
        /// </summary>
        private void BuildingForm(ProductDspt pd)
        {

            if (pd.io.Contains("COM"))
                labelID.Text = string.Format("ID: {0}|{1}", pd.io, pd.id);
            else
                labelID.Text = string.Format("ID: {0}|{1}", pd.ip.Substring(0, pd.ip.IndexOf(':')), pd.id);

            dgvSetting.Rows.Clear();
            dgvSetting.Rows.Add(3);
            dgvSetting.Rows[0].Cells[0].Value = Resource.NName;
            dgvSetting.Rows[1].Cells[0].Value = Resource.Model;
            dgvSetting.Rows[2].Cells[0].Value = Resource.Serial;

            string str = DspName.SName[(int)DspName.ANameToCode(pd.DspMode)] + " " + pd.AmpMode;
            if (PublicVar.FactoryMode || PublicVar.EnDevInfo)
            {
                DataGridViewComboBoxCell cb = new DataGridViewComboBoxCell();
                cb.FlatStyle = FlatStyle.Flat;
                cb.Items.Clear();
                if (!string.IsNullOrEmpty(str))
                    cb.Items.Add(str);
                foreach (string value in DspAndDeviceName.TypeList)
                {
                    if (value.Contains("DSPT"))
                        cb.Items.Add(value);
                }
                cb.Value = pd.NameDspAmp;
                dgvSetting.Rows[1].Cells[1] = cb;
                Console.WriteLine(pd.NameDspAmp);
            }
            else
            {
                dgvSetting.Rows[1].Cells[1].Value = str;
                dgvSetting.Rows[1].Cells[1].ReadOnly = true;
                dgvSetting.Rows[2].Cells[1].ReadOnly = true;
            }

            dgvSetting.Rows[0].Cells[1].Value = (pd.Alias ?? "");
            dgvSetting.Rows[2].Cells[1].Value = (product.sn.ToString() ?? "");
            dgvSetting.Height = 92;
        }
        /// <summary>
        /// The CCnD model is NameDspAmp as a whole, and the combo lists all of CCndName.TypeList
        /// unfiltered; Apply passes the chosen text to IdentModify without splitting it.
        /// </summary>
        private void BuildingForm(ProductCCnD pd)
        {

            if (pd.io.Contains("COM"))
                labelID.Text = string.Format("ID: {0}|{1}", pd.io, pd.id);
            else
                labelID.Text = string.Format("ID: {0}|{1}", pd.ip.Substring(0, pd.ip.IndexOf(':')), pd.id);

            dgvSetting.Rows.Clear();
            dgvSetting.Rows.Add(3);
            dgvSetting.Rows[0].Cells[0].Value = Resource.NName;
            dgvSetting.Rows[1].Cells[0].Value = Resource.Model;
            dgvSetting.Rows[2].Cells[0].Value = Resource.Serial;

            string str = pd.NameDspAmp;
            if (PublicVar.FactoryMode || PublicVar.EnDevInfo)
            {
                DataGridViewComboBoxCell cb = new DataGridViewComboBoxCell();
                cb.FlatStyle = FlatStyle.Flat;
                cb.Items.Clear();
                if (!string.IsNullOrEmpty(str))
                    cb.Items.Add(str);
                cb.Items.AddRange(CCndName.TypeList);
                cb.Value = pd.NameDspAmp;
                dgvSetting.Rows[1].Cells[1] = cb;
                Console.WriteLine(pd.NameDspAmp);
            }
            else
            {
                dgvSetting.Rows[1].Cells[1].Value = str;
                dgvSetting.Rows[1].Cells[1].ReadOnly = true;
                dgvSetting.Rows[2].Cells[1].ReadOnly = true;
            }

            dgvSetting.Rows[0].Cells[1].Value = (pd.Alias ?? "");
            dgvSetting.Rows[2].Cells[1].Value = (product.sn.ToString() ?? "");
            dgvSetting.Height = 92;
        }
        private void FormSetting_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Read-ident packs are built only for DSPD, DSPP and DSPT; a CCnD or null product still
        /// starts the worker, with an empty list. When the worker reports "Fresh is Suc.", ShowMsg
        /// rebuilds the grid from product.
        /// </summary>
        private void btnFresh_Click(object sender, EventArgs e)
        {
            List<Pack> list = new List<Pack>();
            if (product is ProductDspd)
            {
                ProductDspd pd = product as ProductDspd;
                list.AddRange(PackDspd.NewPackReadIdent(ref pd));
            }
            if (product is ProductDspp)
            {
                ProductDspp pd = product as ProductDspp;
                list.AddRange(PackDspp.NewPackReadIdent(ref pd));
            }
            if (product is ProductDspt)
            {
                ProductDspt pd = product as ProductDspt;
                list.AddRange(PackDspt.NewPackReadIdent(ref pd));
            }
            wait.list = list;
            // The packs run on a background thread so the UI keeps responding; results return only
            // through the showMsg callback.
            thread = new Thread(new ThreadStart(wait.Wait));
            thread.Name = "Fresh";
            thread.Start();
        }

        private void btn_YES_Click(object sender, EventArgs e)
        {
            this.Close();
            Dispose();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // EditedFormattedValue also picks up text still being edited in the current cell, not
            // only committed values.
            string alias = dgvSetting.Rows[0].Cells[1].EditedFormattedValue.ToString();
            string model = dgvSetting.Rows[1].Cells[1].EditedFormattedValue.ToString();
            string sns = dgvSetting.Rows[2].Cells[1].EditedFormattedValue.ToString();
            UInt32 sn;
            // Nothing happens if the serial is not a valid UInt32 (for example "abc", "-1" or
            // "4294967296") or no product is set.
            if (!UInt32.TryParse(sns, out sn) || product == null)
                return;

            List<Pack> list = new List<Pack>();
            // The serial is stored before the model is checked, so a rejected model still leaves
            // the new serial on product, but no packs are sent.
            product.SnSet(sn);

            if (product is ProductDspBase)
            {
                string dsp, amp;
                // Splits the model text into DSP and amp parts; if either comes back "UnKnown", a
                // message box is shown and nothing is written.
                DspAndDeviceName.Distinguish(model, out dsp, out amp);
                if (dsp.Equals("UnKnown") || amp.Equals("UnKnown"))
                {
                    MessageBox.Show("型号未定义!\nDsp:" + dsp + "\nAmp:" + amp);
                    return;
                }
                if (product is ProductDspd)
                {
                    ProductDspd pd = product as ProductDspd;
                    pd.IdentModify(dsp, amp);
                    pd.alisArea.Alias1 = alias;
                    // Queued in this order: ident part 1, ident part 2, serial, then an alias
                    // write.
                    list.AddRange(PackDspd.NewPackWriteIdent1(ref pd));
                    list.AddRange(PackDspd.NewPackWriteIdent2(ref pd));
                    list.AddRange(PackDspd.NewPackWriteSn(ref pd));
                    list.AddRange(PackDspd.NewPackAlias1(ref pd, OpCode.Writ));
                }
                if (product is ProductDspp)
                {
                    ProductDspp pd = product as ProductDspp;
                    pd.IdentModify(dsp, amp);
                    pd.alisArea.Alias1 = alias;
                    list.AddRange(PackDspp.NewPackWriteIdent1(ref pd));
                    list.AddRange(PackDspp.NewPackWriteIdent2(ref pd));
                    list.AddRange(PackDspp.NewPackWriteSn(ref pd));
                    list.AddRange(PackDspp.NewPackAlias1(ref pd, OpCode.Writ));
                }
                if (product is ProductDspt)
                {
                    ProductDspt pd = product as ProductDspt;
                    pd.IdentModify(dsp, amp);
                    pd.alisArea.Alias1 = alias;
                    list.AddRange(PackDspt.NewPackWriteIdent1(ref pd));
                    list.AddRange(PackDspt.NewPackWriteIdent2(ref pd));
                    list.AddRange(PackDspt.NewPackWriteSn(ref pd));
                    list.AddRange(PackDspt.NewPackAlias1(ref pd, OpCode.Writ));
                }
            }
            else if (product is ProductCCnD)
            {
                ProductCCnD pd = product as ProductCCnD;
                pd.IdentModify(model);
                pd.alisArea.Alias1 = alias;
                list.AddRange(PackCCnD.NewPackWriteIdent1(ref pd));
                list.AddRange(PackCCnD.NewPackWriteIdent2(ref pd));
                list.AddRange(PackCCnD.NewPackWriteSn(ref pd));
                list.AddRange(PackCCnD.NewPackAlias1(ref pd, OpCode.Writ));
            }
            // Resets the cell to the alias as product reports it after the assignment.
            dgvSetting.Rows[0].Cells[1].Value = product.Alias;

            wait.list = list;
            thread = new Thread(new ThreadStart(wait.Wait));
            thread.Name = "WriteIdent";
            thread.Start();

            // Raised right after the thread starts, not after the writes finish, so listeners get
            // the product's in-memory values.
            P2P p = new P2P(MsgSource.Setting);
            OneValueMessage<ProductBase> m_product = new OneValueMessage<ProductBase>(product);
            if (MessageEvent != null)
                MessageEvent(p, MSG_TYPE.M_PRODUCT_IDENT, m_product);
        }

        private void ChangeLanguage()
        {
            Text = Resource.Setting;
            btnApply.Text = Resource.Apply;
            btnFresh.Text = Resource.Fresh;
            btn_YES.Text = Resource.Yes;
        }
        /// <summary>
        /// Only Language is handled, by refreshing the translated captions; 0 is returned for every
        /// command.
        /// </summary>
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            switch (cmd)
            {
                case MSG_TYPE.Language:
                    ChangeLanguage();
                    break;
            }
            return 0;
        }
        private void dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            // The grid reuses its editing ComboBox, so the handler is removed before it is added;
            // this keeps subscriptions from piling up each time editing starts.
            if (dgv.CurrentCell is DataGridViewComboBoxCell && dgv.CurrentCell.RowIndex != -1)
            {
                (e.Control as ComboBox).SelectedIndexChanged -= new EventHandler(this.cbType_SelectedIndexChanged);
                (e.Control as ComboBox).SelectedIndexChanged += new EventHandler(this.cbType_SelectedIndexChanged);
            }
        }

        public void combox_Leave(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Writes the chosen text into the model cell. If that text splits into a known DSP and
        /// amp, the alias cell is overwritten with the amp part; an unknown selection leaves the
        /// alias as it was.
        /// </summary>
        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox box = sender as ComboBox;
            dgvSetting.Rows[1].Cells[1].Value = box.Text;
            labelID.Focus();
            string dsp, amp;
            DspAndDeviceName.Distinguish(box.Text, out dsp, out amp);
            if (dsp.Equals("UnKnown") || amp.Equals("UnKnown"))
                return;
            dgvSetting.Rows[0].Cells[1].Value = amp;
        }

        private void dataGridView_Click(object sender, EventArgs e)
        {
            labelID.Focus();
        }
        /// <summary>
        /// Because a handler is attached, the grid shows no error dialog of its own; data errors
        /// are only written to the console.
        /// </summary>
        private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Console.WriteLine("DataError: RowIndex={0} ColumnIndex={1}", e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// Called from the worker thread; Invoke runs it again on the UI thread and blocks the
        /// worker until it returns. Only the exact text "Fresh is Suc." rebuilds the grid; any
        /// other message is shown in a box.
        /// </summary>
        void ShowMsg(string msg)
        {
            if (InvokeRequired)
            {
                ShowMsg _ = new ShowMsg(ShowMsg);
                Invoke(_, new Object[] { msg });
                return;
            }
            if (msg == "Fresh is Suc.")
                BuildingForm();
            else
                MessageBox.Show(msg);
        }

        /// <summary>
        /// Limits the alias to 15 characters after editing, e.g. a 20-character entry keeps its
        /// first 15. The column itself accepts up to 50 while typing.
        /// </summary>
        private void dgvSetting_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex != 0 || e.ColumnIndex != 1)
                return;
            string str = dgvSetting.Rows[0].Cells[1].Value.ToString();
            if (str.Length <= 15)
                return;
            dgvSetting.Rows[0].Cells[1].Value = str.Substring(0, 15);
        }
    }
}
