/*
 * Copies the environment-group parameters in envPara into every linked device. For each
 * LinkDevice, each channel whose bit is set in chanFlag gets the edited gain, filter or FIR copied
 * into its IntEnvPart slot, and the device is then told to send it; chanFlag 5, for example,
 * selects channels 0 and 2. MessageProcess acts on no message, and StorePreset asks for
 * confirmation before sending a store request to each remote device.
 */
using System;

namespace WindowsFormsDSP
{
	public class GroupEnv : GroupBass
	{
		/// <summary>
		/// Source of every copy below; a null value would throw on the first Updata call that
		/// reaches a selected channel.
		/// </summary>
		public EnvPara envPara;

		public GroupEnv()
		{
		}

		//消息解析 - 返回消息处理态
		//value:0->无需启动; 1->消息转发不必等待响应;
		//2->消息需要从窗体继续转发; 3->消息发送后必须等待设备响应; 255->消息处理异常;
		public override int MessageProcess(UserMessage.P2P p, UserMessage.MSG_TYPE cmd,
		                                   UserMessage.BaseMessage msg)
		{
			// Every command, PEQ_REST included, returns 0.
			switch (cmd)
			{
				case UserMessage.MSG_TYPE.PEQ_REST:
					break;
				default:
					break;
			}
			return 0;
		}

		//////两实体关联管理
		public override void UpdataGain(DestGrop dest, int mod_id, int chan, GainOp op)
		{
			foreach (LinkDevice ld in link)
			{
				for (int j = 0; j < LinkDevice.chanNums; j++)
					if ((((int) ld.chanFlag) & (1 << j)) != 0)
					{
						//读参数并修改
						GainBass a = ((ProductInterface) ld.prod).ParaArea().modePara.IntEnvPart[j].gain;
						GainBass b = envPara.gain;

						// The op picks which gain fields are copied, and OpAll__ copies all of
						// them.
						switch (op)
						{
							case GainOp.OpAll__:
								a.gain = b.gain;
								a.delay = b.delay;
								a.mute = b.mute;
								a.phase = b.phase;
								// Bypass is only copied when the device gain is a GainBypass. The
								// OpBypass case below checks in the same way.
								if (a is GainBypass) ((GainBypass) a).bypass = ((GainBypass) b).bypass;
								break;
							case GainOp.OpGain_: a.gain = b.gain;
								break;
							case GainOp.OpDelay: a.delay = b.delay;
								break;
							case GainOp.OpPhase: a.phase = b.phase;
								break;
							case GainOp.OpMute_: a.mute = b.mute;
								break;
							case GainOp.OpBypass: if (a is GainBypass) ((GainBypass) a).bypass = ((GainBypass) b).bypass;
								break;
							default: break;
						}
						((ProductInterface) ld.prod).UpdataGain(dest, mod_id, j, op);
					}
			}
		}

		public override void UpdataFilter(DestGrop dest, int mod_id, int chan, int FtIndex)
		{
			// Env filter indices run PEQ first, then FIR describes, then the low cut. With CountFt
			// 8 and CountFD 2, for example, index 9 copies FdArry[1], index 10 copies LowCut, and
			// 11 or above skips the device call.
			int No = FtIndex - envPara.CountFt;
			foreach (LinkDevice ld in link)
			{
				for (int j = 0; j < LinkDevice.chanNums; j++)
				{
					if ((((int) ld.chanFlag) & (1 << j)) != 0 &&
					    FtIndex >= 0)
					{
						if (No < 0)
						{
							//读参数并修改
							Filter a = ((ProductInterface) ld.prod).ParaArea().modePara.IntEnvPart[j].FtArry[FtIndex];
							Filter b = envPara.FtArry[FtIndex];
							a.Set(b);
							a.ABdsp_.Set(b.ABdsp_);
							a.ABshow.Set(b.ABshow);
						}
						else if (No < envPara.CountFD)
						{
							//读参数并修改
							FirDescribe a = ((ProductInterface) ld.prod).ParaArea().modePara.IntEnvPart[j].FdArry[No];
							FirDescribe b = envPara.FdArry[No];
							a.Set(b);
						}
						else if (No == envPara.CountFD)
						{
							//读参数并修改
							FilterHLC2 a = ((ProductInterface) ld.prod).ParaArea().modePara.IntEnvPart[j].LowCut;
							FilterHLC2 b = envPara.LowCut;
							a.Set((FilterHLCBass) b);
						}
						else
							continue;
						((ProductInterface) ld.prod).UpdataFilter(dest, mod_id, j, FtIndex);
					}
				}
			}
		}

