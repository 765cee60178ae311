/*
 * Base form for editing one channel's filter chain: it is hosted inside another control, draws the
 * summed response curve on `pw` and lists filters in `dgvFilter`. Parameters come from
 * `group.prePara`. Incoming commands reach `MessageProcess`, which routes them to `Set*` methods;
 * subclasses override most of these. Outgoing changes go out through `MessageEvent` and to the
 * device through `group.UpdataGain/UpdataFilter/UpdataFir`. `TimeIndex` is the shared selection:
 * -1 means none, indices below `CountFt` address `FtArry`, and the next `CountFD` indices address
 * `FdArry`. Call `_init` first, then set `group`, then call `ParaUpdata`, because the handlers
 * read `pw`, `chanPara` and `sumWave`.
 */
using SyveTro;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Management;
using UserMessage = WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
	/// <summary>
	/// Every handler that edits state first marshals itself to the UI thread, so messages may
	/// arrive from any thread.
	/// </summary>
	public class FormGroup_FilterBase : Form, UserMessage.IBaseMsg
	{
		/// <summary>
		/// Supplies `prePara` and receives the gain, filter and FIR updates for `dest` and `chan`.
		/// </summary>
		protected GroupPre_and_Out group;
		/// <summary>
		/// Written as the source into every P2P header this form sends.
		/// </summary>
		protected UserMessage.MsgSource MsgSource;
		protected DestGrop dest;
		/// <summary>
		/// Replaced from `group.prePara` on each `ParaUpdata`, so it must not be cached across that
		/// call.
		/// </summary>
		protected OutPrePara chanPara;
		/// <summary>
		/// Fixed to 96000 by `ParaUpdata` and used only to compute IIR coefficients in `GetCurve`.
		/// </summary>
		protected int SampleRate;
		public EQOPtionSum eo;
		public SumWave sumWave;
		/// <summary>
		/// Channel number sent as the first value of outgoing filter messages.
		/// </summary>
		protected int chan;
		protected float delay_max;
		/// <summary>
		/// Filled by `GetLimit` for the selected filter and passed to every `Cursor_Move` to bound
		/// mouse drags.
		/// </summary>
		protected FilterLimit ftLimit = new FilterLimit();
		/// <summary>
		/// Selection: -1 is none. With CountFt=10 and CountFD=2, index 4 is FtArry[4] and index 11
		/// is FdArry[1]. `SetPast` also uses it as a loop counter and resets it to -1.
		/// </summary>
		protected int TimeIndex = -1;
		/// <summary>
		/// Passed with `chan` to `eo.Set`.
		/// </summary>
		protected int chmax = 1;
		/// <summary>
		/// When false, `ReDraw` returns without drawing. A size change sets it back to true.
		/// </summary>
		protected bool enReDraw = true;
		/// <summary>
		/// Outgoing channel. `PEQ_PASS` and `PEQ_WAVE` go through `BeginInvoke`; everything else is
		/// invoked synchronously so listeners can fill in reply values.
		/// </summary>
		public UserMessage.UserBaseMsgEvent MessageEvent;

		/// <summary>
		/// Must run before any other member because it creates the controls. Setting TopLevel false
		/// lets the form be parented inside another control. The designer leaves both Y axes
		/// disabled, and this turns them on afterwards.
		/// </summary>
		public void _init()
		{
            this.Location = new Point(0, 0);
			this.TopLevel = false;
			InitializeComponent();
			pw.MouseDown += Contr_MouseDown;
			pw.MouseMove += Contr_MouseMove;
            pw.MouseUp += Contr_MouseUp;
            pw.YLEn = true;
            pw.YREn = true;
			TimeIndex = -1;
		}
		protected bool InitEnd = false;
		/// <summary>
		/// Empty hooks for subclasses. `ParaUpdata` calls `GetSame` before `eo` is set up and
		/// `InitSumWave` after the bypass button is refreshed; `CalcSumOther` runs after an axis
		/// change.
		/// </summary>
		protected virtual void GetSame()
		{
		}
		protected virtual void InitSumWave()
		{
		}
		protected virtual void CalcSumCurrent()
		{
		}
		protected virtual void CalcSumOther()
		{
		}
		/// <summary>
		/// 加载参数，并刷新UI
		/// </summary>
		public void ParaUpdata()
		{
            // `chanPara` is assigned first because `UpdataBtnBypass` and the grid and curve hooks
            // below all read it.
            chanPara = group.prePara;
            SampleRate = 96000;
            GetSame();
			// `eo` is created only once and then reused, so a `FormViewOption` already holding it
			// keeps working.
			eo = eo == null ? new EQOPtionSum() : eo;
			eo.Set(chmax,chan);
			UpdataBtnBypass();
			InitSumWave();
			DgvFilter_Init();
			ControlUpdata();
			ChangeLanguage();
		}
		protected virtual void ControlUpdata()
		{ }
        /// <summary>
        /// Asks listeners synchronously for the held copy through `PAST_REQUEST`; the result stays
        /// null if nobody fills `msg.value`.
        /// </summary>
        private object GetPast()
        {
            UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
            UserMessage.OneValueMessage<object> msg = new UserMessage.OneValueMessage<object>(null);
            MessageEvent?.Invoke(p2p, UserMessage.MSG_TYPE.PAST_REQUEST, msg);
            return msg.value;
        }
        /// <summary>
        /// Only windows that have been opened receive the language change; the null checks skip the
        /// others.
        /// </summary>
        private void ChangeLanguage()
        {
			formViewSet?.MessageProcess(null, UserMessage.MSG_TYPE.Language, null);
			formViewOption?.MessageProcess(null, UserMessage.MSG_TYPE.Language, null);
		}
		/// <summary>
		/// 消息处理
		/// </summary>
		/// <param name="p"></param>
		/// <param name="cmd"></param>
		/// <param name="msg"></param>
		/// <returns></returns>
		public int MessageProcess(UserMessage.P2P p, UserMessage.MSG_TYPE cmd, UserMessage.BaseMessage msg)
		{
			int index;
			switch (cmd)
			{
				case UserMessage.MSG_TYPE.Language: ChangeLanguage(); break;
				case UserMessage.MSG_TYPE.VIEW_SET_PARA:
					{
						UserMessage.OneValueMessage<ViewSetPara> temp = msg as
						UserMessage.OneValueMessage<ViewSetPara>;
						if (temp != null)
						{
							// `FormViewSet` is given this method as its `MessageEvent`, so its
							// settings pass through here before reaching the main form, and the
							// main form's reply comes back through the next branch.
							if (p.dest == UserMessage.MsgSource.Main)//转发给主窗体
							{
								MessageEvent.Invoke(p, cmd, msg);
							}
							else if (p.source == UserMessage.MsgSource.Main)//接收主窗体发送的消息，显示
							{
								ViewSetPara set = temp.value;
								// Left Y axis is gain, right Y axis is phase, and X is frequency.
								pw.YLMax = set.Gain_Max;
								pw.YLMin = set.Gain_Min;
								pw.YRMax = set.PhaseMax;
								pw.YRMin = set.PhaseMin;
								pw.AxisMax = set.FrequMax;
								pw.AxisMin = set.FrequMin;
								// Limits are fetched first, then every curve is recomputed for the
								// new axes, then the cursor is placed and the plot redrawn.
								GetLimit();
								sumWave.CalcAllCurveMage();
								CalcSumOther();
								ChangeCur();
								ReDraw();
							}
						}
					}break;
				case UserMessage.MSG_TYPE.COPY:
					{
						if (p.source == UserMessage.MsgSource.Main)//复制，粘贴
						{
							// Stays false if the message or its value is null, because the
							// exception is swallowed; paste is offered only for the identical
							// parameter type.
							bool same = false;
							try
							{
								same = ((UserMessage.OneValueMessage<object>)msg).value.GetType() == chanPara.GetType();
							}
							catch { }
							SetBtnPast(same);
						}
					}break;
				case UserMessage.MSG_TYPE.PAST:
					{//粘贴全部
                        try
						{
                            // A null or wrongly typed message throws inside the try and is
                            // silently ignored.
                            SetPast(EventSource.Msg, (msg as UserMessage.OneValueMessage<object>).value);
						}
                        catch { }
					}break;
                case UserMessage.MSG_TYPE.PAST_PEQ:
                    {//粘贴滤波器
                        try
                        {
                            SetPastPEQ(EventSource.Msg, (msg as UserMessage.OneValueMessage<object>).value);
                        }
                        catch { }
                    }
                    break;
                case UserMessage.MSG_TYPE.UPDATAUI: ParaUpdata(); break;
				case UserMessage.MSG_TYPE.PEQ_REST:
				case UserMessage.MSG_TYPE.PEQ_AV__:
				case UserMessage.MSG_TYPE.PEQ_MUTE:
				case UserMessage.MSG_TYPE.PEQ_POLA:
				case UserMessage.MSG_TYPE.PEQ_DELY:
				case UserMessage.MSG_TYPE.PEQ_PASS:
				case UserMessage.MSG_TYPE.PEQ_INDE:
					{
						// The `PEQ_AV__`, `PEQ_MUTE`, `PEQ_POLA` and `PEQ_DELY` commands are
						// accepted but trigger nothing in this class.
						if (msg is UserMessage.TwoValueMessage<int, float>)
						{
							UserMessage.TwoValueMessage<int, float> sMsg = msg as UserMessage.TwoValueMessage<int, float>;
							if (cmd == UserMessage.MSG_TYPE.PEQ_PASS)
							{
								SetPass(EventSource.Msg, sMsg.value2);
							}
							if (cmd == UserMessage.MSG_TYPE.PEQ_REST)
							{
								SetRest(EventSource.Msg, sMsg.value2);
							}
							if (cmd == UserMessage.MSG_TYPE.PEQ_INDE)
							{
								index = (int)sMsg.value2;
								// Negative indices address the FIR part: with CountFt=10, -1
								// becomes 10 and -3 becomes 12. This is the inverse of the
								// encoding in `Contr_Move_IIR`.
								index = index < 0 ? chanPara.CountFt + (-index - 1) : index;
								if (index != TimeIndex)
								{
									SetIndex(EventSource.Msg, index);
								}
							}
						}
					}
					break;
				case UserMessage.MSG_TYPE.PEQ_FTEN:
				case UserMessage.MSG_TYPE.PEQ_FTCO:
				case UserMessage.MSG_TYPE.PEQ_FTF0:
				case UserMessage.MSG_TYPE.PEQ_FTQS:
				case UserMessage.MSG_TYPE.PEQ_FTGA:
					{
						if (msg is UserMessage.ThreeValueMessage<int, int, float>)
						{
							UserMessage.ThreeValueMessage<int, int, float> sMsg = msg as UserMessage.ThreeValueMessage<int, int, float>;
							// Negative values pass this check and are decoded the same way as
							// above; positive values at or above `CountFt` are dropped.
							if (sMsg.value2 < chanPara.CountFt)
							{
								index = sMsg.value2 < 0 ? chanPara.CountFt + (-sMsg.value2 - 1) : sMsg.value2;
								if (index != TimeIndex)
								{
									SetIndex(EventSource.Msg, index);
								}
								if (cmd == UserMessage.MSG_TYPE.PEQ_FTEN)
								{
									// Enable changes coming from the FIR settings source are
									// tagged `Second` and all others `First_`, unlike the other
									// setters, which use `Msg`.
									SetEnab(p.source == UserMessage.MsgSource.FirSetting ? EventSource.Second : EventSource.First_, sMsg.value3);
								}
								if (cmd == UserMessage.MSG_TYPE.PEQ_FTCO)
								{
									SetCode(EventSource.Msg, sMsg.value3);
								}
								if (cmd == UserMessage.MSG_TYPE.PEQ_FTF0)
								{
									SetFreq(EventSource.Msg, sMsg.value3);
								}
								if (cmd == UserMessage.MSG_TYPE.PEQ_FTQS)
								{
									SetQSlp(EventSource.Msg, sMsg.value3);
								}
								if (cmd == UserMessage.MSG_TYPE.PEQ_FTGA)
								{
									SetGain(EventSource.Msg, sMsg.value3);
								}
							}
						}
					}
					break;
				case UserMessage.MSG_TYPE.PEQ_WAVE:
					{
						UserMessage.ThreeValueMessage<int, int, SumWave> sMsg = msg
						as UserMessage.ThreeValueMessage<int, int, SumWave>;
						if (sMsg != null)
						{
							// The first value selects which kind of form should take the wave
							// data: 0 for morphing forms, 1 for EQ forms. A negative second value,
							// as sent by `SentWaveChan(-1)`, also copies the bypass state.
							if (sMsg.value1 == 0 && this is FormGroup_Morphing)
							{
								// Messages can arrive through BeginInvoke on a pool thread, so
								// the update and drawing are marshalled to the UI thread.
								this.Invoke(new Action(() => {
								sumWave.SetArray(sMsg.value2, sMsg.value3);
								if (sMsg.value2 < 0)
								{
									btnBypass.Checked = sMsg.value3.Bypass;
								}
								ReDraw();
								}));
							}
							if (sMsg.value1 == 1 && this is FormGroup_EQ)
							{
								this.Invoke(new Action(() => {
								sumWave.SetFiltr(sMsg.value2, sMsg.value3);
								if (sMsg.value2 < 0)
								{
									btnBypass.Checked = sMsg.value3.Bypass;
								}
								ReDraw();
								}));
							}
						}

					}
					break;
				case UserMessage.MSG_TYPE.FIND: break;
				case UserMessage.MSG_TYPE.MCUEN: break;
				case UserMessage.MSG_TYPE.PEQ_GAIN: break;
				case UserMessage.MSG_TYPE.PEQ_FTRC: break;
			}
			return 0;
		}
		protected delegate void CallBackPara();
		/// <summary>
		/// 重绘曲线
		/// </summary>
		protected void ReDraw()
		{
			// Re-enters itself on the UI thread when it is called from another thread.
			if (this.InvokeRequired)
			{
				CallBackPara pares = new CallBackPara(ReDraw);
				Invoke(pares);
				return;
			}
			if (!enReDraw) return;
			// The bitmap is one pixel larger than `pw.Curve` in each direction. It is disposed
			// right after `pw.ReDraw`, so `pw.ReDraw` must be done with it before returning.
			Bitmap bm = new Bitmap(pw.Curve.Width + 1, pw.Curve.Height + 1);
			Graphics g = Graphics.FromImage(bm);
			sumWave.DrawMage(g, TimeIndex, chan);
			pw.ReDraw(bm);
			g.Dispose();
			bm.Dispose();
		}
		protected delegate void CallBackParaInt(int ch);
		/// <summary>
		/// 绘制某通道的曲线
		/// </summary>
		/// <param name="ch">通道</param>
		protected void Draw(int ch)
		{
			if (this.InvokeRequired)
			{
				CallBackParaInt pares = new CallBackParaInt(Draw);
				Invoke(pares, ch);
				return;
			}
			sumWave.WaveCh[ch].CalcSumChan();
			ReDraw();
		}
		/// <summary>
		/// 被动界面消息处理
		/// </summary>
		/// <param name="code"></param>
		/// <param name="value"></param>
		protected void ChangeObj(int code, float value)
		{
			switch (code)
			{
				case 200: SetFreq(EventSource.First_, value); break;
				case 202: SetGain(EventSource.First_, value); break;
				case 201: SetQSlp(EventSource.First_, value); break;
			}
		}
		protected virtual void SetRest(EventSource es, float val) { }
		/// <summary>
		/// A nonzero `val` means bypassed: the value is stored as a byte, so 1f is stored as 1,
		/// which `UpdataBtnBypass` reads back as checked.
		/// </summary>
		protected void SetPass(EventSource es, float val)//滤波器的开关
		{
			if (this.InvokeRequired)
			{
				DelegateFloat pares = new DelegateFloat(SetPass);
				Invoke(pares, es, val);
				return;
			}
			((GainBypass)chanPara.gain).bypass = (byte)val;
			sumWave.Bypass = !(val == 0f);
			// Only the bypass part of the gain block is sent to the device.
			group.UpdataGain(dest, 0, chan, GainOp.OpBypass);
			ReDraw();
			// Only calls that did not come as a message raise PEQ_PASS to other listeners.
			// SentWaveChan below runs either way.
			if (es != EventSource.Msg)
			{
				UserMessage.TwoValueMessage<int, float> msg = new UserMessage.TwoValueMessage<int, float>(chan, val);
                UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_PASS, msg,null,null);
			}
			SentWaveChan(-1);
		}
		/// <summary>
		/// 按钮控制的滤波器
		/// </summary>
		protected void SetIndex(EventSource es, float val)  //滤波器选择改变时的刷新
		{
			if (this.InvokeRequired)
			{
				DelegateFloat pares = new DelegateFloat(SetIndex);
				Invoke(pares, es, val);
				return;
			}
			if (TimeIndex == (int)val) return;
			TimeIndex = (int)val;
			GetLimit();
			ChangeCur();
			ReDraw();
		}
		protected virtual void SetEnab(EventSource es, float val) { }
		protected virtual void SetCode(EventSource es, float val) { }
		protected virtual void SetFreq(EventSource es, float val) { }
		protected virtual void SetQSlp(EventSource es, float val) { }
		protected virtual void SetGain(EventSource es, float val) { }
		protected virtual void SetFirHn(EventSource es, double[] val) { }
		protected void SetBtnPast(bool en)
		{
		}
		/// <summary>
		/// 参数强制赋值
		/// </summary>
		/// <param name="es"></param>
		/// <param name="val"></param>
		protected virtual void SetPast(EventSource es, object val)
		{
			if (this.InvokeRequired)
			{
				CallBackArry pares = new CallBackArry(SetPast);
				Invoke(pares, es, val);
				return;
			}
			if (val == null)
			{
				return;
			}
			Type cc = chanPara.GetType();
			Type vv = val.GetType();
			if (vv != cc) return;
            chanPara.SetGainAndPEQ(val as ChanPara, out string info1, out string info2);
            string info = info1 + info2;
            if (!string.IsNullOrEmpty(info)) MessageBoxEx.Show(info);
            ParaUpdata();
			SentWaveChan(-1);
			// After the reload, the whole gain block, every IIR and FIR filter index in order, and
			// then the FIR data are pushed to the device. `TimeIndex` ends at -1, so nothing is
			// selected afterwards.
			group.UpdataGain(dest, 0, chan, GainOp.OpAll__);
			TimeIndex = 0;
			while (TimeIndex < chanPara.CountFt + chanPara.CountFD)
			{
				group.UpdataFilter(dest,0, chan, TimeIndex);
				TimeIndex++;
			}
			group.UpdataFir(dest, 0, chan, 1);			
			TimeIndex = -1;
		}
        /// <summary>
        /// 参数强制赋值Pri_Peq
        /// </summary>
        /// <param name="es"></param>
        /// <param name="val"></param>
        protected virtual void SetPastPEQ(EventSource es, object val)
        {
            if (this.InvokeRequired)
            {
                CallBackArry pares = new CallBackArry(SetPastPEQ);
                Invoke(pares, es, val);
                return;
            }
            if (val == null)
            {
                return;
            }
            Type cc = chanPara.GetType();
            Type vv = val.GetType();
            if (vv != cc) return;
            // Unlike SetPast, only the PEQ part is copied, so no gain update is sent.
            chanPara.SetPEQ(val as ChanPara, out string info1, out string info2);
            string info = info1 + info2;
            if (!string.IsNullOrEmpty(info)) MessageBoxEx.Show(info);
            ParaUpdata();
            SentWaveChan(-1);
            // Same device push as in `SetPast`, minus the gain block.
            TimeIndex = 0;
            while (TimeIndex < chanPara.CountFt + chanPara.CountFD)
            {
                group.UpdataFilter(dest, 0, chan, TimeIndex);
                TimeIndex++;
            }
            group.UpdataFir(dest, 0, chan, 1);
            TimeIndex = -1;
        }

        /// <summary>
        /// F, G and Q act as a radio group: checking one unchecks the other two, while unchecking
        /// one leaves the others alone.
        /// </summary>
        protected void BtnFreq_Click(Object sender, EventArgs e)
		{
			if (((PanelBtn)sender).Checked)
			{
				btnG.Checked = false;
				btnQ.Checked = false;
			}
		}
		protected void BtnGain_Click(Object sender, EventArgs e)
		{
			if (((PanelBtn)sender).Checked)
			{
				btnF.Checked = false;
				btnQ.Checked = false;
			}
		}
		protected void BtnQVal_Click(Object sender, EventArgs e)
		{
			if (((PanelBtn)sender).Checked)
			{
				btnF.Checked = false;
				btnG.Checked = false;
			}
		}
		protected void BtnPass_Click(Object sender, EventArgs e)
		{
			// Uses `First_` so that `SetPass` also broadcasts `PEQ_PASS`.
			SetPass(EventSource.First_, ((PanelBtn)sender).Checked ? 1 : 0);
		}
		protected void UpdataBtnBypass()
		{
			btnBypass.Checked = ((GainBypass)chanPara.gain).bypass == 1;
		}
		protected void BtnReset_Click(Object sender, EventArgs e)
		{
			SetRest(EventSource.First_, 1f);
		}

		protected virtual void DgvFilter_Init() { }
		/// <summary>
		/// Return is marked handled so the grid does not act on it, and every key is logged to the
		/// console.
		/// </summary>
		protected virtual void DgvFilter_KeyDown(Object sender, KeyEventArgs e)
		{
			Console.WriteLine(string.Format("DgvFilter_KeyDown({0} {1})", sender, e.KeyData));
			if (e.KeyData == Keys.Return)
			{
				e.Handled = true;
				return;
			}
		}
		protected void DgvFilter_EditingControlShowing(Object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			ComboBox cb = e.Control as ComboBox;
			if (cb != null)
			{
				// The grid can reuse the same editing combo box, so the handler is removed before
				// it is added to keep it attached only once.
				cb.SelectedIndexChanged -= new EventHandler(ComboBox_SelectedIndexChanged);
				cb.SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
			}
			TextBox txt = e.Control as TextBox;
			if (txt != null)
			{
				txt.AcceptsReturn = false;
			}
		}
		protected void ComboBox_SelectedIndexChanged(Object sender, EventArgs e)
		{
			ComboBox cb = sender as ComboBox;
			if (cb != null)
			{
				// Writes the choice into the cell as soon as the selection changes, without
				// waiting for the edit to end.
				dgvFilter.CurrentCell.Value = cb.Items[cb.SelectedIndex];
			}
		}
		protected virtual void ChangeDelIIR() { }
		protected virtual void ChangeDelFirDescribe() { }
		protected virtual void ChangeDelContour() { }
		protected virtual void ChangeDelFactor() { }
		/// <summary>
		/// An index outside both arrays, or -1, sets the cursor count to 0 so no cursor is drawn.
		/// Otherwise the cursor is taken from the selected IIR or FIR descriptor.
		/// </summary>
		protected virtual void ChangeCur()
		{
			int index = TimeIndex - chanPara.CountFt;
			if (TimeIndex < 0) sumWave.cursor.Count = 0;
			else if (index < 0)
			{
				Filter filter = chanPara.FtArry[TimeIndex];
				sumWave.GetOrg(ref filter);
			}
			else if (index < chanPara.CountFD)
			{
				FirDescribe filter = chanPara.FdArry[index];
				sumWave.GetOrg(ref filter);
			}
			else sumWave.cursor.Count = 0;
		}
		/// <summary>
		/// With no valid selection, `ftLimit` keeps whatever limits it held before.
		/// </summary>
		protected virtual void GetLimit()
		{
			int index = TimeIndex - chanPara.CountFt;
			if (TimeIndex < 0) return;
			else if (index < 0) chanPara.FtArry[TimeIndex].GetParaLimit(ftLimit);
			else if (index < chanPara.CountFD) chanPara.FdArry[index].GetParaLimit(ftLimit);
			else return;
		}
		/// <summary>
		/// `WaveFt` is indexed by the full `TimeIndex` for both kinds, so it needs an entry for
		/// each of the `CountFt + CountFD` indices. Only IIR filters get coefficients from `CalcAB`
		/// before their gain curve is computed.
		/// </summary>
		protected virtual void GetCurve()
		{
			int index = TimeIndex - chanPara.CountFt;
			if (TimeIndex < 0) return;
			else if (index < 0)
			{
				Filter filter = chanPara.FtArry[TimeIndex];
				DspAlgorithm.CalcAB(filter, (int)SampleRate);
				sumWave.WaveFt[TimeIndex].CalcGain(filter);
				sumWave.WaveFt[TimeIndex].CalcCurveMage();
			}
			else if (index < chanPara.CountFD)
			{
				sumWave.WaveFt[TimeIndex].CalcGain(chanPara.FdArry[index]);
				sumWave.WaveFt[TimeIndex].CalcCurveMage();
			}
			else return;
			// Local changes flow from the summed curve to the cursor, then the plot, and finally
			// the device.
			sumWave.CalcSum();
			ChangeCur();
			ReDraw();
			group.UpdataFilter(dest,0, chan, TimeIndex);
		}

		public void SentWaveChan(int index = -1)
		{
			// The first value tells receivers which form kind sent the data (0 morphing, 1
			// otherwise). `BeginInvoke` runs listeners asynchronously, which is why the `PEQ_WAVE`
			// handler marshals back to the UI thread.
			UserMessage.ThreeValueMessage<int, int, SumWave> msg = new UserMessage.ThreeValueMessage<int, int, SumWave>(this is FormGroup_Morphing ? 0 : 1, index, sumWave);
			UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
			MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_WAVE, msg, null, null);
		}

		protected void ButtonFilter_Click(Int32 index)
		{
			//滤波器选择
			SetIndex(EventSource.First_, index);
		}
		/// <summary>
		/// `index` is not used; the currently selected filter is enabled or disabled.
		/// </summary>
		protected void ButtonFirlter_MouseMove(Int32 index, Boolean en)
		{
			SetEnab(EventSource.Second, en ? 1 : 0);
		}

		protected void Btn_enable_Click(object sender, EventArgs e)
		{

		}

		protected virtual void Contor_LeftMouseDown(Object sender, MouseEventArgs e) { }

		/// <summary>
		/// A right click opens a copy/paste menu. Paste is enabled only when the synchronous
		/// `PAST_REQUEST` returns a value of the same type as `chanPara`.
		/// </summary>
		protected void Contr_MouseDown(Object sender, MouseEventArgs e)
		{
			DataGridViewCell cell = dgvFilter.CurrentCell;
			switch (e.Button)
			{
				case MouseButtons.Left: Contor_LeftMouseDown(sender, e); break;
				case MouseButtons.Right:
					{
						Point cpoint = new Point(0, 0);
						// Adds the plot's offset to the mouse point so the menu appears at the
						// click in form coordinates.
						cpoint.Offset(e.Location);
						cpoint.Offset(pw.Location);
						RightMenu menu = new RightMenu();
						menu.Add(Resource.OpCopy, Menu_Click);
						menu.Add(Resource.OpPaste, Menu_Click);
                        UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
                        UserMessage.OneValueMessage<object> msg = new UserMessage.OneValueMessage<object>(null);
                        MessageEvent?.Invoke(p2p, UserMessage.MSG_TYPE.PAST_REQUEST, msg);
                        menu.Items[1].Enabled = msg.value != null && chanPara.GetType() == msg.value.GetType();
                        menu.Show(this, cpoint);
					}
					break;
			}
		}
		protected void Contr_MouseUp(Object sender, MouseEventArgs e)
		{
			// The final mouse position is applied as a move before the cursor is released and the
			// plot is redrawn.
			Contr_Move(sender, e);
			sumWave.Cursor_MouseUp();
			ReDraw();
		}
		protected void Contr_MouseMove(Object sender, MouseEventArgs e)
		{
			Contr_Move(sender, e);
		}
		protected virtual void Contr_Move(Object sender, MouseEventArgs e) { }
		/// <summary>
		/// After an accepted drag, sends frequency, gain and Q/slope as three separate messages.
		/// The FIR part is encoded as a negative index: with CountFt=10, TimeIndex 12 is sent as
		/// -3.
		/// </summary>
		protected Boolean Contr_Move_IIR(MouseEventArgs e, ref Filter filter)
		{
			bool en = sumWave.Cursor_Move(ref filter, ftLimit, e);
			if (en)
			{
				ChangeDelIIR();
				int ftype = TimeIndex < chanPara.CountFt ? TimeIndex : -TimeIndex - 1 + chanPara.CountFt;
				UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
				UserMessage.ThreeValueMessage<int, int, float> msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, ftype, filter.f0);
				MessageEvent?.Invoke(p2p, UserMessage.MSG_TYPE.PEQ_FTF0, msg);
				msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, ftype, filter.gain);
				MessageEvent?.Invoke(p2p, UserMessage.MSG_TYPE.PEQ_FTGA, msg);
				msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, ftype, filter.SlopeOrQ);
				MessageEvent?.Invoke(p2p, UserMessage.MSG_TYPE.PEQ_FTQS, msg);
			}
			return en;
		}
		protected Boolean Contr_Move_FirDescribe(MouseEventArgs e, ref FirDescribe filter)
		{
			bool en = sumWave.Cursor_Move(ref filter, ftLimit, e);
			if (en)
			{
				ChangeDelFirDescribe();
				int ftype = TimeIndex < chanPara.CountFt ? TimeIndex : -TimeIndex - 1 + chanPara.CountFt;
				UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
				UserMessage.ThreeValueMessage<int, int, float> msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, ftype, filter.gain);
				MessageEvent?.Invoke(p2p, UserMessage.MSG_TYPE.PEQ_FTGA, msg);
			}
			return en;
		}
		protected Boolean Contr_Move_Contour(MouseEventArgs e, ref FilterLFContour filter)
		{
			// The cursor's gain is read from the curve of `WaveFt[0]`. The raw `TimeIndex` is
			// sent, with no negative encoding.
			bool en = sumWave.Cursor_Move(ref filter, ftLimit, e,
				new SumWave.GetGainAtF(sumWave.WaveFt[0].GetGainAtLnF));
			if (en)
			{
				ChangeDelContour();
				int ftype = TimeIndex;
				UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
				var msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, ftype, filter.gain);
				MessageEvent?.Invoke(p2p, UserMessage.MSG_TYPE.PEQ_FTGA, msg);
			}
			return en;
		}

		protected Boolean Contr_Move_Factor(MouseEventArgs e, ref FilterZoomFactor filter)
		{
			bool en = sumWave.Cursor_Move(ref filter, ftLimit, e,
				new SumWave.GetGainAtF(sumWave.WaveFt[0].GetGainAtLnF));
			if (en)
			{
				ChangeDelFactor();
				int ftype = TimeIndex;
				UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
				var msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, ftype, filter.gain);
				MessageEvent?.Invoke(p2p, UserMessage.MSG_TYPE.PEQ_FTGA, msg);
			}
			return en;
		}

		protected void Menu_Click(Object sender, EventArgs e)
		{
			ToolStripMenuItem tsmi = ((ToolStripMenuItem)sender);
			UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
			// Items are told apart by their display text. Paste sends only the channel number as
			// `PAST_PEQ`; the matching incoming case applies just the PEQ part.
			if (tsmi.Text == Resource.OpCopy)
			{
				ChanPara qp = chanPara.Clone() as ChanPara;
				UserMessage.OneValueMessage<object> msg = new UserMessage.OneValueMessage<object>(qp);
				MessageEvent?.Invoke(p2p, UserMessage.MSG_TYPE.COPY, msg);
			}
			else if (tsmi.Text == Resource.OpPaste)
			{
                UserMessage.OneValueMessage<int> msg = new UserMessage.OneValueMessage<int>(chan);
                MessageEvent?.Invoke(p2p, UserMessage.MSG_TYPE.PAST_PEQ, msg);
            }

        }

		protected void Form1_SizeChanged(Object sender, EventArgs e)
		{
            // Re-enables drawing and lets subclasses lay out again for the new size.
            enReDraw = true;
            ControlUpdata();
        }
        private void BtnExpt_Click(Object sender, EventArgs e)
        {
            string type = null;
            byte[] tag = null;
            // `ExportBlock` builds the type tag and payload bytes for this channel, which
            // `ImExportBinary` then writes out.
            ExportBlock.GetBytes(chanPara as ChanPara, chan, false, ref tag, ref type);
            ImExportBinary imEx = new ImExportBinary();
            imEx.type = type;
            imEx.tag = tag;
            imEx.Export();
        }
        /// <summary>
        /// Virtual so subclasses can apply the imported bytes. Only a file whose type tag matches
        /// this channel's parameter type is requested.
        /// </summary>
        protected virtual void BtnImpt_Click(Object sender, EventArgs e)
        {
            string type = null;
            ExportBlock.GetType(chanPara, false, ref type);
            ImExportBinary imEx = new ImExportBinary();
            imEx.type = type;
            if (imEx.Import())
            {
                byte[] tag = imEx.tag as byte[];

            }
        }

        private void BtnCopy_Click(object sender, EventArgs e)
		{
            UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
            // Sends a clone rather than `chanPara` itself as the `COPY` payload.
            UserMessage.OneValueMessage<object> msg = new UserMessage.OneValueMessage<object>(chanPara.Clone());
            MessageEvent?.Invoke(p2p, UserMessage.MSG_TYPE.COPY, msg);
        }

		private void BtnPast_Click(object sender, EventArgs e)
		{
            UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
            UserMessage.OneValueMessage<int> msg = new UserMessage.OneValueMessage<int>(chan);
            // Unlike the context-menu paste, this requests a full `PAST` that includes the gain
            // block.
            MessageEvent?.Invoke(p2p, UserMessage.MSG_TYPE.PAST, msg);
        }

		FormViewSet formViewSet;
		FormViewOption formViewOption;
		private void BtnViewSet_Click(object sender, EventArgs e)
		{
			// Recreated only when it was never opened or has been closed and disposed.
			if (formViewSet == null || formViewSet.IsDisposed) formViewSet = new FormViewSet();
			int x;
			int y;
			// Centres the dialog over the top-level window: with left 100, width 1000 and a dialog
			// 400 wide, x = 100 + (600 >> 1) = 400.
			x = TopLevelControl.Location.X + ((TopLevelControl.Width - formViewSet.Width) >> 1);
			y = TopLevelControl.Location.Y + ((TopLevelControl.Height - formViewSet.Height) >> 1);
			formViewSet.Location = new Point(x, y);
			formViewSet.TopMost = true;
			UserMessage.OneValueMessage<ViewSetPara> msg = new UserMessage.OneValueMessage<ViewSetPara>(new ViewSetPara
			{
				Gain_Max = (int)pw.YLMax,
				Gain_Min = (int)pw.YLMin,
				PhaseMax = (int)pw.YRMax,
				PhaseMin = (int)pw.YRMin,
				FrequMax = (int)pw.AxisMax,
				FrequMin = (int)pw.AxisMin,
			});
			formViewSet.MessageProcess(null, UserMessage.MSG_TYPE.VIEW_SET_PARA, msg);
			// Wiring its replies to `MessageProcess` sends its changes through the `VIEW_SET_PARA`
			// forwarding branch.
			formViewSet.MessageEvent = MessageProcess;
			formViewSet.Show();
		}
		private void BtnViewOption_Click(object sender, EventArgs e)
		{
			// Shares `eo` and the `Draw` callback, so option changes act directly on this form's
			// curves.
			if (formViewOption == null || formViewOption.IsDisposed) formViewOption = new FormViewOption(eo, Draw);
			// Embedded as a child with its bottom edge placed at y = 591.
			Point dpif = new Point(8, 591-formViewOption.Size.Height);
			formViewOption.Location = dpif;
			formViewOption.TopLevel = false;
			formViewOption.Parent = this;
			formViewOption.BringToFront();
			formViewOption.Show();
		}
		private void FormViewOptionLeave(object sender, EventArgs e)
		{
			// Disposing and clearing the field makes the next click build a new panel.
			formViewOption.Dispose();          
			formViewOption = null;
		}

		private void FormPEQ_Click(object sender, EventArgs e)
		{

		}
		#region Windows Form 设计器生成的代码

		/// <summary>
		/// Required designer variable.
		/// </summary>
		protected System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		protected void InitializeComponent()
		{
			DataGridViewCellStyle cs1 = new DataGridViewCellStyle();
			DataGridViewCellStyle cs3 = new DataGridViewCellStyle();
			DataGridViewCellStyle cs4 = new DataGridViewCellStyle();
			this.btnExpt = new System.Windows.Forms.Button();
			this.btnF = SyveTro.PanelBtn.Square(24, 26, BtnFreq_Click);
			this.btnG = SyveTro.PanelBtn.Square(24, 26, BtnGain_Click);
			this.btnQ = SyveTro.PanelBtn.Square(24, 26, BtnQVal_Click);
			this.btnBypass =SyveTro.PanelBtn.Square(24, 26, BtnPass_Click);
			this.btnReset =SyveTro.PanelBtn.Square(24, 26, BtnReset_Click);
			this.btnViewOption = new System.Windows.Forms.Button();
			this.btnViewSet = new System.Windows.Forms.Button();
			this.pw = new SyveTro.PictureBoxFilter();
			this.dgvFilter = new SyveTro.DataGridViewCustom();
			this.No = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.labelDelay = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(pw)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(dgvFilter)).BeginInit();
			SuspendLayout();
			// 
			// btnExpt
			// 
			this.btnExpt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
			this.btnExpt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
			this.btnExpt.FlatAppearance.BorderSize = 0;
			this.btnExpt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
			this.btnExpt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
			this.btnExpt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnExpt.Font = new System.Drawing.Font("微软雅黑", 11.25F);
			this.btnExpt.ForeColor = System.Drawing.Color.LightGray;
			this.btnExpt.Location = new System.Drawing.Point(22, 235);
			this.btnExpt.Margin = new System.Windows.Forms.Padding(0);
			this.btnExpt.Name = "btnExpt";
			this.btnExpt.Size = new System.Drawing.Size(23, 23);
			this.btnExpt.TabIndex = 113;
			this.btnExpt.Text = "导出";
			this.btnExpt.UseVisualStyleBackColor = false;
			this.btnExpt.Click += new System.EventHandler(this.BtnExpt_Click);
			// 
			// btnF
			// 
			this.btnF.Location = new System.Drawing.Point(22, 101);
			this.btnF.TabIndex = 110;
			this.btnF.Text = "F";
			// 
			// btnG
			// 
			this.btnG.Location = new System.Drawing.Point(22, 133);
			this.btnG.TabIndex = 112;
			this.btnG.Text = "G";
			// 
			// btnQ
			// 
			this.btnQ.Location = new System.Drawing.Point(22, 162);
			this.btnQ.Name = "btnQ";
			this.btnQ.TabIndex = 111;
			this.btnQ.Text = "Q";
			// 
			// btnBypass
			// 
			this.btnBypass.Location = new System.Drawing.Point(22, 197);
			this.btnBypass.Name = "btnBypass";
			this.btnBypass.TabIndex = 106;
			this.btnBypass.Text = "B";
			// 
			// btnReset
			// 
			this.btnReset.CheckedEnable = false;
			this.btnReset.Location = new System.Drawing.Point(22, 454);
			this.btnReset.Name = "btnReset";
			this.btnReset.TabIndex = 105;
			this.btnReset.Text = "R";
			// 
			// btnViewOption
			// 
			this.btnViewOption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
			this.btnViewOption.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
			this.btnViewOption.FlatAppearance.BorderSize = 0;
			this.btnViewOption.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
			this.btnViewOption.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
			this.btnViewOption.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnViewOption.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.btnViewOption.ForeColor = System.Drawing.Color.LightGray;
			this.btnViewOption.Location = new System.Drawing.Point(22, 281);
			this.btnViewOption.Margin = new System.Windows.Forms.Padding(0);
			this.btnViewOption.Name = "btnViewOption";
			this.btnViewOption.Size = new System.Drawing.Size(23, 23);
			this.btnViewOption.TabIndex = 115;
			this.btnViewOption.Text = "视图选项";
			this.btnViewOption.UseVisualStyleBackColor = false;
			this.btnViewOption.Click += new System.EventHandler(this.BtnViewOption_Click);
			// 
			// btnViewSet
			// 
			this.btnViewSet.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
			this.btnViewSet.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
			this.btnViewSet.FlatAppearance.BorderSize = 0;
			this.btnViewSet.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
			this.btnViewSet.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
			this.btnViewSet.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnViewSet.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.btnViewSet.ForeColor = System.Drawing.Color.LightGray;
			this.btnViewSet.Location = new System.Drawing.Point(22, 258);
			this.btnViewSet.Margin = new System.Windows.Forms.Padding(0);
			this.btnViewSet.Name = "btnViewSet";
			this.btnViewSet.Size = new System.Drawing.Size(23, 23);
			this.btnViewSet.TabIndex = 114;
			this.btnViewSet.Text = "视图设置";
			this.btnViewSet.UseVisualStyleBackColor = false;
			this.btnViewSet.Click += new System.EventHandler(this.BtnViewSet_Click);
			// 
			// pw
			// 
            pw.AxisAv = 0F;
            pw.AxisMax = 20000F;
            pw.AxisMin = 20F;
            pw.AxisUnit = null;
			pw.BackColor = System.Drawing.Color.FromArgb(26, 26, 26);
			pw.Location = new System.Drawing.Point(12, 91);
			pw.Name = "pw";
			pw.Size = new System.Drawing.Size(748, 400);
			pw.TabIndex = 60;
			pw.TabStop = false;
			pw.XEn = true;
			pw.YLEn = false;
			pw.YLMax = 15F;
            pw.YLMin = -15F;
            pw.YLUnit=null;
			pw.YREn = false;
			pw.YRMax = 180F;
			pw.YRMin = -180F;
            pw.YRUnit = null;
			pw.YStep = 3F;
			// 
			// dgvFilter
			// 
			this.dgvFilter.AllowUserToAddRows = false;
			this.dgvFilter.AllowUserToDeleteRows = false;
			this.dgvFilter.AllowUserToResizeColumns = false;
			this.dgvFilter.AllowUserToResizeRows = false;
			this.dgvFilter.BackgroundColor = System.Drawing.Color.FromArgb(230, 230, 230);
			this.dgvFilter.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgvFilter.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			cs1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			cs1.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
			cs1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			cs1.ForeColor = System.Drawing.Color.LightGray;
			cs1.SelectionBackColor = System.Drawing.Color.FromArgb(28, 27, 23);
			cs1.SelectionForeColor = System.Drawing.Color.LightGray;
			cs1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvFilter.ColumnHeadersDefaultCellStyle = cs1;
			this.dgvFilter.ColumnHeadersHeight = 30;
			this.dgvFilter.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgvFilter.ColumnHeadersVisible = false;
			this.dgvFilter.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.No});
			this.dgvFilter.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
			this.dgvFilter.EnableHeadersVisualStyles = false;
			this.dgvFilter.Location = new System.Drawing.Point(255, 7);
			this.dgvFilter.MultiSelect = false;
			this.dgvFilter.Name = "dgvFilter";
			this.dgvFilter.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
			cs3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			cs3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			cs3.NullValue = null;
			cs3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvFilter.RowHeadersDefaultCellStyle = cs3;
			this.dgvFilter.RowHeadersVisible = false;
			this.dgvFilter.RowHeadersWidth = 100;
			this.dgvFilter.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dgvFilter.RowTemplate.Height = 23;
			this.dgvFilter.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvFilter.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dgvFilter.ShowCellToolTips = false;
			this.dgvFilter.ShowEditingIcon = false;
			this.dgvFilter.Size = new System.Drawing.Size(362, 90);
			this.dgvFilter.TabIndex = 302;
			// 
			// No
			// 
			cs4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			cs4.BackColor = System.Drawing.Color.Black;
			cs4.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			cs4.ForeColor = System.Drawing.Color.White;
			cs4.SelectionBackColor = System.Drawing.Color.Black;
			cs4.SelectionForeColor = System.Drawing.Color.White;
			this.No.DefaultCellStyle = cs4;
			this.No.HeaderText = Resource.Num;
			this.No.MaxInputLength = 20;
			this.No.Name = "No";
			this.No.ReadOnly = true;
			this.No.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.No.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.No.Width = 46;
			// 
			// labelDelay
			// 
			this.labelDelay.AutoSize = true;
			this.labelDelay.Font = new System.Drawing.Font("微软雅黑", 11.25F);
			this.labelDelay.ForeColor = System.Drawing.Color.LightGray;
			this.labelDelay.Location = new System.Drawing.Point(6, 7);
			this.labelDelay.Name = "labelDelay";
			this.labelDelay.Size = new System.Drawing.Size(39, 20);
			this.labelDelay.TabIndex = 303;
			this.labelDelay.Text = "延迟";
			// 
			// FormGroup_FilterBase
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.ClientSize = new System.Drawing.Size(1010, 590);
			this.ControlBox = false;
			this.Controls.Add(this.labelDelay);
			this.Controls.Add(this.btnViewOption);
			this.Controls.Add(this.btnViewSet);
			this.Controls.Add(this.btnReset);
			this.Controls.Add(this.btnBypass);
			this.Controls.Add(this.btnExpt);
			this.Controls.Add(this.btnG);
			this.Controls.Add(this.dgvFilter);
			this.Controls.Add(this.btnF);
			this.Controls.Add(this.btnQ);
			this.Controls.Add(this.pw);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(914, 512);
			this.Name = "FormFilterXBase";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Tag = "";
			this.Text = "s";
			this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
			this.Click += new System.EventHandler(this.FormPEQ_Click);
			((System.ComponentModel.ISupportInitialize)(pw)).EndInit();
			((System.ComponentModel.ISupportInitialize)(dgvFilter)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion

		protected PanelBtn btnF;
		protected PanelBtn btnG;
		protected PanelBtn btnQ;
		protected PanelBtn btnBypass;
		protected PanelBtn btnReset;
		/// <summary>
		/// Plot control. Its left and right Y axes are switched on later by `_init`, overriding the
		/// designer values.
		/// </summary>
		protected PictureBoxFilter pw;
		protected Button btnExpt;
		protected Button btnViewOption;
		protected Button btnViewSet;
		protected DataGridViewCustom dgvFilter;
		protected Label labelDelay;
		protected DataGridViewTextBoxColumn No;
		protected delegate void CallBackDoubleArry(EventSource es, double[] val);
		protected delegate void CallBackFloatArry(EventSource es, float[] val);
	}
}
