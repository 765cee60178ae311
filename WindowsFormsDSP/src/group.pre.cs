/*
 * Copies a group's pre-output settings, held in prePara, to the OutPrePart entry of each device
 * channel linked through chanFlag. Each device then applies the change for its own channel index.
 * Filter updates take a single index that spans the equalizer filters, the FirDescribe entries,
 * the Contour and the Factor; the code subtracts CountFt to pick which object to copy. Gain
 * updates copy the fields named by the GainOp, and FIR updates copy the enable flag or the
 * coefficients. StorePreset asks the user, then sends STORE with each remote device's current
 * preset and counts the sends in CountBusy under CountLock.
 */
#region using

using System;
using WindowsFormsDSP.UserMessage;

#endregion

// ReSharper disable once CheckNamespace
namespace WindowsFormsDSP
{
    public class GroupPre : GroupBass

    {
        /// <summary>
        /// Source for every update in this group. It must be set before any update method is
        /// called.
        /// </summary>
        public OutPrePara prePara;

        #region 构造函数

        public GroupPre()
        {
        }

        #endregion

        #region 消息处理

        public override int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            switch (cmd)
            {
                case MSG_TYPE.PEQ_REST:
                    break;
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Non-remote devices are neither listed in the prompt nor sent STORE.
        /// </summary>
        public override void StorePreset()
        {
            string title = Resource.SavePreset;
            string stringText = Resource.PresetGroupWriteSure + "\n";
            foreach (var device_ in link)
            {
                if (device_.prod.EntityState == EntityState.Remote)
                {
                    // The alias is added in parentheses only when it is non-empty and not equal to
                    // AmpMode.
                    string alias = (string.Equals(device_.prod.Alias, device_.prod.AmpMode)||string.IsNullOrEmpty(device_.prod.Alias))?"":@"("+device_.prod.Alias+")";
                    stringText += string.Format("\n {0} {1}", device_.prod.NameDspAmpSn, alias);
                }
            }
            // Only an explicit No stops the store.
            if (MessageBoxEx.Show(stringText, title, System.Windows.Forms.MessageBoxButtons.YesNo) ==
                System.Windows.Forms.DialogResult.No)
            {
                return;
            }
            lock (CountLock)
            {
                // The counter is reset and incremented per command while CountLock is held.
                // DspBusyEnd goes with each command.
                CountBusy = 0;
                foreach (var device_ in link)
                {
                    if (device_.prod.EntityState == EntityState.Remote)
                    {
                        // Uses the current preset of a ProductDspd, ProductDspp or ProductDspt.
                        // Any other type sends 0.
                        int presetNum = 0;
                        var tmpDspd = device_.prod as ProductDspd;
                        if (tmpDspd != null)
                            presetNum = tmpDspd.state.preset;
                        var tmpDspp = device_.prod as ProductDspp;
                        if (tmpDspp != null)
                            presetNum = tmpDspp.state.preset;
                        var tmpDspt = device_.prod as ProductDspt;
                        if (tmpDspt != null)
                            presetNum = tmpDspt.state.preset;
                        device_.prod.MessageProcess(new P2P(MsgSource.GroupPEQ), MSG_TYPE.STORE,
                                                     new TwoValueMessage
                                                         <int,
                                                          VoidFuncVoidEvent>(presetNum, DspBusyEnd));
                        CountBusy++;
                    }
                }
                // The busy display is shown only if some device was sent a command.
                if (CountBusy != 0)
                {
                    form.BusyShow();
                }
            }
        }

        #endregion

        #region 更新接口

        public override void UpdataGain(DestGrop dest, int mod_id, int chan, GainOp op)
        {
            //遍历所有关联设备更新增益
            foreach (var device_ in link)
            {
                for (int chan_index = 0; chan_index < LinkDevice.chanNums; chan_index++)
                {
                    // Bit i of chanFlag links channel i. For example, chanFlag 3 updates channels
                    // 0 and 1.
                    if ((device_.chanFlag & (1 << chan_index)) != 0)
                    {
                        var dest_gain = device_.prod.ParaArea().modePara.OutPrePart[chan_index].gain;
                        var src_gain = prePara.gain;
                        // OpAll__ copies gain, delay, mute and phase, plus bypass when the device
                        // gain is a GainBypass. Each single op copies one field. Any other op
                        // copies nothing but still forwards.
                        switch (op)
                        {
                            case GainOp.OpAll__:
                                dest_gain.gain = src_gain.gain;
                                dest_gain.delay = src_gain.delay;
                                dest_gain.mute = src_gain.mute;
                                dest_gain.phase = src_gain.phase;
                                if (dest_gain is GainBypass)
                                {
                                    ((GainBypass) dest_gain).bypass = ((GainBypass) src_gain).bypass;
                                }
                                break;
                            case GainOp.OpGain_:
                                dest_gain.gain = src_gain.gain;
                                break;
                            case GainOp.OpDelay:
                                dest_gain.delay = src_gain.delay;
                                break;
                            case GainOp.OpPhase:
                                dest_gain.phase = src_gain.phase;
                                break;
                            case GainOp.OpMute_:
                                dest_gain.mute = src_gain.mute;
                                break;
                            case GainOp.OpBypass:
                                if (dest_gain is GainBypass) ((GainBypass) dest_gain).bypass = ((GainBypass) src_gain).bypass;
                                break;
                            default:
                                break;
                        }
                        // The device channel index is forwarded, not the chan argument.
                        device_.prod.UpdataGain(dest, mod_id, chan_index, op);
                    }
                }
            }
        }

        /// <summary>
        /// If FtIndex is below CountFt it selects FtArry[FtIndex]. Otherwise index = FtIndex -
        /// CountFt selects FdArry[index] while below CountFD, then Contour at CountFD and Factor at
        /// CountFD + 1. With CountFt 8 and CountFD 3: FtIndex 5 updates FtArry[5], 9 updates
        /// FdArry[1], 11 updates Contour, 12 updates Factor, and 13 or more is skipped.
        /// </summary>
        public override void UpdataFilter(DestGrop dest, int mod_id, int chan, int FtIndex)
        {
            //遍历所有关联设备更新滤波器
            foreach (var device_ in link)
            {
                // index depends only on FtIndex and prePara, so it has one value for every device
                // and channel.
                var index = FtIndex - prePara.CountFt;
                for (int chan_index = 0; chan_index < LinkDevice.chanNums; chan_index++)
                {
                    // A negative FtIndex fails here and is skipped on every channel.
                    if ((device_.chanFlag & (1 << chan_index)) != 0 && FtIndex >= 0)
                    {
                        // A negative index means FtIndex lies in the equalizer range, which the
                        // test above has already bounded at 0.
                        if (index < 0)
                        {
                            //均衡滤波器
                            Filter destFt = device_.prod.ParaArea().modePara.OutPrePart[chan_index].FtArry[FtIndex];
                            Filter srcFt = prePara.FtArry[FtIndex];
                            // Besides Set on the filter, ABdsp_ and ABshow each get their own Set
                            // call.
                            destFt.Set(srcFt);
                            destFt.ABdsp_.Set(srcFt.ABdsp_);
                            destFt.ABshow.Set(srcFt.ABshow);
                        }
                        else if (index < prePara.CountFD)
                        {
                            //频率描述
                            FirDescribe destFd = device_.prod.ParaArea().modePara.OutPrePart[chan_index].FdArry[index];
                            FirDescribe srcFd = prePara.FdArry[index];
                            // A FirDescribe entry is copied as one object through Set.
                            destFd.Set(srcFd);
                        }
                        else if (index < prePara.CountFD + 1)
                        {
                            //声压补偿
                            FilterLFContour destContour = device_.prod.ParaArea().modePara.OutPrePart[chan_index].Contour;
                            FilterLFContour srcContour = prePara.Contour;
                            // The branches are tested in order, so Contour is reached only when
                            // index equals CountFD.
                            destContour.Set(srcContour);
                        }
                        else if (index < (prePara.CountFD + 2))
                        {
                            //频率变换
                            FilterZoomFactor destFactor = device_.prod.ParaArea().modePara.OutPrePart[chan_index].Factor;
                            FilterZoomFactor srcFactor = prePara.Factor;
                            // Factor is reached only when index equals CountFD + 1.
                            destFactor.Set(srcFactor);
                        }
                        else
                        {
                            // Indices past Factor reach here and forward nothing.
                            continue;
                        }
                        // The combined FtIndex is forwarded unchanged, whichever object it
                        // selected.
                        device_.prod.UpdataFilter(dest, mod_id, chan_index, FtIndex);
                    }
                }
            }
        }

        /// <summary>
        /// op 0 copies the enable flag and op 1 copies the coefficient array. Any other op only
        /// forwards.
        /// </summary>
        public override void UpdataFir(DestGrop dest, int mod_id, int chan, int op)
        {
            //遍历所有关联设备更新FIR
            foreach (var device_ in link)
            {
                for (int chan_index = 0; chan_index < LinkDevice.chanNums; chan_index++)
                {
                    if ((device_.chanFlag & (1 << chan_index)) != 0)
                    {
                        Fir destFir = device_.prod.ParaArea().modePara.OutPrePart[chan_index].fir;
                        Fir srcFir = prePara.fir;
                        // Channels whose device has no FIR object are skipped without forwarding.
                        if (destFir != null)
                        {
                            if (op == 0) destFir.enable = srcFir.enable;
                            // Array.Copy takes destFir.Count elements from index 0, so
                            // srcFir.HnDsp must be at least that long or Array.Copy throws
                            // ArgumentException.
                            if (op == 1) Array.Copy(srcFir.HnDsp, destFir.HnDsp, destFir.Count);
                            device_.prod.UpdataFir(dest, mod_id, chan_index, op);
                        }
                    }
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

        #endregion
    }
}
