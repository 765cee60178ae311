/*
 * Lists one grid row per function record of a ProductDspd parameter area, skipping addresses of
 * 1024 or more, and lets only the Value column be edited. ParaUpdata rebuilds the rows, and
 * CellEndEdit parses an edited value, stores it in the area, calls PackDspd.NewPackPermer for that
 * address with a time 100 ms ahead, then shows the stored value again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WindowsFormsDSP.Communication;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Parameter set of a DSP-D family device (opened from the scheme page for LiteMod Mini
    /// presets): one row per unit of the preset's function list with the first word of its DSP
    /// parameter memory, as the 5.23 fixed-point value. An edited value is stored in the
    /// parameter image and written to the DSP at once, as the limiter page's debug boxes do.
    /// </summary>
    public class FormParaSet : Form
    {
        /// <summary>
        /// Rows appear only when this is a ProductDspd; any other product leaves the grid empty.
        /// </summary>
        private ProductDspBase product;
        private DataGridView dataGridView;

        public FormParaSet(ref ProductDspBase prod)
        {
            InitializeComponent();
            product = prod;
            Text = Resource.Setting;
            ParaUpdata();
        }

        private delegate void ModifyPara();

        /// <summary>
        /// Reads the rows again from the product's current parameter area, which a preset load
        /// replaces.
        /// </summary>
        public void ParaUpdata()
        {
            // A call from another thread is sent through Invoke, so the grid is changed only on
            // its own UI thread.
            if (InvokeRequired)
            {
                Invoke(new ModifyPara(ParaUpdata));
                return;
            }
            dataGridView.Rows.Clear();
            ProductDspd dspd = product as ProductDspd;
            if (dspd == null)
            {
                return;
            }
            DspdParaArea area = dspd.paraArea;
            foreach (FuncRecord rec in area.funcList.list)
            {
                // Only addresses inside the 1024-word parameter memory can be read and written.
                if (rec.addr >= 1024)
                {
                    continue;
                }
                // With "0.######" a value shows at most six decimals and drops trailing zeros, so
                // 0.5 shows as "0.5".
                int row = dataGridView.Rows.Add(rec.name, rec.chan, string.Format("0x{0:X3}", rec.addr),
                                                area.GetParameter(rec.addr).ToString("0.######"));
                // The Tag keeps the address so the edit handler need not parse the hex text.
                dataGridView.Rows[row].Tag = rec.addr;
            }
        }

        /// <summary>
        /// Text that does not parse leaves the stored value and sends nothing.
        /// </summary>
        private void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            ProductDspd dspd = product as ProductDspd;
            if (dspd == null || e.RowIndex < 0)
            {
                return;
            }
            DataGridViewRow row = dataGridView.Rows[e.RowIndex];
            ushort addr = (ushort)row.Tag;
            float value;
            // An empty cell gives null, which TryParse rejects, and parsing follows the current
            // culture.
            if (float.TryParse(row.Cells[3].Value?.ToString(), out value))
            {
                dspd.paraArea.SetParameter(addr, value);
                PackDspd.NewPackPermer(ref dspd, addr, TimeMs.Get() + 100);
            }
            // The cell is rewritten from the area, so rejected text falls back to the stored
            // value.
            row.Cells[3].Value = dspd.paraArea.GetParameter(addr).ToString("0.######");
        }

        private void InitializeComponent()
        {
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewTextBoxColumn columnName = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn columnChan = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn columnAddr = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn columnValue = new DataGridViewTextBoxColumn();
            dataGridView = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            // 
            // dataGridView
            // 
            headerStyle.BackColor = Color.FromArgb(76, 83, 90);
            headerStyle.ForeColor = Color.LightGray;
            cellStyle.BackColor = Color.FromArgb(28, 27, 23);
            cellStyle.Font = new Font("Courier New", 10.5F);
            cellStyle.ForeColor = Color.LightGray;
            cellStyle.SelectionBackColor = Color.FromArgb(76, 83, 90);
            cellStyle.SelectionForeColor = Color.White;
            columnName.HeaderText = "Name";
            columnName.ReadOnly = true;
            columnName.Width = 180;
            columnChan.HeaderText = "CH";
            columnChan.ReadOnly = true;
            columnChan.Width = 40;
            columnAddr.HeaderText = "Addr";
            columnAddr.ReadOnly = true;
            columnAddr.Width = 70;
            columnValue.HeaderText = "Value";
            columnValue.Width = 110;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.BackgroundColor = Color.FromArgb(28, 27, 23);
            dataGridView.BorderStyle = BorderStyle.None;
            dataGridView.ColumnHeadersDefaultCellStyle = headerStyle;
            dataGridView.EnableHeadersVisualStyles = false;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { columnName, columnChan, columnAddr, columnValue });
            dataGridView.DefaultCellStyle = cellStyle;
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.GridColor = Color.FromArgb(76, 83, 90);
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridView.TabIndex = 0;
            dataGridView.CellEndEdit += new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
            // 
            // FormParaSet
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(28, 27, 23);
            ClientSize = new Size(421, 480);
            Controls.Add(dataGridView);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormParaSet";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "参数设置";
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
        }
    }
}
