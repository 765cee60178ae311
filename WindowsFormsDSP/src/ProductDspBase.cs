/*
 * Holds the shared model for one audio-processing device: power and mute flags, serial and
 * identity strings, display names and the per-channel limit table, plus a factory that builds a
 * configured concrete device from a DspClass. Setting Ident1 parses it into the DSP and amplifier
 * model strings. The name properties and SetLimit read those two strings. Setting SchmeMode then
 * runs SetLimit, which picks a DeviceLimit table by DSP model, then amplifier model, then scheme
 * string; the overload picks by amplifier model and an OutMode.Code instead. Ident1 should be set
 * before SchmeMode, or SetLimit sees null models and falls to its default table. Each instance
 * takes its sid from the shared ProductBase.Count, and Sn shows that sid while no serial is set.
 */
using SOLLATIA;
using System;
using System.Windows.Forms;
using System.Xml;
namespace WindowsFormsDSP
{
    public abstract class ProductDspBase : ProductBase
    {
        /// <summary>
        /// Power starts at 1 and mute at 0, and the remote pair on the next line starts with the
        /// same values.
        /// </summary>
        public byte StatusPower = 1, StatusMute = 0;
        public byte remotePower = 1, remoteMute = 0;
        /// <summary>
        /// Null until one of the SetLimit overloads runs; both overloads replace the whole array
        /// with a DeviceLimit table rather than editing entries.
        /// </summary>
        public ChannelLimit[] limits;
        /// <summary>
        /// Backing field of SchmeMode; a subclass that writes it directly skips the SetLimit call
        /// that the property setter makes.
        /// </summary>
        protected string schmemode;
        public string PresetManagerState;//预设管理界面的状态
        public DspClass DspClass;
        public int SampleRate;
        /// <summary>
        /// 设备的连接方式
        /// </summary>
        public abstract LinkTurn Link { get; }
        /// <summary>
        /// The page and group code calls these on a ProductDspBase; each device implements them
        /// for ProductInterface.
        /// </summary>
        public abstract float GetDelayMax(DestGrop dest, int mod_id, int chan);
        public abstract void UpdataGain(DestGrop dest, int mod_id, int chan, GainOp op);
        public abstract void UpdataFilter(DestGrop dest, int mod_id, int chan, int FtIndex);
        public abstract void UpdataFir(DestGrop dest, int mod_id, int chan, int op);
        public abstract void UpdataRmsl(int mod_id, int chan);
        public abstract void UpdataPeak(int mod_id, int chan);
        public abstract void UpdataDamp(int mod_id, int chan);
        public abstract ParaAreaBass ParaArea();
        /// <summary>
        /// 音频处理的类初始化时做的一些共同的操作
        /// </summary>
        public ProductDspBase() : base()
        {
            // The shared counter is incremented before it is read, so the first instance gets sid
            // 1; this class never decrements it, so sids keep rising for the life of the process.
            ProductBase.Count++;
            sid = ProductBase.Count;
        }

        // 成员属性
        private string dspMode;
        /// <summary>
        /// 设备的音频处理型号
        /// </summary>
        public string DspMode
        {
            // Null until Ident1 is set or IdentModify runs; SetLimit and the name properties below
            // all tolerate that null.
            get { return dspMode; }
        }
        private string ampMode;
        /// <summary>
        /// 设备的功放型号
        /// </summary>
        public string AmpMode
        {
            get { return ampMode; }
        }

