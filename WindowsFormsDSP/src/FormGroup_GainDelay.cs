/*
 * Shows one output group's gain and delay as two fader and text box pairs, plus two response plots
 * for the array morphing and EQ curves, laid out left to right in four column areas scaled by the
 * form's width. The constructors build the background picture box first and then each column into
 * it; each Add method ends by calling its Rechange method to size and place its controls. Edits
 * from a fader or text box reach ChangeObj by numeric code, and SetAv__ or SetDely then write
 * chanPara, call the group's UpdataGain and bring the other control of the pair into line.
 * PEQ_WAVE messages arriving in MessageProcess update a SumWave and redraw it, while the bypass
 * buttons post PEQ_WAVE messages out through MessageEvent and clicks on a plot raise PAGE_JUMP.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SyveTro;
using SOLLATIA;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
  /// <summary>
  /// Edits one GroupPre_and_Out's gain and delay through chanPara, taken from the group's prePara,
  /// or built by SetDefaultChanPara when no group is given.
  /// </summary>
  public class FormGroup_GainDelay : Form
  {
    /// <summary>
    /// Bitmap holding the column divider lines; ReDrawBack disposes it and builds a new one when it
    /// is missing, its size no longer matches pictureBox, or enReDrawBack is set.
    /// </summary>
    private Bitmap BackImage;
    /// <summary>
    /// Width scale against Width_Deft, never below 1. A form 1371 wide gives 1371 / 914 = 1.5,
    /// while a form 800 wide gives 1.0, so the layout grows but does not shrink.
    /// </summary>
    private double XBili = 1;
    private int Width_Deft = 914;
    /// <summary>
    /// The four column areas at the default width of 914: gain 0 to 93, delay 93 to 186, array 186
    /// to 436 and EQ 436 to 914. Only X and Width are read; the Rechange methods write the scaled
    /// values into Area_Real at the same index.
    /// </summary>
    private Rectangle[] Area_Deft = { new Rectangle(0, 0, 93, 0), new Rectangle(93, 0, 93, 0), new Rectangle(186, 0, 250, 0), new Rectangle(436, 0, 478, 0) };
    private Rectangle[] Area_Real = { new Rectangle(0, 0, 93, 0), new Rectangle(93, 0, 93, 0), new Rectangle(186, 0, 250, 0), new Rectangle(436, 0, 478, 0) };
    /// <summary>
    /// Gap kept above and below each divider line.
    /// </summary>
    private int LineMargin = 10;
    /// <summary>
    /// X positions of the three dividers, on the borders between the four areas; ReDrawBack scales
    /// them into LineX.
    /// </summary>
    private int[] LineX_Default = { 93, 186, 436 };
    private int[] LineX = { 93, 186, 436 };
    /// <summary>
    /// ReDraw does nothing while this is false; enReDrawBack below forces ReDrawBack to rebuild its
    /// bitmap.
    /// </summary>
    private bool enReDraw = true;
    private bool enReDrawBack = true;
    private PictureBox pictureBox;
    private PictureBoxFaderX pictureBoxGain_;
    private PictureBoxFaderX pictureBoxDelay;
    private PictureBoxFilter pictureBoxArray;
    private PictureBoxFilter pictureBoxFiltr;
    private PanelBtn PanelCheckArray;
    private PanelBtn PanelCheckFiltr;
    private TextBoxX TextBoxGain_;
    private TextBoxX TextBoxDelay;
    private Label LabelGain_;
    private Label LabelDelay;
    private Label LabelArray;
    private Label LabelFiltr;
    protected GroupPre_and_Out group;
    protected OutPrePara chanPara;
    /// <summary>
    /// One SumWave per plot; the array one is built for one curve, the EQ one for CountFt plus
    /// CountFD curves.
    /// </summary>
    protected SumWave sumWaveArray;
    protected SumWave sumWaveFiltr;
    /// <summary>
    /// Sender tag put into the P2P of outgoing bypass messages; only the group constructor sets it.
    /// </summary>
    protected MsgSource MsgSource;
    /// <summary>
    /// Outgoing message handler; when it is null, bypass clicks and plot clicks send nothing.
    /// </summary>
    public UserBaseMsgEvent MessageEvent;
    private IContainer components;

    /// <summary>
    /// Standalone constructor, with default parameters and no group.
    /// </summary>
    public FormGroup_GainDelay()
    {
      this.InitializeComponent();
      // Must run before the Add methods, since AddGain_ and AddDelay read chanPara.gain and
      // AddFilter reads CountFt and CountFD.
      this.SetDefaultChanPara();
      // Computed before the Add methods because each one calls its Rechange method, which scales
      // its area by XBili.
      this.XBili = this.Width >= this.Width_Deft ? (double) ((Control) this).Width / (double) this.Width_Deft : 1.0;
      // Comes first because every later control is added into pictureBox's Controls.
      this.AddPictureBox();
      this.AddGain_();
      this.AddDelay();
      this.AddArray();
      this.AddFilter();
      this.enReDraw = true;
      this.ReDraw();
      ((Form) this).Show();
    }

    /// <summary>
    /// Embeds the form inside parent as a borderless child that fills it, and edits the parameters
    /// of group g; g is only read here.
    /// </summary>
    public FormGroup_GainDelay(ref GroupPre_and_Out g, Control parent)
    {
      this.TopLevel = false;
      this.FormBorderStyle = FormBorderStyle.None;
      ((Control) this).Dock = DockStyle.Fill;
      ((Control) this).Parent = parent;
      // Takes the parent's size now so that Width is already right when XBili is computed below.
      this.ClientSize = parent.Size;
      ((Control) this).Location = new Point(0, 0);
      this.InitializeComponent();
      this.MsgSource = MsgSource.GainDelay;
      this.group = g;
      // The gain, delay and filter counts are all read from this object by the Add methods that
      // follow.
      this.chanPara = this.group.prePara;
      this.XBili = this.Width >= this.Width_Deft ? (double) ((Control) this).Width / (double) this.Width_Deft : 1.0;
      this.AddPictureBox();
      this.AddGain_();
      this.AddDelay();
      this.AddArray();
      this.AddFilter();
      this.enReDraw = true;
      this.ReDraw();
      ((Form) this).Show();
    }

    /// <summary>
    /// Builds the docked background picture box that holds every other control; clicking it forces
    /// a full relayout and redraw in PictureBox_Click.
    /// </summary>
    private void AddPictureBox()
    {
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (FormGroup_GainDelay));
      this.pictureBox = new PictureBox();
      ((ISupportInitialize) this.pictureBox).BeginInit();
      ((Control) this.pictureBox).Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      ((Control) this.pictureBox).BackColor = UserColor.DspxPageBack;
      ((PictureBox) this.pictureBox).BackgroundImage = (Image) componentResourceManager.GetObject("pictureBox.BackgroundImage");
      ((Control) this.pictureBox).Name = nameof (pictureBox);
      ((PictureBox) this.pictureBox).TabIndex = 26;
      ((PictureBox) this.pictureBox).TabStop = false;
      ((Control) this.pictureBox).Dock = DockStyle.Fill;
      ((Control) this.pictureBox).Click += new EventHandler(this.PictureBox_Click);
      ((Control) this).Controls.Add((Control) this.pictureBox);
      ((ISupportInitialize) this.pictureBox).EndInit();
      // Draws the dividers once the box is docked and added, so its size is known.
      this.ReDrawBack();
    }

    /// <summary>
    /// Builds the gain column: a fader with code 101 and a text box with code 100, both limited to
    /// -60 to 15 in steps of 0.1, and both feeding ChangeObj. The size and location set here are
    /// replaced by RechangeGain at the end.
    /// </summary>
    private void AddGain_()
    {
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (FormGroup_GainDelay));
      this.pictureBoxGain_ = new PictureBoxFaderX();
      ((ISupportInitialize) this.pictureBoxGain_).BeginInit();
      ((Control) this.pictureBoxGain_).BackColor = UserColor.DspxPageBack;
      ((Control) this.pictureBoxGain_).BackgroundImage = (Image) componentResourceManager.GetObject("pictureBoxGain_.BackgroundImage");
      ((Control) this.pictureBoxGain_).Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 134);
      ((Control) this.pictureBoxGain_).ForeColor = Color.LightGray;
      ((PictureBox) this.pictureBoxGain_).Image = (Image) componentResourceManager.GetObject("pictureBoxGain_.Image");
      ((Control) this.pictureBoxGain_).Location = new Point(34, 54);
      ((Control) this.pictureBoxGain_).MinimumSize = new Size(75, 152);
      ((Control) this.pictureBoxGain_).Name = "pictureBoxGain_";
      ((Control) this.pictureBoxGain_).Size = new Size(75, 300);
      ((PictureBox) this.pictureBoxGain_).TabIndex = 25;
      this.pictureBoxGain_.SetMaxMin(15f, -60f, 0.1f);
      // Starts from the current parameter so the fader shows the existing gain.
      this.pictureBoxGain_.Value = this.chanPara.gain.gain;
      this.pictureBoxGain_.Code = 101;
      this.pictureBoxGain_.ValueChange += new PictureBoxFaderX.ValueChangeDelegate(this.ChangeObj);
      ((Control) this.pictureBox).Controls.Add((Control) this.pictureBoxGain_);
      ((ISupportInitialize) this.pictureBoxGain_).EndInit();
      this.TextBoxGain_ = new TextBoxX();
      ((Control) this.TextBoxGain_).BackColor = UserColor.DspxFormBack;
      ((TextBox) this.TextBoxGain_).TextAlign = HorizontalAlignment.Center;
      // Code 100 is how ChangeObj tells text box edits apart from fader edits; values are shown
      // with one decimal and the dB unit.
      this.TextBoxGain_.SetCode(100, "{0:F1} {1}", "dB");
      this.TextBoxGain_.SetMaxMin(15f, -60f, 0.1f);
      this.TextBoxGain_.Value = this.chanPara.gain.gain;
      TextBoxX textBoxX = this.TextBoxGain_;
      // Delegate.Combine appends ChangeObj to any handlers already attached, just as += would.
      textBoxX.ValueChange = (UionValueChange) Delegate.Combine((Delegate) textBoxX.ValueChange, (Delegate) new UionValueChange(this.ChangeObj));
      ((Control) this.pictureBox).Controls.Add((Control) this.TextBoxGain_);
      this.LabelGain_ = new Label();
      this.LabelGain_.Text = "Group Gain";
      ((Control) this.LabelGain_).AutoSize = true;
      ((Control) this.pictureBox).Controls.Add((Control) this.LabelGain_);
      // Places the column at the current XBili scale.
      this.RechangeGain();
    }

    /// <summary>
    /// Builds the delay column the same way as the gain column: fader code 102, text box code 103,
    /// both limited to 0 to 0.1 in steps of 1E-05 and both feeding ChangeObj.
    /// </summary>
    private void AddDelay()
    {
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (FormGroup_GainDelay));
      this.pictureBoxDelay = new PictureBoxFaderX();
      ((ISupportInitialize) this.pictureBoxDelay).BeginInit();
      ((Control) this.pictureBoxDelay).BackColor = UserColor.DspxPageBack;
      ((Control) this.pictureBoxDelay).BackgroundImage = (Image) componentResourceManager.GetObject("pictureBoxDelay.BackgroundImage");
      ((Control) this.pictureBoxDelay).Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 134);
      ((Control) this.pictureBoxDelay).ForeColor = Color.LightGray;
      ((PictureBox) this.pictureBoxDelay).Image = (Image) componentResourceManager.GetObject("pictureBoxDelay.Image");
      ((Control) this.pictureBoxDelay).Location = new Point(34, 54);
      ((Control) this.pictureBoxDelay).MinimumSize = new Size(75, 152);
      ((Control) this.pictureBoxDelay).Name = "pictureBoxDelay";
      ((Control) this.pictureBoxDelay).Size = new Size(75, 300);
      ((PictureBox) this.pictureBoxDelay).TabIndex = 25;
      this.pictureBoxDelay.SetMaxMin(0.1f, 0.0f, 1E-05f);
      this.pictureBoxDelay.Value = this.chanPara.gain.delay;
      this.pictureBoxDelay.Code = 102;
      this.pictureBoxDelay.ValueChange += new PictureBoxFaderX.ValueChangeDelegate(this.ChangeObj);
      ((Control) this.pictureBox).Controls.Add((Control) this.pictureBoxDelay);
      ((ISupportInitialize) this.pictureBoxDelay).EndInit();
      this.TextBoxDelay = new TextBoxX();
      ((Control) this.TextBoxDelay).BackColor = UserColor.DspxFormBack;
      ((TextBox) this.TextBoxDelay).TextAlign = HorizontalAlignment.Center;
      // Two decimals with the mS unit; this text box also gets an Av of 1000 below, which the gain
      // text box does not.
      this.TextBoxDelay.SetCode(103, "{0:F2} {1}", "mS");
      this.TextBoxDelay.SetMaxMin(0.1f, 0.0f, 1E-05f);
      this.TextBoxDelay.Av = 1000f;
      this.TextBoxDelay.Value = this.chanPara.gain.delay;
      TextBoxX textBoxX = this.TextBoxDelay;
      textBoxX.ValueChange = (UionValueChange) Delegate.Combine((Delegate) textBoxX.ValueChange, (Delegate) new UionValueChange(this.ChangeObj));
      ((Control) this.pictureBox).Controls.Add((Control) this.TextBoxDelay);
      this.LabelDelay = new Label();
      this.LabelDelay.Text = "Group Delay";
      ((Control) this.LabelDelay).AutoSize = true;
      ((Control) this.pictureBox).Controls.Add((Control) this.LabelDelay);
      this.RechangeDelay();
    }

    /// <summary>
    /// Builds the array morphing plot: x axis 20 to 20000, left axis -36 to 36, with the axis
    /// labels turned off. A click on it raises PAGE_JUMP with 1, and the B button toggles bypass
    /// for its single curve.
    /// </summary>
    private void AddArray()
    {
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (FormGroup_GainDelay));
      this.pictureBoxArray = new PictureBoxFilter();
      ((ISupportInitialize) this.pictureBoxArray).BeginInit();
      ((Control) this.pictureBoxArray).BackColor = UserColor.DspxEQBack;
      ((Control) this.pictureBoxArray).BackgroundImage = (Image) componentResourceManager.GetObject("pictureBoxArray.BackgroundImage");
      ((Control) this.pictureBoxArray).Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 134);
      ((Control) this.pictureBoxArray).ForeColor = Color.LightGray;
      ((PictureBox) this.pictureBoxArray).Image = (Image) componentResourceManager.GetObject("pictureBoxArray.Image");
      ((Control) this.pictureBoxArray).Location = new Point(34, 54);
      ((Control) this.pictureBoxArray).MinimumSize = new Size(75, 152);
      ((Control) this.pictureBoxArray).Name = "pictureBoxArray";
      ((Control) this.pictureBoxArray).Size = new Size(75, 300);
      ((PictureBox) this.pictureBoxArray).TabIndex = 25;
      ((PictureBoxOscope) this.pictureBoxArray).AxisMax = 20000f;
      ((PictureBoxOscope) this.pictureBoxArray).AxisMin = 20f;
      ((PictureBoxOscope) this.pictureBoxArray).YLMax = 36f;
      ((PictureBoxOscope) this.pictureBoxArray).YLMin = -36f;
      ((PictureBoxOscope) this.pictureBoxArray).YLEn = false;
      ((PictureBoxOscope) this.pictureBoxArray).YREn = false;
      ((PictureBoxOscope) this.pictureBoxArray).XEn = false;
      ((Control) this.pictureBoxArray).Click += new EventHandler(this.PictureBox_Click);
      ((Control) this.pictureBox).Controls.Add((Control) this.pictureBoxArray);
      ((ISupportInitialize) this.pictureBoxArray).EndInit();
      this.PanelCheckArray = PanelBtn.Square(20, 26, new EventHandler(this.BtnBypassArray_Click));
      ((Control) this.PanelCheckArray).Text = "B";
      ((Control) this.pictureBox).Controls.Add((Control) this.PanelCheckArray);
      this.LabelArray = new Label();
      this.LabelArray.Text = "Array Morphing";
      ((Control) this.LabelArray).AutoSize = true;
      ((Control) this.pictureBox).Controls.Add((Control) this.LabelArray);
      // EnSum is set before Set and SetWaveBase, and the base gain is calculated as
      // "ArrayMorphing" before RechangeArray draws curves from it.
      this.sumWaveArray = new SumWave();
      this.sumWaveArray.EnSum = true;
      this.sumWaveArray.Set(1, 1, 0, this.pictureBoxArray, null, null);
      this.sumWaveArray.SetWaveBase();
      this.sumWaveArray.WaveBase.CalcGain("ArrayMorphing");
      this.RechangeArray();
    }

    /// <summary>
    /// Builds the EQ plot like the array plot, but with a -24 to 24 left axis, axis labels on, and
    /// one curve for each of CountFt plus CountFD filters; a click raises PAGE_JUMP with 2.
    /// </summary>
    private void AddFilter()
    {
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (FormGroup_GainDelay));
      this.pictureBoxFiltr = new PictureBoxFilter();
      ((ISupportInitialize) this.pictureBoxFiltr).BeginInit();
      ((Control) this.pictureBoxFiltr).BackColor = UserColor.DspxEQBack;
      ((Control) this.pictureBoxFiltr).BackgroundImage = (Image) componentResourceManager.GetObject("pictureBoxFiltr.BackgroundImage");
      ((Control) this.pictureBoxFiltr).Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 134);
      ((Control) this.pictureBoxFiltr).ForeColor = Color.LightGray;
      ((PictureBox) this.pictureBoxFiltr).Image = (Image) componentResourceManager.GetObject("pictureBoxFiltr.Image");
      ((Control) this.pictureBoxFiltr).Location = new Point(34, 54);
      ((Control) this.pictureBoxFiltr).MinimumSize = new Size(75, 152);
      ((Control) this.pictureBoxFiltr).Name = "pictureBoxFiltr";
      ((Control) this.pictureBoxFiltr).Size = new Size(75, 300);
      ((PictureBox) this.pictureBoxFiltr).TabIndex = 25;
      ((PictureBoxOscope) this.pictureBoxFiltr).AxisMax = 20000f;
      ((PictureBoxOscope) this.pictureBoxFiltr).AxisMin = 20f;
      ((PictureBoxOscope) this.pictureBoxFiltr).YLMax = 24f;
      ((PictureBoxOscope) this.pictureBoxFiltr).YLMin = -24f;
      ((PictureBoxOscope) this.pictureBoxFiltr).YLEn = true;
      ((PictureBoxOscope) this.pictureBoxFiltr).YREn = false;
      ((PictureBoxOscope) this.pictureBoxFiltr).XEn = true;
      ((Control) this.pictureBoxFiltr).Click += new EventHandler(this.PictureBox_Click);
      ((Control) this.pictureBox).Controls.Add((Control) this.pictureBoxFiltr);
      ((ISupportInitialize) this.pictureBoxFiltr).EndInit();
      this.PanelCheckFiltr = PanelBtn.Square(20, 26, new EventHandler(this.BtnBypassFiltr_Click));
      ((Control) this.PanelCheckFiltr).Text = "B";
      ((Control) this.pictureBox).Controls.Add((Control) this.PanelCheckFiltr);
      this.LabelFiltr = new Label();
      this.LabelFiltr.Text = "EQ Section";
      ((Control) this.LabelFiltr).AutoSize = true;
      ((Control) this.pictureBox).Controls.Add((Control) this.LabelFiltr);
      this.sumWaveFiltr = new SumWave();
      this.sumWaveFiltr.EnSum = true;
      // With the default parameters CountFt is 8, so the curve count is 8 plus whatever CountFD
      // holds.
      this.sumWaveFiltr.Set(this.chanPara.CountFt + this.chanPara.CountFD, 1, 0, this.pictureBoxFiltr, null, null);
      this.sumWaveFiltr.SetWaveBase();
      this.sumWaveFiltr.WaveBase.CalcGain("EQ");
      this.RechangeFilter();
    }

    /// <summary>
    /// Paints the background bitmap of divider lines behind every other control.
    /// </summary>
    private void ReDrawBack()
    {
      // && binds tighter than ||, so this returns when a bitmap of the right size exists and
      // enReDrawBack is false, or when the box has zero width or height; a Bitmap cannot be built
      // with a zero size.
      if (this.BackImage != null && !(((Image) this.BackImage).Size != ((Control) this.pictureBox).Size) && !this.enReDrawBack || ((Control) this.pictureBox).Width <= 0 || ((Control) this.pictureBox).Height <= 0)
        return;
      // The old bitmap is disposed before it is replaced so its memory is not left to the
      // finalizer.
      if (this.BackImage != null)
      {
        ((Image) this.BackImage).Dispose();
        this.BackImage = (Bitmap) null;
      }
      this.BackImage = new Bitmap(((Control) this.pictureBox).Width, ((Control) this.pictureBox).Height);
      Graphics graphics = Graphics.FromImage((Image) this.BackImage);
      graphics.SmoothingMode = SmoothingMode.HighSpeed;
      graphics.Clear(((Control) this.pictureBox).BackColor);
      // Each line runs from LineMargin down to Height - LineMargin.
      int y = ((Control) this.pictureBox).Height - this.LineMargin;
      Pen pen = new Pen(UserColor.DspxPageLine, 1f);
      double xbili = this.XBili;
      // With XBili 1.5 the lines move to 139, 279 and 654, matching the scaled X of the delay,
      // array and EQ areas.
      this.LineX[0] = (int) ((double) this.LineX_Default[0] * xbili);
      this.LineX[1] = (int) ((double) this.LineX_Default[1] * xbili);
      this.LineX[2] = (int) ((double) this.LineX_Default[2] * xbili);
      graphics.DrawLine(pen, this.LineX[0], this.LineMargin, this.LineX[0], y);
      graphics.DrawLine(pen, this.LineX[1], this.LineMargin, this.LineX[1], y);
      graphics.DrawLine(pen, this.LineX[2], this.LineMargin, this.LineX[2], y);
      ((Control) this.pictureBox).BackgroundImage = (Image) this.BackImage;
    }

    /// <summary>
    /// Draws the summed array curve into a transparent bitmap one pixel larger than the plot's
    /// Curve area in each direction and hands it to the plot; it returns when that area is empty.
    /// </summary>
    private void ReDrawArray()
    {
      if (((PictureBoxOscope) this.pictureBoxArray).Curve.Width <= 0 || ((PictureBoxOscope) this.pictureBoxArray).Curve.Height <= 0)
        return;
      Bitmap img = new Bitmap(((PictureBoxOscope) this.pictureBoxArray).Curve.Width + 1, ((PictureBoxOscope) this.pictureBoxArray).Curve.Height + 1);
      Graphics g = Graphics.FromImage((Image) img);
      g.Clear(Color.Transparent);
      g.SmoothingMode = SmoothingMode.AntiAlias;
      this.sumWaveArray.DrawMage(g, -1, 0);
      // The bitmap is disposed right after this call, so ReDraw has to finish using it within the
      // call.
      this.pictureBoxArray.ReDraw(img);
      g.Dispose();
      ((Image) img).Dispose();
    }

    /// <summary>
    /// Same as ReDrawArray, for the EQ plot and sumWaveFiltr.
    /// </summary>
    private void ReDrawFiltr()
    {
      if (((PictureBoxOscope) this.pictureBoxFiltr).Curve.Width <= 0 || ((PictureBoxOscope) this.pictureBoxFiltr).Curve.Height <= 0)
        return;
      Bitmap img = new Bitmap(((PictureBoxOscope) this.pictureBoxFiltr).Curve.Width + 1, ((PictureBoxOscope) this.pictureBoxFiltr).Curve.Height + 1);
      Graphics g = Graphics.FromImage((Image) img);
      g.Clear(Color.Transparent);
      g.SmoothingMode = SmoothingMode.AntiAlias;
      this.sumWaveFiltr.DrawMage(g, -1, 0);
      this.pictureBoxFiltr.ReDraw(img);
      g.Dispose();
      ((Image) img).Dispose();
    }

    /// <summary>
    /// Redraws the background and both plots, in that order; when called from another thread it
    /// re-calls itself through Invoke on the UI thread.
    /// </summary>
    private void ReDraw()
    {
      if (this.InvokeRequired)
      {
        this.Invoke((Delegate) new VoidFuncVoidEvent(this.ReDraw));
      }
      else
      {
        if (!this.enReDraw)
          return;
        this.ReDrawBack();
        this.ReDrawArray();
        this.ReDrawFiltr();
      }
    }

    /// <summary>
    /// Default parameters for the standalone constructor: gain bypassed, eight filters, the default
    /// FD array, and a 768 Fir that is switched off.
    /// </summary>
    private void SetDefaultChanPara()
    {
      this.chanPara = new OutPrePara();
      this.chanPara.GainType = GainType.GainBypass;
      this.chanPara.gain.start = 1;
      this.chanPara.CountFt = 8;
      this.chanPara.FdArry = FirDescribe.Default_x5();
      this.chanPara.Contour = new FilterLFContour();
      this.chanPara.Factor = new FilterZoomFactor();
      this.chanPara.fir = new Fir(768);
      this.chanPara.fir.enable = (byte) 0;
    }

    /// <summary>
    /// Switches to another group and shows its gain and delay in both pairs of controls; the plots
    /// are left as they are. If setting Value raises ValueChange, SetAv__ and SetDely return at
    /// once, because chanPara already holds the new value.
    /// </summary>
    public void SetGroup(GroupPre_and_Out g)
    {
      this.group = g;
      this.chanPara = this.group.prePara;
      this.pictureBoxGain_.Value = this.chanPara.gain.gain;
      this.TextBoxGain_.Value = this.chanPara.gain.gain;
      this.pictureBoxDelay.Value = this.chanPara.gain.delay;
      this.TextBoxDelay.Value = this.chanPara.gain.delay;
    }

    private void ReChangeControls()
    {
      int num1 = 20;
      int num2 = this.Width / 3 - (num1 + num1);
      int height = this.Height;
    }

    /// <summary>
    /// Scales area 0 and fits the gain column into it with 9 pixels on each side. At XBili 1 that
    /// gives a width of 93 - 18 = 75; the text box sits at y 10 with a height of 20, the fader runs
    /// from y 35 to Height - 20, and the label sits at Height - 19.
    /// </summary>
    private void RechangeGain()
    {
      Area_Real[0].X = (int) ((double) this.Area_Deft[0].X * this.XBili);
      Area_Real[0].Width = (int) ((double) this.Area_Deft[0].Width * this.XBili);
      int num1 = 9;
      int width = this.Area_Real[0].Width - num1 - num1;
      ((Control) this.pictureBoxGain_).Size = new Size(width, this.Height - 35 - 20);
      ((Control) this.pictureBoxGain_).Location = new Point(this.Area_Real[0].X + num1, 35);
      ((Control) this.TextBoxGain_).Size = new Size(width, 20);
      ((Control) this.TextBoxGain_).Location = new Point(this.Area_Real[0].X + num1, 10);
      // Subtraction binds tighter than >>, so the label is centred: an area 93 wide and a label 70
      // wide give an offset of 23 >> 1 = 11.
      this.LabelGain_.Location = new Point(this.Area_Real[0].X + (this.Area_Real[0].Width - this.LabelGain_.Width >> 1), this.Height - 24 + 5);
    }

    /// <summary>
    /// Same as RechangeGain, for area 1 and the delay controls.
    /// </summary>
    private void RechangeDelay()
    {
      Area_Real[1].X = (int) ((double) this.Area_Deft[1].X * this.XBili);
      Area_Real[1].Width = (int) ((double) this.Area_Deft[1].Width * this.XBili);
      int num1 = 9;
      int width = this.Area_Real[1].Width - num1 - num1;
      ((Control) this.pictureBoxDelay).Size = new Size(width, this.Height - 35 - 20);
      ((Control) this.pictureBoxDelay).Location = new Point(this.Area_Real[1].X + num1, 35);
      ((Control) this.TextBoxDelay).Size = new Size(width, 20);
      ((Control) this.TextBoxDelay).Location = new Point(this.Area_Real[1].X + num1, 10);
      this.LabelDelay.Location = new Point(this.Area_Real[1].X + (this.Area_Real[1].Width - this.LabelDelay.Width >> 1), this.Height - 24 + 5);
    }

    /// <summary>
    /// Scales area 2 and fits the plot into it with 15 pixels on each side, from y 10 down to 24
    /// pixels above the bottom; the B button and the label share that bottom strip, with the label
    /// 25 pixels right of the button. At XBili 1 the plot starts at x 201 and is 220 wide.
    /// </summary>
    private void RechangeArray()
    {
      Area_Real[2].X = (int) ((double) this.Area_Deft[2].X * this.XBili);
      Area_Real[2].Width = (int) ((double) this.Area_Deft[2].Width * this.XBili);
      int num1 = 15;
      int num2 = this.Area_Real[2].Width - num1 - num1;
      ((PictureBoxOscope) this.pictureBoxArray).Set(new Point(this.Area_Real[2].X + num1, 10), new Size(num2, this.Height - 10 - 24), new Size(5, 32), new Size(5, 24));
      ((Control) this.PanelCheckArray).Location = new Point(this.Area_Real[2].X + num1, this.Height - 24 + 2);
      this.LabelArray.Location = new Point(this.Area_Real[2].X + num1 + 25, this.Height - 24 + 5);
      // The curves are recalculated for the new plot size before they are summed, so the next
      // ReDrawArray draws at the right scale.
      this.sumWaveArray.WaveBase.CalcCurveMage();
      this.sumWaveArray.WaveCh[0].CalcSumChan();
    }

    /// <summary>
    /// Same layout as RechangeArray for area 3; at XBili 1 the plot starts at x 451 and is 448
    /// wide.
    /// </summary>
    private void RechangeFilter()
    {
      Area_Real[3].X = (int) ((double) this.Area_Deft[3].X * this.XBili);
      Area_Real[3].Width = (int) ((double) this.Area_Deft[3].Width * this.XBili);
      int num1 = 15;
      int num2 = this.Area_Real[3].Width - num1 - num1;
      ((PictureBoxOscope) this.pictureBoxFiltr).Set(new Point(this.Area_Real[3].X + num1, 10), new Size(num2, this.Height - 10 - 24), new Size(24, 32), new Size(12, 24));
      ((Control) this.PanelCheckFiltr).Location = new Point(this.Area_Real[3].X + num1, this.Height - 24 + 2);
      this.LabelFiltr.Location = new Point(this.Area_Real[3].X + num1 + 25, this.Height - 24 + 5);
      this.sumWaveFiltr.WaveBase.CalcCurveMage();
      // Each filter curve is recalculated before CalcSumChan adds them up, so the sum uses the new
      // size.
      for (int index = 0; index < this.sumWaveFiltr.WaveFt.Count; ++index)
        this.sumWaveFiltr.WaveFt[index].CalcCurveMage();
      this.sumWaveFiltr.WaveCh[0].CalcSumChan();
    }

    private void ChangeLanguage()
    {
    }

    /// <summary>
    /// Handles messages from other pages and always returns 0. For PEQ_WAVE, value1 picks the plot
    /// (0 for array, 1 for EQ, anything else ignored), value2 is the index passed to SetArray or
    /// SetFiltr, and value3 carries the SumWave data.
    /// </summary>
    public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
    {
      switch (cmd)
      {
        case MSG_TYPE.Language:
          this.ChangeLanguage();
          break;
        case MSG_TYPE.PEQ_WAVE:
          // A message of any other type gives null here and is ignored.
          ThreeValueMessage<int, int, SumWave> threeValueMessage = msg as ThreeValueMessage<int, int, SumWave>;
          if (threeValueMessage != null)
          {
            // Invoke blocks the sender until the update and redraw finish on the UI thread, and it
            // needs the form's handle to exist.
            if (threeValueMessage.value1 == 0)
            {
              // Invoke blocks the sender until the update and redraw finish on the UI thread, and it
              // needs the form's handle to exist.
              this.Invoke((Delegate) new Action(() =>
              {
                this.sumWaveArray.SetArray(threeValueMessage.value2, threeValueMessage.value3);
                // A negative index also copies the bypass state into the B button; the bypass
                // buttons send -2 for this.
                if (threeValueMessage.value2 < 0)
                  this.PanelCheckArray.Checked = threeValueMessage.value3.Bypass;
                this.ReDrawArray();
              }));
            }
            if (threeValueMessage.value1 == 1)
            {
              this.Invoke((Delegate) new Action(() =>
              {
                this.sumWaveFiltr.SetFiltr(threeValueMessage.value2, threeValueMessage.value3);
                if (threeValueMessage.value2 < 0)
                  this.PanelCheckFiltr.Checked = threeValueMessage.value3.Bypass;
                this.ReDrawFiltr();
              }));
            }
          }
          break;
      }
      return 0;
    }

    /// <summary>
    /// Routes control edits by code: 100 (gain text box) and 103 (delay text box) pass First_,
    /// while 101 (gain fader) and 102 (delay fader) pass Second. Each switch matches at most one
    /// code, and other codes do nothing.
    /// </summary>
    protected void ChangeObj(int code, float value)
    {
      switch (code)
      {
        case 100:
          this.SetAv__(EventSource.First_, value);
          break;
      }
      switch (code)
      {
        case 101:
          this.SetAv__(EventSource.Second, value);
          break;
      }
      switch (code)
      {
        case 102:
          this.SetDely(EventSource.Second, value);
          break;
      }
      switch (code)
      {
        case 103:
          this.SetDely(EventSource.First_, value);
          break;
      }
    }

    /// <summary>
    /// Sets the group gain on the UI thread, re-calling itself through Invoke when needed. After
    /// the write, First_ updates only the fader, Second updates only the text box, and any other
    /// source updates both.
    /// </summary>
    protected void SetAv__(EventSource es, float val)
    {
      if (this.InvokeRequired)
      {
        FormGroup_GainDelay.DelegateFloat method = new FormGroup_GainDelay.DelegateFloat(this.SetAv__);
        this.Invoke((Delegate) method, (object) es, (object) val);
      }
      else
      {
        // The exact-equality return skips repeated writes, and it ends the loop when setting the
        // other control raises ValueChange back into ChangeObj.
        if ((double) this.chanPara.gain.gain == (double) val)
          return;
        this.chanPara.gain.gain = val;
        // chanPara is written first, so UpdataGain sees the new gain.
        this.group.UpdataGain(DestGrop.OutPre, 0, 0, GainOp.OpGain_);
        if (es != EventSource.First_)
          this.TextBoxGain_.Value = val;
        if (es == EventSource.Second)
          return;
        this.pictureBoxGain_.Value = val;
      }
    }

    /// <summary>
    /// Same flow as SetAv__ for the delay, with GainOp.OpDelay passed to UpdataGain.
    /// </summary>
    protected void SetDely(EventSource es, float val)
    {
      if (this.InvokeRequired)
      {
        FormGroup_GainDelay.DelegateFloat method = new FormGroup_GainDelay.DelegateFloat(this.SetDely);
        this.Invoke((Delegate) method, (object) es, (object) val);
      }
      else
      {
        if ((double) this.chanPara.gain.delay == (double) val)
          return;
        this.chanPara.gain.delay = val;
        this.group.UpdataGain(DestGrop.OutPre, 0, 0, GainOp.OpDelay);
        if (es != EventSource.First_)
          this.TextBoxDelay.Value = val;
        if (es == EventSource.Second)
          return;
        this.pictureBoxDelay.Value = val;
      }
    }

    /// <summary>
    /// Logs the closing group's Ident, or null when the form was built without a group.
    /// </summary>
    private void FormGainDelay_FormClosed(object sender, FormClosedEventArgs e) => Console.WriteLine("{0}:FormGainDelay Closed", this.group != null ? (object) this.group.Ident : (object) null);

    /// <summary>
    /// Scales and re-places all four columns for the new width, then redraws everything.
    /// </summary>
    private void FormGainDelay_Resize(object sender, EventArgs e)
    {
      // Resize can arrive before AddPictureBox has run; there is nothing to place then.
      if (this.pictureBox == null)
        return;
      // A form narrower than Width_Deft keeps the default layout, because XBili stays at 1.
      this.XBili = this.Width >= this.Width_Deft ? (double) ((Control) this).Width / (double) this.Width_Deft : 1.0;
      this.RechangeGain();
      this.RechangeDelay();
      this.RechangeArray();
      this.RechangeFilter();
      this.enReDraw = true;
      this.ReDraw();
    }

    /// <summary>
    /// A click on the background redoes the whole layout and forces a new background bitmap. A
    /// click on a plot raises PAGE_JUMP with 1 for the array plot or 2 for the EQ plot; any other
    /// sender does nothing.
    /// </summary>
    private void PictureBox_Click(object sender, EventArgs e)
    {
      Console.WriteLine(nameof (PictureBox_Click));
      if (sender == this.pictureBox)
      {
        this.RechangeGain();
        this.RechangeDelay();
        this.RechangeArray();
        this.RechangeFilter();
        this.enReDraw = true;
        this.enReDrawBack = true;
        this.ReDraw();
      }
      else
      {
        int num = 0;
        if (sender == this.pictureBoxArray)
          num = 1;
        if (sender == this.pictureBoxFiltr)
          num = 2;
        if (num == 0)
          return;
        UserBaseMsgEvent messageEvent = this.MessageEvent;
        if (messageEvent == null)
          return;
        // Raised synchronously on the UI thread, with General as the source.
        messageEvent(new P2P(MsgSource.General), MSG_TYPE.PAGE_JUMP, (BaseMessage) new OneValueMessage<int>(num));
      }
    }

    /// <summary>
    /// Copies the button's checked state into the array SumWave and redraws it, then posts PEQ_WAVE
    /// with value1 0 and index -2. A receiver's MessageProcess takes -2 as the cue to copy Bypass
    /// into its own button.
    /// </summary>
    private void BtnBypassArray_Click(object sender, EventArgs e)
    {
      this.sumWaveArray.Bypass = ((PanelBtn) sender).Checked;
      this.ReDrawArray();
      ThreeValueMessage<int, int, SumWave> threeValueMessage = new ThreeValueMessage<int, int, SumWave>(0, -2, this.sumWaveArray);
      P2P p = new P2P(this.MsgSource);
      UserBaseMsgEvent messageEvent = this.MessageEvent;
      if (messageEvent == null)
        return;
      // BeginInvoke raises the handler off the UI thread and does not wait for it.
      messageEvent.BeginInvoke(p, MSG_TYPE.PEQ_WAVE, (BaseMessage) threeValueMessage, (AsyncCallback) null, (object) null);
    }

    /// <summary>
    /// Same as BtnBypassArray_Click for the EQ plot, with value1 1.
    /// </summary>
    private void BtnBypassFiltr_Click(object sender, EventArgs e)
    {
      this.sumWaveFiltr.Bypass = ((PanelBtn) sender).Checked;
      this.ReDrawFiltr();
      ThreeValueMessage<int, int, SumWave> threeValueMessage = new ThreeValueMessage<int, int, SumWave>(1, -2, this.sumWaveFiltr);
      P2P p = new P2P(this.MsgSource);
      UserBaseMsgEvent messageEvent = this.MessageEvent;
      if (messageEvent == null)
        return;
      messageEvent.BeginInvoke(p, MSG_TYPE.PEQ_WAVE, (BaseMessage) threeValueMessage, (AsyncCallback) null, (object) null);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// AutoScaleMode None keeps every position in raw pixels, so only XBili scales the layout; this
    /// also hooks the close logging and the Resize relayout.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      this.AutoScaleMode = AutoScaleMode.None;
      this.BackColor = Color.FromArgb(230, 230, 230);
      this.Font = new Font("微软雅黑", 9f);
      this.FormBorderStyle = FormBorderStyle.None;
      this.Name = "FormGainDelay";
      this.StartPosition = FormStartPosition.Manual;
      this.Text = "Gain | Delay";
      this.FormClosed += new FormClosedEventHandler(this.FormGainDelay_FormClosed);
      this.Resize += new EventHandler(this.FormGainDelay_Resize);
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Matches SetAv__ and SetDely, so Invoke can call them again on the UI thread with the same
    /// arguments.
    /// </summary>
    public delegate void DelegateFloat(EventSource es, float val);
  }
}
