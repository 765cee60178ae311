/*
 * Edits one output channel's pre-stage equaliser: the IIR filters in chanPara.FtArry, plus an
 * optional FIR placed in the slot right after them. TimeIndex is the shared selection that every
 * handler reads: negative means nothing is selected, 0..CountFt-1 selects an IIR filter, and
 * CountFt selects the FIR. The per-parameter setters move onto the UI thread and change the
 * selected filter. They then rebuild its curve and the summed curve through GetCurve, which also
 * pushes the filter to product. Unless the event came from First_, they post the change through
 * MessageEvent. Reset and paste walk every filter index and push each one to product in turn.
 */
using System;
using System.Windows.Forms;
using SyveTro;
using System.Drawing.Drawing2D;

namespace WindowsFormsDSP
{
    public class FormPre : FormPEQ
    {
        /// <summary>
        /// Filters, optional FIR and channel gain shared by all handlers; IIR filters use indices
        /// 0..CountFt-1 and the FIR, when not null, uses index CountFt.
        /// </summary>
        protected PrePara chanPara;

        /// <summary>
        /// prod is only read here, so the ref has no effect on the caller. The window shows itself
        /// as soon as it is built.
        /// </summary>
        public FormPre(ref ProductDspBase prod, int ch)
            : base()
        {
            product = prod;
            MsgSource = UserMessage.MsgSource.OutPutPEQ;
            chan = ch;
            SampleRate = prod.SampleRate;
            ParaUpdata();
            this.Show();
        }

        /// <summary>
        /// 获取通用类型的数据
        /// </summary>
        protected override void GetSame()
        {

            // Every product call in this class addresses the channel as the triple (dest, 0,
            // chan), with dest fixed here to OutPre.
            dest = DestGrop.OutPre;
            chmax = modePara.CountOutPut;
            delay_max = product.GetDelayMax(dest, 0, chan);
        }

        #region 初始化函数
        protected override void InitPanelFilter()
        {
            // Allocates one button per IIR filter plus one for the FIR slot, even when fir is
            // null. For example, CountFt 10 gives 11 buttons: 0–9 for the IIR filters and 10 for
            // the FIR. With no FIR, ChangeBtnTextOrg leaves the last button unlabelled.
            int ftNum = chanPara.CountFt + 1;
            //下面两行初始化FilterPanle
            panelFilter.SetFilterNum(ftNum, false, false, true);
            panelFilter.SetFilterBtn(ButtonFilter_Click, ButtonFirlter_MouseMove);
            for (int i = panelFilter.CountBt - 1; i >= 0; i--)
            {
                ChangeBtnTextOrg(i);
            }
        }
        protected override void InitSumWave()
        {
            if (sumWave == null)
                sumWave = new SumWave();
            bool en_fir = (chanPara.fir != null);
            // Unlike the button count, a curve slot is added for the FIR only when one exists.
            int filterNumb = chanPara.CountFt + (en_fir ? 1 : 0); // +滤波器
            sumWave.EnSum = true;               //使能显示Sum波
            sumWave.EnPolygon = true;           //使能合成波与各曲线之间的颜色填充
            //SumWave初始化Filter
            sumWave.Set(filterNumb, chmax, chan, pw, null, eo);
            sumWave.WaveCh[chan].AvGain_ = chanPara.gain.gain;
            sumWave.WaveCh[chan].AvDelay = chanPara.gain.delay;
            // Bypass is shown only when the gain object is a GainBypass with a non-zero bypass
            // field; any other gain type leaves it false.
            sumWave.Bypass = sumWave.Bypass = chanPara.gain is GainBypass && (int)((GainBypass)chanPara.gain).bypass != 0;

            //SumWave对Filter设置参数
            for (int i = 0; i < chanPara.CountFt; i++)
            {               //通过FilterPort对波形像素点数赋值
                // CalcAB runs before CalcGain here and wherever an IIR curve is rebuilt.
                DspAlgorithm.CalcAB(chanPara.FtArry[i], SampleRate);
                sumWave.WaveFt[i].CalcGain(chanPara.FtArry[i]);
                //防止几何效应(同一地址id滤波器不止一个)引起的归零问题
                chanPara.FtArry[i].occupy = false;
            }
            if (chanPara.fir != null)
            {
                int ft_index = chanPara.CountFt;
                // The FIR curve sits at index CountFt, directly after the IIR curves, matching its
                // button index.
                sumWave.WaveFt[ft_index].CalcGain(ref chanPara.fir, SampleRate, 1);
            }
            muteAV1.Visible = false;
        }
        #endregion

