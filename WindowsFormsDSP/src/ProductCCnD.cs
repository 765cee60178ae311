/*
 * Models one CCnD device: serial number, identity strings and display names, an OptionCCnD with
 * volume and source, and an AlisAreaCCnD listing linked devices. MessageProcess reacts to pack
 * results, tracking whether the device stops answering. After a write it passes volume and source
 * to linked CCnD units. PROD_INIT starts device initialisation on a background thread. UpdataData
 * pushes source and volume to this device and each linked product, choosing a Dspp or CCnD pack by
 * the product's type. Busy indicators are reference-counted, and the DSP update overrides do
 * nothing.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Threading;
using WindowsFormsDSP.UserMessage;
using WindowsFormsDSP.Communication;
using System.Diagnostics;
using System.Windows.Forms;
using WindowsFormsDSP.Properties;
using System.Data;
using SOLLATIA;
namespace WindowsFormsDSP
{
    public class ProductCCnD : ProductDspBase, ProductInterface
    {
        /// <summary>
        /// Set by the Ident1 setter through CCndName.Distinguish or by IdentModify, and returned by
        /// NameDspAmp.
        /// </summary>
        string mode; //CCnD型号

        public MsgSource GroupType;

        Thread thread;

        #region 构造
        /// <summary>
        /// The 16-byte serial record is "CCDSN" in bytes 0-4, sn at bytes 5-8 and again at 9-12,
        /// and zeros in 13-15.
        /// </summary>
        public override void SnSet(uint sn)
        {
            this.sn = sn;
            Array.Copy(UTF8Encoding.UTF8.GetBytes("CCDSN"), snArray, 5);
            Array.Copy(BitConverter.GetBytes(sn), 0, snArray, 5, 4);
            Array.Copy(BitConverter.GetBytes(sn), 0, snArray, 9, 4);
            snArray[13] = 0;
            snArray[14] = 0;
            snArray[15] = 0;
        }
        public override bool CheckSuport(out string msg)
        {
            msg = null;
            return true;
        }
        /// <summary>
        /// Silently keeps the old serial when the record is not 16 bytes or its two copies differ.
        /// The prefix is not checked.
        /// </summary>
        public override void SnSet(byte[] s)
        {
            if (s.Length != 16)
            {
                return;
            }
            uint sn1 = BitConverter.ToUInt32(s, 5);
            uint sn2 = BitConverter.ToUInt32(s, 9);
            if (sn1 != sn2)
            {
                return;
            }
            Array.Copy(s, snArray, 16);
            this.sn = sn1;
        }

        public OptionCCnD Option = new OptionCCnD();

        public AlisAreaCCnD alisArea = new AlisAreaCCnD();

        PresetOpearBase opearBase = new PresetOpearCCnD();

        /// <summary>
        /// 构造
        /// </summary>
        public ProductCCnD() : base()
        {
            DspClass = DspClass.CCnD;
            SampleRate = 0;
        }
        #endregion
        #region 属性
        public override string NameDspAmp
        {
            get { return mode; }
        }
        /// <summary>
        /// Setting the identity re-derives mode.
        /// </summary>
        public override string Ident1
        {
            get { return ident1; }
            set
            {
                ident1 = value;
                CCndName.Distinguish(value, out mode);
            }
        }
        public override string Ident2
        {
            get { return ident2; }
            set { ident2 = value; }
        }
        public override string Alias
        {
            get { return alisArea.Alias1; }
        }
        /// <summary>
        /// Without an alias this gives, e.g., "CCnD 1000".
        /// </summary>
        public override string NameDspAliasSn
        {
            get
            {
                string s;
                s = string.Format("{0} {1}", string.IsNullOrEmpty(Alias) ? "CCnD" : Alias, sn);
                return s;
            }
        }
        public override string NameDspAmpSn
        {
            get
            {
                string s;
                s = string.Format("{0} {1}", mode, sn);
                return s;
            }
        }


        /// <summary>
        /// An alias that is empty or equal to the model name counts as unset. Then the serial is
        /// shown, or sid in parentheses when sn is 0.
        /// </summary>
        public override string TextTwo
        {
            get
            {
                if (string.IsNullOrEmpty(Alias) || Alias.Equals(NameDspAmp))
                {
                    if (sn == 0)
                    {
                        return string.Format("CCnD ({0})", sid);
                    }
                    return string.Format("CCnD {0}", sn);
                }
                return Alias;
            }
        }

        #endregion
        #region 方法
        /// <summary>
        /// Assigns ident1 directly, bypassing the Ident1 setter, so mode comes from name. Example:
        /// name "X" with sn 5 gives "|CCnD|X|" and Ident2 "|CCnD|X|5".
        /// </summary>
        public virtual void IdentModify(string name)
        {
            mode = name;
            string temp = string.Format("|CCnD|{0}|", name);
            ident1 = temp.Clone() as string;
            Ident2 = (temp.Clone() as string) + sn.ToString();
        }

        /// <summary>
        /// Returns false when there is no operation thread or it has stopped. Otherwise it tells
        /// the user to wait and returns true.
        /// </summary>
        bool IsBusy()
        {
            if (thread == null || thread.ThreadState == System.Threading.ThreadState.Stopped)
            {
                return false;
            }
            else
            {
                MessageBoxEx.Show("操作正在进行，请等待完成。");
                return true;
            }
        }

        public override int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            switch (cmd)
            {
                case MSG_TYPE.M_PACK:
                    {
                        OneValueMessage<Pack> msg_p = msg as OneValueMessage<Pack>;
                        if (msg_p != null)
                        {
                            Pack pack = msg_p.value;
                            if (!string.IsNullOrEmpty(pack.name))
                            {
                                if (pack.name.Contains("Read"))
                                {
                                    if (pack.name.Contains("Ident") || pack.name.Contains("Status"))
                                    {
                                        // No reply to an identity or status read marks the device
                                        // as gone. A later such read with error 0 marks it present
                                        // again.
                                        if (pack.Error == PackError.ErrorNoRes && !Leave)
                                        {
                                            Leave = true;
                                        }
                                        if ((int)pack.Error == 0 && Leave)
                                        {
                                            Leave = false;
                                        }
                                    }
                                }
                                else if (pack.name.Contains("Write.AAddit"))//顺序
                                {
                                    // Handles packs named Write.AAddit. It first refreshes this
                                    // device's form. Then every link of type 77 with a bound
                                    // product gets this Volume and Source and a UI refresh.
                                    P2P prefix = new P2P(MsgSource.Null);
                                    OneValueMessage<int> m =
                                        new OneValueMessage<int>(1); //主界面不锁相关
                                    if (form != null && !form.IsDisposed)
                                        ((FormCCnD)form).MessageProcess(p, MSG_TYPE.UPDATAUI, m);
                                    foreach (var item in this.alisArea.link)
                                    {
                                        if (item.type == 77 && item.prod != null)
                                        {
                                            ProductCCnD prodtoneway = (ProductCCnD)item.prod;
                                            prodtoneway.Option.Volume = Option.Volume;
                                            prodtoneway.Option.Source = Option.Source;//顺序
                                            prodtoneway.MessageProcess(prefix, MSG_TYPE.UPDATAUI, m);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return 0;
                case MSG_TYPE.UPDATAUI:
                    // UI updates are dropped when the form is absent or disposed.
                    if (form != null && !form.IsDisposed)
                        ((FormCCnD)form).MessageProcess(p, cmd, msg);
                    return 0;
                // The preset run uses a new local thread, not the thread field.
                case MSG_TYPE.PROD_INIT://遵循先Form 再通讯。
                    opearBase.Init(this, 0,
                        ParaOpCode.InitDevice, null, null);
                    Thread read = new Thread(opearBase.PresetOpearAll);
                    read.Start();
                    return 0;
                // PEQ messages are accepted and ignored.
                case MSG_TYPE.PEQ_REST:
                    {
                    }
                    return 0;
                case MSG_TYPE.PEQ_AV__:
                case MSG_TYPE.PEQ_MUTE:
                case MSG_TYPE.PEQ_POLA:
                case MSG_TYPE.PEQ_DELY:
                case MSG_TYPE.PEQ_PASS:
                case MSG_TYPE.PEQ_INDE:
                    {
                    }
                    return 0;
            }
            return 0;
        }


        /// <summary>
        /// Queues this device's own source/volume write first, then visits every link slot.
        /// </summary>
        public void UpdataData(DestGrop dest)
        {
            ProductCCnD prod = this;
            PackCCnD.NewPackSourceVolume(ref prod, OpCode.Writ);
            // Only the low nibble of Volume is used. For example, Volume 0x13 gives index 3, which
            // maps to 0x33.
            byte vol = TypeB[Option.Volume & 0x0f];
            foreach (CCnDLinkDevice item in alisArea.link)
            {
                ProductDspp prodDspp = item.prod as ProductDspp;
                if (prodDspp != null)
                {
                    // Dspp targets get the source and mapped volume on the channels in the slot's
                    // chanFlag.
                    PackDspp.NewPackSourceVolumeWrite(ref prodDspp, item.chanFlag, Option.Source, vol);
                }
                ProductCCnD prodCCnD = item.prod as ProductCCnD;
                if (prodCCnD != null)
                {
                    // CCnD targets copy the raw Option values and rebuild their option array
                    // before the pack is built.
                    prodCCnD.Option.Source = Option.Source;
                    prodCCnD.Option.Volume = Option.Volume;
                    prodCCnD.Option.UpDataToArry();
                    PackCCnD.NewPackSourceVolume(ref prodCCnD, OpCode.Writ);
                    P2P prefix = new P2P(MsgSource.WORK);
                    OneValueMessage<int> m =
                        new OneValueMessage<int>(1); //主界面不锁相关
                    prodCCnD.MessageProcess(prefix, MSG_TYPE.UPDATAUI, m);

                }
            }
        }
        
        #region 设备状态
        /// <summary>
        /// Only the first nested call shows the indicator and raises PROD_LINE asynchronously.
        /// Later calls just count.
        /// </summary>
        public override void BusyShow()
        {
            if (BusyCount == 0)
            {
                if (form != null && !form.IsDisposed)
                    ((FormCCnD)form).BusyShow();
                OneValueMessage<ProductBase> m =
                    new OneValueMessage<ProductBase>(this);
                MessageEvent?.BeginInvoke(new P2P(MsgSource.Null), MSG_TYPE.PROD_LINE, m, null, null);
            }
            BusyCount++;
        }
        /// <summary>
        /// The count never goes below 0. Reaching 0 hides the indicator and raises PROD_LINE, and
        /// so does every extra call made at 0.
        /// </summary>
        public override void BusyHide()
        {
            if (BusyCount != 0)
            {
                BusyCount--;
            }
            if (BusyCount == 0)
            {
                if (form != null && !form.IsDisposed)
                    ((FormCCnD)form).BusyHide();
                OneValueMessage<ProductBase> m =
                    new OneValueMessage<ProductBase>(this);
                MessageEvent?.BeginInvoke(new P2P(MsgSource.Null), MSG_TYPE.PROD_LINE, m, null, null);
            }
        }
        #endregion
        #region 更新
        /// <summary>
        /// Delay, gain, filter, meter and mix updates have no effect here, and the maximum delay is
        /// 0.
        /// </summary>
        public override float GetDelayMax(DestGrop dest, int mod_id, int chan)
        {
            return 0;
        }

        public override void UpdataGain(DestGrop dest, int mod_id, int chan, GainOp op)
        {
        }


        public override void UpdataFilter(DestGrop dest, int mod_id, int chan, int FtIndex)
        {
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
        public void UpdataMixAB(int mod_id)
        {
        }

        public void UpdataMixNM(int mod_id, int no)
        {
        }


        public void UpdataCali(int mod_id, int no)
        {
        }


        public void UpdataSleep()
        {
            return;
        }

        public void UpdataStandby()
        {
            return;
        }

        

        /// <summary>
        /// SnSet(0) leaves snArray holding the prefix with zero serials. io, ip and mac are then
        /// cleared.
        /// </summary>
        public void RemoteToVirtual()
        {
            SnSet(0);
            io = null;
            ip = null;
            mac = 0;
        }
        #endregion
        public void Identify()
        {
            ProductCCnD prod = this;
            PackCCnD.NewPackIdentify(ref prod);
        }
        #region 数据交互

        public void UpdataEnvIdent()
        {
        }

        public void StorePreset()
        {
        }

        /// <summary>
        /// Reuses or creates the CCnD MCU updater and clears its message. It then loads the hex
        /// file at PublicVar.Path_McuHex. It returns false if the import fails, yields no records,
        /// fails Dspd_Check on start and size, or is rejected by ImportHex_ARM.
        /// </summary>
        public bool ImportMcu()
        {
            if (mcu == null)
            {
                mcu = new McuUpdata(McuFlag.CCnD);
            }
            else
            {
                mcu.Flag = McuFlag.CCnD;
            }
            mcu.message = null;
            ImExportBinary bin = new ImExportBinary();
            bin.path = PublicVar.Path_McuHex;
            if (bin.ImportHex() != ImExResult.Sucess)
            {
                return false;
            }
            HexFile data = (HexFile)bin.tag;
            mcu.message += bin.message;
            if (data.list.Count == 0)
            {
                return false;
            }
            // The path is stored only after a successful, non-empty import.
            PublicVar.Path_McuHex = bin.path;
            if (!mcu.Dspd_Check(data.Star, data.Size))
            {
                return false;
            }
            if (!mcu.ImportHex_ARM(data))
            {
                return false;
            }
            return true;
        }
        #endregion
        /// <summary>
        /// This and the Link and ParaArea overrides return null for CCnD.
        /// </summary>
        public override string McuUpdataCheck()
        {
            return null;
        }
        #region 代码生成

        #endregion
        public override LinkTurn Link
        {
            get
            {
                return null;
            }
        }
        #endregion
        #region PeqArea functions
        public override ParaAreaBass ParaArea()
        {
            return null;
        }
        #endregion
        /// <summary>
        /// Index n maps to n * 0x11, e.g. 5 → 0x55 and 15 → 0xFF.
        /// </summary>
        public static Byte[] TypeB = { 0x00, 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77,
            0x88, 0x99, 0xAA, 0xBB, 0xCC, 0xDD, 0xEE, 0xFF, };
    }
}
