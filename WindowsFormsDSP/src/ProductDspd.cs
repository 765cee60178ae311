/*
 * Drives one DSP device model: it holds the device's working parameter area, up to five stored
 * preset slots, calculation tables and alias data, and turns edits into DSP parameter writes plus
 * storage-cache writes. UI and network messages enter through MessageProcess, which either updates
 * the form or starts a background thread that runs a preset operation through the shared
 * opearBase. Each Updata* method follows the same pattern: read the edited channel part from
 * paraArea.modePara, look up its DSP address in paraArea.funcList, write values with SetParameter,
 * queue a PackDspd packet, then queue a cache write at the part's offset inside the storage para
 * block. UpdataALL_ and the Past* methods chain those single updates to push a whole area or a
 * pasted channel. Import and Export move the same arrays to and from an XML device node.
 */
using SOLLATIA;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using WindowsFormsDSP.Communication;
using WindowsFormsDSP.SQLite.Dspd;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    public class ProductDspd : ProductDspBase, ProductInterface
    {
        #region 基本信息
        /// <summary>
        /// Highest preset slot number; slots run 0 to ParaMaxSize, so the per-slot arrays below
        /// hold ParaMaxSize + 1 = 5 entries.
        /// </summary>
        public static readonly int ParaMaxSize = 4;//0,默认方案 1,2,3,4自定义方案

        /// <summary>
        /// 报号
        /// </summary>
        public override void SnSet(uint sn)
        {
            // Fills snArray as a fixed 16-byte record: bytes 0-4 take the first five UTF-8 bytes
            // of a fixed tag, bytes 5-8 and 9-12 each hold the serial in machine byte order, and
            // bytes 13-15 are zeroed. For sn = 1 on a little-endian machine, bytes 5-12 read 01 00
            // 00 00 01 00 00 00.
            this.sn = sn;
            Array.Copy(Encoding.UTF8.GetBytes(string.Format("2|2SN")), snArray, 5);

            Array.Copy(BitConverter.GetBytes(sn), 0, snArray, 5, 4);
            Array.Copy(BitConverter.GetBytes(sn), 0, snArray, 9, 4);

            snArray[13] = 0x00;
            snArray[14] = 0x00;
            snArray[15] = 0x00;
        }
        /// <summary>
        /// 消息检测设备限制
        /// </summary>
        public override bool CheckSuport(out string msg)
        {
            // No device limit applies to this model, so the check always passes with no message.
            msg = null;
            return true;
        }

        /// <summary>
        /// Live device status; RemoteToVirtual and UpdataALL_ use its preset field as the current
        /// slot number.
        /// </summary>
        public StateDspd state;
        public CalcParaDspd calcPara = new CalcParaDspd();
        /// <summary>
        /// Working parameter area that every Updata* method edits and that Set, Import and
        /// UpdataALL_ overwrite.
        /// </summary>
        public DspdParaArea paraArea = new DspdParaArea();
        /// <summary>
        /// Stored preset areas, indexed by device slot number; created lazily by ParaArraySet and
        /// may stay null or partly null.
        /// </summary>
        public DspdParaArea[] paraArry;
        /// <summary>
        /// One display name per slot, parallel to paraArry; Set always writes slot 0 and UpdataALL_
        /// writes the current preset slot.
        /// </summary>
        public string[] paraName = new string[] { "", "", "", "", "" };
        /// <summary>
        /// Per-slot check values read from the stored area during Import.
        /// </summary>
        public ushort[] paraPcrc = new ushort[ParaMaxSize + 1];

        public AlisAreaDspd alisArea = new AlisAreaDspd();

        /// <summary>
        /// One operation object serves every preset task; Init is called before each thread is
        /// started, so a second task must not start while a thread still runs, which IsBusy guards.
        /// </summary>
        readonly PresetOpearBase opearBase = new PresetOpearDspd();
        /// <summary>
        /// Last preset-operation thread started; IsBusy treats the device as busy until it reaches
        /// the Stopped state.
        /// </summary>
        Thread thread;

        public ProductDspd()
            : base()
        {
            DspClass = DspClass.DSPD;
            // SampleRate is the base for all delay, hold and filter coefficient conversions below;
            // at 48000 one sample lasts about 20.8 microseconds.
            SampleRate = 48000;
        }


        #region 设备类
        public void RemoteToVirtual()
        {
            // Detaching from hardware: the serial is reset to 0 and the link identity (io, ip,
            // mac) is cleared so the object acts as a virtual device.
            SnSet(0);

            this.io = null;
            this.ip = null;
            this.mac = 0;

            state.preset = 0;
            // A not-yet-initialised virtual device of the three listed models loads the first
            // stored preset file for its DSP/amp pair so the form shows real values; other models
            // keep their current area.
            if (!IsInited)
            {
                string[] files;
                switch (DspMode)
                {
                    case "DSP-D":
                    case "DSP-Lite":
                    case "DSPMini":
                        files = PresetFilesDspd.GetPresetFileNames(DspAndDeviceName.GetScanKey(DspMode, AmpMode));
                        if (files != null && files.Length != 0)
                        {
                            PresetRecordDspd preset = PresetFilesDspd.GetPresetData("FileName", files[0] + ".preset");
                            if (preset != null)
                            {
                                // Set rejects content of the wrong length, in which case the form
                                // is not refreshed.
                                Set(preset.FileContent);
                                if (form != null && !form.IsDisposed)
                                    form.Update();
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Alias shown for the device comes from the alias area, not from the parameter area.
        /// </summary>
        public override string Alias { get { return alisArea.Alias1; } }

        /// <summary>
        /// Chooses SchmeMode: a scheme recorded for the program CRC wins; otherwise it is derived
        /// from the output count, e.g. 3 outputs gives "2xSE+1xBTL", and 0 or more than 4 outputs
        /// falls back to "4xSE".
        /// </summary>
        public void CheckLimit()
        {
            string scheme = PresetFilesDspd.GetPresetSchme(paraArea.crcProg);
            if (!string.IsNullOrEmpty(scheme))
            {
                SchmeMode = scheme;
            }
            else
            {
                switch (paraArea.modePara.CountOutPut)
                {
                    case 1:
                        scheme = "1xPBTL";
                        break;
                    case 2:
                        scheme = "2xSE";
                        break;
                    case 3:
                        scheme = "2xSE+1xBTL";
                        break;
                    case 4:
                        scheme = "4xSE";
                        break;
                    default:
                        scheme = "4xSE";
                        break;
                }
                SchmeMode = scheme;
            }
        }

        /// <summary>
        /// Allocates the slot array on first use and creates an empty area in slot no; no = -1
        /// fills every empty slot, numbers above ParaMaxSize or below -1 are ignored, and existing
        /// slots are never replaced.
        /// </summary>
        public void ParaArraySet(int no) //以设备内部编号
        {
            if (paraArry == null)
                paraArry = new DspdParaArea[ParaMaxSize + 1];
            if (no > ParaMaxSize)
                return;
            if (no >= 0)
            {
                if (paraArry[no] == null)
                    paraArry[no] = new DspdParaArea(true);
            }
            else if (no == -1)
            {
                for (int i = 0; i <= ParaMaxSize; i++)
                    if (paraArry[i] == null)
                        paraArry[i] = new DspdParaArea(true);
            }
        }

        /// <summary>
        /// Accepts only a buffer of exactly 11872 bytes, copies the first DspdParaArea.Size bytes
        /// into the working area and parses them; returns false on wrong length or a parse message,
        /// leaving the copied bytes in place in the second case.
        /// </summary>
        public bool Set(byte[] para)
        {
            if (para.Length == 11872)
            {
                Buffer.BlockCopy(para, 0, paraArea.arry, 0, DspdParaArea.Size);
                if (string.IsNullOrEmpty(paraArea.ArryToData()))
                {
                    // The cleaned name is stored both back into the area and as slot 0's display
                    // name.
                    paraArea.name3 = paraArea.name3.Replace("IC 1_", "").Replace(" Lim", "");
                    paraName[0] = paraArea.name3;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Loads a device-specific calculation table into calcPara before the base identity update.
        /// For "DSP-D" the table depends on the device name; an unmatched device leaves the bytes
        /// unchanged but still re-parses them. The "DSP-Lite" table is loaded only when the mode is
        /// changing, so repeated calls for the same mode keep the current table.
        /// </summary>
        public override void IdentModify(string dsp, string device)
        {
            if (dsp == "DSP-D")
            {
                if (device == "DigiMod3004PFC2")
                {
                    Buffer.BlockCopy(CalcParaDspd.CalcDspd3004Array, 0, calcPara.arry, 0, CalcParaDspd.Size);
                }
                if (device == "DigiMod3004PFC4")
                {
                    Buffer.BlockCopy(CalcParaDspd.CalcDspd3004Array, 0, calcPara.arry, 0, CalcParaDspd.Size);
                }
                if (device == "M50QH")
                {
                    Buffer.BlockCopy(CalcParaDspd.CalcDspdM50QArray, 0, calcPara.arry, 0, CalcParaDspd.Size);
                }
                calcPara.ArryToData();
            }
            if (dsp == "DSP-Lite" && dsp != DspMode)
            {
                Buffer.BlockCopy(CalcParaDspd.CalcDsplLiteModArray, 0, calcPara.arry, 0, CalcParaDspd.Size);
                calcPara.ArryToData();

            }
            base.IdentModify(dsp, device);
        }
        #endregion

        #region EA
        /// <summary>
        /// Reads a device node written by Export and returns accumulated warning text, or null when
        /// every part imported. A malformed Sn or Key value throws from Parse. Parts that fail to
        /// parse are reported and skipped; the rest still import.
        /// </summary>
        public override string Import(XmlNode node)
        {
            string message = null;

            Ident1 = ImExportXml.ReadXmlNodeText(node, "Ident1");
            Ident2 = ImExportXml.ReadXmlNodeText(node, "Ident2");
            sn = uint.Parse(ImExportXml.ReadXmlNodeText(node, "Sn"));
            alisArea.Alias1 = ImExportXml.ReadXmlNodeText(node, "Name");
            alisArea.keyDir = byte.Parse(ImExportXml.ReadXmlNodeText(node, "Key"));

            calcPara.arry = ImExportXml.ReadXmlNodeArry(node, "CalcPara");
            string strTmp = calcPara.ArryToData();
            // Concatenation onto a null string starts from empty, so message only becomes non-null
            // once a part fails.
            if (strTmp != null)
                message += strTmp + "未导入CalcPara.\n";

            strTmp = ImExportXml.ReadXmlNodeText(node, "Module[Name='McuArea']/FileName");

            bool CrcFind = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/CRC", out uint Crc);
            bool SizeFind = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/Size", out uint Size);
            bool StartFind = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/Start", out uint Start);
            bool PageFind = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/Page", out uint Page);

            // Missing layout values fall back to fixed defaults, and Size is forced to 0x38000
            // whatever the file says, so the checksum offsets below are fixed.
            if (!StartFind)
                Start = 0x08008000;
            if (!PageFind)
                Page = 256;
            if (!SizeFind || Size != 0x38000)
                Size = 0x38000;

            byte[] para = ImExportXml.ReadXmlNodeArry(node, "McuArea");
            if (para != null)
            {
                bool pass = false;
                // With a CRC node, the whole MCU array must match a CRC-32 seeded with 0xffffffff.
                // Without one, two CRC-16 values with different seeds are computed over the first
                // Size - Page bytes and compared with the values stored at that offset and 0x10
                // past it; with the defaults that offset is 0x38000 - 256 = 0x37F00.
                if (CrcFind)
                {
                    if (Crc == CRC.CRC32_04C11DB7(0xffffffff, para, 0, para.Length))
                        pass = true;
                }
                else
                {
                    ushort crc1 = CRC.CRC16_1021(0xA0A0, para, 0, (int)(Size - Page));
                    ushort crc2 = CRC.CRC16_1021(0x0505, para, 0, (int)(Size - Page));

                    ushort pcrc1 = BitConverter.ToUInt16(para, (int)(Size - Page));
                    ushort pcrc2 = BitConverter.ToUInt16(para, (int)(Size - Page) + 0x10);

                    if (crc1 == pcrc1 && crc2 == pcrc2)
                        pass = true;
                }
                // Only a verified image replaces mcu; a failed check leaves any previous image and
                // reports nothing.
                if (pass)
                {
                    mcu = new McuUpdata(McuFlag.DSPD_1);
                    Array.Copy(para, mcu.arry_hex, para.Length);
                    mcu.file = strTmp;
                }
            }

            paraArea.file = ImExportXml.ReadXmlNodeText(node, "Module[Name='StorageArea']/FileName");
            paraArea.arry = ImExportXml.ReadXmlNodeArry(node, "StorageArea");
            strTmp = paraArea.ArryToData();
            if (strTmp != null)
                message += strTmp + "未导入StorageArea.\n";

            // paraItem is reused as a parse buffer for every slot; its bytes are copied into the
            // slot's own array, so slots do not share storage.
            DspdParaArea paraItem = new DspdParaArea();
            ushort addr = (ushort)DspdStorageTable.name3.addres;
            ushort len = (ushort)DspdStorageTable.name3.length;
            byte[] buf = new byte[len];
            // Reads nodes StorageArea0 upward; a missing node leaves that slot untouched, and a
            // parse failure adds a warning instead of creating the slot.
            for (int i = 0; i < ParaMaxSize; i++)
            {
                paraItem.arry = ImExportXml.ReadXmlNodeArry(node, "StorageArea" + i.ToString());
                if (paraItem.arry != null)
                {
                    strTmp = paraItem.ArryToData();
                    if (strTmp == null)
                    {
                        ParaArraySet(i);
                        Buffer.BlockCopy(paraItem.arry, 0, paraArry[i].arry, 0, DspdParaArea.Size);

                        Buffer.BlockCopy(paraItem.arry, addr, buf, 0, len);
                        // The slot name is read from the name3 field's fixed position in the raw
                        // bytes, with zero padding removed.
                        paraName[i] = Encoding.UTF8.GetString(buf).Replace("\0", "");
                        paraPcrc[i] = BitConverter.ToUInt16(paraItem.arry, DspdStorageTable.look.addres);
                        paraArry[i].file = ImExportXml.ReadXmlNodeText(node, string.Format("Module[Name='StorageArea{0}']/FileName", i));
                    }
                    else
                    {
                        message += strTmp + "未导入StorageArea[" + i + "]\n";
                    }
                }
            }
            return message;
        }

        /// <summary>
        /// Writes one Device node: identity, alias, calculation and working areas, the MCU image
        /// when one with nonzero size is loaded, and every stored slot that passes CheckArry.
        /// Import reads back the same element names.
        /// </summary>
        public override void Export(ImExportXml ex)
        {
            XmlNode node = ex.XMLDom.CreateElement("Device");

            ex.AddTextNode(node, "DeviceType", this.GetType() + "");
            ex.AddTextNode(node, "Ident1", Ident1 + "");
            ex.AddTextNode(node, "Ident2", Ident2 + "");
            ex.AddTextNode(node, "Sn", sn + "");
            ex.AddTextNode(node, "Name", alisArea.Alias1 + "");
            ex.AddTextNode(node, "Key", alisArea.keyDir + "");

            ex.AddArrayNode(node, "CalcPara", calcPara.arry);
            ex.AddArrayNode(node, "StorageArea", paraArea.arry);

            if (mcu != null && mcu.Size != 0)
            {
                ex.AddArrayNodeCRC(node, "McuArea", mcu.file, mcu.arry_hex, (uint)mcu.Addr, (uint)mcu.Page);
            }
            if (paraArry != null && paraArry.Length != 0)
            {
                // Candidate slots and their trailing two-byte check values are kept in parallel
                // lists so equal slots can be merged.
                List<int> fdRow = new List<int>();
                List<ushort> fdCrc = new List<ushort>();
                for (int i = 0; i < paraArry.Length; i++)
                {
                    if (paraArry[i] != null && paraArry[i].arry.Length != 0 && DspdParaArea.CheckArry(paraArry[i].arry) == null)
                    {
                        fdRow.Add(i);
                        fdCrc.Add(BitConverter.ToUInt16(paraArry[i].arry, DspdParaArea.Size - 2));
                    }
                }
                if (fdRow.Count != 0)
                {
                    for (int i = 0; i < fdRow.Count; i++)
                    {
                        int row = fdRow[i];
                        ushort crc = fdCrc[i];
                        List<string> strRow = new List<string>();
                        strRow.Add("StorageArea" + row);
                        // Later slots with the same check value are added to this node's name list
                        // and removed from both lists; r-- keeps the scan on the element that
                        // moved into the freed position. Example: slots 0, 1, 3 with values A, B,
                        // A give one node named StorageArea0 and StorageArea3 and another named
                        // StorageArea1.
                        for (int r = i + 1; r < fdRow.Count; r++)
                        {
                            int row1 = fdRow[r];
                            ushort crc1 = fdCrc[r];
                            if (crc == crc1)
                            {
                                strRow.Add("StorageArea" + row1);
                                fdRow.RemoveAt(r);
                                fdCrc.RemoveAt(r);
                                r--;
                            }
                        }

                        // The written data and file name come from the first slot of each group.
                        ex.AddArrayNode(node, strRow.ToArray(), paraArry[row].file, paraArry[row].arry);
                    }
                }
            }
            ex.XMLDom.DocumentElement.AppendChild(node);
        }
        #endregion

        #region MSG
        public override LinkTurn Link
        {
            get
            {
                // Link state is taken from the working parameter area.
                return paraArea.Link;
            }
        }

        /// <summary>
        /// Reports busy, and tells the user, while the last preset thread exists and has not
        /// stopped; an unstarted thread also counts as busy.
        /// </summary>
        private bool IsBusy()
        {
            if (thread != null)
            {
                if (thread.ThreadState != ThreadState.Stopped)
                {
                    MessageBoxEx.Show("操作正在进行，请等待完成。");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Dispatches product messages and always returns 0. Long operations run on a new thread;
        /// only the preset operations are stored in thread and checked by IsBusy, while paste
        /// threads are neither stored nor checked.
        /// </summary>
        public override int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            ProductDspd product = this;
            int ret;
            switch (cmd)
            {
                case MSG_TYPE.M_PACK:
                    OneValueMessage<Pack> msgPack = msg as OneValueMessage<Pack>;
                    // Only replies to read packs for identity or status affect the link state: a
                    // no-response error marks the device as gone (Leave), and a clean reply clears
                    // that mark and, when Work is set, refreshes the status display.
                    if (msgPack != null && msgPack.value.name.Contains("Read"))
                    {
                        if (msgPack.value.name.Contains("Ident") || msgPack.value.name.Contains("Status"))
                        {
                            if (msgPack.value.Error == PackError.ErrorNoRes && !Leave)
                                Leave = true;
                            if (msgPack.value.Error == PackError.None && Leave)
                                Leave = false;
                            if (msgPack.value.Error == PackError.None)
                            {
                                if (Work)
                                    if (form != null && !form.IsDisposed)
                                        ((FormDSP)form).UpStatus();
                            }

                        }
                    }
                    break;
                case MSG_TYPE.PROD_INIT:
                    if (!IsBusy())
                    {
                        opearBase.Init(this, 0, ParaOpCode.InitDevice);
                        Thread t = new Thread(opearBase.PresetOpearAll);
                        thread = t;
                        t.Start();
                    }
                    break;
                case MSG_TYPE.IMPORT:
                    if (msg is OneValueMessage<int>)
                    {
                        ret = ((OneValueMessage<int>)msg).value;
                        if (!IsBusy())
                        {
                            // ParaImport returning false is the case where the imported preset
                            // still has to be sent to the device; a virtual device keeps the data
                            // without starting the transfer.
                            opearBase.Init(this, ret, ParaOpCode.ImptPreset);
                            if (!opearBase.ParaImport())
                            {
                                if (EntityState != EntityState.Virtual)
                                {
                                    Thread t = new Thread(opearBase.PresetOpearAll);
                                    thread = t;
                                    t.Start();
                                }
                            }
                        }
                    }
                    break;
                case MSG_TYPE.EXPORT:
                    if (msg is OneValueMessage<int>)
                    {
                        ret = ((OneValueMessage<int>)msg).value;
                        if (!IsBusy())
                        {
                            SaveFileDialog sfd = new SaveFileDialog();
                            sfd.Filter = "Preset文件|*.preset|所有文件|*.*";
                            // An empty file name means the dialog was cancelled, so no export
                            // starts.
                            sfd.ShowDialog();
                            string strfile = sfd.FileName;
                            if (strfile != null && strfile != "")
                            {
                                opearBase.Init(this, ret, ParaOpCode.PaExpt);
                                opearBase.FileName = strfile;
                                Thread t = new Thread(opearBase.PresetOpearAll);
                                thread = t;
                                t.Start();
                            }
                        }
                    }
                    break;
                case MSG_TYPE.LOAD:
                    if (msg is OneValueMessage<int>)
                    {
                        ret = ((OneValueMessage<int>)msg).value;
                        if (!IsBusy())
                        {
                            if (EntityState != EntityState.Virtual)
                            {
                                opearBase.Init(this, ret, ParaOpCode.CallPreset);
                                Thread t = new Thread(opearBase.PresetOpearAll);
                                thread = t;
                                t.Start();
                            }
                        }
                    }
                    break;
                case MSG_TYPE.STORE:
                    if (!IsBusy())
                        if (EntityState != EntityState.Virtual)
                        {
                            TwoValueMessage<int, VoidFuncVoidEvent> msgTwo
                               = msg as TwoValueMessage<int, VoidFuncVoidEvent>;
                            if (msgTwo != null)
                            {
                                // Stores started from the group PEQ source use the SavePreset1K
                                // opcode; all others use SavePreset. The second message value is
                                // passed to Init as a callback.
                                ParaOpCode op;
                                if (p.source == MsgSource.GroupPEQ)
                                    op = ParaOpCode.SavePreset1K;
                                else
                                    op = ParaOpCode.SavePreset;
                                opearBase.Init(this, msgTwo.value1, op, null, msgTwo.value2);
                                Thread t = new Thread(opearBase.PresetOpearAll);
                                thread = t;
                                t.Start();
                            }
                        }
                    break;
                case MSG_TYPE.REMOTE_Sleep:
                    // Sleep and standby queue their device packet first and then let an open form
                    // react to the same message.
                    PackDspd.NewPackWriteSDPSW(ref product);
                    if (form != null && !form.IsDisposed)
                    {
                        ((FormDSP)form).MessageProcess(p, cmd, msg);
                    }
                    break;
                case MSG_TYPE.REMOTE_Standby:
                    PackDspd.NewPackWriteMute(ref product);
                    if (form != null && !form.IsDisposed)
                    {
                        ((FormDSP)form).MessageProcess(p, cmd, msg);
                    }
                    break;
                case MSG_TYPE.PAST:
                    if (msg is OneValueMessage<object>)
                    {
                        if (((OneValueMessage<object>)msg).value is DspdParaArea)
                        {
                            DspdParaArea para = (DspdParaArea)((OneValueMessage<object>)msg).value;
                            // A pasted full area is pushed on its own thread because UpdataALL_
                            // waits for every queued packet to be answered.
                            Thread updata = new Thread(UpdataALL_);
                            updata.Start(para);

                        }
                    }
                    break;
                case MSG_TYPE.PAST_PEQPAGE:
                    FourValueMessage<DestGrop, int, int, object> msgFour = msg as FourValueMessage<DestGrop, int, int, object>;
                    if (msgFour != null)
                    {
                        DestGrop dest = msgFour.value1;
                        Thread t = null;
                        // Destinations up to IntPst take the input paste path; all others are
                        // treated as output channels.
                        if (dest <= DestGrop.IntPst)
                        {
                            t = new Thread(PastIntPEQ);
                        }
                        else
                        {
                            t = new Thread(PastOutPEQ);
                        }
                        if (t != null)
                            t.Start(msgFour);
                    }
                    break;
                case MSG_TYPE.PROD_PRESET:
                    OneValueMessage<PresetManagePara> msgPreset = msg as OneValueMessage<PresetManagePara>;
                    if (msgPreset != null)
                    {
                        // Preset management starts without the IsBusy check, so it can replace
                        // thread while another preset thread is still running.
                        opearBase.Init(this, msgPreset.value);
                        Thread t = new Thread(opearBase.PresetManage);
                        thread = t;
                        t.Start();
                    }
                    break;
                case MSG_TYPE.M_PRODUCT_IDENT:
                    if (form != null && !form.IsDisposed)
                        ((FormDSP)form).MessageProcess(p, cmd, msg);

                    break;
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Nested busy counter: only the first BusyShow shows the form's busy state and announces
        /// the line change, so concurrent operations produce one notification.
        /// </summary>
        public override void BusyShow()
        {
            BusyCount++;
            if (BusyCount == 1)
            {
                if (form != null && !form.IsDisposed)
                    ((FormDSP)form).BusyShow();
                OneValueMessage<ProductBase> msg1 = new OneValueMessage<ProductBase>(this);
                // The line-change event is raised asynchronously so the caller does not wait on
                // listeners.
                this.MessageEvent?.BeginInvoke(new P2P(MsgSource.Null), MSG_TYPE.PROD_LINE, msg1, null, null);
            }
        }

        public override void BusyHide()
        {
            // The counter never drops below zero, and the form is released only when the last
            // operation ends.
            if (BusyCount != 0) BusyCount--;
            if (BusyCount == 0)
            {
                if (form != null && !form.IsDisposed)
                    ((FormDSP)form).BusyHide();
                OneValueMessage<ProductBase> msg1 = new OneValueMessage<ProductBase>(this);
                this.MessageEvent?.BeginInvoke(new P2P(MsgSource.Null), MSG_TYPE.PROD_LINE, msg1, null, null);
            }
        }

        /// <summary>
        /// Returns the longest delay in seconds for a channel. When the delay unit is found, its
        /// index minus one is taken as the sample count, e.g. 4801 gives 4800 / 48000 = 0.1 s.
        /// Inputs without a DSP delay unit use the external delay limits, 0.34 s for a single input
        /// and 0.17 s otherwise; outputs without one and other destinations give 0.
        /// </summary>
        public override float GetDelayMax(DestGrop dest, int mod_id, int chan)
        {
            int index = 0;
            float value = 0;
            FuncList funcs = paraArea.funcList;
            switch (dest)
            {
                case DestGrop.IntMid:
                    index = funcs.FindUnit(FuncName.IntputDelay, chan + 1);
                    if (index != 0)
                    {
                        value = ((index - 1f) / SampleRate);
                    }
                    else
                    {
                        if (paraArea.modePara.CountIntMid == 1)
                            value = 0.34f;
                        else
                            value = 0.17f;
                    }
                    break;
                case DestGrop.OutMid:
                    index = funcs.FindUnit(FuncName.OutputDelay, chan + 1);
                    if (index != 0)
                    {
                        value = ((index - 1f) / SampleRate);
                    }
                    break;
            }
            return value;
        }

        /// <summary>
        /// Applies a channel's gain-block change in two places: DSP parameters (when the function
        /// address is found below 1024) and the storage cache (always). op selects which fields are
        /// sent; OpAll__ sends everything.
        /// </summary>
        public override void UpdataGain(DestGrop dest, int mod_id, int chan, GainOp op)
        {
            ProductDspd product = this;
            ChanPara cp = null;
            if (DestGrop.IntMid == dest)
                cp = product.paraArea.modePara.IntPutPart[chan];
            if (DestGrop.OutMid == dest)
                cp = product.paraArea.modePara.OutPutPart[chan];
            if (cp == null)
                return;
            // Gain, mute and phase share one DSP word: the decibel value becomes a linear factor,
            // e.g. -6 dB gives 10^(-0.3) ≈ 0.501, mute forces 0, and phase inversion negates it,
            // so mute and phase changes rewrite the gain word.
            if (op == GainOp.OpAll__ || op == GainOp.OpGain_ || op == GainOp.OpMute_ || op == GainOp.OpPhase)
            {
                FuncName funcName = FuncName.None;
                int index;
                if (DestGrop.IntMid == dest)
                    funcName = FuncName.IntputGain;
                if (DestGrop.OutMid == dest)
                    funcName = FuncName.OutputGain;
                index = product.paraArea.funcList.FindAddr(funcName, chan + 1);
                if (index >= 0 && index < 1024)
                {
                    float value = (float)Math.Pow(10, cp.gain.gain / 20);
                    if (cp.gain.mute == 1)
                        value = 0;
                    if (cp.gain.phase == 1)
                        value *= -1;
                    product.paraArea.SetParameter(index, value);
                    PackDspd.NewPackGain(ref product, funcName, chan + 1, TimeMs.Get() + 100);
                }
            }
            if (op == GainOp.OpAll__ || op == GainOp.OpDelay)
            {
                if (DestGrop.IntMid == dest)
                {
                    int index = product.paraArea.funcList.FindAddr(FuncName.IntputDelay, chan + 1);
                    if (index >= 0 && index < 1024)
                    {
                        // DSP delay is stored as samples plus one, rounded: 0.01 s gives 480 + 1.5
                        // = 481.5, cast to 481.
                        uint value = (uint)(cp.gain.delay * SampleRate + 1.5);
                        product.paraArea.SetParameter(index, value);
                        PackDspd.NewPackInSideDelay(ref product, FuncName.IntputDelay, chan + 1, TimeMs.Get() + 100);
                    }
                    else
                    {
                        // Without a DSP delay unit the input delay goes to external registers
                        // capped at 8191 samples each. A single input chains two registers: 0.25 s
                        // gives 12000 samples, so delay[0] = 8191 and delay[1] = 3809. With
                        // several inputs each channel has one register and longer delays are
                        // clipped to 8191.
                        if (paraArea.modePara.CountIntMid == 1)
                        {
                            uint value = (uint)(cp.gain.delay * SampleRate + 0.5);
                            product.paraArea.delay[0] = (ushort)(value <= 8191 ? value : 8191);
                            product.paraArea.delay[1] = (ushort)(value <= 8191 ? 0 : (value - 8191));
                        }
                        else
                        {
                            uint value = (uint)(cp.gain.delay * SampleRate + 0.5);
                            product.paraArea.delay[chan] = (ushort)(value <= 8191 ? value : 8191);
                        }
                        PackDspd.NewPackOutSideDelay(ref product, TimeMs.Get() + 100);

                    }
                }
                else if (DestGrop.OutMid == dest)
                {
                    int index = product.paraArea.funcList.FindAddr(FuncName.OutputDelay, chan + 1);
                    if (index >= 0 && index < 1024)
                    {
                        uint value = (uint)(cp.gain.delay * SampleRate + 1.5);
                        product.paraArea.SetParameter(index, value);
                        PackDspd.NewPackInSideDelay(ref product, FuncName.OutputDelay, chan + 1, TimeMs.Get() + 100);
                    }
                }
            }

            // Cache offsets are relative to the start of the storage para block; within a gain
            // block the gain is at +1, delay at +5, mute at +9 and phase at +10.
            uint addInd = (uint)(cp.gain.Addr - DspdStorageTable.para.addres);
            switch (op)
            {
                case GainOp.OpAll__:
                    PackDspd.NewPackCacheWrite(ref product, addInd, cp.gain.GetBytes(), 3000);
                    break;
                case GainOp.OpGain_:
                    PackDspd.NewPackCacheWrite(ref product, addInd + 1, BitConverter.GetBytes(cp.gain.gain), 3000);
                    break;
                case GainOp.OpDelay:
                    PackDspd.NewPackCacheWrite(ref product, addInd + (uint)5, BitConverter.GetBytes(cp.gain.delay), 3000);
                    break;
                case GainOp.OpMute_:
                    PackDspd.NewPackCacheWrite(ref product, addInd + (uint)9, new byte[] { cp.gain.mute }, 3000);
                    break;
                case GainOp.OpPhase:
                    PackDspd.NewPackCacheWrite(ref product, addInd + (uint)10, new byte[] { cp.gain.phase }, 3000);
                    break;
            }
        }

        /// <summary>
        /// Applies a filter on/off switch from a paste or UI message: value1 bit 0 is the new
        /// state, value2 the channel and value4 the filter index. Indexes below CountFt address the
        /// regular filters, the next two the output's high/low filters, and CountFt + 2 the FIR
        /// block; the message is then forwarded to the form as PEQ_FTEN.
        /// </summary>
        void SetEnab(DestGrop dest, FiveValueMessage<int, int, int, int, float> msg)
        {
            int ftIndex = msg.value4;
            MsgSource source = MsgSource.Null;
            ChanPara cp = null;
            if (DestGrop.IntMid == dest)
            {
                cp = paraArea.modePara.IntPutPart[msg.value2];
                source = MsgSource.IntMidPEQ;
            }
            if (DestGrop.OutMid == dest)
            {
                cp = paraArea.modePara.OutPutPart[msg.value2];
                source = MsgSource.OutPutPEQ;
            }
            if (cp == null)
                return;

            byte enable = (byte)(msg.value1 & 0x01);

            int occIndex = ftIndex - cp.CountFt;
            if (ftIndex < 0) return;

            if (ftIndex < cp.CountFt)
            {
                cp.FtArry[ftIndex].enable = (byte)enable;
            }
            else if (occIndex < 2)
            {
                ((FilterHLC1)((OutPutPara)cp).FtArryHL[occIndex]).enable = (byte)enable;
            }
            else if (occIndex == 2)
            {
                ((OutPutPara)cp).fir.enable = (byte)enable;
            }
            P2P p = new P2P(source);
            (form as FormDSP)?.MessageProcess(p, MSG_TYPE.PEQ_FTEN, msg);
        }
        void SetCode(DestGrop dest, FiveValueMessage<int, int, int, int, float> msg)
        {
        }
        void SetFreq(DestGrop dest, FiveValueMessage<int, int, int, int, float> msg)
        {
        }
        void SetQSlp(DestGrop dest, FiveValueMessage<int, int, int, int, float> msg)
        {
        }
        void SetGain(DestGrop dest, FiveValueMessage<int, int, int, int, float> msg)
        {
        }

        /// <summary>
        /// Pushes one filter to the DSP and the storage cache. Each biquad takes five consecutive
        /// parameter words written as b0, b1, b2, -a1, -a2, so filter n starts at the function
        /// address plus n * 5; e.g. index 3 starts 15 words in. Indexes CountFt and CountFt + 1 are
        /// the output's high/low filters, and Limitr selects the limiter's filter pair.
        /// </summary>
        public override void UpdataFilter(DestGrop dest, int mod_id, int chan, int FtIndex)
        {
            ProductDspd product = this;
            FuncName funcName = FuncName.None;
            ChanPara cp = null;
            if (DestGrop.IntMid == dest)
            {
                cp = paraArea.modePara.IntPutPart[chan];
                funcName = FuncName.IntputPEQ;
            }
            if (DestGrop.OutMid == dest)
            {
                cp = paraArea.modePara.OutPutPart[chan];
                funcName = FuncName.OutputPEQ;
            }
            if (DestGrop.Limitr == dest)
            {
                cp = paraArea.modePara.OutPutPart[chan];
            }
            if (cp == null)
                return;

            if (DestGrop.IntMid == dest || DestGrop.OutMid == dest)
            {

                int index = product.paraArea.funcList.FindAddr(funcName, chan + 1);

                if (FtIndex >= 0)
                {
                    if (FtIndex < cp.CountFt)
                    {
                        Filter fp = cp.FtArry[FtIndex];
                        index += FtIndex * 5;
                        if (index >= 0 && index < 1024)
                        {
                            double[] a = fp.ABdsp_.a;
                            double[] b = fp.ABdsp_.b;

                            product.paraArea.SetParameter(index, b[0]);
                            product.paraArea.SetParameter(index + 1, b[1]);
                            product.paraArea.SetParameter(index + 2, b[2]);
                            product.paraArea.SetParameter(index + 3, -a[1]);
                            product.paraArea.SetParameter(index + 4, -a[2]);
                            PackDspd.NewPackFilter(ref product, funcName, chan + 1, FtIndex, TimeMs.Get() + 250);
                        }
                        uint offset = (uint)(fp.Addr - DspdStorageTable.para.addres);
                        PackDspd.NewPackCacheWrite(ref product, offset, fp.GetBytes(), 3000);
                    }
                    else if (FtIndex < cp.CountFt + 2)
                    {
                        OutPutPara op = cp as OutPutPara;
                        if (op != null)
                        {
                            int occIndex = FtIndex - op.CountFt;
                            // A high/low filter is realised in regular PEQ slots: occupy_old holds
                            // the slots it used before and occupy1..occupy4 the slots it uses now,
                            // with 0xff meaning unused. Both sets are merged and de-duplicated so
                            // freed and newly taken slots are all rewritten from FtArry, each slot
                            // once, under one shared timestamp.
                            List<byte> clts = new List<byte>();
                            FilterHLC1 fhb = (FilterHLC1)op.FtArryHL[occIndex];
                            clts.Add(fhb.occupy_old[0]);
                            clts.Add(fhb.occupy_old[1]);
                            clts.Add(fhb.occupy_old[2]);
                            clts.Add(fhb.occupy_old[3]);
                            clts.Add(fhb.occupy1);
                            clts.Add(fhb.occupy2);
                            clts.Add(fhb.occupy3);
                            clts.Add(fhb.occupy4);
                            clts.RemoveAll(p => p == 0xff);
                            clts = clts.Distinct().ToList();
                            int tm = TimeMs.Get() + 250;
                            for (int j = 0; j < clts.Count; j++)
                            {
                                int i = clts[j];

                                double[] a = cp.FtArry[i].ABdsp_.a;
                                double[] b = cp.FtArry[i].ABdsp_.b;

                                product.paraArea.SetParameter(index + i * 5, b[0]);
                                product.paraArea.SetParameter(index + i * 5 + 1, b[1]);
                                product.paraArea.SetParameter(index + i * 5 + 2, b[2]);
                                product.paraArea.SetParameter(index + i * 5 + 3, -a[1]);
                                product.paraArea.SetParameter(index + i * 5 + 4, -a[2]);
                                PackDspd.NewPackFilter(ref product, funcName, chan + 1, i, tm);


                            }

                            // The cache stores the high/low filter's own settings, not the slot
                            // coefficients it occupies.
                            uint offset = (uint)(fhb.Addr - DspdStorageTable.para.addres);

                            PackDspd.NewPackCacheWrite(ref product, offset, fhb.GetBytes(), 3000);
                        }
                    }
                }
            }
            if (DestGrop.Limitr == dest)
            {
                int index;
                // The A block receives a copy of the limiter filter with its gain negated, so A
                // and B hold opposite responses; the copy keeps the stored filter unchanged. The B
                // block then gets the filter as stored, and only that filter is cached.
                Filter tp = paraArea.modePara.OutPutPart[chan].FtArryRmsl[FtIndex].Clone() as Filter;
                tp.gain = -tp.gain;
                DspAlgorithm.CalcAB(tp, SampleRate);
                double[] b = tp.ABdsp_.a;
                double[] a = tp.ABdsp_.b;
                funcName = FuncName.FRmsLimiterAPEQ;
                index = product.paraArea.funcList.FindAddr(funcName, chan + 1);
                if (index >= 0 && index < 1024)
                {
                    index += FtIndex * 5;
                    product.paraArea.SetParameter(index, a[0]);
                    product.paraArea.SetParameter(index + 1, a[1]);
                    product.paraArea.SetParameter(index + 2, a[2]);
                    product.paraArea.SetParameter(index + 3, -b[1]);
                    product.paraArea.SetParameter(index + 4, -b[2]);
                    PackDspd.NewPackFilter(ref product, funcName, chan + 1, FtIndex, TimeMs.Get() + 1000);
                }

                tp = paraArea.modePara.OutPutPart[chan].FtArryRmsl[FtIndex];
                b = tp.ABdsp_.a;
                a = tp.ABdsp_.b;
                funcName = FuncName.FRmsLimiterBPEQ;
                index = product.paraArea.funcList.FindAddr(funcName, chan + 1);
                if (index >= 0 && index < 1024)
                {
                    index += FtIndex * 5;
                    product.paraArea.SetParameter(index, a[0]);
                    product.paraArea.SetParameter(index + 1, a[1]);
                    product.paraArea.SetParameter(index + 2, a[2]);
                    product.paraArea.SetParameter(index + 3, -b[1]);
                    product.paraArea.SetParameter(index + 4, -b[2]);
                    PackDspd.NewPackFilter(ref product, funcName, chan + 1, FtIndex, TimeMs.Get() + 1000);
                }

                uint offset = (uint)(tp.Addr - DspdStorageTable.para.addres);
                PackDspd.NewPackCacheWrite(ref product, offset, tp.GetBytes(), 3000);
            }

        }

        public override void UpdataFir(DestGrop dest, int mod_id, int chan, int op)
        {
        }

        /// <summary>
        /// Sends the RMS limiter settings for one output. lims and lims2 start as the same object;
        /// when the limiter is off, lims2 becomes a fresh object carrying the channel's off-power,
        /// so the DSP gets that level while the cache still stores the user's settings from lims.
        /// </summary>
        public override void UpdataRmsl(int mod_id, int chan)
        {
            LimiterRms lims = paraArea.modePara.OutPutPart[chan].rmsl;
            LimiterRms lims2 = paraArea.modePara.OutPutPart[chan].rmsl;
            if (lims == null)
                return;
            ProductDspd product = this;
            int index;
            float var;
            uint offset = (uint)(lims.Addr - DspdStorageTable.para.addres);
            if (lims2.enable == 0)
            {
                lims2 = new LimiterRms()
                {
                    powr = limits[chan].OffRmsPower
                };
            }

            // The threshold word is the square root of the power scaled by the channel constant
            // RmsK, and the reciprocal is written to the paired unit; hold becomes samples, e.g.
            // 0.01 s gives 480.5, cast to 480.
            var = (float)(Math.Sqrt(lims2.powr) / limits[chan].RmsK);
            uint atck01 = (uint)(181.1 / lims2.atck + 0.5);
            uint hold01 = (uint)(SampleRate * lims2.hold + 0.5);
            uint rels01 = (uint)(7.848 / lims2.rels + 0.5);

            // Two DSP layouts exist: if the FRms compressor is present its F-prefixed units are
            // used, otherwise the plain RMS units. Within the compressor block the attack, hold
            // and release words sit at offsets 34, 35 and 36.
            index = product.paraArea.funcList.FindAddr(FuncName.FRmsCompress08, chan + 1);
            if (index >= 0 && index < 1024)
            {
                product.paraArea.SetParameter(index + 34, atck01);
                product.paraArea.SetParameter(index + 35, hold01);
                product.paraArea.SetParameter(index + 36, rels01);

                index = product.paraArea.funcList.FindAddr(FuncName.FRmsLimiterPower, chan + 1);
                // A missing power unit returns at once, which also skips the cache write at the
                // end.
                if (index < 0 || index >= 1024)
                    return;
                product.paraArea.SetParameter(index, var);

                index = product.paraArea.funcList.FindAddr(FuncName.FRmsLimiterPowerR, chan + 1);
                if (index < 0 || index >= 1024)
                    return;
                product.paraArea.SetParameter(index, 1f / var);

                PackDspd.NewPackLimitFRms(ref product, chan + 1, TimeMs.Get() + 100);
            }
            else
            {
                index = product.paraArea.funcList.FindAddr(FuncName.RmsCompress0C, chan + 1);
                if (index >= 0 && index < 1024)
                {
                    product.paraArea.SetParameter(index + 34, atck01);
                    product.paraArea.SetParameter(index + 35, hold01);
                    product.paraArea.SetParameter(index + 36, rels01);

                    index = product.paraArea.funcList.FindAddr(FuncName.RmsLimiterPower, chan + 1);
                    if (index < 0 || index >= 1024)
                        return;
                    product.paraArea.SetParameter(index, var);

                    index = product.paraArea.funcList.FindAddr(FuncName.RmsLimiterPowerR, chan + 1);
                    if (index < 0 || index >= 1024)
                        return;
                    product.paraArea.SetParameter(index, 1f / var);

                    PackDspd.NewPackLimitRms(ref product, chan + 1, TimeMs.Get() + 100);
                }
            }
            PackDspd.NewPackCacheWrite(ref product, offset, lims.GetBytes(), 3000);
        }

        /// <summary>
        /// Sends peak limiter settings the same way as the RMS limiter: an off limiter sends the
        /// channel's off-voltage, threshold and reciprocal go to paired units, and hold and release
        /// sit at offsets 33 and 34 of the compressor block. Each unit is written only if found,
        /// but the packet and cache write are always queued.
        /// </summary>
        public override void UpdataPeak(int mod_id, int chan)
        {
            LimiterPeak lims = paraArea.modePara.OutPutPart[chan].peak;
            LimiterPeak lims2 = paraArea.modePara.OutPutPart[chan].peak;
            if (lims == null)
                return;
            ProductDspd product = this;
            int index;
            float var;

            uint offset = (uint)(lims.Addr - DspdStorageTable.para.addres);

            if (lims2.enable == 0)
            {
                lims2 = new LimiterPeak()
                {
                    volt = limits[chan].OffPeakVolt
                };
            }

            var = lims2.volt / limits[chan].PeakK;
            uint hold01 = (uint)(SampleRate * lims2.hold + 0.5);
            uint rels01 = (uint)(5.915 / lims2.rels + 0.5);


            index = product.paraArea.funcList.FindAddr(FuncName.PeakLimiterPower, chan + 1);
            if (index >= 0 && index < 1024)
                product.paraArea.SetParameter(index, var);

            index = product.paraArea.funcList.FindAddr(FuncName.PeakLimiterPowerR, chan + 1);
            if (index >= 0 && index < 1024)
                product.paraArea.SetParameter(index, 1f / var);

            index = product.paraArea.funcList.FindAddr(FuncName.PeakCompress, chan + 1);
            if (index >= 0 && index < 1024)
            {
                product.paraArea.SetParameter(index + 33, hold01);
                product.paraArea.SetParameter(index + 34, rels01);
            }

            PackDspd.NewPackLimitPeak(ref product, chan + 1, TimeMs.Get() + 100);

            PackDspd.NewPackCacheWrite(ref product, offset, lims.GetBytes(), 3000);
        }

        /// <summary>
        /// Damping is one DSP word: -1.2 times the setting when enabled, e.g. 0.5 gives -0.6, and 0
        /// when off. The cache write happens even when the DSP unit is missing.
        /// </summary>
        public override void UpdataDamp(int mod_id, int chan)
        {
            ProductDspd product = this;
            Damp dmp = paraArea.modePara.OutPutPart[chan].damp;
            if (dmp == null)
                return;
            float var;
            int index = paraArea.funcList.FindAddr(FuncName.Damp, chan + 1);
            if (index >= 0 && index < 1024)
            {
                if (dmp.enable == 1)
                    var = -1.2f * dmp.rstc;
                else
                    var = 0;
                paraArea.SetParameter(index, var);

                PackDspd.NewPackGain(ref product, FuncName.Damp, chan + 1, TimeMs.Get() + 100);
            }
            uint offset = (uint)(dmp.Addr - DspdStorageTable.para.addres);
            PackDspd.NewPackCacheWrite(ref product, offset, dmp.GetBytes(), 3000);
        }

        /// <summary>
        /// Switches both A and B mixers together: enabled routes weight 1 to the second input and 0
        /// to the first, disabled the reverse. If either mixer address is missing nothing is
        /// written, not even the cache.
        /// </summary>
        public void UpdataMixAB(int mod_id)
        {
            ProductDspd product = this;
            MixerAB mix = paraArea.modePara.mixerAB;
            if (mix == null)
                return;
            int indexA = paraArea.funcList.FindAddr(FuncName.MixerA, 0);
            int indexB = paraArea.funcList.FindAddr(FuncName.MixerB, 0);
            if (indexA == -1 || indexA >= 1024)
                return;
            if (indexB == -1 || indexB >= 1024)
                return;
            float valA = 1, valB = 0;
            if (mix.enable != 0)
            {
                valA = 0;
                valB = 1;
            }
            paraArea.SetParameter(indexA, valA);
            paraArea.SetParameter(indexA + 1, valB);
            paraArea.SetParameter(indexB, valA);
            paraArea.SetParameter(indexB + 1, valB);

            PackDspd.NewPackMixerAB(ref product, TimeMs.Get() + 100);
            uint offset = (uint)(mix.Addr - DspdStorageTable.para.addres);
            PackDspd.NewPackCacheWrite(ref product, offset, mix.GetBytes(), 3000);
        }

        /// <summary>
        /// Updates one N×M mixer cross-point: the word at the mixer address plus no gets the linear
        /// gain, zeroed by mute and negated by phase. In the cache each cross-point takes 6 bytes
        /// after a 1-byte header, so no = 2 lands at the mixer offset plus 13.
        /// </summary>
        public void UpdataMixNM(int mod_id, int no)
        {
            ProductDspd product = this;
            int index = paraArea.funcList.FindAddr(FuncName.MixerNxM, 0);
            if (index == -1 || index >= 1024)
                return;
            if (no >= paraArea.modePara.mixerNM.mixer.Length)
                return;

            MixerIn mi = paraArea.modePara.mixerNM.mixer[no];
            float value = (float)Math.Pow(10, mi.gain / 20);
            if (mi.mute == 1)
                value = 0;
            if (mi.phase == 1)
                value *= -1;
            product.paraArea.SetParameter(index + no, value);

            PackDspd.NewPackMixerNxM(ref product, FuncName.MixerNxM, no, TimeMs.Get() + 100);
            uint offset = (uint)(paraArea.modePara.mixerNM.Addr - DspdStorageTable.para.addres + 1 + no * 6);
            PackDspd.NewPackCacheWrite(ref product, offset, mi.GetBytes(), 3000);
        }
        public void UpdataCali(int mod_id, int no)
        {
        }

        public void UpdataSleep()
        {
            ProductDspd product = this;
            PackDspd.NewPackWriteSDPSW(ref product);
        }
        public void UpdataStandby()
        {
            ProductDspd product = this;
            PackDspd.NewPackWriteMute(ref product);
        }

        public void Identify()
        {
            ProductDspd product = this;
            PackDspd.NewPackIdentify(ref product);
        }

        public void UpdataEnvIdent()
        {
        }

        /// <summary>
        /// Thread body for pasting a whole area: copies it into the working area, then pushes every
        /// channel's gain, filters, high/low filters, limiters, damping and mixers, waits for all
        /// packets queued for this device, and refreshes the form. BusyShow and BusyHide bracket
        /// the run.
        /// </summary>
        private void UpdataALL_(object source)
        {
            BusyShow();

            DspdParaArea paraArea = this.paraArea;
            DspdParaArea paraArea1 = (DspdParaArea)source;
            paraArea.Set(paraArea1, out string parraName, out string schmeName);

            // The pasted name becomes the display name of the current preset slot.
            paraName[(int)state.preset] = paraArea.name3.Clone() as string;

            for (int i = 0; i < paraArea.modePara.CountIntMid; i++)
            {
                ChanPara cp = paraArea.modePara.IntPutPart[i];
                UpdataGain(DestGrop.IntMid, 0, i, GainOp.OpAll__);
                for (int j = 0; j < cp.CountFt; j++)
                {
                    DspAlgorithm.CalcAB(cp.FtArry[j], SampleRate);
                    UpdataFilter(DestGrop.IntMid, 0, i, j);
                }
            }
            for (int i = 0; i < paraArea.modePara.CountOutPut; i++)
            {

                OutPutPara cp = (paraArea.modePara.OutPutPart[i] as OutPutPara);
                UpdataGain(DestGrop.OutMid, 0, i, GainOp.OpAll__);

                // Regular filter coefficients are computed and all slots marked free first; the
                // high/low calculations receive the filter array by reference and their occupy
                // indexes are read only after that.
                for (int j = 0; j < cp.CountFt; j++)
                {
                    Filter f = cp.FtArry[j];
                    f.occupy = false;
                    DspAlgorithm.CalcAB(f, SampleRate);
                }

                FilterHLC1[] fhb = cp.FtArryHL as FilterHLC1[];
                DspAlgorithm.CalcAB(fhb[0], ref cp.FtArry, SampleRate);
                DspAlgorithm.CalcAB(fhb[1], ref cp.FtArry, SampleRate);

                // Clearing occupy_old means UpdataFilter rewrites only the slots used now; every
                // regular slot is sent anyway by the loop below.
                fhb[0].occupy_old[0] = 255;
                fhb[0].occupy_old[1] = 255;
                fhb[0].occupy_old[2] = 255;
                fhb[0].occupy_old[3] = 255;

                fhb[1].occupy_old[0] = 255;
                fhb[1].occupy_old[1] = 255;
                fhb[1].occupy_old[2] = 255;
                fhb[1].occupy_old[3] = 255;

                List<int> clts = new List<int>() {
                    (int)fhb[0].occupy1,(int)fhb[0].occupy2 ,(int)fhb[0].occupy3 ,(int)fhb[0].occupy4,
                    (int)fhb[1].occupy1,(int)fhb[1].occupy2 ,(int)fhb[1].occupy3 ,(int)fhb[1].occupy4
                };
                clts.RemoveAll(p => p == 0xff);
                clts = clts.Distinct().ToList();
                for (int j = 0; j < clts.Count; j++)
                {
                    int l = clts[j];
                    cp.FtArry[l].occupy = true;
                }

                // CountFt + 2 covers the regular filters and then both high/low filters.
                for (int j = 0; j < cp.CountFt + 2; j++)
                {
                    UpdataFilter(DestGrop.OutMid, 0, i, j);
                }

                UpdataRmsl(0, i);
                UpdataPeak(0, i);
                UpdataDamp(0, i);
                if (cp.FtArryRmsl != null)
                {
                    DspAlgorithm.CalcAB(cp.FtArryRmsl[0], SampleRate);
                    DspAlgorithm.CalcAB(cp.FtArryRmsl[1], SampleRate);

                    UpdataFilter(DestGrop.Limitr, 0, i, 0);
                    UpdataFilter(DestGrop.Limitr, 0, i, 1);
                }
            }
            UpdataMixAB(0);
            if (paraArea.modePara.mixerNM != null)
            {
                for (int i = 0; i < paraArea.modePara.mixerNM.mixer.Length; i++)
                {
                    UpdataMixNM(0, i);
                }
            }
            // Blocks until the packets queued for this device have been processed, so the form
            // refresh shows what was sent.
            var msgs = PublicVar.devices.FindPack(io, this);
            opearBase.Wait(msgs);

            if (form != null && !form.IsDisposed)
                ((FormDSP)form).ParaUpdata();
            BusyHide();
        }

        /// <summary>
        /// Loads an MCU hex file from the last used path into mcu, creating it or retagging it for
        /// this model first. Returns false if the import fails, the file is empty, or the address
        /// check or ARM conversion rejects it; the path is remembered once a non-empty file was
        /// read.
        /// </summary>
        public bool ImportMcu()
        {
            if (mcu == null)
            {
                mcu = new McuUpdata(McuFlag.DSPD_1);
            }
            else
            {
                mcu.Flag = McuFlag.DSPD_1;
            }

            mcu.message = null;

            ImExportBinary t = new ImExportBinary();
            t.path = PublicVar.Path_McuHex;
            ImExResult r = t.ImportHex();
            if (r != ImExResult.Pass)
                return false;

            HexFile hex = (HexFile)t.tag;
            mcu.message += t.message;
            if (hex.list.Count == 0)
                return false;
            PublicVar.Path_McuHex = t.path;

            if (!mcu.Dspd_Check(hex.Star, hex.Size))
                return false;
            if (!mcu.ImportHex_ARM(hex))
                return false;
            return true;
        }

        /// <summary>
        /// Returns null when the loaded image is tagged for this model, otherwise a message naming
        /// both tags.
        /// </summary>
        public override string McuUpdataCheck()
        {

            if (mcu.Flag != McuFlag.DSPD_1)
                return $"MCU HEX文件不适用。\n设备MCU{McuFlag.DSPD_1}\n导入MCU{mcu.Flag}";
            return null;
        }

        /// <summary>
        /// Thread body for pasting an input channel: only parts that differ from the live channel
        /// are copied and sent, so an identical paste queues no packets; the form is refreshed
        /// afterwards.
        /// </summary>
        public void PastIntPEQ(object source)
        {
            FourValueMessage<DestGrop, int, int, object> msgfour = source as FourValueMessage<DestGrop, int, int, object>;
            if (msgfour == null) return;
            DestGrop dest = msgfour.value1;
            int mod_id = msgfour.value2;
            int chan = msgfour.value3;
            InAPara cp0 = msgfour.value4 as InAPara;
            InAPara cp1 = paraArea.modePara.IntPutPart[chan] as InAPara;
            if (!cp0.gain.Equals(cp1.gain))
            {
                cp1.gain.Set(cp0.gain);
                UpdataGain(dest, mod_id, chan, GainOp.OpAll__);
            }
            int count = cp0.CountFt > cp1.CountFt ? cp0.CountFt : cp1.CountFt;
            for (int i = 0; i < count; i++)
            {
                if (!cp0.FtArry[i].Equals((object)cp1.FtArry[i]))
                {
                    cp1.FtArry[i].Set(cp0.FtArry[i]);
                    DspAlgorithm.CalcAB(cp1.FtArry[i], SampleRate);
                    UpdataFilter(dest, mod_id, chan, i);
                }
            }

            P2P p = new P2P(MsgSource.Product);
            ThreeValueMessage<DestGrop, int, int> threeInt = new ThreeValueMessage<DestGrop, int, int>(dest, mod_id, chan);
            (this.form as FormDSP).MessageProcess(p, MSG_TYPE.UPDATAUI, threeInt);
        }

        /// <summary>
        /// Thread body for pasting an output channel: compares and sends gain, regular filters,
        /// both high/low filters (sent at index CountFt + i), RMS limiter, limiter filters when
        /// both sides have two, peak limiter and damping. Parts missing on either side are skipped,
        /// and both the channel view and its limiter view are refreshed.
        /// </summary>
        public void PastOutPEQ(object source)
        {
            FourValueMessage<DestGrop, int, int, object> msgfour = source as FourValueMessage<DestGrop, int, int, object>;
            if (msgfour == null) return;
            DestGrop dest = msgfour.value1;
            int mod_id = msgfour.value2;
            int chan = msgfour.value3;
            OutPutPara cp0 = msgfour.value4 as OutPutPara;
            OutPutPara cp1 = paraArea.modePara.OutPutPart[chan] as OutPutPara;
            if (!cp0.gain.Equals(cp1.gain))
            {
                cp1.gain.Set(cp0.gain);
                UpdataGain(dest, mod_id, chan, GainOp.OpAll__);
            }
            int count = cp0.CountFt > cp1.CountFt ? cp0.CountFt : cp1.CountFt;
            for (int i = 0; i < count; i++)
            {
                if (!cp0.FtArry[i].Equals((object)cp1.FtArry[i]))
                {
                    cp1.FtArry[i].Set(cp0.FtArry[i]);
                    DspAlgorithm.CalcAB(cp1.FtArry[i], SampleRate);
                    UpdataFilter(dest, mod_id, chan, i);
                }
            }
            for (int i = 0; i < 2; i++)
            {
                if (!cp0.FtArryHL[i].Equals((object)cp1.FtArryHL[i]))
                {
                    cp1.FtArryHL[i].Set(cp0.FtArryHL[i]);
                    DspAlgorithm.CalcAB(cp1.FtArryHL[i] as FilterHLC1, ref cp1.FtArry, SampleRate);
                    UpdataFilter(dest, mod_id, chan, cp1.CountFt + i);
                }
            }

            if (cp0.rmsl != null && cp1.rmsl != null)
            {
                if (!cp0.rmsl.Equals((object)cp1.rmsl))
                {
                    cp1.rmsl.Set(cp0.rmsl);
                    UpdataRmsl(mod_id, chan);
                }
            }
            if (cp0.CountFtRms == 2 && cp1.CountFtRms == 2)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (!cp0.FtArryRmsl[i].Equals((object)cp1.FtArryRmsl[i]))
                    {
                        cp1.FtArryRmsl[i].Set(cp0.FtArryRmsl[i]);
                        DspAlgorithm.CalcAB(cp1.FtArryRmsl[i], SampleRate);
                        UpdataFilter(DestGrop.Limitr, mod_id, chan, i);
                    }
                }
            }
            if (cp0.peak != null && cp1.peak != null)
            {
                if (!cp0.peak.Equals((object)cp1.peak))
                {
                    cp1.peak.Set(cp0.peak);
                    UpdataPeak(mod_id, chan);
                }
            }
            if (cp0.damp != null && cp1.damp != null)
            {
                if (!cp0.damp.Equals((object)cp1.damp))
                {
                    cp1.damp.Set(cp0.damp);
                    UpdataDamp(mod_id, chan);
                }
            }
            P2P p = new P2P(MsgSource.Product);
            ThreeValueMessage<DestGrop, int, int> threeInt = new ThreeValueMessage<DestGrop, int, int>(dest, mod_id, chan);
            (this.form as FormDSP)?.MessageProcess(p, MSG_TYPE.UPDATAUI, threeInt);
            threeInt = new ThreeValueMessage<DestGrop, int, int>(DestGrop.Limitr, mod_id, chan);
            (this.form as FormDSP)?.MessageProcess(p, MSG_TYPE.UPDATAUI, threeInt);
        }


        #endregion

        #region DataControl
        /// <summary>
        /// Exposes the working parameter area to shared code through the base type.
        /// </summary>
        public override ParaAreaBass ParaArea()
        {
            return paraArea;
        }
        #endregion

        #region Sleep_Standby
        #endregion
        #endregion
    }
}