        protected override void ChangeBtnTextOrg(int index)
        {
            // A fir_index of zero means index is the FIR slot. Indices past that slot, or the FIR
            // slot when fir is null, leave the buttons unchanged.
            int fir_index = index - chanPara.CountFt;
            if (index < chanPara.CountFt)
            {
                Filter ft = chanPara.FtArry[index];
                panelFilter.SetBtn(index, ft.GetBtnText(), (ft.enable == 1) ? true : false);
            }
            else if (fir_index == 0 && chanPara.fir != null)
            {//最后一个保留给Fir
                Fir fir = chanPara.fir;
                panelFilter.SetBtn(index, fir.GetBtnText(), (fir.enable == 1) ? true : false);
            }
        }
        protected override void ChangeCur()
        {
            // Only an IIR selection gets a cursor from GetOrg; no selection or the FIR slot clears
            // the cursor points.
            int cursor_pos = TimeIndex;
            int ft_num = chanPara.CountFt;
            bool en_fir = (chanPara.fir != null);

            if (cursor_pos < 0)
            {
                sumWave.cursor.Count = 0;
                return;
            }
            if (cursor_pos < ft_num)
            {
                Filter item = chanPara.FtArry[cursor_pos];
                sumWave.GetOrg(ref item);
            }
            else
            {
                sumWave.cursor.Count = 0;
            }
        }
        //复位响应函数
        protected override void SetRest(EventSource es, float val)
        {
            // Handlers can be called from other threads, so they re-enter through Invoke and
            // return; all control access then runs on the UI thread.
            if (this.InvokeRequired)
            {
                DelegateFloat callBack = new DelegateFloat(SetRest);
                this.Invoke(callBack, es, val);
                return;
            }

            chanPara.gain.Reset();
            // Mirrors the reset gain on the displayed channel curve so the redraw matches
            // chanPara.gain.
            sumWave.WaveCh[chan].AvGain_ = 0;
            sumWave.WaveCh[chan].AvDelay = 0;
            sumWave.Bypass = false;
            //下面更新带界面
            UpdataGain();
            UpDataDelay();
            UpdataBtnPhase();
            UpdataBtnMute();
            UpdataBtnBypass();
            //执行各滤波器的复位
            product.UpdataGain(dest, 0, chan, GainOp.OpAll__);
            // TimeIndex is stepped through every filter index because WaveFt and UpdataFilter are
            // addressed through it. It is set back to -1 afterwards so that FocusBtn, ChangeCur
            // and ChangeDel see no selection.
            TimeIndex = -1;
            for (int index = 0; index < chanPara.CountFt; index++)
            {
                Filter item = chanPara.FtArry[index];
                item.Reset();
                ChangeBtnTextOrg(index);
                TimeIndex = index;
                DspAlgorithm.CalcAB(item, SampleRate);
                sumWave.WaveFt[TimeIndex].CalcGain(item);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                product.UpdataFilter(dest, 0, chan, TimeIndex);
            }
            if (chanPara.fir != null)
            {
                // The FIR curve is rebuilt only if the FIR was enabled before the reset, but
                // product receives the FIR in either case.
                bool last_enable = false;
                if (chanPara.fir.enable != (byte)0)
                    last_enable = true;
                chanPara.fir.Reset();
                //重置完成后,同样需要把表面的参数按键值变区分开来
                ChangeBtnTextOrg(chanPara.CountFt);
                TimeIndex = chanPara.CountFt;

                if (last_enable)
                {
                    sumWave.WaveFt[TimeIndex].CalcGain(ref chanPara.fir, SampleRate, 1);
                    sumWave.WaveFt[TimeIndex].CalcCurveMage();
                }
                product.UpdataFir(dest, 0, chan, 1);
            }
            //SumWave和绘制
            sumWave.CalcSum();
            TimeIndex = -1;
            panelFilter.FocusBtn(TimeIndex);
            ChangeCur();
            ChangeDel();
            ReDraw();
            //同步
            if(es!=EventSource.First_){
                UserMessage.TwoValueMessage<int, float> user_msg = new UserMessage.TwoValueMessage<int, float>(chan, val);
                UserMessage.P2P sender = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(sender, UserMessage.MSG_TYPE.PEQ_REST, user_msg, null, null);
            }
            // A reset sends SentWaveChan(0), whereas single-filter edits in GetCurve send 3.
            SentWaveChan(0);
        }
        protected override void SetPast(EventSource es, object val)
        {
            if (this.InvokeRequired)
            {
                CallBackArry callBack = new CallBackArry(SetPast);
                this.Invoke(callBack, es, val);
                return;
            }
            if (val == null)
                return;
            // The pasted value must have exactly chanPara's runtime type; anything else, including
            // null, is ignored silently.
            if (val.GetType() != chanPara.GetType())
                return;
            string br_rent;
            string br_err;
            chanPara.SetGainAndPEQ((ChanPara)val, out br_rent, out br_err);
            // Both text outputs of SetGainAndPEQ are joined, and a message box appears only if the
            // result is non-empty.
            br_err = br_rent + br_err;
            if (!string.IsNullOrEmpty(br_err))
            {
                MessageBoxEx.Show(br_err);
            }
            ParaUpdata();
            SentWaveChan(0);
            product.UpdataGain(dest, 0, chan, GainOp.OpAll__);
            TimeIndex = 0;
            // Walks every button index, so the FIR slot index CountFt is also passed to
            // UpdataFilter before the FIR itself goes through UpdataFir.
            while (TimeIndex < panelFilter.CountBt)
            {
                product.UpdataFilter(dest, 0, chan, TimeIndex);
                ++TimeIndex;
            }
            product.UpdataFir(dest, 0, chan, 1);
            // After a full paste, the pasted mute state is always posted, whatever es is.
            UserMessage.TwoValueMessage<int, float> user_msg = new UserMessage.TwoValueMessage<int, float>(chan, chanPara.gain.mute);
            UserMessage.P2P sender = new UserMessage.P2P(MsgSource);
            this.MessageEvent?.BeginInvoke(sender, UserMessage.MSG_TYPE.PEQ_MUTE, user_msg, null, null);
            TimeIndex = -1;
        }
        protected override void SetPastPEQ(EventSource es, object val)
        {
            if (this.InvokeRequired)
            {
                CallBackArry callBack = new CallBackArry(SetPastPEQ);
                this.Invoke(callBack, es, val);
                return;
            }
            if (val == null)
                return;
            if (val.GetType() != chanPara.GetType())
                return;
            string br_rent;
            string br_err;
            // Same flow as SetPast, but only the filters are copied. The gain is not pushed to
            // product, and no message is posted.
            chanPara.SetPEQ((ChanPara)val, out br_rent, out br_err);
            br_err = br_rent + br_err;
            if (!string.IsNullOrEmpty(br_err))
            {
                MessageBoxEx.Show(br_err);
            }
            ParaUpdata();
            SentWaveChan(0);
            TimeIndex = 0;
            while (TimeIndex < panelFilter.CountBt)
            {
                product.UpdataFilter(dest, 0, chan, TimeIndex);
                ++TimeIndex;
            }
            product.UpdataFir(dest, 0, chan, 1);
            TimeIndex = -1;
        }

