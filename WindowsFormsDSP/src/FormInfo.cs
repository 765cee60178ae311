/*
 * Shows a read-only status page for one DSP amplifier as three grids and two toggle buttons, built
 * on the controls created in InitializeComponent. The constructor stores the shared
 * ProductDspBase, fills the lists behind the grids once in Init, and each later ParaUpdata call
 * copies the product's current state into the same list items. It then repaints the grids. The
 * channel table's row layout is chosen by DspClass and, for two classes, by fault bit 512, and the
 * update and language paths must walk the rows in that same order. MessageProcess reacts to
 * language, remote sleep/standby and identity messages, and the two button handlers flip the
 * product's remote flags and push them to the device through ProductInterface.
 */
using SyveTro;
using WindowsFormsDSP.UserMessage;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    public partial class FormInfo : Form
    {
        /// <summary>
        /// Shared with the rest of the program: the form reads live state from it and writes
        /// remotePower and remoteMute back into it from the buttons.
        /// </summary>
        ProductDspBase product;
        public UserBaseMsgEvent MessageEvent;
        /// <summary>
        /// Six Head/Text rows behind dataGridViewInfo; index 5 is the link-state row that
        /// ParaUpdata rewrites on every call.
        /// </summary>
        private List<Student1> info = new List<Student1>();
        /// <summary>
        /// Eight rows behind dataGridViewMode, in the order set by InitGroupMode; ParaUpdata and
        /// ChangeLanguage address them by fixed index 0–7.
        /// </summary>
        private List<Student1> mode = new List<Student1>();
        /// <summary>
        /// Filled only for DSPD products, a label column plus two channel columns; for other
        /// classes it stays empty, which ChangeLanguage tests through Count.
        /// </summary>
        private List<Student2> chs2 = new List<Student2>();
        /// <summary>
        /// Filled for DSPP, DSPT and DSPX products with either 7 or 10 rows, a label column plus
        /// four channel columns; stays empty for DSPD.
        /// </summary>
        private List<Student4> chs4 = new List<Student4>();

        /// <summary>
        /// Overridden so that the window handle is created with one extra extended style.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // ORs the flag into the base ExStyle instead of replacing it, so every extended
                // style the base Form asked for is kept.
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        /// <summary>
        /// Builds the page as a borderless child that fills its host: with TopLevel false it can be
        /// placed inside another control's Controls collection instead of opening as its own
        /// window.
        /// </summary>
        public FormInfo(ref ProductDspBase prod)
        {
            Location = new Point(0, 0);
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            TopLevel = false;

            // Must come before Init, because Init writes to the grids and buttons that
            // InitializeComponent creates.
            InitializeComponent();

            // Stored before Init, which reads the product's io, ip, id, build data and state.
            product = prod;

            // The lists are bound to the grids here, once; later updates change the items in place
            // and never rebind.
            Init();
            ParaUpdata();

            Show();
        }

        /// <summary>
        /// Runs the three table builders in order, each binding its own list to its own grid.
        /// </summary>
        private void Init()
        {
            InitGroupInfo();
            InitGroupMode();
            InitGroupChst();
        }

        /// <summary>
        /// Builds the identity table and syncs the two buttons with the device's current power and
        /// mute status.
        /// </summary>
        private void InitGroupInfo()
        {
            string s = "";

            // With no io the link-ID cell stays empty, and ParaUpdata later shows the not-linked
            // text for this product.
            if (product.io == null || product.io == "")
            {
                s = "";
            }
            else
            {
                if (product.io.Contains("."))
                {
                    s = string.Format("{0}|{1}", product.ip.Substring(0, product.ip.IndexOf(':')), product.id);
                }
                else
                {
                    // Otherwise io itself is used, e.g. io "COM4" with id 1 gives "COM4|1".
                    s = string.Format("{0}|{1}", product.io, product.id);
                }
            }

            info.Add(new Student1(string.Format("{0}:", Resource.NName), product.Alias));
            info.Add(new Student1(string.Format("{0}:", Resource.Model), product.NameDspAmp));
            info.Add(new Student1(string.Format("{0}:", Resource.Serial), product.sn.ToString()));
            info.Add(new Student1(string.Format("{0}:", Resource.LinkID), s));
            info.Add(new Student1(string.Format("{0}:", Resource.ProtocolID), product.Build.Ver));
            // Link state starts empty and is filled by ParaUpdata, which addresses this row as
            // info[5]; the row order here is what ChangeLanguage and MessageProcess index into.
            info.Add(new Student1(string.Format("{0}:", Resource.LinkState), ""));

            // Columns are generated from the public properties of Student1, so the code below
            // assumes at least two columns, the label first and the value second.
            dataGridViewInfo.AutoGenerateColumns = true;
            dataGridViewInfo.DataSource = info;
            dataGridViewInfo.Columns[0].Width = 120;
            dataGridViewInfo.Columns[1].Width = 265;

            // Labels are right-aligned so that they sit flush against the values in column 1.
            dataGridViewInfo.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // Seeds the remote flags from the device status, so the first button click toggles
            // from the real state rather than from a default.
            product.remotePower = product.StatusPower;
            product.remoteMute = product.StatusMute;

            // Sleep is shown pressed when remotePower is 0, standby when remoteMute is non-zero;
            // the same mapping is used in MessageProcess and the click handlers.
            btnSleep.Checked = product.remotePower == 0 ? true : false;
            btnStandby.Checked = product.remoteMute == 0 ? false : true;
        }

        /// <summary>
        /// Builds the eight-row mode table; rows 0–6 are left empty for ParaUpdata to fill, and row
        /// 7 gets the hardware version once, here.
        /// </summary>
        private void InitGroupMode()
        {
            mode.Add(new Student1(string.Format("{0}:", Resource.Ready), ""));
            mode.Add(new Student1(string.Format("{0}:", Resource.Standby), ""));
            mode.Add(new Student1(string.Format("{0}:", Resource.Sleep), ""));
            mode.Add(new Student1(string.Format("{0}{1}:", Resource.Protection, Resource.Aux), ""));
            mode.Add(new Student1(string.Format("{0}:", Resource.Temperature), ""));
            mode.Add(new Student1(string.Format("+{0}:", Resource.Aux), ""));
            mode.Add(new Student1(string.Format("-{0}:", Resource.Aux), ""));
            // Row 7 is cleared by ParaUpdata when there is no link, but none of the per-class
            // updates write it again.
            mode.Add(new Student1(string.Format("{0}:", Resource.HardVer), product.Build.No6));

            dataGridViewMode.AutoGenerateColumns = true;
            dataGridViewMode.DataSource = mode;
            dataGridViewMode.Columns[0].Width = 120;
            dataGridViewMode.Columns[1].Width = 70;

            dataGridViewMode.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        }

        /// <summary>
        /// Chooses the channel-table layout from DspClass; the cast assumes DspClass matches the
        /// runtime type of product, otherwise the cast throws InvalidCastException.
        /// </summary>
        private void InitGroupChst()
        {
            switch(product.DspClass)
            {
                case DspClass.DSPD:
                    InitGroupChst((ProductDspd)product);
                    break;
                case DspClass.DSPP:
                    InitGroupChst((ProductDspp)product);
                    break;
                case DspClass.DSPT:
                    InitGroupChst((ProductDspt)product);
                    break;
                case DspClass.DSPX:
                    InitGroupChst((ProductDspx)product);
                    break;
                default:
                    // Any other DspClass makes construction fail with an Exception that names the
                    // class.
                    throw new Exception(string.Format("未能处理的DSP型号:{0}", product.DspClass));
            }
            
        }

        /// <summary>
        /// Two-channel layout: six rows, where row 0 holds the channel numbers as a header row
        /// because the grid's real column headers are hidden.
        /// </summary>
        private void InitGroupChst(ProductDspd prod)
        {
            chs2.Add(new Student2(string.Format("{0}:", Resource.Channel), "1", "2"));
            chs2.Add(new Student2(string.Format("{0}:", Resource.PeakVoltage), "", ""));
            chs2.Add(new Student2(string.Format("{0}:", Resource.PeakCurrent), "", ""));
            chs2.Add(new Student2(string.Format("{0}:", Resource.RmsCurrent), "", ""));
            chs2.Add(new Student2(string.Format("{0}:", Resource.Impedance), "", ""));
            chs2.Add(new Student2(string.Format("{0}:", Resource.Protection), "", ""));

            dataGridViewChst.AutoGenerateColumns = true;
            dataGridViewChst.DataSource = chs2;
            int width = 70;
            dataGridViewChst.Columns[0].Width = 100;
            dataGridViewChst.Columns[1].Width = width;
            dataGridViewChst.Columns[2].Width = width;

            dataGridViewChst.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewChst.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // Sizes the grid to exactly its rows so that no scrolling is needed (ScrollBars is
            // None): 6 rows × 23 px = 138 px.
            dataGridViewChst.Height = dataGridViewChst.RowTemplate.Height * dataGridViewChst.Rows.Count;
            dataGridViewChst.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // The group box gets the grid height plus the grid's 10 px top offset and a margin, so
            // 138 + 17 = 155 px for this layout.
            groupBox3.Height = dataGridViewChst.Height + 12 + 5;
        }

        /// <summary>
        /// Four-channel layout; whether the three dB rows are present is decided once, from fault
        /// bit 512 at the time the form is built.
        /// </summary>
        private void InitGroupChst(ProductDspp prod)
        {
            chs4.Add(new Student4(string.Format("{0}:", Resource.Channel), "1", "2", "3", "4"));
            // With bit 512 set the table has 10 rows, without it 7; ChangeLanguage tells the two
            // apart by Count > 7.
            if ((prod.state.fault & 512) != 0)
            {
                chs4.Add(new Student4(string.Format("{0}(dB):", Resource.Analog), "", "", "", ""));
                chs4.Add(new Student4(string.Format("{0}(dB):", Resource.Digital), "", "", "", ""));
                chs4.Add(new Student4(string.Format("{0}(dB):", Resource.PEQOut), "", "", "", ""));
            }
            chs4.Add(new Student4(string.Format("{0}:", Resource.PeakVoltage), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.PeakCurrent), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.RmsVoltage), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.RmsCurrent), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.Impedance), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.Protection), "", "", "", ""));

            InitGridChst4();
        }

        /// <summary>
        /// DSPT always gets all 10 rows, with no fault-bit check.
        /// </summary>
        private void InitGroupChst(ProductDspt prod)
        {
            chs4.Add(new Student4(string.Format("{0}:", Resource.Channel), "1", "2", "3", "4"));
            chs4.Add(new Student4(string.Format("{0}(dB):", Resource.Analog), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}(dB):", Resource.Digital), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}(dB):", Resource.PEQOut), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.PeakVoltage), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.PeakCurrent), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.RmsVoltage), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.RmsCurrent), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.Impedance), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.Protection), "", "", "", ""));

            InitGridChst4();
        }

        /// <summary>
        /// Same layout rule as the DSPP builder: bit 512 adds the three dB rows after the channel
        /// row.
        /// </summary>
        private void InitGroupChst(ProductDspx prod)
        {
            chs4.Add(new Student4(string.Format("{0}:", Resource.Channel), "1", "2", "3", "4"));
            if ((prod.state.fault & 512) != 0)
            {
                chs4.Add(new Student4(string.Format("{0}(dB):", Resource.Analog), "", "", "", ""));
                chs4.Add(new Student4(string.Format("{0}(dB):", Resource.Digital), "", "", "", ""));
                chs4.Add(new Student4(string.Format("{0}(dB):", Resource.PEQOut), "", "", "", ""));
            }
            chs4.Add(new Student4(string.Format("{0}:", Resource.PeakVoltage), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.PeakCurrent), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.RmsVoltage), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.RmsCurrent), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.Impedance), "", "", "", ""));
            chs4.Add(new Student4(string.Format("{0}:", Resource.Protection), "", "", "", ""));

            InitGridChst4();
        }

        /// <summary>
        /// Shared binding and sizing for the four-channel tables; expects Student4 to expose five
        /// columns, label first, then channels 1–4.
        /// </summary>
        private void InitGridChst4()
        {
            dataGridViewChst.AutoGenerateColumns = true;
            dataGridViewChst.DataSource = chs4;
            int width = 60;
            dataGridViewChst.Columns[0].Width = 100;
            for (int col = 1; col <= 4; col++)
            {
                dataGridViewChst.Columns[col].Width = width;
            }

            for (int col = 1; col <= 4; col++)
            {
                dataGridViewChst.Columns[col].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            // 10 rows give 230 px and a 247 px group box; 7 rows give 161 px and a 178 px group
            // box.
            dataGridViewChst.Height = dataGridViewChst.RowTemplate.Height * dataGridViewChst.Rows.Count;
            dataGridViewChst.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            groupBox3.Height = dataGridViewChst.Height + 12 + 5;
        }

        /// <summary>
        /// Copies the product's current state into the bound lists and repaints; callable from any
        /// thread.
        /// </summary>
        public void ParaUpdata()
        {
            // From a worker thread the call is re-sent to the UI thread with Invoke, which blocks
            // the caller until the update has run there; the checks before it skip the marshal
            // once the form is disposed or hidden.
            if (InvokeRequired)
            {
                if (IsDisposed)
                    return;

                if (!Visible)
                    return;

                Invoke(new ModifyPara(ParaUpdata));
                return;
            }
            else
            {
                // The same guards on the UI thread: a hidden or disposed form does no work, so
                // updates made while it is hidden show up only on the next call after it becomes
                // visible.
                if (IsDisposed)
                    return;

                if (!Visible)
                    return;
            }

            // An empty io is treated as "not linked": the link row says so and all eight mode
            // values are blanked; the channel table keeps its last values.
            if (product.io == null || product.io == "")
            {
                info[5].Text = Resource.LinkNot;

                mode[0].Text = "";
                mode[1].Text = "";
                mode[2].Text = "";
                mode[3].Text = "";
                mode[4].Text = "";
                mode[5].Text = "";
                mode[6].Text = "";
                mode[7].Text = "";
            }
            else
            {
                info[5].Text = Resource.LinkYes;

                // Dispatches on DspClass with the same casts as InitGroupChst, so each class is
                // filled by the overload matching the layout that was built for it.
                switch(product.DspClass)
                {
                    case DspClass.DSPD:
                        ParaUpdata((ProductDspd)product);
                        break;
                    case DspClass.DSPP:
                        ParaUpdata((ProductDspp)product);
                        break;
                    case DspClass.DSPT:
                        ParaUpdata((ProductDspt)product);
                        break;
                    case DspClass.DSPX:
                        ParaUpdata((ProductDspx)product);
                        break;
                    default:
                        throw new Exception(string.Format("未能处理的DSP型号:{0}", product.DspClass));
                }
            }

            // The lists are plain List<T>, so the grids are repainted explicitly to pick up the
            // changed item values.
            dataGridViewInfo.Refresh();
            dataGridViewMode.Refresh();
            dataGridViewChst.Refresh();
        }

        /// <summary>
        /// Parameterless delegate used only to marshal ParaUpdata onto the UI thread through
        /// Invoke.
        /// </summary>
        private delegate void ModifyPara();

        /// <summary>
        /// Fills the mode rows and the two-channel table; raw readings are scaled integers, tenths
        /// for most values and hundredths for the supply rails.
        /// </summary>
        private void ParaUpdata(ProductDspd pd)
        {
            // Mute non-zero reads "True" and power 0 reads "True", matching the standby and sleep
            // rows, so both rows show whether that state is active.
            mode[0].Text = pd.state.ready == 0 ? "No" : "Yes";
            mode[1].Text = pd.StatusMute == 0 ? "False" : "True";
            mode[2].Text = pd.StatusPower == 0 ? "True" : "False";
            mode[3].Text = (pd.state.fault & 3) == 0 ? "None" : "Fault";
            // Temperature is in tenths of a degree, e.g. 253 gives "25.3℃"; -32768 marks no
            // reading and shows "--.-℃".
            mode[4].Text = pd.state.temperature == -32768 ? "--.-℃" : string.Format("{0:F1}℃", pd.state.temperature * 0.1);
            // Rails are in hundredths of a volt, e.g. 1205 gives "12.05V" and -1198 gives
            // "-11.98V".
            mode[5].Text = string.Format("{0:F2}V", pd.state.p12v / 100.0);
            mode[6].Text = string.Format("{0:F2}V", pd.state.n12v / 100.0);

            // Colors repeat the text rules: not ready, in standby, asleep or protection bits 0–1
            // set show red, the other case green.
            SetCellColor(dataGridViewMode.Rows[0].Cells[1], pd.state.ready == 0 ? Color.Red : Color.LimeGreen);
            SetCellColor(dataGridViewMode.Rows[1].Cells[1], pd.StatusMute == 0 ? Color.LimeGreen : Color.Red);
            SetCellColor(dataGridViewMode.Rows[2].Cells[1], pd.StatusPower == 0 ? Color.Red : Color.LimeGreen);
            SetCellColor(dataGridViewMode.Rows[3].Cells[1], (pd.state.fault & 3) == 0 ? Color.LimeGreen : Color.Red);
            // Thresholds are in the same tenths: above 700 (70.0℃) red, above 600 (60.0℃) yellow,
            // otherwise green; the -32768 no-reading value falls to green.
            SetCellColor(dataGridViewMode.Rows[4].Cells[1], pd.state.temperature > 700 ? Color.Red : pd.state.temperature > 600 ? Color.Yellow : Color.LimeGreen);

            // Index 0 is the channel-number row, so measured values start at chs2[1]; Text1 and
            // Text2 are channels 1 and 2.
            chs2[1].Text1 = string.Format("{0:F1}V", pd.state.vout1 * 0.1);
            chs2[1].Text2 = string.Format("{0:F1}V", pd.state.vout2 * 0.1);
            chs2[2].Text1 = string.Format("{0:F1}A", pd.state.iout1 * 0.1);
            chs2[2].Text2 = string.Format("{0:F1}A", pd.state.iout2 * 0.1);
            chs2[3].Text1 = string.Format("{0:F1}A", pd.state.ioutrms1 * 0.1);
            chs2[3].Text2 = string.Format("{0:F1}A", pd.state.ioutrms2 * 0.1);
            // Load -1 means no load detected; above 640 the value is capped as ">64.0Ω"; otherwise
            // tenths of an ohm, e.g. 80 gives "8.0Ω".
            chs2[4].Text1 = pd.state.rLoad1 == -1 ? "None" : pd.state.rLoad1 > 640 ? ">64.0Ω" : string.Format("{0:F1}Ω", pd.state.rLoad1 * 0.1);
            chs2[4].Text2 = pd.state.rLoad2 == -1 ? "None" : pd.state.rLoad2 > 640 ? ">64.0Ω" : string.Format("{0:F1}Ω", pd.state.rLoad2 * 0.1);
            // For the two-channel class a set bit means a fault: bit 64 for channel 1 and bit 128
            // for channel 2.
            chs2[5].Text1 = (pd.state.fault & 64) == 0 ? "None" : "Fault";
            chs2[5].Text2 = (pd.state.fault & 128) == 0 ? "None" : "Fault";
        }

        /// <summary>
        /// Same mode-row logic as the DSPD overload, but protection reads "True"/"False" and the
        /// rails carry a space before V.
        /// </summary>
        private void ParaUpdata(ProductDspp pp)
        {
            mode[0].Text = pp.state.ready == 0 ? "No" : "Yes";
            mode[1].Text = pp.StatusMute == 0 ? "False" : "True";
            mode[2].Text = pp.StatusPower == 0 ? "True" : "False";
            mode[3].Text = (pp.state.fault & 3) == 0 ? "False" : "True";
            mode[4].Text = pp.state.temperature == -32768 ? "--.-℃" : string.Format("{0:F1}℃", pp.state.temperature * 0.1);
            mode[5].Text = string.Format("{0:F2} V", pp.state.p12v / 100.0);
            mode[6].Text = string.Format("{0:F2} V", pp.state.n12v / 100.0);

            SetCellColor(dataGridViewMode.Rows[0].Cells[1], pp.state.ready == 0 ? Color.Red : Color.LimeGreen);
            SetCellColor(dataGridViewMode.Rows[1].Cells[1], pp.StatusMute == 0 ? Color.LimeGreen : Color.Red);
            SetCellColor(dataGridViewMode.Rows[2].Cells[1], pp.StatusPower == 0 ? Color.Red : Color.LimeGreen);
            SetCellColor(dataGridViewMode.Rows[3].Cells[1], (pp.state.fault & 3) == 0 ? Color.LimeGreen : Color.Red);
            SetCellColor(dataGridViewMode.Rows[4].Cells[1], pp.state.temperature > 700 ? Color.Red : pp.state.temperature > 600 ? Color.Yellow : Color.LimeGreen);

            // i walks the rows in the order InitGroupChst added them, starting after the
            // channel-number row; it relies on bit 512 having the same value it had at
            // construction, otherwise values land one block off or run past the 7-row list.
            int i = 1;
            if((pp.state.fault & 512) != 0)
            {
                // dB readings are also in tenths, e.g. -125 gives "-12.5", with no unit because
                // the row label already carries "(dB)".
                chs4[i].Text1 = string.Format("{0:F1}", pp.state.analog1 * 0.1);
                chs4[i].Text2 = string.Format("{0:F1}", pp.state.analog2 * 0.1);
                chs4[i].Text3 = string.Format("{0:F1}", pp.state.analog3 * 0.1);
                chs4[i].Text4 = string.Format("{0:F1}", pp.state.analog4 * 0.1);
                i++;

                chs4[i].Text1 = string.Format("{0:F1}", pp.state.digital1 * 0.1);
                chs4[i].Text2 = string.Format("{0:F1}", pp.state.digital2 * 0.1);
                chs4[i].Text3 = string.Format("{0:F1}", pp.state.digital3 * 0.1);
                chs4[i].Text4 = string.Format("{0:F1}", pp.state.digital4 * 0.1);
                i++;
                chs4[i].Text1 = string.Format("{0:F1}", pp.state.eqout1 * 0.1);
                chs4[i].Text2 = string.Format("{0:F1}", pp.state.eqout2 * 0.1);
                chs4[i].Text3 = string.Format("{0:F1}", pp.state.eqout3 * 0.1);
                chs4[i].Text4 = string.Format("{0:F1}", pp.state.eqout4 * 0.1);
                i++;
            }
            
            chs4[i].Text1 = string.Format("{0:F1}V", pp.state.vPeak1 * 0.1);
            chs4[i].Text2 = string.Format("{0:F1}V", pp.state.vPeak2 * 0.1);
            chs4[i].Text3 = string.Format("{0:F1}V", pp.state.vPeak3 * 0.1);
            chs4[i].Text4 = string.Format("{0:F1}V", pp.state.vPeak4 * 0.1);
            i++;
            chs4[i].Text1 = string.Format("{0:F1}A", pp.state.iPeak1 * 0.1);
            chs4[i].Text2 = string.Format("{0:F1}A", pp.state.iPeak2 * 0.1);
            chs4[i].Text3 = string.Format("{0:F1}A", pp.state.iPeak3 * 0.1);
            chs4[i].Text4 = string.Format("{0:F1}A", pp.state.iPeak4 * 0.1);
            i++;

            chs4[i].Text1 = string.Format("{0:F1}V", pp.state.vRms1 * 0.1);
            chs4[i].Text2 = string.Format("{0:F1}V", pp.state.vRms2 * 0.1);
            chs4[i].Text3 = string.Format("{0:F1}V", pp.state.vRms3 * 0.1);
            chs4[i].Text4 = string.Format("{0:F1}V", pp.state.vRms4 * 0.1);
            i++;
            chs4[i].Text1 = string.Format("{0:F1}A", pp.state.iRms1 * 0.1);
            chs4[i].Text2 = string.Format("{0:F1}A", pp.state.iRms2 * 0.1);
            chs4[i].Text3 = string.Format("{0:F1}A", pp.state.iRms3 * 0.1);
            chs4[i].Text4 = string.Format("{0:F1}A", pp.state.iRms4 * 0.1);
            i++;

            // Same load rule as the two-channel case: -1 → "None", over 640 → ">64.0Ω", else
            // tenths of an ohm.
            chs4[i].Text1 = pp.state.rLoad1 == -1 ? "None" : pp.state.rLoad1 > 640 ? ">64.0Ω" : string.Format("{0:F1}Ω", pp.state.rLoad1 * 0.1);
            chs4[i].Text2 = pp.state.rLoad2 == -1 ? "None" : pp.state.rLoad2 > 640 ? ">64.0Ω" : string.Format("{0:F1}Ω", pp.state.rLoad2 * 0.1);
            chs4[i].Text3 = pp.state.rLoad3 == -1 ? "None" : pp.state.rLoad3 > 640 ? ">64.0Ω" : string.Format("{0:F1}Ω", pp.state.rLoad3 * 0.1);
            chs4[i].Text4 = pp.state.rLoad4 == -1 ? "None" : pp.state.rLoad4 > 640 ? ">64.0Ω" : string.Format("{0:F1}Ω", pp.state.rLoad4 * 0.1);
            i++;

            // For the four-channel classes bits 16, 32, 64 and 128 map to channels 1–4, and a
            // clear bit is shown as "Fault", the opposite polarity of the two-channel path.
            chs4[i].Text1 = (pp.state.fault & 16) == 0 ? "Fault" : "None";
            chs4[i].Text2 = (pp.state.fault & 32) == 0 ? "Fault" : "None";
            chs4[i].Text3 = (pp.state.fault & 64) == 0 ? "Fault" : "None";
            chs4[i].Text4 = (pp.state.fault & 128) == 0 ? "Fault" : "None";
            i++;
        }

        /// <summary>
        /// DSPT always has the three dB rows, so no bit-512 test is made and i walks a fixed 10-row
        /// layout.
        /// </summary>
        private void ParaUpdata(ProductDspt pt)
        {
            mode[0].Text = pt.state.ready == 0 ? "No" : "Yes";
            mode[1].Text = pt.StatusMute == 0 ? "False" : "True";
            mode[2].Text = pt.StatusPower == 0 ? "True" : "False";
            mode[3].Text = (pt.state.fault & 3) == 0 ? "False" : "True";
            mode[4].Text = pt.state.temperature == -32768 ? "--.-℃" : string.Format("{0:F1}℃", pt.state.temperature * 0.1);
            mode[5].Text = string.Format("{0:F2} V", pt.state.p12v / 100.0);
            mode[6].Text = string.Format("{0:F2} V", pt.state.n12v / 100.0);

            SetCellColor(dataGridViewMode.Rows[0].Cells[1], pt.state.ready == 0 ? Color.Red : Color.LimeGreen);
            SetCellColor(dataGridViewMode.Rows[1].Cells[1], pt.StatusMute == 0 ? Color.LimeGreen : Color.Red);
            SetCellColor(dataGridViewMode.Rows[2].Cells[1], pt.StatusPower == 0 ? Color.Red : Color.LimeGreen);
            SetCellColor(dataGridViewMode.Rows[3].Cells[1], (pt.state.fault & 3) == 0 ? Color.LimeGreen : Color.Red);
            SetCellColor(dataGridViewMode.Rows[4].Cells[1], pt.state.temperature > 700 ? Color.Red : pt.state.temperature > 600 ? Color.Yellow : Color.LimeGreen);

            int i = 1;

            // Only channels 1 and 2 are written for the analog and digital rows; Text3 and Text4
            // of those two rows keep the empty text they were created with.
            chs4[i].Text1 = string.Format("{0:F1}", pt.state.analog1 * 0.1);
            chs4[i].Text2 = string.Format("{0:F1}", pt.state.analog2 * 0.1);
            i++;

            chs4[i].Text1 = string.Format("{0:F1}", pt.state.digital1 * 0.1);
            chs4[i].Text2 = string.Format("{0:F1}", pt.state.digital2 * 0.1);
            i++;
            chs4[i].Text1 = string.Format("{0:F1}", pt.state.eqout1 * 0.1);
            chs4[i].Text2 = string.Format("{0:F1}", pt.state.eqout2 * 0.1);
            chs4[i].Text3 = string.Format("{0:F1}", pt.state.eqout3 * 0.1);
            chs4[i].Text4 = string.Format("{0:F1}", pt.state.eqout4 * 0.1);
            i++;

            chs4[i].Text1 = string.Format("{0:F1}V", pt.state.vPeak1 * 0.1);
            chs4[i].Text2 = string.Format("{0:F1}V", pt.state.vPeak2 * 0.1);
            chs4[i].Text3 = string.Format("{0:F1}V", pt.state.vPeak3 * 0.1);
            chs4[i].Text4 = string.Format("{0:F1}V", pt.state.vPeak4 * 0.1);
            i++;
            chs4[i].Text1 = string.Format("{0:F1}A", pt.state.iPeak1 * 0.1);
            chs4[i].Text2 = string.Format("{0:F1}A", pt.state.iPeak2 * 0.1);
            chs4[i].Text3 = string.Format("{0:F1}A", pt.state.iPeak3 * 0.1);
            chs4[i].Text4 = string.Format("{0:F1}A", pt.state.iPeak4 * 0.1);
            i++;

            chs4[i].Text1 = string.Format("{0:F1}V", pt.state.vRms1 * 0.1);
            chs4[i].Text2 = string.Format("{0:F1}V", pt.state.vRms2 * 0.1);
            chs4[i].Text3 = string.Format("{0:F1}V", pt.state.vRms3 * 0.1);
            chs4[i].Text4 = string.Format("{0:F1}V", pt.state.vRms4 * 0.1);
            i++;
            chs4[i].Text1 = string.Format("{0:F1}A", pt.state.iRms1 * 0.1);
            chs4[i].Text2 = string.Format("{0:F1}A", pt.state.iRms2 * 0.1);
            chs4[i].Text3 = string.Format("{0:F1}A", pt.state.iRms3 * 0.1);
            chs4[i].Text4 = string.Format("{0:F1}A", pt.state.iRms4 * 0.1);
            i++;

            chs4[i].Text1 = pt.state.rLoad1 == -1 ? "None" : pt.state.rLoad1 > 640 ? ">64.0Ω" : string.Format("{0:F1}Ω", pt.state.rLoad1 * 0.1);
            chs4[i].Text2 = pt.state.rLoad2 == -1 ? "None" : pt.state.rLoad2 > 640 ? ">64.0Ω" : string.Format("{0:F1}Ω", pt.state.rLoad2 * 0.1);
            chs4[i].Text3 = pt.state.rLoad3 == -1 ? "None" : pt.state.rLoad3 > 640 ? ">64.0Ω" : string.Format("{0:F1}Ω", pt.state.rLoad3 * 0.1);
            chs4[i].Text4 = pt.state.rLoad4 == -1 ? "None" : pt.state.rLoad4 > 640 ? ">64.0Ω" : string.Format("{0:F1}Ω", pt.state.rLoad4 * 0.1);
            i++;

            chs4[i].Text1 = (pt.state.fault & 16) == 0 ? "Fault" : "None";
            chs4[i].Text2 = (pt.state.fault & 32) == 0 ? "Fault" : "None";
            chs4[i].Text3 = (pt.state.fault & 64) == 0 ? "Fault" : "None";
            chs4[i].Text4 = (pt.state.fault & 128) == 0 ? "Fault" : "None";
        }

        /// <summary>
        /// Same sequence as the DSPP overload, including the bit-512 test that must agree with the
        /// layout built at construction.
        /// </summary>
        private void ParaUpdata(ProductDspx px)
        {
            mode[0].Text = px.state.ready == 0 ? "No" : "Yes";
            mode[1].Text = px.StatusMute == 0 ? "False" : "True";
            mode[2].Text = px.StatusPower == 0 ? "True" : "False";
            mode[3].Text = (px.state.fault & 3) == 0 ? "False" : "True";
            mode[4].Text = px.state.temperature == -32768 ? "--.-℃" : string.Format("{0:F1}℃", px.state.temperature * 0.1);
            mode[5].Text = string.Format("{0:F2} V", px.state.p12v / 100.0);
            mode[6].Text = string.Format("{0:F2} V", px.state.n12v / 100.0);

            SetCellColor(dataGridViewMode.Rows[0].Cells[1], px.state.ready == 0 ? Color.Red : Color.LimeGreen);
            SetCellColor(dataGridViewMode.Rows[1].Cells[1], px.StatusMute == 0 ? Color.LimeGreen : Color.Red);
            SetCellColor(dataGridViewMode.Rows[2].Cells[1], px.StatusPower == 0 ? Color.Red : Color.LimeGreen);
            SetCellColor(dataGridViewMode.Rows[3].Cells[1], (px.state.fault & 3) == 0 ? Color.LimeGreen : Color.Red);
            SetCellColor(dataGridViewMode.Rows[4].Cells[1], px.state.temperature > 700 ? Color.Red : px.state.temperature > 600 ? Color.Yellow : Color.LimeGreen);

            int i = 1;
            if ((px.state.fault & 512) != 0)
            {
                chs4[i].Text1 = string.Format("{0:F1}", px.state.analog1 * 0.1);
                chs4[i].Text2 = string.Format("{0:F1}", px.state.analog2 * 0.1);
                chs4[i].Text3 = string.Format("{0:F1}", px.state.analog3 * 0.1);
                chs4[i].Text4 = string.Format("{0:F1}", px.state.analog4 * 0.1);
                i++;

                chs4[i].Text1 = string.Format("{0:F1}", px.state.digital1 * 0.1);
                chs4[i].Text2 = string.Format("{0:F1}", px.state.digital2 * 0.1);
                chs4[i].Text3 = string.Format("{0:F1}", px.state.digital3 * 0.1);
                chs4[i].Text4 = string.Format("{0:F1}", px.state.digital4 * 0.1);
                i++;
                chs4[i].Text1 = string.Format("{0:F1}", px.state.eqout1 * 0.1);
                chs4[i].Text2 = string.Format("{0:F1}", px.state.eqout2 * 0.1);
                chs4[i].Text3 = string.Format("{0:F1}", px.state.eqout3 * 0.1);
                chs4[i].Text4 = string.Format("{0:F1}", px.state.eqout4 * 0.1);
                i++;
            }

            chs4[i].Text1 = string.Format("{0:F1}V", px.state.vPeak1 * 0.1);
            chs4[i].Text2 = string.Format("{0:F1}V", px.state.vPeak2 * 0.1);
            chs4[i].Text3 = string.Format("{0:F1}V", px.state.vPeak3 * 0.1);
            chs4[i].Text4 = string.Format("{0:F1}V", px.state.vPeak4 * 0.1);
            i++;
            chs4[i].Text1 = string.Format("{0:F1}A", px.state.iPeak1 * 0.1);
            chs4[i].Text2 = string.Format("{0:F1}A", px.state.iPeak2 * 0.1);
            chs4[i].Text3 = string.Format("{0:F1}A", px.state.iPeak3 * 0.1);
            chs4[i].Text4 = string.Format("{0:F1}A", px.state.iPeak4 * 0.1);
            i++;

            chs4[i].Text1 = string.Format("{0:F1}V", px.state.vRms1 * 0.1);
            chs4[i].Text2 = string.Format("{0:F1}V", px.state.vRms2 * 0.1);
            chs4[i].Text3 = string.Format("{0:F1}V", px.state.vRms3 * 0.1);
            chs4[i].Text4 = string.Format("{0:F1}V", px.state.vRms4 * 0.1);
            i++;
            chs4[i].Text1 = string.Format("{0:F1}A", px.state.iRms1 * 0.1);
            chs4[i].Text2 = string.Format("{0:F1}A", px.state.iRms2 * 0.1);
            chs4[i].Text3 = string.Format("{0:F1}A", px.state.iRms3 * 0.1);
            chs4[i].Text4 = string.Format("{0:F1}A", px.state.iRms4 * 0.1);
            i++;

            chs4[i].Text1 = px.state.rLoad1 == -1 ? "None" : px.state.rLoad1 > 640 ? ">64.0Ω" : string.Format("{0:F1}Ω", px.state.rLoad1 * 0.1);
            chs4[i].Text2 = px.state.rLoad2 == -1 ? "None" : px.state.rLoad2 > 640 ? ">64.0Ω" : string.Format("{0:F1}Ω", px.state.rLoad2 * 0.1);
            chs4[i].Text3 = px.state.rLoad3 == -1 ? "None" : px.state.rLoad3 > 640 ? ">64.0Ω" : string.Format("{0:F1}Ω", px.state.rLoad3 * 0.1);
            chs4[i].Text4 = px.state.rLoad4 == -1 ? "None" : px.state.rLoad4 > 640 ? ">64.0Ω" : string.Format("{0:F1}Ω", px.state.rLoad4 * 0.1);
            i++;

            chs4[i].Text1 = (px.state.fault & 16) == 0 ? "Fault" : "None";
            chs4[i].Text2 = (px.state.fault & 32) == 0 ? "Fault" : "None";
            chs4[i].Text3 = (px.state.fault & 64) == 0 ? "Fault" : "None";
            chs4[i].Text4 = (px.state.fault & 128) == 0 ? "Fault" : "None";
            i++;
        }

        /// <summary>
        /// Sets both foreground colors on the cell's own style, which takes precedence over the
        /// grid defaults, so a selected cell keeps its status color instead of switching to the
        /// selection color.
        /// </summary>
        private void SetCellColor(DataGridViewCell cell, Color color)
        {
            cell.Style.ForeColor = color;
            cell.Style.SelectionForeColor = color;
        }

        /// <summary>
        /// Reapplies resource texts to the buttons and every row label after a language switch;
        /// values are untouched and are redrawn by the Refresh calls.
        /// </summary>
        private void ChangeLanguage()
        {
            btnSleep.Text = Resource.Sleep;
            btnStandby.Text = Resource.Standby;

            info[0].Head = string.Format("{0}:", Resource.DeviceName);
            info[1].Head = string.Format("{0}:", Resource.Model);
            info[2].Head = string.Format("{0}:", Resource.Serial);
            info[3].Head = string.Format("{0}:", Resource.LinkID);
            info[4].Head = string.Format("{0}:", Resource.ProtocolID);
            info[5].Head = string.Format("{0}:", Resource.LinkState);
            dataGridViewInfo.Refresh();

            mode[0].Head = string.Format("{0}:", Resource.Ready);
            mode[1].Head = string.Format("{0}:", Resource.Standby);
            mode[2].Head = string.Format("{0}:", Resource.Sleep);
            mode[3].Head = string.Format("{0}{1}:", Resource.Protection, Resource.Aux);
            mode[4].Head = string.Format("{0}:", Resource.Temperature);
            mode[5].Head = string.Format("+{0}:", Resource.Aux);
            mode[6].Head = string.Format("-{0}:", Resource.Aux);
            mode[7].Head = string.Format("{0}:", Resource.HardVer);
            dataGridViewMode.Refresh();

            // Only the list that InitGroupChst filled has rows, so each block is guarded by its
            // Count.
            if (chs2.Count > 0)
            {
                chs2[0].Head = string.Format("{0}:", Resource.Channel);
                chs2[1].Head = string.Format("{0}:", Resource.PeakVoltage);
                chs2[2].Head = string.Format("{0}:", Resource.PeakCurrent);
                chs2[3].Head = string.Format("{0}:", Resource.RmsCurrent);
                chs2[4].Head = string.Format("{0}:", Resource.Impedance);
                chs2[5].Head = string.Format("{0}:", Resource.Protection);
            }

            if (chs4.Count > 0)
            {
                chs4[0].Head = string.Format("{0}:", Resource.Channel);
                int i = 1;
                // Count > 7 identifies the 10-row layout that includes the dB rows; with 7 rows
                // the labels start at PeakVoltage directly after the channel row.
                if (chs4.Count > 7)
                {
                    chs4[i++].Head = string.Format("{0}(dB):", Resource.Analog);
                    chs4[i++].Head = string.Format("{0}(dB):", Resource.Digital);
                    chs4[i++].Head = string.Format("{0}(dB):", Resource.PEQOut);
                }
                chs4[i++].Head = string.Format("{0}:", Resource.PeakVoltage);
                chs4[i++].Head = string.Format("{0}:", Resource.PeakCurrent);
                chs4[i++].Head = string.Format("{0}:", Resource.RmsVoltage);
                chs4[i++].Head = string.Format("{0}:", Resource.RmsCurrent);
                chs4[i++].Head = string.Format("{0}:", Resource.Impedance);
                chs4[i++].Head = string.Format("{0}:", Resource.Protection);
            }
            dataGridViewChst.Refresh();
        }

        /// <summary>
        /// Handles messages addressed to this page and always returns 0; any command not listed is
        /// ignored.
        /// </summary>
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            switch (cmd)
            {
                case MSG_TYPE.Language:
                    ChangeLanguage();
                    break;
                // remotePower and remoteMute are set elsewhere before these messages arrive, so
                // the buttons are only re-synced here, with the same mapping as in InitGroupInfo.
                case MSG_TYPE.REMOTE_Sleep:
                    btnSleep.Checked = product.remotePower == 0 ? true : false;
                    break;
                case MSG_TYPE.REMOTE_Standby:
                    btnStandby.Checked = product.remoteMute == 0 ? false : true;
                    break;
                // Refreshes just the name and model rows after the device reports a new identity.
                case MSG_TYPE.M_PRODUCT_IDENT:
                    info[0].Text = product.Alias;
                    info[1].Text = product.NameDspAmp;
                    dataGridViewInfo.Refresh();
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Toggles sleep locally, then calls UpdataSleep, which requires product to implement
        /// ProductInterface or the cast throws.
        /// </summary>
        private void buttonSleep_Click(object sender, EventArgs e)
        {
            ButtonCheck button = (ButtonCheck)sender;
            // XOR then mask keeps only bit 0 flipped: 0 becomes 1, 1 becomes 0, and any other
            // value such as 2 becomes 1.
            product.remotePower = (byte)((product.remotePower ^ 1) & 1);
            // The button state is set from the new flag rather than toggled, so it always matches
            // remotePower, pressed when it is 0.
            button.Checked = product.remotePower == 0 ? true : false;
            ((ProductInterface)product).UpdataSleep();
        }

        /// <summary>
        /// Same pattern as sleep: flip bit 0 of remoteMute, show pressed when it is non-zero, then
        /// call UpdataStandby through the ProductInterface cast.
        /// </summary>
        private void buttonStandby_Click(object sender, EventArgs e)
        {
            ButtonCheck button = (ButtonCheck)sender;
            product.remoteMute = (byte)((product.remoteMute ^ 1) & 1);
            button.Checked = product.remoteMute == 0 ? false : true;
            ((ProductInterface)product).UpdataStandby();
        }

        /// <summary>
        /// Wired only to dataGridViewInfo, so it always reads the clicked cell from that grid and
        /// writes its row, column and shown value to the console.
        /// </summary>
        private void dataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            int row = e.RowIndex;
            int col = e.ColumnIndex;
            string value = dataGridViewInfo.Rows[row].Cells[col].EditedFormattedValue.ToString();
            Console.WriteLine(string.Format("行{0}列{1}：{2} 单击了一下", row, col, value));
        }
    }
}
