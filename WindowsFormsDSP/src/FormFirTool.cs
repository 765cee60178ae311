/*
 * Edits a list of filter bands and turns them into FIR taps, with a magnitude plot and an
 * impulse-response plot. Filters holds the IIR (Filter) and raised-cosine (FilterRcosine) bands.
 * Band i is drawn by sumWaveMage.WaveFt[i], and the extra wave at WaveFt[Filters.Count] carries
 * the response of the computed taps and is shared with the impulse plot. The value panels, mouse
 * drags on the magnitude plot, band buttons and the type list all change the band at TimeIndex and
 * then go through GetCurve. GetCurve recomputes that band's curve and the sum, then sets
 * AutoEvent. The background thread running FirFunc wakes on it, rebuilds the taps from every band
 * in CalcHn, redraws the impulse plot through Invoke and sends the taps to MessageEvent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SyveTro;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    /// <summary>
    /// FIR design window. It keeps the band list, the worker thread that turns the bands into taps,
    /// and the two plots.
    /// </summary>
    public class FormFirTool : Form, IBaseMsg
    {
        //====================================================================
        // 描绘相关参数
        private int Taps;                                   // 滤波器阶数
        /// <summary>
        /// Read by CalcAB on the UI thread and by CalcHn on the worker thread. SetSample assigns it
        /// straight from the parsed text.
        /// </summary>
        private int SampleRate;                             // 取样率
        /// <summary>
        /// Holds the tap count and the current taps in HnDsp. CalcHn replaces HnDsp on the worker
        /// thread, and BtnFirExport_Click exports whatever array is there at the time.
        /// </summary>
        private Fir Fir;                                    // 滤波器对象
        /// <summary>
        /// Band i here is drawn by sumWaveMage.WaveFt[i]. Add and remove keep the two lists the
        /// same length apart from the combined wave, which stays last at index Filters.Count.
        /// </summary>
        private List<FilterBase> Filters;                   // 滤波器数组
        /// <summary>
        /// Replaced on every ParaUpdata call and handed to sumWaveMage.Set.
        /// </summary>
        public EQOPtionSum eo;                              // 滤波器绘制管理类
        /// <summary>
        /// Its WaveFt list holds one wave per band plus the combined FIR response, so it has
        /// Filters.Count + 1 entries.
        /// </summary>
        private SumWave sumWaveMage;                        // 幅度图滤波器图形管理
        /// <summary>
        /// Has a single wave, and that wave is the same object as the last wave of sumWaveMage.
        /// </summary>
        private SumWave sumWaveTaps;                        // 系数图
        /// <summary>
        /// Started once in FormInit and runs FirFunc for the lifetime of the process.
        /// </summary>
        private Thread thread;                              // 系数计算线程
        /// <summary>
        /// Filled by GetLimit from the selected band. The Change methods clamp against it, and
        /// Cursor_Move receives it during drags.
        /// </summary>
        private FilterLimit ftLimit = new FilterLimit();    // 滤波器参数取值范围
        /// <summary>
        /// Index into Filters. -1 means no band is selected.
        /// </summary>
        private int TimeIndex = -1;                         // 选中的滤波器索引值 -1时代表没有选中滤波器
        /// <summary>
        /// Signals the worker thread to recompute the FIR taps.
        /// </summary>
        private AutoResetEvent AutoEvent = new AutoResetEvent(false);
        /// <summary>
        /// Checked only by ReDrawMage. ReDrawTaps draws whatever its value is.
        /// </summary>
        private bool enReDraw = true;                       // 绘制使能
        /// <summary>
        /// Invoked with BeginInvoke from the worker thread, so subscribers run off the UI thread.
        /// </summary>
        public UserBaseMsgEvent MessageEvent;               // 消息处理函数对象
        private FormWindowState state = FormWindowState.Normal; // 记录最大化和正常的标志

        /// <summary>
        /// Designer container, disposed in Dispose. groupBoxDel is created with it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Magnitude plot. FormInit binds its mouse events, and every band curve and the combined
        /// curve are drawn on it.
        /// </summary>
        private PictureBoxFilter pbMage;
        private Button btnImport;
        private Button btnExport;
        /// <summary>
        /// Impulse-response plot. Its time axis in milliseconds is recomputed from Taps and
        /// SampleRate whenever either one changes.
        /// </summary>
        private PictureBoxFir pbTaps;
        private LabelAngle labelMagn;
        private ComboBox cbMage;
        private ComboBox cbTaps;
        private TextBox tbNum;
        private TextBox tbSample;
        /// <summary>
        /// Holds one button per band. ParaUpdata may replace it with a new PanelFilter if the
        /// designer instance has been disposed.
        /// </summary>
        private PanelFilter panelFilter;
        /// <summary>
        /// Edit group holding the type button, enable button and value panels. ControlUpdata keeps
        /// it centred along the bottom edge.
        /// </summary>
        private GroupBoxEx groupBoxDel;
        private Label labelQb;
        private Label labelSb;
        private Label labelFb;
        private PanelBtnUion panelSb;
        private PanelBtnUion panelFb;
        private ButtonCheck btn_enable;
        private Label labelQa;
        private Label labelGain;
        private Label labelSa;
        private Label labelType;
        private Label labelFa;
        private PanelBtnUion panelSa;
        private PanelBtnUion panelGain;
        private PanelBtnUion panelFa;
        private Button btn_fcode;
        private Button btnAddcos;
        private Button btnReMove;
        /// <summary>
        /// Pop-up type list. Btn_code_Click fills it for the selected band's kind and places it,
        /// and selecting an item or leaving it with the mouse hides it.
        /// </summary>
        private ListBox listBox_code;
        private Button btnFirExport;
        private Button btnAddIIR;


        /// <summary>
        /// The worker thread starts inside the constructor, before the form is loaded or shown.
        /// </summary>
        public FormFirTool()
        {
            // Must run first, because FormInit attaches handlers to the controls it creates.
            InitializeComponent();
            // Taps and SampleRate must be set before FormInit, which uses them to build the FIR
            // and the impulse axis.
            Taps = 384;
            SampleRate = 48000;
            // Builds the bands, the FIR and the plots, then starts the worker.
            FormInit();
        }

        /// <summary>
        /// 窗口加载函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormFilterSet_Load(object sender, EventArgs e)
        {
            // Only the icon, the texts and the combo lists are set at load time. The curves are
            // already built by the constructor.
            Icon = PublicVar.Icon_Big;
            // Also called from MessageProcess when a Language message arrives.
            ChangeLanguage();
            // The scale lists are filled at load time, after construction, with their handlers
            // held off.
            SetComboBox();
        }

        /// <summary>
        /// 初始化函数
        /// </summary>
        private void FormInit()
        {
            // Mouse down selects a cursor or a band curve. Move and up both go through Contr_Move,
            // which drags the selected band.
            pbMage.MouseDown += Contr_MouseDown;                    // 事件绑定鼠标按下
            pbMage.MouseMove += Contr_MouseMove;                    // 事件绑定鼠标移动
            pbMage.MouseUp += Contr_MouseUp;                        // 事件绑定鼠标弹起
            // All five value panels share ChangeObj, which dispatches on the code registered for
            // each panel in SetTabIndex below.
            panelFa.ValueChange += ChangeObj;                       // 事件绑定-频率设置
            panelSa.ValueChange += ChangeObj;                       // 事件绑定-Q值设置
            panelFb.ValueChange += ChangeObj;                       // 事件绑定-频率设置
            panelSb.ValueChange += ChangeObj;                       // 事件绑定-Q值设置
            panelGain.ValueChange += ChangeObj;                     // 事件绑定-增益设置
            // Only the first-frequency panel gets StepType 1. The other panels keep the designer's
            // 0.
            panelFa.StepType = 1;
            // The format string sets how each panel shows its value: frequency as an integer,
            // slopes to three decimals, gain to one.
            panelFa.SetTabIndex(300, 200, "{0}");                   // 注册按键
            panelSa.SetTabIndex(301, 201, "{0:F3}");                // 注册按键
            panelFb.SetTabIndex(302, 203, "{0}");                   // 注册按键
            panelSb.SetTabIndex(303, 204, "{0:F3}");                // 注册按键
            panelGain.SetTabIndex(304, 202, "{0:0.#}");             // 注册按键
            //+++++++++++++
            // 绘制相关
            Filters = new List<FilterBase>();                       // 实例化滤波器数组

            // Start with four identical raised-cosine bands, all enabled.
            for (int i = 0; i < 4; i++)
            {
                // Each pass creates a separate object, so editing one of the four bands leaves the
                // others unchanged.
                FilterRcosine filter = new FilterRcosine
                {
                    enable = 1,
                    code = 11,
                    fa = 2000,
                    sa = 2,
                    gain = -15
                };
                Filters.Add(filter);
            }

            // The FIR length is Taps (384 here). Reset and enable are applied before any taps are
            // computed.
            Fir = new Fir(Taps);                                // 生成滤波器实例
            Fir.Reset();
            Fir.enable = 1;
            // With -1, ParaUpdata's ChangeDel hides the whole edit group and ChangeCur clears the
            // cursor.
            TimeIndex = -1;                                     // 没有选择滤波器

            // ±15 dB matches DefaultMage[0], the item SetComboBox selects first.
            pbMage.YREn = true;
            pbMage.YLEn = true;
            pbMage.YLMax = 15;
            pbMage.YLMin = -15;
            // ±1 matches DefaultTaps[4], the item SetComboBox selects for the impulse scale.
            pbTaps.YLMax = 1;
            pbTaps.YLMin = -1;
            pbTaps.YLEn = true;
            pbTaps.YREn = false;
            pbTaps.AxisMin = 0;
            // Impulse axis length in milliseconds: 384 taps at 48000 Hz gives 8 ms.
            pbTaps.AxisMax = Taps * 1000f / SampleRate;
            pbTaps.AxisAv = 1;
            pbTaps.AxisUnit = "mS";
            // The text boxes start out showing the values in use. SetTaps and SetSample parse them
            // back.
            tbNum.Text = Taps.ToString();
            tbSample.Text = SampleRate.ToString();
            // Must run before the thread starts, because CalcHn uses sumWaveMage and its last
            // wave, which are first created here.
            ParaUpdata();

            // 线程初始化
            thread = new Thread(FirFunc);
            // A background thread does not keep the process alive after the form closes.
            thread.IsBackground = true;
            thread.Start();                                     // 开启线程
            // The first Set makes the worker compute the initial FIR without waiting for an edit.
            AutoEvent.Set();                                    // 线程允许
        }

        /// <summary>
        /// 语言变化函数
        /// </summary>
        private void ChangeLanguage()
        {
            // labelMagn is left blank. It serves as a focus target that pulls focus off the text
            // boxes and value panels.
            labelMagn.Text = "";
            btnImport.Text = Resource.OpImport;
            btnExport.Text = Resource.OpExport;
            btnReMove.Text = Resource.ReMove;
            btn_enable.Text = Resource.Enabled;
        }

        /// <summary>
        /// 接收消息处理函数
        /// </summary>
        /// <param name="p">消息来源</param>
        /// <param name="cmd">消息类型</param>
        /// <param name="msg">消息主体</param>
        /// <returns></returns>
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            // Only Language is handled. Any other message type falls through unchanged.
            switch (cmd)
            {
                case MSG_TYPE.Language: ChangeLanguage(); break;
                default:break;
            }
            // Every message is acknowledged with 0, handled or not.
            return 0;
        }

        /// <summary>
        /// 滤波器参数或其他参数变化后执行的参数计算和窗口刷新函数
        /// </summary>
        public void ParaUpdata()
        {
            // May be called from the worker thread. The call is moved to the UI thread and this
            // pass ends.
            if (InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has run ParaUpdata.
                CallBackPara call = ParaUpdata;
                Invoke(call);
                return;
            }

            // The panel is recreated only if it is missing or has been disposed. Otherwise it is
            // reused.
            panelFilter = null == panelFilter || panelFilter.IsDisposed ? new PanelFilter() : panelFilter;
            // Sizes the button row to the band count, then binds the click and enable callbacks
            // that take a band index.
            panelFilter.SetFilterNum(Filters.Count);
            panelFilter.SetFilterBtn(ButtonFilter_Click, ButtonFirlter_MouseMove);

            // ChangeBtnTextOrg ignores indices at or beyond Filters.Count, so extra buttons keep
            // their text.
            for (int i = panelFilter.CountBt - 1; i >= 0; i--) ChangeBtnTextOrg(i);

            // A fresh EQOPtionSum each call. Settings made on the previous one do not carry over.
            eo = new EQOPtionSum(1, 0);

            eo.everyone[0].FtPhase = true;

            // 创建幅度图和sum滤波器实例
            if (null == sumWaveMage) sumWaveMage = new SumWave();
            // Filters.Count + 1 waves: one per band plus the combined FIR response in the last
            // slot.
            sumWaveMage.Set(Filters.Count + 1, 1, 0, pbMage, pbTaps, eo);
            sumWaveMage.EnSum = true;
            sumWaveMage.EnPolygon = false;
            sumWaveMage.EnColor = false;

            // 创建冲击响应滤波器实例
            if (null == sumWaveTaps) sumWaveTaps = new SumWave();
            // The impulse set has one wave and no EQOPtionSum. Its wave is replaced on the next
            // line anyway.
            sumWaveTaps.Set(1, 0, 1, pbMage, pbTaps, null);
            sumWaveTaps.EnSum = false;
            sumWaveTaps.EnPolygon = false;
            sumWaveTaps.EnColor = false;

            // Wave 0 of the impulse plot takes the last slot of the magnitude set, the combined
            // response at index Filters.Count.
            sumWaveTaps.WaveFt[0] = sumWaveMage.WaveFt[Filters.Count];
            // Because both sets hold the same object, these flags also apply to the combined wave
            // in the magnitude set.
            sumWaveTaps.WaveFt[0].enable = true;
            sumWaveTaps.WaveFt[0].enable_gain = true;
            sumWaveTaps.WaveFt[0].enable_phas = true;
            sumWaveTaps.WaveFt[0].enable_taps = true;

            // 计算每一级滤波器的幅度图
            for (int i = 0; i < Filters.Count; i++)
            {
                // Only the gain response is computed here. The drawing points are produced later
                // in ControlUpdata by CalcCurveMage.
                FilterBase filter = Filters[i];
                sumWaveMage.WaveFt[i].CalcGain(filter);
            }

            // ChangeDel fills the edit group for the current selection. ControlUpdata then lays
            // out the controls, builds the curve points and redraws both plots.
            ChangeDel();        // 编辑界面滤波器参数
            ControlUpdata();    // 控件大小调整
        }

        /// <summary>
        /// 控件大小调整
        /// </summary>
        public void ControlUpdata()
        {
            // Lays out every control from the current client size, then recomputes the point
            // arrays for all curves, because these depend on the plot sizes.
            if (InvokeRequired)
            {
                CallBackPara call = ControlUpdata;
                Invoke(call);
                return;
            }

            int width;
            int height;
            // Vertical gap between the band buttons and the edit group.
            int LineSapce = 10;
            // The shift by 1 halves the spare width, centring the edit group horizontally.
            int xxxx = ((ClientSize.Width - groupBoxDel.Width) >> 1);
            // The edit group sits 1 px above the bottom edge. At the designer size, 562 - 65 - 1 =
            // 496.
            int yyyy = ClientSize.Height - groupBoxDel.Height - 1;

            //++++++++++++++++++++++++++++++++++++
            // 编辑界面
            groupBoxDel.Location = new Point(xxxx, yyyy);

            //+++++++++++++++++++++++++++++++++++
            // 滤波器选择按键UI设置
            xxxx = ((ClientSize.Width - panelFilter.Width) >> 1);
            // The band-button row sits LineSapce above the edit group, and its top becomes the
            // base for placing the plots and the left buttons.
            yyyy = yyyy - panelFilter.Height - LineSapce;
            panelFilter.Location = new Point(xxxx, yyyy);

            //+++++++++++++++++++++++++++++++++
            // FFT薄和MAGE图布局自动调整
            int x1 = 125;
            int x0 = 0;
            int size1 = 3;
            int size2 = 2;
            int GraphSpace = 5;
            // The height above the band buttons is split 3:2 between the magnitude and impulse
            // plots. At the designer size 784 x 562: yyyy = 562 - 65 - 1 - 72 - 10 = 414, a = 405,
            // giving heights of 243 and 162.
            int a = yyyy - 2 - GraphSpace - 2;
            height = a * size1 / (size1 + size2);
            int height2 = a * size2 / (size1 + size2);

            int xxx = x0 + 2;
            // The second plot starts below the first plus GraphSpace: 2 + 243 + 5 = 250.
            int yyy = xxx + height + GraphSpace;
            // At the designer width, 784 - 125 - 2 = 657 px.
            width = ClientSize.Width - x1 - 2;

            // Set takes the location and size together. The impulse plot takes the second share of
            // the height.
            pbMage.Set(new Point(x1, xxx), new Size(width, height));
            pbTaps.Set(new Point(x1, yyy), new Size(width, height2));

            xxxx = 6;
            // Import and Export share one position. The other buttons step down by 35 px each.
            btnImport.Location = new Point(xxxx, yyyy - 175);
            btnExport.Location = new Point(xxxx, yyyy - 175);
            // At the designer size yyyy = 414, so Import and Export sit at y 239, FIR export at
            // 274, add IIR at 309, add raised-cosine at 344 and remove at 379.
            btnFirExport.Location = new Point(xxxx, yyyy - 175 + 35);
            btnAddIIR.Location = new Point(xxxx, yyyy - 175 + 35 + 35);
            btnAddcos.Location = new Point(xxxx, yyyy - 175 + 35 + 35 + 35);
            btnReMove.Location = new Point(xxxx, yyyy - 175 + 35 + 35 + 35 + 35);
            // Point arrays depend on the plot size, so each band is recomputed after the resize
            // above.
            for (int i = 0; i < Filters.Count; i++)
            {
                sumWaveMage.WaveFt[i].CalcCurveMage();  // 计算每一级滤波器的绘制数组
            }

            // The combined-response wave sits at index Filters.Count. It is switched off so
            // CalcSum leaves it out of its own sum, then switched back on so it is still drawn.
            sumWaveMage.WaveFt[Filters.Count].enable = false;  // sum滤波器不参与滤SUM
            sumWaveMage.CalcSum();                      // SUM图像计算
            sumWaveMage.WaveFt[Filters.Count].enable = true;   // sum滤波器

            // Builds the impulse curve from the taps currently in Fir.HnDsp, which CalcHn replaces
            // on the worker thread.
            sumWaveTaps.WaveFt[0].CalcCurveTaps(ref Fir, SampleRate);     // 计算滤波器冲击响应参数
            // Runs before the redraws, so the cursor follows the current selection.
            ChangeCur();                                // 光标做的事情
            // 绘制设置
            ReDrawMage();   // 重绘上一级幅度响应

            // The impulse plot is redrawn here too, so both plots use the new layout.
            ReDrawTaps();   // 重绘FIR冲击响应
        }

        /// <summary>
        /// 幅度响应重绘
        /// </summary>
        private void ReDrawMage()
        {
            // Can be reached from the worker thread through Draw. The call is moved to the UI
            // thread first.
            if (InvokeRequired)
            {
                CallBackPara call = ReDrawMage;
                Invoke(call);
                return;
            }

            // Drawing is suspended during a drag-resize and resumes in Form_ReSizeEnd or
            // Form1_SizeChanged.
            if (!enReDraw) return;
            // The bitmap is one pixel larger than the curve area in each direction.
            Bitmap waveBmp = new Bitmap(pbMage.Curve.Width + 1, pbMage.Curve.Height + 1);
            // A new bitmap and Graphics are made for each redraw and disposed at the end. DrawMage
            // receives TimeIndex, which is -1 when no band is selected.
            Graphics g2 = Graphics.FromImage(waveBmp);
            // 绘制滤波器整个幅度响应
            sumWaveMage.DrawMage(g2, TimeIndex, 0);
            // The finished bitmap is handed to the plot control before it is disposed.
            pbMage.ReDraw(waveBmp);
            g2.Dispose();
            waveBmp.Dispose();
        }

        /// <summary>
        /// 绘制接口，供滤波器类的绘制函数调用
        /// </summary>
        /// <param name="ch"></param>
        private void Draw(int ch)
        {
            if (InvokeRequired)
            {
                CallBackParaInt call = Draw;
                Invoke(call, ch);
                return;
            }

            ReDrawMage();   // 重绘幅度响应
            ReDrawTaps();   // 重绘冲击响应
        }

        /// <summary>
        /// 冲击响应重绘
        /// </summary>
        private void ReDrawTaps()
        {
            // Called directly from CalcHn on the worker thread, so the Invoke branch is the usual
            // path there.
            if (InvokeRequired)
            {
                CallBackPara call = ReDrawTaps;
                Invoke(call);
                return;
            }

            Bitmap waveBmp = new Bitmap(pbTaps.Curve.Width + 1, pbTaps.Height + 1);
            Graphics g2 = Graphics.FromImage(waveBmp);
            // 绘制滤波器冲击响应
            sumWaveTaps.DrawTaps(g2, 1); //绘制 taps
            // Unlike ReDrawMage, this runs even while enReDraw is false.
            pbTaps.ReDraw(waveBmp);
            g2.Dispose();
            waveBmp.Dispose();
        }

        /// <summary>
        /// The codes match the second argument given to SetTabIndex in FormInit: 200 fa, 201 sa,
        /// 202 gain, 203 fb, 204 sb.
        /// </summary>
        private void ChangeObj(int code, float value)
        {
            // A code outside 200 to 204 is ignored.
            switch (code)
            {
                case 200:
                    ChangeFa(value);
                    break;
                case 203:
                    ChangeFb(value);
                    break;
                case 201:
                    ChangeSa(value);
                    break;
                case 204:
                    ChangeSb(value);
                    break;
                case 202:
                    ChangeGain(value);
                    break;
            }
        }
        private void ChangeFa(float temp)
        {
            // With no band selected, or an index past the end, the value is dropped before any
            // clamping.
            if (TimeIndex < 0) return;
            if (TimeIndex >= Filters.Count) return;
            // The frequency limits are truncated to whole numbers before clamping. Slope and gain
            // limits further down keep their fractions.
            if (temp > ftLimit.fa.max) temp = (int)ftLimit.fa.max;
            if (temp < ftLimit.fa.min) temp = (int)ftLimit.fa.min;

            // IIR bands keep their first frequency in f0 and raised-cosine bands keep it in fa.
            // Both casts are tried in turn.
            FilterBase filter = Filters[TimeIndex];
            Filter f2 = filter as Filter;
            if (null != f2)
            {
                // An unchanged value returns early, so no curve, FIR recalculation or redraw
                // happens.
                if (f2.f0 == temp) return;
                // For an IIR band, GetCurve recomputes its coefficients with CalcAB from this
                // value.
                f2.f0 = temp;
            }

            // Checked after the IIR branch, so an IIR band has already returned early if its value
            // was unchanged.
            FilterRcosine f = filter as FilterRcosine;
            if (null != f)
            {
                if (f.fa == temp) return;
                f.fa = temp;
                // For Mesa the limits are read again from the band after the change, and then
                // CalcFc is run with the new edges.
                if (f.code == (int)PEQcode.Mesa)
                {
                    // GetLimit reloads ftLimit from the band and also pushes the new bounds to all
                    // five panels.
                    GetLimit();
                    f.CalcFc();
                }
            }
            //计算滤波器系数和绘制图
            GetCurve();
            // The impulse plot redrawn here still shows the old taps. The worker redraws it again
            // after CalcHn finishes.
            ReDrawMage();
            ReDrawTaps();
        }
        private void ChangeFb(float temp)
        {
            // fb exists only on raised-cosine bands. For an IIR band nothing is stored, but
            // GetCurve and both redraws still run.
            if (TimeIndex < 0) return;
            if (TimeIndex >= Filters.Count) return;
            if (temp > ftLimit.fb.max) temp = (int)ftLimit.fb.max;
            if (temp < ftLimit.fb.min) temp = (int)ftLimit.fb.min;

            // Same clamp-store-recompute order as ChangeFa, but with the second-edge limits.
            FilterBase filter = Filters[TimeIndex];
            FilterRcosine fr = filter as FilterRcosine;
            if (fr != null)
            {
                if (fr.fb == temp) return;
                // A Mesa band's shape depends on both edges, so CalcFc runs after either edge
                // moves.
                fr.fb = temp;
                if (fr.code == (int)PEQcode.Mesa)
                {
                    GetLimit();
                    fr.CalcFc();
                }
            }

            //计算滤波器系数和绘制图
            GetCurve();
            ReDrawMage();
            ReDrawTaps();
        }
        private void ChangeSa(float temp)
        {
            // sa is the slope, or for IIR bands the slope-or-Q value. Its limit keeps fractional
            // values, matching the three-decimal panel format.
            if (TimeIndex < 0) return;
            if (TimeIndex >= Filters.Count) return;
            if (temp > ftLimit.sa.max) temp = ftLimit.sa.max;
            if (temp < ftLimit.sa.min) temp = ftLimit.sa.min;

            // IIR bands store this in SlopeOrQ and raised-cosine bands store it in sa.
            FilterBase filter = Filters[TimeIndex];
            Filter ff = filter as Filter;
            if (null != ff)
            {
                if (ff.SlopeOrQ == temp) return;
                // An unchanged value returns before GetCurve, so nothing is recomputed.
                ff.SlopeOrQ = temp;
            }

            FilterRcosine f = filter as FilterRcosine;
            if (null != f)
            {
                if (f.sa == temp) return;
                f.sa = temp;
                if (f.code == (int)PEQcode.Mesa)
                {
                    GetLimit();
                    f.CalcFc();
                }
            }
            //计算滤波器系数和绘制图
            GetCurve();
            ReDrawMage();
            ReDrawTaps();
        }
        private void ChangeSb(float temp)
        {
            // Second-edge slope. Only raised-cosine bands store it, and GetLimit plus CalcFc run
            // for Mesa bands.
            if (TimeIndex < 0) return;
            if (TimeIndex >= Filters.Count) return;
            if (temp > ftLimit.sb.max) temp = ftLimit.sb.max;
            if (temp < ftLimit.sb.min) temp = ftLimit.sb.min;

            FilterBase filter = Filters[TimeIndex];
            // An IIR band skips the store but still goes through GetCurve and the redraws.
            FilterRcosine fr = filter as FilterRcosine;
            if (fr != null)
            {
                if (fr.sb == temp) return;
                fr.sb = temp;
                if (fr.code == (int)PEQcode.Mesa)
                {
                    GetLimit();
                    fr.CalcFc();
                }
            }

            GetCurve();
            ReDrawMage();
            ReDrawTaps();
        }
        private void ChangeGain(float temp)
        {
            // Gain has no Mesa step, so neither GetLimit nor CalcFc runs here.
            if (TimeIndex < 0) return;
            if (TimeIndex >= Filters.Count) return;
            if (temp > ftLimit.gain.max) temp = ftLimit.gain.max;
            if (temp < ftLimit.gain.min) temp = ftLimit.gain.min;

            // Both band kinds store gain in a field named gain, so each cast just compares and
            // assigns.
            FilterBase filter = Filters[TimeIndex];
            Filter ff = filter as Filter;
            if (null != ff)
            {
                // An unchanged gain returns before any recompute or redraw.
                if (ff.gain == temp) return;
                ff.gain = temp;
            }

            FilterRcosine f = filter as FilterRcosine;
            if (null != f)
            {
                if (f.gain == temp) return;
                f.gain = temp;
            }

            GetCurve();
            ReDrawMage();
            ReDrawTaps();
        }
        /// <summary>
        /// 界面数值调整
        /// </summary>
        private void ChangeDelAllHide()
        {
            // Used when TimeIndex is -1. It hides the enable button too, so Btn_enable_Click is
            // only reachable with a band selected.
            btn_enable.Hide();
            btn_fcode.Hide();
            panelFa.Hide();
            panelFb.Hide();
            panelSa.Hide();
            panelSb.Hide();
            panelGain.Hide();
            labelType.Hide();
            labelFa.Hide();
            labelFb.Hide();
            labelSa.Hide();
            labelSb.Hide();
            labelQa.Hide();
            labelQb.Hide();
            labelGain.Hide();
        }
        private void ChangeDel(Filter filter)
        {
            // IIR bands have one frequency and one slope or Q, so the second-edge controls are
            // always hidden here.
            btn_enable.Show();
            btn_fcode.Show();
            labelType.Show();
            panelFa.Show();
            panelSa.Show();
            labelFa.Show();
            // IIR bands show either the slope label or the Q label, depending on IsUseSlop. Gain
            // is hidden for types that use no gain.
            labelSa.Visible = filter.IsUseSlop();
            labelQa.Visible = !filter.IsUseSlop();
            panelFb.Hide();
            panelSb.Hide();
            labelFb.Hide();
            labelSb.Hide();
            labelQb.Hide();

            // Gain visibility follows IsUseGain for IIR bands, while raised-cosine bands always
            // show gain.
            panelGain.Visible = filter.IsUseGain();
            labelGain.Visible = filter.IsUseGain();

            // The enable button reflects enable == 1, and any other value shows as off.
            btn_enable.Checked = filter.enable == 1;
            // The type button shows the band's name. ListBox_fcode_SelectedIndexChanged later sets
            // it from the list text.
            btn_fcode.Text = filter.GetName();
            panelFa.Value = filter.f0;
            panelSa.Value = filter.SlopeOrQ;
            panelGain.Value = filter.gain;
        }
        private void ChangeDel(FilterRcosine filter)
        {
            // Every raised-cosine band shows type, frequency, slope and gain. Only the second edge
            // depends on the code.
            btn_enable.Show();
            btn_fcode.Show();
            panelFa.Show();
            panelSa.Show();
            panelGain.Show();
            labelType.Show();
            labelFa.Show();
            labelSa.Show();
            labelQa.Hide();
            labelQb.Hide();
            // The second frequency and slope apply only to Mesa bands.
            bool en = (filter.code == (int)PEQcode.Mesa);       // 是否带边缘调整参数
            panelFb.Visible = en;
            panelSb.Visible = en;
            labelFb.Visible = en;
            labelSb.Visible = en;
            // All five panels are loaded, including fb and sb while they are hidden, so switching
            // to Mesa shows current values.
            btn_enable.Checked = filter.enable == 1;
            btn_fcode.Text = filter.GetName();
            panelFa.Value = filter.fa;
            panelFb.Value = filter.fb;
            panelSa.Value = filter.sa;
            panelSb.Value = filter.sb;
            panelGain.Value = filter.gain;

            // Repaint now instead of waiting for the message loop, so the panel matches the newly
            // selected band.
            btn_enable.Refresh();
            btn_fcode.Refresh();
            panelFa.Refresh();
            panelFb.Refresh();
            panelSa.Refresh();
            panelSb.Refresh();
            panelGain.Refresh();

            labelType.Refresh();
            labelFa.Refresh();
            labelFb.Refresh();
            labelSa.Refresh();
            labelSb.Refresh();
            labelQa.Refresh();
            labelQb.Refresh();
            labelGain.Refresh();
        }
        private void ChangeDel()
        {
            // With no selection the edit panel is emptied. An index past the end leaves it as it
            // was.
            if (TimeIndex < 0)
            {
                ChangeDelAllHide();
                return;
            }

            if (TimeIndex >= Filters.Count) return;

            // Exactly one of the two overloads runs for a band of either kind.
            FilterBase filter = Filters[TimeIndex];
            Filter f = filter as Filter;
            if (f != null) ChangeDel(f);
            FilterRcosine fr = filter as FilterRcosine;
            if (fr != null) ChangeDel(fr);
        }

        // 按键设置界面值
        private void ChangeBtnTextOrg(int no)
        {
            // Out-of-range indices are ignored, which lets GetCurve call this with TimeIndex -1.
            if (no < 0) return;
            if (no >= Filters.Count) return;
            FilterBase filter = Filters[no];
            // Each button gets the band's button text and an enabled flag taken from enable == 1.
            panelFilter.SetBtn(no, filter.GetBtnText(), filter.enable == 1);
        }

        private void ChangeCur()
        {
            // Keeps the magnitude cursor in step with the selection, and is called before each
            // magnitude redraw that follows a change.
            if (TimeIndex < 0)
            {
                // A cursor count of 0 draws no band cursor.
                sumWaveMage.cursor.Count = 0;
                return;
            }

            if (TimeIndex < Filters.Count)
            {
                // GetOrg receives the band through a local variable passed by ref and places the
                // cursor from it.
                FilterBase filter = Filters[TimeIndex];
                sumWaveMage.GetOrg(ref filter);
            }
        }

        /// <summary>
        /// 获取滤波器控制参数最大最小边界值
        /// </summary>
        public void GetLimit()
        {
            // Without a valid selection, ftLimit keeps the bounds from the last band that was
            // loaded.
            if (TimeIndex < 0) return;
            if (TimeIndex >= Filters.Count) return;
            // GetParaLimit writes the selected band's ranges into the shared ftLimit object.
            Filters[TimeIndex].GetParaLimit(ftLimit);
            // Frequency panels get a step of 0. Slope and gain panels get the step from the band's
            // limits.
            panelFa.SetMaxMin(ftLimit.fa.max, ftLimit.fa.min, 0f);
            panelSa.SetMaxMin(ftLimit.sa.max, ftLimit.sa.min, ftLimit.sa.step);
            panelFb.SetMaxMin(ftLimit.fb.max, ftLimit.fb.min, 0f);
            panelSb.SetMaxMin(ftLimit.sb.max, ftLimit.sb.min, ftLimit.sb.step);
            panelGain.SetMaxMin(ftLimit.gain.max, ftLimit.gain.min, ftLimit.gain.step);
        }

        public void UpDataFilterCoef()
        {
        }
        /// <summary>
        /// Central recompute after any band change. It refreshes the band's button, recalculates
        /// IIR coefficients, rebuilds that band's curve and the sum, then wakes the worker thread
        /// to rebuild the taps.
        /// </summary>
        public void GetCurve()
        {
            // Called before the range checks, because ChangeBtnTextOrg checks the index itself and
            // ignores -1.
            ChangeBtnTextOrg(TimeIndex);
            if (TimeIndex < 0) return;
            if (TimeIndex >= Filters.Count) return;
            // Bands other than the selected one keep their existing curves.
            FilterBase filter = Filters[TimeIndex];
            Filter f = filter as Filter;
            if (f != null)
            {
                // Only IIR bands get coefficients from CalcAB. Raised-cosine bands go straight to
                // CalcGain.
                DspAlgorithm.CalcAB(f, SampleRate);
            }

            // Only the selected band's wave is recomputed. Its index equals TimeIndex, because
            // Filters and WaveFt are kept parallel.
            sumWaveMage.WaveFt[TimeIndex].CalcGain(filter);             // 算出每一级滤波器的幅度响应值
            sumWaveMage.WaveFt[TimeIndex].CalcCurveMage();              // 由幅度响应值算绘制点数组

            // Same exclude-then-restore step as in ControlUpdata, so the combined wave is not
            // summed into itself.
            sumWaveMage.WaveFt[Filters.Count].enable = false;  // sum滤波器不参与滤SUM
            sumWaveMage.CalcSum();                      // SUM图像计算
            sumWaveMage.WaveFt[Filters.Count].enable = true;   // sum滤波器
            UpDataFilterCoef();
            ChangeCur();
            // Wake the worker thread so the FIR taps and the combined response are recomputed from
            // the updated bands.
            AutoEvent.Set();
        }

        private void ButtonFilter_Click(int index)
        {
            // Selection only. No coefficients or taps are recomputed, because the band itself has
            // not changed.
            TimeIndex = index;              // 选中的滤波器
            GetLimit();                     // 设置编辑界面参数的取值范围
            ChangeDel();                    // 设置编辑窗口的参数
            ChangeCur();
            ReDrawMage();                   // 重绘制幅度响应
            ReDrawTaps();                   // 重绘冲击响应
        }
        /// <summary>
        /// The button's flag sets the band's enable state directly, then selects the band and
        /// recomputes it.
        /// </summary>
        private void ButtonFirlter_MouseMove(int index, bool en)
        {
            // The index comes from the button row, which has one button per band.
            TimeIndex = index;
            if (TimeIndex < Filters.Count)
                Filters[TimeIndex].enable = (byte)(en ? 1 : 0);
            // ChangeDel runs before GetCurve, so the edit group shows the band whose enable state
            // just changed.
            ChangeDel();                    // 设置编辑窗口的参数
            GetCurve();                     // 参数计算
            ReDrawMage();                   // 重绘制幅度响应
            ReDrawTaps();                   // 重绘冲击响应
        }

        /// <summary>
        /// 控制启闭按键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_enable_Click(object sender, EventArgs e)
        {
            // Stays false if the index is out of range, which unchecks the button.
            bool en = false;
            if (TimeIndex < Filters.Count)
            {
                FilterBase filter = Filters[TimeIndex];
                // XOR flips enable between 1 and 0.
                filter.enable ^= 1;       // 滤波器开启或关闭
                // With enable toggled by XOR, an enable value other than 0 or 1 does not become
                // exactly 0 or 1, and the button shows it as off.
                en = filter.enable == 1 ? true : false;
            }

            btn_enable.Checked = en;
            // GetCurve also updates this band's button in the row through ChangeBtnTextOrg.
            GetCurve();                 // 重新计算滤波器参数
            ReDrawMage();               // 重绘幅度响应图
            ReDrawTaps();               // 重绘冲击响应图
        }

        /// <summary>
        /// ListBox 选择函数，处理选择滤波器后的情况
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_code_Click(object sender, EventArgs e)
        {
            object[] name = null;
            // Form x of the type button. At the designer size the group is at (784 - 780) >> 1 =
            // 2, so xx = 2 + 93 = 95.
            int xx = groupBoxDel.Location.X + btn_fcode.Location.X;

            if (TimeIndex < 0) return;
            if (TimeIndex >= Filters.Count) return;
            // The list offered depends on the band's class. Each entry is the name FilterName
            // returns for that code.
            FilterBase filter = Filters[TimeIndex];
            if (filter as Filter != null)
            {
                // The two type lists differ. AllPass, BandPass and BandStop are offered only for
                // IIR bands, and Mesa only for raised-cosine bands.
                name = new object[] { FilterName.GetName(17),   // 全通
                                      FilterName.GetName(15),   // 带通
                                      FilterName.GetName(16),   // 带阻
                                      FilterName.GetName(14),   // 高通
                                      FilterName.GetName(12),   // 高频搁板
                                      FilterName.GetName(13),   // 低频搁板
                                      FilterName.GetName(11),   // 低通
                                      FilterName.GetName(0)};   // 峰值    
            }
            if (filter as FilterRcosine != null)
            {
                name = new object[] {
                                      FilterName.GetName(14),   // 高通
                                      FilterName.GetName(12),   // 高频搁板
                                      FilterName.GetName(13),   // 低频搁板
                                      FilterName.GetName(11),   // 低通
                                      FilterName.GetName(1),    // 美赛
                                      FilterName.GetName(0)};   // 峰值    
            }
            // Reached for a band of neither kind, and the list stays hidden.
            if (null == name) return;
            listBox_code.Items.Clear();
            listBox_code.Items.AddRange(name);
            // IIR bands fill 8 rows and raised-cosine bands fill 6.
            int height = listBox_code.ItemHeight * listBox_code.Items.Count;
            listBox_code.Size = new Size(110, height);
            // The list height is one row per item. Its bottom edge sits 28 px below the top of the
            // edit group, so it opens upward over the graphs.
            listBox_code.Location = new Point(xx, groupBoxDel.Location.Y - height + 28);//28=calice 滤波器选择框高度
            listBox_code.Show(); //选择框显示
            // BringToFront keeps the list above the plots it overlaps.
            listBox_code.BringToFront();
        }

        /// <summary>
        /// 重新选择滤波器后的操作 （对应增加滤波器后的操作）
        /// 刚刚增加滤波器，没有设置滤波器类型，设置了滤波器类型后，调用这个函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_fcode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list is hidden before the selection is applied. If no band is selected, nothing
            // else happens.
            ListBox listBox = (ListBox)sender;
            bool refrash = false;

            // Focus returns to the type button, so the hidden list stops holding focus.
            btn_fcode.Focus();      //按键获取焦点
            listBox.Hide();         //隐藏选择框
            listBox.Refresh();      //选择框数据更新
            // Text of the clicked item, which NameToCode turns back into a band code.
            string name = listBox_code.Text;    //滤波器类型
            if (TimeIndex < 0) return;          //代表没有选择操作中的滤波器
            if (TimeIndex >= Filters.Count) return;
            FilterBase filter = Filters[TimeIndex];
            Filter f = filter as Filter;
            if (f != null)
                f.code = (ushort)(FilterName.NameToCode(name));
            FilterRcosine fr = filter as FilterRcosine;
            if (fr != null)
            {
                // For raised-cosine bands, some codes need their parameters adjusted before the
                // curve is recomputed.
                fr.code = (ushort)(FilterName.NameToCode(name));
                if ((PEQcode)fr.code == PEQcode.Mesa)
                {
                    // For Mesa, fb is raised to at least fa plus half of sa and half of sb,
                    // measured in octaves, then rounded to 0.1 Hz. Example: fa = 2000, sa = 2, sb
                    // = 2 gives log2 of 10.97 + 1 + 1 = 12.97, so fb becomes 2000 * 2^2 = 8000.0.
                    double fa = Math.Log(fr.fa, 2);
                    double fb = Math.Log(fr.fb, 2);
                    double ffb = fa + fr.sa * 0.5 + fr.sb * 0.5;
                    if (fb < ffb)
                    {
                        ffb = Math.Pow(2, ffb);
                        ffb = (int)(ffb / 0.1 + 0.5) * 0.1;
                        fr.fb = (float)ffb;
                    }
                    // CalcFc runs for every switch to Mesa, whether or not fb was raised.
                    fr.CalcFc();
                }
                else if ((PEQcode)fr.code == PEQcode.Low_Pass || (PEQcode)fr.code == PEQcode.HighPass)
                {
                    // A raised-cosine low-pass or high-pass band keeps its gain at or below 0 dB.
                    if (fr.gain > 0) fr.gain = 0;
                }
            }
            // The magnitude plot is redrawn only for an enabled band. GetCurve still recomputes
            // either way.
            if (filter.enable != 0)
                refrash = true;

            // The type button takes the list text at once, without waiting for ChangeDel.
            btn_fcode.Text = name;
            // ChangeDel shows or hides the second-edge and gain controls for the new type.
            // GetLimit then sets the new bounds, and GetCurve recomputes the band.
            ChangeDel();            //调整最大最小值
            GetLimit();
            GetCurve();             // 计算滤波器系数并刷新滤波器图
            // The impulse plot is not redrawn here. The worker pass started by GetCurve redraws
            // it.
            if (refrash) ReDrawMage();
        }

        /// <summary>
        /// 当鼠标滑出滤波器选择框时选择框隐藏起来
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_focde_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the list with the mouse closes it without changing the band.
            ListBox listBox = (ListBox)sender;
            btn_fcode.Focus();  //按键获取焦点
            listBox.Hide();     //隐藏选择框
            listBox.Refresh();      //选择框数据更新
        }

        /// <summary>
        /// 导入 未使用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnImport_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 导出 未使用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnExport_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 导出FIR
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnFirExport_Click(object sender, EventArgs e)
        {
            // Exports the taps from the worker's most recent pass, together with the current
            // sample rate.
            ImExportBinary im = new ImExportBinary();
            // The array itself is handed over. A later CalcHn pass assigns a new array to
            // Fir.HnDsp and leaves this one as it is.
            im.tag = Fir.HnDsp;
            im.ExportFIR(SampleRate);
        }

        /// <summary>
        /// 生成滤波器，滤波器放在了数组的尾部
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddIIR_Click(object sender, EventArgs e)
        {
            // The new band is neither selected nor sent to the worker. The taps and combined curve
            // stay as they were until GetCurve runs again or the tap count or sample rate changes.
            Filter filter = new Filter();
            Filters.Add(filter);
            // The band's wave draws on the magnitude plot, like the waves built in ParaUpdata.
            WaveFltr waveFtr = new WaveFltr(pbMage);
            // IIR coefficients are computed before CalcGain, which uses them for the gain
            // response.
            DspAlgorithm.CalcAB(filter, SampleRate);
            waveFtr.CalcGain(filter);
            waveFtr.CalcCurveMage();
            // Insert at Filters.Count - 1, just before the combined-response wave, so that wave
            // stays at index Filters.Count and each band wave keeps the same index as its band.
            sumWaveMage.WaveFt.Insert(Filters.Count - 1, waveFtr);
            // The button row grows by one button, and every button's text and enabled state are
            // refreshed.
            panelFilter.SetFilterNum(Filters.Count);
            // The panel width changes with the button count, so it is centred again.
            panelFilter.Left = ((ClientSize.Width - panelFilter.Width) >> 1);
            for (int i = panelFilter.CountBt - 1; i >= 0; i--)
                ChangeBtnTextOrg(i);
        }

        /// <summary>
        /// 生成滤波器，滤波器放在了数组的尾部
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddRcos_Click(object sender, EventArgs e)
        {
            // Created with the default constructor's values. No CalcAB step is needed for a
            // raised-cosine band.
            FilterRcosine filter = new FilterRcosine();
            Filters.Add(filter);
            WaveFltr waveFtr = new WaveFltr(pbMage);
            // Gain and curve points are built at once, so the new band can be drawn without a
            // relayout.
            waveFtr.CalcGain(filter);
            waveFtr.CalcCurveMage();
            sumWaveMage.WaveFt.Insert(Filters.Count - 1, waveFtr);
            panelFilter.SetFilterNum(Filters.Count);
            panelFilter.Left = ((ClientSize.Width - panelFilter.Width) >> 1);
            for (int i = panelFilter.CountBt - 1; i >= 0; i--)
                ChangeBtnTextOrg(i);
        }
        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnReMove_Click(object sender, EventArgs e)
        {
            // Band 0 is never removed, so the list always keeps at least one band. Since TimeIndex
            // is at least 1 here, the decrement below still selects a valid band.
            if (TimeIndex <= 0) return;         // 第0的滤波器只用于滤波图的显示，不能修改
            if (TimeIndex >= Filters.Count) return; //该滤波器不能删除，是sum滤波器
            // The index is copied before the removals so both lists drop the same position.
            int x = TimeIndex;
            Filters.RemoveAt(x);
            // Remove the wave at the same index so Filters and WaveFt stay parallel and the
            // combined wave stays last.
            sumWaveMage.WaveFt.RemoveAt(x);
            // The button row shrinks and is centred and relabelled, as in the add handlers.
            panelFilter.SetFilterNum(Filters.Count);
            panelFilter.Left = ((ClientSize.Width - panelFilter.Width) >> 1);
            for (int i = panelFilter.CountBt - 1; i >= 0; i--)
                ChangeBtnTextOrg(i);
            // Example: removing band 3 of 5 selects band 2.
            TimeIndex--;
            // Recomputes the newly selected band and the sum, and wakes the worker so the taps
            // leave out the removed band.
            GetCurve();
            ReDrawMage();
            ReDrawTaps();
        }

        private void Contr_MouseDown(object sender, MouseEventArgs e)
        {
            // Moving focus to the label makes any text box being edited fire Leave, so its value
            // is applied.
            labelMagn.Focus();

            // 查找选择光标，如果不是光标，就查找滤波器曲线的选择
            if (sumWaveMage.Cursor_MouseDown_FindCursor(e))
            {
                // A cursor hit redraws without changing the selected band.
                ReDrawMage();
                ReDrawTaps();
                return;
            }

            // Returns the index of the band curve under the mouse.
            int x = sumWaveMage.Cursor_MouseDown_FindFt(e);
            // -1 means no curve was hit, so the selection is kept.
            if (x == -1) return;
            // Selecting by curve uses the same path as clicking that band's button.
            ButtonFilter_Click(x);
        }
        private void Contr_MouseUp(object sender, MouseEventArgs e)
        {
            // The final mouse position is applied before the cursor is released.
            Contr_Move(sender, e);
            // Releases the cursor held since mouse down.
            sumWaveMage.Cursor_MouseUp();
            // Only the magnitude plot is redrawn on release. A change in the final move has
            // already redrawn both plots.
            ReDrawMage();
        }
        private void Contr_MouseMove(object sender, MouseEventArgs e)
        {
            // Move events arrive with or without a button pressed. Cursor_Move decides whether the
            // band changes.
            Contr_Move(sender, e);
        }
        private void Contr_Move(object sender, MouseEventArgs e)
        {
            bool refreshFlag = false;

            // Dragging does nothing while no band is selected.
            if (TimeIndex < 0) return;
            if (TimeIndex < Filters.Count)
            {
                // Both casts are tried. A band of either kind is moved with its own Cursor_Move
                // overload.
                FilterBase filter = Filters[TimeIndex];
                Filter f = filter as Filter;
                FilterRcosine fr = filter as FilterRcosine;
                if (f != null)
                {
                    // Returns true when the drag changed the band, within the bounds in ftLimit.
                    refreshFlag = sumWaveMage.Cursor_Move(ref f, ftLimit, e);
                    if (refreshFlag)
                    {
                        // The panels are updated to show the dragged values, so they match the
                        // band.
                        panelFa.Value = f.f0;
                        panelSa.Value = f.SlopeOrQ;
                        panelGain.Value = f.gain;
                    }
                }
                if (fr != null)
                {
                    // Raised-cosine bands also carry fb and sb, which are copied to their panels.
                    refreshFlag = sumWaveMage.Cursor_Move(ref fr, ftLimit, e);
                    if (refreshFlag)
                    {
                        panelFa.Value = fr.fa;
                        panelFb.Value = fr.fb;
                        panelSa.Value = fr.sa;
                        panelSb.Value = fr.sb;
                        panelGain.Value = fr.gain;
                        // Moving a Mesa edge changes its own limits, so the edit panels are given
                        // new bounds.
                        if ((PEQcode)(fr.code) == PEQcode.Mesa) GetLimit();
                    }
                }
            }

            // A move that changes nothing does no recompute and no redraw.
            if (refreshFlag)
            {
                GetCurve();         // 计算滤波器系数并刷新滤波器图
                ReDrawMage();
                ReDrawTaps();
            }
        }

        /// <summary>
        /// 设置幅值和系数的显示比例
        /// </summary>
        private void SetComboBox()
        {
            // Magnitude scale labels from DefaultMage: "+15 --- -15dB" through "+60 --- -60dB".
            string[] s1 = new string[]
            {
                string.Format("+{0} --- -{0}dB",DefaultMage[0]), 
                string.Format("+{0} --- -{0}dB",DefaultMage[1]),
                string.Format("+{0} --- -{0}dB",DefaultMage[2]), 
                string.Format("+{0} --- -{0}dB",DefaultMage[3])
            };
            // The handler is detached while the items are filled, so setting Text does not rescale
            // the plot. The initial choices, ±15 dB and ±1, match the plot ranges set in FormInit.
            cbMage.SelectedIndexChanged -= CbMage_SelectedIndexChanged;
            cbMage.Items.Clear();
            cbMage.Items.AddRange(s1);
            cbMage.Text = s1[0];
            cbMage.SelectedIndexChanged += CbMage_SelectedIndexChanged;

            // The first two impulse scales use two decimals ("+0.01 --- -0.01"), and the rest use
            // one ("+0.1 --- -0.1" up to "+1.0 --- -1.0").
            s1 = new string[]
            {
                string.Format("+{0:F2} --- -{0:F2}",DefaultTaps[0]), 
                string.Format("+{0:F2} --- -{0:F2}",DefaultTaps[1]),
                string.Format("+{0:F1} --- -{0:F1}",DefaultTaps[2]),
                string.Format("+{0:F1} --- -{0:F1}",DefaultTaps[3]), 
                string.Format("+{0:F1} --- -{0:F1}",DefaultTaps[4])
            };
            cbTaps.SelectedIndexChanged -= CbTaps_SelectedIndexChanged;
            cbTaps.Items.Clear();
            cbTaps.Items.AddRange(s1);
            // s1[4] is "+1.0 --- -1.0", the ±1 range set on pbTaps in FormInit.
            cbTaps.Text = s1[4];
            cbTaps.SelectedIndexChanged += CbTaps_SelectedIndexChanged;
        }

        /// <summary>
        /// 幅值比例设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CbMage_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // SelectedIndex picks the dB range from DefaultMage. The plot runs from -range to
            // +range.
            float index = DefaultMage[comboBox.SelectedIndex];
            pbMage.YLMax = index;
            pbMage.YLMin = -index;
            GetLimit();
            // The range changed the mapping from dB to pixels, so every wave's point array is
            // rebuilt.
            sumWaveMage.CalcAllCurveMage();
            // The cursor is placed again for the new scale before the redraw.
            ChangeCur();
            ReDrawMage();
            ReDrawTaps();
        }

        /// <summary>
        /// 有限长的显示比例
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CbTaps_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            float index = DefaultTaps[comboBox.SelectedIndex];
            pbTaps.YLMax = index;
            pbTaps.YLMin = -index;
            // Only the impulse curve depends on this scale, so it alone is rebuilt from the
            // current taps.
            sumWaveTaps.WaveFt[0].CalcCurveTaps(ref Fir, SampleRate);
            ReDrawTaps();
        }
        public void Form_ResizeBegin(object sender, EventArgs e)
        {
            // Layout and magnitude redraws are skipped while the user drags the border.
            // ControlUpdata runs once when the drag ends.
            enReDraw = false;
        }
        public void Form_ReSizeEnd(object sender, EventArgs e)
        {
            //拖动标题栏时，控件不再出现绘制异常
            labelMagn.Focus();
            // Drawing is allowed again before the full layout and redraw below.
            enReDraw = true;
            // One relayout after the drag covers every size change made during it.
            ControlUpdata();
        }
        public void Form1_SizeChanged(object sender, System.EventArgs e)
        {
            // The client area can change size without a drag, so maximized and normal states both
            // re-enable drawing and relayout at once.
            if (this.WindowState == FormWindowState.Maximized)
            {
                state = WindowState;
                enReDraw = true;
                ControlUpdata();
            }
            else if (this.WindowState == FormWindowState.Minimized)
            {
                // No layout is computed while minimized, where the client area has no size.
                state = WindowState;
            }
            else
            {
                // Normal also covers a restore from minimized, which then gets a full relayout.
                state = FormWindowState.Normal;
                enReDraw = true;
                ControlUpdata();
            }
        }
        private void tbSample_Leave(object sender, EventArgs e)
        {
            // Moving focus first makes a Return press and a later Leave both parse the box.
            labelMagn.Focus();
            SetSample();
        }
        private void tbSample_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return applies the value. Other keys keep editing.
            if (e.KeyCode != Keys.Return) return;
            // Return applies the rate at once, without leaving the box.
            labelMagn.Focus();
            SetSample();
        }
        private void tbNum_Leave(object sender, EventArgs e)
        {
            // Same Leave-then-apply pattern as the sample rate box.
            labelMagn.Focus();
            SetTaps();
        }
        private void tbNum_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            labelMagn.Focus();
            SetTaps();
        }
        private void SetSample()
        {
            // Parses the rate box. A good value updates the impulse axis and starts a worker pass.
            TextBox tb = tbSample;
            int temp;
            // Text that is not an integer is replaced with the current rate, and nothing else
            // changes.
            if (!int.TryParse(tb.Text, out temp))
            {
                tb.Text = SampleRate.ToString();
                return;
            }
            // The worker reads SampleRate in its next CalcHn pass.
            SampleRate = temp;
            // Example: 384 taps at 44100 Hz gives an axis of about 8.71 ms.
            pbTaps.AxisMax = Taps * 1000f / SampleRate;
            // A new sample rate changes the FIR design, so the worker thread is woken.
            AutoEvent.Set();
            // The magnitude plot is redrawn with the existing band curves. The worker's pass
            // redraws the impulse plot.
            ReDrawMage();
        }
        private void SetTaps()
        {
            // Parses the tap box. A good value sets both Taps and Fir.Count, and the worker sizes
            // its next tap array from Taps.
            TextBox tb = tbNum;
            int temp;
            if (!int.TryParse(tb.Text, out temp))
            {
                // Text that is not an integer is replaced with the current tap count.
                tb.Text = Fir.Count.ToString();
                return;
            }
            // Taps and Fir.Count are kept equal, because CalcHn sizes its array from Taps.
            Taps = temp;
            // The FIR length follows the new tap count before the worker thread recomputes it.
            Fir.Count = temp;
            pbTaps.AxisMax = Taps * 1000f / SampleRate;
            // The worker rebuilds taps of the new length, and its ReDrawTaps shows them on the
            // rescaled axis.
            AutoEvent.Set();
        }
        private void FirFunc()
        {
            // The loop never exits. It ends only with the process, because the thread is a
            // background thread.
            while (true)
            {
                // AutoResetEvent lets one waiter through per Set and then resets. Several Set
                // calls made while CalcHn is running collapse into a single extra pass.
                AutoEvent.WaitOne();
                // 算滤波
                CalcHn();
            }
        }

        private void CalcHn()
        {
            // Runs on the worker thread. ReDrawTaps below marshals itself to the UI thread through
            // Invoke. The taps are computed into an array of their own, as SetTaps may meanwhile
            // give the FIR another length (and set the event for another pass).
            double[] hn = new double[Taps];
            // Builds taps of length Taps from all bands at the current sample rate.
            FirAlgorithm.CalcHn(ref hn, SampleRate, Filters);
            // The whole array is swapped in at once, so anything that already holds the old array
            // keeps the old taps.
            Fir.HnDsp = hn;
            // The last magnitude wave shows the response of the computed FIR taps.
            sumWaveMage.WaveFt[Filters.Count].CalcGain(ref Fir, SampleRate, 1);   // 滤波图计算

            // The shared wave's magnitude points and impulse curve are both rebuilt from the new
            // taps.
            sumWaveTaps.WaveFt[0].CalcCurveMage();
            sumWaveTaps.WaveFt[0].CalcCurveTaps(ref Fir, SampleRate);
            // Redraws from the worker thread. ReDrawTaps moves itself to the UI thread through
            // Invoke.
            ReDrawTaps();
            // 发送FIR冲击响应
            TwoValueMessage<int, double[]> msg = new TwoValueMessage<int, double[]>(SampleRate, Fir.HnDsp);
            // The message is tagged with the IntEnvPEQ source and carries the sample rate together
            // with the taps.
            P2P p = new P2P(MsgSource.IntEnvPEQ);
            // Delegate BeginInvoke sends the taps asynchronously, so the worker thread does not
            // wait for receivers. The null check skips sending when nothing is subscribed.
            MessageEvent?.BeginInvoke(p, MSG_TYPE.SHOW_FIR_HN, msg, null, null);
        }

        /// <summary>
        /// 私有成员参数，用于界面参数显示
        /// </summary>
        private static readonly float[] DefaultMage = new float[] { 15, 30, 45, 60 };
        /// <summary>
        /// Index 4 (±1) is the initial impulse scale chosen in SetComboBox.
        /// </summary>
        private static readonly float[] DefaultTaps = new float[] { 0.01f, 0.05f, 0.1f, 0.5f, 1f };

        /// <summary>
        /// Standard designer dispose. The worker thread is a background thread.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed here explicitly. base.Dispose disposes the form's
            // child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Form disposal releases the window and its controls after the container.
            base.Dispose(disposing);
        }

        /// <summary>
        /// 界面设计
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.cbMage = new System.Windows.Forms.ComboBox();
            this.cbTaps = new System.Windows.Forms.ComboBox();
            this.labelMagn = new SyveTro.LabelAngle();
            this.pbTaps = new SyveTro.PictureBoxFir();
            this.pbMage = new SyveTro.PictureBoxFilter();
            this.tbNum = new System.Windows.Forms.TextBox();
            this.tbSample = new System.Windows.Forms.TextBox();
            this.panelFilter = new SyveTro.PanelFilter();
            this.listBox_code = new System.Windows.Forms.ListBox();
            this.groupBoxDel = new SyveTro.GroupBoxEx(this.components);
            this.labelQb = new System.Windows.Forms.Label();
            this.labelSb = new System.Windows.Forms.Label();
            this.labelFb = new System.Windows.Forms.Label();
            this.panelSb = new SyveTro.PanelBtnUion();
            this.panelFb = new SyveTro.PanelBtnUion();
            this.btn_enable = new SyveTro.ButtonCheck();
            this.labelQa = new System.Windows.Forms.Label();
            this.labelGain = new System.Windows.Forms.Label();
            this.labelSa = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelFa = new System.Windows.Forms.Label();
            this.panelSa = new SyveTro.PanelBtnUion();
            this.panelGain = new SyveTro.PanelBtnUion();
            this.panelFa = new SyveTro.PanelBtnUion();
            this.btn_fcode = new System.Windows.Forms.Button();
            this.btnAddcos = new System.Windows.Forms.Button();
            this.btnReMove = new System.Windows.Forms.Button();
            this.btnFirExport = new System.Windows.Forms.Button();
            this.btnAddIIR = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbTaps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMage)).BeginInit();
            this.groupBoxDel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnImport
            // 
            this.btnImport.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnImport.FlatAppearance.BorderSize = 0;
            this.btnImport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnImport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImport.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnImport.ForeColor = System.Drawing.Color.LightGray;
            this.btnImport.Location = new System.Drawing.Point(6, 224);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(110, 25);
            this.btnImport.TabIndex = 64;
            this.btnImport.Text = "导入";
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Click += new System.EventHandler(this.BtnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnExport.FlatAppearance.BorderSize = 0;
            this.btnExport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnExport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExport.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExport.ForeColor = System.Drawing.Color.LightGray;
            this.btnExport.Location = new System.Drawing.Point(6, 255);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(110, 25);
            this.btnExport.TabIndex = 64;
            this.btnExport.Text = "导出";
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new System.EventHandler(this.BtnExport_Click);
            // 
            // cbMage
            // 
            this.cbMage.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.cbMage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbMage.Font = new System.Drawing.Font("微软雅黑", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbMage.ForeColor = System.Drawing.Color.LightGray;
            this.cbMage.FormattingEnabled = true;
            this.cbMage.Location = new System.Drawing.Point(5, 12);
            this.cbMage.Name = "cbMage";
            this.cbMage.Size = new System.Drawing.Size(110, 24);
            this.cbMage.TabIndex = 80;
            this.cbMage.Text = "+15 --- -15dB";
            this.cbMage.SelectedIndexChanged += new System.EventHandler(this.CbMage_SelectedIndexChanged);
            // 
            // cbTaps
            // 
            this.cbTaps.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.cbTaps.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbTaps.Font = new System.Drawing.Font("微软雅黑", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbTaps.ForeColor = System.Drawing.Color.LightGray;
            this.cbTaps.FormattingEnabled = true;
            this.cbTaps.Location = new System.Drawing.Point(5, 42);
            this.cbTaps.Name = "cbTaps";
            this.cbTaps.Size = new System.Drawing.Size(110, 24);
            this.cbTaps.TabIndex = 81;
            this.cbTaps.Text = "+0.01  ---  -0.01";
            this.cbTaps.SelectedIndexChanged += new System.EventHandler(this.CbTaps_SelectedIndexChanged);
            // 
            // labelMagn
            // 
            this.labelMagn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelMagn.BackColor = System.Drawing.Color.Black;
            this.labelMagn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelMagn.ForeColor = System.Drawing.Color.LightGray;
            this.labelMagn.Location = new System.Drawing.Point(6, 144);
            this.labelMagn.Margin = new System.Windows.Forms.Padding(2);
            this.labelMagn.Name = "labelMagn";
            this.labelMagn.Size = new System.Drawing.Size(69, 18);
            this.labelMagn.TabIndex = 74;
            this.labelMagn.Text = "Magnitude";
            // 
            // pbTaps
            // 
            this.pbTaps.AxisAv = 0F;
            this.pbTaps.AxisMax = 25000F;
            this.pbTaps.AxisMin = 10F;
            this.pbTaps.AxisUnit = null;
            this.pbTaps.Location = new System.Drawing.Point(125, 250);
            this.pbTaps.Name = "pbTaps";
            this.pbTaps.Size = new System.Drawing.Size(655, 160);
            this.pbTaps.TabIndex = 72;
            this.pbTaps.TabStop = false;
            this.pbTaps.YLEn = false;
            this.pbTaps.YLMax = 15F;
            this.pbTaps.YLMin = -15F;
            this.pbTaps.YLUnit = null;
            this.pbTaps.YREn = false;
            this.pbTaps.YRMax = 180F;
            this.pbTaps.YRMin = -180F;
            this.pbTaps.YRUnit = null;
            // 
            // pbMage
            // 
            this.pbMage.AxisAv = 0F;
            this.pbMage.AxisMax = 25000F;
            this.pbMage.AxisMin = 10F;
            this.pbMage.AxisUnit = null;
            this.pbMage.Location = new System.Drawing.Point(125, 2);
            this.pbMage.Name = "pbMage";
            this.pbMage.Size = new System.Drawing.Size(655, 240);
            this.pbMage.TabIndex = 60;
            this.pbMage.TabStop = false;
            this.pbMage.YLEn = false;
            this.pbMage.YLMax = 15F;
            this.pbMage.YLMin = -15F;
            this.pbMage.YLUnit = null;
            this.pbMage.YREn = false;
            this.pbMage.YRMax = 180F;
            this.pbMage.YRMin = -180F;
            this.pbMage.YRUnit = null;
            this.pbMage.Boder = true;
            // 
            // tbNum
            // 
            this.tbNum.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.tbNum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbNum.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tbNum.ForeColor = System.Drawing.Color.LightGray;
            this.tbNum.Location = new System.Drawing.Point(5, 72);
            this.tbNum.Name = "tbNum";
            this.tbNum.Size = new System.Drawing.Size(110, 25);
            this.tbNum.TabIndex = 82;
            this.tbNum.Text = "384";
            this.tbNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbNum_KeyDown);
            this.tbNum.Leave += new System.EventHandler(this.tbNum_Leave);
            // 
            // tbSample
            // 
            this.tbSample.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.tbSample.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbSample.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tbSample.ForeColor = System.Drawing.Color.LightGray;
            this.tbSample.Location = new System.Drawing.Point(5, 103);
            this.tbSample.Name = "tbSample";
            this.tbSample.Size = new System.Drawing.Size(110, 25);
            this.tbSample.TabIndex = 83;
            this.tbSample.Text = "48000";
            this.tbSample.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbSample.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbSample_KeyDown);
            this.tbSample.Leave += new System.EventHandler(this.tbSample_Leave);
            // 
            // panelFilter
            // 
            this.panelFilter.Location = new System.Drawing.Point(5, 415);
            this.panelFilter.Name = "panelFilter";
            this.panelFilter.Size = new System.Drawing.Size(775, 72);
            this.panelFilter.TabIndex = 0;
            // 
            // listBox_code
            // 
            this.listBox_code.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.listBox_code.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBox_code.Font = new System.Drawing.Font("宋体", 10F);
            this.listBox_code.ForeColor = System.Drawing.Color.LightGray;
            this.listBox_code.FormattingEnabled = true;
            this.listBox_code.Items.AddRange(new object[] {
            "AllPass",
            "BandPass",
            "BandStop",
            "HighPass",
            "HighShelving",
            "LowPass",
            "LowShelving",
            "Peaking"});
            this.listBox_code.Location = new System.Drawing.Point(83, 412);
            this.listBox_code.Name = "listBox_code";
            this.listBox_code.Size = new System.Drawing.Size(110, 104);
            this.listBox_code.TabIndex = 69;
            this.listBox_code.Visible = false;
            this.listBox_code.SelectedIndexChanged += new System.EventHandler(this.ListBox_fcode_SelectedIndexChanged);
            this.listBox_code.MouseLeave += new System.EventHandler(this.ListBox_focde_MouseLeave);
            // 
            // groupBoxDel
            // 
            this.groupBoxDel.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.groupBoxDel.BorderColor = System.Drawing.Color.Gray;
            this.groupBoxDel.Controls.Add(this.labelQb);
            this.groupBoxDel.Controls.Add(this.labelSb);
            this.groupBoxDel.Controls.Add(this.labelFb);
            this.groupBoxDel.Controls.Add(this.panelSb);
            this.groupBoxDel.Controls.Add(this.panelFb);
            this.groupBoxDel.Controls.Add(this.btn_enable);
            this.groupBoxDel.Controls.Add(this.labelQa);
            this.groupBoxDel.Controls.Add(this.labelGain);
            this.groupBoxDel.Controls.Add(this.labelSa);
            this.groupBoxDel.Controls.Add(this.labelType);
            this.groupBoxDel.Controls.Add(this.labelFa);
            this.groupBoxDel.Controls.Add(this.panelSa);
            this.groupBoxDel.Controls.Add(this.panelGain);
            this.groupBoxDel.Controls.Add(this.panelFa);
            this.groupBoxDel.Controls.Add(this.btn_fcode);
            this.groupBoxDel.Location = new System.Drawing.Point(1, 495);
            this.groupBoxDel.Name = "groupBoxDel";
            this.groupBoxDel.Size = new System.Drawing.Size(780, 65);
            this.groupBoxDel.TabIndex = 84;
            this.groupBoxDel.TabStop = false;
            // 
            // labelQb
            // 
            this.labelQb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelQb.AutoSize = true;
            this.labelQb.ForeColor = System.Drawing.Color.LightGray;
            this.labelQb.Location = new System.Drawing.Point(586, 9);
            this.labelQb.Name = "labelQb";
            this.labelQb.Size = new System.Drawing.Size(23, 12);
            this.labelQb.TabIndex = 66;
            this.labelQb.Text = "Q值";
            this.labelQb.Visible = false;
            // 
            // labelSb
            // 
            this.labelSb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelSb.AutoSize = true;
            this.labelSb.ForeColor = System.Drawing.Color.LightGray;
            this.labelSb.Location = new System.Drawing.Point(570, 9);
            this.labelSb.Name = "labelSb";
            this.labelSb.Size = new System.Drawing.Size(53, 12);
            this.labelSb.TabIndex = 65;
            this.labelSb.Text = "斜率 oct";
            this.labelSb.Visible = false;
            // 
            // labelFb
            // 
            this.labelFb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelFb.AutoSize = true;
            this.labelFb.ForeColor = System.Drawing.Color.LightGray;
            this.labelFb.Location = new System.Drawing.Point(464, 9);
            this.labelFb.Name = "labelFb";
            this.labelFb.Size = new System.Drawing.Size(29, 12);
            this.labelFb.TabIndex = 64;
            this.labelFb.Text = "频率";
            this.labelFb.Visible = false;
            // 
            // panelSb
            // 
            this.panelSb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panelSb.Av = 1F;
            this.panelSb.BackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.panelSb.Code = 0;
            this.panelSb.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelSb.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelSb.Location = new System.Drawing.Point(540, 24);
            this.panelSb.Margin = new System.Windows.Forms.Padding(0);
            this.panelSb.Name = "panelSb";
            this.panelSb.Size = new System.Drawing.Size(113, 35);
            this.panelSb.StepType = 0;
            this.panelSb.TabIndex = 68;
            this.panelSb.TabStop = false;
            this.panelSb.Value = 0F;
            // 
            // panelFb
            // 
            this.panelFb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panelFb.Av = 1F;
            this.panelFb.BackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.panelFb.Code = 0;
            this.panelFb.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelFb.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelFb.Location = new System.Drawing.Point(420, 24);
            this.panelFb.Margin = new System.Windows.Forms.Padding(0);
            this.panelFb.Name = "panelFb";
            this.panelFb.Size = new System.Drawing.Size(113, 35);
            this.panelFb.StepType = 0;
            this.panelFb.TabIndex = 67;
            this.panelFb.TabStop = false;
            this.panelFb.Value = 0F;
            // 
            // btn_enable
            // 
            this.btn_enable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_enable.BackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btn_enable.Checked = false;
            this.btn_enable.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btn_enable.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btn_enable.FlatAppearance.BorderSize = 0;
            this.btn_enable.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btn_enable.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btn_enable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_enable.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_enable.ForeColor = System.Drawing.Color.LightGray;
            this.btn_enable.Location = new System.Drawing.Point(5, 24);
            this.btn_enable.Name = "btn_enable";
            this.btn_enable.Size = new System.Drawing.Size(80, 35);
            this.btn_enable.TabIndex = 20;
            this.btn_enable.Text = "已启用";
            this.btn_enable.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btn_enable.UseVisualStyleBackColor = false;
            this.btn_enable.Visible = false;
            this.btn_enable.Click += new System.EventHandler(this.Btn_enable_Click);
            // 
            // labelQa
            // 
            this.labelQa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelQa.AutoSize = true;
            this.labelQa.ForeColor = System.Drawing.Color.LightGray;
            this.labelQa.Location = new System.Drawing.Point(346, 9);
            this.labelQa.Name = "labelQa";
            this.labelQa.Size = new System.Drawing.Size(23, 12);
            this.labelQa.TabIndex = 48;
            this.labelQa.Text = "Q值";
            this.labelQa.Visible = false;
            // 
            // labelGain
            // 
            this.labelGain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelGain.AutoSize = true;
            this.labelGain.ForeColor = System.Drawing.Color.LightGray;
            this.labelGain.Location = new System.Drawing.Point(694, 9);
            this.labelGain.Name = "labelGain";
            this.labelGain.Size = new System.Drawing.Size(47, 12);
            this.labelGain.TabIndex = 47;
            this.labelGain.Text = "增益 dB";
            this.labelGain.Visible = false;
            // 
            // labelSa
            // 
            this.labelSa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelSa.AutoSize = true;
            this.labelSa.ForeColor = System.Drawing.Color.LightGray;
            this.labelSa.Location = new System.Drawing.Point(330, 9);
            this.labelSa.Name = "labelSa";
            this.labelSa.Size = new System.Drawing.Size(53, 12);
            this.labelSa.TabIndex = 46;
            this.labelSa.Text = "斜率 oct";
            this.labelSa.Visible = false;
            // 
            // labelType
            // 
            this.labelType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelType.AutoSize = true;
            this.labelType.ForeColor = System.Drawing.Color.LightGray;
            this.labelType.Location = new System.Drawing.Point(122, 9);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(29, 12);
            this.labelType.TabIndex = 44;
            this.labelType.Text = "类型";
            this.labelType.Visible = false;
            // 
            // labelFa
            // 
            this.labelFa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelFa.AutoSize = true;
            this.labelFa.ForeColor = System.Drawing.Color.LightGray;
            this.labelFa.Location = new System.Drawing.Point(224, 9);
            this.labelFa.Name = "labelFa";
            this.labelFa.Size = new System.Drawing.Size(29, 12);
            this.labelFa.TabIndex = 45;
            this.labelFa.Text = "频率";
            this.labelFa.Visible = false;
            // 
            // panelSa
            // 
            this.panelSa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panelSa.Av = 1F;
            this.panelSa.BackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.panelSa.Code = 0;
            this.panelSa.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelSa.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelSa.Location = new System.Drawing.Point(300, 24);
            this.panelSa.Margin = new System.Windows.Forms.Padding(0);
            this.panelSa.Name = "panelSa";
            this.panelSa.Size = new System.Drawing.Size(113, 35);
            this.panelSa.StepType = 0;
            this.panelSa.TabIndex = 62;
            this.panelSa.TabStop = false;
            this.panelSa.Value = 0F;
            // 
            // panelGain
            // 
            this.panelGain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panelGain.Av = 1F;
            this.panelGain.BackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.panelGain.Code = 0;
            this.panelGain.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelGain.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelGain.Location = new System.Drawing.Point(660, 24);
            this.panelGain.Margin = new System.Windows.Forms.Padding(0);
            this.panelGain.Name = "panelGain";
            this.panelGain.Size = new System.Drawing.Size(113, 35);
            this.panelGain.StepType = 0;
            this.panelGain.TabIndex = 63;
            this.panelGain.TabStop = false;
            this.panelGain.Value = 0F;
            // 
            // panelFa
            // 
            this.panelFa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panelFa.Av = 1F;
            this.panelFa.BackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.panelFa.Code = 0;
            this.panelFa.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelFa.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelFa.Location = new System.Drawing.Point(180, 24);
            this.panelFa.Margin = new System.Windows.Forms.Padding(0);
            this.panelFa.Name = "panelFa";
            this.panelFa.Size = new System.Drawing.Size(113, 35);
            this.panelFa.StepType = 0;
            this.panelFa.TabIndex = 61;
            this.panelFa.TabStop = false;
            this.panelFa.Value = 0F;
            // 
            // btn_fcode
            // 
            this.btn_fcode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_fcode.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btn_fcode.FlatAppearance.BorderSize = 0;
            this.btn_fcode.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btn_fcode.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btn_fcode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_fcode.Font = new System.Drawing.Font("宋体", 9F);
            this.btn_fcode.ForeColor = System.Drawing.Color.LightGray;
            this.btn_fcode.Location = new System.Drawing.Point(93, 24);
            this.btn_fcode.Name = "btn_fcode";
            this.btn_fcode.Size = new System.Drawing.Size(80, 35);
            this.btn_fcode.TabIndex = 21;
            this.btn_fcode.Text = "Peaking";
            this.btn_fcode.UseVisualStyleBackColor = false;
            this.btn_fcode.Visible = false;
            this.btn_fcode.Click += new System.EventHandler(this.Btn_code_Click);
            // 
            // btnAddcos
            // 
            this.btnAddcos.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnAddcos.FlatAppearance.BorderSize = 0;
            this.btnAddcos.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnAddcos.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnAddcos.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddcos.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnAddcos.ForeColor = System.Drawing.Color.LightGray;
            this.btnAddcos.Location = new System.Drawing.Point(6, 351);
            this.btnAddcos.Name = "btnAddRcos";
            this.btnAddcos.Size = new System.Drawing.Size(110, 25);
            this.btnAddcos.TabIndex = 85;
            this.btnAddcos.Text = " 添加Rcosine";
            this.btnAddcos.UseVisualStyleBackColor = false;
            this.btnAddcos.Click += new System.EventHandler(this.BtnAddRcos_Click);
            // 
            // btnReMove
            // 
            this.btnReMove.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnReMove.FlatAppearance.BorderSize = 0;
            this.btnReMove.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnReMove.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnReMove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReMove.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnReMove.ForeColor = System.Drawing.Color.LightGray;
            this.btnReMove.Location = new System.Drawing.Point(6, 384);
            this.btnReMove.Name = "btnReMove";
            this.btnReMove.Size = new System.Drawing.Size(110, 25);
            this.btnReMove.TabIndex = 86;
            this.btnReMove.Text = "移除";
            this.btnReMove.UseVisualStyleBackColor = false;
            this.btnReMove.Click += new System.EventHandler(this.BtnReMove_Click);
            // 
            // btnFirExport
            // 
            this.btnFirExport.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnFirExport.FlatAppearance.BorderSize = 0;
            this.btnFirExport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnFirExport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnFirExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFirExport.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnFirExport.ForeColor = System.Drawing.Color.LightGray;
            this.btnFirExport.Location = new System.Drawing.Point(6, 287);
            this.btnFirExport.Name = "btnFirExport";
            this.btnFirExport.Size = new System.Drawing.Size(110, 25);
            this.btnFirExport.TabIndex = 87;
            this.btnFirExport.Text = "FIR导出";
            this.btnFirExport.UseVisualStyleBackColor = false;
            this.btnFirExport.Click += new System.EventHandler(this.BtnFirExport_Click);
            // 
            // btnAddIIR
            // 
            this.btnAddIIR.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnAddIIR.FlatAppearance.BorderSize = 0;
            this.btnAddIIR.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnAddIIR.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnAddIIR.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddIIR.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnAddIIR.ForeColor = System.Drawing.Color.LightGray;
            this.btnAddIIR.Location = new System.Drawing.Point(6, 319);
            this.btnAddIIR.Name = "btnAddIIR";
            this.btnAddIIR.Size = new System.Drawing.Size(110, 25);
            this.btnAddIIR.TabIndex = 88;
            this.btnAddIIR.Text = " 添加IIR";
            this.btnAddIIR.UseVisualStyleBackColor = false;
            this.btnAddIIR.Click += new System.EventHandler(this.BtnAddIIR_Click);
            // 
            // FormFirTool
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.btnAddIIR);
            this.Controls.Add(this.listBox_code);
            this.Controls.Add(this.btnFirExport);
            this.Controls.Add(this.btnReMove);
            this.Controls.Add(this.btnAddcos);
            this.Controls.Add(this.panelFilter);
            this.Controls.Add(this.tbSample);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.tbNum);
            this.Controls.Add(this.cbTaps);
            this.Controls.Add(this.cbMage);
            this.Controls.Add(this.labelMagn);
            this.Controls.Add(this.pbTaps);
            this.Controls.Add(this.pbMage);
            this.Controls.Add(this.groupBoxDel);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.ForeColor = System.Drawing.Color.DarkGray;
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "FormFirTool";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Tag = "";
            this.Text = "Fir Tool";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormFilterSet_Load);
            this.ResizeBegin += new System.EventHandler(this.Form_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.Form_ReSizeEnd);
            this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pbTaps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMage)).EndInit();
            this.groupBoxDel.ResumeLayout(false);
            this.groupBoxDel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// 函数指针
        /// </summary>
        private delegate void CallBackPara();
        /// <summary>
        /// Used to re-enter a drawing method on the UI thread through Invoke.
        /// </summary>
        private delegate void CallBackParaInt(int ch);
    }
}
