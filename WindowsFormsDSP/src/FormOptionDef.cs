/*
 * Shows a device table with a few option controls, and turns clicks and keystrokes into calls on
 * the shared device list and messages through MessageEvent. The constructor restores saved
 * settings into the controls with their handlers detached. It then calls ChangeLanguage, which
 * relabels everything and calls FreshGrid to fill the table. Clicks in the Start and Stop columns
 * start or stop devices found by address, and CellPainting draws those two columns as rounded
 * buttons. Language, debug, factory-mode and close events leave the form as messages.
 * MessageProcess is the way back in, and it relabels the form when a Language message arrives.
 */
using SyveTro;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WindowsFormsDSP.Communication;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Options dialog. It lists devices with per-row and all-device start/stop, and pushes setting
    /// changes out through MessageEvent.
    /// </summary>
    public class FormOptionDef : Form
    {
        /// <summary>
        /// All outgoing notifications go through this. With no subscriber they are dropped.
        /// </summary>
        public UserBaseMsgEvent MessageEvent;
        /// <summary>
        /// Keystroke buffer for the factory code; null until the first key.
        /// </summary>
        private string cmd;

        /// <summary>
        /// Container that owns the ToolTip, so the ToolTip is disposed along with the form.
        /// </summary>
        private IContainer components;
        private DataGridView dataGridView1;
        private Button btnFresh;
        private Button btn_YES;
        private Button btnMsg;
        private ComboBox comboBoxLanguage;
        /// <summary>
        /// Blank label used as a focus target when the language changes.
        /// </summary>
        private Label label;
        /// <summary>
        /// Grid columns; ChangeLanguage resets their HeaderText from Resource.
        /// </summary>
        private DataGridViewTextBoxColumn DevName;
        private DataGridViewTextBoxColumn Addres;
        private DataGridViewTextBoxColumn Status;
        private DataGridViewTextBoxColumn Start;
        private DataGridViewTextBoxColumn Stop;
        /// <summary>
        /// Toggle whose Checked state is flipped by BtnDebug_Click and mirrors PublicVar.Debug.
        /// </summary>
        private ButtonCheck btnDebug;
        private CheckBox checkBoxPreset;
        private ToolTip toolTip;

        /// <summary>
        /// Glyphs written into the Start and Stop cells of every row; CellPainting draws them
        /// centred inside a rounded outline.
        /// </summary>
        private string StarString = "▶", StopString = "█";
        public FormOptionDef()
        {
            InitializeComponent();

            // Detach the handler while restoring the saved choice. Otherwise this assignment would
            // write PublicVar.Language back and broadcast a Language message before the form is
            // shown.
            comboBoxLanguage.SelectedIndexChanged -= CbLanguage_SelectedIndexChanged;
            // Combo items are indexed straight into LanguageArry by the handler, so their order
            // must match that array's order.
            comboBoxLanguage.SelectedIndex = PublicVar.Language == PublicVar.LanguageArry[0] ? 0 : 1;
            comboBoxLanguage.SelectedIndexChanged += CbLanguage_SelectedIndexChanged;

            // Same detach, assign and reattach pattern as the combo, so restoring the saved value
            // does not run CheckBoxPreset_CheckedChanged.
            checkBoxPreset.CheckedChanged -= CheckBoxPreset_CheckedChanged;
            checkBoxPreset.Checked = PublicVar.LoadPreset;
            checkBoxPreset.CheckedChanged += CheckBoxPreset_CheckedChanged;

            // Loads the device list up front when none is cached; FreshGrid, reached through
            // ChangeLanguage, makes the same check.
            if (PublicVar.devices.list == null || PublicVar.devices.list.Count == 0)
            {
                PublicVar.devices.Refresh();
            }

            // Sets only the visual state; the MCUEN message is sent only from the click handler,
            // so none goes out here.
            btnDebug.Checked = PublicVar.Debug;
            // Runs last because it also fills the grid, which needs the device list loaded above.
            ChangeLanguage();

            // Lets the form's KeyPress see keys typed while a child control has focus, which the
            // factory code entry needs.
            this.KeyPreview = true;
        }


        /// <summary>
        /// Rebuilds the grid with the aggregate row first. The device list is refreshed only when
        /// it is null or empty.
        /// </summary>
        private void FreshGrid()
        {
            // Clearing first stops repeated calls, on each language change and each refresh, from
            // duplicating rows; it also discards any status the click handler wrote.
            dataGridView1.Rows.Clear();

            // The aggregate row is added before any device row, so it sits at index 0 and starts
            // as Enabled whatever the devices' real state.
            int index = dataGridView1.Rows.Add();

            dataGridView1.Rows[index].Cells[0].Value = "All Devices";
            dataGridView1.Rows[index].Cells[1].Value = "";
            dataGridView1.Rows[index].Cells[2].Value = Resource.Enabled;
            dataGridView1.Rows[index].Cells[3].Value = StarString;
            dataGridView1.Rows[index].Cells[4].Value = StopString;

            if (PublicVar.devices.list == null || PublicVar.devices.list.Count == 0)
            {
                PublicVar.devices.Refresh();
            }

            // Each device row gets its Address in column 1, which the click handler later passes
            // to devices.Find to get back to the device object.
            foreach (HelperBase m in PublicVar.devices.list)
            {
                index = dataGridView1.Rows.Add();

                dataGridView1.Rows[index].Cells[0].Value = m.Description;
                dataGridView1.Rows[index].Cells[1].Value = m.Address;
                dataGridView1.Rows[index].Cells[2].Value = m.IsOpened() ? Resource.Enabled : Resource.Stopped;

                dataGridView1.Rows[index].Cells[3].Value = StarString;

                dataGridView1.Rows[index].Cells[4].Value = StopString;

                // Row colour mirrors the open state: green when open and light gray when stopped.
                // The click handler applies the same rule after it acts.
                dataGridView1.Rows[index].DefaultCellStyle.ForeColor = m.IsOpened() ? Color.LawnGreen : Color.LightGray;
            }
        }

        private void BtnFresh_Click(object sender, EventArgs e)
        {
            // This refresh is unconditional, so the list is reloaded even when it already holds
            // devices; FreshGrid then sees a filled list and skips its own refresh.
            PublicVar.devices.Refresh();
            FreshGrid();
        }

        private void BtnDebug_Click(object sender, EventArgs e)
        {
            ButtonCheck b = (ButtonCheck)sender;
            // ButtonCheck does not toggle itself here, so the handler flips it before publishing
            // the new state.
            b.Checked = !b.Checked;
            PublicVar.Debug = b.Checked;
            OneValueMessage<bool> msg = new OneValueMessage<bool>(b.Checked);
            // The message carries the new Debug value, tagged with source Option.
            MessageEvent?.Invoke(new P2P(MsgSource.Option), MSG_TYPE.MCUEN, msg);
        }

        private void BtnYES_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosed, which sends the OptionOpen false message.
            Close();
        }

        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unlike the other messages sent from this form, this one passes a null P2P.
            OneValueMessage<bool> msg = new OneValueMessage<bool>(false);
            // Tells the owner the dialog is no longer open.
            MessageEvent?.Invoke(null, MSG_TYPE.OptionOpen, msg);
        }

        private void BtnMsg_Click(object sender, EventArgs e)
        {
            // btnMsg is created with Visible false, so this handler runs only once the button is
            // shown.
            string str = "点击了按扭";

            P2P p = new P2P(MsgSource.Null);
            OneValueMessage<string> msg = new OneValueMessage<string>(str);
            MessageEvent?.Invoke(p, MSG_TYPE.M_DEBUG_STRING, msg);
        }

        private void CheckBoxPreset_CheckedChanged(object sender, EventArgs e)
        {
            // Writes straight through to the shared setting without sending a message, so other
            // code sees the change only by reading PublicVar.LoadPreset.
            PublicVar.LoadPreset = ((CheckBox)sender).Checked;
        }

        private void FormOptionDef_Load(object sender, EventArgs e)
        {
            this.Icon = PublicVar.Icon_Big;
        }

        #region 语言切换
        private void CbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Moves focus off the combo so further arrow keys do not change the language again.
            label.Focus();
            Console.WriteLine(comboBoxLanguage.Text);
            // SelectedIndex is 0 or 1 from the two combo items, and both PublicVar and FilterName
            // take the same entry.
            PublicVar.Language = PublicVar.LanguageArry[comboBoxLanguage.SelectedIndex];
            FilterName.Language = PublicVar.LanguageArry[comboBoxLanguage.SelectedIndex];

            P2P p = new P2P(MsgSource.Null);
            OneValueMessage<string> msg = new OneValueMessage<string>(null);
            // This handler does not relabel the form; MessageProcess does when a Language message
            // arrives.
            MessageEvent?.Invoke(p, MSG_TYPE.Language, msg);
        }

        private void ChangeLanguage()
        {
            // Re-reads every caption from Resource and then rebuilds the grid. As a result, any
            // row status set by clicks is replaced with the devices' current state, and row 0 goes
            // back to Enabled.
            this.Text = Resource.Option;
            DevName.HeaderText = Resource.DeviceName;
            Addres.HeaderText = Resource.Addr;
            Status.HeaderText = Resource.Status;
            Start.HeaderText = Resource.Start;
            Stop.HeaderText = Resource.Stop;
            btnDebug.Text = Resource.Debug;
            btnFresh.Text = Resource.Fresh;
            btn_YES.Text = Resource.OK;
            checkBoxPreset.Text = Resource.PresetReload;

            FreshGrid();
        }
        #endregion


        /// <summary>
        /// The p and msg arguments are not read.
        /// </summary>
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            // Only Language is handled; the result is always 0.
            if (cmd == MSG_TYPE.Language)
            {
                this.ChangeLanguage();
            }
            return 0;
        }

        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            // Only the Start (3) and Stop (4) columns act; the header row (-1) is ignored.
            if (e.ColumnIndex < 3 || e.ColumnIndex > 4)
            {
                return;
            }

            // Exactly one of these ends up true, because the column is already limited to 3 or 4.
            bool start = false;
            bool stop = false;

            if (e.ColumnIndex == 3)
            {
                start = true;
            }
            if (e.ColumnIndex == 4)
            {
                stop = true;
            }

            // Row 0 is the "All Devices" row; device rows start at index 1. That row's status
            // follows the button pressed, not the devices' results.
            if (e.RowIndex == 0)
            {

                dataGridView1.Rows[0].Cells[2].Value = start == true ? Resource.Enabled : Resource.Stopped;

                // Walks the grid rows rather than devices.list, so a device is acted on only if
                // FreshGrid put a row for it.
                for (int i = 1; i < dataGridView1.RowCount; i++)
                {
                    // Devices are found again by the address text in column 1, so that cell is the
                    // key for every device row.
                    HelperBase t = PublicVar.devices.Find(dataGridView1.Rows[i].Cells[1].Value.ToString());
                    if (t != null)
                    {
                        // Starts only closed devices and stops only open ones, so pressing the
                        // same button twice does not call Start or Stop again on a device already
                        // in that state.
                        if (start && !t.IsOpened())
                        {
                            t.Start();
                        }
                        if (stop && t.IsOpened())
                        {
                            t.Stop();
                        }

                        // Status and colour are read back from IsOpened after the call, so a Start
                        // that did not take shows as Stopped.
                        dataGridView1.Rows[i].Cells[2].Value = t.IsOpened() ? Resource.Enabled : Resource.Stopped;
                        dataGridView1.Rows[i].DefaultCellStyle.ForeColor = t.IsOpened() ? Color.LawnGreen : Color.LightGray;

                        // Any device left closed publishes SOCKET_STOP with its address. This
                        // includes one that was already stopped or whose Start did not take.
                        if (!t.IsOpened())
                        {
                            P2P p = new P2P(MsgSource.Option);
                            OneValueMessage<string> msg = new OneValueMessage<string>(t.Address);
                            MessageEvent?.Invoke(p, MSG_TYPE.SOCKET_STOP, msg);
                        }
                    }
                }


            }
            else
            {

                // Single-device path: the same start and stop rule as the loop above, applied to
                // the clicked row only.
                int row = e.RowIndex;

                DataGridViewRow r = dataGridView1.Rows[row];

                HelperBase t = PublicVar.devices.Find(r.Cells[1].Value.ToString());

                if (t != null)
                {
                    if (start && !t.IsOpened())
                    {
                        t.Start();
                    }
                    if (stop && t.IsOpened())
                    {
                        t.Stop();
                    }

                    r.Cells[2].Value = t.IsOpened() ? Resource.Enabled : Resource.Stopped;

                    r.DefaultCellStyle.ForeColor = t.IsOpened() ? Color.LawnGreen : Color.LightGray;

                    if (!t.IsOpened())
                    {
                        P2P p = new P2P(MsgSource.Option);
                        OneValueMessage<string> msg = new OneValueMessage<string>(t.Address);
                        MessageEvent?.Invoke(p, MSG_TYPE.SOCKET_STOP, msg);
                    }
                }
                else
                {
                    // The address no longer matches a device, so the row is marked unknown in
                    // white.
                    dataGridView1.Rows[row].Cells[2].Value = "未知";
                    r.DefaultCellStyle.ForeColor = Color.White;
                }
            }
        }

        private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            DataGridView dgvSender = (DataGridView)sender;

            int columnIndex = e.ColumnIndex;
            int rowIndex = e.RowIndex;

            // Header cells (row -1) and columns other than Start and Stop keep the grid's default
            // painting.
            if (rowIndex < 0)
            {
                return;
            }
            if (columnIndex < 3 || columnIndex > 4)
            {
                return;
            }

            // The row's style supplies both fill and text colour, so the green or gray set by
            // FreshGrid and the click handler shows here too.
            DataGridViewCellStyle d = dgvSender.Rows[rowIndex].DefaultCellStyle;

            // Shrunk by 1 so the right and bottom edges fall inside the cell.
            Rectangle rect = new Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width - 1, e.CellBounds.Height - 1);

            Pen blackLine = new Pen(dgvSender.GridColor, 1);    //  实线

            Brush backColorBrush = new SolidBrush(d.BackColor);

            // The background is filled first so the outline and text draw over it; the selection
            // colours are never used for these cells.
            e.Graphics.FillRectangle(backColorBrush, rect);

            SolidBrush b = new SolidBrush(dgvSender.GridColor);

            GraphicsPath g = DrawRoundRect(rect, 10);
            e.Graphics.DrawPath(blackLine, g);

            // e.Handled suppresses default painting, including cell borders, so the bottom and
            // right grid lines are drawn here.
            e.Graphics.DrawLine(blackLine, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
            e.Graphics.DrawLine(blackLine, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);


            if (e.Value != null)
            {
                b.Color = d.ForeColor;
                // Measured with the same font used to draw, so the centring matches the drawn
                // text.
                SizeF s = e.Graphics.MeasureString(e.Value.ToString(), d.Font);

                // Centers the text. For example, a 59-wide rect with 12-wide text draws at X +
                // 23.5.
                PointF p = new PointF(rect.X + (rect.Width - s.Width) * 0.5f, rect.Y + (rect.Height - s.Height) * 0.5f);
                e.Graphics.DrawString(e.Value.ToString(), d.Font, b, p);
            }
            b.Dispose();
            blackLine.Dispose();

            // Set last so the grid skips its own painting of these cells; without it, the default
            // text and borders would be drawn over this.
            e.Handled = true;
        }

        /// <summary>
        /// Each AddArc box is radius by radius, so the visible corner radius is radius/2. The right
        /// and bottom insets are 2, not 1, so the arc stays inside rect. For example, with X=0,
        /// width 59 and radius 10, the right arcs span 47..57.
        /// </summary>
        public static GraphicsPath DrawRoundRect(Rectangle rect, int radius)
        {
            // Each AddArc joins the new arc to the end of the previous one with a straight edge,
            // clockwise from top-left. CloseAllFigures then adds the left edge back to the start.
            GraphicsPath path = new GraphicsPath();
            int l = rect.Left + 1;
            int t = rect.Top + 1;
            // For example, a cell rect at Y=0 with height 29 gives t1 = 29 - 10 - 2 = 17, so the
            // bottom arcs span 17..27, inside 0..28.
            int l1 = rect.Right - radius - 2;
            int t1 = rect.Bottom - radius - 2;
            path.AddArc(l, t, radius, radius, 180, 90);//左上角 
            path.AddArc(l1, t, radius, radius, 270, 90);//右上角 
            path.AddArc(l1, t1, radius, radius, 0, 90);//右下角 
            path.AddArc(l, t1, radius, radius, 90, 90);//左下角 
            path.CloseAllFigures();
            return path;
        }

        private void FormOptionDef_KeyPress(object sender, KeyPressEventArgs e)
        {
            Console.WriteLine(e.KeyChar);
            // cmd starts null, and concatenating onto null yields just the character, so the first
            // key needs no special case.
            cmd += e.KeyChar;
            // The buffer must equal the code followed by a carriage return. The check runs before
            // the reset below, so the Enter that completes the code still counts.
            if(string.Equals(cmd, 270156 + "\r"))
            {
                P2P p = new P2P(MsgSource.Option);
                OneValueMessage<bool> msg = new OneValueMessage<bool>(true);
                MessageEvent?.Invoke(p, MSG_TYPE.FactoryMode, msg);
            }

            // Enter (CR or LF) always clears the buffer, so a mistyped attempt is discarded only
            // once Enter is pressed.
            if ( e.KeyChar == 13 || e.KeyChar == 10)
            {
                // Null rather than empty restores the same starting state as a new form.
                cmd = null;
            }
        }

        /// <summary>
        /// Disposing components releases the ToolTip; the controls are released by base.Dispose
        /// through the form's Controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column order DevName, Addres, Status, Start, Stop fixes indices 0–4 that the click and
        /// paint handlers rely on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            this.dataGridView1 = new DataGridView();
            this.DevName = new DataGridViewTextBoxColumn();
            this.Addres = new DataGridViewTextBoxColumn();
            this.Status = new DataGridViewTextBoxColumn();
            this.Start = new DataGridViewTextBoxColumn();
            this.Stop = new DataGridViewTextBoxColumn();
            this.btnFresh = new Button();
            this.btn_YES = new Button();
            this.btnMsg = new Button();
            this.comboBoxLanguage = new ComboBox();
            this.label = new Label();
            this.checkBoxPreset = new CheckBox();
            this.btnDebug = new ButtonCheck();
            this.toolTip = new ToolTip(this.components);
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridView1.BackgroundColor = Color.FromArgb(28, 27, 23);
            this.dataGridView1.BorderStyle = BorderStyle.None;
            this.dataGridView1.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(28, 27, 23);
            dataGridViewCellStyle1.Font = new Font("微软雅黑", 10F);
            dataGridViewCellStyle1.ForeColor = Color.LightGray;
            dataGridViewCellStyle1.SelectionBackColor = Color.FromArgb(28, 27, 23);
            dataGridViewCellStyle1.SelectionForeColor = Color.LightGray;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeight = 30;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.DevName,
            this.Addres,
            this.Status,
            this.Start,
            this.Stop});
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(28, 27, 23);
            dataGridViewCellStyle2.Font = new Font("微软雅黑", 10F);
            dataGridViewCellStyle2.ForeColor = Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = Color.LightGray;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.dataGridView1.Location = new Point(10, 12);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(28, 27, 23);
            dataGridViewCellStyle3.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = Color.LightGray;
            dataGridViewCellStyle3.SelectionBackColor = Color.FromArgb(28, 27, 23);
            dataGridViewCellStyle3.SelectionForeColor = Color.LightGray;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.DefaultCellStyle.BackColor = Color.FromArgb(28, 27, 23);
            this.dataGridView1.RowTemplate.DefaultCellStyle.Font = new Font("微软雅黑", 10F);
            this.dataGridView1.RowTemplate.DefaultCellStyle.ForeColor = Color.LightGray;
            this.dataGridView1.RowTemplate.DefaultCellStyle.SelectionBackColor = Color.FromArgb(28, 27, 23);
            this.dataGridView1.RowTemplate.DefaultCellStyle.SelectionForeColor = Color.LightGray;
            this.dataGridView1.RowTemplate.Height = 30;
            this.dataGridView1.Size = new Size(760, 298);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellContentClick += new DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.CellPainting += new DataGridViewCellPaintingEventHandler(this.dataGridView1_CellPainting);
            // 
            // DevName
            // 
            this.DevName.HeaderText = Resource.DeviceName;
            this.DevName.Name = "DevName";
            this.DevName.ReadOnly = true;
            this.DevName.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.DevName.Width = 365;
            // 
            // Addres
            // 
            this.Addres.HeaderText = Resource.Addr;
            this.Addres.Name = "Addres";
            this.Addres.ReadOnly = true;
            this.Addres.Resizable = DataGridViewTriState.False;
            this.Addres.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Addres.Width = 150;
            // 
            // Status
            // 
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.Status.DefaultCellStyle = dataGridViewCellStyle4;
            this.Status.HeaderText = Resource.Status;
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            this.Status.Resizable = DataGridViewTriState.False;
            this.Status.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Start
            // 
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.Start.DefaultCellStyle = dataGridViewCellStyle5;
            this.Start.HeaderText = Resource.Start;
            this.Start.Name = "Start";
            this.Start.ReadOnly = true;
            this.Start.Resizable = DataGridViewTriState.False;
            this.Start.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Start.Width = 60;
            // 
            // Stop
            // 
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.Stop.DefaultCellStyle = dataGridViewCellStyle6;
            this.Stop.HeaderText = Resource.Stop;
            this.Stop.Name = "Stop";
            this.Stop.ReadOnly = true;
            this.Stop.Resizable = DataGridViewTriState.False;
            this.Stop.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Stop.Width = 60;
            // 
            // btnFresh
            // 
            this.btnFresh.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnFresh.BackColor = Color.FromArgb(76, 83, 90);
            this.btnFresh.FlatAppearance.BorderColor = Color.FromArgb(76, 83, 90);
            this.btnFresh.FlatAppearance.BorderSize = 0;
            this.btnFresh.FlatAppearance.CheckedBackColor = Color.FromArgb(76, 83, 90);
            this.btnFresh.FlatStyle = FlatStyle.Flat;
            this.btnFresh.Font = new Font("微软雅黑", 10.5F);
            this.btnFresh.ForeColor = Color.LightGray;
            this.btnFresh.Location = new Point(597, 327);
            this.btnFresh.Name = "btnFresh";
            this.btnFresh.Size = new Size(75, 30);
            this.btnFresh.TabIndex = 1;
            this.btnFresh.Text = Resource.Fresh;
            this.btnFresh.UseVisualStyleBackColor = false;
            this.btnFresh.Click += new EventHandler(this.BtnFresh_Click);
            // 
            // btn_YES
            // 
            this.btn_YES.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btn_YES.BackColor = Color.FromArgb(76, 83, 90);
            this.btn_YES.FlatAppearance.BorderColor = Color.FromArgb(76, 83, 90);
            this.btn_YES.FlatAppearance.BorderSize = 0;
            this.btn_YES.FlatAppearance.CheckedBackColor = Color.FromArgb(76, 83, 90);
            this.btn_YES.FlatStyle = FlatStyle.Flat;
            this.btn_YES.Font = new Font("微软雅黑", 10.5F);
            this.btn_YES.ForeColor = Color.LightGray;
            this.btn_YES.Location = new Point(697, 327);
            this.btn_YES.Name = "btn_YES";
            this.btn_YES.Size = new Size(75, 30);
            this.btn_YES.TabIndex = 3;
            this.btn_YES.Text = Resource.OK;
            this.btn_YES.UseVisualStyleBackColor = false;
            this.btn_YES.Click += new EventHandler(this.BtnYES_Click);
            // 
            // btnMsg
            // 
            this.btnMsg.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnMsg.BackColor = Color.FromArgb(76, 83, 90);
            this.btnMsg.FlatAppearance.BorderColor = Color.FromArgb(76, 83, 90);
            this.btnMsg.FlatAppearance.BorderSize = 0;
            this.btnMsg.FlatAppearance.CheckedBackColor = Color.FromArgb(76, 83, 90);
            this.btnMsg.FlatStyle = FlatStyle.Flat;
            this.btnMsg.Font = new Font("微软雅黑", 10.5F);
            this.btnMsg.ForeColor = Color.LightGray;
            this.btnMsg.Location = new Point(397, 327);
            this.btnMsg.Name = "btnMsg";
            this.btnMsg.Size = new Size(75, 30);
            this.btnMsg.TabIndex = 4;
            this.btnMsg.Text = "消息";
            this.btnMsg.UseVisualStyleBackColor = false;
            this.btnMsg.Visible = false;
            this.btnMsg.Click += new EventHandler(this.BtnMsg_Click);
            // 
            // comboBoxLanguage
            // 
            this.comboBoxLanguage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.comboBoxLanguage.BackColor = Color.FromArgb(28, 27, 23);
            this.comboBoxLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxLanguage.FlatStyle = FlatStyle.Flat;
            this.comboBoxLanguage.Font = new Font("宋体", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.comboBoxLanguage.ForeColor = Color.White;
            this.comboBoxLanguage.FormattingEnabled = true;
            this.comboBoxLanguage.Items.AddRange(new object[] {
            "中文",
            "English"});
            this.comboBoxLanguage.Location = new Point(12, 330);
            this.comboBoxLanguage.Name = "comboBoxLanguage";
            this.comboBoxLanguage.Size = new Size(121, 27);
            this.comboBoxLanguage.TabIndex = 5;
            // 
            // label
            // 
            this.label.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label.AutoSize = true;
            this.label.Font = new Font("微软雅黑", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label.Location = new Point(139, 332);
            this.label.Name = "label";
            this.label.Size = new Size(18, 25);
            this.label.TabIndex = 6;
            this.label.Text = " ";
            // 
            // checkBoxPreset
            // 
            this.checkBoxPreset.AutoSize = true;
            this.checkBoxPreset.Font = new Font("微软雅黑", 10.5F);
            this.checkBoxPreset.ForeColor = Color.LightGray;
            this.checkBoxPreset.Location = new Point(144, 330);
            this.checkBoxPreset.Name = "checkBoxPreset";
            this.checkBoxPreset.Size = new Size(112, 24);
            this.checkBoxPreset.TabIndex = 8;
            this.checkBoxPreset.Text = "重新载入预设";
            this.toolTip.SetToolTip(this.checkBoxPreset, "在设备的预设页面，正在使用的\r\n预设为源预设，将要储存的位置\r\n为目标预设，勾选此选项时，储\r\n存预设将会重新载入目标预设。");
            this.checkBoxPreset.UseVisualStyleBackColor = true;
            this.checkBoxPreset.CheckedChanged += new EventHandler(this.CheckBoxPreset_CheckedChanged);
            // 
            // btnDebug
            // 
            this.btnDebug.Anchor = AnchorStyles.Bottom;
            this.btnDebug.BackColor = Color.FromArgb(76, 83, 90);
            this.btnDebug.Checked = false;
            this.btnDebug.CheckedColor = Color.FromArgb(0, 127, 0);
            this.btnDebug.FlatAppearance.BorderColor = Color.FromArgb(76, 83, 90);
            this.btnDebug.FlatAppearance.BorderSize = 0;
            this.btnDebug.FlatAppearance.CheckedBackColor = Color.FromArgb(76, 83, 90);
            this.btnDebug.FlatAppearance.MouseDownBackColor = Color.FromArgb(76, 83, 90);
            this.btnDebug.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 90);
            this.btnDebug.FlatStyle = FlatStyle.Flat;
            this.btnDebug.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnDebug.ForeColor = Color.LightGray;
            this.btnDebug.Location = new Point(497, 327);
            this.btnDebug.Margin = new Padding(10);
            this.btnDebug.Name = "btnDebug";
            this.btnDebug.Size = new Size(80, 30);
            this.btnDebug.TabIndex = 7;
            this.btnDebug.Text = Resource.Debug;
            this.btnDebug.UnCheckColor = Color.FromArgb(76, 83, 90);
            this.btnDebug.UseVisualStyleBackColor = false;
            this.btnDebug.Click += new EventHandler(this.BtnDebug_Click);
            // 
            // FormOptionDef
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = Color.FromArgb(28, 27, 23);
            this.ClientSize = new Size(784, 362);
            this.Controls.Add(this.checkBoxPreset);
            this.Controls.Add(this.btnDebug);
            this.Controls.Add(this.label);
            this.Controls.Add(this.comboBoxLanguage);
            this.Controls.Add(this.btnMsg);
            this.Controls.Add(this.btn_YES);
            this.Controls.Add(this.btnFresh);
            this.Controls.Add(this.dataGridView1);
            this.ForeColor = Color.Black;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOptionDef";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "FormOption";
            this.TopMost = true;
            this.FormClosed += new FormClosedEventHandler(this.Form_FormClosed);
            this.Load += new EventHandler(this.FormOptionDef_Load);
            this.KeyPress += new KeyPressEventHandler(this.FormOptionDef_KeyPress);
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