        //当前通道、滤波器的bypass值发生改变
        protected override void SetEnab(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat callBack = new DelegateFloat(SetEnab);
                this.Invoke(callBack, es, val);
                return;
            }
            // Only the low bit of val is used; for example, 3.0 gives 1 (enabled) and 2.0 gives 0.
            byte v_b = (byte)((int)val & 1);
            int fir_index = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return;
            if (fir_index < 0)
            {
                chanPara.FtArry[TimeIndex].enable = v_b;
            }
            else if (fir_index == 0)
            {
                // Only the FIR enable is pushed straight to product here; an IIR change reaches
                // product through GetCurve.
                chanPara.fir.enable = v_b;
                product.UpdataFir(dest, 0, chan, 0);
            }
            btn_enable.Checked = v_b != 0;
            //界面的显示也需要
            GetCurve();
            //同步
            if(es!=EventSource.First_){
                //需要区分IIR和FIR滤波器,因为FIR虽然是顺位的,但是由于界面显示的是曲线的组合,而会依照FIR的显示方式对FIR滤波器进行位置的归拢,产生错位
                //由于IIR 和FIR实际位置不同,因此需要区分FIIR滤波器的真实位置
                int ft_index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex - 1) + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> user_msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, ft_index, val);
                UserMessage.P2P sender = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(sender, UserMessage.MSG_TYPE.PEQ_FTEN, user_msg, null, null);
            }
        }

        //fir窗口改变
        protected override void SetCode(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat callBack = new DelegateFloat(SetCode);
                this.Invoke(callBack, es, val);
                return;
            }
            int fir_index = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return;
            if (fir_index < 0)
            {//IIR滤波器没有窗口,有波形波动
                // code applies only to IIR filters; with the FIR selected the method returns
                // without redrawing or posting.
                chanPara.FtArry[TimeIndex].code = (ushort)val;
            }
            else
                return;

            // Limits are reloaded and the detail view is rebuilt before the curve, since the new
            // code can change the allowed ranges.
            GetLimit();
            ChangeDel();
            GetCurve();
            //同步
            if(es!=EventSource.First_){
                int ft_index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex - 1) + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> user_msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, ft_index, val);
                UserMessage.P2P sender = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(sender, UserMessage.MSG_TYPE.PEQ_FTCO, user_msg, null, null);
            }
        }

        //中心频率参数改变
        protected override void SetFreq(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat callBack = new DelegateFloat(SetFreq);
                this.Invoke(callBack, es, val);
                return;
            }
            int fir_index = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return;
            if (fir_index < 0)
            {
                Filter ft = chanPara.FtArry[TimeIndex];
                // An unchanged frequency returns early, so repeating the same value causes no
                // redraw, device update or message.
                if (ft.f0 != val)
                {
                    ft.f0 = val;
                }
                else
                    return;
            }
            else
                return;

            if (es != EventSource.First_)
                panelFreq.Value = val;
            GetCurve();
            //同步
            if(es!=EventSource.First_){
                int ft_index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex - 1) + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> user_msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, ft_index, val);
                UserMessage.P2P sender = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(sender, UserMessage.MSG_TYPE.PEQ_FTF0, user_msg, null, null);
            }
        }
        //滤波器Q值/Fir滤波器陡带宽度改变
        protected override void SetQSlp(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat callBack = new DelegateFloat(SetQSlp);
                this.Invoke(callBack, es, val);
                return;
            }
            int fir_index = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return;
            if (fir_index < 0)
            {
                Filter ft = chanPara.FtArry[TimeIndex];
                // Same flow as SetFreq for Q or slope. The FIR slot is ignored, and an unchanged
                // value stops early.
                if (ft.SlopeOrQ != val)
                {
                    ft.SlopeOrQ = val;
                }
                else
                    return;
            }
            else
                return;

            if (es != EventSource.First_)
                panelQSlp.Value = val;
            GetCurve();
            //同步
            if(es!=EventSource.First_){
                int ft_index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex - 1) + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> user_msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, ft_index, val);
                UserMessage.P2P sender = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(sender, UserMessage.MSG_TYPE.PEQ_FTQS, user_msg, null, null);
            }
        }
        //滤波器的增益改变
        protected override void SetGain(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat callBack = new DelegateFloat(SetGain);
                this.Invoke(callBack, es, val);
                return;
            }
            // Clamped before the comparison; for example, with a maximum of 12, a value of 15 is
            // stored and sent as 12.
            if (val > ftLimit.gain.max)
                val = ftLimit.gain.max;
            if (val < ftLimit.gain.min)
                val = ftLimit.gain.min;
            int fir_index = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return;
            if (fir_index < 0)
            {
                Filter ft = chanPara.FtArry[TimeIndex];
                if (ft.gain != val)
                {
                    ft.gain = val;
                }
                else
                    return;
            }
            else
                return;

            if (es != EventSource.First_)
                panelGain.Value = val;
            GetCurve();
            //同步
            if(es!=EventSource.First_){
                int ft_index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex - 1) + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> user_msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, ft_index, val);
                UserMessage.P2P sender = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(sender, UserMessage.MSG_TYPE.PEQ_FTGA, user_msg, null, null);
            }
        }

        //重采样Fir系数改变
        protected override void SetFirHn(EventSource es, double[] val)
        {
            if (this.InvokeRequired)
            {
                CallBackDoubleArry callBack = new CallBackDoubleArry(SetFirHn);
                this.Invoke(callBack, es, val);
                return;
            }
            Fir fir = chanPara.fir;
            // A coefficient array whose length differs from the current HnDsp is ignored;
            // otherwise the values are copied into the existing array.
            if (val.Length != fir.HnDsp.Length)
                return;
            Array.Copy(val, fir.HnDsp, val.Length);
            // The FIR curve is rebuilt in the curve slot at the current TimeIndex, and the sum is
            // recalculated before the device update and redraw.
            sumWave.WaveFt[TimeIndex].CalcGain(ref chanPara.fir, SampleRate, 1);
            sumWave.WaveFt[TimeIndex].CalcCurveMage();
            sumWave.CalcSum();
            product.UpdataFir(dest, 0, chan, 1);
            ReDraw();
            //同步
            if(es!=EventSource.First_){
                int ft_index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex - 1) + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, double[]> user_msg = new UserMessage.ThreeValueMessage<int, int, double[]>(chan, ft_index, val);
                // The source is given as OutPutPEQ directly, the same value the constructor
                // assigns to MsgSource.
                UserMessage.P2P sender = new UserMessage.P2P(UserMessage.MsgSource.OutPutPEQ);
                MessageEvent?.BeginInvoke(sender, UserMessage.MSG_TYPE.PEQ_FTRC, user_msg, null, null);
            }
        }

        protected override void ChangeDel()
        {
            int fir_index = TimeIndex - chanPara.CountFt;

            // Picks the detail view from the selection: none hides it all, an IIR index shows IIR
            // fields, the FIR slot shows FIR fields. The view is refreshed in every case.
            if (TimeIndex < 0)
            {
                ChangeDelAllHide();
            }
            else if (fir_index < 0)
            {
                ChangeDelIIR();
            }
            else if (fir_index == 0)
            {
                ChangeDelFir(chanPara.fir);
            }
            ChangeDelRefresh();
        }

        //获取滤波器的Name
        protected override string GetFilterName()
        {
            // Returns an empty name when nothing or the FIR slot is selected; only IIR filters
            // supply a name.
            string name = "";
            int fir_index = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return name;
            if (fir_index < 0)
            {
                name = chanPara.FtArry[TimeIndex].GetName();
            }
            return name;
        }

        protected override void GetLimit()
        {
            int fir_index = TimeIndex;
            int ft_num = chanPara.CountFt;
            bool en_fir = (chanPara.fir != null);

            if (TimeIndex < 0)
                return;
            // ftLimit is refilled only for an IIR selection. For the FIR slot, the panels get
            // whatever limits ftLimit already holds.
            if (TimeIndex < chanPara.CountFt)
            {
                chanPara.FtArry[TimeIndex].GetParaLimit(ftLimit);
            }
            panelFreq.SetMaxMin(ftLimit.fa.max, ftLimit.fa.min, 0F);
            panelQSlp.SetMaxMin(ftLimit.sa.max, ftLimit.sa.min, ftLimit.sa.step);
            panelGain.SetMaxMin(ftLimit.gain.max, ftLimit.gain.min, ftLimit.gain.step);
        }
        protected override void GetCurve()
        {
            // Recomputes only the selected filter's curve, then the sum, cursor and drawing.
            // UpdataFilter receives the current TimeIndex even when it is negative.
            ChangeBtnTextOrg(TimeIndex);
            int fir_index = TimeIndex - chanPara.CountFt;
            if (TimeIndex >= 0)
            {
                if (TimeIndex < chanPara.CountFt)
                {
                    Filter item = chanPara.FtArry[TimeIndex];
                    DspAlgorithm.CalcAB(item, SampleRate);
                    sumWave.WaveFt[TimeIndex].CalcGain(item);
                    sumWave.WaveFt[TimeIndex].CalcCurveMage();
                }
                else if (fir_index == 0)
                {
                    sumWave.WaveFt[TimeIndex].CalcGain(ref chanPara.fir, SampleRate, 1);
                    sumWave.WaveFt[TimeIndex].CalcCurveMage();
                }
            }
            sumWave.CalcSum();
            ChangeCur();
            ReDraw();
            //只发IIR/FIR的FCDX同步
            SentWaveChan(3);
            //刷新波形
            product?.UpdataFilter(dest, 0, chan, TimeIndex);
        }
        protected override void Contr_Move(object sender, MouseEventArgs e)
        {
            bool flag = false;
            int fir_index = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
                return;
            // Mouse dragging edits only IIR filters. The curve is rebuilt only when Contr_Move_IIR
            // reports a change.
            if (fir_index < 0)
            {
                flag = Contr_Move_IIR(e, ref chanPara.FtArry[TimeIndex]);
            }
            else
                return;

            if (flag)
            {
                GetCurve();
            }
        }
    }
}
