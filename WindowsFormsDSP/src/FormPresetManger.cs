/*
 * Drives the preset manager form. A series picker builds a template product and lays its MCU,
 * Schm, para and Envr slots out as rows of the upper grid. The lower grid lists the devices whose
 * Ident2 contains the chosen Serial key. Slot rows are reset, reordered, imported and exported
 * against the arrays taken from productSource, and the grid is redrawn through the Set*Name
 * helpers after each change. Apply packs the checked slots into bit masks in the shared
 * PresetManagePara and sends it to each chosen device. Progress comes back through ShowProgress,
 * and OpEndCall turns the controls back on when the count of running devices reaches zero.
 */
using SyveTro;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using WindowsFormsDSP.Communication;
using WindowsFormsDSP.UserMessage;
using SOLLATIA;
namespace WindowsFormsDSP
{
    public partial class FormPresetManger : Form, IBaseMsg
    {
        #region Param
        /// <summary>
        /// Decides whether the MCU row is shown and whether its check box counts toward Apply. It
        /// is read from PublicVar here and again in the constructor, and MessageProcess overwrites
        /// it when an Option message arrives.
        /// </summary>
        bool McuEn = PublicVar.EnMcu_Hex;
        /// <summary>
        /// Row indices of each slot group in the upper grid, with -1 meaning the group is absent
        /// for the current series. DspdUp uses MCU 0 and para from 1. DsppUp uses MCU 0, Schm 1 and
        /// para 2..43. DsptUp uses MCU 0, Schm 1, para 2..33 and Envr 34..49.
        /// </summary>
        int  linMcu_ = -1;
        int linSchm = -1;
        int linPara = -1;
        int linEnvr = -1;
        /// <summary>
        /// Total row count and the number of rows in each group. cntEnvr is 0 for layouts without
        /// Envr rows, so the loops over it in ChangeLanguage, Apply and AllParaReset run no times.
        /// </summary>
        int cntAll_;
        int cntPara;
        int cntEnvr;
        /// <summary>
        /// Per-slot names, areas and lock words, taken from productSource by the *Up methods. Index
        /// i of each array matches grid row linPara + i or linEnvr + i, and the up/down buttons
        /// swap entries in all of them together.
        /// </summary>
        string[] paraName;
        string[] envrName;
        ParaAreaBass[] paraArry;
        DsptEnvrArea[] envrArry;
        ushort[] paraPcrc;
        /// <summary>
        /// The template product that every slot edit works on. It is replaced when the series
        /// changes or a product file is imported, and Apply sends it to the devices as pd_sour.
        /// </summary>
        ProductDspBase productSource;
        /// <summary>
        /// One instance is reused by every Apply and handed to every device in the same message.
        /// The stop buttons set its stop flag.
        /// </summary>
        PresetManagePara para = new PresetManagePara();
        /// <summary>
        /// Built as "|lk|mk" in cbDevice_SelectedIndexChanged and matched with Contains against
        /// each product's Ident2. For example, the "All" entry gives lk "DSPT" and mk "", so the
        /// key is "|DSPT|".
        /// </summary>
        string Serial = "";
        /// <summary>
        /// Held by AddSerial, AddEntity and DelEntity while they edit the device grid.
        /// </summary>
        object lock_entity = new object();
        object locker = new object();
        public UserBaseMsgEvent MessageEvent;
        #endregion
        #region Declaration
        public FormPresetManger()
        {
            // The designer wires cbDevice's SelectedIndexChanged inside InitializeComponent, so it
            // must run before SelectedIndex is set below.
            InitializeComponent();
            this.Text = Resource.PresetManager;
            McuEn = PublicVar.EnMcu_Hex;
            // The order of these entries matters. btnImport_Click selects them by position 0..9.
            // cbDevice_SelectedIndexChanged parses the text with Contains, and some of its tokens
            // rely on the space padding inside these strings.
            this.cbDevice.Items.AddRange(new object[] {
            "DSP-D    DigiMod Series",
            "DSP-Lite DigiMod Series",
            "DSP-Lite LiteMod Series",
            "DSP-Lite MiniMod Series",
            "DSP-PRO  DA4xxx  Series",
            "DSP-PRO  DA5     Series",
            "DSP-PRO  DigiMod Series",
            "DSP-PRO  LA4X    Series",
            "DSP-PRO  MQH     Series",
            "DSP-T    All     Series"});
            // Setting the index raises SelectedIndexChanged, which fills both grids for the first
            // entry.
            cbDevice.SelectedIndex = 0;
            this.dataGridView.DefaultCellStyle.SelectionBackColor = Color.Red;
            this.dataGridView.DefaultCellStyle.SelectionForeColor = Color.Green;
            // Column 3 stays hidden but still holds each device's SID string, which ShowProgress,
            // AddEntity, DelEntity and Apply use as the row key. Column 5 takes over the width of
            // the hidden columns, which is 180 + 75 + 75 = 330 at design sizes.
            this.dataGridViewDevice.Columns[3].Visible = false;
            this.dataGridViewDevice.Columns[4].Visible = false;
            this.dataGridViewDevice.Columns[5].Width = this.dataGridViewDevice.Columns[3].Width + this.dataGridViewDevice.Columns[4].Width + this.dataGridViewDevice.Columns[5].Width;
            // Places the folder path 10 px to the right of its caption: 8 + 106 + 10 = 124 at
            // design size.
            labelFolder.Left = labelDownload.Left + labelDownload.Width + 10;
            // rbWrite starts out checked, so no CheckedChanged event arrives for that value. The
            // call applies the write-mode visibility once by hand.
            rbWrite_CheckedChanged(rbWrite, null);
            // BtnEnable does not touch the stop buttons, so they stay hidden and disabled from
            // here on.
            btnStopAll.Visible = false;
            btnStopSelected.Visible = false;
            btnStopAll.Enabled = false;
            btnStopSelected.Enabled = false;
            toolTip1.SetToolTip(textBoxPassword, "导出有密码保护的预设时,可以在此处输入密码.");
            // Right-aligns the caption 2 px before the password box: 350 - 64 - 2 = 284 at design
            // size.
            labelPassword.Left = textBoxPassword.Left - labelPassword.Width - 2;
        }
        public void Form_SizeChanged(object sender, EventArgs e)
        {
            Console.WriteLine(string.Format("{0}",Size));
            // Keeps the button rows flush right at fixed steps of 141, which is the 135 button
            // width plus a 6 px gap. With Width 800 the Export, Import and Reset buttons land at
            // 659, 518 and 377, and buttonDn and buttonUp land at 306 and 235.
            this.btnReset.Left = this.Width - 423;
            this.btnImport.Left = this.Width - 282;
            this.btnExport.Left = this.Width - 141;

            this.btnFolder.Left = this.Width - 282;
            this.btnFolderOpen.Left = this.Width - 141;

            this.buttonDn.Left = this.Width - 423 - 71;
            this.buttonUp.Left = this.Width - 423 - 142;

            this.btnApplySelected.Left = this.Width - 282;
            this.btnStopSelected.Left = this.Width - 141;

            // The name columns absorb the change in width. With Width 800, presetColumnText
            // becomes 340 and deviceColumnModel becomes 260, while the other columns keep their
            // designer widths.
            this.presetColumnText.Width = this.Width - 460;
            this.deviceColumnModel.Width = this.Width - 540;

            this.dataGridView.Width = this.Width - 8;
            this.dataGridViewDevice.Width = this.Width - 8;
        }
        /// <summary>
        /// Reloads every Resource string after a language change, including the tab caption when
        /// the form is hosted in a TabPage. The row labels are rebuilt from the current layout
        /// fields, so this must run after an *Up method has set them.
        /// </summary>
        private void ChangeLanguage()
        {
            Text = Resource.PresetManager;
            TabPage tp = this.Parent as TabPage;
            if (tp != null)
                tp.Text = Resource.PresetManager;
            labelSeries.Text = Resource.Series;
            rbWrite.Text = Resource.Write;
            rbRead.Text = Resource.Read;
            btnReset.Text = Resource.ListReset;
            btnExport.Text = Resource.ListExport;
            btnImport.Text = Resource.ListImport;
            presetColumnSelect.HeaderText = Resource.Select;
            presetColumnIndex.HeaderText = Resource.Index;
            presetColumnStatus.HeaderText = Resource.Status;
            presetColumnText.HeaderText = Resource.NName;
            presetColumnOp1.Text = Resource.Reset;
            presetColumnOp2.Text = Resource.OpImport;
            presetColumnOp3.Text = Resource.OpExport;
            labelDownload.Text = Resource.DownloadFolder;
            btnFolder.Text = Resource.SelectFolder;
            btnFolderOpen.Text = Resource.OpenFolder;
            labelPassword.Text = Resource.Password;
            labelFolder.Left = labelDownload.Left + labelDownload.Width + 10;
            labelPassword.Left = textBoxPassword.Left - labelPassword.Width - 2;
            // Rows are renumbered from 1 for display, so para slot 0 reads as Resource.Preset
            // followed by "1".
            for (int i = 0; i < cntPara; i++)
            {
                dataGridView.Rows[linPara + i].Cells[1].Value = string.Format("{0} {1}", Resource.Preset, i + 1);
            }
            for (int i = 0; i < cntEnvr; i++)
            {
                dataGridView.Rows[linEnvr + i].Cells[1].Value = string.Format("{0} {1}", Resource.Envr, i + 1);
            }
            // The MCU and Schm rows are relabelled only when the current layout has them, because
            // -1 marks an absent row.
            if (linMcu_ >= 0)
                dataGridView.Rows[linMcu_].Cells[1].Value = "MCU";
            if (linSchm>=0)
                dataGridView.Rows[linSchm].Cells[1].Value = Resource.Schme;

            btnApplyAll.Text = Resource.ApplyAll;
            btnStopAll.Text = Resource.StopAll;
            btnApplySelected.Text = Resource.ApplySelected;
            btnStopSelected.Text = Resource.StopSelected;

            deviceColumnSelect.HeaderText = Resource.Select;
            deviceColumnName.HeaderText = Resource.NName;
            deviceColumnModel.HeaderText = Resource.Model;
            deviceColumnProgress.HeaderText = Resource.Progress;
            deviceColumnActions.HeaderText = Resource.Actions;
            deviceColumnState.HeaderText = Resource.State;
        }
        #endregion
        #region DataGridView
        /// <summary>
        /// Called from operation threads through delegateProgress. Invoke blocks the caller until
        /// the UI thread has run the update.
        /// </summary>
        void ShowProgress(int sid, string progress)
        {
            if (this.InvokeRequired)
            {
                DelegateProgress d = new DelegateProgress(ShowProgress);
                Invoke(d, sid, progress);
                return;
            }
            for (int i = 0; i < dataGridViewDevice.Rows.Count; i++)
            {
                var row = dataGridViewDevice.Rows[i];
                // Matches the device by the SID string stored in hidden column 3. The text goes to
                // the visible state column 5.
                if (row.Cells[3].Value.ToString().Equals(sid.ToString()))
                {
                    row.Cells[5].Value = progress.Clone();
                    ProductDspBase prod = (ProductDspBase)PublicVar.products.Find(sid);
                    if (prod != null)
                    {
                        // Also stored on the product, so AddSerial and AddEntity can restore the
                        // text when the device grid is rebuilt.
                        prod.PresetManagerState = (string)progress.Clone();
                    }
                }
            }
        }
        #endregion
        #region Message Event
        /// <summary>
        /// Reacts to broadcast messages. Language and Option messages update the form, M_PM
        /// messages update progress, and product events add or remove device rows. It returns 0 in
        /// every case and does nothing once the form is disposed.
        /// </summary>
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            if (this.IsDisposed) return 0;
            ProductDspBase prod = null;
            switch (cmd)
            {
                case MSG_TYPE.Language:
                    ChangeLanguage();
                    break;
                case MSG_TYPE.Option:
                    var forceShortMsg = msg as OneValueMessage<bool>;
                    if (forceShortMsg != null && this.linMcu_ != -1)
                    {
                        // Shows or hides the MCU row together with McuEn, so Apply only counts its
                        // check box while it is visible. Scrolling to row 0 brings the newly shown
                        // row into view.
                        dataGridView.Rows[linMcu_].Visible = this.McuEn = forceShortMsg.value;
                        if (McuEn) dataGridView.FirstDisplayedScrollingRowIndex = 0;
                    }
                    break;
                case MSG_TYPE.M_PM: {
                        var m = msg as TwoValueMessage<int, string>;
                        if (m != null)
                        {
                            ShowProgress(m.value1, m.value2);
                        }
                    }
                    break;
                case MSG_TYPE.PROD_NEW: {
                        var m = msg as OneValueMessage<ProductBase>;
                        if (m == null) return 0;
                        prod = m.value as ProductDspBase;
                        // New devices join the grid only when they are remote and their Ident2
                        // contains the current Serial key.
                        if (prod.EntityState == EntityState.Remote && prod.Ident2.Contains(Serial))
                        {
                            AddEntity(prod);
                        }
                    }
                    break;
                case MSG_TYPE.PROD_LINE: {
                        var m = msg as OneValueMessage<ProductBase>;
                        if (m == null) return 0;
                        prod = m.value as ProductDspBase;
                        // Virtual or leaving devices are removed. Remote devices still present are
                        // added, and AddEntity updates an existing row instead of duplicating it.
                        if (prod.EntityState == EntityState.Virtual
                            || prod.Leave)
                        {
                            DelEntity(prod);
                        }
                        else if (prod.EntityState == EntityState.Remote
                            && !prod.Leave
                            && prod.Ident2.Contains(Serial))
                        {
                            AddEntity(prod);
                        }
                    }
                    break;
                case MSG_TYPE.M_SCAN_DELING: {
                        var m = msg as OneValueMessage<ProductBase>;
                        if (m == null) return 0;
                        if (m.value as ProductDspBase != null)
                        {
                            prod = m.value as ProductDspBase;
                            DelEntity(prod);
                        }
                    }
                    break;
                case MSG_TYPE.M_PRODUCT_IDENT: {
                        var m = msg as OneValueMessage<ProductBase>;
                        if (m == null) return 0;
                        if (m.value as ProductDspBase != null)
                        {
                            prod = m.value as ProductDspBase;
                            // After re-identification a device can move into or out of the
                            // selected series, so it is either added or removed here.
                            if (prod.Ident2.Contains(Serial))
                            {
                                AddEntity(prod);
                            }
                            else
                            {
                                DelEntity(prod);
                            }
                        }
                    }
                    break;
            }
            return 0;
        }
        #endregion
        #region Device
        /// <summary>
        /// Rebuilds the device grid from every product that PublicVar.products reports for the key.
        /// Column 0 is left empty, so Apply Selected treats these rows as unchecked until the user
        /// ticks them.
        /// </summary>
        void AddSerial(string serial)
        {
            lock (lock_entity)
            {
                this.dataGridViewDevice.Rows.Clear();
                List<ProductBase> list = PublicVar.products.GetSerial(serial);
                for (int i = 0; i < list.Count; i++)
                {
                    this.dataGridViewDevice.Rows.Add(1);
                    var row = this.dataGridViewDevice.Rows[this.dataGridViewDevice.Rows.Count - 1];
                    ProductDspBase prod = (ProductDspBase)list[i];
                    row.Cells[1].Value = prod.Alias;
                    row.Cells[2].Value = prod.NameDspAmpSn;
                    row.Cells[3].Value = prod.SID.ToString();
                    row.Cells[5].Value = prod.PresetManagerState;
                }
            }
        }
        /// <summary>
        /// Searches from the end for a row with the same SID. A match only refreshes the alias and
        /// model text; otherwise a new row is appended with its saved preset-manager state.
        /// </summary>
        void AddEntity(ProductDspBase prod)
        {
            lock (lock_entity)
            {
                DataGridViewRow row = null;
                bool found = false;
                for (int i = dataGridViewDevice.Rows.Count - 1; i >= 0; i--)
                {
                    row = dataGridViewDevice.Rows[i];
                    if (row.Cells[3].Value.ToString().Equals(prod.SID.ToString()))
                    {
                        row.Cells[1].Value = prod.Alias;
                        row.Cells[2].Value = prod.NameDspAmpSn;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    dataGridViewDevice.Rows.Add(1);
                    row = dataGridViewDevice.Rows[dataGridViewDevice.Rows.Count - 1];
                    row.Cells[1].Value = prod.Alias;
                    row.Cells[2].Value = prod.NameDspAmpSn;
                    row.Cells[3].Value = prod.SID.ToString();
                    row.Cells[5].Value = prod.PresetManagerState;
                }
            }
        }
        void DelEntity(ProductDspBase prod)
        {
            lock (lock_entity)
            {
                DataGridViewRow row = null;
                // Walks backwards so that removing a row does not shift rows that are still to be
                // checked, and every row with the SID is removed.
                for (int i = dataGridViewDevice.Rows.Count - 1; i >= 0; i--)
                {
                    row = dataGridViewDevice.Rows[i];
                    if (row.Cells[3].Value.ToString().Equals(prod.SID.ToString()))
                    {
                        dataGridViewDevice.Rows.Remove(row);
                    }
                }
            }
        }
        private void cbDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Moves focus off the combo box to the series label.
            labelSeries.Focus();
            string str = cbDevice.Text.Clone() as string;
            string am = "";
            string key = "";
            string lk = "";
            string mk = "";
            // The family prefix sets lk and am, and the model token sets mk and key. When several
            // tests match, the later one wins. Example: the last entry contains "DSP-T" and "All
            // ", giving lk "DSPT", mk "" and key "All", so Serial becomes "|DSPT|".
            if (str.Contains("DSP-D")) { lk = "DSPD"; am = "DSP-D"; }
            if (str.Contains("DSP-Lite")) { lk = "DSPL"; am = "DSP-Lite"; }
            if (str.Contains("DSP-PRO")) { lk = "DSPPRO"; am = "DSP-PRO"; }
            if (str.Contains("DSP-T")) { lk = "DSPT"; am = "DSP-T"; }
            if (str.Contains("LA4X ")) { mk = "LA4X"; key = "LA4X"; }
            if (str.Contains("MQH ")) { mk = "M"; key = "M68QH"; }
            if (str.Contains("DA4xxx ")) { mk = "DA4"; key = "DA4300"; }
            if (str.Contains("DA5    ")) { mk = "DA5"; key = "DA5"; }
            if (str.Contains("DigiMod")) { mk = "DigiMod"; key = "DigiMod3004PFC4"; }
            if (str.Contains("LiteMod")) { mk = "LiteMod"; key = "LiteMod 4HC"; }
            if (str.Contains("MiniMod")) { mk = "MiniMod"; key = "MiniMod"; }
            if (str.Contains("All    ")) { mk = ""; key = "All"; }
            // Text that matches no family or no model leaves both grids and productSource as they
            // were.
            if (string.IsNullOrEmpty(am) || string.IsNullOrEmpty(key)) return;
            Serial = string.Format("|{0}|{1}", lk, mk);
            AddSerial(Serial);
            // The two families tested here share the DSPD product class and the DspdUp layout.
            // IdentModify then stamps the family and model key onto the fresh template.
            if (am.Equals("DSP-D") || am.Equals("DSP-Lite") || am.Equals("DSPMini")) {
                productSource = ProductDspBase.ProductInit(DspClass.DSPD);
                productSource.IdentModify(am, key);
                DspdUp();
                return;
            }
            if (am.Equals("DSP-PRO")) {
                productSource = ProductDspBase.ProductInit(DspClass.DSPP);
                productSource.IdentModify(am, key);
                DsppUp();
                return;
            }
            if (am.Equals("DSP-T")) {
                productSource = ProductDspBase.ProductInit(DspClass.DSPT);
                productSource.IdentModify(am, key);
                DsptUp();
                return;
            }
        }
        /// <summary>
        /// Lays out the MCU row followed by ParaMaxSize para rows, with no Schm or Envr rows. The
        /// layout fields are set before the rows are added because the helpers below index rows
        /// through them.
        /// </summary>
        void DspdUp()
        {
            string name = null;
            ProductDspd prod = (ProductDspd)productSource;
            // Refreshes the product's arrays before they are taken, so the rows reflect the
            // product's current content.
            prod.ParaArraySet(-1);
            paraName = prod.paraName;
            paraArry = prod.paraArry;
            paraPcrc = prod.paraPcrc;
            linSchm = -1;
            linEnvr = -1;
            cntEnvr = 0;
            linMcu_ = 0;
            linPara = linMcu_ + 1;
            cntPara = ProductDspd.ParaMaxSize;
            cntAll_ = linPara + cntPara;
            dataGridView.Rows.Clear();
            dataGridView.Rows.Add(cntAll_);
            DataGridViewRow row = dataGridView.Rows[linMcu_];
            row.Visible = this.McuEn;
            row.Cells[1].Value = "MCU";
            // Swaps the Export button cell for an empty read-only text cell. The MCU row then
            // shows no third button, and CellPainting only draws the background and grid lines for
            // it.
            row.Cells[6] = new DataGridViewTextBoxCell();
            row.Cells[6].Value = "";
            row.Cells[6].ReadOnly = true;
            name = (prod.mcu == null || string.IsNullOrEmpty(prod.mcu.file)) ? "" : prod.mcu.file;
            SetMcuName(name);
            for (int i = 0; i < ProductDspd.ParaMaxSize; i++)
            {
                name = "";
                // A slot's display name is its source file name if one is set, else its stored
                // name. A non-empty name pre-checks the slot, and a zero lock word reads as
                // unlocked.
                if (i < paraArry.Length && paraArry[i] != null)
                {
                    if (!string.IsNullOrEmpty(paraArry[i].file))
                    {
                        name = paraArry[i].file;
                    }
                    else if (!string.IsNullOrEmpty(paraName[i]))
                    {
                        name = paraName[i];
                    }
                }

                DataGridViewRow dr = dataGridView.Rows[linPara + i];
                dr.Cells[0].Value = string.IsNullOrEmpty(name) ? "False" : "True";
                dr.Cells[1].Value = string.Format("{0} {1}", Resource.Preset, i + 1);
                dr.Cells[2].Value = string.IsNullOrEmpty(name) ? "" : (paraPcrc[i] == 0 ? Resource.LockUn : Resource.Locked);
                dr.Cells[3].Value = name;
            }
            // Rows.Add can leave a row selected, and a stale selection would steer buttonUp and
            // buttonDn.
            CancelSelected();
        }
        /// <summary>
        /// Lays out the MCU row, the Schm row and 42 para rows, for 44 rows in total.
        /// </summary>
        void DsppUp()
        {
            string name = null;
            ProductDspp prod = (ProductDspp)productSource;
            prod.ParaArraySet(-1);
            paraName = prod.paraName;
            paraArry = prod.paraAreaArray;
            paraPcrc = prod.paraPcrc;
            linEnvr = -1;
            cntEnvr = 0;
            linMcu_ = 0;
            linSchm = 1;
            linPara = linMcu_ + 2;
            cntPara = 42;
            cntAll_ = linPara + cntPara;
            dataGridView.Rows.Clear();
            dataGridView.Rows.Add(cntAll_);
            DataGridViewRow row = dataGridView.Rows[linMcu_];
            row.Visible = this.McuEn;
            row.Cells[1].Value = "MCU";
            row.Cells[6] = new DataGridViewTextBoxCell();
            row.Cells[6].Value = "";
            row.Cells[6].ReadOnly = true;
            name = (prod.mcu == null || string.IsNullOrEmpty(prod.mcu.file)) ? "" : prod.mcu.file;
            SetMcuName(name);
            row = dataGridView.Rows[linSchm];
            row.Cells[1].Value = Resource.Schme;
            row.Cells[6] = new DataGridViewTextBoxCell();
            row.Cells[6].Value = "";
            row.Cells[6].ReadOnly = true;
            name = "";
            // When name3 is set it overrides the file name, and the row shows name0 and name3
            // joined by "|".
            if (!string.IsNullOrEmpty(prod.schmeArea.file))
            {
                name = prod.schmeArea.file;
            }
            if (!string.IsNullOrEmpty(prod.schmeArea.name3))
            {
                name = prod.schmeArea.name0 + "|" + prod.schmeArea.name3;
            }
            SetSchName(name);
            for (int i = 0; i < 42; i++)
            {
                name = "";
                if (i < paraArry.Length && paraArry[i] != null)
                {
                    if (!string.IsNullOrEmpty(paraArry[i].file))
                    {
                        name = paraArry[i].file;
                    }
                    else if (!string.IsNullOrEmpty(paraName[i]))
                    {
                        name = paraName[i];
                    }
                }

                DataGridViewRow dr = dataGridView.Rows[linPara + i];
                dr.Cells[0].Value = string.IsNullOrEmpty(name) ? "False" : "True";
                dr.Cells[1].Value = string.Format("{0} {1}", Resource.Preset, i + 1);
                dr.Cells[2].Value = string.IsNullOrEmpty(name) ? "" : (prod.paraPcrc[i] == 0 ? Resource.LockUn : Resource.Locked);
                dr.Cells[3].Value = name;
            }
            CancelSelected();
        }
        /// <summary>
        /// Lays out the MCU and Schm rows, 32 para rows and 16 Envr rows: 2 + 32 + 16 = 50 rows in
        /// total. Para and Envr rows are filled through SetParaName and SetEnvrName.
        /// </summary>
        void DsptUp()
        {
            string name = null;
            ProductDspt prod = (ProductDspt)productSource;
            prod.ParaArraySet(-1);
            prod.EnvrArraySet(-1);
            paraName = prod.paraName;
            paraArry = prod.paraAreaArray;
            paraPcrc = prod.paraPcrc;
            envrName = prod.envrName;
            envrArry = prod.envrAreaArray;

            linMcu_ = 0;
            linSchm = 1;
            linPara = linMcu_ + 2;
            cntPara = 32;
            linEnvr = linPara + cntPara;
            cntEnvr = 16;
            cntAll_ = linEnvr + cntEnvr;

            dataGridView.Rows.Clear();
            dataGridView.Rows.Add(cntAll_);
            DataGridViewRow row = dataGridView.Rows[linMcu_];
            row.Visible = this.McuEn;
            row.Cells[1].Value = "MCU";
            row.Cells[6] = new DataGridViewTextBoxCell();
            row.Cells[6].Value = "";
            row.Cells[6].ReadOnly = true;
            name = (prod.mcu == null || string.IsNullOrEmpty(prod.mcu.file)) ? "" : prod.mcu.file;
            SetMcuName(name);
            row = dataGridView.Rows[linSchm];
            row.Cells[1].Value = Resource.Schme;
            row.Cells[6] = new DataGridViewTextBoxCell();
            row.Cells[6].Value = "";
            row.Cells[6].ReadOnly = true;
            name = "";
            if (!string.IsNullOrEmpty(prod.schmeArea.file))
            {
                name = prod.schmeArea.file;
            }
            if (!string.IsNullOrEmpty(prod.schmeArea.name3))
            {
                name = prod.schmeArea.name0 + "|" + prod.schmeArea.name3;
            }
            SetSchName(name);
            for (int i = 0; i < 32; i++)
            {
                dataGridView.Rows[linPara + i].Cells[1].Value = string.Format("{0} {1}", Resource.Preset, i + 1);
                SetParaName(i);
            }
            for (int i = 0; i < 16; i++)
            {
                dataGridView.Rows[linEnvr + i].Cells[1].Value = string.Format("{0} {1}", Resource.Envr, i + 1);
                SetEnvrName(i);
            }
            CancelSelected();
        }
        private void btnReset_Click(object sender, EventArgs e)
        {
            AllParaReset();
        }
        #endregion
        #region App
        /// <summary>
        /// Runs once per device when its operation ends. The guard keeps the count from going below
        /// zero when callbacks arrive after a stop has already cleared it. Example: Apply sent to 3
        /// devices re-enables the controls on the third call.
        /// </summary>
        void OpEndCall(int sid)
        {
            if (OpDeviceCount > 0)
                OpDeviceCount--;
            if (OpDeviceCount == 0)
                BtnEnable(true);
        }
        int OpDeviceCount = 0;
        /// <summary>
        /// Shared by Apply All and Apply Selected. It builds the operation code and slot masks into
        /// para and then sends the same message to each chosen device.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            bool pnSelect = this.rbRead.Checked;
            // Read mode needs an existing folder for its output. If labelFolder does not name one,
            // a folder dialog opens in the user's documents folder, and cancelling it aborts the
            // apply.
            if (pnSelect && !Directory.Exists(labelFolder.Text))
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                dialog.Description = "请选择文件路径";
                dialog.SelectedPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    labelFolder.Text = dialog.SelectedPath;
                }
                else { return; }
            }

            // The select cells hold the text "True" or "False", which Mono's check box cells hand
            // back unconverted; Convert reads both that and a bool.
            if (rbWrite.Checked)
            {
                // Write mode adds the MCU bit only while the MCU row is enabled, and adds the Schm
                // bit only for layouts that have a Schm row.
                para.opear= ParaOpCode.EnWrite;
                if (this.McuEn && linMcu_ != -1)
                {
                    pnSelect = Convert.ToBoolean(dataGridView.Rows[linMcu_].Cells[0].EditedFormattedValue);
                    para.opear = para.opear | (pnSelect ? ParaOpCode.PsMcu : 0);
                }
                if (linSchm != -1)
                {
                    pnSelect = Convert.ToBoolean(dataGridView.Rows[linSchm].Cells[0].EditedFormattedValue);
                    para.opear = para.opear | (pnSelect ? ParaOpCode.Schm : 0);
                }
            }
            else
            {
                // Read mode ignores all check boxes and requests both read bits.
                para.opear = ParaOpCode.EnRead_;
                para.opear |= ParaOpCode.ScRead;
            }
            para.pd_sour = productSource;
            para.delegateProgress = ShowProgress;
            para.delegateOperStop = OpEndCall;
            para.Folder = rbWrite.Checked ? "" : labelFolder.Text;
            para.ParaFlag = 0;
            para.EnvrFlag = 0;
            para.stop = false;
            if (rbRead.Checked)
            {
                // Read mode sets every bit, so each para and Envr slot is read.
                para.ParaFlag = UInt64.MaxValue;
                para.EnvrFlag = UInt64.MaxValue;
            }
            else
            {
                for (int i = 0; i < cntPara; i++)
                {
                    pnSelect = Convert.ToBoolean(dataGridView.Rows[linPara + i].Cells[0].EditedFormattedValue);
                    if (pnSelect)
                    {
                        // Bit i stands for para slot i. Example: checking slots 0 and 2 gives
                        // ParaFlag 1 + 4 = 5. The largest layout has 42 slots, so the shift stays
                        // below 64.
                        para.ParaFlag |= (1ul << i);
                    }
                }
                for (int i = 0; i < cntEnvr; i++)
                {
                    pnSelect = Convert.ToBoolean(dataGridView.Rows[linEnvr + i].Cells[0].EditedFormattedValue);
                    if (pnSelect)
                    {
                        para.EnvrFlag |= (1ul << i);
                    }
                }
            }
            // pnSelect is reused here to mean that only checked devices are sent to.
            pnSelect = (Button)sender == btnApplySelected;
            OpDeviceCount = 0;
            var m = new OneValueMessage<PresetManagePara>(para);
            P2P p = new P2P(MsgSource.MANAGE);
            DataGridViewRowCollection rows = dataGridViewDevice.Rows;
            for (int i = 0; i < rows.Count; i++)
            {
                // With Apply All every row passes. With Apply Selected a row is skipped only when
                // its check box reads false, and an empty check cell formats as false.
                if (!pnSelect || !rows[i].Cells[0].EditedFormattedValue.Equals(false))
                {
                    int sid = 0;
                    // Rows whose SID text does not parse are skipped and not counted, so OpEndCall
                    // is only expected for devices that were actually sent the message.
                    if (int.TryParse(rows[i].Cells[3].Value.ToString(), out sid))
                    {
                        PublicVar.products.Find(sid).MessageProcess(p, MSG_TYPE.PROD_PRESET, m);
                        OpDeviceCount++;
                    }
                }
            }
            // The controls are disabled only when at least one device was started. Otherwise no
            // OpEndCall would arrive to enable them again.
            if (OpDeviceCount != 0)
                BtnEnable(false);
        }
        /// <summary>
        /// Every device shares the para object, so the stop flag reaches all of them. The controls
        /// come back at once instead of waiting for OpEndCall.
        /// </summary>
        private void btnStopAll_Click(object sender, EventArgs e)
        {
            if (para != null) para.stop = true;
            OpDeviceCount = 0;
            BtnEnable(true);
        }
        /// <summary>
        /// Does the same as Stop All: it sets the shared stop flag and clears the count.
        /// </summary>
        private void btnStopSelected_Click(object sender, EventArgs e)
        {
            if (para != null) para.stop = true;
            OpDeviceCount = 0;
            BtnEnable(true);
        }
        /// <summary>
        /// Leaves the password box, the up/down buttons and the stop buttons alone, so they stay
        /// usable while an operation runs.
        /// </summary>
        void BtnEnable(bool en)
        {
            this.cbDevice.Enabled = en;
            this.rbWrite.Enabled = en;
            this.rbRead.Enabled = en;
            this.btnReset.Enabled = en;
            this.btnImport.Enabled = en;
            this.btnExport.Enabled = en;
            this.btnFolder.Enabled = en;
            this.btnFolderOpen.Enabled = en;
            this.dataGridView.Enabled = en;
            this.labelDownload.Enabled = en;
            this.labelFolder.Enabled = en;
            this.btnApplyAll.Enabled = en;
            this.btnApplySelected.Enabled = en;
            this.dataGridViewDevice.Enabled = en;
        }
        #endregion
        #region Action Clock
        /// <summary>
        /// Column positions of the upper grid in the order the designer adds them. Reset, Import
        /// and Export are the three button columns.
        /// </summary>
        enum IndexCol
        {
            Select = 0, Index = 1, Status = 2, Name = 3, Reset = 4, Import = 5, Export = 6
        }
        /// <summary>
        /// Owner-draws only the three button columns of data rows as flat rounded buttons. Setting
        /// e.Handled stops the grid's own painting for those cells.
        /// </summary>
        private void dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            int row = e.RowIndex;
            IndexCol col = (IndexCol)e.ColumnIndex;
            Console.WriteLine("CellPainting Row[{0}] Column[{1}]", row, col);
            if (row < 0) return;
            if (col < IndexCol.Reset || col > IndexCol.Export) return;

            DataGridViewCellStyle style = dgv.DefaultCellStyle;
            Rectangle rect = new Rectangle(e.CellBounds.X, e.CellBounds.Y,
                e.CellBounds.Width - 1, e.CellBounds.Height - 1);
            Pen p = new Pen(dgv.GridColor, 1);
            // A selected row uses the selection color from RowsDefaultCellStyle, so the button
            // cells follow the rest of the selected row.
            SolidBrush b = new SolidBrush(dgv.Rows[row].Selected
                ? dgv.RowsDefaultCellStyle.SelectionBackColor
                : dgv.BackgroundColor);
            e.Graphics.FillRectangle(b, rect);
            b.Dispose();
            e.Graphics.DrawLine(p, e.CellBounds.Left, e.CellBounds.Bottom - 1,
                e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
            e.Graphics.DrawLine(p, e.CellBounds.Right - 1, e.CellBounds.Top,
                e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
            // Cells whose value is empty, such as the text cells that replace the MCU and Schm
            // Export buttons, get only the background and the grid lines.
            if (!string.IsNullOrEmpty(e.Value.ToString()))
            {
                b = new SolidBrush(Color.FromArgb(0xFF, 50, 50, 50));
                GraphicsPath gp = UserDrawing.DrawRoundRect(rect, 1, 10);
                e.Graphics.FillPath(b, gp);
                e.Graphics.DrawPath(p, gp);
                if (e.Value != null)
                {
                    b.Color = dgv.RowsDefaultCellStyle.ForeColor;
                    SizeF sf = e.Graphics.MeasureString(e.Value.ToString(), dgv.DefaultCellStyle.Font);
                    // Centers the caption in the cell. Example: a 69 px wide cell with 29 px of
                    // text draws from x + 20.
                    PointF pf = new PointF(rect.X + (rect.Width - sf.Width) * 0.5f, rect.Y + (rect.Height - sf.Height) * 0.5f);
                    e.Graphics.DrawString(e.Value.ToString(), style.Font, b, pf);
                }
                b.Dispose();
            }
            p.Dispose();
            e.Handled = true;
        }
        /// <summary>
        /// Sends a click on a button column to the handler for the row's group. The order of the
        /// tests matters because absent groups carry -1 indices. Para and Envr clicks pass the slot
        /// number within their group.
        /// </summary>
        private void dataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            int row = e.RowIndex;
            IndexCol col = (IndexCol)e.ColumnIndex;
            Console.WriteLine("CellClick Row[{0}] Column[{1}]", row, col);
            if (col < IndexCol.Reset || col > IndexCol.Export) return;
            if (row == linMcu_)
            {
                switch (col)
                {
                    case IndexCol.Reset: Mcu_Reset(); break;
                    case IndexCol.Import: Mcu_Import(); break;
                    case IndexCol.Export: Mcu_Export(); break;
                }
            }
            else if (row == linSchm)
            {
                switch (col)
                {
                    case IndexCol.Reset: SchmReset(); break;
                    case IndexCol.Import: SchmImport(); break;
                    case IndexCol.Export: SchmExport(); break;
                }
            }
            else if (row >= linPara && row < linPara + cntPara)
            {
                int no = row - linPara;
                switch (col)
                {
                    case IndexCol.Reset: ParaReset(no); break;
                    case IndexCol.Import: ParaImport(no); break;
                    case IndexCol.Export: ParaExport(no); break;
                }
            }
            else if (row >= linEnvr && row < linEnvr + cntEnvr)
            {
                int no = row - linEnvr;
                switch (col)
                {
                    case IndexCol.Reset: EnvrReset(no); break;
                    case IndexCol.Import: EnvrImport(no); break;
                    case IndexCol.Export: EnvrExport(no); break;
                }
            }
        }
        /// <summary>
        /// Moves the single selected para or Envr slot one place up by swapping it with the row
        /// above in the name, lock and area arrays. Rows are not moved. Example: in the DsppUp
        /// layout, row 5 is slot 3 and swaps with slot 2.
        /// </summary>
        private void buttonUp_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection par = dataGridView.SelectedRows;
            if (par != null)
            {
                if (par.Count == 1)
                {
                    DataGridViewRow row = par[0];
                    // Uses a strict lower bound so the first slot of each group never swaps across
                    // into the row above it.
                    if (row.Index > linPara && row.Index < linPara + cntPara)
                    {
                        DataGridViewRow row0 = dataGridView.Rows[row.Index - 1];
                        int paraNo = row.Index - linPara;
                        int paraNo0 = row0.Index - linPara;
                        string name = paraName[paraNo];
                        paraName[paraNo] = paraName[paraNo0];
                        paraName[paraNo0] = name;
                        ushort u16 = paraPcrc[paraNo];
                        paraPcrc[paraNo] = paraPcrc[paraNo0];
                        paraPcrc[paraNo0] = u16;
                        ParaAreaBass area = paraArry[paraNo];
                        paraArry[paraNo] = paraArry[paraNo0];
                        paraArry[paraNo0] = area;
                        // Redrawing both rows sets each check box from whether the slot has a
                        // name, so the check marks do not travel with the slots. The selection
                        // moves with the slot so repeated clicks keep moving it.
                        SetParaName(paraNo);
                        SetParaName(paraNo0);
                        row0.Selected = true;
                        row.Selected = false;
                    }
                    else if (row.Index > linEnvr && row.Index < linEnvr + cntEnvr)
                    {
                        DataGridViewRow row0 = dataGridView.Rows[row.Index - 1];
                        int paraNo = row.Index - linEnvr;
                        int paraNo0 = row0.Index - linEnvr;
                        string name = envrName[paraNo];
                        envrName[paraNo] = envrName[paraNo0];
                        envrName[paraNo0] = name;
                        DsptEnvrArea area = envrArry[paraNo];
                        envrArry[paraNo] = envrArry[paraNo0];
                        envrArry[paraNo0] = area;
                        SetEnvrName(paraNo);
                        SetEnvrName(paraNo0);
                        row0.Selected = true;
                        row.Selected = false;
                    }
                }
                else
                {
                    // With several rows selected nothing moves. The selection is only cleared.
                    foreach (DataGridViewRow row in par)
                    {
                        row.Selected = false;
                    }
                }
            }
        }
        /// <summary>
        /// Mirror of buttonUp_Click. The upper bound drops the last slot of each group so it never
        /// swaps with the first row of the next group.
        /// </summary>
        private void buttonDn_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection par = dataGridView.SelectedRows;
            if (par != null)
            {
                if (par.Count == 1)
                {
                    DataGridViewRow row = par[0];
                    if (row.Index >= linPara && row.Index < linPara + cntPara - 1)
                    {
                        DataGridViewRow row0 = dataGridView.Rows[row.Index + 1];
                        int paraNo = row.Index - linPara;
                        int paraNo0 = row0.Index - linPara;
                        string name = paraName[paraNo];
                        paraName[paraNo] = paraName[paraNo0];
                        paraName[paraNo0] = name;
                        ushort u16 = paraPcrc[paraNo];
                        paraPcrc[paraNo] = paraPcrc[paraNo0];
                        paraPcrc[paraNo0] = u16;
                        ParaAreaBass area = paraArry[paraNo];
                        paraArry[paraNo] = paraArry[paraNo0];
                        paraArry[paraNo0] = area;
                        SetParaName(paraNo);
                        SetParaName(paraNo0);
                        row0.Selected = true;
                        row.Selected = false;
                    }
                    else if (row.Index >= linEnvr && row.Index < linEnvr + cntEnvr - 1)
                    {
                        DataGridViewRow row0 = dataGridView.Rows[row.Index + 1];
                        int paraNo = row.Index - linEnvr;
                        int paraNo0 = row0.Index - linEnvr;
                        string name = envrName[paraNo];
                        envrName[paraNo] = envrName[paraNo0];
                        envrName[paraNo0] = name;
                        DsptEnvrArea area = envrArry[paraNo];
                        envrArry[paraNo] = envrArry[paraNo0];
                        envrArry[paraNo0] = area;
                        SetEnvrName(paraNo);
                        SetEnvrName(paraNo0);
                        row0.Selected = true;
                        row.Selected = false;
                    }
                }
                else
                {
                    foreach (DataGridViewRow row in par)
                    {
                        row.Selected = false;
                    }
                }
            }
        }
        void CancelSelected()
        {
            DataGridViewSelectedRowCollection par = dataGridView.SelectedRows;
            if (par == null) { return; }
            foreach (DataGridViewRow row in par)
            {
                row.Selected = false;
            }
        }
        /// <summary>
        /// A non-empty name checks the row and the status text is cleared. linMcu_ must be a valid
        /// row index when this is called.
        /// </summary>
        public void SetMcuName(string name)
        {
            dataGridView.Rows[linMcu_].Cells[0].Value = string.IsNullOrEmpty(name) ? "False" : "True";
            dataGridView.Rows[linMcu_].Cells[2].Value = null;
            dataGridView.Rows[linMcu_].Cells[3].Value = name;
        }
        public void SetSchName(string name)
        {
            dataGridView.Rows[linSchm].Cells[0].Value = string.IsNullOrEmpty(name) ? "False" : "True";
            dataGridView.Rows[linSchm].Cells[2].Value = null;
            dataGridView.Rows[linSchm].Cells[3].Value = name;
        }
        /// <summary>
        /// Rebuilds one para row from the arrays. The file name takes priority over the stored
        /// name. The slot reads as unlocked when its lock word is 0x0000 or 0xFFFF, while the *Up
        /// methods use only 0, so a slot holding 0xFFFF can change status after a swap or import.
        /// </summary>
        public void SetParaName(int no)
        {
            ushort u16 = paraPcrc[no];
            string name = "";
            if (paraArry != null && no < paraArry.Length && paraArry[no] != null)
            {
                if (!string.IsNullOrEmpty(paraArry[no].file))
                {
                    name = paraArry[no].file;
                }
                else if (!string.IsNullOrEmpty(paraName[no]))
                {
                    name = paraName[no];
                }
            }

            dataGridView.Rows[linPara + no].Cells[0].Value = string.IsNullOrEmpty(name) ? "False" : "True";
            dataGridView.Rows[linPara + no].Cells[3].Value = name;
            dataGridView.Rows[linPara + no].Cells[2].Value = string.IsNullOrEmpty(name) ? "" : (u16 == 0x0000 || u16 == 0xFFFF ? Resource.LockUn : Resource.Locked);
        }
        /// <summary>
        /// Envr rows carry no lock word, so their status text is always empty.
        /// </summary>
        public void SetEnvrName(int no)
        {
            string name = "";
            if (envrArry != null && no < envrArry.Length && envrArry[no] != null)
            {
                if (!string.IsNullOrEmpty(envrArry[no].file))
                {
                    name = envrArry[no].file;
                }
                else if (!string.IsNullOrEmpty(envrName[no]))
                {
                    name = envrName[no];
                }
            }

            dataGridView.Rows[linEnvr + no].Cells[0].Value = string.IsNullOrEmpty(name) ? "False" : "True";
            dataGridView.Rows[linEnvr + no].Cells[3].Value = name;
            dataGridView.Rows[linEnvr + no].Cells[2].Value = "";
        }
        /// <summary>
        /// The MCU row is row 0 in every layout, so it is addressed directly.
        /// </summary>
        void Mcu_Reset()
        {
            productSource.mcu = null;
            DataGridViewRow row = dataGridView.Rows[0];
            row.Cells[0].Value = "False";
            row.Cells[1].Value = "MCU";
            row.Cells[2].Value = "";
            row.Cells[3].Value = "";
        }
        /// <summary>
        /// Clears the Schm area and then resets every slot. ParaImport refuses to load presets
        /// until a Schm area with the expected start block is imported again.
        /// </summary>
        void SchmReset()
        {
            ProductDspp dspp = productSource as ProductDspp;
            if (dspp != null)
            {
                dspp.schmeArea.startBlock = 0;
                dspp.schmeArea.file = null;
                SetSchName(null);
                AllParaReset();
            }
            ProductDspt dspt = productSource as ProductDspt;
            if (dspt != null)
            {
                dspt.schmeArea.startBlock = 0;
                dspt.schmeArea.file = null;
                SetSchName(null);
                AllParaReset();
            }
        }
        /// <summary>
        /// Empties the slot's area and clears its name and lock word, so the redrawn row shows as
        /// empty, unlocked and unchecked.
        /// </summary>
        void ParaReset(int no)
        {
            if (paraArry[no] != null) { paraArry[no].ArrayReset(); }
            paraName[no] = "";
            paraPcrc[no] = 0;
            SetParaName(no);
        }
        void EnvrReset(int no)
        {
            if (envrArry[no] != null) { envrArry[no].ArrayReset(); }
            envrName[no] = "";
            SetEnvrName(no);
        }
        public void AllParaReset()
        {
            for (int i = 0; i < cntPara; i++)
            {
                ParaReset(i);
            }
            for (int i = 0; i < cntEnvr; i++)
            {
                EnvrReset(i);
            }
        }
        /// <summary>
        /// Replaces productSource with a product read from an XML file. Any other object leaves the
        /// form unchanged.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            ImExportXml in_xml = new ImExportXml();
            in_xml.path = PublicVar.Path_DeInfo;
            Object obj = in_xml.Import();
            if (obj is ProductDspBase)
            {
                PublicVar.Path_DeInfo = in_xml.path;
                productSource = (ProductDspBase)obj;
                productSource.isReadWrite = true;
                // Detached so that setting SelectedIndex does not rebuild a fresh template over
                // the imported product.
                cbDevice.SelectedIndexChanged -= cbDevice_SelectedIndexChanged;

                // The first test looks at DspMode; the rest look for a series key inside Ident2.
                // Later matches overwrite earlier ones. Example: an Ident2 containing "|DSPT|"
                // selects entry 9 and sets Serial to "|DSPT|".
                if (productSource.DspMode == "DSP-D")
                {
                    cbDevice.SelectedIndex = 0;
                    Serial = "|DSPD|DigiMod";
                }
                if (productSource.Ident2.Contains("|DSPL|DigiMod"))
                {
                    cbDevice.SelectedIndex = 1;
                    Serial = "|DSPL|DigiMod";
                }
                if (productSource.Ident2.Contains("|DSPL|LiteMod"))
                {
                    cbDevice.SelectedIndex = 2;
                    Serial = "|DSPL|LiteMod";
                }
                if (productSource.Ident2.Contains("|DSPL|MiniMod"))
                {
                    cbDevice.SelectedIndex = 3;
                    Serial = "|DSPL|MiniMod";
                }
                if (productSource.Ident2.Contains("|DSPPRO|DA4"))
                {
                    cbDevice.SelectedIndex = 4;
                    Serial = "|DSPPRO|DA4";
                }
                if (productSource.Ident2.Contains("|DSPPRO|DA5"))
                {
                    cbDevice.SelectedIndex = 5;
                    Serial = "|DSPPRO|DA5";
                }
                if (productSource.Ident2.Contains("|DSPPRO|DigiMod"))
                {
                    cbDevice.SelectedIndex = 6;
                    Serial = "|DSPPRO|DigiMod";
                }
                if (productSource.Ident2.Contains("|DSPPRO|LA4X"))
                {
                    cbDevice.SelectedIndex = 7;
                    Serial = "|DSPPRO|LA4X";
                }
                if (productSource.Ident2.Contains("|DSPPRO|M"))
                {
                    cbDevice.SelectedIndex = 8;
                    Serial = "|DSPPRO|M";
                }
                if (productSource.Ident2.Contains("|DSPT|"))
                {
                    cbDevice.SelectedIndex = 9;
                    Serial = "|DSPT|";
                }
                cbDevice.SelectedIndexChanged += cbDevice_SelectedIndexChanged;
                // Rebuilds the device list for the new key, then lays out the rows that match the
                // imported product's class.
                AddSerial(Serial);
                ProductDspd prod = obj as ProductDspd;
                if (prod != null)
                {
                    prod.ParaArraySet(-1);
                    DspdUp();
                }
                if (obj as ProductDspp != null)
                {
                    DsppUp();
                }
                if (obj as ProductDspt != null)
                {
                    DsptUp();
                }
            }
        }
        /// <summary>
        /// Writes productSource to XML. The chosen path is kept in PublicVar.Path_DeInfo for the
        /// next import or export.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            ImExportXml out_xml = new ImExportXml();
            out_xml.path = PublicVar.Path_DeInfo;

            out_xml.Export(productSource);

            if (!string.Equals(out_xml.path, PublicVar.Path_DeInfo))
            {
                PublicVar.Path_DeInfo = out_xml.path;
            }
        }
        private void btnFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = "请选择文件路径";
            dialog.SelectedPath = PublicVar.Path_DeInfo;
            if (dialog.ShowDialog() != DialogResult.OK) { return; }
            try
            {
                // A folder is accepted only if a file can be created in it, and it is also saved
                // as the default path for later dialogs.
                if (IsDirectoryWritable(dialog.SelectedPath))
                {
                    this.labelFolder.Text = dialog.SelectedPath;
                    PublicVar.Path_DeInfo = dialog.SelectedPath;

                }
                else
                {
                    MessageBoxEx.Show(string.Format("{0}\n目录不存在或没有写入权限", dialog.SelectedPath),
                        Resource.Tips, MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(ex.Message,
                        Resource.Tips, MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// Tests write access by creating a randomly named file with a 1-byte buffer that is
        /// deleted when the stream closes. Any failure returns false unless throwIfFails asks for
        /// the exception to be rethrown.
        /// </summary>
        public bool IsDirectoryWritable(string dirPath, bool throwIfFails = false)
        {
            try
            {
                using (var fs = File.Create(
                    Path.Combine(
                        dirPath,
                        Path.GetRandomFileName()
                    ),
                    1,
                    FileOptions.DeleteOnClose)
                )
                { }
                return true;
            }
            catch
            {
                if (throwIfFails)
                    throw;
                else
                    return false;
            }
        }

        private void btnFolderOpen_Click(object sender, EventArgs e)
        {
            if (Directory.Exists(this.labelFolder.Text))
            {
                // Opens the folder in Windows Explorer.
                System.Diagnostics.Process.Start("Explorer.exe", labelFolder.Text);
            }
            else
            {
                MessageBox.Show("文件夹无效", "Error");
            }
        }
        /// <summary>
        /// The MCU row is checked and named only when the import reports success. Otherwise the row
        /// is cleared.
        /// </summary>
        void Mcu_Import()
        {
            bool b = ((ProductInterface)productSource).ImportMcu();
            string pn = null;
            DataGridViewRow row = dataGridView.Rows[0];
            if (b) pn = productSource.mcu.file;
            else pn = "";
            row.Cells[0].Value = b ? "True" : "False";
            row.Cells[1].Value = "MCU";
            row.Cells[2].Value = "";
            row.Cells[3].Value = pn;
        }
        void Mcu_Export()
        {

        }
        /// <summary>
        /// The scheme area of the held DSP-PRO or DSP-T; null for other kinds.
        /// </summary>
        DsppSchmeArea SchmArea()
        {
            DsppSchmeArea schmArea = null;
            ProductDspp dspp = productSource as ProductDspp;
            if (dspp != null)
            {
                schmArea = dspp.schmeArea;
            }
            ProductDspt dspt = productSource as ProductDspt;
            if (dspt != null)
            {
                schmArea = dspt.schmeArea;
            }
            return schmArea;
        }
        /// <summary>
        /// DSPD products have no Schm area, so the import stops for them.
        /// </summary>
        void SchmImport()
        {
            ProductDspd prod = productSource as ProductDspd;
            if (prod != null) return;
            DsppSchmeArea schmArea = SchmArea();
            if (schmArea == null) return;

            ImExportBinary binary_xml = new ImExportBinary();
            if (binary_xml.ImportSchme() != ImExResult.RESULT_OK) return;

            // The file is parsed into a scratch area first. An error string from ArryToData aborts
            // the import, so a bad file leaves the live Schm area untouched.
            DsppSchmeArea tmpArea = new DsppSchmeArea();
            Array.Copy(binary_xml.tag, tmpArea.arry, DsppSchmeArea.Size);
            string str = tmpArea.ArryToData();
            if (!string.IsNullOrEmpty(str))
            {
                MessageBox.Show(str, "Error");
                return;
            }
            Array.Copy(binary_xml.tag, schmArea.arry, DsppSchmeArea.Size);
            schmArea.file = (string)binary_xml.name.Clone();
            schmArea.ArryToData();
            SetSchName(schmArea.file);
        }
        void SchmExport()
        {
            DsppSchmeArea schmArea = SchmArea();
            if (schmArea == null) return;

            ImExportBinary export_xml = new ImExportBinary();
            export_xml.tag = schmArea.arry;
            export_xml.ExportSchme();
        }
        /// <summary>
        /// Sends the import to the overload for productSource's class. Only one of the casts can
        /// succeed for a given product.
        /// </summary>
        void ParaImport(int no)
        {
            ProductDspd prod = productSource as ProductDspd;
            if (prod != null)
            {
                ParaImport(prod, no);
            }
            ProductDspp dspp = productSource as ProductDspp;
            if (dspp != null)
            {
                ParaImport(dspp, no);
            }
            ProductDspt dspt = productSource as ProductDspt;
            if (dspt != null)
            {
                ParaImport(dspt, no);
            }
        }
        /// <summary>
        /// RESULT_NOTFILE ends quietly. RESULT_ERROR shows the importer's message, and any other
        /// result copies the file's bytes into the slot.
        /// </summary>
        void ParaImport(ProductDspd dspd, int no)
        {
            string err = "";
            ImExportBinary import_xml = new ImExportBinary();
            ImExResult ret = import_xml.ImportPreset();
            if (ret == ImExResult.RESULT_NOTFILE) return;
            if (ret == ImExResult.RESULT_ERROR)
            {
                err = import_xml.message;
            }
            else
            {
                Array.Copy(import_xml.tag, dspd.paraArry[no].arry, DspdParaArea.Size);
                #region fill Data
                // The slot name is the name3 field of the raw bytes, decoded as UTF-8 with NUL
                // padding removed. The lock word is read at the look address of the imported
                // bytes.
                ushort start = (ushort)DspdStorageTable.name3.addres;
                ushort length = (ushort)DspdStorageTable.name3.length;
                byte[] byteS = new byte[length];
                Buffer.BlockCopy(dspd.paraArry[no].arry, start, byteS, 0, length);

                dspd.paraArry[no].file = (string)import_xml.name.Clone();
                dspd.paraName[no] = Encoding.UTF8.GetString(byteS).Replace("\0", "");
                dspd.paraPcrc[no] = BitConverter.ToUInt16(import_xml.tag, DspdStorageTable.look.addres);
                SetParaName(no);
                #endregion
                return;
            }
            MessageBox.Show(err, Resource.Tips);
        }
        /// <summary>
        /// Compares the Schm CRC stored in the imported preset with the current Schm area. A match
        /// copies the bytes as they are. A mismatch, after the user confirms, remaps the values
        /// onto the current Schm layout.
        /// </summary>
        void ParaImport(ProductDspp dspp, int no)
        {
            string err = "";
            // Para layouts depend on a loaded Schm area, so the import is refused until one is
            // present.
            if (this.linSchm != -1 && dspp.schmeArea.startBlock != DsppSchmeArea.StartBlock)
            {
                MessageBox.Show("请先导入方案", Resource.Tips);
                return;
            }
            ImExportBinary import_xml = new ImExportBinary();
            ImExResult ret = import_xml.ImportPara();
            if (ret == ImExResult.RESULT_NOTFILE) return;
            if (ret == ImExResult.RESULT_ERROR)
            {
                err = import_xml.message;
            }
            else
            {
                ushort schm = BitConverter.ToUInt16(import_xml.tag, DsppParaTable.shcrc.addres);
                if (dspp.schmeArea.crcData == schm)
                {
                    #region //相同Schm块 -> 相同参数块 参数相同
                    Buffer.BlockCopy(import_xml.tag, 0, paraArry[no].arry, 0, DsppParaArea.Size);
                    ushort start = (ushort)DsppParaTable.name3.addres;
                    ushort length = (ushort)DsppParaTable.name3.length;
                    byte[] byteS = new byte[length];
                    Buffer.BlockCopy(paraArry[no].arry, start, byteS, 0, length);

                    paraArry[no].file = (string)import_xml.name.Clone();
                    paraName[no] = Encoding.UTF8.GetString(byteS).Replace("\0", "");
                    paraPcrc[no] = BitConverter.ToUInt16(import_xml.tag, DsppParaTable.look.addres);
                    SetParaName(no);
                    #endregion
                    return;
                }
                else
                {
                    if (MessageBox.Show(Resource.TipsCopy, Resource.Tips, MessageBoxButtons.OKCancel) != DialogResult.OK)
                    {
                        return;
                    }
                    /*当前Dspp方案与导入参数方案不同*/
                    #region 不同Schm块 <-> 不同参数 根据参数表格式, 查找对于的引擎/全局/矩阵等参数匹配至当前方案后导入.
                    byte[] arry = Communication.PresetOpearDspp.FindSchme(schm, null);
                    if (arry == null)
                    {
                        err = "解析数据错误\n"; 
                    }
                    else
                    {
                        // The imported bytes are parsed with the source Schm's function list. A
                        // new area is then built for the current Schm, and Set copies the values
                        // across.
                        DsppSchmeArea scheme_tmp = new DsppSchmeArea();
                        Array.Copy(arry, scheme_tmp.arry, DsppSchmeArea.Size);
                        scheme_tmp.ArryToData();
                        DsppParaArea param_imp = new DsppParaArea();
                        param_imp.funcList = scheme_tmp.funcList;
                        param_imp.InitFromAddrList();
                        Buffer.BlockCopy(import_xml.tag, 0, param_imp.arry, 0, DsppParaArea.Size);
                        string msg = param_imp.ArryToData();
                        if (!string.IsNullOrEmpty(msg))
                        {
                            err = string.Format("检查参数时：\n{0}", msg);
                        }
                        else
                        {
                            DsppParaArea paraArea = new DsppParaArea();
                            paraArea.funcList = dspp.schmeArea.funcList;
                            paraArea.InitFromAddrList();
                            paraArea.crcSche = dspp.schmeArea.crcData;
                            paraArea.name0 = dspp.schmeArea.name0.Clone() as string;
                            paraArea.name1 = dspp.schmeArea.name1.Clone() as string;
                            string err_copy1, err_copy2;
                            paraArea.Set(param_imp, out err_copy1, out err_copy2);
                            // err_copy2 stops the import. err_copy1 is shown as a warning and the
                            // import still goes ahead.
                            if (!string.IsNullOrEmpty(err_copy2))
                            {
                                err = string.Format("复制参数时：\n{0}", err_copy2);
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(err_copy1))
                                {
                                    err = string.Format("复制参数时：\n{0}", err_copy1);
                                    MessageBox.Show(err, Resource.Tips);
                                }
                                // Writes the remapped values back to bytes before they are copied
                                // into the slot, and takes the name and lock word from the rebuilt
                                // area.
                                paraArea.UpDataToArry();
                                Buffer.BlockCopy(paraArea.arry, 0, paraArry[no].arry, 0, DsppParaArea.Size);
                                paraArry[no].file = (string)import_xml.name.Clone();
                                paraName[no] = paraArea.name3;
                                paraPcrc[no] = BitConverter.ToUInt16(paraArea.arry, DsppParaTable.look.addres);
                                SetParaName(no);
                                return;
                            }
                        }
                    }
                    #endregion
                }
            }
            MessageBox.Show(err, Resource.Tips);
        }
        /// <summary>
        /// Same flow as the DSPP overload, applied to the DSPT product's Schm area.
        /// </summary>
        void ParaImport(ProductDspt dspt, int no)
        {
            string err = "";
            if (this.linSchm != -1 && dspt.schmeArea.startBlock != DsppSchmeArea.StartBlock)
            {
                MessageBox.Show("请先导入方案", Resource.Tips);
                return;
            }
            ImExportBinary import_xml = new ImExportBinary();
            ImExResult ret = import_xml.ImportPara();
            if (ret == ImExResult.RESULT_NOTFILE) return;
            if (ret == ImExResult.RESULT_ERROR)
            {
                err = import_xml.message;
            }
            else
            {
                ushort schm = BitConverter.ToUInt16(import_xml.tag, DsppParaTable.shcrc.addres);
                if (dspt.schmeArea.crcData == schm)
                {
                    /*相同Schm块 -> 相同参数块 参数相同 */
                    #region 
                    Buffer.BlockCopy(import_xml.tag, 0, paraArry[no].arry, 0, DsptParaArea.Size);
                    ushort start = (ushort)DsppParaTable.name3.addres;
                    ushort length = (ushort)DsppParaTable.name3.length;
                    byte[] byteS = new byte[length];
                    Buffer.BlockCopy(paraArry[no].arry, start, byteS, 0, length);

                    paraArry[no].file = (string)import_xml.name.Clone();
                    paraName[no] = Encoding.UTF8.GetString(byteS).Replace("\0", "");
                    paraPcrc[no] = BitConverter.ToUInt16(import_xml.tag, DsppParaTable.look.addres);
                    SetParaName(no);
                    #endregion
                    return;
                }
                else
                {
                    if (MessageBox.Show(Resource.TipsCopy, Resource.Tips, MessageBoxButtons.OKCancel) != DialogResult.OK)
                    {
                        return;
                    }
                    /*当前Dspt方案与导入参数方案不同*/
                    #region 不同Schm块 <-> 不同参数 根据参数表格式, 查找对于的引擎/全局/矩阵等参数匹配至当前方案后导入.
                    byte[] arry = PresetOpearDspp.FindSchme(schm, null);
                    if (arry == null)
                    {
                        err = "解析数据错误\n"; 
                    }
                    else
                    {
                        DsppSchmeArea scheme_tmp = new DsppSchmeArea();
                        Array.Copy(arry, scheme_tmp.arry, DsppSchmeArea.Size);
                        scheme_tmp.ArryToData();
                        DsppParaArea param_imp = new DsppParaArea();
                        param_imp.funcList = scheme_tmp.funcList;
                        param_imp.InitFromAddrList();
                        Buffer.BlockCopy(import_xml.tag, 0, param_imp.arry, 0, DsptParaArea.Size);
                        string msg = param_imp.ArryToData();
                        if (!string.IsNullOrEmpty(msg))
                        {
                            err = string.Format("检查参数时：\n{0}", msg);
                        }
                        else
                        {
                            DsppParaArea paraArea = new DsppParaArea();
                            paraArea.funcList = dspt.schmeArea.funcList;
                            paraArea.InitFromAddrList();
                            paraArea.crcSche = dspt.schmeArea.crcData;
                            paraArea.name0 = dspt.schmeArea.name0.Clone() as string;
                            paraArea.name1 = dspt.schmeArea.name1.Clone() as string;
                            string err_copy1, err_copy2;
                            paraArea.Set(param_imp, out err_copy1, out err_copy2);
                            if (!string.IsNullOrEmpty(err_copy2))
                            {
                                err = string.Format("复制参数时：\n{0}", err_copy2);
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(err_copy1))
                                {
                                    err = string.Format("复制参数时：\n{0}", err_copy1);
                                    MessageBox.Show(err, Resource.Tips);
                                }
                                paraArea.UpDataToArry();
                                Buffer.BlockCopy(paraArea.arry, 0, paraArry[no].arry, 0, DsptParaArea.Size);
                                paraArry[no].file = (string)import_xml.name.Clone();
                                paraName[no] = paraArea.name3;
                                paraPcrc[no] = BitConverter.ToUInt16(paraArea.arry, DsppParaTable.look.addres);
                                SetParaName(no);
                                return;
                            }
                        }
                    }
                    #endregion
                }
            }
            MessageBox.Show(err, Resource.Tips);
        }
        /// <summary>
        /// A locked slot needs the password check unless the password typed in the box produces the
        /// slot's lock word. Example: with the box empty, Pcrc is 0, so every locked slot asks for
        /// the password.
        /// </summary>
        void ParaExport(int no)
        {
            ushort Pcrc_ = paraPcrc[no];
            if (Pcrc_ != 0
                && Pcrc_ != Pcrc)
            {
                FormPassWordVerify form = new FormPassWordVerify(
                    Resource.PasswordProtected + "!\n" +
                    string.Format(Resource.PasswordPresetVerify, no+1),
                    Pcrc_);
                DialogResult res = form.ShowDialog();
                if (DialogResult.OK != res)
                    return;
            }
            ImExportBinary export_xml = new ImExportBinary();
            export_xml.tag = paraArry[no].arry;
            export_xml.ExportPreset();
        }
        /// <summary>
        /// Only DSPT products have Envr slots. The slot name comes from the name2 field of the
        /// imported bytes.
        /// </summary>
        void EnvrImport(int no)
        {
            ProductDspt dspt = productSource as ProductDspt;
            if (dspt == null)
                return;
            string err = "";
            ImExportBinary import_xml = new ImExportBinary();
            ImExResult ret = import_xml.ImportEnvr();
            if (ret == ImExResult.RESULT_NOTFILE) return;
            if (ret == ImExResult.RESULT_ERROR)
            {
                err = import_xml.message;
            }
            else
            {
                Buffer.BlockCopy(import_xml.tag, 0, envrArry[no].arry, 0, DsptEnvrArea.Size);
                #region fill Data
                ushort start = (ushort)DsptEnvrTable.name2.addres;
                ushort length = (ushort)DsptEnvrTable.name2.length;
                byte[] byteS = new byte[length];
                Buffer.BlockCopy(envrArry[no].arry, start, byteS, 0, length);

                envrArry[no].file = (string)import_xml.name.Clone();
                envrName[no] = Encoding.UTF8.GetString(byteS).Replace("\0", "");
                SetEnvrName(no);
                #endregion
                return;
            }
            MessageBox.Show(err, Resource.Tips);
        }
        void EnvrExport(int no)
        {
            ImExportBinary export_xml = new ImExportBinary();
            export_xml.tag = envrArry[no].arry;
            export_xml.ExportEnvr();
        }
        #endregion
        #region Sizable
        /// <summary>
        /// Resizes both grids to a whole number of rows. Example: if Panel1 is 285 high, (285 - (32
        /// + 30)) / 23 = 9 rows, so the preset grid becomes 30 + 207 + 2 = 239 high.
        /// </summary>
        private void scTwo_SplitterMoved(object sender, SplitterEventArgs e)
        {
            Console.WriteLine(string.Format("FormPresetManager.scTwo_SplitterMoved {0} {1}", e.SplitX, e.SplitY));
            int cntParaMax = (scTwo.Panel1.Height - (this.dataGridView.Top + this.dataGridView.ColumnHeadersHeight))
                / this.dataGridView.RowTemplate.Height;
            this.dataGridView.Height = this.dataGridView.ColumnHeadersHeight
                + this.dataGridView.RowTemplate.Height * cntParaMax
                + 2;
            // The device grid also leaves 6 px below its header. If Panel2 is 259 high, (259 - 68)
            // / 23 = 8 rows and a height of 216.
            cntParaMax = (scTwo.Panel2.Height - (dataGridViewDevice.Top + 6 + dataGridViewDevice.ColumnHeadersHeight))
                / this.dataGridViewDevice.RowTemplate.Height;
            this.dataGridViewDevice.Height = this.dataGridViewDevice.ColumnHeadersHeight
                + this.dataGridViewDevice.RowTemplate.Height * cntParaMax
                + 2;
        }
        private void scTwo_SplitterMoving(object sender, SplitterCancelEventArgs e)
        {

        }

        /// <summary>
        /// rbRead has no handler of its own, but checking it unchecks rbWrite, so this runs for
        /// both. Write mode shows the slot editing controls and read mode shows the download folder
        /// controls.
        /// </summary>
        private void rbWrite_CheckedChanged(object sender, EventArgs e)
        {
            bool b = rbWrite.Checked;
            labelPassword.Visible = b;
            textBoxPassword.Visible = b;
            buttonUp.Visible = b;
            buttonDn.Visible = b;
            btnReset.Visible = b;
            btnImport.Visible = b;
            btnExport.Visible = b;
            dataGridView.Visible = b;

            labelDownload.Visible = !b;
            labelFolder.Visible = !b;
            btnFolder.Visible = !b;
            btnFolderOpen.Visible = !b;
        }
        /// <summary>
        /// Lock word derived from the password box: 0 when the box is empty, otherwise the
        /// CRC16_1021 value of the UTF-8 text. ParaExport compares it with a slot's lock word.
        /// </summary>
        private ushort Pcrc;
        /// <summary>
        /// Recomputed when focus leaves the box, so a typed password counts even without pressing
        /// Enter.
        /// </summary>
        private void TextBoxPassword_Leave(object sender, EventArgs e)
        {
            var tbox = (TextBox)sender;
            if (string.IsNullOrEmpty(tbox.Text))
            {
                Pcrc = 0;
            }
            else
            {
                byte[] arry = System.Text.Encoding.UTF8.GetBytes(tbox.Text);
                Pcrc = CRC.CRC16_1021(0, arry, 0, arry.Length);
            }
        }
        private void TextBoxPassword_KeyDown(object sender, KeyEventArgs e)
        {
            var tbox = (TextBox)sender;
            // Only Enter commits the text. It computes the same value as leaving the box and then
            // moves focus to the label.
            if (e.KeyCode != Keys.Return) return;
            if (string.IsNullOrEmpty(tbox.Text))
            {
                Pcrc = 0;
            }
            else
            {
                byte[] arry = System.Text.Encoding.UTF8.GetBytes(tbox.Text);
                Pcrc = CRC.CRC16_1021(0, arry, 0, arry.Length);
            }
            labelPassword.Focus();
        }
        #endregion
    }
}
