/*
 * Lists a calibration object's fields in a two-column grid, found by reflection, and writes edits
 * back into the object. SetParameters fills the fields list and the grid rows in one loop, so row
 * n stands for fields[n]. DataGridView_CellEndEdit uses that pairing to find the field, converts
 * the typed text, stores it, rebuilds the bytes through UpDataToArry, then reads the value and the
 * crc row back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Edits a device's calibration block (CalcParaDspd, CalcParaDspp or CalcParaDspt): one row per
    /// value field, base fields first. An edited value is stored in its field and the block's
    /// byte array is rebuilt at once, so the next calibration write sends it. The CRC row is
    /// computed, not edited.
    /// </summary>
    public class FormCalcEdit : Form
    {
        private object calcPara;
        /// <summary>
        /// Index-aligned with the grid rows; both are cleared and refilled only in SetParameters.
        /// </summary>
        private List<FieldInfo> fields = new List<FieldInfo>();
        private DataGridView dataGridView;

        public FormCalcEdit()
        {
            InitializeComponent();
        }

        public void SetParameters(object calcPara)
        {
            this.calcPara = calcPara;
            fields.Clear();
            dataGridView.Rows.Clear();
            // Both are emptied before this check, so a null object leaves an empty grid and
            // CellEndEdit ignores every edit.
            if (calcPara == null)
            {
                return;
            }
            Text = calcPara.GetType().Name;
            List<Type> chain = new List<Type>();
            for (Type t = calcPara.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                // Inserting at the front puts the most basic type first, and DeclaredOnly below
                // keeps each field to the one type that declares it, so no field is listed twice.
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    // Only primitive fields other than bool get a row, char included; enum,
                    // string, decimal and array fields are left out.
                    if (f.FieldType.IsPrimitive && f.FieldType != typeof(bool))
                    {
                        fields.Add(f);
                    }
                }
            }
            foreach (FieldInfo f in fields)
            {
                int row = dataGridView.Rows.Add(f.Name, f.GetValue(calcPara));
                // The crc row cannot be typed into; it is refreshed from the object after each
                // edit instead.
                dataGridView.Rows[row].ReadOnly = f.Name == "crc";
            }
        }

        /// <summary>
        /// Text that does not parse as the field's type, or is out of its range, is put back to
        /// the stored value.
        /// </summary>
        private void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (calcPara == null || e.RowIndex < 0 || e.RowIndex >= fields.Count)
            {
                return;
            }
            FieldInfo f = fields[e.RowIndex];
            DataGridViewCell cell = dataGridView.Rows[e.RowIndex].Cells[1];
            try
            {
                // Example: 300 in a byte field throws OverflowException, abc throws
                // FormatException, and an emptied cell gives null text, which throws
                // InvalidCastException for a value type; each is caught and the cell is reset
                // below.
                object value = Convert.ChangeType(cell.Value?.ToString(), f.FieldType);
                f.SetValue(calcPara, value);
                UpDataToArry();
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException)
            {
            }
            cell.Value = f.GetValue(calcPara);
            int crc = fields.FindIndex(x => x.Name == "crc");
            if (crc >= 0)
            {
                dataGridView.Rows[crc].Cells[1].Value = fields[crc].GetValue(calcPara);
            }
        }

        private void UpDataToArry()
        {
            // Only these three types get their bytes rebuilt; for any other object an edit changes
            // the field alone.
            switch (calcPara)
            {
                case CalcParaDspd dspd:
                    dspd.UpDataToArry();
                    break;
                case CalcParaDspp dspp:
                    dspp.UpDataToArry();
                    break;
                case CalcParaDspt dspt:
                    dspt.UpDataToArry();
                    break;
            }
        }

        private void InitializeComponent()
        {
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewTextBoxColumn columnName = new DataGridViewTextBoxColumn();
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
            columnName.Width = 150;
            columnValue.HeaderText = "Value";
            columnValue.Width = 120;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.BackgroundColor = Color.FromArgb(28, 27, 23);
            dataGridView.BorderStyle = BorderStyle.None;
            dataGridView.ColumnHeadersDefaultCellStyle = headerStyle;
            dataGridView.EnableHeadersVisualStyles = false;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { columnName, columnValue });
            dataGridView.DefaultCellStyle = cellStyle;
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.GridColor = Color.FromArgb(76, 83, 90);
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridView.TabIndex = 0;
            dataGridView.CellEndEdit += new DataGridViewCellEventHandler(DataGridView_CellEndEdit);
            // 
            // FormCalcEdit
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(28, 27, 23);
            ClientSize = new Size(290, 640);
            Controls.Add(dataGridView);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormCalcEdit";
            Text = "Calc";
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
        }
    }
}
