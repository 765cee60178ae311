/*
 * Edits one output channel's protection settings on an embedded page: the RMS limiter's power and
 * times, the peak limiter's voltage and times, the damping resistance, and the RMS limiter's two
 * shaping filters drawn as a summed curve. Text panels (ChangeObj), faders (FaderChangeVaule),
 * section buttons and mouse drags on the curve all lead into SetLimit, SetIndex or the filter
 * setters. These check the value, write it into outPara, push the changed section to the device
 * through product, mirror it to the other control and broadcast it through MessageEvent.
 * MessageProcess feeds messages from other views into the same setters tagged EventSource.Msg, and
 * that tag stops them from being sent out again. The filter setters act on the filter held in
 * TimeIndex, so SetIndex must select a filter first, and GetLimit must fill ftLimit before a drag
 * uses it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    public class FormLimit : Form
    {
        /// <summary>
        /// Shared product model. limits[chan] supplies every parameter range used here, and the
        /// UpdataRmsl, UpdataPeak, UpdataDamp and UpdataFilter calls send edited sections to the
        /// device.
        /// </summary>
        private ProductDspBase product;
        /// <summary>
        /// Mode block chosen by DSP class in the constructor. Only its OutPutPart entry for this
        /// channel is used.
        /// </summary>
        private ModePara modePara;
        /// <summary>
        /// The channel's output block that every setter writes to. Its rmsl, peak, damp and
        /// FtArryRmsl members can be null when the current mode lacks them. ParaUpdata, UpLock and
        /// SetLimit check for null before they touch a section.
        /// </summary>
        private OutPutPara outPara;
        /// <summary>
        /// Channel index. It is used for OutPutPart, product.limits, every Updata call and the
        /// first value of every outgoing message.
        /// </summary>
        private int chan;
        private int sampleRate;
        /// <summary>
        /// The eight parameter faders, added in index order 0..7 by the constructor. A fader's
        /// position in this list equals its Code and the parameter number SetLimit uses.
        /// </summary>
        private readonly List<SyveTro.PictureBoxFader> listFade = new List<SyveTro.PictureBoxFader>();
        /// <summary>
        /// The eight text panels, added in the same order, so listUion[i] and listFade[i] always
        /// show the same parameter.
        /// </summary>
        private readonly List<SyveTro.PanelBtnUion> listUion = new List<SyveTro.PanelBtnUion>();
        /// <summary>
        /// Step for each parameter index 0..7, in the same order as listUion and listFade.
        /// </summary>
        private static readonly float[] limitStep = new float[] { 1f, 0.001f, 0.01f, 0.001f, 1f, 0.001f, 0.001f, 0.1f };
        /// <summary>
        /// Stored value = shown value × factor. Both stay 1 unless UpOutMode selects BTL.
        /// </summary>
        private float Rms_Av = 1;
        private float PeakAv = 1;

        /// <summary>
        /// Selected shaping filter. -1 means none, and only 0 and 1 are valid.
        /// </summary>
        private int TimeIndex = -1;
        /// <summary>
        /// Range set for the selected filter's type. GetLimit refills it and Contr_Move passes it
        /// to Cursor_Move during a drag, so a drag obeys the ranges from the last selection.
        /// </summary>
        private FilterLimit ftLimit = new FilterLimit();

        /// <summary>
        /// Outgoing change notifications. They are raised with BeginInvoke only for changes made on
        /// this page, and nothing is sent while no handler is attached.
        /// </summary>
        public UserBaseMsgEvent MessageEvent;

        private ConAreaLimit conLimit;
        /// <summary>
        /// Curve model for the two shaping filters. Its WaveFt[0] and WaveFt[1] follow
        /// FtArryRmsl[0] and [1]. GetCurve and GroupBoxFilterFirstShow recompute them, and ReDraw
        /// paints them through DrawMage.
        /// </summary>
        private SumWave sumWave;
        private SyveTro.GroupBoxEx groupBoxRmsl;
        private SyveTro.GroupBoxEx groupBoxPeak;
        private SyveTro.GroupBoxEx groupBoxDamp;
        private SyveTro.GroupBoxEx groupBoxFilt;
        private SyveTro.ButtonCheck btnRmsl;
        private SyveTro.ButtonCheck btnFreq;
        private SyveTro.ButtonCheck btnPeak;
        private SyveTro.ButtonCheck btnDamp;
        private System.Windows.Forms.Label lRmsRele;
        private System.Windows.Forms.Label lRmsHold;
        private System.Windows.Forms.Label lRmsAttk;
        private System.Windows.Forms.Label lRmsThre;
        private System.Windows.Forms.Label lPeakRele;
        private System.Windows.Forms.Label lPeakThre;
        private System.Windows.Forms.Label lPeakHold;
        private System.Windows.Forms.Label lDamp;
        private SyveTro.PictureBoxFilter pw;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox listBox_code;
        private SyveTro.TextBoxValue textBoxAddess;
        private SyveTro.TextBoxValue textBoxValue;
        private SyveTro.GroupBoxEx groupBoxDel;
        private SyveTro.ButtonCheck btn_enable;
        private System.Windows.Forms.Button btnFIRImpt;
        private System.Windows.Forms.Button btnFIRExpt;
        private System.Windows.Forms.Label labelQVal;
        private System.Windows.Forms.Label labelGain;
        private System.Windows.Forms.Label labelSlop;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label labelFreq;
        private SyveTro.PanelBtnUion panelQSlp;
        private SyveTro.PanelBtnUion panelGain;
        private SyveTro.PanelBtnUion panelFreq;
        private System.Windows.Forms.Button btn_fcode;
        private SyveTro.PanelFilter panelFilter;
        private SyveTro.ButtonCheck buttonCheck3;
        private SyveTro.ButtonCheck buttonCheck2;
        private SyveTro.ButtonCheck buttonCheck1;

        /// <summary>
        /// CallBackArry, ModifyPara, DelegateSetLimit and DelegateFloat match the signatures of
        /// SetPast, ParaUpdata, SetLimit and the float setters. Each of these methods can therefore
        /// call itself again on the UI thread through Invoke.
        /// </summary>
        private delegate void CallBackArry(EventSource es,object val);
        private delegate void CallBackChangeVaule(int no, SyveTro.Change op);
        private delegate void ModifyPara();
        private delegate void DelegateSetLimit(EventSource es, int no, float value);
        private delegate void DelegateFloat(EventSource es, float val);

        /// <summary>
        /// Builds the page for channel ch in a fixed order: designer controls, model references,
        /// the eight fader and panel pairs, the filter curve hooks, and finally ParaUpdata, which
        /// fills everything from the model before Show.
        /// </summary>
        public FormLimit(ref ProductDspBase prod, int ch)
        {
            // With TopLevel off the form can be placed inside another control like a panel, and
            // Dock.Fill makes it cover that host.
            Location = new Point(0, 0);
            Dock = DockStyle.Fill;
            TopLevel = false;
            // Must run before any line below, since the buttons, group boxes and panels used
            // afterwards are created here.
            InitializeComponent();

            product = prod;
            chan = ch;
            // Read once, so filter coefficients always use the sample rate present when the page
            // was built.
            sampleRate = product.SampleRate;

            // Each DSP class keeps modePara in a differently typed paraArea, so the product is
            // cast to its concrete class to reach it.
            switch (product.DspClass)
            {
                case DspClass.DSPD:
                    modePara = ((ProductDspd)product).paraArea.modePara;
                    break;
                case DspClass.DSPP:
                    modePara = ((ProductDspp)product).paraArea.modePara;
                    break;
                case DspClass.DSPT:
                    modePara = ((ProductDspt)product).paraArea.modePara;
                    break;
                case DspClass.DSPX:
                    modePara = ((ProductDspx)product).paraArea.modePara;
                    break;
                default:
                    // Only the four known DSP classes have an output block. Any other class fails
                    // construction.
                    throw new Exception(String.Format("未能处理的DSP型号:{0}", product.DspClass));
            }

            // Every setter and ParaUpdata work on this block. A null section inside it means the
            // mode has no such section, and that section's group stays hidden.
            outPara = modePara.OutPutPart[ch];
            // The section switches are wired here. Each click handler toggles its button and then
            // calls SetLimit with a negative number: -1 for RMS, -2 for the filter switch, -3 for
            // peak and -4 for damping.
            btnRmsl.Click += ButtonRms_Click;
            btnFreq.Click += ButtonRmsFilter_Click;
            btnPeak.Click += ButtonPeak_Click;
            btnDamp.Click += ButtonDamp_Click;

            // The parameter debug boxes appear only on DSPD with device info on, shifted 50 px
            // left and 10 px up.
            if (prod is ProductDspd && PublicVar.EnDevInfo)
            {
                textBoxAddess.Visible = true;
                textBoxValue.Visible = true;
                textBoxAddess.Left -= 50;
                textBoxValue.Left -= 50;
                textBoxAddess.Top -= 10;
                textBoxValue.Top -= 10;
            }

            //--- 总布局初始化---//
            for (int i = 0; i < 8; ++i)
            {
                // loaca holds an x position. It is computed once for the fader and again for the
                // panel under it.
                int loaca;
                // Code is the fader's parameter index, which FaderChangeVaule passes on to
                // SetLimit unchanged.
                SyveTro.PictureBoxFader tmp = new SyveTro.PictureBoxFader { Size = new Size(80, 152), Code = i };
                // Removing the handler before adding it keeps the handler attached only once.
                tmp.ValueChange -= new SyveTro.PictureBoxFader.ValueChangeDelegate(FaderChangeVaule);
                tmp.ValueChange +=
                    new SyveTro.PictureBoxFader.ValueChangeDelegate(FaderChangeVaule);
                if (i < 4)
                {
                    // Faders 0-3 sit at x = 25, 145, 265 and 385 in the RMS box. Faders 4-6 start
                    // again at 25 in the peak box, and 7 is the only fader in the damping box.
                    loaca = 25 + i * 120;
                    groupBoxRmsl.Controls.Add(tmp);
                }
                else if (i < 7)
                {
                    loaca = 25 + (i - 4) * 120;
                    groupBoxPeak.Controls.Add(tmp);
                }
                else
                {
                    loaca = 25;
                    groupBoxDamp.Controls.Add(tmp);
                }
                // All faders share y = 78 inside their group box, so only x differs between them.
                tmp.Location = new Point(loaca, 78);
                listFade.Add(tmp);
                tmp.Refresh();

                // Each fader gets a text panel at y = 238 that sits 20 px left of it. Fader 1 is
                // at x = 145 and its panel at 125. The lone damping panel is at x = 11 instead.
                SyveTro.PanelBtnUion tmpb = new SyveTro.PanelBtnUion();
                if (i < 4)
                    loaca = 5 + i * 120;
                else if (i < 7)
                    loaca = 5 + (i - 4) * 120;
                else
                    loaca = 11;
                tmpb.Location = new Point(loaca, 238);

                // Panel edits arrive in ChangeObj, which switches on the operator code the panel
                // reports, not on this loop index.
                tmpb.ValueChange = tmpb.ValueChange + ChangeObj;

                if (i < 4)
                    groupBoxRmsl.Controls.Add(tmpb);
                else if (i < 7)
                    groupBoxPeak.Controls.Add(tmpb);
                else
                    groupBoxDamp.Controls.Add(tmpb);

                // Adding panels and faders in the same loop step keeps their list positions
                // paired.
                listUion.Add(tmpb);
                tmpb.Refresh();
            }
            // The format strings append the unit, and they show three decimals for times and one
            // for impedance.
            listUion[0].SetTabIndex(100, 401, "{0}{1}", "W");
            listUion[1].SetTabIndex(101, 402, "{0:0.###}{1}", "S");
            listUion[2].SetTabIndex(102, 403, "{0:0.###}{1}", "S");
            listUion[3].SetTabIndex(103, 404, "{0:0.###}{1}", "S");
            listUion[4].SetTabIndex(104, 411, "{0}{1}", "V");
            listUion[5].SetTabIndex(105, 412, "{0:0.###}{1}", "S");
            listUion[6].SetTabIndex(106, 413, "{0:0.###}{1}", "S");
            listUion[7].SetTabIndex(107, 414, "{0:0.#}{1}", "Ω");

            //--- 频线线设置---//
            pw.MouseDown += new MouseEventHandler(Contr_MouseDown);
            // A press picks a handle or a filter, movement drags the picked handle, and a release
            // applies the final position and ends the drag.
            pw.MouseMove += new MouseEventHandler(Contr_MouseMove);
            pw.MouseUp += new MouseEventHandler(Contr_MouseUp);
            // The curve fills the filter group minus a 5 px border and the 85 px row beneath it.
            pw.Set(new Point(5, 10), new Size(groupBoxFilt.Size.Width - 10, groupBoxFilt.Height - 85 - 10));

            if (sumWave == null) sumWave = new SumWave();
            sumWave.Set(2, 1, chan, pw);
            sumWave.EnSum = true;
            sumWave.EnPolygon = true;

            // The three filter editor panels share ChangeObj with the limiter panels. Their codes
            // route to SetFreq, SetQSlp and SetGain instead of SetLimit.
            panelFreq.ValueChange = (panelFreq.ValueChange + ChangeObj);
            panelQSlp.ValueChange = (panelQSlp.ValueChange + ChangeObj);
            panelGain.ValueChange = (panelGain.ValueChange + ChangeObj);
            panelFreq.StepType = 1;
            panelFreq.SetTabIndex(300, 200, "{0}");
            panelQSlp.SetTabIndex(301, 201, "{0}");
            panelGain.SetTabIndex(302, 202, "{0}");
            // ParaUpdata runs last, so every control it fills already exists and already has its
            // handlers attached.
            ParaUpdata();
            Show();
        }

        #region 局部GUI更新函数

        /// <summary>
        /// Copies the whole model into the page. Called from another thread, it re-runs itself on
        /// the UI thread through Invoke and waits for it to finish. It is called after
        /// construction, on UPDATAUI messages and after a paste.
        /// </summary>
        public void ParaUpdata()
        {
            if (InvokeRequired)
            {
                ModifyPara tmp = ParaUpdata;
                Invoke(tmp);
            }
            else
            {
                {
                    // The output block is read again from the product for DSPD and DSPP on every
                    // refresh. DSPT and DSPX keep the reference taken in the constructor.
                    ProductDspd tmp = product as ProductDspd;
                    if (tmp != null) outPara = tmp.paraArea.modePara.OutPutPart[chan];
                }
                {
                    ProductDspp tmp = product as ProductDspp;
                    if (tmp != null) outPara = tmp.paraArea.modePara.OutPutPart[chan];
                }
                // The filter curve uses ±3 dB instead of the ±15 dB set in the designer.
                pw.YLMax = 3;
                pw.YLMin = -3;

                // A null section means the current mode lacks it, so its group is hidden instead
                // of filled.
                if (outPara.rmsl == null)//判断当前模式是否支持有效值限幅器
                {
                    // The shaping filters belong to the RMS limiter, so their group is hidden
                    // along with it.
                    groupBoxRmsl.Hide();
                    groupBoxFilt.Hide();
                }
                else
                {
                    LimiterRms Rms = outPara.rmsl;
                    // The channel limits are read on every refresh, so new ranges in the product
                    // reach the controls the next time this runs.
                    ChannelLimit tmpLim = product.limits[chan];
                    btnRmsl.Checked = (Rms.enable == 1);

                    // Ranges are set before values, so the values land inside the channel's
                    // current limits.
                    listUion[0].SetMaxMin(tmpLim.MaxRmslPowr, tmpLim.MinRmslPowr, limitStep[0]);
                    listUion[1].SetMaxMin(tmpLim.MaxRmslAttc, tmpLim.MinRmslAttc, limitStep[1]);
                    listUion[2].SetMaxMin(tmpLim.MaxRmslHold, tmpLim.MinRmslHold, limitStep[2]);
                    listUion[3].SetMaxMin(tmpLim.MaxRmslRele, tmpLim.MinRmslRele, limitStep[3]);

                    listFade[0].SetMaxMin(tmpLim.MaxRmslPowr,tmpLim.MinRmslPowr, limitStep[0], string.Format("{0}W",tmpLim.MaxRmslPowr), string.Format("{0}W",tmpLim.MinRmslPowr));
                    // Fader end labels show minimum times in milliseconds. A minimum of 0.001 s
                    // reads "1mS".
                    listFade[1].SetMaxMin(tmpLim.MaxRmslAttc, tmpLim.MinRmslAttc, limitStep[1], $"{tmpLim.MaxRmslAttc}S", $"{tmpLim.MinRmslAttc * 1000}mS");
                    listFade[2].SetMaxMin(tmpLim.MaxRmslHold, tmpLim.MinRmslHold, limitStep[2], $"{tmpLim.MaxRmslHold}S", $"{tmpLim.MinRmslHold * 1000}mS");
                    listFade[3].SetMaxMin(tmpLim.MaxRmslRele, tmpLim.MinRmslRele, limitStep[3], $"{tmpLim.MaxRmslRele}S", $"{tmpLim.MinRmslRele * 1000}mS");

                    // Power is shown divided by Rms_Av. With BTL on, a stored 250 reads as 250 /
                    // 0.25 = 1000 W. With factor 1 the stored and shown values match.
                    listUion[0].Value = listFade[0].Value = Rms.powr / Rms_Av;
                    listUion[1].Value = listFade[1].Value = Rms.atck;
                    listUion[2].Value = listFade[2].Value = Rms.hold;
                    listUion[3].Value = listFade[3].Value = Rms.rels;

                    listFade[0].ReDraw();
                    listFade[1].ReDraw();
                    listFade[2].ReDraw();
                    listFade[3].ReDraw();

                    if (outPara.FtArryRmsl == null)//判断当前模式是否支持频率限制
                    {
                        btnFreq.Hide();
                        groupBoxFilt.Hide();
                    }
                    else
                    {
                        btnFreq.Show();
                        // The filter switch is usable only while the RMS limiter is on. It shows
                        // as on when either of the two filters is enabled.
                        btnFreq.Enabled = (outPara.rmsl.enable == 1);
                        btnFreq.Checked = (outPara.FtArryRmsl[0].enable == 1 || outPara.FtArryRmsl[1].enable == 1);
                        // The button strip is rebuilt even when the filter switch is off. It
                        // therefore already holds the current filter text and enable state when
                        // the area is shown later.
                        GroupBoxFilterBuilding();
                        if (btnFreq.Checked)
                        {
                            // Resets the selection to none and recomputes both filters from the
                            // model before the area is shown.
                            GroupBoxFilterFirstShow();
                        }
                        else
                            groupBoxFilt.Hide();
                    }
                }

                // The peak threshold, hold and release use positions 4 to 6 in listUion and
                // listFade, the same numbers SetLimit uses for its peak cases.
                if (outPara.peak == null) groupBoxPeak.Hide();
                else
                {
                    LimiterPeak Peak = outPara.peak;
                    ChannelLimit tmpLim = product.limits[chan];

                    btnPeak.Checked = (Peak.enable == 1);
                    listUion[4].SetMaxMin(tmpLim.MaxPeakVolt, tmpLim.MinPeakVolt, limitStep[4]);
                    listUion[5].SetMaxMin(tmpLim.MaxPeakHold, tmpLim.MinPeakHold, limitStep[5]);
                    listUion[6].SetMaxMin(tmpLim.MaxPeakRele, tmpLim.MinPeakRele, limitStep[6]);

                    listFade[4].SetMaxMin(tmpLim.MaxPeakVolt,tmpLim.MinPeakVolt, limitStep[4], $"{tmpLim.MaxPeakVolt}V", $"{tmpLim.MinPeakVolt}V");
                    listFade[5].SetMaxMin(tmpLim.MaxPeakHold, tmpLim.MinPeakHold, limitStep[5], $"{tmpLim.MaxPeakHold}S", $"{tmpLim.MinPeakHold * 1000}mS");
                    listFade[6].SetMaxMin(tmpLim.MaxPeakRele, tmpLim.MinPeakRele, limitStep[6], $"{tmpLim.MaxPeakRele}S", $"{tmpLim.MinPeakRele * 1000}mS");

                    // Voltage is shown divided by PeakAv. With BTL on, a stored 50 reads as 50 /
                    // 0.5 = 100 V.
                    listUion[4].Value = listFade[4].Value = Peak.volt / PeakAv;
                    listUion[5].Value = listFade[5].Value = Peak.hold;
                    listUion[6].Value = listFade[6].Value = Peak.rels;
                    listFade[4].ReDraw();
                    listFade[5].ReDraw();
                    listFade[6].ReDraw();
                }

                if (outPara.damp == null) groupBoxDamp.Hide();
                else
                {
                    btnDamp.Checked = (outPara.damp.enable == 1);

                    ChannelLimit tmpLim = product.limits[chan];

                    listUion[7].SetMaxMin(tmpLim.MaxDampRes, tmpLim.MinDampRes, limitStep[7]);
                    listFade[7].SetMaxMin(tmpLim.MaxDampRes, tmpLim.MinDampRes, limitStep[7], $"{tmpLim.MaxDampRes}Ω", $"{tmpLim.MinDampRes}Ω");
                    // Damping resistance has no scale factor, so the stored value is shown as it
                    // is.
                    listUion[7].Value = listFade[7].Value = outPara.damp.rstc;
                    listFade[7].ReDraw();
                }

                // Texts are applied last because ChangeLanguage re-assigns each switch's Checked,
                // which picks the caption matching the states set above.
                ChangeLanguage();
            }
        }

        /// <summary>
        /// Rescales the power and voltage displays after the channel's BTL flag changes. It writes
        /// no stored value. Only the factors, ranges and shown numbers change, and later edits in
        /// SetLimit are stored with the new factors.
        /// </summary>
        public void UpOutMode()
        {
            // Only DSPT products change the BTL output mode, so the other classes keep factors of
            // 1.
            if(!(product is ProductDspt))
                return;

            LimiterRms Rms = outPara.rmsl;
            LimiterPeak Peak = outPara.peak;
            ChannelLimit tmpLim = product.limits[chan];
            // In BTL mode power is stored at a quarter and voltage at half of the shown value,
            // consistent with power going with the square of voltage. Both factors stay 1
            // otherwise.
            Rms_Av = tmpLim.BTL == 0 ? 1 : 0.25f;
            PeakAv = tmpLim.BTL == 0 ? 1 : 0.5f;

            // The ranges are reapplied before the values, as in ParaUpdata, so the rescaled values
            // are set against the current limits.
            listUion[0].SetMaxMin(tmpLim.MaxRmslPowr, tmpLim.MinRmslPowr, limitStep[0]);
            listUion[4].SetMaxMin(tmpLim.MaxPeakVolt, tmpLim.MinPeakVolt, limitStep[4]);
            listFade[0].SetMaxMin(tmpLim.MaxRmslPowr, tmpLim.MinRmslPowr, limitStep[0], string.Format("{0}W", tmpLim.MaxRmslPowr), string.Format("{0}W", tmpLim.MinRmslPowr));
            listFade[4].SetMaxMin(tmpLim.MaxPeakVolt, tmpLim.MinPeakVolt, limitStep[4],string.Format("{0}V", tmpLim.MaxPeakVolt), string.Format("{0}V", tmpLim.MinPeakVolt));
            // Existing stored values are shown divided by the new factor, so the screen matches
            // the mode just set.
            listUion[0].Value = listFade[0].Value = Rms.powr / Rms_Av;
            listUion[4].Value = listFade[4].Value = Peak.volt / PeakAv;

            listFade[0].ReDraw();
            listFade[4].ReDraw();
        }

        /// <summary>
        /// Shows or hides each section from the product's lock flags for this channel. A section
        /// the mode lacks is skipped, so it stays hidden from ParaUpdata.
        /// </summary>
        public void UpLock()
        {
            Locked lck = null;

            // The lock object sits in the class-specific paraArea, so the same cast and the same
            // failure for unknown classes apply as in the constructor.
            switch (product.DspClass)
            {
                case DspClass.DSPD:
                    lck = ((ProductDspd)product).paraArea.locked;
                    break;
                case DspClass.DSPP:
                    lck = ((ProductDspp)product).paraArea.locked;
                    break;
                case DspClass.DSPT:
                    lck = ((ProductDspt)product).paraArea.locked;
                    break;
                case DspClass.DSPX:
                    lck = ((ProductDspx)product).paraArea.locked;
                    break;
                default:
                    throw new Exception(String.Format("未能处理的DSP型号:{0}", product.DspClass));
            }

            // A locked section is hidden, not disabled. The filter area follows the RMS lock and
            // is only touched while the filter switch is on.
            if (outPara.rmsl != null)
                groupBoxRmsl.Visible = !lck.GetRmsl(chan);
            if (outPara.FtArryRmsl != null && btnFreq.Checked)
                groupBoxFilt.Visible = !lck.GetRmsl(chan);
            if (outPara.peak != null)
                groupBoxPeak.Visible = !lck.GetPeak(chan);
            if (outPara.damp != null)
                groupBoxDamp.Visible = !lck.GetDamp(chan);
        }

        /// <summary>
        /// Reapplies every caption from Resource in the current language. It then re-centres the
        /// filter editor labels, because AutoSize labels change width with their text.
        /// </summary>
        private void ChangeLanguage()
        {
            // This caption stays in English. Only its on and off suffix comes from Resource.
            string s1 = "Power vs V @ 8Ω";
            btnRmsl.TextArray = new[] { s1 + " " + Resource.Disable, s1 + " " + Resource.Enabled };
            btnFreq.TextArray = new[] { Resource.LimiterFilter + " " + Resource.Disable, Resource.LimiterFilter + " " + Resource.Enabled };
            // Assigning Checked to itself makes the button take its text from the new TextArray.
            btnRmsl.Checked = btnRmsl.Checked;
            btnFreq.Checked = btnFreq.Checked;
            lRmsThre.Text = Resource.Threshold;
            lRmsAttk.Text = Resource.TimeAttack;
            lRmsHold.Text = Resource.TimeHold;
            lRmsRele.Text = Resource.TimeRele;

            btnPeak.TextArray = new[] { Resource.LimiterPeak + " " + Resource.Disable, Resource.LimiterPeak + " " + Resource.Enabled };
            btnPeak.Checked = btnPeak.Checked;
            lPeakThre.Text = Resource.Threshold;
            lPeakHold.Text = Resource.TimeHold;
            lPeakRele.Text = Resource.TimeRele;

            btnDamp.TextArray = new[] { Resource.Damp + " " + Resource.Disable, Resource.Damp + " " + Resource.Enabled };
            btnDamp.Checked = btnDamp.Checked;
            lDamp.Text = Resource.Impedance;

            // The filter enable button has only the plain on and off words, with no section name
            // in front.
            btn_enable.TextArray = new[] { Resource.Disable, Resource.Enabled };
            btn_enable.Checked = btn_enable.Checked;
            btnFIRExpt.Text = "FIR " + Resource.OpExport;
            btnFIRImpt.Text = "FIR " + Resource.OpImport;

            labelType.Text = Resource.Type;
            labelFreq.Text = Resource.Frequency + " Hz";
            labelGain.Text = Resource.Gain + " dB";
            labelQVal.Text = Resource.QValue;
            labelSlop.Text = Resource.Slope;

            // Centers each label over its control. Subtraction binds tighter than >>, so the gap
            // is halved. A 110-wide button and a 32-wide label give an offset of 39.
            labelType.Left = btn_fcode.Left + (btn_fcode.Width - labelType.Width >> 1);
            labelFreq.Left = panelFreq.Left + (panelFreq.Width - labelFreq.Width >> 1);
            labelGain.Left = panelGain.Left + (panelGain.Width - labelGain.Width >> 1);
            labelQVal.Left = panelQSlp.Left + (panelQSlp.Width - labelQVal.Width >> 1);
            labelSlop.Left = panelQSlp.Left + (panelQSlp.Width - labelSlop.Width >> 1);
        }
        #endregion

        #region 消息处理函数

        /// <summary>
        /// Receives messages from other views. Every branch that changes values passes
        /// EventSource.Msg, so nothing handled here is broadcast again. p is not read and the
        /// result is always 0.
        /// </summary>
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            switch (cmd)
            {
                case MSG_TYPE.Language:
                    ChangeLanguage();
                    break;
                case MSG_TYPE.PAST:
                    try
                    {
                        // A paste payload that does not cast or does not apply is dropped without
                        // notice.
                        SetPast(EventSource.Msg, ((OneValueMessage<object>)msg).value);
                    }
                    catch { }
                    break;
                case MSG_TYPE.UPDATAUI:
                    ParaUpdata();
                    break;

                case MSG_TYPE.LMT_PARA:
                    // Payloads of any other generic type are ignored without notice.
                    if(msg is ThreeValueMessage<int, int, float>)
                    {
                        var tmp = msg as ThreeValueMessage<int, int, float>;
                        // Only value2 (parameter number) and value3 (value) are used. It runs with
                        // EventSource.Msg, so nothing is broadcast back.
                        SetLimit(EventSource.Msg,tmp.value2,tmp.value3);
                    }
                    break;
                case MSG_TYPE.PEQ_INDE:
                    if (msg is TwoValueMessage<int,float>)
                    {
                        var tmp = msg as TwoValueMessage<int, float>;
                        // The index arrives as a float and is truncated, so 1.7 selects filter 1.
                        // The checks below then require at least one filter and an index below
                        // CountFtRms.
                        int val = (int)tmp.value2;
                        // Reselecting the filter already shown is skipped, which avoids a
                        // redundant rebuild and redraw.
                        if (outPara.CountFtRms != 0 && val < outPara.CountFtRms && val != TimeIndex)
                            SetIndex(EventSource.Msg, val);
                    }
                    break;
                // The five filter messages share one payload. value2 is the filter index and
                // value3 the new value. value1 is not read, so the page acts on its own channel.
                case MSG_TYPE.PEQ_FTEN:                  
                case MSG_TYPE.PEQ_FTCO:                    
                case MSG_TYPE.PEQ_FTF0:                    
                case MSG_TYPE.PEQ_FTQS:                    
                case MSG_TYPE.PEQ_FTGA:                    
                    if (msg is ThreeValueMessage<int, int, float>)
                    {
                        var tmp = msg as ThreeValueMessage<int, int, float>;
                        int val = tmp.value2;
                        if (tmp.value2 < outPara.CountFtRms)
                        {
                            // The filter setters act on TimeIndex, so the filter named in the
                            // message is selected first. Indices at or beyond CountFtRms are
                            // ignored.
                            if (val != TimeIndex) SetIndex(EventSource.Msg, val);
                            if (cmd == MSG_TYPE.PEQ_FTEN) SetEnab(EventSource.Msg, tmp.value3);
                            if (cmd == MSG_TYPE.PEQ_FTCO) SetCode(EventSource.Msg, tmp.value3);
                            if (cmd == MSG_TYPE.PEQ_FTF0) SetFreq(EventSource.Msg, tmp.value3);
                            if (cmd == MSG_TYPE.PEQ_FTQS) SetQSlp(EventSource.Msg, tmp.value3);
                            if (cmd == MSG_TYPE.PEQ_FTGA) SetGain(EventSource.Msg, tmp.value3);
                        }
                    }
                    break;
                default:
                    break;
            }

            return 0;
        }

        #endregion

        #region 数据修改函数
        /// <summary>
        /// Single entry point for the eight limiter values and the four section switches. no -1, -3
        /// and -4 switch the RMS, peak and damping sections, -2 shows or closes the shaping
        /// filters, and 0..7 match the order of listUion, listFade and limitStep. es says where the
        /// change came from, so the control that raised it is not written back and a message that
        /// arrived from outside is not sent out again.
        /// </summary>
        private void SetLimit(EventSource es, int no,float val)
        {
            // Called from another thread, this repeats the call on the UI thread through Invoke,
            // and the outer call does nothing more.
            if(InvokeRequired)
            {
                DelegateSetLimit tmp = SetLimit;
                this.Invoke(tmp, es, no, val);
            }
            else
            {
                // The section references are taken once. Each case for a section returns early
                // with no side effects when that section is null.
                LimiterPeak Peak = outPara.peak;
                LimiterRms Rms = outPara.rmsl;
                Damp Damp = outPara.damp;
                ChannelLimit tmpLim = product.limits[chan];
                float tmpFloat = 0;
                switch (no)
                {
                    case -1:
                        // Clicks have already flipped their button in the click handler, so for
                        // -1, -3 and -4 the button is set here only for messages. Switching RMS on
                        // or off also forces the filter switch off. Switching it off disables both
                        // filters through CloseFilter.
                        if (Rms == null) return;
                        { Rms.enable = (byte)val; if (es == EventSource.Msg) btnRmsl.Checked = (val != 0); }
                        product.UpdataRmsl(0,chan);
                        if (outPara.FtArryRmsl != null)
                        {
                            {btnFreq.Enabled = (val != 0);btnFreq.Checked = false;if (val == 0) groupBoxFilt.Hide();}
                            if (val == 0) CloseFilter();
                        }
                        break;
                    case -2:
                        // Zero, or a mode without shaping filters, closes the area and disables
                        // both filters. Any other value rebuilds and shows the curve without
                        // selecting a filter.
                        if (val == 0 || outPara.CountFtRms == 0)
                        { groupBoxFilt.Hide(); CloseFilter(); }
                        else GroupBoxFilterFirstShow();
                        break;
                    case -3:
                        if (Peak == null) return;
                        { Peak.enable = (byte)val; if (es == EventSource.Msg) btnPeak.Checked = (val != 0); }
                        product.UpdataPeak(0, chan);
                        break;
                    case -4:
                        if (Damp == null) return;
                        { Damp.enable = (byte)val; if (es == EventSource.Msg) btnDamp.Checked = (val != 0); }
                        product.UpdataDamp(0, chan);
                        break;
                    // Each numeric case clamps against the channel limits, first to Max, then to
                    // Min. With a range of 10..2000, an input of 5000 becomes 2000 and 3 becomes
                    // 10. If Min were above Max, Min would win: Max 5 and Min 8 turn 6 into 8.
                    case 0:
                        tmpFloat = val;
                        if (Rms == null) return;
                        {
                            var tmp = tmpLim.MaxRmslPowr;
                            tmpFloat = tmpFloat > tmp ? tmp : tmpFloat;
                            tmp = tmpLim.MinRmslPowr;
                            tmpFloat = tmpFloat < tmp ? tmp : tmpFloat;
                        }
                        // Stored power is the shown power times Rms_Av. With BTL on, 1000 W on
                        // screen is stored as 250. An unchanged value returns here, so no device
                        // update or LMT_PARA message goes out.
                        if (Rms.powr == tmpFloat * Rms_Av) return;
                        Rms.powr = tmpFloat * Rms_Av;
                        break;
                    // Times go through the same clamp and are stored without any scale factor,
                    // unlike power and voltage.
                    case 1:
                        tmpFloat = val;
                        if (Rms == null) return;
                        {
                            var tmp = tmpLim.MaxRmslAttc;
                            tmpFloat = tmpFloat > tmp ? tmp : tmpFloat;
                            tmp = tmpLim.MinRmslAttc;
                            tmpFloat = tmpFloat < tmp ? tmp : tmpFloat;
                        }                        
                        if (Rms.atck == tmpFloat) return;
                        Rms.atck = tmpFloat;
                        break;
                    case 2:
                         tmpFloat = val;
                        if (Rms == null) return;
                        {
                            var tmp = tmpLim.MaxRmslHold;
                            tmpFloat = tmpFloat > tmp ? tmp : tmpFloat;
                            tmp = tmpLim.MinRmslHold;
                            tmpFloat = tmpFloat < tmp ? tmp : tmpFloat;
                        }                       
                        if (Rms.hold == tmpFloat) return;
                        Rms.hold = tmpFloat;
                        break;
                    case 3:
                        tmpFloat = val;
                        if (Rms == null) return;
                        {
                            var tmp = tmpLim.MaxRmslRele;
                            tmpFloat = tmpFloat > tmp ? tmp : tmpFloat;
                            tmp = tmpLim.MinRmslRele;
                            tmpFloat = tmpFloat < tmp ? tmp : tmpFloat;
                        }
                        if (Rms.rels == tmpFloat) return;
                        Rms.rels = tmpFloat;
                        break;
                    case 4:
                        tmpFloat = val;
                        if (Peak == null) return;
                        {
                            var tmp = tmpLim.MaxPeakVolt;
                            tmpFloat = tmpFloat > tmp ? tmp : tmpFloat;
                            tmp = tmpLim.MinPeakVolt;
                            tmpFloat = tmpFloat < tmp ? tmp : tmpFloat;
                        }
                        // Same scaling for voltage with PeakAv. With BTL on, 100 V on screen is
                        // stored as 50. Returning on an unchanged value stops a change from
                        // echoing between views.
                        if (Peak.volt == tmpFloat * PeakAv) return;
                        Peak.volt = tmpFloat * PeakAv; 
                        break;
                    case 5:
                        tmpFloat = val;
                        if (Peak == null) return;
                        {
                            var tmp = tmpLim.MaxPeakHold;
                            tmpFloat = tmpFloat > tmp ? tmp : tmpFloat;
                            tmp = tmpLim.MinPeakHold;
                            tmpFloat = tmpFloat < tmp ? tmp : tmpFloat;
                        }
                        if (Peak.hold == tmpFloat) return;
                        Peak.hold = tmpFloat;
                        break;
                    case 6:
                        tmpFloat = val;
                        if (Peak == null) return;
                        {
                            var tmp = tmpLim.MaxPeakRele;
                            tmpFloat = tmpFloat > tmp ? tmp : tmpFloat;
                            tmp = tmpLim.MinPeakRele;
                            tmpFloat = tmpFloat < tmp ? tmp : tmpFloat;
                        }
                        if (Peak.rels == tmpFloat) return;
                        Peak.rels = tmpFloat;
                        break;
                    // Damping resistance uses the same clamp and the same return on an unchanged
                    // value, with no scale factor.
                    case 7:
                        tmpFloat = val;
                        if (Damp == null) return;
                        {
                            var tmp = tmpLim.MaxDampRes;
                            tmpFloat = tmpFloat > tmp ? tmp : tmpFloat;
                            tmp = tmpLim.MinDampRes;
                            tmpFloat = tmpFloat < tmp ? tmp : tmpFloat;
                        }
                        if (Damp.rstc == tmpFloat) return;
                        Damp.rstc = tmpFloat;
                        break;
                    // Any other number leaves the model unchanged.
                    default:
                        break;
                };

                // For -2 the switch is set only for messages, for the same reason as the section
                // switches above.
                if (no == -2 && es == EventSource.Msg) btnFreq.Checked = (val != 0);
                // A value from the text panel (First_) is copied only to the fader, a value from
                // the fader (Second) only to the panel, and a value from a message to both. The
                // clamped value is shown, not the raw one.
                if (no >= 0 && no <= 7)
                {
                    if (es == EventSource.Msg || es == EventSource.First_)
                        listFade[no].Value = tmpFloat;
                    if (es == EventSource.Msg || es == EventSource.Second)
                        listUion[no].Value = tmpFloat;
                }
                // A numeric change sends its whole section to the device. The enable cases already
                // sent theirs inside the switch.
                if (no >=0 && no <=3) product.UpdataRmsl(0, chan);
                if (no >=4 && no <=6) product.UpdataPeak(0, chan);
                if (no == 7) product.UpdataDamp(0, chan);

                // Only local edits are broadcast. Values that came in through MessageProcess stop
                // here, which keeps two views from re-sending to each other.
                if (es != EventSource.Msg)
                {
                    // The payload is (chan, no, val), the layout MessageProcess reads back for
                    // LMT_PARA. Delegate BeginInvoke runs the handlers on a thread-pool thread
                    // without waiting, so receivers can be called off the UI thread. The setters
                    // here handle that case through InvokeRequired.
                    P2P tp = new P2P(MsgSource.Limit);
                    MessageEvent?.BeginInvoke(tp, MSG_TYPE.LMT_PARA, new ThreeValueMessage<int, int, float>(chan, no, val), null, null);
                }
            }
        } 

        /// <summary>
        /// Selects filter val for editing, truncating it to an int. It moves the strip focus, loads
        /// the type's ranges and the filter's values into the editor, places the drag handles and
        /// redraws. Local picks are broadcast as PEQ_INDE.
        /// </summary>
        private void SetIndex(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat tmp = SetIndex;
                this.Invoke(tmp, es, val);
            }
            else
            {
                // The order matters. GetLimit sets the editor ranges before ChangeDel writes the
                // selected filter's values into them, and the cursor is placed before redrawing.
                // TimeIndex must be 0 or 1 here, because GetLimit indexes the filter array with
                // it.
                TimeIndex = (int)val;
                panelFilter.FocusBtn((int)val);
                GetLimit();
                ChangeDel();
                ChangeCur();
                ReDraw();

                if (es != EventSource.Msg)
                {
                    P2P tp = new P2P(MsgSource.Limit);
                    MessageEvent?.BeginInvoke(tp, MSG_TYPE.PEQ_INDE,
                        new TwoValueMessage<int, float>(chan, TimeIndex), null, null);
                }
            }
        }
        /// <summary>
        /// Sets the enable bit of the selected filter. GetCurve then recomputes its curve and sends
        /// the filter to the device. Nothing happens while no filter is selected.
        /// </summary>
        private void SetEnab(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat tmp = SetEnab;
                this.Invoke(tmp, es, val);
            }
            else
            {
                if (TimeIndex < 0 || TimeIndex >= outPara.FtArryRmsl.Length) return; //判断数值是否有效
                // Only the lowest bit is kept, so any odd value enables and any even value
                // disables.
                outPara.FtArryRmsl[TimeIndex].enable = (byte)((int)val & 1);
                // ChangeDel refreshes btn_enable from the stored bit, so the button shows the new
                // state no matter which path set it.
                ChangeDel();
                GetCurve(); 
                ReDraw();

                if (es != EventSource.Msg)
                {
                    P2P tp = new P2P(MsgSource.Limit);
                    MessageEvent?.BeginInvoke(tp, MSG_TYPE.PEQ_FTEN,
                        new ThreeValueMessage<int, int, float>(chan, TimeIndex, val), null, null);
                }
            }
        }
        /// <summary>
        /// Changes the selected filter's type. The float is cast to ushort, so 11.9 is stored as
        /// 11. There is no equality check here, so picking the same type again still recomputes,
        /// sends and broadcasts.
        /// </summary>
        private void SetCode(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat tmp = SetCode;
                this.Invoke(tmp, es, val);
            }
            else
            {
                if (TimeIndex < 0) return;                 //判断数值是否有效
                if (TimeIndex >= outPara.CountFtRms) return;//判断数值是否有效
                outPara.FtArryRmsl[TimeIndex].code = (ushort)val;
                ChangeDel();
                // A new filter type can change which of Q, slope and gain apply and their ranges.
                // So the editor and its limits are rebuilt before the curve is recalculated.
                GetLimit();
                GetCurve();
                ReDraw();

                if (es != EventSource.Msg)
                {
                    P2P tp = new P2P(MsgSource.Limit);
                    int idx = TimeIndex;
                    MessageEvent?.BeginInvoke(tp, MSG_TYPE.PEQ_FTCO, 
                        new ThreeValueMessage<int, int, float>(chan, idx, val),null,null);
                }
            }
        }
        /// <summary>
        /// Sets the selected filter's frequency. An equal value returns at once, so a value echoed
        /// back from another view is not recomputed or sent again.
        /// </summary>
        private void SetFreq(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat tmp = SetFreq;
                this.Invoke(tmp, es, val);
            }
            else
            {
                if (TimeIndex < 0 || TimeIndex >= outPara.FtArryRmsl.Length) return; //判断数值是否有效
                Filter ft = outPara.FtArryRmsl[TimeIndex];
                if (ft.f0 == val) return;
                ft.f0 = val;
                

                GetCurve();
                ReDraw();
                if (es != EventSource.Msg)
                {
                    P2P tp = new P2P(MsgSource.Limit);
                    MessageEvent?.BeginInvoke(tp, MSG_TYPE.PEQ_FTF0,
                        new ThreeValueMessage<int, int, float>(chan, TimeIndex, val), null, null);
                }
            }
        }
        /// <summary>
        /// Same flow as SetFreq for the combined Q or slope value. ChangeDel decides which of the
        /// two labels is shown.
        /// </summary>
        private void SetQSlp(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat tmp = SetQSlp;
                this.Invoke(tmp, es, val);
            }
            else
            {
                if (TimeIndex < 0 || TimeIndex >= outPara.FtArryRmsl.Length) return; //判断数值是否有效
                Filter ft = outPara.FtArryRmsl[TimeIndex];
                if (ft.SlopeOrQ == val) return;
                ft.SlopeOrQ = val;
                GetCurve();
                ReDraw();

                if (es != EventSource.Msg)
                {
                    P2P tp = new P2P(MsgSource.Limit);
                    MessageEvent?.BeginInvoke(tp, MSG_TYPE.PEQ_FTQS,
                        new ThreeValueMessage<int, int, float>(chan, TimeIndex, val), null, null);
                }
            }
        }
        /// <summary>
        /// Same flow as SetFreq for gain. The gain panel is hidden for types without gain, but a
        /// PEQ_FTGA message still reaches this setter.
        /// </summary>
        private void SetGain(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat tmp = SetGain;
                this.Invoke(tmp, es, val);
            }
            else
            {
                if (TimeIndex < 0 || TimeIndex >= outPara.FtArryRmsl.Length) return; //判断数值是否有效
                Filter ft = outPara.FtArryRmsl[TimeIndex];
                if (ft.gain == val)
                    return;
                ft.gain = val;

                GetCurve(); ReDraw();
                if (es != EventSource.Msg)
                {
                    P2P tp = new P2P(MsgSource.Limit);
                    MessageEvent?.BeginInvoke(tp, MSG_TYPE.PEQ_FTGA,
                        new ThreeValueMessage<int, int, float>(chan, TimeIndex, val), null, null);
                }
            }
        }

        /// <summary>
        /// Applies a pasted output block to this channel. SetLimitAndDamp on the current block does
        /// the copy, and errors or warnings it reports are shown before the page and device are
        /// refreshed.
        /// </summary>
        private void SetPast(EventSource es, object val)
        {
            if (this.InvokeRequired)
            {
                CallBackArry tmp = SetPast;
                Invoke(tmp, es, val);
            }
            else
            {
                if (val == null)
                {
                    return;
                }

                // Only an object of exactly the same runtime type as this channel's block is
                // accepted. Anything else, including null, leaves the settings unchanged.
                if (val.GetType() != outPara.GetType())
                    return;

                string err;
                string warning;
                // The cast cannot yield null here. val is not null and has exactly outPara's
                // runtime type, so it is an OutPutPara.
                outPara.SetLimitAndDamp(val as OutPutPara, out err, out warning);

                // Errors and warnings from the copy are joined into one message box. Both empty
                // means no box.
                warning = err + warning;
                if (!string.IsNullOrEmpty(warning))
                {
                    MessageBox.Show(warning);
                }

                // After the copy the UI is refreshed and all three sections are pushed to the
                // device. Both filters are also pushed when the mode has them.
                ParaUpdata();
                product.UpdataRmsl(0, chan);
                product.UpdataPeak(0, chan);
                product.UpdataDamp(0, chan);

                // A CountFtRms of 0 means the mode has no shaping filters. Otherwise both are
                // sent, and the last argument picks the filter as in GetCurve.
                if (outPara.CountFtRms != 0 )
                {
                    product.UpdataFilter(DestGrop.Limitr, 0, chan, 0);
                    product.UpdataFilter(DestGrop.Limitr, 0, chan, 1);
                }
            }
        }
        #endregion

        #region 控件事件函数
        /// <summary>
        /// Routes text-panel edits by operator code. Limiter codes become SetLimit numbers 0..7,
        /// and filter codes go to the matching filter setter. All are tagged First_, so SetLimit
        /// copies a limiter value to the fader only. Codes not listed are ignored.
        /// </summary>
        private void ChangeObj(int code, float value)
        {
            switch (code)
            {
                case (int)PEQOPerator.Power:
                    SetLimit(EventSource.First_, 0, value);
                    break;
                case (int)PEQOPerator.Ratck:
                    SetLimit(EventSource.First_, 1, value);
                    break;
                case (int)PEQOPerator.Rhold:
                    SetLimit(EventSource.First_, 2, value);
                    break;
                case (int)PEQOPerator.Rrels:
                    SetLimit(EventSource.First_, 3, value);
                    break;
                case (int)PEQOPerator.Volte:
                    SetLimit(EventSource.First_, 4, value);
                    break;
                case (int)PEQOPerator.Phold:
                    SetLimit(EventSource.First_, 5, value);
                    break;
                case (int)PEQOPerator.Prels:
                    SetLimit(EventSource.First_, 6, value);
                    break;
                case (int)PEQOPerator.Dampv:
                    SetLimit(EventSource.First_, 7, value);
                    break;
                case (int)PEQOPerator.Freq:
                    SetFreq(EventSource.First_, value);
                    break;
                case (int)PEQOPerator.Gain:
                    SetGain(EventSource.First_, value);
                    break;
                case (int)PEQOPerator.QSlp:
                    SetQSlp(EventSource.First_, value);
                    break;
            }
        }

        /// <summary>
        /// A fader's Code is its position from the constructor loop, so it passes straight through
        /// as the SetLimit number. Second makes SetLimit copy the value to the text panel only.
        /// </summary>
        private void FaderChangeVaule(int code , float value)
        {
            SetLimit(EventSource.Second, code, value);
        }

        private void ButtonRms_Click(object sender, EventArgs e)
        {
            SyveTro.ButtonCheck tmp = ((SyveTro.ButtonCheck)sender);
            tmp.Checked = !(tmp.Checked);
            // Checked is flipped before the call, so SetLimit receives the new state.
            SetLimit(EventSource.First_, -1, tmp.Checked?1:0);
        }
        /// <summary>
        /// Checked shows and redraws the filter area through SetLimit -2. Unchecked hides it and
        /// disables both filters.
        /// </summary>
        private void ButtonRmsFilter_Click(object sender, EventArgs e)
        {
            SyveTro.ButtonCheck tmp = ((SyveTro.ButtonCheck)sender);
            tmp.Checked = !(tmp.Checked);
            SetLimit(EventSource.First_, -2, tmp.Checked ? 1 : 0); 
        }
        /// <summary>
        /// Toggles the peak limiter through SetLimit -3, which stores the enable byte and sends the
        /// peak section.
        /// </summary>
        private void ButtonPeak_Click(object sender, EventArgs e)
        {
            SyveTro.ButtonCheck tmp = ((SyveTro.ButtonCheck)sender);
            tmp.Checked = !(tmp.Checked);
            SetLimit(EventSource.First_, -3, tmp.Checked ? 1 : 0);
        }
        /// <summary>
        /// Toggles damping through SetLimit -4, which stores the enable byte and sends the damping
        /// section.
        /// </summary>
        private void ButtonDamp_Click(object sender, EventArgs e)
        {
            SyveTro.ButtonCheck tmp = ((SyveTro.ButtonCheck)sender);
            tmp.Checked = !(tmp.Checked);
            SetLimit(EventSource.First_, -4, tmp.Checked ? 1 : 0);
        }

        /*参数指针设置，可读可写*/
        private float VistVaule(int no, float val, bool write)
        {
            switch (no)
            {
                case 0:
                    if (write) { outPara.rmsl.powr = val; }
                    return outPara.rmsl.powr;
                case 1:
                    if (write) { outPara.rmsl.atck = val; }
                    return outPara.rmsl.atck;
                case 2:
                    if (write) { outPara.rmsl.hold = val; }
                    return outPara.rmsl.hold;
                case 3:
                    if (write) { outPara.rmsl.rels = val; }
                    return outPara.rmsl.rels;
                case 4:
                    // Peak voltage is stored as a whole number. Adding 0.4 before truncating makes
                    // 12.6 become 13, while 12.5 becomes 12.
                    if (write) { outPara.peak.volt = (int)(val+0.4); }
                    return outPara.peak.volt;
                case 5:
                    if (write) { outPara.peak.hold = val;  }
                    return outPara.peak.hold;
                case 6:
                    if (write) { outPara.peak.rels = val; }
                    return outPara.peak.rels;
                case 7:
                    if (write) { outPara.damp.rstc = val; }
                    return outPara.damp.rstc;
                default:
                    return 0f;
            }
        }
        /*设置编辑框内容*/
        private void SetTextBox(int no)
        {
            float val = 0f;
            switch (no)
            {
                case 0:
                    val = outPara.rmsl.powr;
                    break;
                case 1:
                    val = outPara.rmsl.atck;
                    break;
                case 2:
                    val = outPara.rmsl.hold;
                    break;
                case 3:
                    val = outPara.rmsl.rels;
                    break;
                case 4:
                    val = outPara.peak.volt;
                    break;
                case 5:
                    val = outPara.peak.hold;
                    break;
                case 6:
                    val = outPara.peak.rels;
                    break;
                case 7:
                    val = outPara.damp.rstc;
                    break;
            }
            listUion[no].Value = val;
        }
        #endregion

        #region EQ滤波器部分

        /// <summary>
        /// Prepares the two-button filter strip from FtArryRmsl[0] and [1] and hooks up its select
        /// and enable callbacks. FtArryRmsl must be non-null with at least two entries, since both
        /// are indexed without a check.
        /// </summary>
        private void GroupBoxFilterBuilding()
        {
            // The panel is reused unless it has been disposed. It always gets exactly two filter
            // buttons.
            panelFilter = (panelFilter == null || panelFilter.IsDisposed) ? new SyveTro.PanelFilter() : panelFilter;
            panelFilter.SetFilterNum(2, false, false, false);

            panelFilter.SetBtn(0, outPara.FtArryRmsl[0].GetBtnText(),outPara.FtArryRmsl[0].enable == 1);
            panelFilter.SetBtn(1, outPara.FtArryRmsl[1].GetBtnText(),outPara.FtArryRmsl[1].enable == 1);

            panelFilter.SetFilterBtn(new SyveTro.ButtonFilterClick(ButtonFilter_Click), new SyveTro.ButtonFilterMoved(ButtonFirlter_MouseMove));
        }

        //限制器汇总曲线
        private void GroupBoxFilterFirstShow()
        {
            // Starts with no filter selected, so the editor row stays hidden until one is picked.
            TimeIndex = -1;
            // With TimeIndex at -1, ChangeDel hides the whole editor row.
            ChangeDel();

            // Both filters are recalculated because this is the first draw after enabling, and the
            // sum needs both curves current.
            DspAlgorithm.CalcAB(outPara.FtArryRmsl[0], sampleRate);
            DspAlgorithm.CalcAB(outPara.FtArryRmsl[1], sampleRate);

            sumWave.WaveFt[0].CalcGain(outPara.FtArryRmsl[0]);
            sumWave.WaveFt[1].CalcGain(outPara.FtArryRmsl[1]);

            sumWave.WaveFt[0].CalcCurveMage();
            sumWave.WaveFt[1].CalcCurveMage();

            sumWave.CalcAllCurveMage();

            groupBoxFilt.Show();

            ReDraw();
        }

        /// <summary>
        /// A strip button selects its filter through the same path as clicking the curve, so it is
        /// broadcast as well.
        /// </summary>
        private void ButtonFilter_Click(int index)
        {
            SetIndex(EventSource.First_, index);
        }
        /// <summary>
        /// Enable changes from the button strip always apply to the filter in TimeIndex.
        /// </summary>
        private void ButtonFirlter_MouseMove(int index, Boolean en)
        {
            SetEnab(EventSource.Second, en ? (byte)1 : (byte)0);
        }
        private void Btn_enable_Click(object sender, EventArgs e)
        {
            // Sends the opposite of the button's current state. ChangeDel then sets Checked again
            // from the stored filter.
            SetEnab(EventSource.First_, (btn_enable.Checked ? (byte)0 : (byte)1));
        }
        private void Btn_code_Click(object sender, EventArgs e)
        {
            // The list is refilled on every open with three fixed filter types.
            object[] tmp = new[] { FilterName.GetName(12), FilterName.GetName(11), FilterName.GetName(0) };
            listBox_code.Items.Clear();
            listBox_code.Items.AddRange(tmp);

            listBox_code.Show();
            listBox_code.BringToFront();
        }
        /// <summary>
        /// Clearing the items in Btn_code_Click can raise this event with no selection. The early
        /// return keeps that from applying a type.
        /// </summary>
        private void ListBox_fcode_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.ListBox tmpLisBox = ((System.Windows.Forms.ListBox)sender);
            if (tmpLisBox.SelectedIndex < 0) return;
            btn_fcode.Focus();
            tmpLisBox.Hide();//隐藏
            tmpLisBox.Refresh();

            // The shown name is converted back to a type code. The list is hidden and focus moved
            // before the change is applied.
            float code = (int)(FilterName.NameToCode(listBox_code.Text));
            SetCode(EventSource.First_, code);
        }

        private void ListBox_focde_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the list closes it without changing the filter type.
            ListBox tmpLbox = ((ListBox)sender);
            btn_fcode.Focus();
            tmpLbox.Hide();
            tmpLbox.Refresh();
        }
        /// <summary>
        /// Keeps the editor row in step with TimeIndex. With no selection it hides the row.
        /// Otherwise it shows the controls that the filter's type uses and fills them from the
        /// stored filter.
        /// </summary>
        private void ChangeDel()
        {
            // Only indices 0 and 1 select a filter. Anything else hides the whole editor row. The
            // FIR buttons are only ever hidden here.
            if (TimeIndex < 0 || TimeIndex >= 2)
            {
                btn_enable.Hide();
                btn_fcode.Hide();
                btnFIRImpt.Hide();
                btnFIRExpt.Hide();
                panelFreq.Hide();
                panelQSlp.Hide();
                panelGain.Hide();
                labelType.Hide();
                labelFreq.Hide();
                labelSlop.Hide();
                labelQVal.Hide();
                labelGain.Hide();
            }
            else
            {
                btn_enable.Show();
                btn_fcode.Show();
                panelFreq.Show();
                panelQSlp.Show();
                labelType.Show();
                labelFreq.Show();

                Filter Ft = outPara.FtArryRmsl[TimeIndex];
                // A filter type shows either a slope or a Q label, never both. The gain panel and
                // label appear only for types that use gain.
                labelSlop.Visible = Ft.IsUseSlop();
                labelQVal.Visible = !Ft.IsUseSlop();
                panelGain.Visible = Ft.IsUseGain();
                labelGain.Visible = Ft.IsUseGain();

                btn_enable.Checked = Ft.enable == 1;
                btn_fcode.Text = Ft.GetName();
                panelFreq.Value = Ft.f0;
                panelQSlp.Value = Ft.SlopeOrQ;
                panelGain.Value = Ft.gain;
            }
        }
        /// <summary>
        /// Refreshes one strip button's text and lit state from its filter, so the strip follows
        /// edits from panels, drags and messages alike.
        /// </summary>
        private void ChangeBtnTextOrg(int no)
        {
            // Negative or out-of-range indices leave the buttons unchanged.
            if (no < 0) return;
            if (no < outPara.FtArryRmsl.Length)
            {
                Filter Ft = outPara.FtArryRmsl[no];
                panelFilter.SetBtn(no, Ft.GetBtnText(),Ft.enable == 1);
            }
        }

        private void ReDraw()
        {
            // The bitmap is one pixel larger than the curve area in each direction. It is disposed
            // straight after pw.ReDraw, so that call has to use it before returning.
            Bitmap img = new Bitmap(pw.Curve.Width + 1, pw.Curve.Height + 1);
            var tmpGraphics = Graphics.FromImage(img);
            // DrawMage gets the current selection, which is -1 when no filter is selected.
            sumWave.DrawMage(tmpGraphics, TimeIndex, chan);
            pw.ReDraw(img);
            tmpGraphics.Dispose();
            img.Dispose();
        }

        /// <summary>
        /// Each enabled filter is selected in turn so GetCurve can rebuild its curve and push it to
        /// the device. Selection ends cleared at -1.
        /// </summary>
        private void CloseFilter()
        {
            if (outPara.FtArryRmsl == null) return;
            //改变图像显示
            if (outPara.FtArryRmsl[0].enable == 1)
            {
                // The enable byte is cleared before GetCurve, so both the recomputed curve and the
                // device update see the filter as off.
                outPara.FtArryRmsl[0].enable = 0;
                TimeIndex = 0;
                GetCurve();
            }
            if (outPara.FtArryRmsl[1].enable == 1)
            {
                outPara.FtArryRmsl[1].enable = 0; TimeIndex = 1;
                GetCurve();
            }
            // Ending at -1 leaves no filter selected. Later filter setters then return at their
            // index checks until SetIndex picks one again.
            TimeIndex = -1;
        }
        /// <summary>
        /// Requires TimeIndex in range, because the filter array is indexed without a check. Fills
        /// ftLimit for later drags and sets the editor ranges.
        /// </summary>
        public void GetLimit()
        {
            Filter ftRms = outPara.FtArryRmsl[TimeIndex];
            ftRms.GetParaLimit(ftLimit);

            conLimit = sumWave.GetConAreaLimit((PEQcode)(int)(ftRms.code), ref ftLimit);
            panelFreq.SetMaxMin(ftLimit.fa.max, ftLimit.fa.min, 0.0f);
            panelQSlp.SetMaxMin(ftLimit.sa.max, ftLimit.sa.min, ftLimit.sa.step);
            panelGain.SetMaxMin(ftLimit.gain.max, ftLimit.gain.min, ftLimit.gain.step);
        }
        /// <summary>
        /// Requires a valid TimeIndex. Coefficients are computed before the gain curve and the
        /// curve before the sum, because each step reads the one before. Every call also sends that
        /// filter to the device.
        /// </summary>
        private void GetCurve()
        {
            ChangeBtnTextOrg(TimeIndex);

            Filter ftRms = outPara.FtArryRmsl[TimeIndex];
            DspAlgorithm.CalcAB(ftRms, sampleRate);

            sumWave.WaveFt[TimeIndex].CalcGain(ftRms);
            sumWave.WaveFt[TimeIndex].CalcCurveMage();
            sumWave.CalcSum();

            // The device gets the filter on every recompute, including each step of a mouse drag
            // through Contr_Move.
            product.UpdataFilter(DestGrop.Limitr, 0, chan, TimeIndex);
            // ChangeCur runs last, so the drag handles are placed from the values just written.
            ChangeCur();
        }

        private void ChangeCur()
        {
            // With no valid selection the drag handles are cleared, so nothing can be dragged.
            if (TimeIndex < 0 || TimeIndex >= outPara.FtArryRmsl.Length)
            {
                sumWave.cursor.Count = 0;
                return;
            }
            Filter ftRms = outPara.FtArryRmsl[TimeIndex];
            sumWave.GetOrg(ref ftRms);
        }

        //--- Contr 按下 ---//
        private void Contr_MouseDown(object sender, MouseEventArgs e)
        {
            // A hit on an existing handle takes priority over picking a filter. -1 means no filter
            // is under the mouse.
            if (sumWave.Cursor_MouseDown_FindCursor(e)) { ReDraw(); return; }

            int idx = sumWave.Cursor_MouseDown_FindFt(e);
            if (idx == -1) return;
            // Picking a filter on the curve uses First_, so it is broadcast like a strip click.
            SetIndex(EventSource.First_, idx);
        }
        //--- Contr 放开 ---//
        private void Contr_MouseUp(object sender, MouseEventArgs e)
        {
            // The last position is applied before the drag is released, so the final value is not
            // lost.
            Contr_Move(sender, e);
            sumWave.Cursor_MouseUp();
            ReDraw();
        }
        //--- Contr 移动 ---//
        private void Contr_MouseMove(object sender, MouseEventArgs e)
        {
            // Every mouse move is passed on. Contr_Move acts only when a filter is selected and
            // Cursor_Move reports a change.
            Contr_Move(sender, e);
        }
        //--- Contr 移动 ---//
        private void Contr_Move(object sender, MouseEventArgs e)
        {
            // ftLimit comes from the last GetLimit, so dragging stays inside the selected filter
            // type's ranges.
            if (TimeIndex < 0 || TimeIndex >= outPara.CountFtRms) return;
            Filter ft = outPara.FtArryRmsl[TimeIndex];
            // A true result means ft was updated from the mouse within ftLimit. The panels, curve,
            // device and other views then follow.
            if (sumWave.Cursor_Move(ref ft, ftLimit, e))
            {
                panelFreq.Value = ft.f0;
                panelGain.Value = ft.gain;
                panelQSlp.Value = ft.SlopeOrQ;
                // The index is captured before GetCurve. Frequency, gain and Q are all broadcast
                // because a drag can move any of them.
                int idx = TimeIndex;
                GetCurve();
                ReDraw();
                {
                    P2P tp = new P2P(MsgSource.Limit);
                    MessageEvent?.BeginInvoke(tp, MSG_TYPE.PEQ_FTF0, new ThreeValueMessage<int, int, float>(chan, idx, ft.f0), null, null);
                    MessageEvent?.BeginInvoke(tp, MSG_TYPE.PEQ_FTGA, new ThreeValueMessage<int, int, float>(chan, idx, ft.gain), null, null);
                    MessageEvent?.BeginInvoke(tp, MSG_TYPE.PEQ_FTQS, new ThreeValueMessage<int, int, float>(chan, idx, ft.SlopeOrQ), null, null);
                }
            }
        }
        #endregion

        //--- 调试数据传递 ---//
        private void TboxVaule_KeyDown(object sender, KeyEventArgs e)
        {
            // Only textBoxValue has this handler, so Enter has to be pressed in the value box. The
            // address is always read from textBoxAddess.
            TextBox tmpBox = ((TextBox)sender);
            // Acts only on Enter. Both the address and the value must parse, or nothing is sent.
            if (e.KeyCode != Keys.Enter)
                return;
            else
                e.Handled = true;
            // Selecting the text lets the next typed value replace it.
            tmpBox.SelectAll();
            ushort addess = 0;
            float value = 0;
            bool flag = true;

            // The &= keeps flag false once either parse fails. Both parses still run, so "abc" in
            // either box stops the send.
            flag &= UInt16.TryParse(textBoxAddess.Text, out addess);
            flag &= Single.TryParse(textBoxValue.Text, out value);
            if (!flag) return;
            // The cast holds because these boxes are made visible only for DSPD products with
            // device info turned on.
            ProductDspd prod = (ProductDspd)product;
            // The parameter is set in the local model first, so the queued send below carries the
            // new value.
            prod.paraArea.SetParameter(addess, value); //更新参数
            // The new value is queued to go out 100 ms from now.
            Communication.PackDspd.NewPackPermer(ref prod, addess, Communication.TimeMs.Get() + 100);
        }

        //--- 时间参数预设 ---//
        private void ApplyTimePreset(float rmsAttack, float rmsRelease, float peakRelease)
        {
            // Presets set hold to 1 ms for both limiters and change only the sections this mode
            // has. They write straight to the stored values and both controls, then push each
            // changed section to the device.
            if (outPara.rmsl != null)
            {
                // Each chained assignment writes the model first and then the same number to both
                // controls. SetLimit is not involved, so no clamp is applied and no LMT_PARA
                // message is sent.
                listFade[1].Value = listUion[1].Value = outPara.rmsl.atck = rmsAttack;
                listFade[2].Value = listUion[2].Value = outPara.rmsl.hold = 0.001f;
                listFade[3].Value = listUion[3].Value = outPara.rmsl.rels = rmsRelease;
                product.UpdataRmsl(0, chan);
            }
            if (outPara.peak != null)
            {
                // Only hold and release change for the peak limiter. Its voltage is left as it is.
                listFade[5].Value = listUion[5].Value = outPara.peak.hold = 0.001f;
                listFade[6].Value = listUion[6].Value = outPara.peak.rels = peakRelease;
                product.UpdataPeak(0, chan);
            }
        }

        private void buttonCheck1_Click(object sender, EventArgs e)
        {
            // Preset L: 25 ms attack, 150 ms release, and 2 s peak release.
            ApplyTimePreset(0.025f, 0.15f, 2f);
        }

        private void buttonCheck2_Click(object sender, EventArgs e)
        {
            // Preset M: 12 ms attack, 100 ms release, and 1 s peak release.
            ApplyTimePreset(0.012f, 0.1f, 1f);
        }

        private void buttonCheck3_Click(object sender, EventArgs e)
        {
            // Preset H: 5 ms attack, 50 ms release, and 0.5 s peak release.
            ApplyTimePreset(0.005f, 0.05f, 0.5f);
        }

        /// <summary>
        /// components holds the group boxes created with it in InitializeComponent. The base call
        /// disposes the form and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout of the four groups: RMS with the L, M and H preset buttons at its left
        /// edge, peak, damping, and the filter group holding pw, the filter strip, the editor row
        /// and the type list. The editor row and the debug boxes start hidden until ChangeDel or
        /// the constructor shows them. The type list's designer items are replaced each time
        /// Btn_code_Click opens it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBoxFilt = new SyveTro.GroupBoxEx(this.components);
            this.listBox_code = new System.Windows.Forms.ListBox();
            this.panelFilter = new SyveTro.PanelFilter();
            this.groupBoxDel = new SyveTro.GroupBoxEx(this.components);
            this.btn_enable = new SyveTro.ButtonCheck();
            this.btnFIRImpt = new System.Windows.Forms.Button();
            this.btnFIRExpt = new System.Windows.Forms.Button();
            this.labelQVal = new System.Windows.Forms.Label();
            this.labelGain = new System.Windows.Forms.Label();
            this.labelSlop = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelFreq = new System.Windows.Forms.Label();
            this.panelQSlp = new SyveTro.PanelBtnUion();
            this.panelGain = new SyveTro.PanelBtnUion();
            this.panelFreq = new SyveTro.PanelBtnUion();
            this.btn_fcode = new System.Windows.Forms.Button();
            this.textBoxValue = new SyveTro.TextBoxValue();
            this.textBoxAddess = new SyveTro.TextBoxValue();
            this.pw = new SyveTro.PictureBoxFilter();
            this.groupBoxDamp = new SyveTro.GroupBoxEx(this.components);
            this.lDamp = new System.Windows.Forms.Label();
            this.btnDamp = new SyveTro.ButtonCheck();
            this.groupBoxPeak = new SyveTro.GroupBoxEx(this.components);
            this.lPeakRele = new System.Windows.Forms.Label();
            this.lPeakThre = new System.Windows.Forms.Label();
            this.lPeakHold = new System.Windows.Forms.Label();
            this.btnPeak = new SyveTro.ButtonCheck();
            this.groupBoxRmsl = new SyveTro.GroupBoxEx(this.components);
            this.buttonCheck3 = new SyveTro.ButtonCheck();
            this.buttonCheck2 = new SyveTro.ButtonCheck();
            this.buttonCheck1 = new SyveTro.ButtonCheck();
            this.lRmsRele = new System.Windows.Forms.Label();
            this.lRmsHold = new System.Windows.Forms.Label();
            this.lRmsAttk = new System.Windows.Forms.Label();
            this.lRmsThre = new System.Windows.Forms.Label();
            this.btnFreq = new SyveTro.ButtonCheck();
            this.btnRmsl = new SyveTro.ButtonCheck();
            this.groupBoxFilt.SuspendLayout();
            this.groupBoxDel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pw)).BeginInit();
            this.groupBoxDamp.SuspendLayout();
            this.groupBoxPeak.SuspendLayout();
            this.groupBoxRmsl.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxFilt
            // 
            this.groupBoxFilt.BorderColor = System.Drawing.Color.Gray;
            this.groupBoxFilt.Controls.Add(this.listBox_code);
            this.groupBoxFilt.Controls.Add(this.panelFilter);
            this.groupBoxFilt.Controls.Add(this.groupBoxDel);
            this.groupBoxFilt.Controls.Add(this.pw);
            this.groupBoxFilt.Location = new System.Drawing.Point(4, 286);
            this.groupBoxFilt.Name = "groupBoxFilt";
            this.groupBoxFilt.Size = new System.Drawing.Size(1000, 310);
            this.groupBoxFilt.TabIndex = 8;
            this.groupBoxFilt.TabStop = false;
            // 
            // listBox_code
            // 
            this.listBox_code.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.listBox_code.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.listBox_code.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBox_code.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.listBox_code.ForeColor = System.Drawing.Color.LightGray;
            this.listBox_code.FormattingEnabled = true;
            this.listBox_code.ItemHeight = 19;
            this.listBox_code.Items.AddRange(new object[] {
            "HighShelving",
            "LowShelving",
            "Peaking"});
            this.listBox_code.Location = new System.Drawing.Point(335, 204);
            this.listBox_code.Name = "listBox_code";
            this.listBox_code.Size = new System.Drawing.Size(110, 57);
            this.listBox_code.TabIndex = 103;
            this.listBox_code.Visible = false;
            this.listBox_code.SelectedIndexChanged += new System.EventHandler(this.ListBox_fcode_SelectedIndexChanged);
            this.listBox_code.MouseLeave += new System.EventHandler(this.ListBox_focde_MouseLeave);
            // 
            // panelFilter
            // 
            this.panelFilter.Location = new System.Drawing.Point(17, 233);
            this.panelFilter.Name = "panelFilter";
            this.panelFilter.Size = new System.Drawing.Size(116, 72);
            this.panelFilter.TabIndex = 302;
            // 
            // groupBoxDel
            // 
            this.groupBoxDel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.groupBoxDel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.groupBoxDel.BorderColor = System.Drawing.Color.Gray;
            this.groupBoxDel.Controls.Add(this.btn_enable);
            this.groupBoxDel.Controls.Add(this.btnFIRImpt);
            this.groupBoxDel.Controls.Add(this.btnFIRExpt);
            this.groupBoxDel.Controls.Add(this.labelQVal);
            this.groupBoxDel.Controls.Add(this.labelGain);
            this.groupBoxDel.Controls.Add(this.labelSlop);
            this.groupBoxDel.Controls.Add(this.labelType);
            this.groupBoxDel.Controls.Add(this.labelFreq);
            this.groupBoxDel.Controls.Add(this.panelQSlp);
            this.groupBoxDel.Controls.Add(this.panelGain);
            this.groupBoxDel.Controls.Add(this.panelFreq);
            this.groupBoxDel.Controls.Add(this.btn_fcode);
            this.groupBoxDel.Location = new System.Drawing.Point(150, 233);
            this.groupBoxDel.Name = "groupBoxDel";
            this.groupBoxDel.Size = new System.Drawing.Size(750, 70);
            this.groupBoxDel.TabIndex = 301;
            this.groupBoxDel.TabStop = false;
            // 
            // btn_enable
            // 
            this.btn_enable.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btn_enable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btn_enable.Checked = false;
            this.btn_enable.CheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(127)))), ((int)(((byte)(0)))));
            this.btn_enable.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btn_enable.FlatAppearance.BorderSize = 0;
            this.btn_enable.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btn_enable.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btn_enable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_enable.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_enable.ForeColor = System.Drawing.Color.LightGray;
            this.btn_enable.Location = new System.Drawing.Point(55, 29);
            this.btn_enable.Name = "btn_enable";
            this.btn_enable.Size = new System.Drawing.Size(110, 35);
            this.btn_enable.TabIndex = 20;
            this.btn_enable.Text = "已启用";
            this.btn_enable.UnCheckColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btn_enable.UseVisualStyleBackColor = false;
            this.btn_enable.Visible = false;
            this.btn_enable.Click += new System.EventHandler(this.Btn_enable_Click);
            // 
            // btnFIRImpt
            // 
            this.btnFIRImpt.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnFIRImpt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnFIRImpt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnFIRImpt.FlatAppearance.BorderSize = 0;
            this.btnFIRImpt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnFIRImpt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnFIRImpt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFIRImpt.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.btnFIRImpt.ForeColor = System.Drawing.Color.LightGray;
            this.btnFIRImpt.Location = new System.Drawing.Point(445, 29);
            this.btnFIRImpt.Name = "btnFIRImpt";
            this.btnFIRImpt.Size = new System.Drawing.Size(110, 35);
            this.btnFIRImpt.TabIndex = 64;
            this.btnFIRImpt.Text = "FIR 导入";
            this.btnFIRImpt.UseVisualStyleBackColor = false;
            this.btnFIRImpt.Visible = false;
            // 
            // btnFIRExpt
            // 
            this.btnFIRExpt.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnFIRExpt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnFIRExpt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnFIRExpt.FlatAppearance.BorderSize = 0;
            this.btnFIRExpt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnFIRExpt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnFIRExpt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFIRExpt.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.btnFIRExpt.ForeColor = System.Drawing.Color.LightGray;
            this.btnFIRExpt.Location = new System.Drawing.Point(575, 29);
            this.btnFIRExpt.Name = "btnFIRExpt";
            this.btnFIRExpt.Size = new System.Drawing.Size(110, 35);
            this.btnFIRExpt.TabIndex = 64;
            this.btnFIRExpt.Text = "FIR 导出";
            this.btnFIRExpt.UseVisualStyleBackColor = false;
            this.btnFIRExpt.Visible = false;
            // 
            // labelQVal
            // 
            this.labelQVal.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelQVal.AutoSize = true;
            this.labelQVal.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.labelQVal.ForeColor = System.Drawing.Color.LightGray;
            this.labelQVal.Location = new System.Drawing.Point(492, 8);
            this.labelQVal.Name = "labelQVal";
            this.labelQVal.Size = new System.Drawing.Size(30, 17);
            this.labelQVal.TabIndex = 48;
            this.labelQVal.Text = "Q值";
            this.labelQVal.Visible = false;
            // 
            // labelGain
            // 
            this.labelGain.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelGain.AutoSize = true;
            this.labelGain.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelGain.ForeColor = System.Drawing.Color.LightGray;
            this.labelGain.Location = new System.Drawing.Point(607, 8);
            this.labelGain.Name = "labelGain";
            this.labelGain.Size = new System.Drawing.Size(52, 17);
            this.labelGain.TabIndex = 47;
            this.labelGain.Text = "增益 dB";
            this.labelGain.Visible = false;
            // 
            // labelSlop
            // 
            this.labelSlop.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelSlop.AutoSize = true;
            this.labelSlop.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelSlop.ForeColor = System.Drawing.Color.LightGray;
            this.labelSlop.Location = new System.Drawing.Point(475, 8);
            this.labelSlop.Name = "labelSlop";
            this.labelSlop.Size = new System.Drawing.Size(54, 17);
            this.labelSlop.TabIndex = 46;
            this.labelSlop.Text = "斜率 oct";
            this.labelSlop.Visible = false;
            // 
            // labelType
            // 
            this.labelType.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelType.AutoSize = true;
            this.labelType.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.labelType.ForeColor = System.Drawing.Color.LightGray;
            this.labelType.Location = new System.Drawing.Point(227, 8);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(32, 17);
            this.labelType.TabIndex = 44;
            this.labelType.Text = "类型";
            this.labelType.Visible = false;
            // 
            // labelFreq
            // 
            this.labelFreq.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelFreq.AutoSize = true;
            this.labelFreq.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelFreq.ForeColor = System.Drawing.Color.LightGray;
            this.labelFreq.Location = new System.Drawing.Point(357, 8);
            this.labelFreq.Name = "labelFreq";
            this.labelFreq.Size = new System.Drawing.Size(32, 17);
            this.labelFreq.TabIndex = 45;
            this.labelFreq.Text = "频率";
            this.labelFreq.Visible = false;
            // 
            // panelQSlp
            // 
            this.panelQSlp.Av = 1F;
            this.panelQSlp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.panelQSlp.Code = 0;
            this.panelQSlp.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelQSlp.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelQSlp.Location = new System.Drawing.Point(445, 29);
            this.panelQSlp.Margin = new System.Windows.Forms.Padding(0);
            this.panelQSlp.Name = "panelQSlp";
            this.panelQSlp.Size = new System.Drawing.Size(113, 35);
            this.panelQSlp.StepType = 0;
            this.panelQSlp.TabIndex = 62;
            this.panelQSlp.TabStop = false;
            this.panelQSlp.Value = 0F;
            // 
            // panelGain
            // 
            this.panelGain.Av = 1F;
            this.panelGain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.panelGain.Code = 0;
            this.panelGain.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelGain.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelGain.Location = new System.Drawing.Point(575, 29);
            this.panelGain.Margin = new System.Windows.Forms.Padding(0);
            this.panelGain.Name = "panelGain";
            this.panelGain.Size = new System.Drawing.Size(113, 35);
            this.panelGain.StepType = 0;
            this.panelGain.TabIndex = 63;
            this.panelGain.TabStop = false;
            this.panelGain.Value = 0F;
            // 
            // panelFreq
            // 
            this.panelFreq.Av = 1F;
            this.panelFreq.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.panelFreq.Code = 0;
            this.panelFreq.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelFreq.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelFreq.Location = new System.Drawing.Point(315, 29);
            this.panelFreq.Margin = new System.Windows.Forms.Padding(0);
            this.panelFreq.Name = "panelFreq";
            this.panelFreq.Size = new System.Drawing.Size(113, 35);
            this.panelFreq.StepType = 0;
            this.panelFreq.TabIndex = 61;
            this.panelFreq.TabStop = false;
            this.panelFreq.Value = 0F;
            // 
            // btn_fcode
            // 
            this.btn_fcode.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btn_fcode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btn_fcode.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btn_fcode.FlatAppearance.BorderSize = 0;
            this.btn_fcode.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btn_fcode.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btn_fcode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_fcode.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.btn_fcode.ForeColor = System.Drawing.Color.LightGray;
            this.btn_fcode.Location = new System.Drawing.Point(185, 29);
            this.btn_fcode.Name = "btn_fcode";
            this.btn_fcode.Size = new System.Drawing.Size(110, 35);
            this.btn_fcode.TabIndex = 21;
            this.btn_fcode.Text = "Peaking";
            this.btn_fcode.UseVisualStyleBackColor = false;
            this.btn_fcode.Visible = false;
            this.btn_fcode.Click += new System.EventHandler(this.Btn_code_Click);
            // 
            // textBoxValue
            // 
            this.textBoxValue.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.textBoxValue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.textBoxValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxValue.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.textBoxValue.Location = new System.Drawing.Point(935, 266);
            this.textBoxValue.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxValue.MaximumSize = new System.Drawing.Size(59, 25);
            this.textBoxValue.Name = "textBoxValue";
            this.textBoxValue.Size = new System.Drawing.Size(59, 24);
            this.textBoxValue.TabIndex = 10;
            this.textBoxValue.Text = "1";
            this.textBoxValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxValue.Visible = false;
            this.textBoxValue.WordWrap = false;
            this.textBoxValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TboxVaule_KeyDown);
            // 
            // textBoxAddess
            // 
            this.textBoxAddess.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.textBoxAddess.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.textBoxAddess.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxAddess.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxAddess.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.textBoxAddess.Location = new System.Drawing.Point(935, 236);
            this.textBoxAddess.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxAddess.MaximumSize = new System.Drawing.Size(59, 25);
            this.textBoxAddess.Name = "textBoxAddess";
            this.textBoxAddess.Size = new System.Drawing.Size(59, 24);
            this.textBoxAddess.TabIndex = 9;
            this.textBoxAddess.Text = "493";
            this.textBoxAddess.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxAddess.Visible = false;
            this.textBoxAddess.WordWrap = false;
            // 
            // pw
            // 
            this.pw.AxisAv = 0F;
            this.pw.AxisMax = 25000F;
            this.pw.AxisMin = 10F;
            this.pw.AxisUnit = null;
            this.pw.Location = new System.Drawing.Point(17, 10);
            this.pw.Name = "pw";
            this.pw.Size = new System.Drawing.Size(976, 212);
            this.pw.TabIndex = 102;
            this.pw.TabStop = false;
            this.pw.YLEn = true;
            this.pw.YLMax = 15F;
            this.pw.YLMin = -15F;
            this.pw.YLUnit = "dB";
            this.pw.YREn = true;
            this.pw.YRMax = 180F;
            this.pw.YRMin = -180F;
            this.pw.YRUnit = "°";
            this.pw.Boder = true;
            // 
            // groupBoxDamp
            // 
            this.groupBoxDamp.BorderColor = System.Drawing.Color.Gray;
            this.groupBoxDamp.Controls.Add(this.lDamp);
            this.groupBoxDamp.Controls.Add(this.btnDamp);
            this.groupBoxDamp.Location = new System.Drawing.Point(867, 1);
            this.groupBoxDamp.Name = "groupBoxDamp";
            this.groupBoxDamp.Size = new System.Drawing.Size(136, 280);
            this.groupBoxDamp.TabIndex = 7;
            this.groupBoxDamp.TabStop = false;
            // 
            // lDamp
            // 
            this.lDamp.AutoSize = true;
            this.lDamp.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lDamp.ForeColor = System.Drawing.Color.LightGray;
            this.lDamp.Location = new System.Drawing.Point(45, 55);
            this.lDamp.Name = "lDamp";
            this.lDamp.Size = new System.Drawing.Size(32, 17);
            this.lDamp.TabIndex = 12;
            this.lDamp.Text = "阻抗";
            // 
            // btnDamp
            // 
            this.btnDamp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnDamp.Checked = false;
            this.btnDamp.CheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(127)))), ((int)(((byte)(0)))));
            this.btnDamp.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnDamp.FlatAppearance.BorderSize = 0;
            this.btnDamp.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(86)))), ((int)(((byte)(95)))));
            this.btnDamp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnDamp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnDamp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDamp.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnDamp.ForeColor = System.Drawing.Color.LightGray;
            this.btnDamp.Location = new System.Drawing.Point(6, 10);
            this.btnDamp.Name = "btnDamp";
            this.btnDamp.Size = new System.Drawing.Size(124, 35);
            this.btnDamp.TabIndex = 1;
            this.btnDamp.Text = "阻尼控制  已关闭";
            this.btnDamp.UnCheckColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnDamp.UseVisualStyleBackColor = false;
            // 
            // groupBoxPeak
            // 
            this.groupBoxPeak.BorderColor = System.Drawing.Color.Gray;
            this.groupBoxPeak.Controls.Add(this.lPeakRele);
            this.groupBoxPeak.Controls.Add(this.lPeakThre);
            this.groupBoxPeak.Controls.Add(this.lPeakHold);
            this.groupBoxPeak.Controls.Add(this.btnPeak);
            this.groupBoxPeak.Location = new System.Drawing.Point(495, 1);
            this.groupBoxPeak.Name = "groupBoxPeak";
            this.groupBoxPeak.Size = new System.Drawing.Size(365, 280);
            this.groupBoxPeak.TabIndex = 6;
            this.groupBoxPeak.TabStop = false;
            // 
            // lPeakRele
            // 
            this.lPeakRele.AutoSize = true;
            this.lPeakRele.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lPeakRele.ForeColor = System.Drawing.Color.LightGray;
            this.lPeakRele.Location = new System.Drawing.Point(265, 55);
            this.lPeakRele.Name = "lPeakRele";
            this.lPeakRele.Size = new System.Drawing.Size(56, 17);
            this.lPeakRele.TabIndex = 13;
            this.lPeakRele.Text = "释放时间";
            // 
            // lPeakThre
            // 
            this.lPeakThre.AutoSize = true;
            this.lPeakThre.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lPeakThre.ForeColor = System.Drawing.Color.LightGray;
            this.lPeakThre.Location = new System.Drawing.Point(28, 55);
            this.lPeakThre.Name = "lPeakThre";
            this.lPeakThre.Size = new System.Drawing.Size(56, 17);
            this.lPeakThre.TabIndex = 11;
            this.lPeakThre.Text = "电压阀值";
            // 
            // lPeakHold
            // 
            this.lPeakHold.AutoSize = true;
            this.lPeakHold.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lPeakHold.ForeColor = System.Drawing.Color.LightGray;
            this.lPeakHold.Location = new System.Drawing.Point(147, 55);
            this.lPeakHold.Name = "lPeakHold";
            this.lPeakHold.Size = new System.Drawing.Size(56, 17);
            this.lPeakHold.TabIndex = 12;
            this.lPeakHold.Text = "保持时间";
            // 
            // btnPeak
            // 
            this.btnPeak.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnPeak.Checked = false;
            this.btnPeak.CheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(127)))), ((int)(((byte)(0)))));
            this.btnPeak.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnPeak.FlatAppearance.BorderSize = 0;
            this.btnPeak.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(86)))), ((int)(((byte)(95)))));
            this.btnPeak.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnPeak.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnPeak.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPeak.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPeak.ForeColor = System.Drawing.Color.LightGray;
            this.btnPeak.Location = new System.Drawing.Point(6, 10);
            this.btnPeak.Name = "btnPeak";
            this.btnPeak.Size = new System.Drawing.Size(351, 35);
            this.btnPeak.TabIndex = 1;
            this.btnPeak.Text = "峰值限幅器    已关闭";
            this.btnPeak.UnCheckColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnPeak.UseVisualStyleBackColor = false;
            // 
            // groupBoxRmsl
            // 
            this.groupBoxRmsl.BorderColor = System.Drawing.Color.Gray;
            this.groupBoxRmsl.Controls.Add(this.buttonCheck3);
            this.groupBoxRmsl.Controls.Add(this.buttonCheck2);
            this.groupBoxRmsl.Controls.Add(this.buttonCheck1);
            this.groupBoxRmsl.Controls.Add(this.lRmsRele);
            this.groupBoxRmsl.Controls.Add(this.lRmsHold);
            this.groupBoxRmsl.Controls.Add(this.lRmsAttk);
            this.groupBoxRmsl.Controls.Add(this.lRmsThre);
            this.groupBoxRmsl.Controls.Add(this.btnFreq);
            this.groupBoxRmsl.Controls.Add(this.btnRmsl);
            this.groupBoxRmsl.Location = new System.Drawing.Point(4, 1);
            this.groupBoxRmsl.Name = "groupBoxRmsl";
            this.groupBoxRmsl.Size = new System.Drawing.Size(483, 280);
            this.groupBoxRmsl.TabIndex = 5;
            this.groupBoxRmsl.TabStop = false;
            // 
            // buttonCheck3
            // 
            this.buttonCheck3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.buttonCheck3.Checked = false;
            this.buttonCheck3.CheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(127)))), ((int)(((byte)(0)))));
            this.buttonCheck3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.buttonCheck3.FlatAppearance.BorderSize = 0;
            this.buttonCheck3.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(86)))), ((int)(((byte)(95)))));
            this.buttonCheck3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.buttonCheck3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.buttonCheck3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCheck3.Font = new System.Drawing.Font("黑体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonCheck3.ForeColor = System.Drawing.Color.LightGray;
            this.buttonCheck3.Location = new System.Drawing.Point(6, 106);
            this.buttonCheck3.Name = "buttonCheck3";
            this.buttonCheck3.Size = new System.Drawing.Size(15, 20);
            this.buttonCheck3.TabIndex = 13;
            this.buttonCheck3.Text = "H";
            this.buttonCheck3.UnCheckColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.buttonCheck3.UseVisualStyleBackColor = false;
            this.buttonCheck3.Click += new System.EventHandler(this.buttonCheck3_Click);
            // 
            // buttonCheck2
            // 
            this.buttonCheck2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.buttonCheck2.Checked = false;
            this.buttonCheck2.CheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(127)))), ((int)(((byte)(0)))));
            this.buttonCheck2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.buttonCheck2.FlatAppearance.BorderSize = 0;
            this.buttonCheck2.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(86)))), ((int)(((byte)(95)))));
            this.buttonCheck2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.buttonCheck2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.buttonCheck2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCheck2.Font = new System.Drawing.Font("黑体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonCheck2.ForeColor = System.Drawing.Color.LightGray;
            this.buttonCheck2.Location = new System.Drawing.Point(6, 80);
            this.buttonCheck2.Name = "buttonCheck2";
            this.buttonCheck2.Size = new System.Drawing.Size(15, 20);
            this.buttonCheck2.TabIndex = 12;
            this.buttonCheck2.Text = "M";
            this.buttonCheck2.UnCheckColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.buttonCheck2.UseVisualStyleBackColor = false;
            this.buttonCheck2.Click += new System.EventHandler(this.buttonCheck2_Click);
            // 
            // buttonCheck1
            // 
            this.buttonCheck1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.buttonCheck1.Checked = false;
            this.buttonCheck1.CheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(127)))), ((int)(((byte)(0)))));
            this.buttonCheck1.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.buttonCheck1.FlatAppearance.BorderSize = 0;
            this.buttonCheck1.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(86)))), ((int)(((byte)(95)))));
            this.buttonCheck1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.buttonCheck1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.buttonCheck1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCheck1.Font = new System.Drawing.Font("黑体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonCheck1.ForeColor = System.Drawing.Color.LightGray;
            this.buttonCheck1.Location = new System.Drawing.Point(6, 54);
            this.buttonCheck1.Name = "buttonCheck1";
            this.buttonCheck1.Size = new System.Drawing.Size(15, 20);
            this.buttonCheck1.TabIndex = 11;
            this.buttonCheck1.Text = "L";
            this.buttonCheck1.UnCheckColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.buttonCheck1.UseVisualStyleBackColor = false;
            this.buttonCheck1.Click += new System.EventHandler(this.buttonCheck1_Click);
            // 
            // lRmsRele
            // 
            this.lRmsRele.AutoSize = true;
            this.lRmsRele.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lRmsRele.ForeColor = System.Drawing.Color.LightGray;
            this.lRmsRele.Location = new System.Drawing.Point(383, 55);
            this.lRmsRele.Name = "lRmsRele";
            this.lRmsRele.Size = new System.Drawing.Size(56, 17);
            this.lRmsRele.TabIndex = 10;
            this.lRmsRele.Text = "释放时间";
            // 
            // lRmsHold
            // 
            this.lRmsHold.AutoSize = true;
            this.lRmsHold.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lRmsHold.ForeColor = System.Drawing.Color.LightGray;
            this.lRmsHold.Location = new System.Drawing.Point(264, 55);
            this.lRmsHold.Name = "lRmsHold";
            this.lRmsHold.Size = new System.Drawing.Size(56, 17);
            this.lRmsHold.TabIndex = 9;
            this.lRmsHold.Text = "保持时间";
            // 
            // lRmsAttk
            // 
            this.lRmsAttk.AutoSize = true;
            this.lRmsAttk.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lRmsAttk.ForeColor = System.Drawing.Color.LightGray;
            this.lRmsAttk.Location = new System.Drawing.Point(146, 55);
            this.lRmsAttk.Name = "lRmsAttk";
            this.lRmsAttk.Size = new System.Drawing.Size(56, 17);
            this.lRmsAttk.TabIndex = 8;
            this.lRmsAttk.Text = "上充时间";
            // 
            // lRmsThre
            // 
            this.lRmsThre.AutoSize = true;
            this.lRmsThre.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lRmsThre.ForeColor = System.Drawing.Color.LightGray;
            this.lRmsThre.Location = new System.Drawing.Point(29, 55);
            this.lRmsThre.Name = "lRmsThre";
            this.lRmsThre.Size = new System.Drawing.Size(56, 17);
            this.lRmsThre.TabIndex = 7;
            this.lRmsThre.Text = "功率阀值";
            // 
            // btnFreq
            // 
            this.btnFreq.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnFreq.Checked = false;
            this.btnFreq.CheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(127)))), ((int)(((byte)(0)))));
            this.btnFreq.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnFreq.FlatAppearance.BorderSize = 0;
            this.btnFreq.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(86)))), ((int)(((byte)(95)))));
            this.btnFreq.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnFreq.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnFreq.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFreq.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnFreq.ForeColor = System.Drawing.Color.LightGray;
            this.btnFreq.Location = new System.Drawing.Point(244, 10);
            this.btnFreq.Name = "btnFreq";
            this.btnFreq.Size = new System.Drawing.Size(232, 35);
            this.btnFreq.TabIndex = 0;
            this.btnFreq.Text = "频率成形 已关闭";
            this.btnFreq.UnCheckColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnFreq.UseVisualStyleBackColor = false;
            // 
            // btnRmsl
            // 
            this.btnRmsl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnRmsl.Checked = false;
            this.btnRmsl.CheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(127)))), ((int)(((byte)(0)))));
            this.btnRmsl.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnRmsl.FlatAppearance.BorderSize = 0;
            this.btnRmsl.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(86)))), ((int)(((byte)(95)))));
            this.btnRmsl.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnRmsl.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnRmsl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRmsl.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRmsl.ForeColor = System.Drawing.Color.LightGray;
            this.btnRmsl.Location = new System.Drawing.Point(6, 10);
            this.btnRmsl.Name = "btnRmsl";
            this.btnRmsl.Size = new System.Drawing.Size(232, 35);
            this.btnRmsl.TabIndex = 0;
            this.btnRmsl.Text = "有效值限幅器   已关闭";
            this.btnRmsl.UnCheckColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnRmsl.UseVisualStyleBackColor = false;
            // 
            // FormLimit
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.ClientSize = new System.Drawing.Size(1010, 600);
            this.Controls.Add(this.groupBoxFilt);
            this.Controls.Add(this.groupBoxDamp);
            this.Controls.Add(this.groupBoxPeak);
            this.Controls.Add(this.groupBoxRmsl);
            this.Controls.Add(this.textBoxValue);
            this.Controls.Add(this.textBoxAddess);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(1000, 580);
            this.Name = "FormLimit";
            this.Text = "FormLimit";
            this.groupBoxFilt.ResumeLayout(false);
            this.groupBoxFilt.PerformLayout();
            this.groupBoxDel.ResumeLayout(false);
            this.groupBoxDel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pw)).EndInit();
            this.groupBoxDamp.ResumeLayout(false);
            this.groupBoxDamp.PerformLayout();
            this.groupBoxPeak.ResumeLayout(false);
            this.groupBoxPeak.PerformLayout();
            this.groupBoxRmsl.ResumeLayout(false);
            this.groupBoxRmsl.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
