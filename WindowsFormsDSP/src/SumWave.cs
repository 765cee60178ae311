/*
 * Keeps one response curve per filter band (WaveFt) and one summed curve per channel (WaveCh),
 * sums the enabled band curves and an optional base curve into the active channel, paints them
 * onto a transparent Graphics layer, and converts between filter parameters and draggable handle
 * positions on a log-frequency, dB plot. Set must run first: it stores the plot object co and the
 * option object eo, which the drawing, placement and drag methods read, and it creates the handle
 * list. A GetOrg overload places handles from a filter's parameters. Cursor_MouseDown_FindCursor
 * then grabs one by hit test and records Number, pointMouse and pointCursor; the matching
 * Cursor_Move overload turns the drag into new clamped parameter values, and Cursor_MouseUp ends
 * the drag. Recomputed band curves flow through CalcSum into the channel arrays, and DrawMage then
 * shows them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SyveTro;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Handle pixel coordinates produced and consumed here are relative to co.Curve: x grows with
    /// log frequency, and y grows downward from YLMax at the top to YLMin at the bottom.
    /// </summary>
    public class SumWave
    {
        #region define
        /// <summary>
        /// One WaveFltr per filter band, created by SetWaveFtCount with the current co and pt. Each
        /// one carries gain_ and phase arrays, which the summing methods read at indices
        /// 0..PictureBoxFilter.xnum, the drawable gain_Line and phaseLine point lists, and the
        /// enable flags that the draw loops test. CalcAllCurveTaps pairs these entries with the
        /// Firs list by index.
        /// </summary>
        public List<WaveFltr> WaveFt = new List<WaveFltr>();
        /// <summary>
        /// One WaveChan per channel. CalcSum writes the summed gain and phase into the entry at
        /// Index, or into entry 0 when the list has a single channel. DrawMage also draws the other
        /// channels' lines from here.
        /// </summary>
        public List<WaveChan> WaveCh = new List<WaveChan>();

        /// <summary>
        /// Option object that supplies per-channel display flags through everyone[i] (FtPhase,
        /// SumPhase, SumGain_) and its own Index. It may be null: SetWaveChCount then gives new
        /// channels null, and DrawMage skips every flag-driven layer.
        /// </summary>
        private EQOPtionSum eo;
        /// <summary>
        /// Plot whose Curve rectangle, AxisMin/AxisMax frequency range and YLMin/YLMax dB range
        /// drive every pixel conversion here. It must be set through Set before the GetOrg,
        /// GetConAreaLimit and Cursor methods run, because they dereference it without a null
        /// check; DrawMage also reads it when Bypass is set.
        /// </summary>
        private SyveTro.PictureBoxFilter co;
        /// <summary>
        /// Only handed on to each WaveFltr that SetWaveFtCount creates.
        /// </summary>
        private SyveTro.PictureBoxFir pt;

        /// <summary>
        /// Channel this instance sums into and highlights. With a single channel, the summing and
        /// sum-drawing code uses entry 0 instead. DrawMage compares it with -1 before drawing the
        /// sum layers and also uses it to pick colours from UserColor.
        /// </summary>
        public int Index;
        /// <summary>
        /// When set, CalcAllCurveMage and CalcAllCurveTaps finish with CalcSum, and DrawMage draws
        /// the other channels' curves and this channel's thick sum line.
        /// </summary>
        public bool EnSum;
        /// <summary>
        /// Makes DrawMage fill the area of band and phase curves with translucent brushes before
        /// drawing their outlines.
        /// </summary>
        public bool EnPolygon;
        /// <summary>
        /// Makes DrawMage take per-band colours from UserColor.Chan, indexed by band number,
        /// instead of the shared UserColor pens.
        /// </summary>
        public bool EnColor;
        /// <summary>
        /// Equalizer mode for FilterRcosine Peaking bands: GetOrg shows only the up and down
        /// arrows, and Cursor_Move turns any drag into a gain change alone.
        /// </summary>
        public bool ModeEQ = false;

        /// <summary>
        /// Optional base response used as the starting value of every summed point; when it is
        /// null, each sum starts from 0. SetWaveBase creates it. Under Bypass, DrawMage swaps the
        /// roles of this curve and the channel sum.
        /// </summary>
        public WaveFltr WaveBase;

        /// <summary>
        /// Handle list shared by GetOrg (placement), DrawMage (drawing), the mouse-down hit test
        /// and Cursor_Move (interpretation). Only the first cursor.Count entries are drawn or
        /// hit-tested, and what an index means depends on the filter type that last placed the
        /// handles. For most types, 0 is the centre, 1 and 2 are width handles, 3 and 4 the up and
        /// down arrows, and 5 and 6 the left and right arrows.
        /// </summary>
        public CursorMult cursor;
        /// <summary>
        /// When set, DrawMage paints a Bypassed label and exchanges the base and sum curves.
        /// SetArray and SetFiltr copy it from a source instance for index -1 and -2.
        /// </summary>
        public bool Bypass;
        /// <summary>
        /// Mouse position at mouse-down, in control coordinates. Each Cursor_Move subtracts it from
        /// the current position to get the drag distance.
        /// </summary>
        private System.Drawing.Point pointMouse;
        /// <summary>
        /// Location of the grabbed handle at mouse-down, in plot coordinates. A drag moves the
        /// handle to pointCursor + (e.Location − pointMouse); for example, a handle at (340,140)
        /// dragged 10 px right and 20 px up lands at (350,120).
        /// </summary>
        private System.Drawing.Point pointCursor;
        /// <summary>
        /// Number is the list index of the grabbed handle. Cursor_MouseDown_FindCursor sets it, it
        /// keeps its value after mouse-up, and every Cursor_Move switches on it. Count is the
        /// number of filter bands.
        /// </summary>
        public int Number; public int Count { get { return this.WaveFt.Count; } }
        /// <summary>
        /// Index of the band last found by Cursor_MouseDown_FindFt. The next search starts one past
        /// it, so repeated clicks on overlapping curves cycle through them.
        /// </summary>
        private int FtNumber;

        /// <summary>
        /// Callback that returns a dB gain. The calls in this class pass it a log10 frequency, not
        /// a frequency in Hz.
        /// </summary>
        public delegate double GetGainAtF(double f);
        #endregion
        
        #region SetParam
        /// <summary>
        /// Must precede the other methods: it stores co, pt and eo before the list-sizing calls
        /// that read them, and it replaces the handle list with a fresh CursorMult, discarding any
        /// handle state from earlier calls.
        /// </summary>
        public void Set(int ftNum, int subsets, int ch = 0, SyveTro.PictureBoxFilter co = null, SyveTro.PictureBoxFir pt = null, EQOPtionSum option = null)
        {
            this.eo = option;
            this.co = co;
            this.pt = pt;
            Index = ch;

            this.cursor = new CursorMult();//光标参数

            // Bands are sized before channels, and both read the fields assigned above; calling
            // these earlier would build curves with stale or null co, pt and eo.
            SetWaveFtCount(ftNum);
            SetWaveChCount(subsets);
        }
        public void SetWaveFtCount(int num_peq)
        {
            // Grows by appending and shrinks by removing from the end, so surviving bands keep
            // their index and state; a count of 0 empties the list.
            while (this.WaveFt.Count < num_peq)
            {
                this.WaveFt.Add(new WaveFltr(co, pt));
            }
            while (this.WaveFt.Count > num_peq)
            {
                this.WaveFt.RemoveAt(this.WaveFt.Count - 1);
            }
        }
        public void SetWaveChCount(int num_ch)
        {
            while (this.WaveCh.Count < num_ch)
            {
                // Channel n is given eo.everyone[n], so when eo is set, its everyone collection
                // needs at least num_ch entries; growing from 2 to 4 channels reads entries 2 and
                // 3.
                this.WaveCh.Add(new WaveChan(co, eo == null ? null : eo.everyone[this.WaveCh.Count]));
            }
            while (this.WaveCh.Count > num_ch)
            {
                this.WaveCh.RemoveAt(this.WaveCh.Count - 1);
            }
        }
        /// <summary>
        /// Replaces any previous base curve with a new one bound to co only; pt is not passed here.
        /// </summary>
        public void SetWaveBase()
        {
            this.WaveBase = new WaveFltr(co);
            // KCAM.Init runs on every base reset. KCAM.LnF.k and .c are read later by the combined
            // GetOrg and by the zoom-factor Cursor_Move with a callback.
            KCAM.Init();
        }
        /// <summary>
        /// Updates one channel's AvGain_ and immediately recalculates that channel through
        /// CalcSumChan. ch must be a valid WaveCh index, because unlike SetWaveFt there is no range
        /// check.
        /// </summary>
        public void SetAvGain_(int ch, float AvGain_)
        {
            this.WaveCh[ch].AvGain_ = AvGain_;
            this.WaveCh[ch].CalcSumChan();
        }
        /// <summary>
        /// Same pattern as SetAvGain_, for the delay value.
        /// </summary>
        public void SetAvDelay(int ch, float AvDelay)
        {
            this.WaveCh[ch].AvDelay = AvDelay;
            this.WaveCh[ch].CalcSumChan();
        }
        /// <summary>
        /// Copies externally computed gain and phase arrays into channel ch element by element,
        /// then recalculates that channel.
        /// </summary>
        public void SetWaveFt(int ch, double[] FtGain_, double[] FtPhase)
        {
            // Single-channel instances and out-of-range channels are left unchanged, so calling
            // this with ch = 3 on a 3-channel instance does nothing.
            if (WaveCh.Count == 1) return;
            if (ch >= WaveCh.Count) return;
            // Copies only as many points as the source holds, into the channel's existing arrays;
            // a source longer than the destination makes Array.Copy throw.
            Array.Copy(FtGain_, this.WaveCh[ch].FtGain_, FtGain_.Length);//幅值，APF天线址值，实际值（去掉整体延时，出来单独的相位）
            Array.Copy(FtPhase, this.WaveCh[ch].FtPhase, FtPhase.Length);//相位
            this.WaveCh[ch].CalcSumChan();
        }
        /// <summary>
        /// Sets gain, delay and both curves of channel ch in one step, with a single CalcSumChan at
        /// the end; there is no channel-count check here.
        /// </summary>
        public void SetAll(int ch, float AvGain_, float AvDelay, double[] FtGain_, double[] FtPhase)
        {
            this.WaveCh[ch].AvGain_ = AvGain_;
            this.WaveCh[ch].AvDelay = AvDelay;
            Array.Copy(FtGain_, this.WaveCh[ch].FtGain_, FtGain_.Length);
            Array.Copy(FtPhase, this.WaveCh[ch].FtPhase, FtPhase.Length);
            this.WaveCh[ch].CalcSumChan();
        }
        /// <summary>
        /// Copies band 0 and channel 0 from source; index only selects how much. -2 copies Bypass
        /// alone, -1 copies Bypass plus the band and channel data, and any other value copies the
        /// band and channel data but leaves Bypass.
        /// </summary>
        public void SetArray(int index, SumWave source)//-1:跟随  -2：全部
        {
            switch (index)
            {
                case -2:
                    {
                        this.Bypass = source.Bypass;
                        break;
                    }
                case -1:
                    {
                        this.Bypass = source.Bypass;
                        this.WaveFt[0].enable = source.WaveFt[0].enable;
                        this.WaveFt[0].gain_ = source.WaveFt[0].gain_;
                        this.WaveFt[0].phase = source.WaveFt[0].phase;
                        // Band 0 is recalculated from the copied enable, gain_ and phase before
                        // the channel arrays are taken and channel 0 is recalculated.
                        this.WaveFt[0].CalcCurveMage();
                        // The channel arrays are assigned from source, not copied element by
                        // element as in SetWaveFt.
                        this.WaveCh[0].FtGain_ = source.WaveCh[0].FtGain_;
                        this.WaveCh[0].FtPhase = source.WaveCh[0].FtPhase;
                        this.WaveCh[0].CalcSumChan();
                        break;
                    }
                default:
                    {
                        this.WaveFt[0].enable = source.WaveFt[0].enable;
                        this.WaveFt[0].gain_ = source.WaveFt[0].gain_;
                        this.WaveFt[0].phase = source.WaveFt[0].phase;
                        this.WaveFt[0].CalcCurveMage();
                        this.WaveCh[0].FtGain_ = source.WaveCh[0].FtGain_;
                        this.WaveCh[0].FtPhase = source.WaveCh[0].FtPhase;
                        this.WaveCh[0].CalcSumChan();
                        break;
                    }
            }
        }
        /// <summary>
        /// Like SetArray, but for any band. -2 copies Bypass only, -1 copies Bypass and every band,
        /// and an index of 0 or more copies that single band. Both band cases then take channel 0's
        /// arrays from source and recalculate it.
        /// </summary>
        public void SetFiltr(int index, SumWave source)//-1:跟随 -2：全部
        {
            switch (index)
            {
                case -2:
                    {
                        this.Bypass = source.Bypass;
                        break;
                    }
                case -1:
                    {
                        this.Bypass = source.Bypass;
                        // index is reused as the loop counter. source must have at least as many
                        // bands as this instance, because source.WaveFt[index] is read for each of
                        // them.
                        index = 0;
                        while (index < this.WaveFt.Count)
            {
                this.WaveFt[index].enable = source.WaveFt[index].enable;
                this.WaveFt[index].gain_ = source.WaveFt[index].gain_;
                this.WaveFt[index].phase = source.WaveFt[index].phase;
                this.WaveFt[index].CalcCurveMage();
                            index++;
            }
            this.WaveCh[0].FtGain_ = source.WaveCh[0].FtGain_;
            this.WaveCh[0].FtPhase = source.WaveCh[0].FtPhase;
            this.WaveCh[0].CalcSumChan();
                        break;
        }
                default:
            {
                // Here index is a band number and must be valid in both instances; for example,
                // SetFiltr(2, src) copies only band 2.
                this.WaveFt[index].enable = source.WaveFt[index].enable;
                this.WaveFt[index].gain_ = source.WaveFt[index].gain_;
                this.WaveFt[index].phase = source.WaveFt[index].phase;
                this.WaveFt[index].CalcCurveMage();
                        this.WaveCh[0].FtGain_ = source.WaveCh[0].FtGain_;
                        this.WaveCh[0].FtPhase = source.WaveCh[0].FtPhase;
                        this.WaveCh[0].CalcSumChan();
                        break;
            }
        }
        }
        /// <summary>
        /// Builds the summed curve point by point but does not recalculate the channel afterwards;
        /// CalcSum is the same loop followed by CalcSumChan.
        /// </summary>
        public void CalcSumGain()
        {
            double freqErorderg;
            double phas;
            // A single-channel instance always writes to channel 0, whatever Index holds.
            int chn = WaveCh.Count == 1 ? 0 : Index;
            List<PointF> gainLis = new List<PointF>();
            List<PointF> phasLis = new List<PointF>();
            // Runs xnum + 1 times, so every gain_, phase, FtGain_ and FtPhase array involved needs
            // at least xnum + 1 entries.
            for (int n = 0; n <= PictureBoxFilter.xnum; ++n)
            {
                // Each point starts from the base curve, or 0 without one, and adds the gain and
                // phase of every enabled band. Example: base 1 dB, enabled bands of +3 dB and −2
                // dB, and a disabled +6 dB band give 2 dB at that point.
                freqErorderg = WaveBase == null ? 0 : WaveBase.gain_[n];
                phas = WaveBase == null ? 0 : WaveBase.phase[n];
                for (int k = 0; k < WaveFt.Count; k++)//计算初始和波形
                {
                    WaveFltr wave = WaveFt[k];
                    if (!wave.enable)
                        continue;
                    freqErorderg += wave.gain_[n];
                    phas += wave.phase[n];
                }
                WaveCh[chn].FtGain_[n] = freqErorderg;
                WaveCh[chn].FtPhase[n] = phas;
            }
        }
        /// <summary>
        /// Recomputes the active channel's summed gain and phase from WaveBase and the enabled
        /// bands, then calls CalcSumChan on that channel.
        /// </summary>
        public void CalcSum()
        {
            double freqErorderg ;
            double phas ;
            int chn = WaveCh.Count == 1 ? 0 : Index;
            List<PointF> gainLis = new List<PointF>();
            List<PointF> phasLis = new List<PointF>();
            for (int n = 0; n <= PictureBoxFilter.xnum; ++n)
            {
                freqErorderg = WaveBase == null ? 0 : WaveBase.gain_[n];
                phas = WaveBase == null ? 0 : WaveBase.phase[n];
                for (int k = 0; k < WaveFt.Count; k++)//计算初始和波形
                {
                    WaveFltr wave = WaveFt[k];
                    if (!wave.enable)
                        continue;
                    freqErorderg += wave.gain_[n];
                    phas += wave.phase[n];
                }
                WaveCh[chn].FtGain_[n] = freqErorderg;
                WaveCh[chn].FtPhase[n] = phas;
            }
            WaveCh[chn].CalcSumChan();
        }
        /// <summary>
        /// Recomputes every band first and sums afterwards, so the sum reads fresh band arrays;
        /// reversing the order would sum stale curves. With EnSum off, the channel arrays are left
        /// untouched.
        /// </summary>
        public void CalcAllCurveMage()
        {
            for(int i = 0; i < Count; ++i)
            {
                         WaveFt[i].CalcCurveMage();
                    }
            if (EnSum)
                    {
                        CalcSum();
                    }
                }
        /// <summary>
        /// Recomputes each band from its paired entry in Firs at sample rate fs, then sums when
        /// EnSum is set. Firs needs at least Count entries.
        /// </summary>
        public void CalcAllCurveTaps(List<Fir> Firs,int fs)
        {
            for (int i = 0; i < Count; ++i)
            {
                Fir fir = Firs[i];
                // The ref argument refers to the local fir, so this call never replaces Firs[i]
                // itself.
                WaveFt[i].CalcCurveTaps(ref fir,fs);
            }
            if (EnSum)
            {
                CalcSum();
            }
        }
        #endregion
        #region  DrawMage 
        /// <summary>
        /// No filter selected, drawn for this instance's own channel (Index).
        /// </summary>
        public void DrawMage(Graphics grap)
        {
            // -1 fails the curno >= 0 test, so the highlight block is skipped and the unselected
            // loop excludes no band.
            DrawMage(grap, -1, Index);
        }
        /// <summary>
        /// Paints one full frame in layers, each later layer over the earlier ones: optional
        /// Bypassed text, unselected bands, the selected band curno (phase then gain), other
        /// channels' phase lines, other channels' gain lines, this channel's sum phase, the dashed
        /// line, this channel's thick line, and finally the handles. curno picks the highlighted
        /// band and ch the fill and phase colours; the channel data drawn comes from Index. Each
        /// curve layer has its own try/catch, so one bad curve does not stop the rest.
        /// </summary>
        public void DrawMage(Graphics grap, int curno, int ch)
        {
            Pen pen;
            SolidBrush brsh;
            // Working buffer of exactly xnum points. Each Array.Copy below takes xnum points from
            // a line; a line shorter than that throws, and the surrounding catch logs it.
            PointF[] ptfShow = new PointF[PictureBoxFilter.xnum];
            // Clearing to Transparent rather than a solid colour leaves the surface see-through
            // wherever nothing is drawn.
            grap.Clear(System.Drawing.Color.Transparent);//背景
            grap.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;//抗锯齿
            if (this.Bypass)
            {
                System.Drawing.SolidBrush blackBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(127, 131, 131, 131));
                System.Drawing.Font font = new System.Drawing.Font("Utsaah", 100, System.Drawing.FontStyle.Bold);
                System.Drawing.SizeF realSize = new System.Drawing.SizeF(co.Curve.Width * 0.8f, co.Curve.Height * 0.8f);
                System.Drawing.SizeF textSize = grap.MeasureString("Bypassed", font);
                // Centres the measured text on co.Curve: with a 600-px wide curve and 500-px wide
                // text, the left edge is (600 − 500) × 0.5 = 50.
                System.Drawing.PointF orgposition = new PointF((co.Curve.Width - textSize.Width) * 0.5f, (co.Curve.Height - textSize.Height) * 0.5f);
                grap.DrawString("Bypassed", font, blackBrush, orgposition);
            }
            for (int i = 0; i < WaveFt.Count; i++)//未选择滤波器
            {
                WaveFltr item = WaveFt[i];
                // The selected band is skipped here and drawn later on top. Because i never equals
                // curno inside this loop, the pens below come out 1 px wide and the fills use
                // alpha 250 with EnColor, or 50 without.
                if (!item.enable || i == curno)
                    continue;
                // Bands whose line has not been built yet are skipped without a log message.
                if (item.gain_Line.Count == 0)
                    continue;
                try
                {

                    if (EnColor)
                    {
                        // Pen colour follows the band number i and fill colour the channel ch.
                        // UserColor.Chan must have more entries than there are bands, or the catch
                        // below logs the band.
                        pen = new Pen(UserColor.Chan[i], i == curno ? 3 : 1);
                        brsh = new SolidBrush(Color.FromArgb(i == curno ? 50 : 250, UserColor.Chan[ch]));
                    }
                    else
                    {
                        pen = i == curno ? UserColor.penSelect : UserColor.penSignal;
                        brsh = new SolidBrush(Color.FromArgb(i == curno ? 25 : 50, UserColor.Chan[ch]));
                    }
                    Array.Copy(item.gain_Line.ToArray(), ptfShow, PictureBoxFilter.xnum);
                    // The fill goes down first, so the outline drawn next stays visible on top of
                    // it.
                    if (this.EnPolygon)
                    {
                        grap.FillPolygon(brsh, item.gain_Line.ToArray());//面积图
                    }

                    // DrawCurve draws a cardinal spline through the points, while the sum layers
                    // later use DrawLines with straight segments.
                    grap.DrawCurve(pen, ptfShow);
                }
                catch
                {
                    Console.WriteLine("Wave[{0}].gainLine is Error.", i);
                }
            }
            //光标波
            if (curno >= 0 && curno < WaveFt.Count)
            {
                // The highlighted band is drawn only when curno is a valid index and that band is
                // enabled and has a built line.
                WaveFltr item = WaveFt[curno];
                if (item.enable)
                    if (item.gain_Line.Count != 0)
                {
                    // The phase display switch comes from eo.everyone[eo.Index], the option
                    // object's own index, not from this instance's Index.
                    if (eo != null && this.eo.everyone[this.eo.Index].FtPhase)
                    {
                        try
                        {
                            Array.Copy(item.phaseLine.ToArray(), ptfShow, PictureBoxFilter.xnum);//光标波的相位
                            pen = UserColor.penSelect;
                            grap.DrawCurve(pen, ptfShow);
                            if (this.EnPolygon)
                            {
                                brsh = new SolidBrush(Color.FromArgb(25, UserColor.Phase[ch]));//半透明红色/粉，半透明的紫红色
                                grap.FillPolygon(brsh, item.phaseLine.ToArray());
                            }
                        }
                        catch
                        {
                            Console.WriteLine("Wave[{0}].phaseLine is Error.", curno);
                        }
                    }
                    // The gain curve is drawn after the phase curve, so it stays on top.
                    try
                    {
                        Array.Copy(item.gain_Line.ToArray(), ptfShow, PictureBoxFilter.xnum);

                        // With EnColor, the highlight is a 3-px pen in the band's own colour;
                        // otherwise it is the shared selection pen.
                        pen = EnColor ? new Pen(UserColor.Chan[curno], 3) : UserColor.penSelect;//光标波的幅值
                        brsh = new SolidBrush(Color.FromArgb(50, UserColor.Chan[ch]));
                        if (this.EnPolygon)
                        {
                            grap.FillPolygon(brsh, item.gain_Line.ToArray());
                        }
                        grap.DrawCurve(pen, ptfShow);
                    }
                    catch
                    {
                        Console.WriteLine("Wave[{0}].gainLine is Error.", curno);
                    }
                }
            }
            #region 相位波形
            // Overlays the phase lines of every other channel whose SumPhase flag is set in eo;
            // this instance's own channel is left for the thicker layer further down. Requires
            // more than one channel.
            if (this.EnSum && WaveCh.Count > 1)//相位,原始
            {
                for (int i = 0; i < WaveCh.Count; i++)
                {
                    try
                    {
                        if (i == Index)
                        {
                            continue;
                        }
                        // Without eo there are no per-channel flags, so no other channel is drawn.
                        if (eo == null || !eo.everyone[i].SumPhase)
                        {
                            continue;
                        }
                        if (WaveCh[i].phaseLine.Count == 0)
                        {
                            continue;
                        }
                        PointF[] ptfs = WaveCh[i].phaseLine.ToArray();
                        pen = new Pen(UserColor.Phase[i], 1);
                        grap.DrawCurve(pen, ptfs);//方式二
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("sumWave[i].gain_Line Error:{0}.", i, err.Message);
                    }
                }
            }
            // Same pass for the other channels' gain lines, gated by SumGain_. It runs after the
            // phase pass, so gain lines cover phase lines where they cross.
            if (this.EnSum && WaveCh.Count > 1)//被遮挡的
            {
                for (int i = 0; i < WaveCh.Count; i++)
                {
                    try
                    {
                        if (i == Index)
                        {
                            continue;
                        }
                        if (eo == null || !eo.everyone[i].SumGain_)
                        {
                            continue;
                        }
                        if (WaveCh[i].gain_Line.Count == 0)
                        {
                            continue;
                        }
                        PointF[] ptfs = WaveCh[i].gain_Line.ToArray();
                        pen = new Pen(UserColor.Chan[i], 1);
                        grap.DrawCurve(pen, ptfs);//方式二
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("sumWave[i].gain_Line Error:{0}.", i, err.Message);
                    }
                }
            }
            // This channel's own sum phase, 2.5 px wide in its phase colour, needs EnSum, an Index
            // other than -1, and SumPhase set for that channel. With one channel the data comes
            // from entry 0, but the colour and flag still use Index.
            if (this.EnSum && Index != -1 && eo != null && eo.everyone[Index].SumPhase)//相位和波
            {
                try
                {
                    pen = new Pen(UserColor.Phase[Index], 2.5f);
                    PointF[] pts = WaveCh[WaveCh.Count > 1 ? Index : 0].phaseLine.ToArray();
                    grap.DrawLines(pen, pts);
                }
                catch (Exception err)
                {
                    Console.WriteLine("SumPhaseLine is Error:{0}.", err.Message);
                }
            }
            #endregion
            #region 总波形
            // When a base curve exists, a dashed line is drawn: normally the base curve itself,
            // but under Bypass the channel sum instead.
            if (WaveBase != null)
            {
                try
                {
                    if (!Bypass)
                    {
                        PointF[] ptfs = WaveBase.gain_Line.ToArray();//凸显线条透明些
                        pen = new Pen(Color.FromArgb(182, 132, 10), 2);//镉红色
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        // Dash lengths scale with pen width, so with a 2-px pen this gives 10-px
                        // dashes and 4-px gaps.
                        pen.DashPattern = new float[] { 5, 2, 5, 2 };
                        grap.DrawLines(pen, ptfs);
                    }
                    else
                    {
                        PointF[] ptfs = WaveCh[WaveCh.Count > 1 ? Index : 0].gain_Line.ToArray();
                        pen = new Pen(Color.FromArgb(182, 132, 10), 2);//镉红色
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                        pen.DashPattern = new float[] { 5, 2, 5, 2 };
                        grap.DrawLines(pen, ptfs);
                    }
                }
                catch (Exception err)
                {
                    Console.WriteLine("sumGain_Line Error:{0}.", err.Message);
                }
            }
            // The thick 4-px line in the channel colour shows the channel sum when there is no
            // base or Bypass is off, and otherwise the base curve; the condition reduces to
            // WaveBase == null || !Bypass.
            if (this.EnSum && Index != -1)
            {
                try
                {
                    if (WaveBase == null || WaveBase != null && !Bypass)
                    {
                        PointF[] ptfs = WaveCh[WaveCh.Count > 1 ? Index : 0].gain_Line.ToArray();//凸显线条
                        pen = new Pen(UserColor.Chan[Index], 4);//通道颜色
                        grap.DrawLines(pen, ptfs);
                    }
                    else
                    {
                        PointF[] ptfs = WaveBase.gain_Line.ToArray();//凸显线条
                        pen = new Pen(UserColor.Chan[Index], 4);//通道颜色
                        grap.DrawLines(pen, ptfs);
                    }
                }
                catch (Exception err)
                {
                    Console.WriteLine("sumGain_Line Error:{0}.", err.Message);
                }
            }
            #endregion
            #region 光标
            // Handles come last so they sit above every curve. Only the first cursor.Count entries
            // are considered, and disabled ones are skipped.
            if (cursor.Count <= 0)
                return;
            for (int i = 0; i < cursor.Count; i++)
            {
                Cursor cur = cursor.list[i];
                if (!cur.Enable)
                    continue;
                // A handle being dragged is drawn at alpha 225 and the others at 150, in the same
                // yellow.
                if (cur.Moving)
                    pen = new Pen(Color.FromArgb(225, 231, 181, 35), 4);//镉黄色,耀眼
                else
                    pen = new Pen(Color.FromArgb(150, 231, 181, 35), 4);//镉黄色

                int x = cur.Location.X;
                int y = cur.Location.Y;


                try
                {
                    switch (cur.Type)
                    {
                        // Circles are outlines, 12 px across for Middle and 8 px for Small,
                        // centred on the handle location.
                        case CursorType.Middle://大圆
                            grap.DrawArc(pen, x - 6, y - 6, 12, 12, 0, 360);
                            break;
                        // Each arrow is a filled four-point shape 16 px wide. The Up arrow's tip
                        // is 8 px above the location, its back corners 8 px below, and its notch 2
                        // px below.
                        case CursorType.Up://三角
                            PointF[] pointfs1 = new PointF[4];
                            pointfs1[0] = new PointF(x, y - 8);
                            pointfs1[1] = new PointF(x + 8, y + 8);
                            pointfs1[2] = new PointF(x, y + 2);
                            pointfs1[3] = new PointF(x - 8, y + 8);
                            if (cur.Moving)
                                brsh = new SolidBrush(Color.FromArgb(225, 231, 181, 35));//镉黄色,耀眼
                            else
                                brsh = new SolidBrush(Color.FromArgb(150, 231, 181, 35));//镉黄色
                            grap.FillPolygon(brsh, pointfs1);
                            break;
                        // Down mirrors Up vertically: tip 8 px below, corners 8 px above, notch 2
                        // px above.
                        case CursorType.Down://三角
                            PointF[] pointfs2 = new PointF[4];
                            pointfs2[0] = new PointF(x, y + 8);
                            pointfs2[1] = new PointF(x + 8, y - 8);
                            pointfs2[2] = new PointF(x, y - 2);
                            pointfs2[3] = new PointF(x - 8, y - 8);
                            if (cur.Moving)
                                brsh = new SolidBrush(Color.FromArgb(225, 231, 181, 35));//镉黄色,耀眼
                            else
                                brsh = new SolidBrush(Color.FromArgb(150, 231, 181, 35));//镉黄色
                            grap.FillPolygon(brsh, pointfs2);
                            break;
                        // Left and Right are the same shape turned sideways, with the tip 8 px out
                        // on their own side.
                        case CursorType.Left://三角
                            PointF[] pointfs3 = new PointF[4];
                            pointfs3[0] = new PointF(x - 8, y);
                            pointfs3[1] = new PointF(x + 8, y - 8);
                            pointfs3[2] = new PointF(x + 2, y);
                            pointfs3[3] = new PointF(x + 8, y + 8);
                            if (cur.Moving)
                                brsh = new SolidBrush(Color.FromArgb(225, 231, 181, 35));//镉黄色,耀眼
                            else
                                brsh = new SolidBrush(Color.FromArgb(150, 231, 181, 35));//镉黄色
                            grap.FillPolygon(brsh, pointfs3);
                            break;
                        case CursorType.Right://三角
                            PointF[] pointfs4 = new PointF[4];
                            pointfs4[0] = new PointF(x + 8, y);
                            pointfs4[1] = new PointF(x - 8, y + 8);
                            pointfs4[2] = new PointF(x - 2, y);
                            pointfs4[3] = new PointF(x - 8, y - 8);
                            if (cur.Moving)
                                brsh = new SolidBrush(Color.FromArgb(225, 231, 181, 35));//镉黄色,耀眼
                            else
                                brsh = new SolidBrush(Color.FromArgb(150, 231, 181, 35));//镉黄色
                            grap.FillPolygon(brsh, pointfs4);
                            break;
                        case CursorType.Small://小圆
                            grap.DrawArc(pen, x - 4, y - 4, 8, 8, 0, 360);
                            break;
                    }
                }
                catch
                {
                }
            }
            #endregion
        }
        /// <summary>
        /// Paints the FIR view. For each enabled band it draws the phase line (half-transparent
        /// band colour) and the gain line, each only when that band's enable_phas or enable_gain
        /// flag is set; the selected band curno is then drawn on top, using the selection pen for
        /// phase and a 3-px band-colour pen for gain. Unlike DrawMage, it draws no sums, bypass
        /// label or handles.
        /// </summary>
        public void DrawMageFir(System.Drawing.Graphics grap, int curno, int ch)
        {
            Pen pen;
            System.Drawing.PointF[] ptfShow = new PointF[PictureBoxFilter.xnum];
            grap.Clear(Color.Transparent);//背景
            grap.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;//抗锯齿
            int chn = WaveCh.Count == 1 ? 0 : Index;

            for (int i = 0; i < WaveFt.Count; i++)//选择滤波器
            {
                WaveFltr curve = WaveFt[i];
                // The selected band is skipped here so it can be drawn last, over the others.
                if (i == curno || !curve.enable)
                    continue;
                // Phase is drawn before gain, so the gain line stays on top.
                if (curve.enable_phas)
                {
                    try
                    {
                        Array.Copy(curve.phaseLine.ToArray(), ptfShow, PictureBoxFilter.xnum);
                        pen = new Pen(Color.FromArgb(127, UserColor.Chan[i]), 1);//半透明天蓝/天空蓝，蔚蓝色
                        grap.DrawCurve(pen, ptfShow);
                    }
                    catch
                    {
                        Console.WriteLine("Wave[{0}].phaseLine is Error.", i);
                    }
                }
                if (curve.enable_gain)
                {
                    try
                    {
                        Array.Copy(curve.gain_Line.ToArray(), ptfShow, PictureBoxFilter.xnum);
                        pen = new Pen(UserColor.Chan[i], 1);
                        grap.DrawCurve(pen, ptfShow);
                    }
                    catch
                    {
                        Console.WriteLine("Wave[{0}].gainLine is Error.", i);
                    }
                }
            }
            //光标波
            if (curno >= 0 && curno < WaveFt.Count)
            {
                WaveFltr curve = WaveFt[curno];
                if (curve.enable)
                {
                    if (curve.enable_phas)
                    {
                        try
                        {
                            Array.Copy(curve.phaseLine.ToArray(), ptfShow, PictureBoxFilter.xnum);//光标波的相位
                            pen = UserColor.penSelect;
                            grap.DrawCurve(pen, ptfShow);
                        }
                        catch
                        {
                            Console.WriteLine("Wave[{0}].phaseLine is Error.", curno);
                        }
                    }

                    if (curve.enable_gain)
                    {
                        try
                        {
                            Array.Copy(curve.gain_Line.ToArray(), ptfShow, PictureBoxFilter.xnum);
                            // The highlight is 3 px wide, against 1 px for the other bands.
                            pen = new Pen(UserColor.Chan[curno], 3);
                            grap.DrawCurve(pen, ptfShow);
                        }
                        catch
                        {
                            Console.WriteLine("Wave[{0}].gainLine is Error.", curno);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Draws each band's Taps point list as a polyline, skipping missing, empty or disabled
        /// entries and the selected band, then draws the selected band 3 px wide on top.
        /// </summary>
        public void DrawTaps(System.Drawing.Graphics grap, int curno)
        {
            grap.Clear(Color.Transparent);
            grap.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;//抗锯齿
            Pen myPen = null;
            for (int i = 0; i < WaveFt.Count; i++)
            {
                if (WaveFt[i] == null || WaveFt[i].Taps == null || WaveFt[i].Taps.Count == 0 || i == curno
                    || !WaveFt[i].enable_taps)
                    continue;
                try
                {
                    // Unselected colours repeat every four bands (band 5 uses colour 1), while the
                    // selected band's colour index is wrapped by the full UserColor.Chan length.
                    myPen = new Pen(UserColor.Chan[i % 4], 1);
                    grap.DrawLines(myPen, WaveFt[i].Taps.ToArray());
                }
                catch (Exception)
                {
                }
            }
            // The selected band is drawn only when its enable_taps flag is set. Exceptions in
            // either pass are ignored without logging.
            if (curno >= 0 && curno < WaveFt.Count && WaveFt[curno].enable_taps)
            {
                try
                {
                    myPen = new Pen(UserColor.Chan[curno % UserColor.Chan.Length], 3);
                    grap.DrawLines(myPen, WaveFt[curno].Taps.ToArray());
                }
                catch (Exception)
                { }
            }

            myPen?.Dispose();
        }
        #endregion
        #region 设置边界
        /// <summary>
        /// Returns the rectangle, in plot pixels, that the centre handle of a PEQ band may occupy:
        /// mainOrg is the top-left corner and mainEnd the bottom-right. Horizontal bounds come from
        /// the frequency limits fa, and vertical bounds from a limit chosen by the filter code.
        /// </summary>
        public ConAreaLimit GetConAreaLimit(PEQcode code, ref FilterLimit filter)
        {
            ConAreaLimit per = new ConAreaLimit();
            int x;
            //曲线上下边界
            double log10xL = Math.Log10(co.AxisMax);
            double log10xR = Math.Log10(co.AxisMin);
            // log10xL_R ends up as log10(AxisMax) − log10(AxisMin), the axis span in decades; for
            // 20–20000 Hz it is 3.
            double log10xL_R = log10xL - log10xR;
            //分配的坐标位置
            int Xstar = (int)filter.fa.min;
            Xstar = Xstar > (int)co.AxisMin ? Xstar : (int)co.AxisMin;
            // Log mapping with a small outward margin: −1.5 px here and +2.5 px on the right. With
            // 20–20000 Hz over 600 px, fa.min = 20 gives (int)(−1.5) = −1 and fa.max = 20000 gives
            // (int)(602.5) = 602.
            x = (int)((Math.Log10(Xstar) - Math.Log10(co.AxisMin)) / log10xL_R * co.Curve.Width - 1.5);
            per.mainOrg.X = x;
            Xstar = (int)filter.fa.max;
            Xstar = Xstar < (int)co.AxisMax ? Xstar : (int)co.AxisMax;
            x = (int)((Math.Log10(Xstar) - Math.Log10(co.AxisMin)) / log10xL_R * co.Curve.Width + 2.5);
            per.mainEnd.X = x;
            // The vertical band depends on what the centre handle stands for in GetOrg: gain for
            // Peaking and BandPass, 20·log10 of the sa value for the passes, half the gain for
            // shelves, and the 0 dB line otherwise.
            switch (code)
            {
                case PEQcode.Peaking:
                case PEQcode.BandPass://峰
                    int y;
                    //曲线上下边界
                    double yT = co.YLMax - co.YLMin;//曲线框
                    //分配的坐标位置
                    double Ystar = filter.gain.min;
                    Ystar = Ystar > co.YLMin ? Ystar : co.YLMin;
                    // Heights are measured up from the bottom and flipped with Height − y. With
                    // YLMin −20, YLMax 20 and Height 400, gain.min −12 gives y = (int)77.5 = 77,
                    // so mainEnd.Y = 323; gain.max 12 gives (int)321.5 = 321, so mainOrg.Y = 79.
                    y = (int)((Ystar - co.YLMin) / yT * co.Curve.Height - 2.5);
                    per.mainEnd.Y = co.Curve.Height - y;
                    Ystar = filter.gain.max;
                    Ystar = Ystar < co.YLMax ? Ystar : co.YLMax;
                    y = (int)((Ystar - co.YLMin) / yT * co.Curve.Height + 1.5);
                    per.mainOrg.Y = co.Curve.Height - y;
                    break;
                case PEQcode.Low_Pass:
                case PEQcode.HighPass://低通，高通
                    //曲线上下边界
                    yT = co.YLMax - co.YLMin;//曲线框
                                             //分配的坐标位置
                    double Feaa = 20 * Math.Log10(filter.sa.min);
                    Feaa = Feaa > co.YLMin ? Feaa : co.YLMin;
                    y = (int)((Feaa - co.YLMin) / yT * co.Curve.Height - 2.5);
                    per.mainEnd.Y = co.Curve.Height - y;
                    Feaa = 20 * Math.Log10(filter.sa.max);
                    Feaa = Feaa < co.YLMax ? Feaa : co.YLMax;
                    y = (int)((Feaa - co.YLMin) / yT * co.Curve.Height + 1.5);
                    per.mainOrg.Y = co.Curve.Height - y;
                    break;
                case PEQcode.LowShelving:
                case PEQcode.HighShelving://低搁和高搁
                    //曲线上下边界
                    yT = co.YLMax - co.YLMin;//曲线框
                                             //分配的坐标位置
                    double gain = 0.5 * filter.gain.min;
                    gain = gain > co.YLMin ? gain : co.YLMin;
                    y = (int)((gain - co.YLMin) / yT * co.Curve.Height - 2.5);
                    per.mainEnd.Y = co.Curve.Height - y;
                    gain = 0.5 * filter.gain.max;
                    gain = gain < co.YLMax ? gain : co.YLMax;
                    y = (int)((gain - co.YLMin) / yT * co.Curve.Height + 1.5);
                    per.mainOrg.Y = co.Curve.Height - y;
                    break;
                default:
                    //曲线上下边界
                    yT = co.YLMax - co.YLMin;//曲线框
                    //曲线0值
                    y = (int)((0 - co.YLMin) / yT * co.Curve.Height + 0.5);
                    per.mainOrg.Y = co.Curve.Height - y-2;
                    per.mainEnd.Y = co.Curve.Height - y+2;
                    break;
            }
            return per;
        }
        /// <summary>
        /// Bounds for HLC bands: the frequency limits set the width, with plain +0.5 rounding on
        /// both edges, and the height is always the 4-px strip around 0 dB, so the handle moves
        /// only horizontally.
        /// </summary>
        public ConAreaLimit GetConAreaLimit(HLCCode code, ref FilterLimit filter)
        {
            ConAreaLimit per = new ConAreaLimit();
            int x;
            //曲线上下边界
            double log10xL = Math.Log10(co.AxisMax);
            double log10xR = Math.Log10(co.AxisMin);
            double log10xL_R = log10xL - log10xR;
            //分配的坐标位置
            int Xstar = (int)filter.fa.min;
            Xstar = Xstar > (int)co.AxisMin ? Xstar : (int)co.AxisMin;
            x = (int)((Math.Log10(Xstar) - Math.Log10(co.AxisMin)) / log10xL_R * co.Curve.Width + 0.5);
            per.mainOrg.X = x;
            Xstar = (int)filter.fa.max;
            Xstar = Xstar < (int)co.AxisMax ? Xstar : (int)co.AxisMax;
            x = (int)((Math.Log10(Xstar) - Math.Log10(co.AxisMin)) / log10xL_R * co.Curve.Width + 0.5);
            per.mainEnd.X = x;
            //曲线上下边界
            double yT = (co.YLMax - co.YLMin);//曲线框
                                              //曲线0值
            int y = (int)((0 - co.YLMin) / yT * co.Curve.Height + 0.5);
            per.mainOrg.Y = co.Curve.Height - y-2;
            per.mainEnd.Y = co.Curve.Height - y+2;
            return per;
        }
        /// <summary>
        /// FIR version with the same 0 dB strip; the left edge is rounded after subtracting 0.5 and
        /// the right edge after adding 0.5.
        /// </summary>
        public ConAreaLimit GetConAreaLimit(FIRcode code, ref FilterLimit filter)
        {
            ConAreaLimit per = new ConAreaLimit();
            int x;
            //曲线上下边界
            double log10xL = Math.Log10(co.AxisMax);
            double log10xR = Math.Log10(co.AxisMin);
            double log10xL_R = log10xL - log10xR;
            //分配的坐标位置
            int Xstar = (int)filter.fa.min;
            Xstar = Xstar > (int)co.AxisMin ? Xstar : (int)co.AxisMin;
            x = (int)((Math.Log10(Xstar) - Math.Log10(co.AxisMin)) / log10xL_R * co.Curve.Width - 0.5);
            per.mainOrg.X = x;
            Xstar = (int)filter.fa.max;
            Xstar = Xstar < (int)co.AxisMax ? Xstar : (int)co.AxisMax;
            x = (int)((Math.Log10(Xstar) - Math.Log10(co.AxisMin)) / log10xL_R * co.Curve.Width + 0.5);
            per.mainEnd.X = x;
            //曲线上下边界
            double yT = (co.YLMax - co.YLMin);//曲线框
                                              //曲线0值
            int y = (int)((0 - co.YLMin) / yT * co.Curve.Height + 0.5);
            per.mainOrg.Y = co.Curve.Height - y -2;
            per.mainEnd.Y = co.Curve.Height - y + 2;
            return per;
        }
        /// <summary>
        /// The opposite shape: a 4-px column at the upper frequency limit fa.max and a height
        /// spanning the gain limits, so the handle moves only vertically.
        /// </summary>
        public ConAreaLimit GetConAreaLimit(ref FilterLimit fl)
        {
            ConAreaLimit per = new ConAreaLimit();
            int x;
            //曲线上下边界
            double log10xL = Math.Log10(co.AxisMax);
            double log10xR = Math.Log10(co.AxisMin);
            double log10xL_R = log10xL - log10xR;//曲线框
                                                 //分配的坐标位置
            int Xstar = (int)fl.fa.max;
            Xstar = Xstar < (int)co.AxisMax ? Xstar : (int)co.AxisMax;
            x = (int)((Math.Log10(Xstar) - Math.Log10(co.AxisMin)) / log10xL_R * co.Curve.Width + 2.5);
            // The column is centred on the mapped fa.max; with x = 602 it spans 600 to 604.
            per.mainOrg.X = x - 2;
            per.mainEnd.X = x + 2;
            //曲线上下边界
            double yT = co.YLMax - co.YLMin;//曲线框
                                            //分配的坐标位置
            double Ystar = fl.gain.min;
            Ystar = Ystar > co.YLMin ? Ystar : co.YLMin;
            int y = (int)((Ystar - co.YLMin) / yT * co.Curve.Height - 2.5);
            per.mainEnd.Y = co.Curve.Height - y;
            Ystar = fl.gain.max;
            Ystar = Ystar < co.YLMax ? Ystar : co.YLMax;
            y = (int)((Ystar - co.YLMin) / yT * co.Curve.Height + 1.5);
            per.mainOrg.Y = co.Curve.Height - y;
            return per;
        }
        #endregion

        #region GetOrg
        /// <summary>
        /// Places the handles of a Filter band from its parameters; the result is left in
        /// cursor.list and cursor.Count. The list must already hold at least seven entries, because
        /// indices 0–6 are written directly.
        /// </summary>
        public void GetOrg(ref Filter filter)
        {
            //创建光标
            if (filter.enable == 0)
            {
                // A disabled band leaves nothing to draw or hit: Count becomes 0 and all seven
                // handles are hidden.
                this.cursor.Count = 0;
                this.cursor.list[0].Set(false);
                this.cursor.list[1].Set(false);
                this.cursor.list[2].Set(false);
                this.cursor.list[3].Set(false);
                this.cursor.list[4].Set(false);
                this.cursor.list[5].Set(false);
                this.cursor.list[6].Set(false);
                return;
            }
            double log10_f0 = Math.Log10(filter.f0);
            double log10_FreA = Math.Log10(co.AxisMin);
            double log10_FreS = Math.Log10(co.AxisMax);
            // Frequency to x on the log axis: with 20–20000 Hz over 600 px, f0 = 1000 gives (log10
            // 1000 − log10 20) / 3 × 600 ≈ 339.8.
            double f0x = (log10_f0 - log10_FreA) / (log10_FreS - log10_FreA) * co.Curve.Width;
            int y0_val = 0;
            // f0y is the y of 0 dB; with YLMin −20, YLMax 20 and Height 400, it is 200.
            double f0y = (co.YLMax - y0_val) / (co.YLMax - co.YLMin) * co.Curve.Height;
            // Count is set to 1 here and then overwritten by every case below.
            cursor.Count = 1;
            switch ((PEQcode)filter.code)
            {
                case PEQcode.Peaking:
                    {
                        double gainy = filter.gain;
                        double gain1y = (co.YLMax - gainy) / (co.YLMax - co.YLMin) * co.Curve.Height;
                        // Side handles sit halfway in pixels between 0 dB and the peak: a gain of
                        // 6 dB puts the peak at y 140, so dY = (200 − 140) × 0.5 = 30 and the side
                        // handles are at y 170.
                        int dY = (int)((f0y - gain1y) * 0.5);
                        // dX is the pixel distance from f0 to the upper band edge for quality
                        // factor Q. With edges f1·f2 = f0² and Q = f0/(f2 − f1), f2/f0 = (1 + √(1
                        // + 4Q²)) / (2Q). For Q = 1 that ratio is 1.618, whose log10 is 0.209,
                        // giving (int)(0.209/3 × 600 + 0.5) = 42 px on the example plot.
                        int dX = (int)(Math.Log10((1 + Math.Pow(1 + 4 * filter.SlopeOrQ * filter.SlopeOrQ, 0.5)) / (2 * filter.SlopeOrQ)) / (log10_FreS - log10_FreA) * co.Curve.Width + 0.5);
                        int OrgX = (int)(f0x + 0.5);
                        int OrgY = (int)(gain1y + 0.5);
                        cursor.Count = 7;
                        cursor.list[0].Set(CursorType.Middle, OrgX, OrgY);
                        cursor.list[1].Set(CursorType.Small, OrgX - dX, OrgY + dY);
                        cursor.list[2].Set(CursorType.Small, OrgX + dX, OrgY + dY);
                        // The four arrows sit 20 px from the centre; Cursor_Move removes this
                        // offset, so dragging an arrow changes the value as if the centre were
                        // dragged along one axis.
                        cursor.list[3].Set(CursorType.Up, OrgX, OrgY - 20);
                        cursor.list[4].Set(CursorType.Down, OrgX, OrgY + 20);
                        cursor.list[5].Set(CursorType.Left, OrgX - 20, OrgY);
                        cursor.list[6].Set(CursorType.Right, OrgX + 20, OrgY);
                    }
                    break;
                case PEQcode.BandPass:
                    {
                        double gainy = filter.gain;
                        double gain1y = (co.YLMax - gainy) / (co.YLMax - co.YLMin) * co.Curve.Height;
                        // BandPass side handles are a fixed 3 dB below the centre in pixels (30 px
                        // on the example plot), and dX is truncated rather than rounded.
                        int dY = (int)(3.0 / ((double)co.YLMax - (double)co.YLMin) * co.Curve.Height);
                        int dX = (int)(Math.Log10((1 + Math.Pow(1 + 4 * filter.SlopeOrQ * filter.SlopeOrQ, 0.5)) / (2 * filter.SlopeOrQ))/ (log10_FreS - log10_FreA) * co.Curve.Width);
                        int OrgX = (int)(f0x + 0.5);
                        int OrgY = (int)(gain1y + 0.5);
                        cursor.Count = 7;
                        cursor.list[0].Set(CursorType.Middle, OrgX, OrgY);
                        cursor.list[1].Set(CursorType.Small, OrgX - dX, OrgY + dY);
                        // Handle 2 is computed from the unrounded f0x and gain1y, so it can differ
                        // by a pixel from a mirror image of handle 1.
                        cursor.list[2].Set(CursorType.Small, (int)(f0x + dX + 0.5), (int)(gain1y + dY + 0.5));
                        cursor.list[3].Set(CursorType.Up, OrgX, OrgY - 20);
                        cursor.list[4].Set(CursorType.Down, OrgX, OrgY + 20);
                        cursor.list[5].Set(CursorType.Left, OrgX - 20, OrgY);
                        cursor.list[6].Set(CursorType.Right, OrgX + 20, OrgY);
                    }
                    break;
                case PEQcode.Low_Pass://低通
                case PEQcode.HighPass://高通
                    {
                        // The pass handle's height is 20·log10(filter.q) in dB, so q = 1 sits on 0
                        // dB and q = 2 about 6 dB higher; its width handles are hidden.
                        double slopeOrq_dB = 20 * Math.Log10(filter.q);
                        double slopeOrqy = (int)((co.YLMax - slopeOrq_dB) / (co.YLMax - co.YLMin) * co.Curve.Height + 0.5);
                        int OrgX = (int)(f0x + 0.5);
                        int OrgY = (int)(slopeOrqy + 0.5);
                        cursor.Count = 7;
                        cursor.list[0].Set(CursorType.Middle, OrgX, OrgY);
                        cursor.list[1].Set(false);
                        cursor.list[2].Set(false);
                        cursor.list[3].Set(CursorType.Up, OrgX, OrgY - 20);
                        cursor.list[4].Set(CursorType.Down, OrgX, OrgY + 20);
                        cursor.list[5].Set(CursorType.Left, OrgX - 20, OrgY);
                        cursor.list[6].Set(CursorType.Right, OrgX + 20, OrgY);
                    }
                    break;
                case PEQcode.LowShelving://低搁
                case PEQcode.HighShelving://高搁
                    {
                        // The shelf centre sits at half the gain in dB.
                        double gain1y = (co.YLMax - filter.gain * 0.5) / (co.YLMax - co.YLMin) * co.Curve.Height;
                        // dY is 0.375 × gain in pixels; low shelves add it to the left handle and
                        // high shelves subtract it. Example: gain 8 dB at 10 px/dB puts the centre
                        // at y 160, dY = (int)30.5 = 30, and a low shelf's handles at y 190 (left)
                        // and 130 (right).
                        int dY = (int)((0.375 * filter.gain) / (co.YLMax - co.YLMin) * co.Curve.Height + 0.5);//拉杆位置
                        dY = (filter.code == (int)PEQcode.LowShelving ? 1 : -1) * dY;
                        int dX = (int)(Math.Log10((1 + Math.Pow(1 + 4 * filter.SlopeOrQ * filter.SlopeOrQ, 0.5)) / (2 * filter.SlopeOrQ)) / (log10_FreS - log10_FreA) * co.Curve.Width + 0.5);
                        int OrgX = (int)(f0x + 0.5);
                        int OrgY = (int)(gain1y + 0.5);
                        cursor.Count = 7;
                        cursor.list[0].Set(CursorType.Middle, OrgX, OrgY);
                        cursor.list[1].Set(CursorType.Small, OrgX -dX, OrgY + dY);//拉杆位置
                        cursor.list[2].Set(CursorType.Small, OrgX + dX, OrgY - dY);//拉杆位置
                        cursor.list[3].Set(CursorType.Up, OrgX, OrgY - 20);
                        cursor.list[4].Set(CursorType.Down, OrgX, OrgY + 20);
                        cursor.list[5].Set(CursorType.Left, OrgX - 20, OrgY);
                        cursor.list[6].Set(CursorType.Right, OrgX + 20, OrgY);
                    }
                    break;
                // BandStop keeps its centre on 0 dB and hides the up and down arrows; its side
                // handles sit 3 dB lower.
                case PEQcode.BandStop://带阻
                    {
                        double gain1y = (co.YLMax - 0) / (co.YLMax - co.YLMin) * co.Curve.Height;
                        int dY = (int)(3.0 / ((double)co.YLMax - (double)co.YLMin) * co.Curve.Height);
                        int dX = (int)(Math.Log10((1 + Math.Pow(1 + 4 * filter.SlopeOrQ * filter.SlopeOrQ, 0.5)) / (2 * filter.SlopeOrQ)) / (log10_FreS - log10_FreA) * co.Curve.Width);
                        int OrgX = (int)(f0x + 0.5);
                        int OrgY = (int)(gain1y + 0.5);
                        cursor.Count = 7;
                        cursor.list[0].Set(CursorType.Middle, OrgX, OrgY);
                        cursor.list[1].Set(CursorType.Small, OrgX - dX, OrgY + dY);
                        cursor.list[2].Set(CursorType.Small, OrgX + dX, OrgY + dY);
                        cursor.list[3].Set(false);
                        cursor.list[4].Set(false);
                        cursor.list[5].Set(CursorType.Left, OrgX - 20, OrgY);
                        cursor.list[6].Set(CursorType.Right, OrgX + 20, OrgY);
                    }
                    break;
                case PEQcode.All_Pass:
                    {
                         double gain1y = (co.YLMax - 0) / (co.YLMax - co.YLMin) * co.Curve.Height;
                       // All_Pass uses the same edge distance as Peaking but keeps both side
                       // handles level with the centre on 0 dB.
                       int dX = (int)(Math.Log10((1 + Math.Pow(1 + 4 * filter.SlopeOrQ * filter.SlopeOrQ, 0.5)) / (2 * filter.SlopeOrQ)) / (log10_FreS - log10_FreA) * co.Curve.Width + 0.5);
                        int OrgX = (int)(f0x + 0.5);
                        int OrgY = (int)(gain1y + 0.5);
                        cursor.Count = 7;
                        cursor.list[0].Direction = CursorDirection.Horizontal;//这样就全局改变了 //这样就不会局部变化了
                        cursor.list[1].Direction = CursorDirection.Horizontal;
                        cursor.list[2].Direction = CursorDirection.Horizontal;
                        cursor.list[0].Set(CursorType.Middle, OrgX, OrgY);
                        cursor.list[1].Set(CursorType.Small, OrgX - dX, OrgY);
                        cursor.list[2].Set(CursorType.Small, OrgX + dX, OrgY);

                        cursor.list[3].Set(false);
                        cursor.list[4].Set(false);
                        cursor.list[5].Set(CursorType.Left, OrgX - 20, OrgY);
                        cursor.list[6].Set(CursorType.Right, OrgX + 20, OrgY);
                    }
                    break;
                // Any other code gets one centre handle on 0 dB, with Count 1.
                default:
                    {
                        double gain1y = (co.YLMax - 0) / (co.YLMax - co.YLMin) * co.Curve.Height;
                        int OrgX = (int)(f0x + 0.5);
                        int OrgY = (int)(gain1y + 0.5);
                        cursor.Count = 1;
                        cursor.list[0].Set(CursorType.Middle, OrgX, OrgY);
                        cursor.list[1].Set(false);
                        cursor.list[2].Set(false);
                        cursor.list[3].Set(false);
                        cursor.list[4].Set(false);
                        cursor.list[5].Set(false);
                        cursor.list[6].Set(false);
                    }
                    break;
            }
        }//计算滤波器的坐标位置
        /// <summary>
        /// FilterRcosine version, working in base-2 log units: the axis span and the widths sa and
        /// sb are measured in the same units, so a width converts to pixels by dividing by the
        /// span. The disabled path clears nine entries, so the list must hold at least nine for any
        /// code.
        /// </summary>
        public void GetOrg(ref FilterRcosine filter)
        {
            //创建光标
            if (filter.enable == 0)
            {
                this.cursor.Count = 0;
                this.cursor.list[0].Set(false);
                this.cursor.list[1].Set(false);
                this.cursor.list[2].Set(false);
                this.cursor.list[3].Set(false);
                this.cursor.list[4].Set(false);
                this.cursor.list[5].Set(false);
                this.cursor.list[6].Set(false);
                this.cursor.list[7].Set(false);
                this.cursor.list[8].Set(false);
                return;
            }
            // Base 2 gives the same x as base 10 because only ratios of logarithms are used; for
            // 20–20480 Hz the span is 10, which is 60 px per unit on a 600-px plot.
            double log10_f0 = Math.Log((double)filter.fa, 2);
            double log10_FreA = Math.Log((double)co.AxisMin, 2);
            double log10_FreS = Math.Log((double)co.AxisMax, 2);
            double f0x = (log10_f0 - log10_FreA) / (log10_FreS - log10_FreA) * co.Curve.Width;
            switch ((PEQcode)filter.code)
            {
                case PEQcode.Peaking:
                    {
                        double gain1y = (co.YLMax - filter.gain * 1.0) / (co.YLMax - co.YLMin) * co.Curve.Height;
                        // gain1y is the height of the full gain and gainy that of half the gain;
                        // the width handles are placed at half height.
                        double gainy = (co.YLMax - filter.gain * 0.5) / (co.YLMax - co.YLMin) * co.Curve.Height;
                        // Each width handle sits sa/2 units from the centre: sa = 1 on the example
                        // plot gives (int)(0.5/10 × 600 + 0.5) = 30 px.
                        int dXh = (int)(filter.sa * 0.5 / (log10_FreS - log10_FreA) * co.Curve.Width + 0.5);
                        int OrgX = (int)(f0x + 0.5);
                        int OrgY = (int)(gain1y + 0.5);
                        cursor.Count = 7;
                        if (!this.ModeEQ)
                        {
                            cursor.list[0].Set(CursorType.Middle, OrgX, OrgY);
                            cursor.list[1].Set(CursorType.Small, OrgX - dXh, (int)gainy);
                            cursor.list[2].Set(CursorType.Small, OrgX + dXh, (int)gainy);
                            cursor.list[3].Set(CursorType.Up, OrgX, OrgY - 20);
                            cursor.list[4].Set(CursorType.Down, OrgX, OrgY + 20);
                            cursor.list[5].Set(CursorType.Left, OrgX - 20, OrgY);
                            cursor.list[6].Set(CursorType.Right, OrgX + 20, OrgY);
                        }
                        else
                        {
                            // In equalizer mode only the arrows remain, so the band can be changed
                            // in gain only.
                            cursor.list[0].Set(false);
                            cursor.list[1].Set(false);
                            cursor.list[2].Set(false);
                            cursor.list[3].Set(CursorType.Up, OrgX, OrgY - 20);
                            cursor.list[4].Set(CursorType.Down, OrgX, OrgY + 20);
                            cursor.list[5].Set(false);
                            cursor.list[6].Set(false);
                        }
                    }
                    break;
                case PEQcode.Mesa:
                     {
                        // Mesa bands use three frequencies: the centre handle follows fc, and
                        // handles 1 and 2 follow fa and fb at half gain.
                        double fcx = (Math.Log((double)filter.fc, 2) - log10_FreA) / (log10_FreS - log10_FreA) * co.Curve.Width;
                        double fax = (Math.Log((double)filter.fa, 2) - log10_FreA) / (log10_FreS - log10_FreA) * co.Curve.Width;
                        double fbx = (Math.Log((double)filter.fb, 2) - log10_FreA) / (log10_FreS - log10_FreA) * co.Curve.Width;
                        double gain1y = (co.YLMax - filter.gain * 1.0) / (co.YLMax - co.YLMin) * co.Curve.Height;
                        double gainy = (co.YLMax - filter.gain * 0.5) / (co.YLMax - co.YLMin) * co.Curve.Height;
                        // Outer handles 7 and 8 sit a quarter of sa or sb beyond fa and fb, and
                        // 0.375 × gain further down.
                        double dXh = filter.sa * 0.25 / (log10_FreS - log10_FreA) * co.Curve.Width + 0.5;
                        double dXhb = filter.sb * 0.25 / (log10_FreS - log10_FreA) * co.Curve.Width + 0.5;
                        double dY = 0.375 * filter.gain / (co.YLMax - co.YLMin) * co.Curve.Height + 0.5;//拉杆位置
                        int OrgX = (int)(fcx + 0.5);
                        int OrgY = (int)(gain1y + 0.5);
                        // Nine handles are active, so cursor.list needs at least nine entries.
                        cursor.Count = 9;
                        cursor.list[0].Set(CursorType.Middle, OrgX, OrgY);
                        cursor.list[3].Set(CursorType.Up, OrgX, OrgY - 20);
                        cursor.list[4].Set(CursorType.Down, OrgX, OrgY + 20);
                        cursor.list[5].Set(CursorType.Left, OrgX - 20, OrgY);
                        cursor.list[6].Set(CursorType.Right, OrgX + 20, OrgY);
                        cursor.list[1].Set(CursorType.Small, (int)(fax + 0.5), (int)(gainy + 0.5));
                        cursor.list[2].Set(CursorType.Small, (int)(fbx + 0.5), (int)(gainy + 0.5));
                        cursor.list[7].Set(CursorType.Small, (int)(fax - dXh + 0.5), (int)(gainy + dY + 0.5));
                        cursor.list[8].Set(CursorType.Small, (int)(fbx + dXhb + 0.5), (int)(gainy + dY + 0.5));
                    }
                    break;
                case PEQcode.LowShelving://低搁
                case PEQcode.HighShelving://高搁
                case PEQcode.HighPass:
                case PEQcode.Low_Pass:
                    {
                        // Shelves and passes share one layout, with the centre at half gain.
                        double gainy = (co.YLMax - 0.5 * filter.gain) / (co.YLMax - co.YLMin) * co.Curve.Height;
                        int gain1y = (int)((0.375 * filter.gain) / (co.YLMax - co.YLMin) * co.Curve.Height + 0.5);//拉杆位置
                        // Two sign flips decide which side handle goes down: LowShelving and
                        // HighPass end with +offset on the left handle, and HighShelving and
                        // Low_Pass with −offset.
                        gain1y = filter.code == (int)PEQcode.HighShelving ? 1 * gain1y : -1 * gain1y;
                        gain1y = filter.code == (int)PEQcode.Low_Pass ? 1 * gain1y : -1 * gain1y;
                        // Width handles sit sa/4 units from the centre: sa = 2 on the example plot
                        // gives 30.5, which becomes 30 px.
                        int dX = (int)(filter.sa * 0.25 / (log10_FreS - log10_FreA) * co.Curve.Width + 0.5);
                        int OrgX = (int)(f0x + 0.5);
                        int OrgY = (int)(gainy + 0.5);
                        cursor.Count = 7;
                        cursor.list[0].Set(CursorType.Middle, OrgX, OrgY);
                        cursor.list[1].Set(CursorType.Small, OrgX - dX, OrgY + gain1y);//拉杆位置
                        cursor.list[2].Set(CursorType.Small, OrgX + dX, OrgY - gain1y);//拉杆位置
                        cursor.list[3].Set(CursorType.Up, OrgX, OrgY - 20);
                        cursor.list[4].Set(CursorType.Down, OrgX, OrgY + 20);
                        cursor.list[5].Set(CursorType.Left, OrgX - 20, OrgY);
                        cursor.list[6].Set(CursorType.Right, OrgX + 20, OrgY);
                    }
                    break;
                default:
                    {
                        double gain1y = (co.YLMax - 0) / (co.YLMax - co.YLMin) * co.Curve.Height;
                        cursor.Count = 1;
                        // The default case sets fields directly instead of calling Set, with
                        // Direction All, so the single handle can move both ways.
                        cursor.list[0].Direction = CursorDirection.All;
                        cursor.list[0].Type = CursorType.Middle;
                        cursor.list[0].Location = new Point((int)(f0x + 0.5), (int)(gain1y + 0.5));
                        cursor.list[0].Enable = true;
                        cursor.list[1].Enable = false;
                        cursor.list[2].Enable = false;
                        cursor.list[3].Enable = false;
                        cursor.list[4].Enable = false;
                        cursor.list[5].Enable = false;
                        cursor.list[6].Enable = false;
                    }
                    break;
            }
        }//计算滤波器的坐标位置
        /// <summary>
        /// One pair of arrow handles per band: up at 2·index and down at 2·index+1. The list grows
        /// as needed and Count covers every band. A band that is off or is not Peaking hides its pair.
        /// </summary>
        public void GetOrg(ref FilterRcosine filter, int index)
        {
            while (cursor.list.Count < (index + 1) * 2) cursor.list.Add(new Cursor());
            // Count covers the whole list, so the hidden pairs of other bands still count but are
            // skipped when drawn; band 3 uses entries 6 and 7 and grows a shorter list to eight.
            cursor.Count = cursor.list.Count;
            // Only enabled Peaking bands get arrows; any other code hides this band's pair.
            if (filter.enable == 0 || (PEQcode)filter.code != PEQcode.Peaking)
            {
                cursor.list[index * 2].Set(false);
                cursor.list[index * 2 + 1].Set(false);
                return;
            }
            double log10_f0 = Math.Log((double)filter.fa, 2);
            double log10_FreA = Math.Log((double)co.AxisMin, 2);
            double log10_FreS = Math.Log((double)co.AxisMax, 2);
            double f0x = (log10_f0 - log10_FreA) / (log10_FreS - log10_FreA) * co.Curve.Width;
            double gain1y = (co.YLMax - filter.gain * 1.0) / (co.YLMax - co.YLMin) * co.Curve.Height;
            int OrgX = (int)(f0x + 0.5);
            int OrgY = (int)(gain1y + 0.5);
            // The even entry is the up arrow and the odd entry the down arrow; Cursor_Move in
            // ModeEQ relies on this through Number % 2.
            cursor.list[index * 2].Set(CursorType.Up, OrgX, OrgY - 20);
            cursor.list[index * 2 + 1].Set(CursorType.Down, OrgX, OrgY + 20);
            return;
        }//计算滤波器的坐标位置
        /// <summary>
        /// HLC bands get a centre handle on 0 dB with left and right arrows only, so they can
        /// change only frequency.
        /// </summary>
        public void GetOrg(ref FilterHLCBass filter)
        {
            //创建光标
            if (filter.enable == 0 )
            {
                this.cursor.Count = 0;
                this.cursor.list[0].Set(false);
                this.cursor.list[1].Set(false);
                this.cursor.list[2].Set(false);
                this.cursor.list[3].Set(false);
                this.cursor.list[4].Set(false);
                this.cursor.list[5].Set(false);
                this.cursor.list[6].Set(false);
                return;
            }
            double log10_f0 = Math.Log10((double)filter.f0);
            double log10_FreA = Math.Log10((double)co.AxisMin);
            double log10_FreS = Math.Log10((double)co.AxisMax);
            // x is truncated, not rounded, unlike in the other overloads.
            int OrgX = (int)((log10_f0 - log10_FreA) / (log10_FreS - log10_FreA) * co.Curve.Width);
            int OrgY = (int)((co.YLMax - 0) / (co.YLMax - co.YLMin) * co.Curve.Height);//参考形象
            cursor.Count = 7;
            cursor.list[0].Set(CursorType.Middle, OrgX, OrgY);
            cursor.list[1].Set(false);
            cursor.list[2].Set(false);
            cursor.list[3].Set(false);
            cursor.list[4].Set(false);
            cursor.list[5].Set(CursorType.Left, OrgX - 20, OrgY);
            cursor.list[6].Set(CursorType.Right, OrgX + 20, OrgY);
        }
        /// <summary>
        /// FirDescribe bands get three active handles: the centre at the band's gain, and up and
        /// down arrows 20 px above and below it. Count 3 limits drawing and hit testing to these.
        /// </summary>
        public void GetOrg(ref FirDescribe filter)
        {
            //创建光标
            if (filter.enable == 0)
            {
                this.cursor.Count = 0;
                this.cursor.list[0].Set(false);
                this.cursor.list[1].Set(false);
                this.cursor.list[2].Set(false);
                this.cursor.list[3].Set(false);
                this.cursor.list[4].Set(false);
                this.cursor.list[5].Set(false);
                this.cursor.list[6].Set(false);
                return;
            }
            double log10_f0 = Math.Log10((double)filter.f0);
            double log10_FreA = Math.Log10((double)co.AxisMin);
            double log10_FreS = Math.Log10((double)co.AxisMax);
            double f0x = (log10_f0 - log10_FreA) / (log10_FreS - log10_FreA) * co.Curve.Width;
            double gain1y = (co.YLMax - 0) / (co.YLMax - co.YLMin) * co.Curve.Height;
            double hY = (co.YLMax - filter.gain) / (co.YLMax - co.YLMin) * co.Curve.Height;
            cursor.Count = 3;
            cursor.list[0].Direction = CursorDirection.All;
            cursor.list[0].Type = CursorType.Middle;
            cursor.list[0].Location = new Point((int)(f0x + 0.5), (int)(hY + 0.5));
            // The arrows are vertical-only; Cursor_Move for this type reads handle 1 as up and
            // handle 2 as down.
            cursor.list[1].Direction = CursorDirection.Vertical;
            cursor.list[1].Type = CursorType.Up;
            cursor.list[1].Location = new Point((int)(f0x + 0.5), (int)(hY + 0.5) - 20);
            cursor.list[2].Direction = CursorDirection.Vertical;
            cursor.list[2].Type = CursorType.Down;
            cursor.list[2].Location = new Point((int)(f0x + 0.5), (int)(hY + 0.5) + 20);
            cursor.list[0].Enable = true;
            cursor.list[1].Enable = true;
            cursor.list[2].Enable = true;
            cursor.list[3].Enable = false;
            cursor.list[4].Enable = false;
            cursor.list[5].Enable = false;
            cursor.list[6].Enable = false;
        }
        /// <summary>
        /// Fir bands get a single horizontal-only handle on 0 dB at f0.
        /// </summary>
        public void GetOrg(ref Fir filter)
        {
            //创建光标
            if (filter.enable == 0)
            {
                this.cursor.Count = 0;
                this.cursor.list[0].Set(false);
                this.cursor.list[1].Set(false);
                this.cursor.list[2].Set(false);
                this.cursor.list[3].Set(false);
                this.cursor.list[4].Set(false);
                this.cursor.list[5].Set(false);
                this.cursor.list[6].Set(false);
                return;
            }
            double log10_f0 = Math.Log10((double)filter.f0);
            double log10_FreA = Math.Log10((double)co.AxisMin);
            double log10_FreS = Math.Log10((double)co.AxisMax);
            double f0x = (log10_f0 - log10_FreA) / (log10_FreS - log10_FreA) * co.Curve.Width;
            double gain1y = (co.YLMax - 0) / (co.YLMax - co.YLMin) * co.Curve.Height;
            cursor.Count = 1;
            cursor.list[0].Direction = CursorDirection.Horizontal;
            cursor.list[0].Type = CursorType.Middle;
            cursor.list[0].Location = new Point((int)(f0x + 0.5), (int)(gain1y + 0.5));
            cursor.list[0].Enable = true;
            cursor.list[1].Enable = false;
            cursor.list[2].Enable = false;
            cursor.list[3].Enable = false;
            cursor.list[4].Enable = false;
            cursor.list[5].Enable = false;
            cursor.list[6].Enable = false;
        }
        /// <summary>
        /// Contour bands put the centre at the band's gain with all four arrows; width handles 1
        /// and 2 stay hidden.
        /// </summary>
        public void GetOrg(ref FilterLFContour filter)
        {
            //创建光标
            if (filter.enable == 0)
            {
                this.cursor.Count = 0;
                this.cursor.list[0].Set(false);
                this.cursor.list[1].Set(false);
                this.cursor.list[2].Set(false);
                this.cursor.list[3].Set(false);
                this.cursor.list[4].Set(false);
                this.cursor.list[5].Set(false);
                this.cursor.list[6].Set(false);
                return;
            }
            double log10_f0 = Math.Log10((double)filter.f0);
            double log10_FreA = Math.Log10((double)co.AxisMin);
            double log10_FreS = Math.Log10((double)co.AxisMax);
            double f0x = (log10_f0 - log10_FreA) / (log10_FreS - log10_FreA) * co.Curve.Width;
            double gain1y = (co.YLMax - 0) / (co.YLMax - co.YLMin) * co.Curve.Height;
            double hY = (co.YLMax - filter.gain) / (co.YLMax - co.YLMin) * co.Curve.Height;
            int x = (int)(f0x + 0.5);
            int y = (int)(hY + 0.5);
            cursor.Count = 7;
            cursor.list[0].Set(CursorType.Middle, x, y);
            cursor.list[1].Set(false);
            cursor.list[2].Set(false);
            cursor.list[3].Set(CursorType.Up, x, y-20);
            cursor.list[4].Set(CursorType.Down, x, y + 20);
            cursor.list[5].Set(CursorType.Left, x - 20, y);
            cursor.list[6].Set(CursorType.Right, x + 20, y);
        }
        /// <summary>
        /// The zoom-factor handle is fixed at 1000 Hz and moves only vertically. Its height is the
        /// factor in dB, 20·log10(gain), so a factor of 2 sits about 6 dB above 0 dB.
        /// </summary>
        public void GetOrg(ref FilterZoomFactor filter)
        {
            //创建光标
            if (filter.enable == 0)
            {
                this.cursor.Count = 0;
                this.cursor.list[0].Set(false);
                this.cursor.list[1].Set(false);
                this.cursor.list[2].Set(false);
                this.cursor.list[3].Set(false);
                this.cursor.list[4].Set(false);
                this.cursor.list[5].Set(false);
                this.cursor.list[6].Set(false);
                return;
            }
            double log10_f0 = Math.Log10(1000);
            double log10_FreA = Math.Log10((double)co.AxisMin);
            double log10_FreS = Math.Log10((double)co.AxisMax);
            double f0x = (log10_f0 - log10_FreA) / (log10_FreS - log10_FreA) * co.Curve.Width;
            double gain1y = (co.YLMax - 0) / (co.YLMax - co.YLMin) * co.Curve.Height;
            double ddB = 20.0*Math.Log10(filter.gain);
            double hY = (co.YLMax - ddB) / (co.YLMax - co.YLMin) * co.Curve.Height;
            int x = (int)(f0x + 0.5);
            int y = (int)(hY + 0.5);
            cursor.Count = 7;
            cursor.list[0].Set(CursorType.Middle, x, y);
            cursor.list[1].Set(false);
            cursor.list[2].Set(false);
            cursor.list[3].Set(CursorType.Up, x, y - 20);
            cursor.list[4].Set(CursorType.Down, x, y + 20);
            cursor.list[5].Set(false);
            cursor.list[6].Set(false);
        }
        /// <summary>
        /// Places a contour band and a zoom factor together in one eight-entry layout: entries 0–4
        /// for the contour (centre, left, right, up, down) and 5–7 for the factor. Both handles
        /// take their height from func rather than from a stored gain.
        /// </summary>
        public void GetOrg(ref FilterLFContour Contour,ref FilterZoomFactor Factor, GetGainAtF func)
        {
            while (cursor.list.Count < 8) cursor.list.Add(new Cursor());
            // Count covers all entries, so every entry remains eligible for drawing and hit
            // testing.
            cursor.Count = cursor.list.Count;
            double log10_FreA = Math.Log10((double)co.AxisMin);
            double log10_FreS = Math.Log10((double)co.AxisMax);
            if (Contour.enable == 0)
            {
                cursor.list[0].Set(false);
                cursor.list[1].Set(false);
                cursor.list[2].Set(false);
                cursor.list[3].Set(false);
                cursor.list[4].Set(false);
            }
            else
            {
                double log10_f0 = Math.Log10((double)Contour.f0);
                double f0x = (log10_f0 - log10_FreA) / (log10_FreS - log10_FreA) * co.Curve.Width;
                // The centre's height is func evaluated at log10(f0), so it follows whatever curve
                // the callback returns.
                double gain1y = (co.YLMax - func(log10_f0)) / (co.YLMax - co.YLMin) * co.Curve.Height;
                int x = (int)(f0x + 0.5);
                int y = (int)(gain1y + 0.5);
                cursor.list[0].Set(CursorType.Middle, x, y);
                // Here left and right use indices 1 and 2, not 5 and 6 as in the single contour
                // overload; the Cursor_Move overload that takes func reads them the same way.
                cursor.list[1].Set(CursorType.Left, x - 20, y);
                cursor.list[2].Set(CursorType.Right, x + 20, y);
                cursor.list[3].Set(CursorType.Up, x, y - 20);
                cursor.list[4].Set(CursorType.Down, x, y + 20);
            }
            if (Factor.enable == 0)
            {
                cursor.list[5].Set(false);
                cursor.list[6].Set(false);
                cursor.list[7].Set(false);
                return;
            }
            // The factor is placed horizontally by a linear map of its log10, log10 f =
            // k·log10(gain) + c with KCAM.LnF; Cursor_Move with func applies the inverse, (log10 f
            // − c)/k.
            double log10_f = Math.Log10((double)Factor.gain) * KCAM.LnF.k + KCAM.LnF.c;
            double fx = (log10_f - log10_FreA) / (log10_FreS - log10_FreA) * co.Curve.Width;
            double amp = (co.YLMax - func(log10_f)) / (co.YLMax - co.YLMin) * co.Curve.Height;
            int fx1 = (int)(fx + 0.5);
            int amp1 = (int)(amp + 0.5);
            cursor.list[5].Set(CursorType.Middle, fx1, amp1);
            cursor.list[6].Set(false);
            cursor.list[7].Set(false);
        }
        /// <summary>
        /// Dispatches on the runtime type with as casts, each test independent of the others. An
        /// object matching none leaves the handles untouched, and the locals passed by ref are not
        /// written back to filter.
        /// </summary>
        public void GetOrg(ref FilterBase filter)
        {
            Filter flt = filter as Filter;
            if (flt != null) GetOrg(ref flt);
            FilterRcosine rcosine = filter as FilterRcosine;
            if (rcosine != null) GetOrg(ref rcosine);
            FilterHLCBass hlcBass = filter as FilterHLCBass;
            if (hlcBass != null) GetOrg(ref hlcBass);
            FirDescribe firDescribe = filter as FirDescribe;
            if (firDescribe != null) GetOrg(ref firDescribe);
            FilterLFContour contour = filter as FilterLFContour;
            if (contour != null) GetOrg(ref contour);
            FilterZoomFactor zoomFactor = filter as FilterZoomFactor;
            if (zoomFactor != null) GetOrg(ref zoomFactor);
        }//计算滤波器的坐标位置
        #endregion//滤波器坐标计算
        #region  CursorMove
        /// <summary>
        /// Hit-tests the handles on a left-button press. The mouse position is moved into plot
        /// coordinates, each of the first Count handles gets a circular hit area, and the first one
        /// containing the point is grabbed: its index goes to Number, its location to pointCursor,
        /// and its Moving flag is set. Lower indices win where areas overlap.
        /// </summary>
        public bool Cursor_MouseDown_FindCursor(System.Windows.Forms.MouseEventArgs e)
        {

            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return false;
            if (cursor.Count <= 0)
                return false;
            pointMouse = e.Location;//鼠标位置
            // Handle locations are relative to co.Curve, so its origin is subtracted from the
            // control-relative mouse position.
            System.Drawing.Point MouseLacationtoCur = new Point(pointMouse.X - co.Curve.X, pointMouse.Y - co.Curve.Y);
            for (int i = 0; i < cursor.Count; i++)
            {
                Cursor cur = cursor.list[i];
                int x = cur.Location.X;
                int y = cur.Location.Y;
                System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();//创建路径对象
                System.Drawing.Region reg = new System.Drawing.Region();//创建区域
                switch (cur.Type)
                {
                    case CursorType.Middle://大圆
                    case CursorType.Up:
                    case CursorType.Down:
                    case CursorType.Left:
                    case CursorType.Right:
                        // Hit circles are larger than the drawn shapes: 16 px across for the
                        // centre and arrows, 12 px for small handles.
                        path.AddArc(x - 8, y - 8, 16, 16, 0, 360);//加到路径当中
                        reg.MakeEmpty();//改为除去
                        reg.Union(path);//合并
                        break;
                    case CursorType.Small://小圆
                        path.AddArc(x - 6, y - 6, 12, 12, 0, 360);//加到路径当中
                        reg.MakeEmpty();//改为除去
                        reg.Union(path);//合并
                        break;
                    // Unknown handle types get an empty region and can never be hit.
                    default:
                        reg.MakeEmpty();
                        break;
                }
                if (reg.IsVisible(MouseLacationtoCur))
                {
                    Number = i;
                    pointCursor = cur.Location;
                    cur.Moving = true;
                    return true;
                }
            }
            return false;

        }
        /// <summary>
        /// Finds which band's gain-curve region contains a left click and returns its index, or -1.
        /// The search starts one after FtNumber and wraps round once, so clicking the same spot
        /// again moves to the next overlapping band. Example with four bands, FtNumber 1, and a
        /// click inside bands 1 and 3: the search checks 2 then 3 and returns 3; the next click
        /// starts at 0 and returns 1.
        /// </summary>
        public Int32 Cursor_MouseDown_FindFt(System.Windows.Forms.MouseEventArgs e)//
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return -1;
            pointMouse = e.Location;//鼠标位置
            System.Drawing.Point MouseLacationtoCur = new Point(pointMouse.X - co.Curve.X, pointMouse.Y - co.Curve.Y);
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();//创建路径对象
            System.Drawing.Region reg = new System.Drawing.Region();//创建区域
            int i, j;
            if (FtNumber < WaveFt.Count - 1)
            {
                i = FtNumber + 1;
                j = FtNumber + 1;
            }
            else
            {
                i = 0;
                j = 0;
                FtNumber = 0;
            }
            do
            {
                WaveFltr wave = this.WaveFt[i];
                if ( wave.enable && wave.gain_Line.Count!=0)
                {
                    path.Reset();
                    path.ClearMarkers();
                    // The region is the fill area of the gain line, closed implicitly from its
                    // last point back to its first, so a click counts when it lies inside that
                    // shape.
                    path.AddLines(wave.gain_Line.ToArray());
                    reg.MakeEmpty();//改为除去
                    reg.Union(path);//合并
                    try
                    {
                        if (reg.IsVisible(MouseLacationtoCur))
                        {
                            Console.WriteLine("Find gain_Line {0}", i);
                            FtNumber = i;
                            return i;
                        }
                    }
                    catch
                    {
                    }
                }
                // Wraps to band 0 and stops on returning to the start index j, so each band is
                // tested once.
                if (++i >= WaveFt.Count)
                    i = 0;
            } while (i != j);
            return -1;
        }
        /// <summary>
        /// Ends a drag by clearing Moving on the grabbed handle. Number keeps its value, but every
        /// Cursor_Move checks Moving first and so does nothing until the next grab.
        /// </summary>
        public void Cursor_MouseUp()
        {
            if (Number < 0) return;
            if (Number >= cursor.Count) return;
            cursor.list[Number].Moving = false;
        }
        /// <summary>
        /// Converts a drag of the grabbed handle of a Filter band into new f0, gain or SlopeOrQ
        /// values, each rounded and clamped to limit, and returns true when any value changed. It
        /// does nothing unless the left button is held and the grabbed handle is Moving. Handle
        /// meanings follow GetOrg(ref Filter).
        /// </summary>
        public bool Cursor_Move(ref Filter filter, FilterLimit limit, System.Windows.Forms.MouseEventArgs e)
        {
            bool chanRet = false;
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return chanRet;
            if (!this.cursor.list[this.Number].Moving) return chanRet;
            //曲线上下边界
            double log10_YL = Math.Log10((double)SyveTro.PictureBoxFilter.FrequStop);
            double log10_YR = Math.Log10((double)SyveTro.PictureBoxFilter.FrequStar);
            double log10_H = (log10_YL - log10_YR) / SyveTro.PictureBoxFilter.xnum;
            //曲线上下边界
            double log10xL = Math.Log10((double)co.AxisMin);
            double log10xR = Math.Log10((double)co.AxisMax);
            // log10xL_R here is decades per pixel: 3 decades over 600 px gives 0.005.
            double log10xL_R = (log10xR - log10xL) / co.Curve.Width;//曲线框
            switch (Number)
            {
                case 0://中心
                case 3://Q增益上移
                case 4://Q增益下移
                case 5://搁架Q_l右移
                case 6://搁架Q_l左移
                    {
                        // The handle's new position is its position at mouse-down plus the mouse
                        // movement since then.
                        int ValueX = this.pointCursor.X + e.Location.X - pointMouse.X;
                        int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
                        // The arrows sit 20 px from the centre, so these offsets turn an arrow
                        // position back into the centre position it stands for; for example, the
                        // up arrow at y − 20 gets +20.
                        switch (Number)
                        {
                            case 3: ValueY += 20; break;
                            case 4: ValueY += -20; break;
                            case 5: ValueX += 20; break;
                            case 6: ValueX += -20; break;
                            default: break;
                        }
                        if (Number == 0 || Number == 5 || Number == 6)
                        {
                            // Inverse of the x mapping: x 300 on the example plot gives 1.301 +
                            // 300 × 0.005 = 2.801, and 10^2.801 ≈ 632.46, stored as (int)632.96 =
                            // 632 Hz.
                            double log10f0 = ValueX * log10xL_R + log10xL;
                            int f0 = (int)(Math.Pow(10, log10f0) + 0.5);
                            f0 = f0 > limit.fa.max ? (int)limit.fa.max : f0;
                            f0 = f0 < limit.fa.min ? (int)limit.fa.min : f0;
                            if (filter.f0 != f0)
                                chanRet = true;
                            filter.f0 = f0;
                        }
                        if (Number == 0 || Number == 3 || Number == 4)//3，4
                        {
                            // Inverse of the y mapping: y 140 on a 400-px plot spanning −20 to 20
                            // dB gives (260/400) × 40 − 20 = 6 dB.
                            double gain = (double)(co.Curve.Height - ValueY) / (double)(co.Curve.Height) * (co.YLMax - co.YLMin) + co.YLMin;
                            switch ((PEQcode)filter.code)
                            {
                                case PEQcode.Peaking:
                                case PEQcode.BandPass://波峰和波谷
                                    {
                                        // Rounds to 0.1 dB by adding 0.5 and truncating, which
                                        // rounds negative gains toward zero: −6.04 becomes −5.9.
                                        gain = (int)(gain / 0.1 + 0.5) * 0.1;//0.1dB进值
                                        gain = gain > limit.gain.max ? limit.gain.max : gain;
                                        gain = gain < limit.gain.min ? limit.gain.min : gain;
                                        if (filter.gain != (float)gain)
                                            chanRet = true;
                                        filter.gain = (float)gain;
                                    }
                                    break;
                                case PEQcode.Low_Pass:
                                case PEQcode.HighPass://低，高
                                    {
                                        // Pass filters read the height as 20·log10 of the value,
                                        // the inverse of GetOrg: 6 dB gives 10^0.3 ≈ 1.995, which
                                        // rounds to 2.00 and is stored in SlopeOrQ.
                                        double q = Math.Pow(10, gain / 20);
                                        q = (int)(q / 0.01 + 0.5) * 0.01;
                                        q = q > limit.sa.max ? limit.sa.max : q;
                                        q = q < limit.sa.min ? limit.sa.min : q;
                                        if (filter.SlopeOrQ != (float)q)
                                            chanRet = true;
                                        filter.SlopeOrQ = (float)q;
                                    }
                                    break;
                                case PEQcode.LowShelving:
                                case PEQcode.HighShelving://波峰和波谷
                                    {
                                        // Shelf gain is doubled because the handle sits at half
                                        // the gain; a handle at 4 dB yields 8.0 dB.
                                        gain = (int)(gain * 2 / 0.1 + 0.5) * 0.1;//0.1dB进值
                                        gain = gain > limit.gain.max ? limit.gain.max : gain;
                                        gain = gain < limit.gain.min ? limit.gain.min : gain;
                                        if (filter.gain != (float)gain)
                                            chanRet = true;
                                        filter.gain = (float)gain;
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case 1:
                case 2://Q宽度拉动
                    {
                        int ValueX = 0;
                        // ValueX is the dragged handle's horizontal distance from the centre
                        // handle, negated for the left handle so that pulling either handle
                        // outward gives a positive width.
                        if (1 == Number)
                            ValueX = -(pointCursor.X + e.Location.X - pointMouse.X - this.cursor.list[0].Location.X);
                        if (2 == Number)
                            ValueX = (pointCursor.X + e.Location.X - pointMouse.X - this.cursor.list[0].Location.X);
                        // Long1 is the pixel distance for the smallest allowed Q (the widest band)
                        // and Long2 for the largest (the narrowest), each with a 1.5-px margin, so
                        // the drag is clamped before any conversion.
                        int Long1 = (int)(Math.Log10((1f + Math.Pow(1f + 4f * limit.sa.min * limit.sa.min, 0.5)) / (2f * limit.sa.min)) / (log10xR - log10xL) * co.Curve.Width + 1.5);
                        int Long2 = (int)(Math.Log10((1f + Math.Pow(1f + 4f * limit.sa.max * limit.sa.max, 0.5)) / (2f * limit.sa.max)) / (log10xR - log10xL) * co.Curve.Width - 1.5);
                        if (ValueX < Long2)
                            ValueX = Long2;
                        if (ValueX > Long1)
                            ValueX = Long1;
                        // long0 turns pixels back into decades, and long3 is the bandwidth in Hz,
                        // f0·10^long0 − f0·10^−long0. With f0 = 1000 Hz and long0 = 0.209, that is
                        // 1618 − 618 = 1000 Hz, so Q = 1000/1000 = 1.
                        double long0 = (log10xR - log10xL) * ValueX / co.Curve.Width;
                        double Fza = Math.Log10((double)filter.f0);//半波中心，底带宽
                        double long3 = Math.Pow(10, Fza + long0) - Math.Pow(10, Fza - long0);
                        double slopeOrq = filter.f0 / long3;//Q宽度拉动
                        // Q is snapped to limit.sa.step and then clamped; a step of 0.01 turns
                        // 0.996 into 1.00.
                        slopeOrq = (int)(slopeOrq / limit.sa.step + 0.5) * limit.sa.step;
                        slopeOrq = slopeOrq > limit.sa.max ? limit.sa.max : slopeOrq;
                        slopeOrq = slopeOrq < limit.sa.min ? limit.sa.min : slopeOrq;
                        if (filter.SlopeOrQ != (float)slopeOrq)
                            chanRet = true;
                        filter.SlopeOrQ = (float)slopeOrq;
                        break;
                    }
                default:
                    break;
            }
            return chanRet;
        }
        /// <summary>
        /// FilterRcosine drag, in base-2 log units like its GetOrg. Handle meanings depend on the
        /// band code; each changed value is rounded and clamped to limit, and the method returns
        /// true when any value changed.
        /// </summary>
        public bool Cursor_Move(ref FilterRcosine filter, FilterLimit limit, System.Windows.Forms.MouseEventArgs e)
        {
            bool chanRet = false;
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return chanRet;
            if (!this.cursor.list[this.Number].Moving) return chanRet;
            //曲线上下边界
            double log10xL = Math.Log((double)co.AxisMin, 2);
            double log10xR = Math.Log((double)co.AxisMax, 2);
            double log10xL_R = (log10xR - log10xL) / co.Curve.Width;//曲线框
            switch ((PEQcode)filter.code)
            {
                case PEQcode.Peaking:
                    {
                        if (this.ModeEQ)//均衡器模式
                        {
                            // In equalizer mode, handle parity picks the direction: an even Number
                            // is an up arrow (+20) and an odd one a down arrow (−20), matching the
                            // two-per-band layout of GetOrg with an index. Horizontal movement is
                            // ignored.
                            int P = this.Number % 2;
                            int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
                            switch (P)
                            {
                                case 0: ValueY += 20; break;
                                case 1: ValueY += -20; break;
                                default: break;
                            }
                            float gain = (float)((double)(co.Curve.Height - ValueY) / (double)(co.Curve.Height) * (co.YLMax - co.YLMin) + co.YLMin);
                            gain = (int)(gain / 0.1f + 0.5) * 0.1f;//0.1dB进值
                            gain = gain > limit.gain.max ? limit.gain.max : gain;
                            gain = gain < limit.gain.min ? limit.gain.min : gain;
                            if (filter.gain != gain)
                                chanRet = true;
                            filter.gain = gain;

                        }
                        else
                            switch (Number)
                            {
                                case 0://中心
                                case 3://Q增益上移
                                case 4://Q增益下移
                                case 5:
                                case 6:
                                    {
                                        int ValueX = this.pointCursor.X + e.Location.X - pointMouse.X;
                                        int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
                                        switch (Number)
                                        {
                                            case 3: ValueY += 20; break;
                                            case 4: ValueY += -20; break;
                                            case 5: ValueX += 20; break;
                                            case 6: ValueX += -20; break;
                                            default: break;
                                        }
                                        if (Number == 0 || Number == 5 || Number == 6)
                                        {
                                            double log10f0 = ValueX * log10xL_R + log10xL;
                                            // f0 becomes an integer frequency from 2^log2f,
                                            // clamped to limit.fa and stored in fa, where this
                                            // band keeps its centre frequency.
                                            int f0 = (int)(Math.Pow(2d, log10f0) + 0.5);
                                            f0 = f0 > limit.fa.max ? (int)limit.fa.max : f0;
                                            f0 = f0 < limit.fa.min ? (int)limit.fa.min : f0;
                                            if (filter.fa != f0)
                                                chanRet = true;
                                            filter.fa = f0;
                                        }
                                        if (Number == 0 || Number == 3 || Number == 4)//
                                        {
                                            float gain = (float)(co.Curve.Height - ValueY) / (float)(co.Curve.Height) * (co.YLMax - co.YLMin) + co.YLMin;
                                            gain = (int)(gain / 0.1f + 0.5) * 0.1f;//0.1dB进值
                                            gain = gain > limit.gain.max ? limit.gain.max : gain;
                                            gain = gain < limit.gain.min ? limit.gain.min : gain;
                                            if (filter.gain != gain)
                                                chanRet = true;
                                            filter.gain = gain;
                                        }
                                    }
                                    break;
                                case 1:
                                case 2://Q宽度拉动
                                    {
                                        int ValueX = 0;
                                        if (1 == this.Number)
                                            ValueX = -(this.pointCursor.X + e.Location.X - pointMouse.X - this.cursor.list[0].Location.X);
                                        if (2 == this.Number)
                                            ValueX = this.pointCursor.X + e.Location.X - pointMouse.X - this.cursor.list[0].Location.X;
                                        // The width drag is clamped to pixel lengths for 0.05 to 5
                                        // log2 units, plus 1.5-px margins, and limit.sa clamps the
                                        // result again.
                                        int Long1 = (int)(5 / (log10xR - log10xL) * co.Curve.Width + 1.5);
                                        int Long2 = (int)(0.05 / (log10xR - log10xL) * co.Curve.Width - 1.5);
                                        if (ValueX < Long2)
                                            ValueX = Long2;
                                        if (ValueX > Long1)
                                            ValueX = Long1;
                                        // The width is twice the handle distance because GetOrg
                                        // places each handle sa/2 from the centre: 30 px at 60 px
                                        // per unit gives sa = 1.0.
                                        float slopeOrq = (float)((log10xR - log10xL) * ValueX * 2 / co.Curve.Width);
                                        slopeOrq = (int)(slopeOrq / limit.sa.step + 0.5f) * limit.sa.step;
                                        slopeOrq = slopeOrq > limit.sa.max ? limit.sa.max : slopeOrq;
                                        slopeOrq = slopeOrq < limit.sa.min ? limit.sa.min : slopeOrq;
                                        if (filter.sa != slopeOrq)
                                            chanRet = true;
                                        filter.sa = slopeOrq;
                                        break;
                                    }
                                default:
                                    break;
                            }

                        break;
                    }
                // Mesa bands: the centre and arrows move fc and gain, handles 1 and 2 move fa and
                // fb, and the outer handles adjust sa and sb.
                case PEQcode.Mesa:
                    switch (Number)
                    {
                        case 0://中心
                        case 3://Q增益上移
                        case 4://Q增益下移
                        case 5:
                        case 6:
                            {
                                int ValueX = this.pointCursor.X + e.Location.X - pointMouse.X;
                                int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
                                switch (Number)
                                {
                                    case 3: ValueY += 20; break;
                                    case 4: ValueY += -20; break;
                                    case 5: ValueX += 20; break;
                                    case 6: ValueX += -20; break;
                                    default: break;
                                }
                                if (Number == 0 || Number == 5 || Number == 6)
                                {
                                    double log10f0 = ValueX * log10xL_R + log10xL;
                                    // fc stays an unrounded float, clamped against fc.min before
                                    // fc.max.
                                    float f0 = (float)Math.Pow(2d, log10f0);
                                    f0 = f0 < limit.fc.min ? limit.fc.min : f0;
                                    f0 = f0 > limit.fc.max ? limit.fc.max : f0;
                                    if (filter.fc != f0)
                                    {
                                        // r is taken from the old fc before it is overwritten, and
                                        // fa and fb are scaled by it to 0.01 Hz, so the whole band
                                        // shifts on the log axis: moving fc from 1000 to 2000 Hz
                                        // moves fa from 500 to 1000 and fb from 1500 to 3000.
                                        float r = (float)f0 / filter.fc;
                                        filter.fc = (float)f0;
                                        filter.fa = (int)(filter.fa * r * 100 + 0.5f) * 0.01f;
                                        filter.fb = (int)(filter.fb * r * 100 + 0.5f) * 0.01f;
                                        chanRet = true;

                                    }
                                }
                                if (Number == 0 || Number == 3 || Number == 4)//3，4
                                {
                                    float gain = (float)(co.Curve.Height - ValueY) / (float)(co.Curve.Height) * (co.YLMax - co.YLMin) + co.YLMin;
                                    gain = (int)(gain / 0.1f + 0.5f) * 0.1f;//0.1dB进值
                                    gain = gain > limit.gain.max ? limit.gain.max : gain;
                                    gain = gain < limit.gain.min ? limit.gain.min : gain;
                                    if (filter.gain != gain)
                                        chanRet = true;
                                    filter.gain = gain;
                                }
                            }
                            break;
                        case 1://顶宽左移
                            {

                                int ValueX = this.pointCursor.X + e.Location.X - pointMouse.X;
                                int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
                                double log10f0 = ValueX * log10xL_R + log10xL;
                                // fa is floored, not rounded, to 0.01 Hz and clamped to limit.fa;
                                // CalcFc runs only when fa actually changed.
                                float f0 = (int)(Math.Pow(2d, log10f0) * 100) * 0.01f;
                                f0 = f0 > limit.fa.max ? limit.fa.max : f0;
                                f0 = f0 < limit.fa.min ? limit.fa.min : f0;
                                if (filter.fa != f0)
                                {
                                    chanRet = true;
                                    filter.fa = (float)f0;
                                    filter.CalcFc();
                                }
                            }
                            break;
                        case 2://底宽右移
                            {
                                int ValueX = this.pointCursor.X + e.Location.X - pointMouse.X;
                                int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
                                double log10f0 = ValueX * log10xL_R + log10xL;
                                // fb follows the same flooring to 0.01 Hz, clamped to limit.fb,
                                // with CalcFc only on change.
                                float f0 = (int)(Math.Pow(2d, log10f0) * 100) * 0.01f;
                                f0 = f0 > limit.fb.max ? limit.fb.max : f0;
                                f0 = f0 < limit.fb.min ? limit.fb.min : f0;
                                if (filter.fb != f0)
                                {
                                    chanRet = true;
                                    filter.fb = (float)f0;
                                    filter.CalcFc();
                                }
                            }
                            break;
                        case 7://顶带宽
                        case 9:
                            {
                                int ValueX = 0;
                                // Handle 7 lies left of fa, so its distance from handle 1 is
                                // negated to give a positive width when it is pulled outward.
                                if (7 == Number)
                                    ValueX = -(this.pointCursor.X + e.Location.X - pointMouse.X - this.cursor.list[1].Location.X);
                                if (9 == Number)
                                    ValueX = (this.pointCursor.X + e.Location.X - pointMouse.X - this.cursor.list[1].Location.X);
                                int Long1 = (int)(5 / (log10xR - log10xL) * co.Curve.Width + 1.5);
                                int Long2 = (int)(0.05 / (log10xR - log10xL) * co.Curve.Width - 1.5);
                                if (ValueX < Long2)
                                    ValueX = Long2;
                                if (ValueX > Long1)
                                    ValueX = Long1;
                                // Four times the distance, because GetOrg places the outer handle
                                // sa/4 beyond fa: 15 px at 60 px per unit gives sa = 1.0.
                                double slopeOrq = (log10xR - log10xL) * ValueX * 4 / co.Curve.Width;
                                slopeOrq = (int)(slopeOrq / limit.sa.step + 0.5) * limit.sa.step;
                                slopeOrq = slopeOrq > limit.sa.max ? limit.sa.max : slopeOrq;
                                slopeOrq = slopeOrq < limit.sa.min ? limit.sa.min : slopeOrq;
                                if (filter.sa != (float)slopeOrq)
                                {
                                    chanRet = true;
                                    filter.sa = (float)slopeOrq;
                                    filter.CalcFc();
                                }
                            }
                            break;
                        case 8://底带宽
                        case 10:
                            {
                                int ValueX = 0;
                                if (10 == Number)
                                    ValueX = -(this.pointCursor.X + e.Location.X - pointMouse.X - this.cursor.list[2].Location.X);
                                // Handle 8 lies right of fb, so its distance from handle 2 is used
                                // as is.
                                if (8 == Number)
                                    ValueX = (this.pointCursor.X + e.Location.X - pointMouse.X - this.cursor.list[2].Location.X);
                                int Long1 = (int)(5 / (log10xR - log10xL) * co.Curve.Width + 1.5);
                                int Long2 = (int)(0.05 / (log10xR - log10xL) * co.Curve.Width - 1.5);
                                if (ValueX < Long2)
                                    ValueX = Long2;
                                if (ValueX > Long1)
                                    ValueX = Long1;
                                // sb uses its own step and limits from limit.sb.
                                double slopeOrq = (log10xR - log10xL) * ValueX * 4 / co.Curve.Width;
                                slopeOrq = (int)(slopeOrq / limit.sb.step + 0.5) * limit.sb.step;
                                slopeOrq = slopeOrq > limit.sb.max ? limit.sb.max : slopeOrq;
                                slopeOrq = slopeOrq < limit.sb.min ? limit.sb.min : slopeOrq;
                                if (filter.sb != (float)slopeOrq)
                                {
                                    chanRet = true;
                                    filter.sb = (float)slopeOrq;
                                    filter.CalcFc();
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                // Shelves and passes: the centre and arrows move fa and gain, and handles 1 and 2
                // move sa.
                case PEQcode.LowShelving:
                case PEQcode.HighShelving:
                case PEQcode.HighPass:
                case PEQcode.Low_Pass:
                    switch (Number)
                    {
                        case 0://中心
                        case 3://Q增益上移
                        case 4://Q增益下移
                        case 5:
                        case 6:
                            {
                                int ValueX = this.pointCursor.X + e.Location.X - pointMouse.X;
                                int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
                                switch (Number)
                                {
                                    case 3: ValueY += 20; break;
                                    case 4: ValueY += -20; break;
                                    case 5: ValueX += 20; break;
                                    case 6: ValueX += -20; break;
                                    default: break;
                                }
                                if (Number == 0 || Number == 5 || Number == 6)
                                {
                                    double log10f0 = ValueX * log10xL_R + log10xL;
                                    int f0 = (int)(Math.Pow(2d, log10f0) + 0.5);
                                    f0 = f0 > limit.fa.max ? (int)limit.fa.max : f0;
                                    f0 = f0 < limit.fa.min ? (int)limit.fa.min : f0;
                                    if (filter.fa != f0)
                                        chanRet = true;
                                    filter.fa = f0;
                                }
                                if (Number == 0 || Number == 3 || Number == 4)//3，4
                                {
                                    double gain = (double)(co.Curve.Height - ValueY) / (double)(co.Curve.Height) * (co.YLMax - co.YLMin) + co.YLMin;
                                    // Gain is doubled before the 0.1-dB rounding because the
                                    // centre sits at half gain.
                                    gain = (int)(gain * 2 / 0.1 + 0.5) * 0.1;//0.1dB进值
                                    gain = gain > limit.gain.max ? limit.gain.max : gain;
                                    gain = gain < limit.gain.min ? limit.gain.min : gain;
                                    if (filter.gain != (float)gain)
                                        chanRet = true;
                                    filter.gain = (float)gain;
                                }
                            }
                            break;
                        case 1:
                        case 2://Q宽度拉动
                            {
                                int ValueX = 0;
                                if (1 == this.Number)
                                    ValueX = -(this.pointCursor.X + e.Location.X - pointMouse.X - this.cursor.list[0].Location.X);
                                if (2 == this.Number)
                                    ValueX = this.pointCursor.X + e.Location.X - pointMouse.X - this.cursor.list[0].Location.X;
                                // After the ×4 below, these pixel clamps for 0.025 to 2.5 units
                                // give sa the same 0.1 to 10 range as the Peaking width drag,
                                // which doubles 0.05 to 5.
                                int Long1 = (int)(2.5 / (log10xR - log10xL) * co.Curve.Width + 1.5);
                                int Long2 = (int)(0.025 / (log10xR - log10xL) * co.Curve.Width - 1.5);
                                if (ValueX < Long2)
                                    ValueX = Long2;
                                if (ValueX > Long1)
                                    ValueX = Long1;
                                double slopeOrq = (log10xR - log10xL) * ValueX * 4 / co.Curve.Width;
                                slopeOrq = (int)(slopeOrq / limit.sa.step + 0.5) * limit.sa.step;
                                slopeOrq = slopeOrq > limit.sa.max ? limit.sa.max : slopeOrq;
                                slopeOrq = slopeOrq < limit.sa.min ? limit.sa.min : slopeOrq;
                                if (filter.sa != (float)slopeOrq)
                                    chanRet = true;
                                filter.sa = (float)slopeOrq;
                                break;
                            }
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            return chanRet;
        }
        /// <summary>
        /// HLC drag changes only f0: the grabbed handle's new x is mapped to a frequency, rounded
        /// to an integer, clamped to limit.fa and stored. It returns true on every processed move,
        /// even when f0 did not change.
        /// </summary>
        public bool Cursor_Move(ref FilterHLCBass filter, FilterLimit limit, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return false;
            if (!this.cursor.list[this.Number].Moving) return false;
            int ValueX = this.pointCursor.X + e.Location.X - pointMouse.X;
            int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
            // The left and right arrows sit 20 px from the centre, and these offsets map them back
            // to it; vertical movement is ignored.
            if (Number == 5) ValueX += 20;
            if (Number == 6) ValueX += -20;
            // The xnum factors cancel, so this is the fraction of the width times the axis span in
            // decades. Adding log10(AxisMin) maps the left edge to AxisMin.
            double fn = (double)ValueX / (double)co.Curve.Width * SyveTro.PictureBoxFilter.xnum;
            double xk = (Math.Log10((double)co.AxisMax) - Math.Log10((double)co.AxisMin)) / SyveTro.PictureBoxFilter.xnum;
            double log10f = xk * fn + Math.Log10((double)co.AxisMin);
            // Example: x 300 of 600 px on a 20–20000 Hz axis gives log10 f = 1.5 + 1.301 = 2.801
            // and f = 632 Hz.
            int f = (int)(Math.Pow(10, log10f) + 0.5);
            f = f > limit.fa.max ? (int)limit.fa.max : f;
            f = f < limit.fa.min ? (int)limit.fa.min : f;
            filter.f0 = f;
            return true;
        }
        /// <summary>
        /// FirDescribe drag changes only the gain, ignoring horizontal movement. Handle 0 reads its
        /// own height, while handles 1 and 2 are shifted by +20 and −20 px back to the centre
        /// height, as placed by GetOrg(ref FirDescribe).
        /// </summary>
        public bool Cursor_Move(ref FirDescribe filter, FilterLimit limit, System.Windows.Forms.MouseEventArgs e)
        {
            bool chanRet = false;
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return chanRet;
            if (!this.cursor.list[this.Number].Moving) return chanRet;
            //曲线上下边界
            double log10_YL = Math.Log10((double)SyveTro.PictureBoxFilter.FrequStop);
            double log10_YR = Math.Log10((double)SyveTro.PictureBoxFilter.FrequStar);
            double log10_H = (log10_YL - log10_YR) / SyveTro.PictureBoxFilter.xnum;
            //曲线上下边界
            double log10xL = Math.Log10((double)co.AxisMin);
            double log10xR = Math.Log10((double)co.AxisMax);
            double log10xL_R = log10xR - log10xL;
            double log10xS_H = log10xL_R / co.Curve.Width;//曲线框
            switch (Number)
            {
                case 0://中心
                    {
                        int ValueX = this.pointCursor.X + e.Location.X - pointMouse.X;
                        int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
                        double gain = (double)(co.Curve.Height - ValueY) / (double)(co.Curve.Height) * (co.YLMax - co.YLMin) + co.YLMin;
                        gain = (int)(gain / 0.1 + 0.5) * 0.1;//0.1dB进值
                        gain = gain > limit.gain.max ? limit.gain.max : gain;
                        gain = gain < limit.gain.min ? limit.gain.min : gain;
                        if (filter.gain != (float)gain)
                            chanRet = true;
                        filter.gain = (float)gain;

                    }
                    break;
                case 1:
                case 2://上/下移
                    {
                        int ValueX = this.pointCursor.X + e.Location.X - pointMouse.X;
                        int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
                        ValueY += (Number == 1 ? 20 : -20);
                        double gain = (double)(co.Curve.Height - ValueY) / (double)(co.Curve.Height) * (co.YLMax - co.YLMin) + co.YLMin;
                        gain = (int)(gain / 0.1 + 0.5) * 0.1;//0.1dB进值
                        gain = gain > limit.gain.max ? limit.gain.max : gain;
                        gain = gain < limit.gain.min ? limit.gain.min : gain;
                        if (filter.gain != (float)gain)
                            chanRet = true;
                        filter.gain = (float)gain;

                    }
                    break;
                default:
                    break;
            }
            return chanRet;
        }
        /// <summary>
        /// Contour drag without a callback, like the Filter peak drag: the centre and the left and
        /// right arrows move f0, and the centre and the up and down arrows set gain in 0.1-dB
        /// steps. Handles 1 and 2 are read as up and down arrows for gain.
        /// </summary>
        public bool Cursor_Move(ref FilterLFContour filter, FilterLimit limit, System.Windows.Forms.MouseEventArgs e)
        {
            bool chanRet = false;
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return chanRet;
            if (!this.cursor.list[this.Number].Moving) return chanRet;
            //曲线上下边界
            double log10_YL = Math.Log10((double)SyveTro.PictureBoxFilter.FrequStop);
            double log10_YR = Math.Log10((double)SyveTro.PictureBoxFilter.FrequStar);
            double log10_H = (log10_YL - log10_YR) / SyveTro.PictureBoxFilter.xnum;
            //曲线上下边界
            double log10xL = Math.Log10((double)co.AxisMin);
            double log10xR = Math.Log10((double)co.AxisMax);
            double log10xL_R = (log10xR - log10xL) / co.Curve.Width;//曲线框
            switch (Number)
            {
                case 0://中心
                case 3://Q增益上移
                case 4://Q增益下移
                case 5:
                case 6:
                    {
                        int ValueX = this.pointCursor.X + e.Location.X - pointMouse.X;
                        int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
                        switch (Number)
                        {
                            case 3: ValueY += 20; break;
                            case 4: ValueY += -20; break;
                            case 5: ValueX += 20; break;
                            case 6: ValueX += -20; break;
                            default: break;
                        }
                        if (Number == 0 || Number == 5 || Number == 6)
                        {
                            double log10f0 = ValueX * log10xL_R + log10xL;
                            int f0 = (int)(Math.Pow(10, log10f0) + 0.5);
                            f0 = f0 > limit.fa.max ? (int)limit.fa.max : f0;
                            f0 = f0 < limit.fa.min ? (int)limit.fa.min : f0;
                            if (filter.f0 != f0)
                                chanRet = true;
                            filter.f0 = f0;
                        }
                        if (Number == 0 || Number == 3 || Number == 4)//3，4
                        {
                            double gain = (double)(co.Curve.Height - ValueY) / (double)(co.Curve.Height) * (co.YLMax - co.YLMin) + co.YLMin;
                            gain = (int)(gain / 0.1 + 0.5) * 0.1;//0.1dB进值
                            gain = gain > limit.gain.max ? limit.gain.max : gain;
                            gain = gain < limit.gain.min ? limit.gain.min : gain;
                            if (filter.gain != (float)gain)
                                chanRet = true;
                            filter.gain = (float)gain;
                        }
                    }
                    break;
                case 1:
                case 2:
                    {
                        int ValueX = this.pointCursor.X + e.Location.X - pointMouse.X;
                        int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
                        ValueY += (Number == 1 ? 20 : -20);
                        double gain = (double)(co.Curve.Height - ValueY) / (double)(co.Curve.Height) * (co.YLMax - co.YLMin) + co.YLMin;
                        gain = (int)(gain / 0.1 + 0.5) * 0.1;//0.1dB进值
                        gain = gain > limit.gain.max ? limit.gain.max : gain;
                        gain = gain < limit.gain.min ? limit.gain.min : gain;
                        if (filter.gain != (float)gain)
                            chanRet = true;
                        filter.gain = (float)gain;
                    }
                    break;
            }
            return chanRet;
        }
        /// <summary>
        /// Contour drag for the combined layout of GetOrg with func: 0 centre, 1 left, 2 right, 3
        /// up, 4 down. Frequency comes from handles 0, 1 and 2, and gain from 0, 3 and 4, changed
        /// relative to the curve.
        /// </summary>
        public bool Cursor_Move(ref FilterLFContour filter, FilterLimit limit, System.Windows.Forms.MouseEventArgs e,GetGainAtF func)
        {
            bool chanRet = false;
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return chanRet;
            if (!this.cursor.list[this.Number].Moving) return chanRet;
            //曲线上下边界
            double log10_YL = Math.Log10((double)SyveTro.PictureBoxFilter.FrequStop);
            double log10_YR = Math.Log10((double)SyveTro.PictureBoxFilter.FrequStar);
            double log10_H = (log10_YL - log10_YR) / SyveTro.PictureBoxFilter.xnum;
            //曲线上下边界
            double log10xL = Math.Log10((double)co.AxisMin);
            double log10xR = Math.Log10((double)co.AxisMax);
            double log10xL_R = (log10xR - log10xL) / co.Curve.Width;//曲线框
            switch (Number)
            {
                case 0://底部整体移动
                case 1://增减上移
                case 2://点特性增减下移
                case 3://F上移
                case 4://F下移
                    {
                        int ValueX = this.pointCursor.X + e.Location.X - pointMouse.X;
                        int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
                        // These offsets remove the 20-px arrow spacing: left and right shift x, up
                        // and down shift y.
                        switch (Number)
                        {
                            case 1: ValueX += 20; break;
                            case 2: ValueX += -20; break;
                            case 3: ValueY += 20; break;
                            case 4: ValueY += -20; break;
                            default: break;
                        }
                        // The frequency is computed for every handle, so the up and down arrows
                        // evaluate func at their own x, which is the centre's x.
                        double log10f = ValueX * log10xL_R + log10xL;
                        if (Number == 0 || Number == 1 || Number == 2)
                        {
                            int f0 = (int)(Math.Pow(10, log10f) + 0.5);
                            f0 = f0 > limit.fa.max ? (int)limit.fa.max : f0;
                            f0 = f0 < limit.fa.min ? (int)limit.fa.min : f0;
                            if (filter.f0 != f0)
                                chanRet = true;
                            filter.f0 = f0;
                        }
                        if (Number == 0 || Number == 3 || Number == 4)//0,3，4
                        {
                            double gain = (double)(co.Curve.Height - ValueY) / (double)(co.Curve.Height) * (co.YLMax - co.YLMin) + co.YLMin;
                            double gain0 =func(log10f);
                            // The gain moves by the distance between the pointer height and the
                            // curve at that frequency: a stored gain of 4 dB, the pointer at 7 dB
                            // and func giving 6 dB yield 4 + (7 − 6) = 5 dB.
                            gain = filter.gain + (gain - gain0);
                            gain = (int)(gain / 0.1 + 0.5) * 0.1;//0.1dB进值
                            gain = gain > limit.gain.max ? limit.gain.max : gain;
                            gain = gain < limit.gain.min ? limit.gain.min : gain;
                            if (filter.gain != (float)gain)
                                chanRet = true;
                            filter.gain = (float)gain;
                        }
                    }
                    break;
            }
            return chanRet;
        }
        /// <summary>
        /// Zoom-factor drag without a callback: vertical movement of the centre or arrows becomes a
        /// linear factor, and horizontal movement has no effect.
        /// </summary>
        public bool Cursor_Move(ref FilterZoomFactor filter, FilterLimit limit, System.Windows.Forms.MouseEventArgs e)
        {
            bool chanRet = false;
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return chanRet;
            if (!this.cursor.list[this.Number].Moving) return chanRet;
            //曲线上下边界
            double log10_YL = Math.Log10((double)SyveTro.PictureBoxFilter.FrequStop);
            double log10_YR = Math.Log10((double)SyveTro.PictureBoxFilter.FrequStar);
            double log10_H = (log10_YL - log10_YR) / SyveTro.PictureBoxFilter.xnum;
            //曲线上下边界
            double log10xL = Math.Log10((double)co.AxisMin);
            double log10xR = Math.Log10((double)co.AxisMax);
            double log10xL_R = (log10xR - log10xL) / co.Curve.Width;//曲线框
            switch (Number)
            {
                case 0:
                case 3://Q增益上移
                case 4://Q增益下移
                case 5:
                case 6:
                    {
                        int ValueX = this.pointCursor.X + e.Location.X - pointMouse.X;
                        int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
                        switch (Number)
                        {
                            case 3: ValueY += 20; break;
                            case 4: ValueY += -20; break;
                            case 5: ValueX += 20; break;
                            case 6: ValueX += -20; break;
                            default: break;
                        }
                        if (Number == 0 || Number == 3 || Number == 4)//3，4
                        {
                            double gain = (double)(co.Curve.Height - ValueY) / (double)(co.Curve.Height) * (co.YLMax - co.YLMin) + co.YLMin;
                            // dB to a linear factor, 10^(dB/20), the inverse of GetOrg's 20·log10:
                            // a handle at 6 dB gives 1.995, which rounds to 2.00.
                            gain = Math.Pow(10,gain * 0.05);
                            gain = (int)(gain / 0.01 + 0.5) * 0.01;
                            gain = gain > limit.gain.max ? limit.gain.max : gain;
                            gain = gain < limit.gain.min ? limit.gain.min : gain;
                            if (filter.gain != (float)gain)
                                chanRet = true;
                            filter.gain = (float)gain;
                        }
                    }
                    break;
            }
            return chanRet;
        }
        /// <summary>
        /// Zoom-factor drag in the combined layout, handles 5 to 7, with 6 and 7 shifted 20 px
        /// horizontally. The horizontal position becomes a log10 frequency, which the inverse of
        /// the KCAM.LnF map from GetOrg turns back into the factor.
        /// </summary>
        public bool Cursor_Move(ref FilterZoomFactor filter, FilterLimit limit, System.Windows.Forms.MouseEventArgs e, GetGainAtF func)
        {
            bool chanRet = false;
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return chanRet;
            if (!this.cursor.list[this.Number].Moving) return chanRet;
            //曲线上下边界
            double log10_YL = Math.Log10((double)SyveTro.PictureBoxFilter.FrequStop);
            double log10_YR = Math.Log10((double)SyveTro.PictureBoxFilter.FrequStar);
            double log10_H = (log10_YL - log10_YR) / SyveTro.PictureBoxFilter.xnum;
            //曲线上下边界
            double log10xL = Math.Log10((double)co.AxisMin);
            double log10xR = Math.Log10((double)co.AxisMax);
            double log10xL_R = (log10xR - log10xL) / co.Curve.Width;//曲线框
            switch (Number)
            {
                case 5://底部整体移动
                case 6://增减上移
                case 7://点特性增减下移
                    {
                        int ValueX = this.pointCursor.X + e.Location.X - pointMouse.X;
                        int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
                        switch (Number)
                        {
                            case 6: ValueX += 20; break;
                            case 7: ValueX += -20; break;
                            default: break;
                        }
                        if (Number == 5 || Number == 6 || Number == 7)
                        {
                            // Inverts log10 f = k·log10(gain) + c, giving log10(gain) = (log10 f −
                            // c)/k; the factor is then 10 to that power, rounded to 0.01 and
                            // clamped to limit.gain.
                            double log10f = (ValueX * log10xL_R + log10xL- KCAM.LnF.c)/KCAM.LnF.k;
                            double gain = Math.Pow(10,log10f);
                            gain = (int)(gain / 0.01 + 0.5) * 0.01;
                            gain = gain > limit.gain.max ? limit.gain.max : gain;
                            gain = gain < limit.gain.min ? limit.gain.min : gain;
                            if (filter.gain != (float)gain)
                                chanRet = true;
                            filter.gain = (float)gain;
                        }
                    }
                    break;
            }
            return chanRet;
        }
        /// <summary>
        /// FIR frequency drag, with the same AxisMin left-edge mapping as the HLC drag. It returns
        /// true on every move.
        /// </summary>
        public bool Cursor_Move(ref Fir filter, FilterLimit limit, System.Windows.Forms.MouseEventArgs e)
        {
            bool chanRet = false;
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return chanRet;
            if (!this.cursor.list[this.Number].Moving) return chanRet;
            // Only the centre handle 0 is acted on: its x maps to an integer frequency exactly as
            // in the HLC drag and is clamped to limit.fa, while vertical movement is ignored.
            switch (Number)
            {
                case 0:
                    {
                        int ValueX = this.pointCursor.X + e.Location.X - pointMouse.X;
                        int ValueY = this.pointCursor.Y + e.Location.Y - pointMouse.Y;
                        double fn = (double)ValueX / (double)co.Curve.Width * SyveTro.PictureBoxFilter.xnum;
                        double log10f = (Math.Log10((double)co.AxisMax)- Math.Log10((double)co.AxisMin))/SyveTro.PictureBoxFilter.xnum * fn + Math.Log10((double)co.AxisMin);
                        int f = (int)(Math.Pow(10, log10f) + 0.5);
                        f = f > limit.fa.max ? (int)limit.fa.max : f;
                        f = f < limit.fa.min ? (int)limit.fa.min : f;
                        filter.f0 = f;
                        chanRet = true;
                        break;
                    }
            }
            return chanRet;
        }
        #endregion
    }
}