		public override void UpdataFir(DestGrop dest, int mod_id, int chan, int op)
		{
			foreach (LinkDevice ld in link)
				for (int j = 0; j < LinkDevice.chanNums; j++)
					if ((((int) ld.chanFlag) & (1 << j)) != 0)
					{
						Fir a = ((ProductInterface) ld.prod).ParaArea().modePara.IntEnvPart[j].fir;
						Fir b = envPara.fir;
						if (a != null)
						{
							// op 0 copies only enable and op 1 copies a.Count coefficients; other
							// op values send without copying, and devices without a FIR are
							// skipped.
							if (op == 0)
								a.enable = b.enable;
							else if (op == 1)
								Array.Copy(b.HnDsp, a.HnDsp, a.Count);
							((ProductInterface) ld.prod).UpdataFir(dest, mod_id, j, op);
						}
					}
		}

		public override void UpdataRmsl(int mod_id, int chan)
		{
		}

		public override void UpdataPeak(int mod_id, int chan)
		{
		}

		public override void UpdataDamp(int mod_id, int chan)
		{
		}

		public override void UpdataMixAB(int mod_id)
		{
		}

		public override void UpdataMixNM(int mod_id, int no)
		{
		}

		public override void UpdataCali(int mod_id, int no)
		{
		}

		public override void UpdataSleep()
		{
		}

		public override void UpdataStandby()
		{
		}

		public override void UpdataEnvIdent()
		{
		}

		public override void RemoteToVirtual()
		{
		}

		public override void Identify()
		{
		}

		//系统预制
		public override void StorePreset()
		{
			string caption = Resource.SavePreset;
			string hint = Resource.PresetGroupWriteSure + "\n";
			foreach (LinkDevice ld in link)
				if (ld.prod.EntityState == EntityState.Remote)
				{
					// An alias is shown in brackets only when it is non-empty and differs from
					// AmpMode; for example, Alias Stage gives (Stage).
					string sAlias = string.Equals(ld.prod.Alias, ld.prod.AmpMode) || string.IsNullOrEmpty(ld.prod.Alias) ? "" : "(" + ld.prod.Alias + ")";
					hint += string.Format("\n {0} {1}", ld.prod.NameDspAmpSn, sAlias);
				}

			if (MessageBoxEx.Show(hint, caption, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
				return;

			// Same store flow as the base class, and DspBusyEnd counts the responses down in the
			// same way, under CountLock, which is held until the busy form is shown.
			lock (CountLock)
			{
				CountBusy = 0;
				foreach (LinkDevice ld in link)
					if (ld.prod.EntityState == EntityState.Remote)
					{
						// The preset stays 0 unless the device is one of the three product types
						// that carry state.preset.
						int preset = 0;
						ProductDspd d = ld.prod as ProductDspd;
						if (d != null)
							preset = d.state.preset;

						ProductDspp h = ld.prod as ProductDspp;
						if (h != null)
							preset = h.state.preset;

						ProductDspt t = ld.prod as ProductDspt;
						if (t != null)
							preset = t.state.preset;

						ld.prod.MessageProcess(new UserMessage.P2P(UserMessage.MsgSource.GroupPEQ), UserMessage.MSG_TYPE.STORE,
																							new UserMessage.TwoValueMessage<int, UserMessage.VoidFuncVoidEvent>(preset, DspBusyEnd));
						// CountBusy counts the requests sent, and the busy form is shown only when
						// at least one went out.
						CountBusy++;
					}

				if (CountBusy != 0)
					form.BusyShow();
			}
		}
	}
}
