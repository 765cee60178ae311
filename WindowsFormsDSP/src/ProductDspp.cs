using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using SOLLATIA;
using WindowsFormsDSP.Communication;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    /// <summary>
    /// DSP-PRO设备实体的类 (ADAU1452, protocol Fixed 0x4B). Parameter changes go to the device's
    /// parameter cache, which mirrors the parameter area from DsppParaTable.para on; the
    /// controller applies them to the DSP.
    /// </summary>
    public class ProductDspp : ProductDspBase, ProductInterface
    {
        #region Structure

        /// <summary>
        /// 单元状态
        /// </summary>
        public StateDspp state;

        /// <summary>
        /// 参数集计算参数
        /// </summary>
        public CalcParaDspp calcPara = new CalcParaDspp();

        public AdditionalParameters additional = new AdditionalParameters();

        /// <summary>
        /// DSP方案区域
        /// </summary>
        public DsppSchmeArea schmeArea = new DsppSchmeArea();

        /// <summary>
        /// 实时参数区域
        /// </summary>
        public DsppParaArea paraArea = new DsppParaArea();

        /// <summary>
        /// 多预设参数集合, slots 0 to ParaMaxSize
        /// </summary>
        public DsppParaArea[] paraAreaArray;

        /// <summary>
        /// 别名区域信息
        /// </summary>
        public AlisAreaDspp alisArea = new AlisAreaDspp();

        /// <summary>
        /// 预设名称
        /// </summary>
        public string[] paraName;

        /// <summary>
        /// 预设参数CRC (the lock field read with each name)
        /// </summary>
        public ushort[] paraPcrc;

        public const int ParaMaxSize = 42;

        /// <summary>
        /// 非易失参数读写操作
        /// </summary>
        PresetOpearBase opearBase = new PresetOpearDspp();

        Thread thread;

        #endregion

        #region 设备连接相关

        public ProductDspp()
        {
            DspClass = DspClass.DSPP;
            SampleRate = 96000;

            // A few spare entries beyond the preset slots, as the name replies are indexed by the
            // slot the device reports.
            paraPcrc = new ushort[ParaMaxSize + 4];
            paraName = new string[ParaMaxSize + 4];
            for (int i = 0; i < paraName.Length; i++)
            {
                paraName[i] = "";
            }
        }

        /// <summary>
        /// 设置SN: the 5-byte tag "4|4SN" (4 inputs, 4 outputs), the serial twice at 5 and 9, then
        /// zeros in 13 to 15.
        /// </summary>
        public override void SnSet(uint sn)
        {
            this.sn = sn;
            Array.Copy(Encoding.UTF8.GetBytes("4|4SN"), snArray, 5);
            Array.Copy(BitConverter.GetBytes(sn), 0, snArray, 5, 4);
            Array.Copy(BitConverter.GetBytes(sn), 0, snArray, 9, 4);
            snArray[13] = 0;
            snArray[14] = 0;
            snArray[15] = 0;
        }

        /// <summary>
        /// 检查设备版本是否支持: every DSP-PRO firmware family is handled.
        /// </summary>
        public override bool CheckSuport(out string msg)
        {
            msg = null;
            return true;
        }

        /// <summary>
        /// 远程转换为虚拟: drops the link and identity. A device never initialised gets the default
        /// scheme and preset from the preset store.
        /// </summary>
        public void RemoteToVirtual()
        {
            SnSet(0);
            io = null;
            ip = null;
            mac = 0;
            state.preset = 0;
            state.can_use_para_num = 2;

            if (!IsInited)
            {
                byte[] sch = null, para = null;
                PresetOpearDspp.FindSchme("", ref sch, ref para);
                Set(sch, para);
                // The limits a read device gets after its scheme (PresetOpearDspp).
                CheckLimit();
            }

            if (form != null && !form.IsDisposed)
            {
                form.Update();
            }
        }

        public override string Alias
        {
            get
            {
                return alisArea.Alias1;
            }
        }

        public void CheckLimit()
        {
            SchmeMode = "4xSE";
        }

        /// <summary>
        /// Keeps the preset array at ParaMaxSize + 1 slots, replacing an array of another length.
        /// A slot number from 0 fills that slot, -1 fills every empty slot, and a number above
        /// ParaMaxSize changes nothing. Existing slots are kept.
        /// </summary>
        public void ParaArraySet(int no)
        {
            if (paraAreaArray == null || paraAreaArray.Length != ParaMaxSize + 1)
            {
                paraAreaArray = new DsppParaArea[ParaMaxSize + 1];
            }
            if (no > ParaMaxSize)
            {
                return;
            }
            if (no >= 0)
            {
                if (paraAreaArray[no] == null)
                {
                    paraAreaArray[no] = new DsppParaArea(true);
                }
            }
            else if (no == -1)
            {
                for (int i = 0; i <= ParaMaxSize; i++)
                {
                    if (paraAreaArray[i] == null)
                    {
                        paraAreaArray[i] = new DsppParaArea(true);
                    }
                }
            }
        }

        /// <summary>
        /// Loads a scheme and a preset image. The scheme is parsed first, because the preset takes
        /// its layout from the scheme's function list. Returns false on a missing image, a size
        /// mismatch or a parse error; the areas may then be partly overwritten.
        /// </summary>
        public bool Set(byte[] sch, byte[] para)
        {
            if (sch == null || para == null || sch.Length != DsppSchmeArea.Size || para.Length != DsppParaArea.Size)
            {
                return false;
            }
            schmeArea.arry = new byte[DsppSchmeArea.Size];
            Array.Copy(sch, schmeArea.arry, DsppSchmeArea.Size);
            if (!string.IsNullOrEmpty(schmeArea.ArryToData()))
            {
                return false;
            }
            paraArea.arry = new byte[DsppParaArea.Size];
            Array.Copy(para, paraArea.arry, DsppParaArea.Size);
            paraArea.funcList = schmeArea.funcList;
            paraArea.InitFromAddrList();
            if (!string.IsNullOrEmpty(paraArea.ArryToData()))
            {
                return false;
            }
            paraName[0] = paraArea.name3;
            state.can_use_para_num = 2;
            return true;
        }

        /// <summary>
        /// 从XMl导入. Returns null when every area imported, otherwise one line per area left out.
        /// </summary>
        public override string Import(XmlNode node)
        {
            string msgAll = null;
            string msg;
            Ident1 = ImExportXml.ReadXmlNodeText(node, "Ident1");
            Ident2 = ImExportXml.ReadXmlNodeText(node, "Ident2");
            sn = uint.Parse(ImExportXml.ReadXmlNodeText(node, "Sn"));
            alisArea.Alias1 = ImExportXml.ReadXmlNodeText(node, "Name");
            alisArea.keyDir = byte.Parse(ImExportXml.ReadXmlNodeText(node, "Key"));

            //CalcPara
            calcPara.arry = ImExportXml.ReadXmlNodeArry(node, "CalcPara");
            msg = calcPara.ArryToData();
            if (msg != null)
            {
                msgAll += msg + "未导入CalcPara.\n";
            }

            //McuArea: without Start the image starts at 0x08004000, without Page a page is 1024
            // bytes. The image is taken only when Size is given, equals its length and the check
            // passes: one CRC32 over the image when CRC is given, otherwise the two CRC16 values
            // stored at the start of the last page and 16 bytes later.
            string fileName = ImExportXml.ReadXmlNodeText(node, "Module[Name='McuArea']/FileName");
            bool hasMcuCrc = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/CRC", out uint mcuCrc);
            bool hasMcuSize = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/Size", out uint mcuSize);
            bool hasMcuAddr = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/Start", out uint mcuAddr);
            bool hasMcuPage = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/Page", out uint mcuPage);
            if (!hasMcuAddr) { mcuAddr = 0x08004000; }
            if (!hasMcuPage) { mcuPage = 1024; }
            byte[] mcuArry = ImExportXml.ReadXmlNodeArry(node, "McuArea");
            if (mcuArry != null && hasMcuSize && mcuArry.Length == mcuSize)
            {
                bool crcOk;
                if (hasMcuCrc)
                {
                    crcOk = CRC.CRC32_04C11DB7(0xFFFFFFFF, mcuArry, 0, (int)mcuSize) == mcuCrc;
                }
                else
                {
                    ushort mine1 = CRC.CRC16_1021(0xA0A0, mcuArry, 0, (int)(mcuSize - mcuPage));
                    ushort mine2 = CRC.CRC16_1021(0x0505, mcuArry, 0, (int)(mcuSize - mcuPage));
                    ushort crc1 = BitConverter.ToUInt16(mcuArry, (int)(mcuSize - mcuPage));
                    ushort crc2 = BitConverter.ToUInt16(mcuArry, (int)(mcuSize - mcuPage) + 16);
                    crcOk = mine1 == crc1 && mine2 == crc2;
                }
                if (crcOk)
                {
                    // Up to 112 KiB is an STM32F103 image, anything larger an STM32F413 one.
                    mcu = new McuUpdata(mcuSize <= 112 * 1024 ? McuFlag.STM32F103 : McuFlag.STM32F413);
                    Array.Copy(mcuArry, mcu.arry_hex, mcuSize);
                    mcu.file = fileName;
                }
            }

            //SchmeArea
            schmeArea.file = ImExportXml.ReadXmlNodeText(node, "Module[Name='SchmeArea']/FileName");
            schmeArea.arry = ImExportXml.ReadXmlNodeArry(node, "SchmeArea");
            msg = schmeArea.ArryToData();
            if (msg != null)
            {
                msgAll += msg + "未导入SchmeArea.\n";
            }

            // The parameter areas take their layout from the scheme's function list, so they are
            // read only when the scheme gave one.
            bool hasFunc = schmeArea.funcList.list != null && schmeArea.funcList.list.Count != 0;
            if (hasFunc)
            {
                paraArea.file = ImExportXml.ReadXmlNodeText(node, "Module[Name = 'ParaArea'] / FileName");
                byte[] arry = ImExportXml.ReadXmlNodeArry(node, "ParaArea");
                if (arry != null)
                {
                    paraArea.arry = arry;
                    paraArea.funcList = schmeArea.funcList;
                    paraArea.InitFromAddrList();
                    msg = paraArea.ArryToData();
                    if (msg != null)
                    {
                        msgAll += msg + "未导入ParaArea.\n";
                    }
                }
            }

            ushort nameAddr = (ushort)DsppParaTable.name3.addres;
            ushort nameLength = (ushort)DsppParaTable.name3.length;
            byte[] nameBytes = new byte[nameLength];
            // One template area parses every stored preset; only those that parse are kept.
            DsppParaArea paraImport = new DsppParaArea();
            paraImport.funcList = schmeArea.funcList;
            paraImport.InitFromAddrList();
            for (int i = 0; hasFunc && i < ParaMaxSize; i++)
            {
                paraImport.arry = ImExportXml.ReadXmlNodeArry(node, "ParaArea" + i);
                if (paraImport.arry == null)
                {
                    continue;
                }
                msg = paraImport.ArryToData();
                if (msg == null)
                {
                    ParaArraySet(i);
                    Buffer.BlockCopy(paraImport.arry, 0, paraAreaArray[i].arry, 0, DsppParaArea.Size);
                    Buffer.BlockCopy(paraImport.arry, nameAddr, nameBytes, 0, nameLength);
                    paraName[i] = Encoding.UTF8.GetString(nameBytes).Replace("\0", "");
                    paraPcrc[i] = BitConverter.ToUInt16(paraImport.arry, DsppParaTable.look.addres);
                    paraAreaArray[i].file = ImExportXml.ReadXmlNodeText(node, string.Format("Module[Name='ParaArea{0}']/FileName", i));
                }
                else
                {
                    msgAll += msg + ",未导入ParaArea[" + i + "].\n";
                }
            }
            return msgAll;
        }

        /// <summary>
        /// 导出XML. Parameter areas are written only when they carry the start marker; presets with
        /// the same data CRC share one node that lists all their names.
        /// </summary>
        public override void Export(ImExportXml ex)
        {
            XmlNode node = ex.XMLDom.CreateElement("Device");
            ex.AddTextNode(node, "DeviceType", GetType().ToString());
            ex.AddTextNode(node, "Ident1", Ident1 ?? "");
            ex.AddTextNode(node, "Ident2", Ident2 ?? "");
            ex.AddTextNode(node, "Sn", sn.ToString());
            ex.AddTextNode(node, "Name", alisArea.Alias1 ?? "");
            ex.AddTextNode(node, "Key", alisArea.keyDir.ToString());
            ex.AddArrayNode(node, "CalcPara", calcPara.arry);

            if (mcu != null && mcu.Size != 0)
            {
                ex.AddArrayNodeCRC(node, "McuArea", mcu.file, mcu.arry_hex, mcu.Addr, mcu.Page);
            }

            ex.AddArrayNode(node, "SchmeArea", schmeArea.file, schmeArea.arry);

            if (paraArea != null && paraArea.arry != null && paraArea.arry.Length != 0
                && DsppParaArea.StartBlock == BitConverter.ToUInt32(paraArea.arry, DsppParaTable.start.addres))
            {
                ex.AddArrayNode(node, "ParaArea", paraArea.file, paraArea.arry);
            }

            if (paraAreaArray != null && paraAreaArray.Length != 0)
            {
                List<int> idList = new List<int>();
                List<ushort> crcList = new List<ushort>();
                for (int i = 0; i < paraAreaArray.Length; i++)
                {
                    if (paraAreaArray[i] != null && paraAreaArray[i].arry.Length != 0
                        && DsppParaArea.StartBlock == BitConverter.ToUInt32(paraAreaArray[i].arry, DsppParaTable.start.addres))
                    {
                        idList.Add(i);
                        crcList.Add(BitConverter.ToUInt16(paraAreaArray[i].arry, DsppParaTable.dacrc.addres));
                    }
                }
                for (int i = 0; i < idList.Count; i++)
                {
                    List<string> names = new List<string>();
                    names.Add("ParaArea" + idList[i]);
                    for (int j = i + 1; j < idList.Count; j++)
                    {
                        if (crcList[i] == crcList[j])
                        {
                            names.Add("ParaArea" + idList[j]);
                            idList.RemoveAt(j);
                            crcList.RemoveAt(j);
                            j--;
                        }
                    }
                    ex.AddArrayNode(node, names.ToArray(), paraAreaArray[idList[i]].file, paraAreaArray[idList[i]].arry);
                }
            }
            ex.XMLDom.DocumentElement.AppendChild(node);
        }

        /// <summary>
        /// 对时针状态
        /// </summary>
        public override LinkTurn Link
        {
            get
            {
                return paraArea.Link;
            }
        }

        #endregion

        #region 实体消息响应

        /// <summary>
        /// Only one tracked background operation runs at a time; the user is told to wait.
        /// </summary>
        bool IsBusy()
        {
            if (thread == null || thread.ThreadState == ThreadState.Stopped)
            {
                return false;
            }
            MessageBoxEx.Show("操作正在进行，请等待完成。");
            return true;
        }

        /// <summary>
        /// 实体对象消息处理
        /// </summary>
        public override int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            ProductDspp prod = this;
            switch (cmd)
            {
                case MSG_TYPE.M_PACK:
                    {
                        // A missing reply to an Ident or Status read marks the device as gone; a
                        // good one marks it back and refreshes the status shown while it works.
                        OneValueMessage<Pack> message = msg as OneValueMessage<Pack>;
                        if (message != null && !string.IsNullOrEmpty(message.value.name) && message.value.name.Contains("Read")
                            && (message.value.name.Contains("Ident") || message.value.name.Contains("Status")))
                        {
                            if (message.value.Error == PackError.ErrorNoRes && !Leave)
                            {
                                Leave = true;
                            }
                            if (message.value.Error == PackError.None)
                            {
                                Leave = false;
                                if (Work && form != null && !form.IsDisposed)
                                {
                                    ((FormDSP)form).UpStatus();
                                }
                            }
                        }
                    }
                    break;
                case MSG_TYPE.PROD_INIT:
                    if (!IsBusy())
                    {
                        opearBase.Init(this, 0, ParaOpCode.InitDevice);
                        thread = new Thread(opearBase.PresetOpearAll);
                        thread.Start();
                    }
                    break;
                case MSG_TYPE.IMPORT:
                    if (msg is OneValueMessage<int> mImport && !IsBusy())
                    {
                        opearBase.Init(this, mImport.value, ParaOpCode.ImptPreset);
                        // A finished or cancelled import needs no thread; a virtual device never
                        // starts the device side.
                        if (!opearBase.ParaImport() && EntityState != EntityState.Virtual)
                        {
                            thread = new Thread(opearBase.PresetOpearAll);
                            thread.Start();
                        }
                    }
                    break;
                case MSG_TYPE.EXPORT:
                    if (msg is OneValueMessage<int> mExport && !IsBusy())
                    {
                        SaveFileDialog sfd = new SaveFileDialog();
                        sfd.Filter = "Preset文件|*.preset|所有文件|*.*";
                        sfd.ShowDialog();
                        string path = sfd.FileName;
                        if (!string.IsNullOrEmpty(path))
                        {
                            opearBase.Init(this, mExport.value, ParaOpCode.PaExpt);
                            opearBase.FileName = path;
                            thread = new Thread(opearBase.PresetOpearAll);
                            thread.Start();
                        }
                    }
                    break;
                case MSG_TYPE.LOAD:
                    if (msg is OneValueMessage<int> mLoad && !IsBusy() && EntityState != EntityState.Virtual)
                    {
                        opearBase.Init(this, mLoad.value, ParaOpCode.CallPreset);
                        thread = new Thread(opearBase.PresetOpearAll);
                        thread.Start();
                    }
                    break;
                case MSG_TYPE.STORE:
                    if (msg is TwoValueMessage<int, VoidFuncVoidEvent> mStore && !IsBusy() && EntityState != EntityState.Virtual)
                    {
                        // A store from the group PEQ view saves only the PEQs; any other source
                        // saves the whole preset.
                        opearBase.Init(this, mStore.value1, p.source == MsgSource.GroupPEQ ? ParaOpCode.PeqStor : ParaOpCode.PaStor, null, mStore.value2);
                        thread = new Thread(opearBase.PresetOpearAll);
                        thread.Start();
                    }
                    break;
                case MSG_TYPE.PAST:
                    if (msg is OneValueMessage<object> mPast && mPast.value is DsppParaArea pastArea)
                    {
                        thread = new Thread(UpdataALL_);
                        thread.Start(pastArea);
                    }
                    break;
                case MSG_TYPE.PAST_PEQPAGE:
                    if (msg is FourValueMessage<DestGrop, int, int, object> mPage)
                    {
                        // Groups up to IntPst are input pages, the rest output pages.
                        if (mPage.value1 <= DestGrop.IntPst)
                        {
                            thread = new Thread(PastIntPEQ);
                        }
                        else
                        {
                            thread = new Thread(PastOutPEQ);
                        }
                        thread.Start(mPage);
                    }
                    break;
                case MSG_TYPE.REMOTE_Sleep:
                    PackDspp.NewPackWriteSDPSW(ref prod);
                    if (form != null && !form.IsDisposed)
                    {
                        ((FormDSP)form).MessageProcess(p, cmd, msg);
                    }
                    break;
                case MSG_TYPE.REMOTE_Standby:
                    PackDspp.NewPackWriteMute(ref prod);
                    if (form != null && !form.IsDisposed)
                    {
                        ((FormDSP)form).MessageProcess(p, cmd, msg);
                    }
                    break;
                case MSG_TYPE.PROD_PRESET:
                    if (msg is OneValueMessage<PresetManagePara> mPreset)
                    {
                        opearBase.Init(this, mPreset.value);
                        thread = new Thread(opearBase.PresetManage);
                        thread.Start();
                    }
                    break;
                case MSG_TYPE.M_PRODUCT_IDENT:
                    if (form != null && !form.IsDisposed)
                    {
                        ((FormDSP)form).MessageProcess(p, cmd, msg);
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// 增加BusyShow计数: only the first call shows the busy state and posts PROD_LINE.
        /// </summary>
        public override void BusyShow()
        {
            if (BusyCount == 0)
            {
                if (form != null && !form.IsDisposed)
                {
                    ((FormDSP)form).BusyShow();
                }
                OneValueMessage<ProductBase> message = new OneValueMessage<ProductBase>(this);
                MessageEvent?.BeginInvoke(new P2P(MsgSource.Null), MSG_TYPE.PROD_LINE, message, null, null);
            }
            BusyCount++;
        }

        /// <summary>
        /// 减少BusyShow计数: the count never goes below zero; reaching zero hides the busy state.
        /// </summary>
        public override void BusyHide()
        {
            if (BusyCount > 0)
            {
                BusyCount--;
            }
            if (BusyCount == 0)
            {
                if (form != null && !form.IsDisposed)
                {
                    ((FormDSP)form).BusyHide();
                }
                OneValueMessage<ProductBase> message = new OneValueMessage<ProductBase>(this);
                MessageEvent?.BeginInvoke(new P2P(MsgSource.Null), MSG_TYPE.PROD_LINE, message, null, null);
            }
        }

        /// <summary>
        /// The delay unit of the channel counts samples, so dividing by SampleRate gives seconds.
        /// </summary>
        public override float GetDelayMax(DestGrop dest, int mod_id, int chan)
        {
            int count = 0;
            FuncList list = paraArea.funcList;
            if (list == null)
            {
                return 0;
            }
            switch (dest)
            {
                case DestGrop.IntEnv:
                    count = list.FindUnit(FuncName.IntEnvDelay, chan + 1);
                    break;
                case DestGrop.IntMid:
                    count = list.FindUnit(FuncName.IntputDelay, chan + 1);
                    break;
                case DestGrop.OutPre:
                    count = list.FindUnit(FuncName.OutPreDelay, chan + 1);
                    break;
                case DestGrop.OutMid:
                    count = list.FindUnit(FuncName.OutputDelay, chan + 1);
                    break;
            }
            return count > 0 ? (float)count / SampleRate : 0;
        }

        /// <summary>
        /// Writes bytes of the parameter area to the device cache, which starts at
        /// DsppParaTable.para.
        /// </summary>
        List<Pack> CacheWrite(int addr, byte[] data, int delayTime)
        {
            ProductDspp prod = this;
            return PackDspp.NewPackParaCacheWrite(ref prod, (uint)(addr - DsppParaTable.para.addres), data, delayTime);
        }

        ChanPara FindChan(DestGrop dest, int chan)
        {
            ModePara mode = paraArea.modePara;
            switch (dest)
            {
                case DestGrop.IntEnv:
                    return chan < mode.CountIntEnv ? mode.IntEnvPart[chan] : null;
                case DestGrop.IntMid:
                    return chan < mode.CountIntMid ? mode.IntPutPart[chan] : null;
                case DestGrop.OutPre:
                    return chan < mode.CountOutPre ? mode.OutPrePart[chan] : null;
                case DestGrop.OutMid:
                    return chan < mode.CountOutPut ? mode.OutPutPart[chan] : null;
            }
            return null;
        }

        Fir FindFir(DestGrop dest, int chan)
        {
            ChanPara pa = FindChan(dest, chan);
            if (pa is EnvPara env)
            {
                return env.fir;
            }
            if (pa is OutPrePara pre)
            {
                return pre.fir;
            }
            if (pa is OutPutPara outp)
            {
                return outp.fir;
            }
            return null;
        }

        /// <summary>
        /// 更新增益: the whole gain block of the channel is written.
        /// </summary>
        public override void UpdataGain(DestGrop dest, int mod_id, int chan, GainOp op)
        {
            ChanPara pa = FindChan(dest, chan);
            if (pa == null || pa.gain == null)
            {
                return;
            }
            CacheWrite(pa.gain.Addr, pa.gain.GetBytes(), 100);
        }

        /// <summary>
        /// 更新滤波器. FtIndex runs through one list per group: the CountFt IIR filters first, then
        /// for IntEnv and OutPre the CountFD FIR descriptors (IntEnv then its low cut), for OutMid
        /// the two high/low-cut filters; for Limitr it addresses the RMS side-chain filters.
        /// </summary>
        public override void UpdataFilter(DestGrop dest, int mod_id, int chan, int FtIndex)
        {
            if (FtIndex < 0)
            {
                return;
            }
            if (dest == DestGrop.Limitr)
            {
                OutPutPara pl = FindChan(DestGrop.OutMid, chan) as OutPutPara;
                if (pl != null && FtIndex < pl.CountFtRms)
                {
                    Filter ft = pl.FtArryRmsl[FtIndex];
                    CacheWrite(ft.Addr, ft.GetBytes(), 100);
                }
                return;
            }
            ChanPara pa = FindChan(dest, chan);
            if (pa == null)
            {
                return;
            }
            if (FtIndex < pa.CountFt)
            {
                Filter ft = pa.FtArry[FtIndex];
                CacheWrite(ft.Addr, ft.GetBytes(), 100);
                return;
            }
            int index = FtIndex - pa.CountFt;
            if (pa is EnvPara env)
            {
                if (index < env.CountFD)
                {
                    CacheWrite(env.FdArry[index].Addr, env.FdArry[index].GetBytes(), 100);
                }
                else if (index == env.CountFD && env.LowCut != null)
                {
                    CacheWrite(env.LowCut.Addr, env.LowCut.GetBytes(), 100);
                }
            }
            else if (pa is OutPrePara pre)
            {
                if (index < pre.CountFD)
                {
                    CacheWrite(pre.FdArry[index].Addr, pre.FdArry[index].GetBytes(), 100);
                }
            }
            else if (pa is OutPutPara outp)
            {
                if (index < 2 && outp.FtArryHL != null)
                {
                    CacheWrite(outp.FtArryHL[index].Addr, outp.FtArryHL[index].GetBytes(), 50);
                }
            }
        }

        /// <summary>
        /// 更新FIR: op 0 sends the enable flag, op 1 the coefficients. Nothing is sent for a
        /// virtual device. The coefficient upload waits on its packs, so it runs on the tracked
        /// thread and preset operations wait until it ends.
        /// </summary>
        public override void UpdataFir(DestGrop dest, int mod_id, int chan, int op)
        {
            if (EntityState == EntityState.Virtual)
            {
                return;
            }
            if (op == 0)
            {
                UpdataFirEn(dest, mod_id, chan);
            }
            else if (op == 1)
            {
                thread = new Thread(() =>
                {
                    BusyShow();
                    UpdataFirHn(dest, mod_id, chan);
                    BusyHide();
                });
                thread.Start();
            }
        }

        /// <summary>
        /// 更新Rmsl
        /// </summary>
        public override void UpdataRmsl(int mod_id, int chan)
        {
            OutPutPara pa = FindChan(DestGrop.OutMid, chan) as OutPutPara;
            if (pa == null || pa.rmsl == null)
            {
                return;
            }
            CacheWrite(pa.rmsl.Addr, pa.rmsl.GetBytes(), 100);
        }

        /// <summary>
        /// 更新Peak
        /// </summary>
        public override void UpdataPeak(int mod_id, int chan)
        {
            OutPutPara pa = FindChan(DestGrop.OutMid, chan) as OutPutPara;
            if (pa == null || pa.peak == null)
            {
                return;
            }
            CacheWrite(pa.peak.Addr, pa.peak.GetBytes(), 100);
        }

        /// <summary>
        /// 更新Damp
        /// </summary>
        public override void UpdataDamp(int mod_id, int chan)
        {
            OutPutPara pa = FindChan(DestGrop.OutMid, chan) as OutPutPara;
            if (pa == null || pa.damp == null)
            {
                return;
            }
            CacheWrite(pa.damp.Addr, pa.damp.GetBytes(), 100);
        }

        /// <summary>
        /// 更新AB到MIXA和MIXB
        /// </summary>
        public void UpdataMixAB(int mod_id)
        {
            MixerAB mixer = paraArea.modePara.mixerAB;
            if (mixer == null)
            {
                return;
            }
            CacheWrite(mixer.Addr, mixer.GetBytes(), 100);
        }

        /// <summary>
        /// 更新模块N进M出No路混音器: each cell is 6 bytes after the one leading byte of the mixer.
        /// </summary>
        public void UpdataMixNM(int mod_id, int no)
        {
            MixerNM mixerNM = paraArea.modePara.mixerNM;
            if (mixerNM == null || no >= mixerNM.mixer.Length)
            {
                return;
            }
            CacheWrite(mixerNM.Addr + 1 + no * 6, mixerNM.mixer[no].GetBytes(), 100);
        }

        /// <summary>
        /// 更新通道N校准: no counts level and delay values of the calibration in turn.
        /// </summary>
        public void UpdataCali(int mod_id, int no)
        {
            Calibration calibration = paraArea.modePara.calibration;
            if (calibration == null)
            {
                return;
            }
            CaliValue cali = calibration.Get(no);
            if (cali == null)
            {
                return;
            }
            CacheWrite(cali.Addr, BitConverter.GetBytes(cali.value), 100);
        }

        /// <summary>
        /// 更新休眠
        /// </summary>
        public void UpdataSleep()
        {
            ProductDspp prod = this;
            PackDspp.NewPackWriteSDPSW(ref prod);
        }

        /// <summary>
        /// 更新静音
        /// </summary>
        public void UpdataStandby()
        {
            ProductDspp prod = this;
            PackDspp.NewPackWriteMute(ref prod);
        }

        /// <summary>
        /// 更新身份提示
        /// </summary>
        public void Identify()
        {
            ProductDspp prod = this;
            PackDspp.NewPackIdentify(ref prod);
        }

        /// <summary>
        /// 更新环境身份: the DSP-PRO has no environment area, so there is nothing to send.
        /// </summary>
        public void UpdataEnvIdent()
        {
        }

        /// <summary>
        /// 更新FIR使能
        /// </summary>
        void UpdataFirEn(DestGrop dest, int mod_id, int chan)
        {
            Fir fir = FindFir(dest, chan);
            if (fir == null)
            {
                return;
            }
            CacheWrite(fir.Addr, fir.EnableGetBytes(), 1);
        }

        /// <summary>
        /// 更新FIR参数系数: disable, coefficients two bytes on, then the real enable only when the
        /// FIR is on. Each step waits for its packs, so the device sees them in this order.
        /// </summary>
        void UpdataFirHn(DestGrop dest, int mod_id, int chan)
        {
            Fir fir = FindFir(dest, chan);
            if (fir == null)
            {
                return;
            }
            opearBase.Wait(CacheWrite(fir.Addr, new byte[] { 1, 0 }, 1));
            opearBase.Wait(CacheWrite(fir.Addr + 2, fir.HnGetBytes(), 1));
            if (fir.enable != 0)
            {
                opearBase.Wait(CacheWrite(fir.Addr, fir.EnableGetBytes(), 1));
            }
        }

        /// <summary>
        /// 快速更新一个完整的模式 (PAST on the tracked thread): copies the pasted area into the live
        /// one, recomputes the filter coefficients at SampleRate, sends every block, and refreshes
        /// the form once all packs have completed.
        /// </summary>
        void UpdataALL_(object source)
        {
            BusyShow();
            DsppParaArea paB = paraArea;
            paB.Set((DsppParaArea)source, out string tips, out string errr);
            ModePara mode = paB.modePara;

            for (int ii = 0; ii < mode.CountIntEnv; ii++)
            {
                EnvPara env = mode.IntEnvPart[ii];
                UpdataGain(DestGrop.IntEnv, 0, ii, GainOp.OpAll__);
                for (int jj = 0; jj < env.CountFt; jj++)
                {
                    DspAlgorithm.CalcAB(env.FtArry[jj], SampleRate);
                }
                if (env.LowCut != null)
                {
                    DspAlgorithm.CalcAB(env.LowCut, SampleRate);
                }
                for (int jj = 0; jj <= env.CountFt + env.CountFD; jj++)
                {
                    UpdataFilter(DestGrop.IntEnv, 0, ii, jj);
                }
                UpdataFirHn(DestGrop.IntEnv, 0, ii);
            }
            for (int ii = 0; ii < mode.CountIntMid; ii++)
            {
                ChanPara chan = mode.IntPutPart[ii];
                UpdataGain(DestGrop.IntMid, 0, ii, GainOp.OpAll__);
                for (int jj = 0; jj < chan.CountFt; jj++)
                {
                    DspAlgorithm.CalcAB(chan.FtArry[jj], SampleRate);
                    UpdataFilter(DestGrop.IntMid, 0, ii, jj);
                }
            }
            for (int ii = 0; ii < mode.CountOutPre; ii++)
            {
                OutPrePara pre = mode.OutPrePart[ii];
                UpdataGain(DestGrop.OutPre, 0, ii, GainOp.OpAll__);
                for (int jj = 0; jj < pre.CountFt; jj++)
                {
                    DspAlgorithm.CalcAB(pre.FtArry[jj], SampleRate);
                }
                for (int jj = 0; jj < pre.CountFt + pre.CountFD; jj++)
                {
                    UpdataFilter(DestGrop.OutPre, 0, ii, jj);
                }
                UpdataFirHn(DestGrop.OutPre, 0, ii);
            }
            for (int ii = 0; ii < mode.CountOutPut; ii++)
            {
                OutPutPara outb = mode.OutPutPart[ii];
                UpdataGain(DestGrop.OutMid, 0, ii, GainOp.OpAll__);
                for (int jj = 0; jj < outb.CountFt; jj++)
                {
                    // Every output filter is marked free first; the high/low-cut filters below
                    // mark back the slots they take.
                    outb.FtArry[jj].occupy = false;
                    DspAlgorithm.CalcAB(outb.FtArry[jj], SampleRate);
                }
                if (outb.FtArryHL is FilterHLC1[] hlc1)
                {
                    DspAlgorithm.CalcAB(hlc1[0], ref outb.FtArry, SampleRate);
                    DspAlgorithm.CalcAB(hlc1[1], ref outb.FtArry, SampleRate);
                    List<int> slots = new List<int>();
                    for (int k = 0; k < 2; k++)
                    {
                        for (int m = 0; m < 4; m++)
                        {
                            hlc1[k].occupy_old[m] = 0xFF;
                        }
                        slots.Add(hlc1[k].occupy1);
                        slots.Add(hlc1[k].occupy2);
                        slots.Add(hlc1[k].occupy3);
                        slots.Add(hlc1[k].occupy4);
                    }
                    // 0xFF means no slot.
                    foreach (int slot in slots.Where(b => b != 0xFF).Distinct())
                    {
                        outb.FtArry[slot].occupy = true;
                    }
                }
                else if (outb.FtArryHL is FilterHLC2[] hlc2)
                {
                    DspAlgorithm.CalcAB(hlc2[0], SampleRate);
                    DspAlgorithm.CalcAB(hlc2[1], SampleRate);
                }
                // CountFt + 2 also sends the two high/low-cut filters after the IIR filters.
                for (int jj = 0; jj < outb.CountFt + 2; jj++)
                {
                    UpdataFilter(DestGrop.OutMid, 0, ii, jj);
                }
                UpdataFirHn(DestGrop.OutMid, 0, ii);
                UpdataRmsl(0, ii);
                UpdataPeak(0, ii);
                UpdataDamp(0, ii);
                if (outb.FtArryRmsl != null)
                {
                    for (int jj = 0; jj < outb.CountFtRms; jj++)
                    {
                        DspAlgorithm.CalcAB(outb.FtArryRmsl[jj], SampleRate);
                        UpdataFilter(DestGrop.Limitr, 0, ii, jj);
                    }
                }
            }
            UpdataMixAB(0);
            if (mode.mixerNM != null)
            {
                for (int m = 0; m < mode.mixerNM.mixer.Length; m++)
                {
                    UpdataMixNM(0, m);
                }
            }
            if (mode.calibration != null)
            {
                for (int cc = 0; cc < mode.calibration.calichan.Length; cc++)
                {
                    UpdataCali(0, cc * 2);
                    UpdataCali(0, cc * 2 + 1);
                }
            }

            opearBase.Wait(PublicVar.devices.FindPack(io, this));
            if (form != null && !form.IsDisposed)
            {
                ((FormDSP)form).ParaUpdata();
            }
            BusyHide();
        }
        #endregion

        #region 固件升级

        /// <summary>
        /// 读取Mcu文件: loads a hex file from the last used folder, checks its start and size for
        /// this product and converts it. The folder is remembered only for a file with records.
        /// </summary>
        public bool ImportMcu()
        {
            if (mcu == null)
            {
                mcu = new McuUpdata(McuFlag.STM32F103);
            }
            mcu.message = null;
            ImExportBinary impt = new ImExportBinary();
            impt.path = PublicVar.Path_McuHex;
            if (impt.ImportHex() != ImExResult.OK)
            {
                return false;
            }
            HexFile hex = (HexFile)impt.tag;
            mcu.message += impt.message;
            if (hex.list.Count == 0)
            {
                return false;
            }
            PublicVar.Path_McuHex = impt.path;
            if (!mcu.Dspp_Check(hex.Star, hex.Size))
            {
                return false;
            }
            return mcu.ImportHex_ARM(hex);
        }

        /// <summary>
        /// Firmware families are told apart by the upper 16 bits of the version: 0x0403 runs on an
        /// STM32F413, the other listed families on an STM32F103. Returns null when the loaded
        /// image fits, or for a version outside the listed families.
        /// </summary>
        public override string McuUpdataCheck()
        {
            uint family = Build.ver >> 16;
            McuFlag need;
            switch (family)
            {
                case 0x0100:
                case 0x0101:
                case 0x0400:
                case 0x0401:
                case 0x0402:
                case 0x0502:
                case 0x0600:
                case 0x0601:
                case 0x0602:
                    need = McuFlag.STM32F103;
                    break;
                case 0x0403:
                    need = McuFlag.STM32F413;
                    break;
                default:
                    return null;
            }
            if (mcu.Flag != need)
            {
                return string.Format("MCU HEX文件不适用。\n设备MCU{0}\n导入MCU{1}", need, mcu.Flag);
            }
            return null;
        }
        #endregion

        /// <summary>
        /// 拉取其他预设的一个输入通道的PEQ数据 (PAST_PEQPAGE): only IntMid is handled; only values
        /// that differ are copied and sent.
        /// </summary>
        public void PastIntPEQ(object source)
        {
            FourValueMessage<DestGrop, int, int, object> message = source as FourValueMessage<DestGrop, int, int, object>;
            if (message == null || message.value1 != DestGrop.IntMid)
            {
                return;
            }
            DestGrop dest = message.value1;
            int mod_id = message.value2;
            int chan = message.value3;
            ChanPara channelA = message.value4 as InAPara;
            InAPara channelB = FindChan(dest, chan) as InAPara;
            if (channelA == null || channelB == null)
            {
                return;
            }
            if (!channelA.gain.Equals(channelB.gain))
            {
                channelB.gain.Set(channelA.gain);
                UpdataGain(dest, mod_id, chan, GainOp.OpAll__);
            }
            int count = Math.Min(channelA.CountFt, channelB.CountFt);
            for (int i = 0; i < count; i++)
            {
                if (!channelA.FtArry[i].Equals(channelB.FtArry[i]))
                {
                    channelB.FtArry[i].Set(channelA.FtArry[i]);
                    UpdataFilter(dest, mod_id, chan, i);
                }
            }
            if (form != null && !form.IsDisposed)
            {
                ((FormDSP)form).MessageProcess(new P2P(MsgSource.Product), MSG_TYPE.UPDATAUI, new ThreeValueMessage<DestGrop, int, int>(dest, mod_id, chan));
            }
        }

        /// <summary>
        /// 拉取其他预设的一个输出通道的数据 (PAST_PEQPAGE): gain, filters, high/low cut, FIR,
        /// limiters and damping, each copied and sent only when it differs.
        /// </summary>
        public void PastOutPEQ(object source)
        {
            FourValueMessage<DestGrop, int, int, object> message = source as FourValueMessage<DestGrop, int, int, object>;
            if (message == null)
            {
                return;
            }
            DestGrop dest = message.value1;
            int mod_id = message.value2;
            int chan = message.value3;
            OutPutPara channelA = message.value4 as OutPutPara;
            OutPutPara channelB = FindChan(DestGrop.OutMid, chan) as OutPutPara;
            if (channelA == null || channelB == null)
            {
                return;
            }
            if (!channelA.gain.Equals(channelB.gain))
            {
                channelB.gain.Set(channelA.gain);
                UpdataGain(DestGrop.OutMid, mod_id, chan, GainOp.OpAll__);
            }
            int count = Math.Min(channelA.CountFt, channelB.CountFt);
            for (int i = 0; i < count; i++)
            {
                if (!channelA.FtArry[i].Equals(channelB.FtArry[i]))
                {
                    channelB.FtArry[i].Set(channelA.FtArry[i]);
                    UpdataFilter(DestGrop.OutMid, mod_id, chan, i);
                }
            }
            for (int i = 0; i < 2; i++)
            {
                if (!channelA.FtArryHL[i].Equals(channelB.FtArryHL[i]))
                {
                    channelB.FtArryHL[i].Set(channelA.FtArryHL[i]);
                    UpdataFilter(DestGrop.OutMid, mod_id, chan, channelB.CountFt + i);
                }
            }
            if (channelA.fir != null && channelB.fir != null && channelA.fir.Count == channelB.fir.Count)
            {
                if (channelA.fir.CompHn(channelB.fir) == 0)
                {
                    // The queued packs are drained first, so the disable, write, enable sequence
                    // does not mix with earlier writes.
                    BusyShow();
                    opearBase.Wait(PublicVar.devices.FindPack(io, this));
                    channelB.fir.Set(channelA.fir);
                    UpdataFirHn(DestGrop.OutMid, mod_id, chan);
                    BusyHide();
                }
                else if (channelA.fir.enable != channelB.fir.enable)
                {
                    channelB.fir.enable = channelA.fir.enable;
                    UpdataFirEn(DestGrop.OutMid, mod_id, chan);
                }
            }
            if (channelA.rmsl != null && channelB.rmsl != null && !channelA.rmsl.Equals(channelB.rmsl))
            {
                channelB.rmsl.Set(channelA.rmsl);
                UpdataRmsl(mod_id, chan);
            }
            if (channelA.CountFtRms == 2 && channelB.CountFtRms == 2)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (!channelA.FtArryRmsl[i].Equals(channelB.FtArryRmsl[i]))
                    {
                        channelB.FtArryRmsl[i].Set(channelA.FtArryRmsl[i]);
                        UpdataFilter(DestGrop.Limitr, mod_id, chan, i);
                    }
                }
            }
            if (channelA.peak != null && channelB.peak != null && !channelA.peak.Equals(channelB.peak))
            {
                channelB.peak.Set(channelA.peak);
                UpdataPeak(mod_id, chan);
            }
            if (channelA.damp != null && channelB.damp != null && !channelA.damp.Equals(channelB.damp))
            {
                channelB.damp.Set(channelA.damp);
                UpdataDamp(mod_id, chan);
            }
            if (form != null && !form.IsDisposed)
            {
                // The limiter view shows the side-chain filters and limits, so it is refreshed too.
                ((FormDSP)form).MessageProcess(new P2P(MsgSource.Product), MSG_TYPE.UPDATAUI, new ThreeValueMessage<DestGrop, int, int>(dest, mod_id, chan));
                ((FormDSP)form).MessageProcess(new P2P(MsgSource.Product), MSG_TYPE.UPDATAUI, new ThreeValueMessage<DestGrop, int, int>(DestGrop.Limitr, mod_id, chan));
            }
        }

        /// <summary>
        /// 在Dsp的多态函数
        /// </summary>
        public override ParaAreaBass ParaArea()
        {
            return paraArea;
        }
    }
}
