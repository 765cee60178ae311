/*
 * Edits the output-channel parameters of a group in a filter window. The button index TimeIndex
 * selects what the controls act on: 0 to CountFt-1 are the PEQ filters in FtArry, the next two are
 * the high/low cut filters in FtArryHL, the one after that is the FIR, and -1 means nothing is
 * selected. Each setter moves itself onto the UI thread and writes the selected filter in
 * chanPara. It then calls GetCurve, which recomputes coefficients and the curve, redraws, and
 * sends the filter through the group's ProductInterface. The setters write into sumWave.WaveFt
 * slots laid out by InitSumWave in the same index order, so sumWave has to be set up first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
	public class FormGroupOutPut : FormGroup
	{
		protected GroupOut group;                       //分组指针
		/// <summary>
		/// Output parameter block taken from group.outPara; every index dispatch below reads
		/// CountFt, FtArryHL and fir from it.
		/// </summary>
		protected OutPutPara chanPara;                  //功放参数区

		/// <summary>
		/// The group must be a GroupOut at runtime or the cast below throws InvalidCastException.
		/// fn holds the group's chanPara, while this class's chanPara field holds the group's
		/// outPara. ParaUpdata runs before Show, so the window opens already filled.
		/// </summary>
		public FormGroupOutPut(ref GroupBass group)
		{
			fm = group;                                 //保存窗体参数
			this.group = (GroupOut)group;               //保存父分组的指针
			dest = DestGrop.OutMid;
			MsgSource = group.MsgSource;                //复制分组消息源同时过滤窗体消息源
			//设置窗体属性
			Text = group.Ident;
			fn = this.group.chanPara;
			chanPara = this.group.outPara;
			ParaUpdata();											//窗口滤波器参数初始化
			Show();
		}

		protected override void InitPanelFilter()
		{
			btnStore.Visible = true;
			// The FIR button is enabled only when the output block has a FIR.
			bool en = chanPara.fir != null;
			panelFilter.SetFilterNum(chanPara.CountFt, true, true, en);
			panelFilter.SetFilterBtn(ButtonFilter_Click, ButtonFirlter_MouseMove);
			// Captions are refreshed from the last index down; indices from CountFt up fall into
			// the cut and FIR branches of ChangeBtnTextOrg.
			for (int i = panelFilter.CountBt - 1; i >= 0; i--)
				ChangeBtnTextOrg(i);
		}

		protected override void InitSumWave()
		{
			if (sumWave == null)
				sumWave = new SumWave();
			// One wave slot per PEQ filter, two for the cut filters and one more for a FIR. For
			// example, CountFt 10 with a FIR gives 13 slots, indexed like TimeIndex.
			int cw = chanPara.CountFt + 2 + (chanPara.fir == null ? 0 : 1);

			//配置绘制合成区
			sumWave.EnSum = true;
			sumWave.EnPolygon = true;
			sumWave.Set(cw, 1, chan, pw, null, eo);	//仅第一增益显示
			sumWave.WaveCh[chan].AvGain_ = chanPara.gain.gain;
			sumWave.WaveCh[chan].AvDelay = chanPara.gain.delay;
			// Bypass is shown only when the gain block is a GainBypass with a nonzero bypass flag;
			// any other gain type leaves it false.
			sumWave.Bypass = sumWave.Bypass = chanPara.gain is GainBypass && ((GainBypass)chanPara.gain).bypass != 0;

			for (int i = 0; i < chanPara.CountFt; i++)
			{
				DspAlgorithm.CalcAB(chanPara.FtArry[i], SampleRate);
				sumWave.WaveFt[i].CalcGain(chanPara.FtArry[i]);
				// Every PEQ occupy flag is cleared here, so only the first-kind cut filters below
				// can mark PEQ filters as occupied.
				chanPara.FtArry[i].occupy = false;
			}

			int count = chanPara.CountFt;
			FilterHLC1[] hl1 = chanPara.FtArryHL as FilterHLC1[];
			if (hl1 != null)
			{
				// First-kind cut filters compute their coefficients together with the PEQ array,
				// passed by ref, and their curves are built from that array.
				DspAlgorithm.CalcAB(hl1[0], ref chanPara.FtArry, SampleRate);
				DspAlgorithm.CalcAB(hl1[1], ref chanPara.FtArry, SampleRate);
				sumWave.WaveFt[count].CalcHLCGain(hl1[0], chanPara.FtArry, ref sumWave);
				sumWave.WaveFt[count + 1].CalcHLCGain(hl1[1], chanPara.FtArry, ref sumWave);

				//选中占用界面滤波器按键
				List<int> occupy = new List<int>
											{
												hl1[0].occupy1, hl1[0].occupy2, hl1[0].occupy3, hl1[0].occupy4,
												hl1[1].occupy1, hl1[1].occupy2, hl1[1].occupy3, hl1[1].occupy4
											};
				// Entries equal to byte.MaxValue are dropped and duplicates merged before being
				// compared with PEQ indices. For example, {2, 255, 2, 5} leaves {2, 5}, so filters
				// 2 and 5 are flagged occupied and get SetBtn(i, false).
				occupy.RemoveAll(t => t == byte.MaxValue);
				occupy = occupy.Distinct().ToList();

				for (int i = 0; i < chanPara.CountFt; i++)
				{
					bool focus = occupy.Contains(i);
					chanPara.FtArry[i].occupy = focus;					//标识滤波器为占用状态
					panelFilter.SetBtn(i, !focus);
				}
				OccupyHLBtn();
			}
			else
			{
				// Second-kind cut filters are computed on their own, without the PEQ array or
				// occupy flags.
				FilterHLC2[] hl2 = chanPara.FtArryHL as FilterHLC2[];
				if (hl2 != null)
				{
					DspAlgorithm.CalcAB(hl2[0], SampleRate);
					DspAlgorithm.CalcAB(hl2[1], SampleRate);
					sumWave.WaveFt[count].CalcHLCGain(hl2[0]);
					sumWave.WaveFt[count + 1].CalcHLCGain(hl2[1]);
				}
			}

			if (chanPara.fir != null)
			{
				count = chanPara.CountFt;
				// The FIR curve sits after the two cut slots, at CountFt + 2.
				sumWave.WaveFt[count + 2].CalcGain(ref chanPara.fir, SampleRate, 1);
			}
		}

		// 设置预制值(版本变更引起)
		protected override void SetPast(EventSource es, object val)
		{
			// Off the UI thread the method re-enters itself through Invoke and the outer call
			// stops here; every setter below does the same.
			if (InvokeRequired)//转化异步调用同步
			{
				CallBackArry call = SetPast;
				Invoke(call, new[] { es, val });
				return;
			}

			//输入参数检测
			if (val == null)
				return;
			// Only a block of exactly the same runtime type as chanPara is accepted; a base or
			// derived type is ignored without a message.
			if (val.GetType() != chanPara.GetType())
				return;

			//拷贝数据
			string sUpdata;
			string sHint;
			chanPara.SetGainAndPEQ(val as ChanPara, out sUpdata, out sHint);
			// Update text comes before hint text in a single message box, shown only when the
			// joined text is non-empty.
			sHint = sUpdata + sHint;
			if (!string.IsNullOrEmpty(sHint))
				MessageBoxEx.Show(sHint);

			//学习数据填充
			ParaUpdata();

			//系统数据填充，置发送标识
			((ProductInterface)group).UpdataGain(dest, 0, chan, GainOp.OpAll__);
			// TimeIndex doubles as the loop counter to send every button's slot in order. It is
			// left at -1 afterwards, so no filter stays selected.
			TimeIndex = 0;
			while (TimeIndex < panelFilter.CountBt)
			{
				((ProductInterface)group).UpdataFilter(dest, 0, chan, TimeIndex);
				TimeIndex++;
			}
			((ProductInterface)group).UpdataFir(dest, 0, chan, 1);
			TimeIndex = -1;
		}

		// 设置预制值(版本变更引起)
		protected override void SetPastPEQ(EventSource es, object val)
		{
			if (InvokeRequired)//转化异步调用同步
			{
				CallBackArry call = SetPastPEQ;
				Invoke(call, new[] { es, val });
				return;
			}

			//输入参数检测
			if (val == null)
				return;
			if (val.GetType() != chanPara.GetType())
				return;

			//拷贝数据
			string sUpdata;
			string sHint;
			// Same flow as SetPast, except the data is copied with SetPEQ instead of
			// SetGainAndPEQ; the gain block is still sent afterwards.
			chanPara.SetPEQ(val as ChanPara, out sUpdata, out sHint);
			sHint = sUpdata + sHint;
			if (!string.IsNullOrEmpty(sHint))
				MessageBoxEx.Show(sHint);

			//学习数据填充
			ParaUpdata();

			//系统数据填充，置发送标识
			((ProductInterface)group).UpdataGain(dest, 0, chan, GainOp.OpAll__);
			TimeIndex = 0;
			while (TimeIndex < panelFilter.CountBt)
			{
				((ProductInterface)group).UpdataFilter(dest, 0, chan, TimeIndex);
				TimeIndex++;
			}
			((ProductInterface)group).UpdataFir(dest, 0, chan, 1);
			TimeIndex = -1;
		}

		//重置滤波器 
		protected override void SetRest(EventSource es, float val)
		{
			if (InvokeRequired)//转化异步调用同步
			{
				DelegateFloat delef = SetRest;
				Invoke(delef, new object[] { es, val });
				return;
			}

			//重置整体增益、延时
			chanPara.gain.Reset();
			sumWave.WaveCh[chan].AvGain_ = 0.0f;
			sumWave.WaveCh[chan].AvDelay = 0.0f;

			//重置旁通滤波
			sumWave.Bypass = false;

			//重置参数窗
			UpdataGain();
			UpDataDelay();
			UpdataBtnMute();
			UpdataBtnPhase();
			ChangeBtnBypass();
			((ProductInterface)group).UpdataGain(dest, 0, chan, GainOp.OpAll__);

			TimeIndex = -1;
			//重置高低切滤波
			for (int i = 0; i < 2; i++)
			{
				// Each cut filter is reset to disabled, code 0, f0 1000 and slope 24, then
				// recomputed according to its kind and sent at index CountFt + i.
				FilterHLCBass hf = chanPara.FtArryHL[i];

				//复位
				hf.enable = 0;
				hf.code = 0;
				hf.f0 = 1000;
				hf.slope = 24;

				ChangeBtnTextOrg(chanPara.CountFt + i);
				TimeIndex = chanPara.CountFt + i;

				FilterHLC1 hl1 = hf as FilterHLC1;
				if (hl1 != null)
				{
					// OccupyManage is called on the reset filter before its coefficients are
					// computed, and OccupyBtn then refreshes the PEQ buttons.
					DspAlgorithm.OccupyManage(ref hl1, ref chanPara.FtArry);
					DspAlgorithm.CalcAB(hl1, ref chanPara.FtArry, SampleRate);
					sumWave.WaveFt[TimeIndex].CalcHLCGain(hl1, chanPara.FtArry, ref sumWave);
					sumWave.WaveFt[TimeIndex].CalcCurveMage();
					((ProductInterface)group).UpdataFilter(dest, 0, chan, TimeIndex);
					OccupyBtn();
				}
				else
				{
					FilterHLC2 hl2 = hf as FilterHLC2;
					if (hl2 != null)
					{
						DspAlgorithm.CalcAB(hl2, SampleRate);
						sumWave.WaveFt[TimeIndex].CalcHLCGain(hl2);
						sumWave.WaveFt[TimeIndex].CalcCurveMage();
						((ProductInterface)group).UpdataFilter(dest, 0, chan, TimeIndex);
					}
				}
			}

			//重置FIR滤波
			if (chanPara.fir != null)
			{
				//FIR Filter Process
				var enable = false;
				// The enable state is read before Reset, so the FIR curve is recalculated only if
				// the FIR was enabled beforehand; the FIR is sent either way.
				if (chanPara.fir.enable != 0)
					enable = true;
				chanPara.fir.Reset();
				ChangeBtnTextOrg(chanPara.CountFt + 2);
				TimeIndex = chanPara.FtArry.Length + 2;
				if (enable)
				{
					sumWave.WaveFt[TimeIndex].CalcGain(ref chanPara.fir, SampleRate, 1);
					sumWave.WaveFt[TimeIndex].CalcCurveMage();
				}
				((ProductInterface)group).UpdataFir(dest, 0, chan, 1);
			}
			// 重置滤波器(放在HP,LP之后，解决与HP,LP互斥)
			for (int i = 0; i < chanPara.FtArry.Length; i++)
			{
				Filter fg = chanPara.FtArry[i];
				fg.Reset();

				ChangeBtnTextOrg(i);
				TimeIndex = i;
				DspAlgorithm.CalcAB(fg, SampleRate);
				sumWave.WaveFt[TimeIndex].CalcGain(fg);
				sumWave.WaveFt[TimeIndex].CalcCurveMage();
				((ProductInterface)group).UpdataFilter(dest, 0, chan, TimeIndex);
			}
			// The summed curve is built once, after every slot has been recomputed.
			sumWave.CalcSum();

			//窗口右侧参数区更新
			TimeIndex = -1;
			// With TimeIndex at -1, focus, cursor and controls all go to the no-selection state.
			panelFilter.FocusBtn(TimeIndex);
			ChangeCur();
			ChangeDel();
			ReDraw();
		}

		//开启/关闭某滤波器
		protected override void SetEnab(EventSource es, float val)
		{
			if (InvokeRequired)//转化异步调用同步
			{
				DelegateFloat delef = SetEnab;
				Invoke(delef, new object[] { es, val });
				return;
			}

			// Only bit 0 of the value counts: 3.0 gives 1 and 2.0 gives 0.
			byte bo = (byte)((int)val & 0x01);
			int No = TimeIndex - chanPara.CountFt;
			if (TimeIndex < 0)
				return;
			else if (No < 0) chanPara.FtArry[TimeIndex].enable = bo;
			else if (No < 2) chanPara.FtArryHL[No].enable = bo;
			else if (No == 2)
			{
				// The FIR enable is sent through UpdataFir with op 0; GetCurve below then sends
				// the FIR slot through UpdataFilter as well.
				chanPara.fir.enable = bo;
				((ProductInterface)group).UpdataFir(dest, 0, chan, 0);
			}

			btn_enable.Checked = bo != 0;
			GetCurve();
		}

		//改变滤波类型
		protected override void SetCode(EventSource es, float val)
		{
			if (InvokeRequired)//转化异步调用同步
			{
				DelegateFloat delef = SetCode;
				Invoke(delef, new object[] { es, val });
				return;
			}

			// The FIR has no filter type, so selecting it makes this a no-op. Otherwise the limits
			// are fetched again for the new type, the control set is switched, and the curve
			// recomputed.
			int No = TimeIndex - chanPara.CountFt;
			if (TimeIndex < 0)
				return;
			else if (No < 0) chanPara.FtArry[TimeIndex].code = (ushort)val;
			else if (No < 2) chanPara.FtArryHL[No].code = (ushort)val;
			else return;
			GetLimit();
			ChangeDel();
			GetCurve();
		}

		//改变滤波截止中心频率
		protected override void SetFreq(EventSource es, float val)
		{
			if (InvokeRequired)//转化异步调用同步
			{
				DelegateFloat delef = SetFreq;
				Invoke(delef, new object[] { es, val });
				return;
			}

			int No = TimeIndex - chanPara.CountFt;
			if (TimeIndex < 0)
				return;
			else if (No < 0)
			{
				Filter filter = chanPara.FtArry[TimeIndex];
				// An unchanged frequency returns early, so nothing is redrawn or sent.
				if (filter.f0 == val)
					return;
				else filter.f0 = val;
			}
			else if (No < 2)
			{
				FilterHLCBass filter = chanPara.FtArryHL[No];
				if (filter.f0 == val)
					return;
				else filter.f0 = val;
			}
			else return;

			// The panel is written back only when the change did not come from the First_ source.
			if (es != EventSource.First_)
				panelFreq.Value = val;
			GetCurve();
		}

		//改变滤波 Q/斜率
		protected override void SetQSlp(EventSource es, float val)
		{
			if (InvokeRequired) //转化异步调用同步
			{
				DelegateFloat delef = SetQSlp;
				Invoke(delef, new object[] { es, val });
				return;
			}

			int No = TimeIndex - chanPara.CountFt;
			if (TimeIndex < 0)
				return;
			else if (No < 0)
			{
				Filter filter = chanPara.FtArry[TimeIndex];
				if (filter.SlopeOrQ == val)
					return;
				else filter.SlopeOrQ = val;
			}
			else if (No < 2)
			{
				FilterHLCBass filter = chanPara.FtArryHL[No];
				// Cut slopes pass through CheckHLPSlope before the comparison, so a value that
				// normalises to the current slope sends nothing.
				val = CheckHLPSlope(val);
				if (filter.slope == val)
					return;
				else filter.slope = val;
			}
			else return;

			if (es != EventSource.First_)
				panelQSlp.Value = val;
			GetCurve();
		}

		//改变滤波增益信息
		protected override void SetGain(EventSource es, float val)
		{
			if (InvokeRequired)//转化异步调用同步
			{
				DelegateFloat delef = SetGain;
				Invoke(delef, new object[] { es, val });
				return;
			}
			// Clamped to the range GetLimit last stored in ftLimit for the selected filter; with a
			// max of 12, for example, 15 becomes 12.
			if (val > ftLimit.gain.max)
				val = ftLimit.gain.max;
			if (val < ftLimit.gain.min)
				val = ftLimit.gain.min;

			int No = TimeIndex - chanPara.CountFt;
			if (TimeIndex < 0)
				return;
			else if (No < 0) //PEQ滤波可调整增益 
			{
				// Only PEQ filters take a gain; for cut filters and the FIR the value is dropped.
				Filter filter = chanPara.FtArry[TimeIndex];
				if (filter.gain == val)
					return;
				else filter.gain = val;
			}
			else return;

			if (es != EventSource.First_)
				panelGain.Value = val;
			GetCurve();
		}

		//改变滤波分段函数信息
		protected override void SetFirHn(EventSource es, double[] val)
		{
			if (InvokeRequired)//转化异步调用同步
			{
				CallBackDoubleArry delef = SetFirHn;
				Invoke(delef, new object[] { es, val });
				return;
			}
			Fir fr = chanPara.fir;
			// A coefficient array of any other length is ignored. On a match it is copied into the
			// FIR, and the slot at TimeIndex is recomputed, redrawn and sent with op 1.
			if (val.Length != fr.HnDsp.Length)
				return;

			Array.Copy(val, fr.HnDsp, val.Length);
			sumWave.WaveFt[TimeIndex].CalcGain(ref chanPara.fir, SampleRate, 1);
			sumWave.WaveFt[TimeIndex].CalcCurveMage();
			sumWave.CalcSum();
			ReDraw();
			((ProductInterface)group).UpdataFir(dest, 0, chan, 1);
		}

		//切换滤波参数可调显示
		protected override void ChangeDel()
		{
			// Picks the control set by index range: none, PEQ, cut filter or FIR; anything past
			// the FIR hides all controls.
			int No = TimeIndex - chanPara.CountFt;
			if (TimeIndex < 0)
				ChangeDelAllHide();
			else if (No < 0)
				ChangeDelIIR();
			else if (No < 2)
				ChangeDelHLC(chanPara.FtArryHL[No]);
			else if (No == 2)
				ChangeDelFir(chanPara.fir);
			else
				ChangeDelAllHide();

			ChangeDelRefresh();
		}

		//获取滤波器全称
		protected override string GetFilterName()
		{
			// No selection and the FIR both give an empty name.
			string filtnamefull = "";
			int No = TimeIndex - chanPara.CountFt;
			if (TimeIndex < 0)
				return filtnamefull;
			else if (No < 0)
				filtnamefull = chanPara.FtArry[TimeIndex].GetName();
			else if (No < 2)
				filtnamefull = chanPara.FtArryHL[No].GetName();
			return filtnamefull;
		}

		//改变按键信息显示
		protected override void ChangeBtnTextOrg(int index)
		{
			// Works on the given index, not TimeIndex, so InitPanelFilter and SetRest can refresh
			// each button in turn. The button's checked state follows enable == 1, and a negative
			// index does nothing.
			int No = index - chanPara.CountFt;
			if (index < 0)
				return;
			else if (No < 0)
			{
				Filter fg = chanPara.FtArry[index];
				panelFilter.SetBtn(index, fg.GetBtnText(), fg.enable == 1);
				return;
			}
			else if (No < 2)
			{
				FilterHLCBass ft = chanPara.FtArryHL[No];
				panelFilter.SetBtn(index, ft.GetBtnText(), ft.enable == 1);
				return;
			}
			else if (No == 2)
			{
				Fir ft = chanPara.fir;
				panelFilter.SetBtn(index, ft.GetBtnText(), ft.enable == 1);
			}
		}


		//改变曲线
		protected override void ChangeCur()
		{
			// The cursor is emptied when nothing or the FIR is selected; a selected filter is
			// passed to sumWave.GetOrg.
			int No = TimeIndex - chanPara.CountFt;
			if (TimeIndex < 0)
				sumWave.cursor.Count = 0;
			else if (No < 0)
			{
				Filter filter = chanPara.FtArry[TimeIndex];
				sumWave.GetOrg(ref filter);
				return;
			}
			else if (No < 2)
			{
				FilterHLCBass filter = chanPara.FtArryHL[TimeIndex - chanPara.CountFt];
				sumWave.GetOrg(ref filter);
				return;
			}
			else sumWave.cursor.Count = 0;
		}

		//获取迭代限幅、常规属性、合成控件初始化
		protected override void GetLimit()
		{
			int No = TimeIndex - chanPara.CountFt;

			if (TimeIndex < 0)
				return;
			else if (No < 0)
			{
				Filter filter = chanPara.FtArry[TimeIndex];
				filter.GetParaLimit(ftLimit);
			}
			else if (No < 2)
			{
				FilterHLCBass filter = chanPara.FtArryHL[No];
				filter.GetParaLimit(ftLimit);
				// The slope limit is capped at CheckHLPSlope(48), and the stored slope is
				// normalised by the same function before the panels show it.
				ftLimit.sa.max = CheckHLPSlope(48);
				filter.slope = CheckHLPSlope(filter.slope);
			}
			else if (No == 2)
			{
				Fir filter = chanPara.fir;
				// With no FIR, the panels keep their previous ranges.
				if (filter == null)
					return;
				else filter.GetParaLimit(ftLimit);
			}
			else return;

			// Frequency uses step 0, while slope and gain take their steps from ftLimit.
			panelFreq.SetMaxMin(ftLimit.fa.max, ftLimit.fa.min, 0);
			panelQSlp.SetMaxMin(ftLimit.sa.max, ftLimit.sa.min, ftLimit.sa.step);
			panelGain.SetMaxMin(ftLimit.gain.max, ftLimit.gain.min, ftLimit.gain.step);
		}

		//计算选中频段滤波的频率曲线
		protected override void GetCurve()
		{
			// The caption is updated first; with TimeIndex at -1 both this call and the rest
			// return without work.
			ChangeBtnTextOrg(TimeIndex);
			//为某样增益区单独计算频率曲线
			int No = TimeIndex - chanPara.CountFt;
			if (TimeIndex < 0)
				return;
			else if (No < 0)
			{
				Filter filter = chanPara.FtArry[TimeIndex];
				DspAlgorithm.CalcAB(filter, SampleRate);
				sumWave.WaveFt[TimeIndex].CalcGain(filter);
				// OccupyHLBtn runs after each PEQ change as well as after cut-filter changes.
				OccupyHLBtn();
			}
			else if (No < 2)
			{
				FilterHLC1 hl1 = chanPara.FtArryHL[No] as FilterHLC1;
				if (hl1 != null)
				{
					// For first-kind cut filters the occupy assignment is updated before the
					// coefficients, then both the PEQ and cut buttons are refreshed.
					DspAlgorithm.OccupyManage(ref hl1, ref chanPara.FtArry);
					DspAlgorithm.CalcAB(hl1, ref chanPara.FtArry, SampleRate);
					sumWave.WaveFt[TimeIndex].CalcHLCGain(hl1, chanPara.FtArry, ref sumWave);
					OccupyBtn();
					OccupyHLBtn();
				}
				else
				{
					FilterHLC2 hl2 = chanPara.FtArryHL[No] as FilterHLC2;
					if (hl2 != null)
					{
						DspAlgorithm.CalcAB(hl2, SampleRate);
						sumWave.WaveFt[TimeIndex].CalcHLCGain(hl2);
					}
				}
			}
			else if (No == 2)
			{
				sumWave.WaveFt[TimeIndex].CalcGain(ref chanPara.fir, SampleRate, 1);
			}
			else
				return;

			// The selected slot's magnitude is computed before CalcSum combines all slots. The
			// send to the device comes last, after the redraw.
			sumWave.WaveFt[TimeIndex].CalcCurveMage();
			sumWave.CalcSum();
			ChangeCur();
			ReDraw();

			//发送数据
			((ProductInterface)group).UpdataFilter(dest, 0, chan, TimeIndex);
		}

		//滤波柱体颜色渐变规则
		protected override void Contr_Move(object sender, MouseEventArgs e)
		{
			// Mouse drags adjust only PEQ and cut filters, and GetCurve runs only when the helper
			// reports a change.
			bool change = false;
			int No = TimeIndex - chanPara.CountFt;
			if (TimeIndex < 0)
				return;
			else if (No < 0)
			{
				change = Contr_Move_IIR(e, ref chanPara.FtArry[TimeIndex]);
			}
			else if (No < 2)
			{
				FilterHLCBass filter = chanPara.FtArryHL[No];
				change = Contr_Move_HLC(e, ref filter);
			}
			else
				return;

			if (change)
				GetCurve();
		}
	}
}
