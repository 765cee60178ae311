/*
 * Copies one group's output-channel settings, held in outPara, onto the OutPutPart entry of each
 * device channel selected by that device's chanFlag bits. Every update first writes the chosen
 * values into the device's parameter area, then calls the device's own update for that channel
 * index. Filter updates use one combined index: equalizer slots come first, then the two
 * high/low-pass filters, whose occupied equalizer slots are copied as well. FIR updates copy
 * either the enable flag or the coefficients. StorePreset confirms with the user, then sends a
 * STORE command to each remote device, counting the sends in CountBusy under CountLock.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using WindowsFormsDSP.UserMessage;

#endregion

// ReSharper disable once CheckNamespace
namespace WindowsFormsDSP
{
    public class GroupOut : GroupBass
    {
        /// <summary>
        /// Source values for every update in this group. It must be assigned before any update
        /// method runs.
        /// </summary>
        public OutPutPara outPara;

        #region 构造函数

        public GroupOut()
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
        /// Both loops test EntityState.Remote, so the devices listed in the confirmation are
        /// exactly the ones sent STORE.
        /// </summary>
        public override void StorePreset()
        {
            string title = Resource.SavePreset;
            string stringText = Resource.PresetGroupWriteSure + "\n";
            foreach (var device_ in link)
            {
                if (device_.prod.EntityState == EntityState.Remote)
                {
                    // The parenthesised alias is added only when it is non-empty and differs from
                    // AmpMode.
                    string alias = (string.Equals(device_.prod.Alias, device_.prod.AmpMode)||string.IsNullOrEmpty(device_.prod.Alias))?"":@"("+device_.prod.Alias+")";
                    stringText += string.Format("\n {0} {1}", device_.prod.NameDspAmpSn, alias);
                }
            }
            // Only an explicit No cancels the store.
            if (MessageBoxEx.Show(stringText, title, System.Windows.Forms.MessageBoxButtons.YesNo) ==
                System.Windows.Forms.DialogResult.No)
            {
                return;
            }
            lock (CountLock)
            {
                // CountBusy is reset and then incremented once per command while CountLock is
                // held. DspBusyEnd is handed to each device with its command.
                CountBusy = 0;
                foreach (var device_ in link)
                {
                    if (device_.prod.EntityState == EntityState.Remote)
                    {
                        // Uses the device's current preset from whichever of the three product
                        // types it is. Any other type sends preset 0.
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
                // The busy display is shown only when at least one command went out.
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
                    // Bit i of chanFlag links channel i. For example, chanFlag 6 (binary 110)
                    // updates channels 1 and 2.
                    if ((device_.chanFlag & (1 << chan_index)) != 0)
                    {
                        var dest_gain = device_.prod.ParaArea().modePara.OutPutPart[chan_index].gain;
                        var src_gain = outPara.gain;
                        // OpAll__ copies every gain field, plus bypass when the device gain is a
                        // GainBypass. Each single op copies one field. An unlisted op copies
                        // nothing but still forwards.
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
        /// FtIndex spans one range. From 0 to CountFt - 1 it selects equalizer filters in FtArry,
        /// and CountFt and CountFt + 1 select FtArryHL[0] and FtArryHL[1]. With CountFt 10, FtIndex
        /// 11 gives index 1 and updates FtArryHL[1]. FtIndex 12 or more reaches the continue and
        /// nothing is forwarded.
        /// </summary>
        public override void UpdataFilter(DestGrop dest, int mod_id, int chan, int FtIndex)
        {
            //遍历所有关联设备更新滤波器
            foreach (var device_ in link)
            {
                for (int chan_index = 0; chan_index < LinkDevice.chanNums; chan_index++)
                {
                    // A negative FtIndex fails this test, so it is skipped for every channel.
                    if ((device_.chanFlag & (1 << chan_index)) != 0 && FtIndex >= 0)
                    {
                        if (FtIndex < outPara.CountFt)
                        {
                            //均衡滤波器
                            Filter destFt =
                                device_.prod.ParaArea().modePara.OutPutPart[chan_index].FtArry[FtIndex];
                            Filter srcFt = outPara.FtArry[FtIndex];
                            // Besides Set on the filter, the ABdsp_ and ABshow objects each get
                            // their own Set call.
                            destFt.Set(srcFt);
                            destFt.ABdsp_.Set(srcFt.ABdsp_);
                            destFt.ABshow.Set(srcFt.ABshow);
                        }
                        else if (FtIndex < (outPara.CountFt + 2))
                        {
                            //高低通滤波器
                            int index = FtIndex - outPara.CountFt;
                            Filter[] destArry = device_.prod.ParaArea().modePara.OutPutPart[chan_index].FtArry;
                            Filter[] srcArry = outPara.FtArry;

                            // The high/low-pass filter object itself is copied first.
                            FilterHLCBass dest_ = device_.prod.ParaArea().modePara.OutPutPart[chan_index].FtArryHL[index];
                            FilterHLCBass src_ = outPara.FtArryHL[index];

                            dest_.Set(src_);
                            // Only a FilterHLC1 carries occupy slot numbers. For other
                            // FilterHLCBass types only the filter itself is copied.
                            var tmp = dest_ as FilterHLC1;
                            if (tmp != null)
                            {
                                //更新关联滤波器
                                var idx = new List<byte>
                                {
                                    tmp.occupy_old[0],
                                    tmp.occupy_old[1],
                                    tmp.occupy_old[2],
                                    tmp.occupy_old[3],
                                    tmp.occupy1,
                                    tmp.occupy2,
                                    tmp.occupy3,
                                    tmp.occupy4,
                                };
                                // Slot numbers are gathered from both occupy_old and occupy1 to
                                // occupy4. The value 255 marks an empty entry and is dropped, and
                                // Distinct makes each remaining slot copy once. For example,
                                // {3,4,255,255,4,5,255,255} copies slots 3, 4 and 5 of FtArry.
                                idx.RemoveAll(b => (b == 255));
                                foreach (var i in idx.Distinct().ToList())
                                {
                                    // For these occupied slots, only the occupy flag and the two
                                    // coefficient sets are copied, not the whole filter through
                                    // Set.
                                    destArry[i].occupy = srcArry[i].occupy;
                                    destArry[i].ABdsp_.Set(srcArry[i].ABdsp_);
                                    destArry[i].ABshow.Set(srcArry[i].ABshow);
                                }
                            }
                        }
                        else
                        {
                            continue;
                        }

                        // The combined FtIndex is forwarded unchanged, not the high/low-pass
                        // index.
                        device_.prod.UpdataFilter(dest, mod_id, chan_index, FtIndex);
                    }
                }
            }
        }

        /// <summary>
        /// op 0 copies the enable flag and op 1 copies the coefficient array. Any other op copies
        /// nothing but still forwards to the device.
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
                        Fir destFir = device_.prod.ParaArea().modePara.OutPutPart[chan_index].fir;
                        Fir srcFir = outPara.fir;
                        // Channels whose device has no FIR object are skipped and nothing is
                        // forwarded for them.
                        if (destFir != null)
                        {
                            if (op == 0) destFir.enable = srcFir.enable;
                            // Array.Copy takes destFir.Count elements from index 0 of both arrays,
                            // so srcFir.HnDsp must hold at least that many or Array.Copy throws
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
