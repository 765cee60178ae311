/*
 * Copies one group's input-channel settings, held in intPara, onto each linked device channel.
 * Each update method walks the link collection and tests each bit of a device's chanFlag mask up
 * to LinkDevice.chanNums. For every linked channel it copies the requested part of intPara into
 * that device's IntPutPart entry, then asks the device to apply the change for that channel index.
 * StorePreset asks the user to confirm, then sends a STORE command to each remote device and
 * counts the sends in CountBusy under CountLock.
 */
#region using

using System;
using WindowsFormsDSP.UserMessage;

#endregion

// ReSharper disable once CheckNamespace
namespace WindowsFormsDSP
{
    public class GroupInt : GroupBass
    {
        /// <summary>
        /// The group's own input parameters. The update methods read gain and filters from here as
        /// the source, so this must be assigned before any of them runs.
        /// </summary>
        public InAPara intPara;

        #region 构造函数

        public GroupInt()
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
        /// Only devices whose EntityState is Remote are listed in the prompt and sent the store
        /// command, so the list the user confirms matches the devices written.
        /// </summary>
        public override void StorePreset()
        {
            string title = Resource.SavePreset;
            string stringText = Resource.PresetGroupWriteSure + "\n";
            foreach (var device_ in link)
            {
                if (device_.prod.EntityState == EntityState.Remote)
                {
                    // The alias is shown in parentheses only when it is non-empty and differs from
                    // AmpMode; otherwise the suffix is an empty string.
                    string alias = (string.Equals(device_.prod.Alias, device_.prod.AmpMode)||string.IsNullOrEmpty(device_.prod.Alias))?"":@"("+device_.prod.Alias+")";
                    stringText += string.Format("\n {0} {1}", device_.prod.NameDspAmpSn, alias);
                }
            }
            // Only an explicit No cancels; any other result goes on to the store loop.
            if (MessageBoxEx.Show(stringText, title, System.Windows.Forms.MessageBoxButtons.YesNo) ==
                System.Windows.Forms.DialogResult.No)
            {
                return;
            }
            lock (CountLock)
            {
                // The busy counter is reset here and raised once per store command, all inside
                // CountLock. DspBusyEnd goes with each command as its callback.
                CountBusy = 0;
                foreach (var device_ in link)
                {
                    if (device_.prod.EntityState == EntityState.Remote)
                    {
                        // The preset number is the device's current preset, read from whichever of
                        // ProductDspd, ProductDspp or ProductDspt it is. Any other product type
                        // sends 0.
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
                // The busy display appears only if at least one remote device was sent a command.
                if (CountBusy != 0)
                {
                    form.BusyShow();
                }
            }
        }

        #endregion

        #region 更新接口

        /// <summary>
        /// Target channels come from each device's chanFlag bits, not from the chan argument. The
        /// device is told its own channel index.
        /// </summary>
        public override void UpdataGain(DestGrop dest, int mod_id, int chan, GainOp op)
        {
            //遍历所有关联设备更新增益
            foreach (var device_ in link)
            {
                for (int chan_index = 0; chan_index < LinkDevice.chanNums; chan_index++)
                {
                    // Bit i of chanFlag links channel i. For example, chanFlag 5 (binary 101)
                    // updates channels 0 and 2 of that device.
                    if ((device_.chanFlag & (1 << chan_index)) != 0)
                    {
                        var dest_gain = device_.prod.ParaArea().modePara.IntPutPart[chan_index].gain;
                        var src_gain = intPara.gain;
                        // OpAll__ copies gain, delay, mute and phase together, and copies bypass
                        // only when the device's gain object is a GainBypass. Any op outside the
                        // listed cases copies nothing, but the device is still told to update.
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
                        device_.prod.UpdataGain(dest, mod_id, chan_index, op);
                    }
                }
            }
        }

        /// <summary>
        /// Only equalizer indices from 0 to intPara.CountFt - 1 are copied. Any other FtIndex
        /// leaves every device untouched and forwards nothing.
        /// </summary>
        public override void UpdataFilter(DestGrop dest, int mod_id, int chan, int FtIndex)
        {
            //遍历所有关联设备更新滤波器
            foreach (var device_ in link)
            {
                for (int chan_index = 0; chan_index < LinkDevice.chanNums; chan_index++)
                {
                    if ((device_.chanFlag & (1 << chan_index)) != 0
                        && (FtIndex >= 0)
                        && (FtIndex < intPara.CountFt))
                    {
                        Filter destFt = device_.prod.ParaArea().modePara.IntPutPart[chan_index].FtArry[FtIndex];
                        Filter srcFt = intPara.FtArry[FtIndex];
                        // Besides Set on the filter itself, ABdsp_ and ABshow are each copied with
                        // their own Set call so both coefficient sets match the group's filter.
                        destFt.Set(srcFt);
                        destFt.ABdsp_.Set(srcFt.ABdsp_);
                        destFt.ABshow.Set(srcFt.ABshow);
                        device_.prod.UpdataFilter(dest, mod_id, chan_index, FtIndex);
                    }
                }
            }
        }

        public override void UpdataFir(DestGrop dest, int mod_id, int chan, int op)
        {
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