        /// <summary>
        /// 用字符数组设定这个设备的Sn，详见6.2 Pc Communication Protocol中的0x04_0x00、0x01（设备回复）
        /// 先检查数组，位置5和位置9的两个32位数相同时复制数组并设定Sn，否则不设定
        /// </summary>
        /// <param name="s">长度为16的数组</param>
        public override void SnSet(byte[] s)
        {
            // The length test comes first so that the two four-byte reads at offsets 5 and 9
            // (ending at byte 12) stay inside the array; any rejected array leaves both snArray
            // and sn unchanged.
            if (16 != s.Length)
                return;
            // BitConverter reads in the machine's byte order, so on a little-endian machine bytes
            // 5 to 8 of 01 00 00 00 give sn1 = 1, and bytes 9 to 12 must match exactly for the
            // serial to be accepted.
            uint sn1 = BitConverter.ToUInt32(s, 5);
            uint sn2 = BitConverter.ToUInt32(s, 9);
            if (sn1 != sn2)
                return;
            // snArray must already hold at least 16 bytes, or Array.Copy throws; the whole reply
            // is kept, not only the serial bytes.
            Array.Copy(s, snArray, 16);
            sn = sn1;
        }
        /// <summary>
        /// 设置或者获得设备的Ident1的值
        /// </summary>
        public override string Ident1
        {
            get { return ident1; }
            set
            {
                ident1 = value;
                // Each write re-derives dspMode and ampMode, but limits is not recomputed here; it
                // changes only when SchmeMode is set or SetLimit is called.
                SetDspAndAmpMode();
            }
        }
        /// <summary>
        /// 设置或者获得设备的Ident2的值
        /// </summary>
        public override string Ident2
        {
            get { return ident2; }
            set { ident2 = value; }
        }
        public override string Sn
        {
            // A serial of 0 counts as unset, so the sid is shown in parentheses instead: with sn 0
            // and sid 3 the result is "(3)", and with sn 123 it is "123".
            get { return sn == 0 ? "(" + sid + ")" : sn + ""; }
        }
        public override string NameDspAmpSn
        {
            // string.Format writes a null argument as an empty string, so with DspMode "A",
            // AmpMode null, sn 0 and sid 2 the result is "A  (2)".
            get { return string.Format("{0} {1} {2}", DspMode, AmpMode, Sn); }
        }
        public override string NameDspAliasSn
        {
            get
            {
                // A non-empty Alias takes the amplifier model's place; the DSP model and Sn are
                // always kept.
                return string.Format("{0} {1} {2}",
                    DspMode, string.IsNullOrEmpty(Alias) ? AmpMode : Alias, Sn);
            }
        }
        public override string NameDspAmp
        {
            get
            {
                // The same pair as NameDspAmpSn but without the serial, so two devices of one
                // model give the same text.
                return string.Format("{0} {1}", DspMode, AmpMode);
            }
        }
        public override string TextTwo
        {
            get
            {
                // Either model being "UnKnown", or not set yet (an offline device made from the
                // menu has no identity), hides the alias and serial entirely.
                if (DspMode == null || AmpMode == null || DspMode.Equals("UnKnown") || AmpMode.Equals("UnKnown"))
                {
                    return "UnKnown";
                }
                // An alias that merely repeats the amplifier model is treated as no alias, so the
                // DSP model and Sn are shown instead: DspMode "A", AmpMode "B", Alias "B" and sn 7
                // give "A 7".
                if (string.IsNullOrEmpty(Alias) || Alias.Equals(AmpMode))
                {
                    return DspMode + " " + Sn;
                }
                // A real alias is shown alone, with no model or serial beside it.
                return Alias;
            }
        }
        /// <summary>
        /// 提取字符串ident1中的DSP处理器型号和功放型号并赋值
        /// </summary>
        protected void SetDspAndAmpMode()
        {
            string str1, str2;
            // Both outputs overwrite the fields even if Distinguish cannot split Ident1, so the
            // earlier models are not kept after a failed parse.
            DspAndDeviceName.Distinguish(Ident1, out str1, out str2);
            dspMode = str1;
            ampMode = str2;
        }
        /// <summary>
        /// Sets the two models directly instead of parsing them, then rebuilds the identity strings
        /// from them; it does not call SetLimit, so the limits stay as they were until SchmeMode is
        /// set again.
        /// </summary>
        public virtual void IdentModify(string dsp, string amp)
        {
            ampMode = amp;
            dspMode = dsp;
            string sn = DspAndDeviceName.Combination(dsp, amp);
            // Writes the field rather than the Ident1 property, so SetDspAndAmpMode does not run
            // and re-derive models that could differ from the dsp and amp just given.
            ident1 = sn.Clone() as string;
            // Ident2 is set from the combined model string and the numeric serial, with an unset
            // serial appearing as 0.
            Ident2 = sn.Clone() as string + this.sn;
        }
        public string SchmeMode
        {
            get { return schmemode; }
            set
            {
                // The value is stored before SetLimit runs, because SetLimit reads SchmeMode
                // through this property for the DSP_LITE branches.
                schmemode = value;
                SetLimit();
            }
        }
        /// <summary>
        /// 设置上下限，根据DspMode及AmpMode 设置相应的ChannelLimit[] limits = {}的数据。
        /// </summary>
        public void SetLimit()
        {
            // The outer switch is on the DSP model. DSP_D and DSP_MINI each get one fixed table;
            // DSP_LITE goes on to the amplifier model and scheme string; DSP_PRO and DSP_T go on
            // to the amplifier model only. A null DspMode matches no case and lands in the
            // default.
            switch (DspMode)
            {
                case DspDesc.DSP_D:
                    this.limits = DeviceLimit.DspdDigiMod_2xSE_BT;
                    break;
                case DspDesc.DSP_LITE:
                    // An amplifier model not listed in this inner switch assigns nothing, so
                    // limits keeps whatever it held before, which is null on a new device.
                    switch (AmpMode)
                    {
                        case AmpDesc.DigiMod3004PFC2:
                        case AmpDesc.DigiMod3004PFC4:
                            // Example: DSP_LITE with DigiMod3004PFC2 and scheme Code_2xBTL__ gives
                            // DsplDigiMod_2xBTL__; DigiMod3004PFC4 uses the same four tables.
                            switch (SchmeMode)
                            {
                                case OutMode.SchmeStr.Code_1xBTL__:
                                    this.limits = DeviceLimit.DsplDigiMod_1xBTL__;
                                    break;
                                case OutMode.SchmeStr.Code_2xBTL__:
                                    this.limits = DeviceLimit.DsplDigiMod_2xBTL__;
                                    break;
                                case OutMode.SchmeStr.Code_2xSE__:
                                    this.limits = DeviceLimit.DsplDigiMod_2xSE___;
                                    break;
                                case OutMode.SchmeStr._2xSE_1xBTL_:
                                    this.limits = DeviceLimit.DsplDigiMod_2xSE_BT;
                                    break;
                                default:
                                    // An unknown scheme gets the 2xSE+BTL table assigned before
                                    // the message is shown, so limits is set even when the scheme
                                    // string is not recognised.
                                    this.limits = DeviceLimit.DsplDigiMod_2xSE_BT;
                                    MessageBoxEx.Show(this.SchmeMode + " 未找到合适的Limit");
                                    break;
                            }
                            break;
                        case AmpDesc.MiniMod:
                            // MiniMod supports five schemes here, including the parallel and
                            // four-channel ones that the DigiMod branch does not list.
                            switch (SchmeMode)
                            {
                                case OutMode.SchmeStr.Code_1xPBTL_:
                                    this.limits = DeviceLimit.MiniMod_1xPBTL_;
                                    break;
                                case OutMode.SchmeStr.Code_2xBTL__:
                                    this.limits = DeviceLimit.MiniMod_2xBTL__;
                                    break;
                                case OutMode.SchmeStr.Code_2xPTL__:
                                    this.limits = DeviceLimit.MiniMod_2xPTL__;
                                    break;
                                case OutMode.SchmeStr._2xSE_1xBTL_:
                                    this.limits = DeviceLimit.MiniMod_2xSE_BT;
                                    break;
                                case OutMode.SchmeStr.Code_4xSE___:
                                    this.limits = DeviceLimit.MiniMod_4xSE___;
                                    break;

                                default:
                                    this.limits = DeviceLimit.MiniMod_2xSE_BT;
                                    MessageBoxEx.Show(this.SchmeMode + " 未找到合适的Limit");
                                    break;
                            }
                            break;
                        case AmpDesc.LiteMod:
                            // LiteMod has its own 1xBTL and 2xSE tables, but the combined scheme
                            // and the fallback both use the LiteMod4HC 2xSE+BTL table.
                            switch (SchmeMode)
                            {
                                case OutMode.SchmeStr.Code_1xBTL__:
                                    this.limits = DeviceLimit.LiteModLV__1xBTL__;
                                    break;
                                case OutMode.SchmeStr.Code_2xSE__:
                                    this.limits = DeviceLimit.LiteModLV__2xSE___;
                                    break;
                                case OutMode.SchmeStr._2xSE_1xBTL_:
                                    this.limits = DeviceLimit.LiteMod4HC_2xSE_BT;
                                    break;
                                default:
                                    this.limits = DeviceLimit.LiteMod4HC_2xSE_BT;
                                    MessageBoxEx.Show(this.SchmeMode + " 未找到合适的Limit");
                                    break;
                            }
                            break;
                        case AmpDesc.LiteModHV:
                            // Same pattern as LiteMod: LiteModHV's combined scheme and its
                            // fallback use the LiteMod4HV 2xSE+BTL table.
                            switch (SchmeMode)
                            {
                                case OutMode.SchmeStr.Code_1xBTL__:
                                    this.limits = DeviceLimit.LiteModHV__1xBTL__;
                                    break;
                                case OutMode.SchmeStr.Code_2xSE__:
                                    this.limits = DeviceLimit.LiteModHV__2xSE___;
                                    break;
                                case OutMode.SchmeStr._2xSE_1xBTL_:
                                    this.limits = DeviceLimit.LiteMod4HV_2xSE_BT;
                                    break;
                                default:
                                    this.limits = DeviceLimit.LiteMod4HV_2xSE_BT;
                                    MessageBoxEx.Show(this.SchmeMode + " 未找到合适的Limit");
                                    break;
                            }
                            break;
                        case AmpDesc.LiteModSV:
                            // Same pattern again, with LiteModSV's combined scheme and its
                            // fallback using the LiteMod4SV 2xSE+BTL table.
                            switch (SchmeMode)
                            {
                                case OutMode.SchmeStr.Code_1xBTL__:
                                    this.limits = DeviceLimit.LiteModSV__1xBTL__;
                                    break;
                                case OutMode.SchmeStr.Code_2xSE__:
                                    this.limits = DeviceLimit.LiteModSV__2xSE___;
                                    break;
                                case OutMode.SchmeStr._2xSE_1xBTL_:
                                    this.limits = DeviceLimit.LiteMod4SV_2xSE_BT;
                                    break;
                                default:
                                    this.limits = DeviceLimit.LiteMod4SV_2xSE_BT;
                                    MessageBoxEx.Show(this.SchmeMode + " 未找到合适的Limit");
                                    break;
                            }
                            break;
                        case AmpDesc.LiteMod4HC:
                            // The four-channel amplifier models accept five schemes, and their
                            // fallback is their own 2xSE+BTL table.
                            switch (SchmeMode)
                            {
                                case OutMode.SchmeStr.Code_1xPBTL_:
                                    this.limits = DeviceLimit.LiteMod4HC_1xPBTL_;
                                    break;
                                case OutMode.SchmeStr.Code_2xPTL__:
                                    this.limits = DeviceLimit.LiteMod4HC_2xPTL__;
                                    break;
                                case OutMode.SchmeStr.Code_2xBTL__:
                                    this.limits = DeviceLimit.LiteMod4HC_2xBTL__;
                                    break;
                                case OutMode.SchmeStr._2xSE_1xBTL_:
                                    this.limits = DeviceLimit.LiteMod4HC_2xSE_BT;
                                    break;
                                case OutMode.SchmeStr.Code_4xSE___:
                                    this.limits = DeviceLimit.LiteMod4HC_4xSE___;
                                    break;
                                default:
                                    this.limits = DeviceLimit.LiteMod4HC_2xSE_BT;
                                    MessageBoxEx.Show(this.SchmeMode + " 未找到合适的Limit");
                                    break;
                            }
                            break;
                        case AmpDesc.LiteMod4HV:
                            switch (SchmeMode)
                            {
                                case OutMode.SchmeStr.Code_1xPBTL_:
                                    this.limits = DeviceLimit.LiteMod4HV_1xPBTL_;
                                    break;
                                case OutMode.SchmeStr.Code_2xPTL__:
                                    this.limits = DeviceLimit.LiteMod4HV_2xPTL__;
                                    break;
                                case OutMode.SchmeStr.Code_2xBTL__:
                                    this.limits = DeviceLimit.LiteMod4HV_2xBTL__;
                                    break;
                                case OutMode.SchmeStr._2xSE_1xBTL_:
                                    this.limits = DeviceLimit.LiteMod4HV_2xSE_BT;
                                    break;
                                case OutMode.SchmeStr.Code_4xSE___:
                                    this.limits = DeviceLimit.LiteMod4HV_4xSE___;
                                    break;
                                default:
                                    this.limits = DeviceLimit.LiteMod4HV_2xSE_BT;
                                    MessageBoxEx.Show(this.SchmeMode + " 未找到合适的Limit");
                                    break;
                            }
                            break;
                    }
                    break;
                // DSP_MINI ignores both the amplifier model and the scheme.
                case DspDesc.DSP_MINI:
                    this.limits = DeviceLimit.LiteMod4HC_2xSE_BT;
                    break;
                case DspDesc.DSP_PRO:
                case DspDesc.DSP_T:
                    // The scheme is not consulted for these two DSP models, and every case below,
                    // literal model strings included, yields a four-channel single-ended table.
                    // Unlisted amplifier models get the DspdDigiMod one.
                    switch (AmpMode)
                    {
                        case "DA4300":
                            this.limits = DeviceLimit.LiteMod4HC_4xSE___;
                            break;
                        case "DA4600":
                            this.limits = DeviceLimit.LiteMod4HV_4xSE___;
                            break;
                        case "DA4800":
                        case "DA5":
                        case "LA4X":
                            this.limits = DeviceLimit.DspdDigiMod_4xSE___;
                            break;
                        case AmpDesc.MiniMod:
                            this.limits = DeviceLimit.MiniMod_4xSE___;
                            break;
                        case AmpDesc.LiteMod:
                            this.limits = DeviceLimit.LiteMod4HC_4xSE___;
                            break;
                        case AmpDesc.LiteModHV:
                            this.limits = DeviceLimit.LiteMod4HV_4xSE___;
                            break;
                        case AmpDesc.LiteMod4HC:
                            this.limits = DeviceLimit.LiteMod4HC_4xSE___;
                            break;
                        case AmpDesc.LiteMod4HV:
                            this.limits = DeviceLimit.LiteMod4HV_4xSE___;
                            break;
                        case "M68QH":
                            this.limits = DeviceLimit.DspdDigiMod_4xSE___;
                            break;
                        default:
                            this.limits = DeviceLimit.DspdDigiMod_4xSE___;
                            break;
                    }
                    break;
                // Any other DSP model, including a null DspMode before Ident1 is set, gets
                // DspdDigiMod_4xSE___.
                default:
                    this.limits = DeviceLimit.DspdDigiMod_4xSE___;
                    break;
            }
        }

