/*
 * Builds the editing panel for one DSP channel group, with a gain fader, delay panels, mute, phase
 * and bypass buttons, a response graph and an editor for the selected filter slot. Creat picks the
 * derived form from the group type, and the empty virtual hooks here (filter setters, ChangeDel,
 * ChangeCur, GetLimit, Contr_Move and others) are left for those types. Control events and
 * incoming MessageProcess calls both lead into the Set* methods, which update fn, sumWave and the
 * controls, redraw, and report gain-block changes through fm. TimeIndex, the selected slot, is
 * shared state that the editor, limits, drawing and outgoing messages all read, so it is set
 * before those run. Most methods that touch controls check InvokeRequired and re-invoke themselves
 * on the UI thread through one of the delegates declared below.
 */
using SyveTro;
using SOLLATIA;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WindowsFormsDSP;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
	/// <summary>
	/// Used as the base type of the forms that Creat returns. It is also an IBaseMsg, so other
	/// forms can call MessageProcess on it.
	/// </summary>
	public class FormGroup : Form, IBaseMsg
	{
		/// <summary>
		/// Decides whether negative cut and FIR slot indices in messages are accepted, whether
		/// BtnFIRImport_Click runs, and which paste type the right-click menu accepts. It is not
		/// set in this class.
		/// </summary>
		protected bool isOutPara;
		/// <summary>
		/// The group model. Gain, delay, mute, phase and bypass changes are reported through it,
		/// cast to ProductInterface, and BtnStore_Click calls its StorePreset.
		/// </summary>
		protected GroupBass fm;
		/// <summary>
		/// Filled by reference in GetConAreaLimit. Cursor_Move takes it as the bound for mouse
		/// edits, and CheckHLPSlope reads its slope step.
		/// </summary>
		protected FilterLimit ftLimit = new FilterLimit();
		/// <summary>
		/// The channel parameters: the gain block, the EQ array FtArry with CountFt entries, and,
		/// when it is an OutPutPara, the cut filters FtArryHL and the FIR.
		/// </summary>
		protected ChanPara fn;
		/// <summary>
		/// Fixed at 96000 by ParaUpdata, and passed to FIR import, export and the FIR settings
		/// form.
		/// </summary>
		protected int SampleRate;
		/// <summary>
		/// The identity given to every outgoing P2P, so the receiver can tell which form sent a
		/// message.
		/// </summary>
		protected MsgSource MsgSource;
		public EQOPtionSum eo;
		/// <summary>
		/// Passed unchanged to each UpdataGain call on fm.
		/// </summary>
		protected DestGrop dest;
		/// <summary>
		/// The area limit of the selected slot, replaced whenever the graph axes change.
		/// </summary>
		public ConAreaLimit conLimit;
		/// <summary>
		/// Selected slot, or -1 for none. Slots 0 to CountFt-1 are EQ filters, CountFt and
		/// CountFt+1 are the two high/low cuts, and CountFt+2 is the FIR. Messages encode the cut
		/// and FIR slots as negative numbers instead.
		/// </summary>
		protected int TimeIndex = -1;
		/// <summary>
		/// Holds the per-filter curves (WaveFt), the per-channel data (WaveCh) and the graph
		/// cursors. It draws the combined response and hit-tests mouse presses.
		/// </summary>
		public SumWave sumWave;
		/// <summary>
		/// This form's channel number. Outgoing filter messages carry it, and PEQ_WAVE data
		/// carrying the same number is ignored.
		/// </summary>
		protected int chan;
		/// <summary>
		/// ReDraw does nothing while this is false. Form1_SizeChanged sets it back to true.
		/// </summary>
		protected bool enReDraw = true;
		/// <summary>
		/// Outgoing message channel. It is called synchronously, so GetPast, BtnPast_Click and
		/// Menu_Click can read the reply from the message object straight after the call.
		/// </summary>
		public UserBaseMsgEvent MessageEvent;
		protected FormFirSet formFirSet;
		/// <summary>
		/// Tracks whether the busy overlay was requested, so BusyShow and BusyHide each act once
		/// per state change.
		/// </summary>
		protected bool Busy;
		protected FormViewSet formViewSet;
		protected FormViewOption formViewOption;

		protected IContainer components;
		protected GroupBoxEx groupBoxDel;
		protected ListBox listBox_code;
		protected ButtonCheck btn_enable;
		protected Button btn_fcode;
		protected PanelBtnUion panelFreq;
		protected PanelBtnUion panelGain;
		protected PanelBtnUion panelQSlp;
		protected Label labelType;
		protected Label labelFreq;
		protected Label labelSlop;
		protected Label labelGain;
		protected Label labelQVal;
		protected Button btnImpt;
		protected Label labelDelay;
		protected PictureBoxFilter pw;
		protected Button btnExpt;
		protected ButtonCheck btnMute;
		protected ButtonCheck btnPhase;
		protected PanelBtnUion panelDelS;
		protected PanelBtnUion panelDelM;
		protected PanelBtnUion panelAv__;
		protected Button btnViewOption;
		protected Button btnFIRImpt;
		protected Button btnFIRExpt;
		protected Button btnReset;
		protected ButtonCheck btnBypass;
		protected Button btnCopy;
		protected Button btnPast;
		protected PanelFilter panelFilter;
		protected Panel panelLeft;
		protected PictureBoxFader panelFadr;
		protected ButtonCheck btnStore;
		protected Button btnViewSet;

		/// <summary>
		/// These delegate types let the Invoke calls below re-enter a method on the UI thread with
		/// its original arguments.
		/// </summary>
		protected delegate void CallBackArry(EventSource es, object val);
		protected delegate void CallBackBool(bool en);
		protected delegate void CallBackDoubleArry(EventSource es, double[] val);
		protected delegate void CallBackFloatArry(EventSource es, float[] val);
		protected delegate void CallBackPara();
		protected delegate void CallBackParaInt(int ch);
		protected delegate void DelegateFloat(EventSource es, float val);
		protected delegate void DelegateNone(EventSource es);

		/// <summary>
		/// Setup shared by both constructors. Every value panel and the fader report to ChangeObj,
		/// which tells them apart by the codes given to SetTabIndex and panelFadr.Code.
		/// </summary>
		private void init()
		{
			InitializeComponent();
			Location = new Point(0, 0);
			TopLevel = false;
			Dock = DockStyle.Fill;
			pw.MouseDown += new MouseEventHandler(Contr_MouseDown);
			pw.MouseMove += new MouseEventHandler(Contr_MouseMove);
			pw.MouseUp += new MouseEventHandler(Contr_MouseUp);
			// These are set after InitializeComponent, which turns both axes off.
			pw.YLEn = true;
			pw.YREn = true;
			// The second number given here, and panelFadr.Code, are the codes ChangeObj matches:
			// 100/101 for gain, 103/104 for delay, and 200 to 202 for the selected filter.
			panelAv__.SetTabIndex(100, 100, "{0:0.#}{1}", "dB");
			panelDelS.SetTabIndex(101, 103, "{0:0.##}{1}", "mS");
			panelDelM.SetTabIndex(104, 104, "{0}{1}", "m");
			panelFreq.SetTabIndex(300, 200, "{0}", null);
			panelQSlp.SetTabIndex(301, 201, "{0}", null);
			panelGain.SetTabIndex(302, 202, "{0}", null);
			panelFadr.Code = 101;
			panelFadr.ValueChange += new PictureBoxFader.ValueChangeDelegate(ChangeObj);
			panelAv__.ValueChange += new UionValueChange(ChangeObj);
			panelDelS.ValueChange += new UionValueChange(ChangeObj);
			panelDelM.ValueChange += new UionValueChange(ChangeObj);
			panelFreq.ValueChange += new UionValueChange(ChangeObj);
			panelQSlp.ValueChange += new UionValueChange(ChangeObj);
			panelGain.ValueChange += new UionValueChange(ChangeObj);
			panelFreq.StepType = 1;
			// -1 means no slot is selected, so ControlUpdata skips GetLimit until a slot is
			// chosen.
			TimeIndex = -1;
		}

		/// <summary>
		/// Creates the form without a group. fm and fn stay unset and ParaUpdata is not called.
		/// </summary>
		public FormGroup()
		{
			init();
		}

		/// <summary>
		/// The first matching test wins, so a type that derives from a later one must be tested
		/// first. Any other group returns null.
		/// </summary>
		public static FormGroup Creat(ref GroupBass group)
		{
			if (group is GroupEnv)
			{
				return new FormGroupIntEnv(ref group);
			}
			if (group is GroupInt)
			{
				return new FormGroupIntPut(ref group);
			}
			if (group is GroupPre)
			{
				return new FormGroupOutPre(ref group);
			}
			if (group is GroupOut)
			{
				return new FormGroupOutPut(ref group);
			}
			return null;
		}

		/// <summary>
		/// The combined group is wrapped in a new GroupOut that shares its outPara and link. That
		/// wrapper becomes fm before the controls are filled and the form is shown.
		/// </summary>
		public FormGroup(ref GroupPre_and_Out group)
		{
			init();
			GroupOut groupOut = new GroupOut();
			// The same outPara object serves as both outPara and chanPara.
			groupOut.outPara = group.outPara;
			groupOut.chanPara = group.outPara;
			groupOut.link = group.link;
			fm = groupOut;
			MsgSource = group.MsgSource;
			Text = group.Ident;
			TimeIndex = -1;
			ParaUpdata();
			Show();
		}

		/// <summary>
		/// Clicking the bare form moves focus to labelDelay, so no value panel keeps keyboard
		/// focus. ButtonFilter_Click and a left press on a filter curve do the same.
		/// </summary>
		protected void FormGroup_Click(object sender, EventArgs e)
		{
			labelDelay.Focus();
		}

		protected virtual void InitPanelFilter()
		{
		}

		protected virtual void InitSumWave()
		{
		}

		/// <summary>
		/// Refills every control from fn and fm, then lays out and redraws. Each step reads
		/// fn.gain, so fn must be set first.
		/// </summary>
		public void ParaUpdata()
		{
			if (InvokeRequired)
			{
				Invoke(new CallBackPara(ParaUpdata));
				return;
			}
			SampleRate = 96000;
			// eo is created once and reused across updates. The same instance is passed to
			// FormViewOption.
			eo = eo ?? new EQOPtionSum();
			eo.Set(1, chan);
			InitPanelFilter();
			// The fader runs from +6 to -40 dB in 0.1 dB steps, with tick labels every 5 dB.
			panelFadr.SetMaxMin(6f, -40f, 0.1f, new float[] { 6f, 0f, -5f, -10f, -15f, -20f, -25f, -30f, -35f, -40f }, "dB");
			panelAv__.SetMaxMin(6f, -40f, 0.1f);
			// Both delay panels run from 0 to the group's DelayMax in steps of 0.00001.
			panelDelS.SetMaxMin(fm.DelayMax, 0f, 1e-05f);
			panelDelM.SetMaxMin(fm.DelayMax, 0f, 1e-05f);
			// Both delay panels hold the same value and differ only in scale: 1000 shows it in mS
			// and 343 in metres. A delay of 0.01 shows as 10 mS and 3.43 m.
			panelDelS.Av = 1000f;
			panelDelM.Av = 343f;
			// Values are written after the ranges are set, so each control receives them within
			// its new limits.
			UpdataGain();
			UpDataDelay();
			UpdataBtnMute();
			UpdataBtnPhase();
			ChangeBtnBypass();
			// InitSumWave must run before ControlUpdata, which walks sumWave.WaveFt.
			InitSumWave();
			ControlUpdata();
			ChangeLanguage();
			// Paste is offered only when the stored object has exactly fn's runtime type. A null
			// object disables it.
			object past = GetPast();
			btnPast.Enabled = past != null && past.GetType() == fn.GetType();
		}

		/// <summary>
		/// Places the controls for the current form size, recomputes the curves and redraws.
		/// Form1_SizeChanged runs it on every resize.
		/// </summary>
		protected void ControlUpdata()
		{
			if (InvokeRequired)
			{
				Invoke(new CallBackPara(ControlUpdata));
				return;
			}
			// The fader fills the space above panelLeft, after a 5 px top margin, a 10 px gap and
			// a 4 px bottom margin. At Height 590 with panelLeft 282, the fader is 289 high and
			// panelLeft sits at y 304.
			int faderHeight = Height - panelLeft.Height - 5 - 10 - 4;
			panelFadr.Bili = 1.25f;
			panelFadr.Location = new Point(8, 5);
			panelFadr.Size = new Size(113, faderHeight);
			panelFadr.ReDraw();
			panelLeft.Location = new Point(5, Height - panelLeft.Height - 4);
			// The graph takes the client size less 260 by 160, for example 750 by 430 at 1010 by
			// 590.
			pw.Set(new Point(250, 5), Size - new Size(260, 160));
			// GetLimit runs only when a slot is selected, because the slot kind picks the limit.
			if (TimeIndex >= 0)
			{
				GetLimit();
			}
			// panelFilter sits directly above groupBoxDel, and both are centred under the graph
			// box.
			int x = pw.Boxer.X + pw.Boxer.Width / 2 - panelFilter.Size.Width / 2;
			int y = Height - groupBoxDel.Height - groupBoxDel.Margin.Top - groupBoxDel.Margin.Bottom
				- panelFilter.Height - panelFilter.Margin.Top - panelFilter.Margin.Bottom;
			panelFilter.Location = new Point(x, y);
			// Uses the same centring as panelFilter. The shift by one is halving, because both
			// widths are non-negative.
			x = pw.Boxer.X + (pw.Boxer.Width >> 1) - (groupBoxDel.Size.Width >> 1);
			y = Height - groupBoxDel.Height - groupBoxDel.Margin.Top - groupBoxDel.Margin.Bottom;
			groupBoxDel.Location = new Point(x, y);
			// Each filter curve is recomputed before CalcSum combines them.
			for (int i = 0; i < sumWave.WaveFt.Count; i++)
			{
				sumWave.WaveFt[i].CalcCurveMage();
			}
			sumWave.CalcSum();
			// The editor and the derived-type hooks are refreshed after the sums are recalculated,
			// and the single redraw comes last.
			ChangeDel();
			ChangeCur();
			ReDraw();
		}

		/// <summary>
		/// Asks the owner for the stored copy, and the handler fills message.value synchronously.
		/// Without a subscriber the result is null.
		/// </summary>
		protected object GetPast()
		{
			// The P2P names only this form as the source. The subscriber decides where the stored
			// copy comes from.
			P2P p2p = new P2P(MsgSource);
			OneValueMessage<object> message = new OneValueMessage<object>(null);
			MessageEvent?.Invoke(p2p, MSG_TYPE.PAST, message);
			return message.value;
		}

		/// <summary>
		/// Sets every caption from Resource for the current language, re-centres the editor labels,
		/// and passes the Language message on to any child form that has been opened.
		/// </summary>
		protected void ChangeLanguage()
		{
			labelDelay.Text = Resource.Delay;
			btnMute.Text = Resource.Mute;
			btnReset.Text = Resource.Reset;
			btnExpt.Text = Resource.OpExport;
			btnImpt.Text = Resource.OpImport;
			btnCopy.Text = Resource.OpCopy;
			btnPast.Text = Resource.OpPaste;
			btnViewSet.Text = Resource.ViewSet;
			btnViewOption.Text = Resource.ViewOption;
			btnStore.Text = Resource.SavePreset;
			btn_enable.TextArray = new string[] { Resource.Disable, Resource.Enabled };
			btn_enable.Checked = btn_enable.Checked;
			// The base GetFilterName returns an empty string, so the type button stays blank
			// unless a derived type supplies a name.
			btn_fcode.Text = GetFilterName();
			btnFIRImpt.Text = "FIR " + Resource.Setting;
			labelType.Text = Resource.Type;
			labelFreq.Text = Resource.Frequency + " Hz";
			labelGain.Text = Resource.Gain + " dB";
			labelQVal.Text = Resource.QValue;
			labelSlop.Text = Resource.Slope;
			// Centres each label over its control. For example, a 32 px label over a 110 px button
			// is offset by 39 px.
			labelType.Left = btn_fcode.Left + ((btn_fcode.Width - labelType.Width) >> 1);
			labelFreq.Left = panelFreq.Left + ((panelFreq.Width - labelFreq.Width) >> 1);
			labelGain.Left = panelGain.Left + ((panelGain.Width - labelGain.Width) >> 1);
			labelQVal.Left = panelQSlp.Left + ((panelQSlp.Width - labelQVal.Width) >> 1);
			// labelSlop and labelQVal are centred over the same panel. ChangeDelIIR shows exactly
			// one of them, and ChangeDelHLC shows only labelSlop.
			labelSlop.Left = panelQSlp.Left + ((panelQSlp.Width - labelSlop.Width) >> 1);
			// The font size depends on the exact text "Mute": 10 pt for it and 14.25 pt for any
			// other language.
			btnMute.Font = new Font("宋体", btnMute.Text == "Mute" ? 10f : 14.25f);
			// The child forms exist only after their buttons have been clicked, so each call is
			// null-checked.
			formViewSet?.MessageProcess(null, MSG_TYPE.Language, null);
			formViewOption?.MessageProcess(null, MSG_TYPE.Language, null);
			formFirSet?.MessageProcess(null, MSG_TYPE.Language, null);
		}

		/// <summary>
		/// Handles commands from other forms and from the owner. Each case checks the message's
		/// runtime type and quietly drops a message that does not match. The return value is 0 in
		/// every case.
		/// </summary>
		public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
		{
			int index = 0;
			switch (cmd)
			{
				case MSG_TYPE.Language:
					ChangeLanguage();
					break;
				case MSG_TYPE.VIEW_SET_PARA:
					OneValueMessage<ViewSetPara> viewMessage = msg as OneValueMessage<ViewSetPara>;
					if (viewMessage != null)
					{
						// Settings from formViewSet, whose events come back through
						// MessageProcess, are passed up to Main. Only settings coming from Main
						// are applied.
						if (p.dest == MsgSource.Main)
						{
							MessageEvent.Invoke(p, cmd, msg);
						}
						else if (p.source == MsgSource.Main)
						{
							ViewSetPara viewPara = viewMessage.value;
							pw.YLMax = viewPara.Gain_Max;
							pw.YLMin = viewPara.Gain_Min;
							pw.YRMax = viewPara.PhaseMax;
							pw.YRMin = viewPara.PhaseMin;
							pw.AxisMax = viewPara.FrequMax;
							pw.AxisMin = viewPara.FrequMin;
							// The area limit of the selected slot is recomputed after the axes
							// change, using the same slot ranges as TimeIndex.
							if (TimeIndex >= 0)
							{
								// Uses the same slot ranges as TimeIndex. EQ slots read FtArry,
								// the two cut slots read FtArryHL at TimeIndex - CountFt, and the
								// FIR slot reads fn's FIR.
								if (TimeIndex < fn.CountFt)
								{
									Filter filter = fn.FtArry[TimeIndex];
									conLimit = sumWave.GetConAreaLimit((PEQcode)filter.code, ref ftLimit);
								}
								else if (TimeIndex < fn.CountFt + 2)
								{
									FilterHLCBass filterHLC = ((OutPutPara)fn).FtArryHL[TimeIndex - fn.CountFt];
									conLimit = sumWave.GetConAreaLimit((HLCCode)filterHLC.code, ref ftLimit);
								}
								else if (TimeIndex == fn.CountFt + 2)
								{
									Fir fir = ((OutPutPara)fn).fir;
									conLimit = sumWave.GetConAreaLimit(fir.code, ref ftLimit);
								}
							}
							// Every curve depends on the axis range, so all of them are
							// recomputed, not just the selected one.
							sumWave.CalcAllCurveMage();
							ChangeCur();
							ReDraw();
						}
					}
					break;
				case MSG_TYPE.COPY:
					Console.WriteLine("MSG_TYPE.COPY 1");
					// Only a COPY from Main is handled here. It sets the paste button to match
					// whether the stored object has fn's exact type.
					if (p.source == MsgSource.Main)
					{
						bool samePara = false;
						try
						{
							// A null value or a wrong message type throws and is swallowed, which
							// leaves paste disabled.
							if (((OneValueMessage<object>)msg).value.GetType() == fn.GetType())
							{
								samePara = true;
							}
						}
						catch
						{
						}
						SetBtnPast(samePara);
					}
					break;
				// The stored object is applied through SetPast, and a failure, including a message
				// of the wrong type, is swallowed.
				case MSG_TYPE.PAST:
					try
					{
						SetPast(EventSource.Msg, ((OneValueMessage<object>)msg).value);
					}
					catch
					{
					}
					break;
				case MSG_TYPE.PAST_PEQ:
					try
					{
						SetPastPEQ(EventSource.Msg, ((OneValueMessage<object>)msg).value);
					}
					catch
					{
					}
					break;
				// The owner asks for a full refresh after fn has changed underneath the form.
				case MSG_TYPE.UPDATAUI:
					ParaUpdata();
					break;
				case MSG_TYPE.PEQ_REST:
				case MSG_TYPE.PEQ_AV__:
				case MSG_TYPE.PEQ_MUTE:
				case MSG_TYPE.PEQ_POLA:
				case MSG_TYPE.PEQ_DELY:
				case MSG_TYPE.PEQ_PASS:
				case MSG_TYPE.PEQ_INDE:
					// Only messages carrying an int and a float are handled. The float is cast for
					// mute, phase, bypass and index.
					TwoValueMessage<int, float> twoValue = msg as TwoValueMessage<int, float>;
					if (twoValue != null)
					{
						// cmd holds one value, so exactly one of these tests matches.
						if (cmd == MSG_TYPE.PEQ_AV__)
						{
							SetAv__(EventSource.Msg, twoValue.value2);
						}
						if (cmd == MSG_TYPE.PEQ_DELY)
						{
							SetDely(EventSource.Msg, twoValue.value2);
						}
						if (cmd == MSG_TYPE.PEQ_MUTE)
						{
							SetMute(EventSource.Msg, twoValue.value2);
						}
						if (cmd == MSG_TYPE.PEQ_POLA)
						{
							SetPhas(EventSource.Msg, twoValue.value2);
						}
						if (cmd == MSG_TYPE.PEQ_PASS)
						{
							SetPass(EventSource.Msg, twoValue.value2);
						}
						if (cmd == MSG_TYPE.PEQ_REST)
						{
							SetRest(EventSource.Msg, twoValue.value2);
						}
						if (cmd == MSG_TYPE.PEQ_INDE)
						{
							int value = (int)twoValue.value2;
							// Negative message indices count back from -1 into the slots after the
							// EQ filters. With CountFt 10, -1 gives 10, -2 gives 11, and -3 gives
							// 12, the FIR slot.
							index = value < 0 ? fn.CountFt + (-value - 1) : value;
							// The FIR slot can only be selected when fn has a FIR. The cast runs
							// only for that index, so EQ and cut indices never require OutPutPara
							// here.
							if (index != fn.CountFt + 2 || ((OutPutPara)fn).fir != null)
							{
								// A message for the slot that is already selected does not repeat
								// the selection and redraw.
								if (index != TimeIndex)
								{
									SetIndex(EventSource.Msg, index);
								}
							}
						}
					}
					break;
				case MSG_TYPE.PEQ_FTEN:
				case MSG_TYPE.PEQ_FTCO:
				case MSG_TYPE.PEQ_FTF0:
				case MSG_TYPE.PEQ_FTQS:
				case MSG_TYPE.PEQ_FTGA:
					ThreeValueMessage<int, int, float> threeValue = msg as ThreeValueMessage<int, int, float>;
					// Any negative index passes this bound. A non-negative one must name an
					// existing EQ filter.
					if (threeValue != null && threeValue.value2 < fn.CountFt)
					{
						// Negative indices, meaning the cut and FIR slots, are only accepted on
						// output channels.
						if (threeValue.value2 >= 0 || isOutPara)
						{
							// The same negative-to-slot mapping as PEQ_INDE. For example, with
							// CountFt 10, value2 -2 selects slot 11, the second cut.
							index = threeValue.value2 < 0 ? fn.CountFt + (-threeValue.value2 - 1) : threeValue.value2;
							if (index != fn.CountFt + 2 || ((OutPutPara)fn).fir != null)
							{
								// The Set* hooks below receive no slot number, so the target slot
								// is selected first.
								if (index != TimeIndex)
								{
									SetIndex(EventSource.Msg, index);
								}
								if (cmd == MSG_TYPE.PEQ_FTEN)
								{
									// Messages from the FIR settings form carry EventSource 1, and
									// all others carry 0.
									SetEnab((EventSource)(p.source != MsgSource.FirSetting ? 0 : 1), threeValue.value3);
								}
								if (cmd == MSG_TYPE.PEQ_FTCO)
								{
									SetCode(EventSource.Msg, threeValue.value3);
								}
								if (cmd == MSG_TYPE.PEQ_FTF0)
								{
									SetFreq(EventSource.Msg, threeValue.value3);
								}
								if (cmd == MSG_TYPE.PEQ_FTQS)
								{
									SetQSlp(EventSource.Msg, threeValue.value3);
								}
								if (cmd == MSG_TYPE.PEQ_FTGA)
								{
									SetGain(EventSource.Msg, threeValue.value3);
								}
							}
						}
					}
					break;
				// Carries new FIR coefficients as doubles. It passes the same index checks as the
				// filter parameter messages before SetFirHn is called.
				case MSG_TYPE.PEQ_FTRC:
					ThreeValueMessage<int, int, double[]> firMessage = msg as ThreeValueMessage<int, int, double[]>;
					if (firMessage != null && firMessage.value2 < fn.CountFt)
					{
						if (firMessage.value2 >= 0 || isOutPara)
						{
							index = firMessage.value2 < 0 ? fn.CountFt + (-firMessage.value2 - 1) : firMessage.value2;
							if (index != fn.CountFt + 2 || ((OutPutPara)fn).fir != null)
							{
								if (index != TimeIndex)
								{
									SetIndex(EventSource.Msg, index);
								}
								SetFirHn((EventSource)(p.source != MsgSource.FirSetting ? 0 : 1), firMessage.value3);
							}
						}
					}
					break;
				case MSG_TYPE.PEQ_WAVE:
					ThreeValueMessage<int, int, WaveChan> waveMessage = msg as ThreeValueMessage<int, int, WaveChan>;
					// Data for this form's own channel is ignored. value2 picks the part to
					// update: 0 for all, 1 for gain, 2 for delay, 3 for filter curves. Any other
					// value only redraws.
					if (waveMessage != null && chan != waveMessage.value1)
					{
						if (waveMessage.value2 == 0)
						{
							// value3 supplies the gain, delay and filter curves for the channel
							// named in value1.
							sumWave.SetAll(waveMessage.value1, waveMessage.value3.AvGain_, waveMessage.value3.AvDelay, waveMessage.value3.FtGain_, waveMessage.value3.FtPhase);
						}
						if (waveMessage.value2 == 1)
						{
							sumWave.SetAvGain_(waveMessage.value1, waveMessage.value3.AvGain_);
						}
						if (waveMessage.value2 == 2)
						{
							sumWave.SetAvDelay(waveMessage.value1, waveMessage.value3.AvDelay);
						}
						if (waveMessage.value2 == 3)
						{
							sumWave.SetWaveFt(waveMessage.value1, waveMessage.value3.FtGain_, waveMessage.value3.FtPhase);
						}
						ReDraw();
					}
					break;
				// These commands are accepted and ignored. Commands with no case also fall through
				// to return 0.
				case MSG_TYPE.FIND:
					break;
				case MSG_TYPE.MCUEN:
					break;
				case MSG_TYPE.PEQ_GAIN:
					break;
			}
			return 0;
		}

		/// <summary>
		/// Renders the whole graph off-screen and hands it to pw. The bitmap is one pixel larger
		/// than the curve area in each direction.
		/// </summary>
		protected void ReDraw()
		{
			if (InvokeRequired)
			{
				Invoke(new CallBackPara(ReDraw));
				return;
			}
			if (!enReDraw)
			{
				return;
			}
			// The bitmap is disposed right after pw.ReDraw, so pw must not keep a reference to it.
			Bitmap bitmap = new Bitmap(pw.Curve.Width + 1, pw.Curve.Height + 1);
			Graphics graphics = Graphics.FromImage(bitmap);
			// The selected slot and this channel are passed so the drawing can mark them.
			sumWave.DrawMage(graphics, TimeIndex, chan);
			pw.ReDraw(bitmap);
			graphics.Dispose();
			bitmap.Dispose();
		}

		protected void Draw(int ch)
		{
			if (InvokeRequired)
			{
				Invoke(new CallBackParaInt(Draw), ch);
				return;
			}
			// Used as the view-option callback. It recomputes one channel's sum before redrawing.
			sumWave.WaveCh[ch].CalcSumChan();
			ReDraw();
		}

		/// <summary>
		/// Routes a control's change to a setter by its code. For example, the fader reports 101,
		/// which calls SetAv__ with Second, so the fader is not written back while it is being
		/// dragged. Codes not listed are ignored.
		/// </summary>
		protected void ChangeObj(int code, float value)
		{
			if (code == 100)
			{
				SetAv__(EventSource.First_, value);
			}
			if (code == 101)
			{
				SetAv__(EventSource.Second, value);
			}
			if (code == 103)
			{
				SetDely(EventSource.First_, value);
			}
			if (code == 104)
			{
				SetDely(EventSource.Second, value);
			}
			if (code == 200)
			{
				SetFreq(EventSource.First_, value);
			}
			if (code == 202)
			{
				SetGain(EventSource.First_, value);
			}
			if (code == 201)
			{
				SetQSlp(EventSource.First_, value);
			}
		}

		/// <summary>
		/// Sets the channel gain from a control or a message, updates the graph and whichever gain
		/// control did not send it, and then reports the change to the device.
		/// </summary>
		protected void SetAv__(EventSource es, float val)
		{
			if (InvokeRequired)
			{
				Invoke(new DelegateFloat(SetAv__), es, val);
				return;
			}
			// An unchanged value returns early, with no redraw and no device update.
			if (fn.gain.gain == val)
			{
				return;
			}
			fn.gain.gain = val;
			sumWave.SetAvGain_(chan, val);
			// First_ means the change came from panelAv__ and Second means it came from the fader,
			// so the source control is not written back. Messages update both.
			if (es != EventSource.First_)
			{
				panelAv__.Value = val;
			}
			if (es != EventSource.Second)
			{
				panelFadr.Value = val;
			}
			ReDraw();
			((ProductInterface)fm).UpdataGain(dest, 0, chan, GainOp.OpGain_);
		}

		/// <summary>
		/// Same pattern as SetAv__ for the delay. The value is stored as one number and each panel
		/// applies its own scale.
		/// </summary>
		protected void SetDely(EventSource es, float val)
		{
			if (InvokeRequired)
			{
				Invoke(new DelegateFloat(SetDely), es, val);
				return;
			}
			if (fn.gain.delay == val)
			{
				return;
			}
			fn.gain.delay = val;
			sumWave.SetAvDelay(chan, val);
			// Here First_ is the mS panel and Second is the metres panel.
			if (es != EventSource.First_)
			{
				panelDelS.Value = val;
			}
			if (es != EventSource.Second)
			{
				panelDelM.Value = val;
			}
			ReDraw();
			((ProductInterface)fm).UpdataGain(dest, 0, chan, GainOp.OpDelay);
		}

		/// <summary>
		/// The float is truncated to a byte, and UpdataBtnMute shows checked only for exactly 1.
		/// There is no equality check, so a repeated value is reported again.
		/// </summary>
		protected void SetMute(EventSource es, float val)
		{
			if (InvokeRequired)
			{
				Invoke(new DelegateFloat(SetMute), es, val);
				return;
			}
			fn.gain.mute = (byte)val;
			UpdataBtnMute();
			((ProductInterface)fm).UpdataGain(dest, 0, chan, GainOp.OpMute_);
		}

		/// <summary>
		/// Works like SetMute for the polarity flag.
		/// </summary>
		protected void SetPhas(EventSource es, float val)
		{
			if (InvokeRequired)
			{
				Invoke(new DelegateFloat(SetPhas), es, val);
				return;
			}
			fn.gain.phase = (byte)val;
			UpdataBtnPhase();
			((ProductInterface)fm).UpdataGain(dest, 0, chan, GainOp.OpPhase);
		}

		/// <summary>
		/// sumWave.Bypass becomes true for any nonzero value, while the button shows checked only
		/// when the stored byte is exactly 1.
		/// </summary>
		protected void SetPass(EventSource es, float val)
		{
			if (InvokeRequired)
			{
				Invoke(new DelegateFloat(SetPass), es, val);
				return;
			}
			((GainBypass)fn.gain).bypass = (byte)val;
			sumWave.Bypass = val != 0f;
			ChangeBtnBypass();
			ReDraw();
			((ProductInterface)fm).UpdataGain(dest, 0, chan, GainOp.OpBypass);
		}

		protected virtual void SetRest(EventSource es, float val)
		{
		}

		/// <summary>
		/// The slot number arrives as a float and is truncated. panelFilter then marks the matching
		/// button.
		/// </summary>
		protected void SetIndex(EventSource es, float val)
		{
			if (InvokeRequired)
			{
				Invoke(new DelegateFloat(SetIndex), es, val);
				return;
			}
			// TimeIndex is set first because GetLimit, ChangeDel and ChangeCur all read it.
			TimeIndex = (int)val;
			panelFilter.FocusBtn((int)val);
			GetLimit();
			ChangeDel();
			ChangeCur();
			ReDraw();
		}

		protected virtual void SetEnab(EventSource es, float val)
		{
		}

		protected virtual void SetCode(EventSource es, float val)
		{
		}

		protected virtual void SetFreq(EventSource es, float val)
		{
		}

		protected virtual void SetQSlp(EventSource es, float val)
		{
		}

		protected virtual void SetGain(EventSource es, float val)
		{
		}

		protected virtual void SetFirHn(EventSource es, double[] val)
		{
		}

		/// <summary>
		/// Enables or disables paste from any thread. MessageProcess calls it while handling COPY.
		/// </summary>
		protected void SetBtnPast(bool en)
		{
			if (InvokeRequired)
			{
				Invoke(new CallBackBool(SetBtnPast), en);
				return;
			}
			btnPast.Enabled = en;
		}

		protected virtual void SetPast(EventSource es, object val)
		{
		}

		protected virtual void SetPastPEQ(EventSource es, object val)
		{
		}

		/// <summary>
		/// Both gain controls show the same stored gain. The same holds for the two delay panels
		/// below.
		/// </summary>
		protected void UpdataGain()
		{
			panelFadr.Value = fn.gain.gain;
			panelAv__.Value = fn.gain.gain;
		}

		protected void UpDataDelay()
		{
			panelDelS.Value = fn.gain.delay;
			panelDelM.Value = fn.gain.delay;
		}

		protected void UpdataBtnMute()
		{
			btnMute.Checked = fn.gain.mute == 1;
		}

		protected void UpdataBtnPhase()
		{
			btnPhase.Checked = fn.gain.phase == 1;
		}

		/// <summary>
		/// Bypass is offered only when the gain block is a GainBypass. Otherwise the button is
		/// disabled and its checked state is left as it was.
		/// </summary>
		protected void ChangeBtnBypass()
		{
			GainBypass gainBypass = fn.gain as GainBypass;
			if (gainBypass != null)
			{
				btnBypass.Checked = gainBypass.bypass == 1;
				btnBypass.Enabled = true;
				return;
			}
			btnBypass.Enabled = false;
		}

		protected void ButtonPhase_Click(object sender, EventArgs e)
		{
			// Sends the opposite of the shown state. Checked is then set from fn.gain by
			// UpdataBtnPhase rather than by the click; mute and bypass work the same way.
			SetPhas(EventSource.First_, ((ButtonCheck)sender).Checked ? 0 : 1);
		}

		protected void ButtonMute_Click(object sender, EventArgs e)
		{
			SetMute(EventSource.First_, ((ButtonCheck)sender).Checked ? 0 : 1);
		}

		protected void BtnBypass_Click(object sender, EventArgs e)
		{
			SetPass(EventSource.First_, ((ButtonCheck)sender).Checked ? 0 : 1);
		}

		/// <summary>
		/// Reset goes through the SetRest hook with value 1, as a PEQ_REST message would.
		/// </summary>
		protected void BtnReset_Click(object sender, EventArgs e)
		{
			SetRest(EventSource.First_, 1f);
		}

		/// <summary>
		/// Hides every editor control inside groupBoxDel.
		/// </summary>
		protected void ChangeDelAllHide()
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

		/// <summary>
		/// Shows the editor for an EQ slot. TimeIndex must be between 0 and CountFt - 1, because it
		/// indexes FtArry directly.
		/// </summary>
		protected void ChangeDelIIR()
		{
			btn_enable.Show();
			btn_fcode.Show();
			btnFIRImpt.Hide();
			btnFIRExpt.Hide();
			panelFreq.Show();
			panelQSlp.Show();
			labelType.Show();
			labelFreq.Show();
			Filter filter = fn.FtArry[TimeIndex];
			labelSlop.Visible = filter.IsUseSlop();
			labelQVal.Visible = !filter.IsUseSlop();
			// The gain panel and its label appear only for filter types that use gain.
			panelGain.Visible = filter.IsUseGain();
			labelGain.Visible = filter.IsUseGain();
			btn_enable.Checked = filter.enable == 1;
			btn_fcode.Text = filter.GetName();
			panelFreq.Value = filter.f0;
			panelQSlp.Value = filter.SlopeOrQ;
			panelGain.Value = filter.gain;
		}

		/// <summary>
		/// A cut filter shows frequency and slope and never shows gain or Q.
		/// </summary>
		protected void ChangeDelHLC(FilterHLCBass filter)
		{
			btn_enable.Show();
			btn_fcode.Show();
			btnFIRImpt.Hide();
			btnFIRExpt.Hide();
			panelFreq.Show();
			panelQSlp.Show();
			panelGain.Hide();
			labelType.Show();
			labelFreq.Show();
			labelSlop.Show();
			labelQVal.Hide();
			labelGain.Hide();
			btn_enable.Checked = filter.enable == 1;
			btn_fcode.Text = filter.GetName();
			panelFreq.Value = filter.f0;
			panelQSlp.Value = filter.slope;
		}

		/// <summary>
		/// The FIR slot shows only the enable button and the FIR settings button. None of the
		/// ChangeDel methods here shows btnFIRExpt.
		/// </summary>
		protected void ChangeDelFir(Fir filter)
		{
			btnFIRImpt.Show();
			btnFIRExpt.Hide();
			btn_enable.Show();
			btn_fcode.Hide();
			panelFreq.Hide();
			panelQSlp.Hide();
			panelGain.Hide();
			labelType.Hide();
			labelFreq.Hide();
			labelSlop.Hide();
			labelQVal.Hide();
			labelGain.Hide();
			btn_enable.Checked = filter.enable == 1;
		}

		/// <summary>
		/// This slot kind is edited through enable and gain only.
		/// </summary>
		protected void ChangeDelFirDescribe(FirDescribe filter)
		{
			btnFIRImpt.Hide();
			btnFIRExpt.Hide();
			btn_enable.Show();
			btn_fcode.Hide();
			panelFreq.Hide();
			panelQSlp.Hide();
			panelGain.Show();
			labelType.Hide();
			labelFreq.Hide();
			labelSlop.Hide();
			labelQVal.Hide();
			labelGain.Show();
			btn_enable.Checked = filter.enable == 1;
			panelGain.Value = filter.gain;
		}

		/// <summary>
		/// This slot kind is edited through enable, frequency and gain.
		/// </summary>
		protected void ChangeDelContour(FilterLFContour filter)
		{
			btnFIRImpt.Hide();
			btnFIRExpt.Hide();
			btn_enable.Show();
			btn_fcode.Hide();
			panelFreq.Show();
			panelQSlp.Hide();
			panelGain.Show();
			labelType.Hide();
			labelFreq.Show();
			labelSlop.Hide();
			labelQVal.Hide();
			labelGain.Show();
			btn_enable.Checked = filter.enable == 1;
			panelFreq.Value = filter.f0;
			panelGain.Value = filter.gain;
		}

		/// <summary>
		/// Same controls as ChangeDelFirDescribe: enable and gain.
		/// </summary>
		protected void ChangeDelFactor(FilterZoomFactor filter)
		{
			btnFIRImpt.Hide();
			btnFIRExpt.Hide();
			btn_enable.Show();
			btn_fcode.Hide();
			panelFreq.Hide();
			panelQSlp.Hide();
			panelGain.Show();
			labelType.Hide();
			labelFreq.Hide();
			labelSlop.Hide();
			labelQVal.Hide();
			labelGain.Show();
			btn_enable.Checked = filter.enable == 1;
			panelGain.Value = filter.gain;
		}

		/// <summary>
		/// Forces the editor controls to repaint at once rather than waiting for the next paint
		/// cycle.
		/// </summary>
		protected void ChangeDelRefresh()
		{
			btn_enable.Refresh();
			btn_fcode.Refresh();
			panelFreq.Refresh();
			panelQSlp.Refresh();
			panelGain.Refresh();
			labelType.Refresh();
			labelFreq.Refresh();
			labelSlop.Refresh();
			labelQVal.Refresh();
			labelGain.Refresh();
		}

		protected virtual void ChangeDel()
		{
		}

		protected virtual string GetFilterName()
		{
			return "";
		}

		protected virtual void ChangeBtnTextOrg(int no)
		{
		}

		protected virtual void ChangeCur()
		{
		}

		/// <summary>
		/// On output channels whose cuts are not FilterHLC2, the cut buttons depend on free EQ
		/// slots. If none are free, a cut whose curve is disabled has its button turned off. If
		/// some are free, both cut buttons are enabled.
		/// </summary>
		protected void OccupyHLBtn()
		{
			OutPutPara outPara = fn as OutPutPara;
			if (outPara == null || outPara.FtArryHL == null || outPara.FtArryHL.Length == 0)
			{
				return;
			}
			if (outPara.FtArryHL[0] is FilterHLC2)
			{
				return;
			}
			// The first cut slot comes right after the last EQ slot.
			int first = fn.CountFt;
			if (DspAlgorithm.GetSpaceCount(fn.FtArry) == 0)
			{
				if (!sumWave.WaveFt[first].enable)
				{
					panelFilter.SetBtn(first, false);
				}
				if (!sumWave.WaveFt[first + 1].enable)
				{
					panelFilter.SetBtn(first + 1, false);
				}
			}
			else
			{
				panelFilter.SetBtn(first, true);
				panelFilter.SetBtn(first + 1, true);
			}
		}

		/// <summary>
		/// Under the same conditions as OccupyHLBtn, it disables the button of each EQ slot whose
		/// filter is marked occupy, and enables the others.
		/// </summary>
		protected void OccupyBtn()
		{
			OutPutPara outPara = fn as OutPutPara;
			if (outPara == null || outPara.FtArryHL == null || outPara.FtArryHL.Length == 0)
			{
				return;
			}
			if (outPara.FtArryHL[0] is FilterHLC2)
			{
				return;
			}
			for (int i = 0; i < fn.CountFt; i++)
			{
				// Buttons for EQ filters marked occupy are disabled.
				panelFilter.SetBtn(i, !fn.FtArry[i].occupy);
			}
		}

		/// <summary>
		/// Clamps a cut-filter slope to 6..48 and to the stages that can be shared with EQ slots.
		/// TimeIndex must select one of the two cut slots. FilterHLC2 cuts and non-output channels
		/// come back unchanged.
		/// </summary>
		protected float CheckHLPSlope(float slope)
		{
			OutPutPara outPara = fn as OutPutPara;
			if (outPara == null || outPara.FtArryHL == null || outPara.FtArryHL.Length == 0)
			{
				return slope;
			}
			if (outPara.FtArryHL[0] is FilterHLC2)
			{
				return slope;
			}
			if (slope > 48f)
			{
				slope = 48f;
			}
			if (slope < 6f)
			{
				slope = 6f;
			}
			// The index into FtArryHL, 0 or 1 for the two cuts.
			int hlIndex = TimeIndex - fn.CountFt;
			// The stages available are those this cut already holds plus the free EQ slots.
			int available = outPara.FtArryHL[hlIndex].GetOccupyCount() + DspAlgorithm.GetSpaceCount(fn.FtArry);
			// Each stage covers 12 dB/oct, rounded half up. A slope of 6 needs 1 stage, 18 and 24
			// need 2, and 48 needs 4.
			int needed = (int)(slope + 6f) / 12;
			if (available < needed)
			{
				// With too few stages the slope drops to what they allow, so 1 stage gives 12.
				// With none available the result is 0, below the clamp of 6.
				slope = available * 12;
			}
			else if ((int)slope % (int)ftLimit.sa.step != 0)
			{
				// A slope off the limit's step is rounded to whole stages. With a step of 12, a
				// slope of 18 becomes 24.
				slope = needed * 12;
			}
			return slope;
		}

		protected virtual void GetLimit()
		{
		}

		protected virtual void GetCurve()
		{
		}

		/// <summary>
		/// A click on a slot button selects that slot, the same path a left press on its curve
		/// takes.
		/// </summary>
		protected void ButtonFilter_Click(int index)
		{
			labelDelay.Focus();
			SetIndex(EventSource.First_, index);
		}

		/// <summary>
		/// en becomes 1 or 0 and goes to SetEnab with EventSource.Second.
		/// </summary>
		protected void ButtonFirlter_MouseMove(int index, bool en)
		{
			SetEnab(EventSource.Second, en ? 1 : 0);
		}

		protected void Btn_enable_Click(object sender, EventArgs e)
		{
			// Sends the opposite of the shown state, like the mute and phase buttons.
			SetEnab(EventSource.First_, btn_enable.Checked ? 0 : 1);
		}

		protected void Btn_code_Click(object sender, EventArgs e)
		{
			object[] names = null;
			// The choice list depends on the slot kind, and the FIR slot gets a shorter list. With
			// no match, nothing opens.
			if (TimeIndex < fn.CountFt)
			{
				names = new object[] { FilterName.GetName(17), FilterName.GetName(15), FilterName.GetName(16), FilterName.GetName(14), FilterName.GetName(12), FilterName.GetName(13), FilterName.GetName(11), FilterName.GetName(0) };
			}
			else if (TimeIndex < fn.CountFt + 2 && fn is OutPutPara)
			{
				names = new object[] { FilterName.GetHLCName(1), FilterName.GetHLCName(0), FilterName.GetHLCName(2) };
			}
			else if (TimeIndex == fn.CountFt + 2 && fn is OutPutPara)
			{
				names = new object[] { FilterName.GetName(15), FilterName.GetName(16), FilterName.GetName(14), FilterName.GetName(13) };
			}
			if (names == null)
			{
				return;
			}
			// The list is rebuilt on every click so it shows only the types valid for the selected
			// slot kind.
			listBox_code.Items.Clear();
			listBox_code.Items.AddRange(names);
			// The list is exactly as tall as its items. Three cut names at 19 px take 57 px.
			int height = listBox_code.ItemHeight * listBox_code.Items.Count;
			listBox_code.Size = new Size(110, height);
			// With 19 px items, eight names take 152 px. The list ends 28 px below the top of
			// groupBoxDel, over the type button.
			listBox_code.Location = new Point(groupBoxDel.Location.X + btn_fcode.Location.X, groupBoxDel.Location.Y - height + 28);
			listBox_code.Show();
			listBox_code.BringToFront();
		}

		/// <summary>
		/// Reads FIR taps from a file, rounds them to fixed point and passes them to SetFirHn. It
		/// needs an output channel that has a FIR.
		/// </summary>
		protected void BtnFIRImport_Click(object sender, EventArgs e)
		{
			if (!isOutPara || ((OutPutPara)fn).fir == null)
			{
				return;
			}
			Fir fir = ((OutPutPara)fn).fir;
			int sampleRate = SampleRate;
			int count = fir.Count;
			ImExportBinary importer = new ImExportBinary();
			// The FIR length and the sample rate go in by reference for the importer to use and
			// may come back changed.
			ImExResult result = importer.ImportFIR(ref count, ref sampleRate);
			// Result 2 comes with a message to show. Any other nonzero result ends the import
			// silently.
			if (result == (ImExResult)2)
			{
				MessageBoxEx.Show(importer.message);
				return;
			}
			if (result != (ImExResult)0)
			{
				return;
			}
			// Coefficients are rounded to 24 fractional bits and then pass through float. For
			// example, 0.1 becomes 1677722 / 2^24, about 0.10000002.
			double scale = Math.Pow(2d, 24d);
			double[] source = (double[])importer.tag;
			// Example: with a FIR of 4 taps and a 2-tap file, hn[3] gets source[1], hn[2] gets
			// source[0], and hn[0] and hn[1] stay 0.
			double[] hn = new double[fir.Count];
			// The imported taps are aligned to the end of hn, so a shorter file leaves the leading
			// taps at zero.
			for (int i = 0; i < source.Length; i++)
			{
				int sourceIndex = source.Length - 1 - i;
				int targetIndex = hn.Length - 1 - i;
				int fixedValue = (int)(source[sourceIndex] * scale + 0.5);
				hn[targetIndex] = (float)(fixedValue / scale);
			}
			SetFirHn(EventSource.First_, hn);
		}

		/// <summary>
		/// Writes the FIR's current HnDsp coefficients together with SampleRate.
		/// </summary>
		protected void BtnFIRExport_Click(object sender, EventArgs e)
		{
			new ImExportBinary { tag = ((OutPutPara)fn).fir.HnDsp }.ExportFIR(SampleRate);
		}

		/// <summary>
		/// Opens the FIR settings window, creating it again if it was closed, and centres it over
		/// the top-level form.
		/// </summary>
		protected void BtnFirSetting_Click(object sender, EventArgs e)
		{
			if (formFirSet == null || formFirSet.IsDisposed)
			{
				Fir fir = ((OutPutPara)fn).fir;
				formFirSet = new FormFirSet(fir.HnDsp, fir.Count, SampleRate);
				// The handler is added only when the form is created, so it is never attached
				// twice.
				formFirSet.MessageEvent += new UserBaseMsgEvent(MessageProcess);
			}
			Form topForm = TopLevelControl as Form;
			// Example: a 1200 px wide main form and a 600 px settings form give x = main form left
			// + 300.
			int x = topForm.Location.X + ((topForm.Width - formFirSet.Width) >> 1);
			int y = topForm.Location.Y + ((topForm.Height - formFirSet.Height) >> 1);
			formFirSet.Location = new Point(x, y);
			formFirSet.TopLevel = true;
			formFirSet.Show();
			formFirSet.BringToFront();
		}

		protected void ListBox_fcode_SelectedIndexChanged(object sender, EventArgs e)
		{
			ListBox listBox = (ListBox)sender;
			// A negative SelectedIndex, meaning no item is selected, is ignored.
			if (listBox.SelectedIndex < 0) return;
			btn_fcode.Focus();
			listBox.Hide();
			listBox.Refresh();
			if (TimeIndex < 0)
			{
				return;
			}
			float code = 0f;
			// The selected item's text is mapped back to a code with the converter that matches
			// the list built in Btn_code_Click.
			string name = listBox_code.Text;
			if (TimeIndex < fn.CountFt)
			{
				code = (int)FilterName.NameToCode(name);
			}
			else if (TimeIndex < fn.CountFt + 2 && fn is OutPutPara)
			{
				code = (int)FilterName.NameToHLCCode(name);
			}
			else if (TimeIndex == fn.CountFt + 2 && fn is OutPutPara)
			{
				code = (int)FilterName.NameToCode(name);
			}
			// If no branch matched, code stays 0 and is still passed to SetCode.
			SetCode(EventSource.First_, code);
		}

		/// <summary>
		/// Moving the pointer off the list closes it without choosing anything.
		/// </summary>
		protected void ListBox_focde_MouseLeave(object sender, EventArgs e)
		{
			ListBox listBox = (ListBox)sender;
			btn_fcode.Focus();
			listBox.Hide();
			listBox.Refresh();
		}

		/// <summary>
		/// A left press picks a cursor or a filter curve on the graph. A right press opens a copy
		/// and paste menu.
		/// </summary>
		protected void Contr_MouseDown(object sender, MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					// A hit on a cursor wins over a hit on a filter curve.
					if (sumWave.Cursor_MouseDown_FindCursor(e))
					{
						ReDraw();
						return;
					}
					int index = sumWave.Cursor_MouseDown_FindFt(e);
					if (index != -1)
					{
						labelDelay.Focus();
						SetIndex(EventSource.First_, index);
					}
					break;
				case MouseButtons.Right:
					Point location = new Point(0, 0);
					location.Offset(e.Location);
					// e.Location is relative to pw, so pw.Location is added to place the menu in
					// form coordinates.
					location.Offset(pw.Location);
					// A new menu is built for each right press, so paste is checked against the
					// stored object at that moment.
					RightMenu menu = new RightMenu();
					menu.Add(Resource.OpCopy, new EventHandler(Menu_Click));
					menu.Add(Resource.OpPaste, new EventHandler(Menu_Click));
					object past = GetPast();
					if (isOutPara)
					{
						// The menu checks with "is", so derived types also enable paste, unlike
						// the exact type match used for btnPast.
						menu.Items[1].Enabled = past is OutPutPara;
					}
					else
					{
						menu.Items[1].Enabled = past is InAPara;
					}
					menu.Show(this, location);
					break;
			}
		}

		/// <summary>
		/// The last move is applied before the cursor is released, and the graph is redrawn without
		/// the drag state.
		/// </summary>
		protected void Contr_MouseUp(object sender, MouseEventArgs e)
		{
			Contr_Move(sender, e);
			sumWave.Cursor_MouseUp();
			ReDraw();
		}

		protected void Contr_MouseMove(object sender, MouseEventArgs e)
		{
			Contr_Move(sender, e);
		}

		/// <summary>
		/// Cursor_Move edits the filter through the reference within ftLimit. When it moves, the
		/// panels follow and frequency, gain and Q or slope are sent out.
		/// </summary>
		protected bool Contr_Move_IIR(MouseEventArgs e, ref Filter filter)
		{
			bool moved = sumWave.Cursor_Move(ref filter, ftLimit, e);
			if (moved)
			{
				panelFreq.Value = filter.f0;
				panelGain.Value = filter.gain;
				panelQSlp.Value = filter.SlopeOrQ;
				// This is the inverse of the message encoding: EQ slots go out unchanged and the
				// others as negatives. With CountFt 10, TimeIndex 11 is sent as -2.
				int index = TimeIndex < fn.CountFt ? TimeIndex : -TimeIndex - 1 + fn.CountFt;
				P2P p2p = new P2P(MsgSource);
				ThreeValueMessage<int, int, float> message = new ThreeValueMessage<int, int, float>(chan, index, filter.f0);
				// The three messages are handled synchronously, in order, on the calling thread.
				MessageEvent?.Invoke(p2p, MSG_TYPE.PEQ_FTF0, message);
				message = new ThreeValueMessage<int, int, float>(chan, index, filter.gain);
				MessageEvent?.Invoke(p2p, MSG_TYPE.PEQ_FTGA, message);
				message = new ThreeValueMessage<int, int, float>(chan, index, filter.SlopeOrQ);
				MessageEvent?.Invoke(p2p, MSG_TYPE.PEQ_FTQS, message);
			}
			return moved;
		}

		/// <summary>
		/// A cut filter is dragged along frequency only, so only PEQ_FTF0 is sent.
		/// </summary>
		protected bool Contr_Move_HLC(MouseEventArgs e, ref FilterHLCBass filter)
		{
			bool moved = sumWave.Cursor_Move(ref filter, ftLimit, e);
			if (moved)
			{
				panelFreq.Value = filter.f0;
				// Uses the same negative encoding as Contr_Move_IIR.
				int index = TimeIndex < fn.CountFt ? TimeIndex : -TimeIndex - 1 + fn.CountFt;
				ThreeValueMessage<int, int, float> message = new ThreeValueMessage<int, int, float>(chan, index, filter.f0);
				P2P p2p = new P2P(MsgSource);
				MessageEvent?.Invoke(p2p, MSG_TYPE.PEQ_FTF0, message);
			}
			return moved;
		}

		/// <summary>
		/// Sends only the gain, and sends TimeIndex as is, without the negative encoding used by
		/// the IIR and cut moves.
		/// </summary>
		protected bool Contr_Move_FirDescribe(MouseEventArgs e, ref FirDescribe filter)
		{
			bool moved = sumWave.Cursor_Move(ref filter, ftLimit, e);
			if (moved)
			{
				panelGain.Value = filter.gain;
				P2P p2p = new P2P(MsgSource);
				ThreeValueMessage<int, int, float> message = new ThreeValueMessage<int, int, float>(chan, TimeIndex, filter.gain);
				MessageEvent?.Invoke(p2p, MSG_TYPE.PEQ_FTGA, message);
			}
			return moved;
		}

		/// <summary>
		/// Both frequency and gain follow the drag, but only a gain message is sent.
		/// </summary>
		protected bool Contr_Move_Contour(MouseEventArgs e, ref FilterLFContour filter)
		{
			bool moved = sumWave.Cursor_Move(ref filter, ftLimit, e);
			if (moved)
			{
				panelFreq.Value = filter.f0;
				panelGain.Value = filter.gain;
				P2P p2p = new P2P(MsgSource);
				ThreeValueMessage<int, int, float> message = new ThreeValueMessage<int, int, float>(chan, TimeIndex, filter.gain);
				MessageEvent?.Invoke(p2p, MSG_TYPE.PEQ_FTGA, message);
			}
			return moved;
		}

		protected bool Contr_Move_Factor(MouseEventArgs e, ref FilterZoomFactor filter)
		{
			bool moved = sumWave.Cursor_Move(ref filter, ftLimit, e);
			if (moved)
			{
				panelGain.Value = filter.gain;
				P2P p2p = new P2P(MsgSource);
				ThreeValueMessage<int, int, float> message = new ThreeValueMessage<int, int, float>(chan, TimeIndex, filter.gain);
				MessageEvent?.Invoke(p2p, MSG_TYPE.PEQ_FTGA, message);
			}
			return moved;
		}

		/// <summary>
		/// Empty here. Contr_MouseMove and Contr_MouseUp call it on each mouse event.
		/// </summary>
		protected virtual void Contr_Move(object sender, MouseEventArgs e)
		{
		}

		/// <summary>
		/// Copy sends a clone of fn to the subscriber. Paste asks for the stored object and applies
		/// it.
		/// </summary>
		protected void Menu_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			P2P p2p = new P2P(MsgSource);
			// Items are matched by their localized text, so this must use the same Resource
			// strings as the menu built in Contr_MouseDown.
			if (item.Text == Resource.OpCopy)
			{
				// The clone is cast to ChanPara, so the stored copy has the same form as what
				// BtnCopy_Click sends.
				ChanPara copy = (ChanPara)fn.Clone();
				MessageEvent?.Invoke(p2p, MSG_TYPE.COPY, new OneValueMessage<object>(copy));
				return;
			}
			if (item.Text == Resource.OpPaste)
			{
				OneValueMessage<object> message = new OneValueMessage<object>(null);
				MessageEvent?.Invoke(p2p, MSG_TYPE.PAST, message);
				// Pasting from the menu goes through SetPastPEQ, while the button goes through
				// SetPast.
				SetPastPEQ(EventSource.Msg, message.value);
			}
		}

		/// <summary>
		/// Parent must be a TabPage. Busy is set before the queued work runs, so repeated calls
		/// queue it only once. A single overlay panel is created and reused, and the last Form
		/// found on the page is hidden.
		/// </summary>
		public void BusyShow()
		{
			if (Busy)
			{
				return;
			}
			// Busy is set here on the calling thread, not inside the queued work.
			Busy = true;
			TabPage page = Parent as TabPage;
			page.BeginInvoke(new Action(() =>
			{
				Form form = null;
				TransparentPanel busyPanel = null;
				foreach (Control control in page.Controls)
				{
					TransparentPanel panel = control as TransparentPanel;
					if (panel != null)
					{
						busyPanel = panel;
					}
					Form childForm = control as Form;
					if (childForm != null)
					{
						form = childForm;
					}
				}
				if (busyPanel == null)
				{
					busyPanel = new TransparentPanel
					{
						Opacity = 225,
						Text = "Device Busy",
						Font = new Font("Utsaah", 100f, FontStyle.Bold),
						Location = new Point(0, 0)
					};
					page.Controls.Add(busyPanel);
				}
				// The overlay covers the page less a border. A 1020 by 640 page gives 1010 by 602.
				busyPanel.Size = new Size(page.Width - 10, page.Height - 30 - 8);
				busyPanel.BringToFront();
				busyPanel.Visible = true;
				form.Visible = false;
				page.Refresh();
			}));
		}

		/// <summary>
		/// Relies on the overlay that BusyShow created on the same page.
		/// </summary>
		public void BusyHide()
		{
			if (!Busy)
			{
				return;
			}
			// Cleared before the queued work runs, mirroring BusyShow.
			Busy = false;
			TabPage page = Parent as TabPage;
			page.BeginInvoke(new Action(() =>
			{
				Form form = null;
				TransparentPanel busyPanel = null;
				foreach (Control control in page.Controls)
				{
					TransparentPanel panel = control as TransparentPanel;
					if (panel != null)
					{
						busyPanel = panel;
					}
					Form childForm = control as Form;
					if (childForm != null)
					{
						form = childForm;
					}
				}
				busyPanel.Visible = false;
				form.Visible = true;
				page.Refresh();
			}));
		}

		/// <summary>
		/// Wired to SizeChanged. It allows redraws again and lays out for the new size.
		/// </summary>
		public void Form1_SizeChanged(object sender, EventArgs e)
		{
			enReDraw = true;
			ControlUpdata();
		}

		/// <summary>
		/// Serialises fn for this channel. GetBytes also chooses the file type through the
		/// reference.
		/// </summary>
		protected void BtnExpt_Click(object sender, EventArgs e)
		{
			byte[] data = null;
			ImExportBinary exporter = new ImExportBinary();
			ExportBlock.GetBytes(fn, chan, false, ref data, ref exporter.type);
			exporter.tag = data;
			exporter.Export();
		}

		/// <summary>
		/// Asks for the same file type as export. A cancelled import, empty data or data that fails
		/// to parse ends quietly, and a parsed ChanPara is applied through SetPast.
		/// </summary>
		protected void BtnImpt_Click(object sender, EventArgs e)
		{
			ImExportBinary importer = new ImExportBinary();
			ExportBlock.GetType(fn, false, ref importer.type);
			if (!importer.Import())
			{
				return;
			}
			if (importer.tag == null)
			{
				return;
			}
			// The flag passed is the opposite of isOutPara, so input and output data are parsed
			// differently.
			ChanPara para = ExportBlock.ArrayToData((byte[])importer.tag, !isOutPara);
			if (para == null)
			{
				return;
			}
			SetPast(EventSource.Msg, para);
		}

		/// <summary>
		/// Sends a clone, so later edits here do not change the stored copy.
		/// </summary>
		protected void BtnCopy_Click(object sender, EventArgs e)
		{
			P2P p2p = new P2P(MsgSource);
			MessageEvent?.Invoke(p2p, MSG_TYPE.COPY, new OneValueMessage<object>(fn.Clone()));
		}

		/// <summary>
		/// Asks the subscriber for the stored object. SetPast receives null when nothing answers.
		/// </summary>
		protected void BtnPast_Click(object sender, EventArgs e)
		{
			P2P p2p = new P2P(MsgSource);
			OneValueMessage<object> message = new OneValueMessage<object>(null);
			MessageEvent?.Invoke(p2p, MSG_TYPE.PAST, message);
			SetPast(EventSource.Msg, message.value);
		}

		/// <summary>
		/// Opens the view settings panel inside this form, sends it the current axis ranges and
		/// routes its replies to MessageProcess.
		/// </summary>
		protected void BtnViewSet_Click(object sender, EventArgs e)
		{
			if (formViewSet == null || formViewSet.IsDisposed)
			{
				formViewSet = new FormViewSet();
			}
			// Places the bottom of the panel at y 591 in this form.
			formViewSet.Location = new Point(8, 591 - formViewSet.Size.Height);
			formViewSet.TopLevel = false;
			formViewSet.Parent = this;
			formViewSet.BringToFront();
			// The axis values are truncated to whole numbers, so 25000 and 10 pass through
			// unchanged but fractions are lost.
			OneValueMessage<ViewSetPara> message = new OneValueMessage<ViewSetPara>(new ViewSetPara
			{
				Gain_Max = (int)pw.YLMax,
				Gain_Min = (int)pw.YLMin,
				PhaseMax = (int)pw.YRMax,
				PhaseMin = (int)pw.YRMin,
				FrequMax = (int)pw.AxisMax,
				FrequMin = (int)pw.AxisMin
			});
			formViewSet.MessageProcess(null, MSG_TYPE.VIEW_SET_PARA, message);
			// Assigned rather than added, so reopening the form leaves a single handler.
			formViewSet.MessageEvent = new UserBaseMsgEvent(MessageProcess);
			formViewSet.Show();
		}

		/// <summary>
		/// The option panel gets eo and Draw. Draw recomputes the sum for the channel it is given
		/// and redraws.
		/// </summary>
		protected void BtnViewOption_Click(object sender, EventArgs e)
		{
			if (formViewOption == null || formViewOption.IsDisposed)
			{
				formViewOption = new FormViewOption(eo, new ClickFunc(Draw));
			}
			formViewOption.Location = new Point(8, 591 - formViewOption.Size.Height);
			formViewOption.TopLevel = false;
			formViewOption.Parent = this;
			formViewOption.BringToFront();
			formViewOption.Show();
		}

		protected void FormViewOptionLeave(object sender, EventArgs e)
		{
			// Disposed on leave, so the next click creates a new one.
			formViewOption.Dispose();
			formViewOption = null;
		}

		/// <summary>
		/// Asks the group model to store a preset.
		/// </summary>
		protected void BtnStore_Click(object sender, EventArgs e)
		{
			fm.StorePreset();
		}

		/// <summary>
		/// Disposes the designer components container along with the form.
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
		/// Creates and arranges every control. init then switches the graph axes on, and
		/// ChangeLanguage later replaces most of the captions set here.
		/// </summary>
		protected void InitializeComponent()
		{
			components = new Container();
			listBox_code = new ListBox();
			btnExpt = new Button();
			btnImpt = new Button();
			labelDelay = new Label();
			btnViewOption = new Button();
			btnReset = new Button();
			btnCopy = new Button();
			btnPast = new Button();
			panelLeft = new Panel();
			btnViewSet = new Button();
			btnStore = new ButtonCheck();
			btnBypass = new ButtonCheck();
			btnMute = new ButtonCheck();
			btnPhase = new ButtonCheck();
			panelAv__ = new PanelBtnUion();
			panelDelM = new PanelBtnUion();
			panelDelS = new PanelBtnUion();
			panelFadr = new PictureBoxFader();
			panelFilter = new PanelFilter();
			groupBoxDel = new GroupBoxEx(components);
			btn_enable = new ButtonCheck();
			btnFIRImpt = new Button();
			btnFIRExpt = new Button();
			labelQVal = new Label();
			labelGain = new Label();
			labelSlop = new Label();
			labelType = new Label();
			labelFreq = new Label();
			panelQSlp = new PanelBtnUion();
			panelGain = new PanelBtnUion();
			panelFreq = new PanelBtnUion();
			btn_fcode = new Button();
			pw = new PictureBoxFilter();
			panelLeft.SuspendLayout();
			((ISupportInitialize)panelFadr).BeginInit();
			groupBoxDel.SuspendLayout();
			((ISupportInitialize)pw).BeginInit();
			SuspendLayout();
			// listBox_code
			listBox_code.Anchor = AnchorStyles.Bottom;
			listBox_code.BackColor = Color.FromArgb(76, 83, 95);
			listBox_code.BorderStyle = BorderStyle.None;
			listBox_code.Font = new Font("微软雅黑", 10f);
			listBox_code.ForeColor = Color.LightGray;
			listBox_code.FormattingEnabled = true;
			listBox_code.ItemHeight = 19;
			listBox_code.Items.AddRange(new object[] { "AllPass", "BandPass", "BandStop", "HighPass", "HighShelving", "LowPass", "LowShelving", "Peaking" });
			listBox_code.Location = new Point(435, 367);
			listBox_code.Name = "listBox_code";
			listBox_code.Size = new Size(110, 152);
			listBox_code.TabIndex = 10;
			listBox_code.Visible = false;
			listBox_code.SelectedIndexChanged += new EventHandler(ListBox_fcode_SelectedIndexChanged);
			listBox_code.MouseLeave += new EventHandler(ListBox_focde_MouseLeave);
			// btnExpt
			btnExpt.BackColor = Color.FromArgb(76, 83, 95);
			btnExpt.FlatAppearance.BorderColor = Color.FromArgb(56, 63, 75);
			btnExpt.FlatAppearance.BorderSize = 0;
			btnExpt.FlatAppearance.MouseDownBackColor = Color.FromArgb(56, 63, 75);
			btnExpt.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 95);
			btnExpt.FlatStyle = FlatStyle.Flat;
			btnExpt.Font = new Font("微软雅黑", 11.25f);
			btnExpt.ForeColor = Color.LightGray;
			btnExpt.Location = new Point(122, 189);
			btnExpt.Margin = new Padding(0);
			btnExpt.Name = "btnExpt";
			btnExpt.Size = new Size(113, 26);
			btnExpt.TabIndex = 113;
			btnExpt.Text = "导出";
			btnExpt.UseVisualStyleBackColor = false;
			btnExpt.Click += new EventHandler(BtnExpt_Click);
			// btnImpt
			btnImpt.BackColor = Color.FromArgb(76, 83, 95);
			btnImpt.FlatAppearance.BorderColor = Color.FromArgb(56, 63, 75);
			btnImpt.FlatAppearance.BorderSize = 0;
			btnImpt.FlatAppearance.MouseDownBackColor = Color.FromArgb(56, 63, 75);
			btnImpt.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 95);
			btnImpt.FlatStyle = FlatStyle.Flat;
			btnImpt.Font = new Font("微软雅黑", 11.25f);
			btnImpt.ForeColor = Color.LightGray;
			btnImpt.Location = new Point(122, 156);
			btnImpt.Margin = new Padding(0);
			btnImpt.Name = "btnImpt";
			btnImpt.Size = new Size(113, 26);
			btnImpt.TabIndex = 111;
			btnImpt.Text = "导入";
			btnImpt.UseVisualStyleBackColor = false;
			btnImpt.Click += new EventHandler(BtnImpt_Click);
			// labelDelay
			labelDelay.AutoSize = true;
			labelDelay.Font = new Font("微软雅黑", 11.25f);
			labelDelay.ForeColor = Color.LightGray;
			labelDelay.Location = new Point(161, 2);
			labelDelay.Name = "labelDelay";
			labelDelay.Size = new Size(39, 20);
			labelDelay.TabIndex = 59;
			labelDelay.Text = "延迟";
			// btnViewOption
			btnViewOption.BackColor = Color.FromArgb(76, 83, 95);
			btnViewOption.FlatAppearance.BorderColor = Color.FromArgb(56, 63, 75);
			btnViewOption.FlatAppearance.BorderSize = 0;
			btnViewOption.FlatAppearance.MouseDownBackColor = Color.FromArgb(56, 63, 75);
			btnViewOption.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 95);
			btnViewOption.FlatStyle = FlatStyle.Flat;
			btnViewOption.Font = new Font("微软雅黑", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 134);
			btnViewOption.ForeColor = Color.LightGray;
			btnViewOption.Location = new Point(122, 222);
			btnViewOption.Margin = new Padding(0);
			btnViewOption.Name = "btnViewOption";
			btnViewOption.Size = new Size(113, 26);
			btnViewOption.TabIndex = 115;
			btnViewOption.Text = "视图选项";
			btnViewOption.UseVisualStyleBackColor = false;
			btnViewOption.Click += new EventHandler(BtnViewOption_Click);
			// btnReset
			btnReset.BackColor = Color.FromArgb(76, 83, 95);
			btnReset.FlatAppearance.BorderColor = Color.FromArgb(56, 63, 75);
			btnReset.FlatAppearance.BorderSize = 0;
			btnReset.FlatAppearance.MouseDownBackColor = Color.FromArgb(56, 63, 75);
			btnReset.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 95);
			btnReset.FlatStyle = FlatStyle.Flat;
			btnReset.Font = new Font("宋体", 16f);
			btnReset.ForeColor = Color.LightGray;
			btnReset.Location = new Point(2, 114);
			btnReset.Name = "btnReset";
			btnReset.Size = new Size(113, 35);
			btnReset.TabIndex = 105;
			btnReset.Text = "复位";
			btnReset.UseVisualStyleBackColor = false;
			btnReset.Click += new EventHandler(BtnReset_Click);
			// btnCopy
			btnCopy.BackColor = Color.FromArgb(76, 83, 95);
			btnCopy.FlatAppearance.BorderColor = Color.FromArgb(56, 63, 75);
			btnCopy.FlatAppearance.BorderSize = 0;
			btnCopy.FlatAppearance.MouseDownBackColor = Color.FromArgb(56, 63, 75);
			btnCopy.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 95);
			btnCopy.FlatStyle = FlatStyle.Flat;
			btnCopy.Font = new Font("微软雅黑", 11.25f);
			btnCopy.ForeColor = Color.LightGray;
			btnCopy.Location = new Point(2, 156);
			btnCopy.Name = "btnCopy";
			btnCopy.Size = new Size(113, 26);
			btnCopy.TabIndex = 110;
			btnCopy.Text = "复制";
			btnCopy.UseVisualStyleBackColor = false;
			btnCopy.Click += new EventHandler(BtnCopy_Click);
			// btnPast
			btnPast.BackColor = Color.FromArgb(76, 83, 95);
			btnPast.Enabled = false;
			btnPast.FlatAppearance.BorderColor = Color.FromArgb(56, 63, 75);
			btnPast.FlatAppearance.BorderSize = 0;
			btnPast.FlatAppearance.MouseDownBackColor = Color.FromArgb(56, 63, 75);
			btnPast.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 95);
			btnPast.FlatStyle = FlatStyle.Flat;
			btnPast.Font = new Font("微软雅黑", 11.25f);
			btnPast.ForeColor = Color.LightGray;
			btnPast.Location = new Point(2, 189);
			btnPast.Name = "btnPast";
			btnPast.Size = new Size(113, 26);
			btnPast.TabIndex = 112;
			btnPast.Text = "粘贴";
			btnPast.UseVisualStyleBackColor = false;
			btnPast.Click += new EventHandler(BtnPast_Click);
			// panelLeft
			panelLeft.Controls.Add(btnViewSet);
			panelLeft.Controls.Add(btnViewOption);
			panelLeft.Controls.Add(btnPast);
			panelLeft.Controls.Add(btnStore);
			panelLeft.Controls.Add(btnCopy);
			panelLeft.Controls.Add(btnExpt);
			panelLeft.Controls.Add(btnBypass);
			panelLeft.Controls.Add(btnMute);
			panelLeft.Controls.Add(btnReset);
			panelLeft.Controls.Add(btnPhase);
			panelLeft.Controls.Add(btnImpt);
			panelLeft.Controls.Add(panelAv__);
			panelLeft.Controls.Add(panelDelM);
			panelLeft.Controls.Add(panelDelS);
			panelLeft.Controls.Add(labelDelay);
			panelLeft.Location = new Point(5, 280);
			panelLeft.Margin = new Padding(0);
			panelLeft.Name = "panelLeft";
			panelLeft.Size = new Size(240, 282);
			panelLeft.TabIndex = 301;
			// btnViewSet
			btnViewSet.BackColor = Color.FromArgb(76, 83, 95);
			btnViewSet.FlatAppearance.BorderColor = Color.FromArgb(56, 63, 75);
			btnViewSet.FlatAppearance.BorderSize = 0;
			btnViewSet.FlatAppearance.MouseDownBackColor = Color.FromArgb(56, 63, 75);
			btnViewSet.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 95);
			btnViewSet.FlatStyle = FlatStyle.Flat;
			btnViewSet.Font = new Font("微软雅黑", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 134);
			btnViewSet.ForeColor = Color.LightGray;
			btnViewSet.Location = new Point(2, 222);
			btnViewSet.Margin = new Padding(0);
			btnViewSet.Name = "btnViewSet";
			btnViewSet.Size = new Size(113, 26);
			btnViewSet.TabIndex = 114;
			btnViewSet.Text = "视图设置";
			btnViewSet.UseVisualStyleBackColor = false;
			btnViewSet.Click += new EventHandler(BtnViewSet_Click);
			// btnStore
			btnStore.BackColor = Color.FromArgb(76, 83, 90);
			btnStore.Checked = false;
			btnStore.CheckedColor = Color.FromArgb(0, 127, 0);
			btnStore.FlatAppearance.BorderColor = Color.FromArgb(76, 83, 90);
			btnStore.FlatAppearance.BorderSize = 0;
			btnStore.FlatAppearance.MouseDownBackColor = Color.FromArgb(76, 83, 90);
			btnStore.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 90);
			btnStore.FlatStyle = FlatStyle.Flat;
			btnStore.Font = new Font("微软雅黑", 11.25f);
			btnStore.ForeColor = Color.LightGray;
			btnStore.ImeMode = ImeMode.NoControl;
			btnStore.Location = new Point(2, 254);
			btnStore.Margin = new Padding(5);
			btnStore.Name = "btnStore";
			btnStore.Size = new Size(113, 25);
			btnStore.TabIndex = 120;
			btnStore.TabStop = false;
			btnStore.Text = "保存预设";
			btnStore.UnCheckColor = Color.FromArgb(76, 83, 90);
			btnStore.UseMnemonic = false;
			btnStore.UseVisualStyleBackColor = false;
			btnStore.Click += new EventHandler(BtnStore_Click);
			// btnBypass
			btnBypass.BackColor = Color.FromArgb(76, 83, 85);
			btnBypass.Checked = false;
			btnBypass.CheckedColor = Color.FromArgb(0, 127, 0);
			btnBypass.FlatAppearance.BorderColor = Color.FromArgb(76, 83, 85);
			btnBypass.FlatAppearance.BorderSize = 0;
			btnBypass.FlatAppearance.MouseDownBackColor = Color.FromArgb(76, 83, 85);
			btnBypass.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 85);
			btnBypass.FlatStyle = FlatStyle.Flat;
			btnBypass.Font = new Font("宋体", 16f);
			btnBypass.ForeColor = Color.LightGray;
			btnBypass.Location = new Point(122, 114);
			btnBypass.Name = "btnBypass";
			btnBypass.Size = new Size(113, 35);
			btnBypass.TabIndex = 106;
			btnBypass.Text = "ByPass";
			btnBypass.UnCheckColor = Color.FromArgb(76, 83, 85);
			btnBypass.UseVisualStyleBackColor = false;
			btnBypass.Click += new EventHandler(BtnBypass_Click);
			// btnMute
			btnMute.BackColor = Color.FromArgb(88, 53, 53);
			btnMute.Checked = false;
			btnMute.CheckedColor = Color.FromArgb(192, 43, 45);
			btnMute.FlatAppearance.BorderColor = Color.FromArgb(88, 53, 53);
			btnMute.FlatAppearance.BorderSize = 0;
			btnMute.FlatAppearance.MouseDownBackColor = Color.FromArgb(88, 53, 53);
			btnMute.FlatAppearance.MouseOverBackColor = Color.FromArgb(88, 53, 53);
			btnMute.FlatStyle = FlatStyle.Flat;
			btnMute.Font = new Font("宋体", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 134);
			btnMute.ForeColor = Color.LightGray;
			btnMute.Location = new Point(2, 71);
			btnMute.Name = "btnMute";
			btnMute.Size = new Size(55, 35);
			btnMute.TabIndex = 102;
			btnMute.Text = "静音";
			btnMute.UnCheckColor = Color.FromArgb(88, 53, 53);
			btnMute.UseVisualStyleBackColor = false;
			btnMute.Click += new EventHandler(ButtonMute_Click);
			// btnPhase
			btnPhase.BackColor = Color.FromArgb(94, 93, 70);
			btnPhase.Checked = false;
			btnPhase.CheckedColor = Color.FromArgb(182, 186, 64);
			btnPhase.FlatAppearance.BorderColor = Color.FromArgb(94, 93, 70);
			btnPhase.FlatAppearance.BorderSize = 0;
			btnPhase.FlatAppearance.MouseDownBackColor = Color.FromArgb(94, 93, 70);
			btnPhase.FlatAppearance.MouseOverBackColor = Color.FromArgb(94, 93, 70);
			btnPhase.FlatStyle = FlatStyle.Flat;
			btnPhase.Font = new Font("宋体", 16f);
			btnPhase.ForeColor = Color.LightGray;
			btnPhase.Location = new Point(60, 71);
			btnPhase.Name = "btnPhase";
			btnPhase.Size = new Size(55, 35);
			btnPhase.TabIndex = 103;
			btnPhase.Text = "Φ";
			btnPhase.UnCheckColor = Color.FromArgb(94, 93, 70);
			btnPhase.UseVisualStyleBackColor = false;
			btnPhase.Click += new EventHandler(ButtonPhase_Click);
			// panelAv__
			panelAv__.Av = 1f;
			panelAv__.BackColor = Color.FromArgb(76, 83, 85);
			panelAv__.Code = 0;
			panelAv__.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			panelAv__.ForeColor = SystemColors.ControlLightLight;
			panelAv__.Location = new Point(2, 27);
			panelAv__.Margin = new Padding(0);
			panelAv__.Name = "panelAv__";
			panelAv__.Size = new Size(113, 35);
			panelAv__.StepType = 0;
			panelAv__.TabIndex = 100;
			panelAv__.TabStop = false;
			panelAv__.Value = 0f;
			// panelDelM
			panelDelM.Av = 1f;
			panelDelM.BackColor = Color.FromArgb(76, 83, 85);
			panelDelM.Code = 0;
			panelDelM.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			panelDelM.ForeColor = SystemColors.ControlLightLight;
			panelDelM.Location = new Point(122, 71);
			panelDelM.Margin = new Padding(0);
			panelDelM.Name = "panelDelM";
			panelDelM.Size = new Size(113, 35);
			panelDelM.StepType = 0;
			panelDelM.TabIndex = 104;
			panelDelM.TabStop = false;
			panelDelM.Value = 0f;
			// panelDelS
			panelDelS.Av = 1f;
			panelDelS.BackColor = Color.FromArgb(76, 83, 85);
			panelDelS.Code = 0;
			panelDelS.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			panelDelS.ForeColor = SystemColors.ControlLightLight;
			panelDelS.Location = new Point(122, 27);
			panelDelS.Margin = new Padding(0);
			panelDelS.Name = "panelDelS";
			panelDelS.Size = new Size(113, 35);
			panelDelS.StepType = 0;
			panelDelS.TabIndex = 104;
			panelDelS.TabStop = false;
			panelDelS.Value = 0f;
			// panelFadr
			panelFadr.Bili = 1f;
			panelFadr.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			panelFadr.ForeColor = Color.LightGray;
			panelFadr.Location = new Point(7, 12);
			panelFadr.MinimumSize = new Size(80, 152);
			panelFadr.Name = "panelFadr";
			panelFadr.Size = new Size(113, 263);
			panelFadr.TabIndex = 302;
			panelFadr.Value = 0f;
			// panelFilter
			panelFilter.Location = new Point(250, 415);
			panelFilter.Name = "panelFilter";
			panelFilter.Size = new Size(750, 72);
			panelFilter.TabIndex = 200;
			// groupBoxDel
			groupBoxDel.BackColor = Color.FromArgb(28, 27, 23);
			groupBoxDel.BorderColor = Color.Gray;
			groupBoxDel.Controls.Add(btn_enable);
			groupBoxDel.Controls.Add(btnFIRImpt);
			groupBoxDel.Controls.Add(btnFIRExpt);
			groupBoxDel.Controls.Add(labelQVal);
			groupBoxDel.Controls.Add(labelGain);
			groupBoxDel.Controls.Add(labelSlop);
			groupBoxDel.Controls.Add(labelType);
			groupBoxDel.Controls.Add(labelFreq);
			groupBoxDel.Controls.Add(panelQSlp);
			groupBoxDel.Controls.Add(panelGain);
			groupBoxDel.Controls.Add(panelFreq);
			groupBoxDel.Controls.Add(btn_fcode);
			groupBoxDel.Location = new Point(250, 490);
			groupBoxDel.Name = "groupBoxDel";
			groupBoxDel.Size = new Size(750, 70);
			groupBoxDel.TabIndex = 300;
			groupBoxDel.TabStop = false;
			// btn_enable
			btn_enable.Anchor = AnchorStyles.Bottom;
			btn_enable.BackColor = Color.FromArgb(76, 83, 85);
			btn_enable.Checked = false;
			btn_enable.CheckedColor = Color.FromArgb(0, 127, 0);
			btn_enable.FlatAppearance.BorderColor = Color.FromArgb(76, 83, 85);
			btn_enable.FlatAppearance.MouseDownBackColor = Color.FromArgb(76, 83, 85);
			btn_enable.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 85);
			btn_enable.FlatStyle = FlatStyle.Flat;
			btn_enable.Font = new Font("微软雅黑", 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
			btn_enable.ForeColor = Color.LightGray;
			btn_enable.Location = new Point(55, 29);
			btn_enable.Name = "btn_enable";
			btn_enable.Size = new Size(110, 35);
			btn_enable.TabIndex = 20;
			btn_enable.UnCheckColor = Color.FromArgb(76, 83, 85);
			btn_enable.UseVisualStyleBackColor = false;
			btn_enable.Visible = false;
			btn_enable.Click += new EventHandler(Btn_enable_Click);
			// btnFIRImpt
			btnFIRImpt.Anchor = AnchorStyles.Bottom;
			btnFIRImpt.BackColor = Color.FromArgb(76, 83, 95);
			btnFIRImpt.FlatAppearance.BorderColor = Color.FromArgb(76, 83, 95);
			btnFIRImpt.FlatAppearance.BorderSize = 0;
			btnFIRImpt.FlatAppearance.MouseDownBackColor = Color.FromArgb(56, 63, 75);
			btnFIRImpt.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 95);
			btnFIRImpt.FlatStyle = FlatStyle.Flat;
			btnFIRImpt.Font = new Font("黑体", 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
			btnFIRImpt.ForeColor = Color.LightGray;
			btnFIRImpt.Location = new Point(445, 29);
			btnFIRImpt.Name = "btnFIRImpt";
			btnFIRImpt.Size = new Size(110, 35);
			btnFIRImpt.TabIndex = 64;
			btnFIRImpt.Text = "FIR 导入";
			btnFIRImpt.UseVisualStyleBackColor = false;
			btnFIRImpt.Visible = false;
			btnFIRImpt.Click += new EventHandler(BtnFirSetting_Click);
			// btnFIRExpt
			btnFIRExpt.Anchor = AnchorStyles.Bottom;
			btnFIRExpt.BackColor = Color.FromArgb(76, 83, 95);
			btnFIRExpt.FlatAppearance.BorderColor = Color.FromArgb(76, 83, 95);
			btnFIRExpt.FlatAppearance.BorderSize = 0;
			btnFIRExpt.FlatAppearance.MouseDownBackColor = Color.FromArgb(56, 63, 75);
			btnFIRExpt.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 95);
			btnFIRExpt.FlatStyle = FlatStyle.Flat;
			btnFIRExpt.Font = new Font("黑体", 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
			btnFIRExpt.ForeColor = Color.LightGray;
			btnFIRExpt.Location = new Point(575, 29);
			btnFIRExpt.Name = "btnFIRExpt";
			btnFIRExpt.Size = new Size(110, 35);
			btnFIRExpt.TabIndex = 64;
			btnFIRExpt.Text = "FIR 导出";
			btnFIRExpt.UseVisualStyleBackColor = false;
			btnFIRExpt.Visible = false;
			btnFIRExpt.Click += new EventHandler(BtnFIRExport_Click);
			// labelQVal
			labelQVal.Anchor = AnchorStyles.Bottom;
			labelQVal.AutoSize = true;
			labelQVal.ForeColor = Color.LightGray;
			labelQVal.Location = new Point(492, 8);
			labelQVal.Name = "labelQVal";
			labelQVal.Size = new Size(30, 17);
			labelQVal.TabIndex = 48;
			labelQVal.Text = "Q值";
			labelQVal.Visible = false;
			// labelGain
			labelGain.Anchor = AnchorStyles.Bottom;
			labelGain.AutoSize = true;
			labelGain.ForeColor = Color.LightGray;
			labelGain.Location = new Point(607, 8);
			labelGain.Name = "labelGain";
			labelGain.Size = new Size(52, 17);
			labelGain.TabIndex = 47;
			labelGain.Text = "增益 dB";
			labelGain.Visible = false;
			// labelSlop
			labelSlop.Anchor = AnchorStyles.Bottom;
			labelSlop.AutoSize = true;
			labelSlop.ForeColor = Color.LightGray;
			labelSlop.Location = new Point(475, 8);
			labelSlop.Name = "labelSlop";
			labelSlop.Size = new Size(54, 17);
			labelSlop.TabIndex = 46;
			labelSlop.Text = "斜率 oct";
			labelSlop.Visible = false;
			// labelType
			labelType.Anchor = AnchorStyles.Bottom;
			labelType.AutoSize = true;
			labelType.ForeColor = Color.LightGray;
			labelType.Location = new Point(227, 8);
			labelType.Name = "labelType";
			labelType.Size = new Size(32, 17);
			labelType.TabIndex = 44;
			labelType.Text = "类型";
			labelType.Visible = false;
			// labelFreq
			labelFreq.Anchor = AnchorStyles.Bottom;
			labelFreq.AutoSize = true;
			labelFreq.ForeColor = Color.LightGray;
			labelFreq.Location = new Point(357, 8);
			labelFreq.Name = "labelFreq";
			labelFreq.Size = new Size(32, 17);
			labelFreq.TabIndex = 45;
			labelFreq.Text = "频率";
			labelFreq.Visible = false;
			// panelQSlp
			panelQSlp.Av = 1f;
			panelQSlp.BackColor = Color.FromArgb(76, 83, 85);
			panelQSlp.Code = 0;
			panelQSlp.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			panelQSlp.ForeColor = SystemColors.ControlLightLight;
			panelQSlp.Location = new Point(445, 29);
			panelQSlp.Margin = new Padding(0);
			panelQSlp.Name = "panelQSlp";
			panelQSlp.Size = new Size(113, 35);
			panelQSlp.StepType = 0;
			panelQSlp.TabIndex = 301;
			panelQSlp.TabStop = false;
			panelQSlp.Value = 0f;
			// panelGain
			panelGain.Av = 1f;
			panelGain.BackColor = Color.FromArgb(76, 83, 85);
			panelGain.Code = 0;
			panelGain.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			panelGain.ForeColor = SystemColors.ControlLightLight;
			panelGain.Location = new Point(575, 29);
			panelGain.Margin = new Padding(0);
			panelGain.Name = "panelGain";
			panelGain.Size = new Size(113, 35);
			panelGain.StepType = 0;
			panelGain.TabIndex = 302;
			panelGain.TabStop = false;
			panelGain.Value = 0f;
			// panelFreq
			panelFreq.Av = 1f;
			panelFreq.BackColor = Color.FromArgb(76, 83, 85);
			panelFreq.Code = 0;
			panelFreq.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			panelFreq.ForeColor = SystemColors.ControlLightLight;
			panelFreq.Location = new Point(315, 29);
			panelFreq.Margin = new Padding(0);
			panelFreq.Name = "panelFreq";
			panelFreq.Size = new Size(113, 35);
			panelFreq.StepType = 0;
			panelFreq.TabIndex = 300;
			panelFreq.TabStop = false;
			panelFreq.Value = 0f;
			// btn_fcode
			btn_fcode.Anchor = AnchorStyles.Bottom;
			btn_fcode.BackColor = Color.FromArgb(76, 83, 95);
			btn_fcode.FlatAppearance.BorderColor = Color.FromArgb(76, 83, 95);
			btn_fcode.FlatAppearance.BorderSize = 0;
			btn_fcode.FlatAppearance.MouseDownBackColor = Color.FromArgb(56, 63, 75);
			btn_fcode.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 95);
			btn_fcode.FlatStyle = FlatStyle.Flat;
			btn_fcode.Font = new Font("微软雅黑", 10.5f);
			btn_fcode.ForeColor = Color.LightGray;
			btn_fcode.Location = new Point(185, 29);
			btn_fcode.Name = "btn_fcode";
			btn_fcode.Size = new Size(110, 35);
			btn_fcode.TabIndex = 21;
			btn_fcode.Text = "Peaking";
			btn_fcode.UseVisualStyleBackColor = false;
			btn_fcode.Visible = false;
			btn_fcode.Click += new EventHandler(Btn_code_Click);
			// pw
			pw.AxisAv = 0f;
			pw.AxisMax = 25000f;
			pw.AxisMin = 10f;
			pw.AxisUnit = null;
			pw.Location = new Point(250, 12);
			pw.Name = "pw";
			pw.Size = new Size(748, 400);
			pw.TabIndex = 60;
			pw.TabStop = false;
			pw.YLEn = false;
			pw.YLMax = 15f;
			pw.YLMin = -15f;
			pw.YLUnit = null;
			pw.YREn = false;
			pw.YRMax = 180f;
			pw.YRMin = -180f;
			pw.YRUnit = null;
			pw.Boder = true;
			// FormGroup
			AutoScaleMode = AutoScaleMode.None;
			AutoValidate = AutoValidate.Disable;
			BackColor = Color.FromArgb(28, 27, 23);
			BackgroundImageLayout = ImageLayout.None;
			ClientSize = new Size(1010, 590);
			ControlBox = false;
			Controls.Add(panelFadr);
			Controls.Add(listBox_code);
			Controls.Add(panelLeft);
			Controls.Add(panelFilter);
			Controls.Add(groupBoxDel);
			Controls.Add(pw);
			Cursor = Cursors.Default;
			Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			FormBorderStyle = FormBorderStyle.None;
			MaximizeBox = false;
			MinimumSize = new Size(1000, 580);
			Name = "FormGroup";
			ShowIcon = false;
			ShowInTaskbar = false;
			Tag = "";
			Text = "s";
			SizeChanged += new EventHandler(Form1_SizeChanged);
			Click += new EventHandler(FormGroup_Click);
			panelLeft.ResumeLayout(false);
			panelLeft.PerformLayout();
			((ISupportInitialize)panelFadr).EndInit();
			groupBoxDel.ResumeLayout(false);
			groupBoxDel.PerformLayout();
			((ISupportInitialize)pw).EndInit();
			ResumeLayout(false);
		}
	}
}