        /// <summary>
        /// Selects by amplifier model and an OutMode.Code, ignoring both DspMode and SchmeMode. In
        /// every family, 4xSE, 2xSE, 2xPTL and 1xSE map to the 4xSE table, 2xSE_BT maps to its own
        /// table, and 2xBTL, 1xBTL and 1xPBTL map to the 2xBTL table.
        /// </summary>
        public void SetLimit(OutMode.Code code)
        {
            switch (this.AmpMode)
            {
                case AmpDesc.MiniMod:
                    switch (code)
                    {
                        case OutMode.Code.Schme_4xSE___:
                            this.limits = DeviceLimit.MiniMod_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xSE_BT:
                            this.limits = DeviceLimit.MiniMod_2xSE_BT;
                            break;
                        case OutMode.Code.Schme_2xSE___:
                            this.limits = DeviceLimit.MiniMod_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xPTL__:
                            this.limits = DeviceLimit.MiniMod_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xBTL__:
                            this.limits = DeviceLimit.MiniMod_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xBTL__:
                            this.limits = DeviceLimit.MiniMod_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xPBTL_:
                            this.limits = DeviceLimit.MiniMod_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xSE___:
                            this.limits = DeviceLimit.MiniMod_4xSE___;
                            break;
                        default:
                            // A code not listed leaves limits unchanged, and unlike the other
                            // overload no message is shown; the same holds for every family below.
                            break;
                    }
                    break;
                // LiteMod shares the LiteMod4HC tables here, just as LiteModHV below shares the
                // LiteMod4HV tables.
                case AmpDesc.LiteMod:
                    switch (code)
                    {
                        case OutMode.Code.Schme_4xSE___:
                            this.limits = DeviceLimit.LiteMod4HC_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xSE_BT:
                            this.limits = DeviceLimit.LiteMod4HC_2xSE_BT;
                            break;
                        case OutMode.Code.Schme_2xSE___:
                            this.limits = DeviceLimit.LiteMod4HC_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xPTL__:
                            this.limits = DeviceLimit.LiteMod4HC_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xBTL__:
                            this.limits = DeviceLimit.LiteMod4HC_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xBTL__:
                            this.limits = DeviceLimit.LiteMod4HC_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xPBTL_:
                            this.limits = DeviceLimit.LiteMod4HC_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xSE___:
                            this.limits = DeviceLimit.LiteMod4HC_4xSE___;
                            break;
                        default:
                            break;
                    }
                    break;
                case AmpDesc.LiteModHV:
                    switch (code)
                    {
                        case OutMode.Code.Schme_4xSE___:
                            this.limits = DeviceLimit.LiteMod4HV_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xSE_BT:
                            this.limits = DeviceLimit.LiteMod4HV_2xSE_BT;
                            break;
                        case OutMode.Code.Schme_2xSE___:
                            this.limits = DeviceLimit.LiteMod4HV_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xPTL__:
                            this.limits = DeviceLimit.LiteMod4HV_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xBTL__:
                            this.limits = DeviceLimit.LiteMod4HV_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xBTL__:
                            this.limits = DeviceLimit.LiteMod4HV_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xPBTL_:
                            this.limits = DeviceLimit.LiteMod4HV_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xSE___:
                            this.limits = DeviceLimit.LiteMod4HV_4xSE___;
                            break;
                        default:
                            break;
                    }
                    break;
                case AmpDesc.LiteMod4HC:
                    switch (code)
                    {
                        case OutMode.Code.Schme_4xSE___:
                            this.limits = DeviceLimit.LiteMod4HC_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xSE_BT:
                            this.limits = DeviceLimit.LiteMod4HC_2xSE_BT;
                            break;
                        case OutMode.Code.Schme_2xSE___:
                            this.limits = DeviceLimit.LiteMod4HC_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xPTL__:
                            this.limits = DeviceLimit.LiteMod4HC_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xBTL__:
                            this.limits = DeviceLimit.LiteMod4HC_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xBTL__:
                            this.limits = DeviceLimit.LiteMod4HC_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xPBTL_:
                            this.limits = DeviceLimit.LiteMod4HC_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xSE___:
                            this.limits = DeviceLimit.LiteMod4HC_4xSE___;
                            break;
                        default:
                            break;
                    }
                    break;
                case AmpDesc.LiteMod4HV:
                    switch (code)
                    {
                        case OutMode.Code.Schme_4xSE___:
                            this.limits = DeviceLimit.LiteMod4HV_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xSE_BT:
                            this.limits = DeviceLimit.LiteMod4HV_2xSE_BT;
                            break;
                        case OutMode.Code.Schme_2xSE___:
                            this.limits = DeviceLimit.LiteMod4HV_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xPTL__:
                            this.limits = DeviceLimit.LiteMod4HV_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xBTL__:
                            this.limits = DeviceLimit.LiteMod4HV_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xBTL__:
                            this.limits = DeviceLimit.LiteMod4HV_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xPBTL_:
                            this.limits = DeviceLimit.LiteMod4HV_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xSE___:
                            this.limits = DeviceLimit.LiteMod4HV_4xSE___;
                            break;
                        default:
                            break;
                    }
                    break;
                // Any other amplifier model, including LiteModSV and a null AmpMode, uses the
                // DspdDigiMod tables.
                default:
                    switch (code)
                    {
                        case OutMode.Code.Schme_4xSE___:
                            this.limits = DeviceLimit.DspdDigiMod_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xSE_BT:
                            this.limits = DeviceLimit.DspdDigiMod_2xSE_BT;
                            break;
                        case OutMode.Code.Schme_2xSE___:
                            this.limits = DeviceLimit.DspdDigiMod_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xPTL__:
                            this.limits = DeviceLimit.DspdDigiMod_4xSE___;
                            break;
                        case OutMode.Code.Schme_2xBTL__:
                            this.limits = DeviceLimit.DspdDigiMod_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xBTL__:
                            this.limits = DeviceLimit.DspdDigiMod_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xPBTL_:
                            this.limits = DeviceLimit.DspdDigiMod_2xBTL__;
                            break;
                        case OutMode.Code.Schme_1xSE___:
                            this.limits = DeviceLimit.DspdDigiMod_4xSE___;
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// 根据音频处理的类型初始化对象
        /// </summary>
        /// <param name="type">音频处理的类型</param>
        /// <returns>ProductDspBase类型，找到对象，未找到返回null</returns>
        public static ProductDspBase ProductInit(DspClass type)
        {
            // Each branch creates the concrete device, which increments ProductBase.Count and so
            // consumes a sid. It marks the device isReadWrite and attaches a McuUpdata with that
            // family's flag. For DSPP and DSPT the can_use counts are written before the
            // ParaArraySet(-1) and EnvrArraySet(-1) calls.
            switch (type)
            {
                case DspClass.DSPD:
                    ProductDspd dspd = new ProductDspd();
                    dspd.isReadWrite = true;
                    dspd.mcu = new McuUpdata(McuFlag.DSP_D);
                    // DSPD sets no can_use count in this method before ParaArraySet(-1).
                    dspd.ParaArraySet(-1);
                    return dspd;
                case DspClass.DSPP:
                    ProductDspp dspp = new ProductDspp();
                    dspp.isReadWrite = true;
                    dspp.mcu = new McuUpdata(McuFlag.DSP_LITE);
                    dspp.state.can_use_para_num = 42;
                    dspp.ParaArraySet(-1);
                    return dspp;
                case DspClass.DSPT:
                    ProductDspt dspt = new ProductDspt();
                    dspt.isReadWrite = true;
                    dspt.mcu = new McuUpdata(McuFlag.DSP_PRO);
                    // DSPT is the only family given an environment count, and the only one on
                    // which EnvrArraySet(-1) is called.
                    dspt.state.can_use_para_num = 32;
                    dspt.state.can_use_envr_num = 16;
                    dspt.ParaArraySet(-1);
                    dspt.EnvrArraySet(-1);
                    return dspt;
                case DspClass.CCnD:
                    ProductCCnD ccnd = new ProductCCnD();
                    ccnd.isReadWrite = true;
                    // CCnD gets neither a count nor a ParaArraySet call here.
                    ccnd.mcu = new McuUpdata (McuFlag.DSP_M);
                    return ccnd;
            }
            // A DspClass not matched above returns null, so callers must check the result before
            // using it.
            return null;
        }
        /// <summary>
        /// 通过传入节点更新通道初始化数据
        /// </summary>
        /// <param name="node">节点数据</param>
        /// <returns>失败返回失败缘由，成功返回NULL</returns>
        public virtual string Import(XmlNode node)
        {
            // The base accepts every node and changes nothing, returning null, which means
            // success.
            return null;
        }
        /// <summary>
        /// 将数据输出到节点
        /// </summary>
        /// <param name="ex">节点</param>
        public virtual void Export(ImExportXml ex)
        {
        }
    }
}
