/*
 * Models one DSPX-class DSP device. It holds the decoded schematic, the live parameter area, up to
 * 43 preset parameter slots, alias data and an optional MCU firmware image, and it turns edits
 * into parameter-cache write packs sent through PackDspx. A device is filled by Create or Set from
 * raw schematic and parameter byte arrays, or by Import from an XML node, and Export writes the
 * same data back as XML. In every case the schematic is decoded first, because its function list
 * lays out the parameter bytes. MessageProcess takes UI and link messages: it hands preset
 * commands to the shared opearBase on worker threads, and it handles pasted pages by comparing
 * them with the live area and sending only the blocks that changed. BusyShow and BusyHide keep a
 * nesting counter, so the busy indicator and the PROD_LINE notice change only on the outermost
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;

using SOLLATIA;
using WindowsFormsDSP.Communication;
using WindowsFormsDSP.UserMessage;


namespace WindowsFormsDSP
{
    public class ProductDspx : ProductDspBase, ProductInterface
    {
        /// <summary>
        /// Device state. Create, Set and RemoteToVirtual set can_use_para_num to 2, and
        /// RemoteToVirtual also resets preset to 0.
        /// </summary>
        public StateDspx state;
        public CalcParaDspx calcPara = new CalcParaDspx();
        public AdditionalParameters additional = new AdditionalParameters();
        public DspxSchmeArea schmeArea = new DspxSchmeArea();
        public DspxParaArea paraArea = new DspxParaArea();
        public AlisAreaDspx alisArea = new AlisAreaDspx();
        /// <summary>
        /// Preset names indexed by slot number. Create and Set fill slot 0 from the live area's
        /// name3. Import fills each slot it loads from the name3 bytes of that preset, with the NUL
        /// padding removed.
        /// </summary>
        public string[] paraName = new string[]
            { "", "", "", "", "", "", "", "", "", "", ""
            , "", "", "", "", "", "", "", "", "", "",
               "","","","","","","","","","",
               "","","","","","","","","","",
               "","","","",""
            };
        /// <summary>
        /// Highest preset slot index. ParaArraySet accepts 0 to 42 and allocates 43 entries, while
        /// the Import loop walks only slots 0 to 41.
        /// </summary>
        public const int ParaMaxSize = 42;
        /// <summary>
        /// 多个预设
        /// </summary>
        public DspxParaArea[] paraAreaArray;
        /// <summary>
        /// Per-slot 16-bit value that Import reads from the look field of each preset it loads. The
        /// array is four entries longer than ParaMaxSize.
        /// </summary>
        public ushort[] paraPcrc = new ushort[ParaMaxSize+4];
        /// <summary>
        /// 预设操作
        /// </summary>
        Communication.PresetOpearBase opearBase = new Communication.PresetOpearDspx();


        public ProductDspx()
        {
            DspClass = DspClass.DSPX;
            SampleRate = 96000;
        }

        /// <summary>
        /// Stores sn and rebuilds snArray. Bytes 0–4 get the UTF-8 bytes of a fixed five-character
        /// prefix, the serial is written twice in BitConverter byte order at offsets 5 and 9, and
        /// bytes 13–15 are zeroed. For sn = 1 on a little-endian machine, bytes 5–8 and 9–12 both
        /// read 01 00 00 00. snArray must already hold at least 16 bytes.
        /// </summary>
        public override void SnSet(uint sn)
        {
            this.sn = sn;
            System.Array.Copy(System.Text.Encoding.UTF8.GetBytes("4|4SN"), snArray, 5);
            System.Array.Copy(System.BitConverter.GetBytes(sn), 0, snArray, 5, 4);
            System.Array.Copy(System.BitConverter.GetBytes(sn), 0, snArray, 5 + 4, 4);
            snArray[13] = 0x00;
            snArray[14] = 0x00;
            snArray[15] = 0x00;
        }

        public override bool CheckSuport(out string msg)
        {
            msg = null;
            return true;
        }

        /// <summary>
        /// Builds a virtual product from a schematic image and a parameter image, each of an exact
        /// fixed size. The product is returned even when a step fails, with msg holding the error
        /// text, so callers must test msg rather than the return value. The parameter bytes are
        /// decoded only after the schematic decodes, because InitFromAddrList and ArryToData work
        /// from the schematic's function list.
        /// </summary>
        public static ProductDspx Create(string dsp, string device, byte[] sch, byte[] para,string ver, out string msg)
        {
            msg = null;

            ProductDspx prod = new ProductDspx();

            prod.SnSet(0);
            prod.IdentModify(dsp, device);
            // The build string is ver followed by a fixed literal suffix; only the ver part varies
            // between calls.
            prod.Build.build = ver+"|0123456789ABCDEF2468ABCD|||HAL version: 1.1.3.0|20200717 19:00:00|2";

            // A length mismatch returns before anything is copied, leaving both areas at their
            // default instances.
            if (sch.Length != DspxSchmeArea.Size)
            {
                msg = "文件长度错误";
                return prod;
            }
            // The input is copied into a fresh array, so later changes to sch do not reach the
            // product's image.
            prod.schmeArea.arry = new byte[DspxSchmeArea.Size];
            System.Array.Copy(sch, prod.schmeArea.arry, DspxSchmeArea.Size);
            // ArryToData returns null or empty on success and error text otherwise; that text
            // becomes msg.
            msg = prod.schmeArea.ArryToData();
            if (!string.IsNullOrEmpty(msg))
            {
                return prod;
            }

            if (para.Length != DspxParaArea.Size)
            {
                msg = "文件长度错误";
                return prod;
            }
            prod.paraArea.arry = new byte[DspxParaArea.Size];
            System.Array.Copy(para, prod.paraArea.arry, DspxParaArea.Size);
            // The parameter area must share the schematic's function list before InitFromAddrList
            // lays out its blocks from it.
            prod.paraArea.funcList = prod.schmeArea.funcList;
            prod.paraArea.InitFromAddrList();
            msg = prod.paraArea.ArryToData();
            if (!string.IsNullOrEmpty(msg))
            {
                return prod;
            }

            prod.SchmeMode = "4xSE";
            prod.paraName[0] = prod.paraArea.name3;

            prod.state.can_use_para_num = 2;
            prod.EntityState = EntityState.Virtual;
            
            return prod;
        }
        /// <summary>
        /// Detaches the product from a real device by clearing the serial, IO link, IP and MAC and
        /// resetting the active preset to 0. When IsInited is false, it also applies, through Set,
        /// the schematic/para pair that PresetOpearDspx.FindSchme fills in. Finally it calls Update
        /// on the form if the form is still open.
        /// </summary>
        public void RemoteToVirtual()
        {
            SnSet(0);
            io = null;
            ip = null;
            mac = 0x0;
            state.preset = 0;
            state.can_use_para_num = 2;


            if (!IsInited)
            {
                byte[] schme = null;
                byte[] para = null;
                PresetOpearDspx.FindSchme("", ref schme, ref para);
                Set(schme, para);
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
        /// Ensures paraAreaArray has 43 entries and creates slot no if that slot is null. The value
        /// -1 creates every missing slot; values above ParaMaxSize and negatives other than -1
        /// create nothing. Existing slots are kept, but the whole array is recreated, dropping all
        /// slots, whenever its length is not 43.
        /// </summary>
        public void ParaArraySet(int no)
        {
            if (paraAreaArray == null || paraAreaArray.Length != 42 + 1)
            {
                paraAreaArray = new DspxParaArea[42 + 1];
            }
            if (no > ParaMaxSize) { return; }
            if (no >= 0)
            {
                if (paraAreaArray[no] == null)
                {
                    paraAreaArray[no] = new DspxParaArea(true);
                }
            }
            else if(no == -1)
            {
                for (int i = 0; i <= ParaMaxSize; i++)
                {
                    if (paraAreaArray[i] == null)
                    {
                        paraAreaArray[i] = new DspxParaArea(true);
                    }
                }
            }
        }
        /// <summary>
        /// Same decoding as Create, but on this product and with a bool result instead of message
        /// text. Each area is overwritten before its decode is checked, so a false return after the
        /// schematic step leaves the new schematic bytes, and possibly new parameter bytes, in
        /// place. On success the slot 0 name is refreshed and can_use_para_num is set to 2.
        /// </summary>
        public bool Set(byte[] sch, byte[] para)
        {
            if (sch.Length != DspxSchmeArea.Size)
            {
                return false;
            }
            schmeArea.arry = new byte[DspxSchmeArea.Size];
            System.Array.Copy(sch, schmeArea.arry, DspxSchmeArea.Size);
            // A null or empty result from ArryToData means the schematic decoded; any text counts
            // as failure.
            if (string.IsNullOrEmpty(schmeArea.ArryToData()))
            {
            }
            else
            {
                return false;
            }
            if (para.Length != DspxParaArea.Size)
            {
                return false;
            }
            paraArea.arry = new byte[DspxParaArea.Size];
            System.Array.Copy(para, paraArea.arry, DspxParaArea.Size);
            paraArea.funcList = schmeArea.funcList;
            paraArea.InitFromAddrList();
            if (string.IsNullOrEmpty(paraArea.ArryToData()))
            {
            }
            else
            {
                return false;
            }

            paraName[0] = paraArea.name3;
            state.can_use_para_num = 2;
            return true;
        }

        /// <summary>
        /// Loads device data from an XML Device node and returns the collected warnings, or null
        /// when every part imported. Identity, serial, alias and key come first; uint.Parse and
        /// byte.Parse throw if those texts are not valid numbers. Then come the optional MCU image,
        /// the schematic, the live parameter area and the preset slots. An area that fails to
        /// decode adds a line to the result instead of stopping the import.
        /// </summary>
        public override string Import(XmlNode node)
        {
            string msgAll = null;
            Ident1 = ImExportXml.ReadXmlNodeText(node, "Ident1");
            Ident2 = ImExportXml.ReadXmlNodeText(node, "Ident2");
            sn = uint.Parse(ImExportXml.ReadXmlNodeText(node, "Sn"));
            alisArea.Alias1 = ImExportXml.ReadXmlNodeText(node, "Name");
            alisArea.keyDir = byte.Parse(ImExportXml.ReadXmlNodeText(node, "Key"));
            calcPara.arry = ImExportXml.ReadXmlNodeArry(node, "CalcPara");
            string msg = calcPara.ArryToData();
            if (msg != null)
            {
                msgAll += msg + "未导入CalcPara.\n";
            }

            string fileName = ImExportXml.ReadXmlNodeText(node, "Module[Name='McuArea']/FileName");
            // Metadata of the MCU image sits under Module[Name='McuArea']. Each bool records
            // whether that field was present, because the checks below depend on it.
            bool hasMcuCrc = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/CRC", out uint mcuCrc);
            bool hasMcuSize = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/Size", out uint mcuSize);
            bool hasMcuAddr = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/Start", out uint mcuAddr);
            bool hasMcuPage = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/Page", out uint mcuPage);
            // Defaults used when the Start or Page fields are absent.
            if (!hasMcuAddr) { mcuAddr = 0x08004000; }
            if (!hasMcuPage) { mcuPage = 1024; }
            byte[] mcuArry = ImExportXml.ReadXmlNodeArry(node, "McuArea");
            if (mcuArry != null)
            {
                // The image is used only when a Size field exists and equals the byte count;
                // otherwise mcu is left as it was.
                if (mcuArry.Length == mcuSize && hasMcuSize)
                {
                    bool crcOk;
                    // Without a CRC field, two CRC-16 values (polynomial 0x1021, seeds 0xA0A0 and
                    // 0x0505) are computed over everything before the last page. They must match
                    // the two ushorts stored in that page at offsets 0 and 16. Example: with Size
                    // 65536 and Page 1024, bytes 0–64511 are checked against the values at 64512
                    // and 64528.
                    if (hasMcuCrc == false)
                    {
                        ushort mine1 = CRC.CRC16_1021(0xA0A0, mcuArry, 0, (int)(mcuSize - mcuPage));
                        ushort mine2 = CRC.CRC16_1021(0x0505, mcuArry, 0, (int)(mcuSize - mcuPage));
                        ushort crc1 = System.BitConverter.ToUInt16(mcuArry, (int)(mcuSize - mcuPage));
                        ushort crc2 = System.BitConverter.ToUInt16(mcuArry, (int)(mcuSize - mcuPage) + 16);
                        crcOk = mine1 == crc1 && mine2 == crc2;
                    }
                    else
                    {
                        // With a CRC field, a CRC-32 (polynomial 0x04C11DB7, seed 0xFFFFFFFF) over
                        // the whole image must equal it.
                        crcOk = CRC.CRC32_04C11DB7(0xFFFFFFFF, mcuArry, 0, (int)mcuSize) == mcuCrc;
                    }

                    if (crcOk)
                    {
                        // Image size picks the MCU family: up to 114688 bytes (112 KiB) gives
                        // STM32F103, anything larger gives STM32F413. For example, a 131072-byte
                        // image selects STM32F413.
                        if (mcuSize <= 112 * 1024)
                        {
                            mcu = new McuUpdata(McuFlag.STM32F103);
                        }
                        else
                        {
                            mcu = new McuUpdata(McuFlag.STM32F413);
                        }
                        // Copies mcuSize bytes into the new updater's hex buffer, which must be at
                        // least that large.
                        System.Array.Copy(mcuArry, mcu.arry_hex, mcuSize);
                        mcu.file = fileName;
                    }
                }
            }



            schmeArea.file = ImExportXml.ReadXmlNodeText(node, "Module[Name='SchmeArea']/FileName");
            schmeArea.arry = ImExportXml.ReadXmlNodeArry(node, "SchmeArea");
            // A schematic decode failure is reported. The parameter areas below are read only when
            // the decoded function list is non-empty, because their layout comes from it.
            msg = schmeArea.ArryToData();
            if (msg != null)
            {
                msgAll += msg + "未导入SchmeArea.\n";
            }

            if (schmeArea.funcList.list != null && schmeArea.funcList.list.Count != 0)
            {
                paraArea.file = ImExportXml.ReadXmlNodeText(node, "Module[Name = 'ParaArea'] / FileName");
                byte[] arry = ImExportXml.ReadXmlNodeArry(node, "ParaArea");
                // A missing ParaArea node leaves the live parameter area untouched.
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

            // Position and length of the name3 field inside a preset image, used to cut each
            // preset's name out of its raw bytes.
            ushort nmWsaddr = (ushort)DsppParaTable.name3.addres;
            ushort nmWslen = (ushort)DsppParaTable.name3.length;
            byte[] paraNameTemp = new byte[nmWslen];

            // One scratch area, laid out by the schematic's function list, decodes every preset
            // node in turn. Each valid image is copied into its own slot, so the scratch can be
            // reused for the next node.
            DsppParaArea paraImport = new DsppParaArea();
            paraImport.funcList = schmeArea.funcList;
            paraImport.InitFromAddrList();

            // Preset nodes are named ParaArea0 to ParaArea41. Absent nodes are skipped silently,
            // and nodes that fail to decode are reported with their index.
            for (int i = 0; i < ParaMaxSize; i++)
            {
                if (schmeArea.funcList.list == null || schmeArea.funcList.list.Count == 0)
                {
                    break;
                }
                paraImport.arry = ImExportXml.ReadXmlNodeArry(node, "ParaArea" + i.ToString());
                if (paraImport.arry != null)
                {
                    msg = paraImport.ArryToData();
                    if (msg == null)
                    {
                        ParaArraySet(i);
                        // Copies DspxParaArea.Size bytes, so each preset image must be at least
                        // that long.
                        System.Buffer.BlockCopy(paraImport.arry, 0, paraAreaArray[i].arry, 0, DspxParaArea.Size);
                        System.Buffer.BlockCopy(paraImport.arry, nmWsaddr, paraNameTemp, 0, nmWslen);
                        // The fixed-width name field is UTF-8 padded with NULs; for example, the
                        // bytes 'A', 'B', 0, 0 become "AB".
                        paraName[i] = System.Text.Encoding.UTF8.GetString(paraNameTemp).Replace("\0", "");
                        // Keeps the preset's look value, read from its fixed address in the image,
                        // in paraPcrc for this slot.
                        paraPcrc[i] = BitConverter.ToUInt16(paraImport.arry, DsppParaTable.look.addres);
                        paraAreaArray[i].file = ImExportXml.ReadXmlNodeText(node, string.Format("Module[Name='ParaArea{0}']/FileName", i));
                    }
                    else
                    {
                        msgAll += msg + ",未导入ParaArea[" + i.ToString() + "].\n";
                    }
                }
            }

            return msgAll;
        }
        /// <summary>
        /// Appends one Device element to the export document, mirroring Import: identity fields,
        /// CalcPara, the MCU image when one is loaded, the schematic, the live parameter area and
        /// the preset slots. A parameter image is written only when its 32-bit word at the start
        /// address equals DspxParaArea.StartBlock; images whose start word differs are left out.
        /// </summary>
        public override void Export(ImExportXml ex)
        {
            XmlNode prod = ex.XMLDom.CreateElement("Device");
            ex.AddTextNode(prod, "DeviceType", GetType()?.ToString() ?? "");
            ex.AddTextNode(prod, "Ident1", Ident1 ?? "");
            ex.AddTextNode(prod, "Ident2", Ident2 ?? "");
            ex.AddTextNode(prod, "Sn", sn.ToString() ?? "");
            ex.AddTextNode(prod, "Name", alisArea.Alias1 ?? "");
            ex.AddTextNode(prod, "Key", alisArea.keyDir.ToString() ?? "");
            ex.AddArrayNode(prod, "CalcPara", calcPara.arry);

            if (mcu != null && mcu.Size != 0)
            {
                // Uses the CRC-writing variant and passes the file name, address and page size
                // along with the image.
                ex.AddArrayNodeCRC(prod, "McuArea", mcu.file, mcu.arry_hex, mcu.Addr, mcu.Page);
            }


            ex.AddArrayNode(prod, "SchmeArea", schmeArea.file, schmeArea.arry);

            if (paraArea != null && paraArea.arry != null && paraArea.arry.Length != 0)
            {
                uint start = BitConverter.ToUInt32(paraArea.arry, DspxSchmeTable.start.addres);
                if (DspxParaArea.StartBlock == start)
                {
                    ex.AddArrayNode(prod, "ParaArea", paraArea.file, paraArea.arry);
                }
            }

            if (paraAreaArray != null && paraAreaArray.Length != 0)
            {
                // Presets are grouped by the 16-bit value at byte offset 4 of their image, so
                // identical presets are written once under several names.
                List<int> paraAreaArrayID = new List<int>();
                List<ushort> paraPcrcX = new List<ushort>();
                for (int num = 0; num < paraAreaArray.Length; num++)
                {
                    if (paraAreaArray[num] != null && paraAreaArray[num].arry.Length != 0)
                    {
                        uint start = BitConverter.ToUInt32(paraAreaArray[num].arry, DsppParaTable.start.addres);
                        if (DspxParaArea.StartBlock == start)
                        {
                            paraAreaArrayID.Add(num);
                            paraPcrcX.Add(BitConverter.ToUInt16(paraAreaArray[num].arry, 4));
                        }
                    }
                }
                if (paraAreaArrayID.Count != 0)
                {
                    for (int i = 0; i < paraAreaArrayID.Count; i++)
                    {
                        int a = paraAreaArrayID[i];
                        ushort b = paraPcrcX[i];
                        List<string> nameList = new List<string>();
                        nameList.Add("ParaArea" + a.ToString());
                        // Scans the later entries for the same value. Matches are removed from
                        // both lists and their names added to this group; j-- stops the scan from
                        // skipping the entry that shifts into position j. Example: slots 0, 3, 5
                        // with values 0x1111, 0x2222, 0x1111 give one node named ParaArea0 and
                        // ParaArea5 and another named ParaArea3.
                        for (int j = i + 1; j < paraAreaArrayID.Count; j++)
                        {
                            int c = paraAreaArrayID[j];
                            ushort d = paraPcrcX[j];
                            if (b == d)
                            {
                                nameList.Add("ParaArea" + c.ToString());
                                paraAreaArrayID.RemoveAt(j);
                                paraPcrcX.RemoveAt(j);
                                j--;
                            }
                        }
                        // The whole group is written with the file name and bytes of its first
                        // slot only.
                        ex.AddArrayNode(prod, nameList.ToArray(), paraAreaArray[a].file, paraAreaArray[a].arry);
                    }
                }
            }

            ex.XMLDom.DocumentElement.AppendChild(prod);
        }
        public override LinkTurn Link
        {
            get { return paraArea.Link; }
        }

        System.Threading.Thread thread;

        /// <summary>
        /// Checks only the thread field, which UpdataFir assigns in this class. While that thread
        /// has not stopped, it shows a wait message box and returns true.
        /// </summary>
        private bool IsBusy()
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
        /// <summary>
        /// Dispatches one message and always returns 0. Init, import, export, load and store are
        /// refused while IsBusy reports a running thread; otherwise they run
        /// opearBase.PresetOpearAll on a new thread so the caller is not blocked. Load, store and
        /// the follow-up step of an import run only for non-virtual products. Paste messages run
        /// their compare-and-send helpers on new threads.
        /// </summary>
        public override int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            // Local copy because the PackDspx helpers take the product by ref, and this cannot be
            // passed by ref in a class.
            ProductDspx prod = this;
            System.Threading.Thread worker;
            switch (cmd)
            {
                case MSG_TYPE.M_PACK:
                    if (msg is OneValueMessage<Pack> pack)
                    {
                        // Only replies to read packs whose names contain Ident or Status drive the
                        // link state. No response sets Leave; a clean reply clears it and, while
                        // Work is set, refreshes the status display.
                        if (!string.IsNullOrEmpty(pack.value.name) && pack.value.name.Contains("Read"))
                        {
                            if (pack.value.name.Contains("Ident") || pack.value.name.Contains("Status"))
                            {
                                if (pack.value.Error == PackError.ErrorNoRes)
                                {
                                    if (!Leave)
                                    {
                                        Leave = true;
                                    }
                                }
                                if (pack.value.Error == PackError.None)
                                {
                                    if (Leave)
                                    {
                                        Leave = false;
                                    }
                                }
                                if (pack.value.Error == PackError.None)
                                {
                                    if (Work)
                                    {
                                        if (form != null && !form.IsDisposed)
                                        {
                                            ((FormDSP)form).UpStatus();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case MSG_TYPE.PROD_INIT:
                    if (!IsBusy())
                    {
                        // Full device initialisation always uses preset index 0.
                        opearBase.Init(this, 0, ParaOpCode.InitDevice);
                        worker = new System.Threading.Thread(opearBase.PresetOpearAll);
                        worker.Start();
                    }
                    break;

                case MSG_TYPE.IMPORT:
                    {
                        if(msg is OneValueMessage<int> mIm)
                        {
                            int mod_id = mIm.value;
                            if (!IsBusy())
                            {
                                opearBase.Init(this, mod_id, ParaOpCode.ImptPreset);
                                // The follow-up PresetOpearAll starts only when ParaImport returns
                                // false and the product is not virtual; a virtual product stops
                                // after ParaImport.
                                if (!opearBase.ParaImport())
                                {
                                    if (EntityState != EntityState.Virtual)
                                    {
                                        worker = new System.Threading.Thread(opearBase.PresetOpearAll);
                                        worker.Start();
                                    }
                                }
                            }
                        }
                    }
                    break;
                case MSG_TYPE.EXPORT:
                    {
                        if (msg is OneValueMessage<int> mIm)
                        {
                            int mod_id = mIm.value;
                            if (!IsBusy())
                            {
                                // The save dialog runs on the calling thread before any worker
                                // starts. An empty file name leaves the switch without calling
                                // Init on opearBase.
                                var saveFile = new SaveFileDialog()
                                {
                                    Filter = $"Preset文件|*.preset|所有文件|*.*"                                  
                                };
                                saveFile.ShowDialog();
                                string path = saveFile.FileName;
                                if(path == null||path=="")
                                {
                                    break;
                                }
                                opearBase.Init(this, mod_id, ParaOpCode.PaExpt);
                                opearBase.FileName = path;
                                worker = new System.Threading.Thread(opearBase.PresetOpearAll);
                                worker.Start();
                            }
                        }
                    }
                    break;
                case MSG_TYPE.LOAD:
                    {
                        if(msg is OneValueMessage<int> mLod)
                        {
                            int mod_id = mLod.value;
                            if (!IsBusy())
                            {
                                if (EntityState != EntityState.Virtual)
                                {
                                    opearBase.Init(this, mod_id, ParaOpCode.CallPreset);
                                    worker = new System.Threading.Thread(opearBase.PresetOpearAll);
                                    worker.Start();
                                }

                            }
                        }
                    }
                    break;
                case MSG_TYPE.STORE:
                    {
                        if (!IsBusy())
                        {
                            if (EntityState != EntityState.Virtual)
                            {
                                if (msg is TwoValueMessage<int,VoidFuncVoidEvent> mSt)
                                {
                                    // A store from the grouped PEQ view uses the PEQ store op
                                    // code, and any other source uses the full preset store.
                                    // value2 is handed to Init as its last argument.
                                    opearBase.Init(this, mSt.value1, p.source == MsgSource.GroupPEQ ? ParaOpCode.PeqStor : ParaOpCode.PaStor, null, mSt.value2);
                                    worker = new System.Threading.Thread(opearBase.PresetOpearAll);
                                    worker.Start();
                                }
                            }
                        }
                    }
                    break;
                case MSG_TYPE.PAST:
                    // The payload must be a DsppParaArea to match here, and UpdataALL_ then casts
                    // it to DspxParaArea.
                    if (msg is OneValueMessage<object> mPa && mPa.value is DsppParaArea disArea)
                    {
                        worker = new System.Threading.Thread(UpdataALL_);
                        worker.Start(disArea);
                    }
                    break;
                case MSG_TYPE.PAST_PEQPAGE:
                    if (msg is FourValueMessage<DestGrop, int, int, object> mPPT)
                    {
                        worker = null;
                        // The DestGrop order matters here: values up to IntPst are input pages,
                        // and every value above is an output page.
                        if (mPPT.value1 <= DestGrop.IntPst)
                        {
                            worker = new System.Threading.Thread(PastIntPEQ);
                        }
                        else
                        {
                            worker = new System.Threading.Thread(PastOutPEQ);
                        }

                        if (worker != null)
                        {
                            worker.Start(mPPT);
                        }
                    }
                    break;
                case MSG_TYPE.REMOTE_Sleep:
                    // The sleep or standby pack is queued before the form sees the message.
                    Communication.PackDspx.NewPackWriteSDPSW(ref prod);
                    if (form != null && !form.IsDisposed)
                    {
                        ((FormDSP)form).MessageProcess(p, cmd, msg);
                    }
                    break;
                case MSG_TYPE.REMOTE_Standby:
                    Communication.PackDspx.NewPackWriteMute(ref prod);
                    if (form != null && !form.IsDisposed)
                    {
                        ((FormDSP)form).MessageProcess(p, cmd, msg);
                    }
                    break;
                case MSG_TYPE.PROD_PRESET:
                    if (msg is OneValueMessage<PresetManagePara> mpp)
                    {
                        // Preset management has no IsBusy check and also runs for virtual
                        // products.
                        opearBase.Init(this, mpp.value);
                        worker = new System.Threading.Thread(opearBase.PresetManage);
                        worker.Start();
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
        /// Only the call that raises BusyCount from 0 shows the form's busy indicator and posts
        /// PROD_LINE with this product. BeginInvoke returns without waiting for the handlers.
        /// Example: two BusyShow calls then one BusyHide leave BusyCount at 1 and the indicator
        /// visible.
        /// </summary>
        public override void BusyShow()
        {
            if (BusyCount == 0)
            {
                if (form != null && !form.IsDisposed)
                {
                    ((FormDSP)form).BusyShow();
                }
                OneValueMessage<ProductBase> msg = new OneValueMessage<ProductBase>(this);
                MessageEvent?.BeginInvoke(new P2P(MsgSource.Null), MSG_TYPE.PROD_LINE, msg, null, null);
            }
            BusyCount++;
        }
        /// <summary>
        /// Decrements without going below zero, then hides the indicator and posts PROD_LINE
        /// whenever the count is zero. An unmatched call at zero therefore repeats the hide and the
        /// notice.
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
                {
                    ((FormDSP)form).BusyHide();
                }
                OneValueMessage<ProductBase> msg = new OneValueMessage<ProductBase>(this);
                MessageEvent?.BeginInvoke(new P2P(MsgSource.Null), MSG_TYPE.PROD_LINE, msg, null, null);
            }
            return;
        }

        /// <summary>
        /// Finds the delay unit for the input, output-pre or output stage of chan, passing 1-based
        /// channel numbers to FindUnit. It divides that count by SampleRate to get seconds; for
        /// example, 4800 at 96000 Hz gives 0.05 s. Other destinations and non-positive lookups
        /// return 0.
        /// </summary>
        public override float GetDelayMax(DestGrop dest, int mod_id, int chan)
        {
            int addmer = 0;
            float rr = 0;

            FuncList paraList = paraArea.funcList;
            
            switch (dest)
            {
                case DestGrop.IntMid:
                    addmer = paraList.FindUnit(FuncName.IntputDelay, chan + 1);
                    break;
                case DestGrop.OutPre:
                    addmer = paraList.FindUnit(FuncName.OutPreDelay, chan + 1);
                    break;
                case DestGrop.OutMid:
                    addmer = paraList.FindUnit(FuncName.OutputDelay, chan + 1);
                    break;
            }
            if (addmer > 0)
            {
                rr = (float)addmer / (float)SampleRate;
            }
            return rr;
        }
        /// <summary>
        /// Sends the gain block of one input or output channel; other destinations send nothing. As
        /// in every Updata method here, the address is the block's absolute address minus the start
        /// of the parameter table, giving an offset inside the parameter region.
        /// </summary>
        public override void UpdataGain(DestGrop dest, int mod_id, int chan, GainOp op)
        {
            ProductDspx prod = this;
            ChanPara conf = null;
            

            if (dest == DestGrop.IntMid)
            {
                conf = paraArea.modePara.IntPutPart[chan];
            }
            if (dest == DestGrop.OutMid)
            {
                conf = paraArea.modePara.OutPutPart[chan];
            }


            if (conf == null) return;

            uint addr = (uint)(conf.gain.Addr - DsppParaTable.para.addres);
            PackDspx.NewPackParaCacheWrite(ref prod, addr, conf.gain.GetBytes());
        }
        /// <summary>
        /// For IntMid and OutMid, FtIndex 0 to CountFt−1 sends a regular filter, and the next two
        /// indices send the FtArryHL entries, which only output channels have. Example: with
        /// CountFt 10, index 10 sends FtArryHL[0] and index 11 sends FtArryHL[1]. For Limitr,
        /// FtIndex picks one of the output channel's RMS limiter filters.
        /// </summary>
        public override void UpdataFilter(DestGrop dest, int mod_id, int chan, int FtIndex)
        {
            ProductDspx prod = this;
            if (dest == DestGrop.IntMid || dest == DestGrop.OutMid)
            {
                ChanPara conf = null;


                if (dest == DestGrop.IntMid)
                {
                    conf = paraArea.modePara.IntPutPart[chan];
                }
                if (dest == DestGrop.OutMid)
                {
                    conf = paraArea.modePara.OutPutPart[chan];
                }

                if (FtIndex >= 0 && FtIndex < conf.CountFt)
                {
                    Filter ft = conf.FtArry[FtIndex];
                    uint addr = (uint)(ft.Addr - DsppParaTable.para.addres);
                    PackDspx.NewPackParaCacheWrite(ref prod, addr, ft.GetBytes());
                }
                else if (FtIndex >= conf.CountFt && FtIndex < conf.CountFt + 2)
                {
                    if (conf is OutPutPara outpara)
                    {
                        int n = FtIndex - conf.CountFt;
                        FilterHLCBass ftHl = outpara.FtArryHL[n];
                        uint addr = (uint)(ftHl.Addr - DsppParaTable.para.addres);
                        PackDspx.NewPackParaCacheWrite(ref prod, addr, ftHl.GetBytes());
                    }
                }
            }
            else if (dest == DestGrop.Limitr)
            {
                OutPutPara conf = paraArea.modePara.OutPutPart[chan];
                if (FtIndex >= 0 && FtIndex < conf.CountFtRms)
                {
                    Filter ft = conf.FtArryRmsl[FtIndex];
                    uint addr = (uint)(ft.Addr - DsppParaTable.para.addres);
                    PackDspx.NewPackParaCacheWrite(ref prod, addr, ft.GetBytes());
                }
            }
        }
        /// <summary>
        /// Ignores virtual products and destinations other than OutMid. op 0 sends the enable bytes
        /// on the caller's thread. op 1 uploads the coefficients on a background thread wrapped in
        /// BusyShow/BusyHide and keeps it in the thread field, so IsBusy refuses preset commands
        /// until it ends. Other op values do nothing.
        /// </summary>
        public override void UpdataFir(DestGrop dest, int mod_id, int chan, int op)
        {
            if (EntityState == EntityState.Virtual) { return; }
            if (dest != DestGrop.OutMid) { return; }

            if (op == 0)
            {
                UpdataFirEn(dest, mod_id, chan);
            }
            else if (op == 1)
            {
                thread = new System.Threading.Thread(() =>
                    {
                        BusyShow();
                        UpdataFirHn(dest, mod_id, chan);
                        BusyHide();
                    });
                thread.Start();
            }
        }
        /// <summary>
        /// Sends the output channel's RMS limiter block; a channel without one sends nothing.
        /// </summary>
        public override void UpdataRmsl(int mod_id, int chan)
        {
            ProductDspx prod = this;
            OutPutPara conf = paraArea.modePara.OutPutPart[chan];
            LimiterRms rmsl = conf.rmsl;
            if (rmsl == null) return;
            uint addr = (uint)(rmsl.Addr - DsppParaTable.para.addres);
            PackDspx.NewPackParaCacheWrite(ref prod, addr, rmsl.GetBytes());
        }
        public override void UpdataPeak(int mod_id, int chan)
        {
            ProductDspx prod = this;
            OutPutPara conf = paraArea.modePara.OutPutPart[chan];
            LimiterPeak peak = conf.peak;
            if (peak == null) return;
            uint addr = (uint)(peak.Addr - DsppParaTable.para.addres);
            PackDspx.NewPackParaCacheWrite(ref prod, addr, peak.GetBytes());
        }
        public override void UpdataDamp(int mod_id, int chan)
        {
            ProductDspx prod = this;
            OutPutPara conf = paraArea.modePara.OutPutPart[chan];
            Damp damp = conf.damp;
            if (damp == null) return;
            uint addr = (uint)(damp.Addr - DsppParaTable.para.addres);
            PackDspx.NewPackParaCacheWrite(ref prod, addr, damp.GetBytes());
        }
        /// <summary>
        /// This offset is taken relative to DspdStorageTable.para.addres, unlike the other blocks
        /// here.
        /// </summary>
        public void UpdataMixAB(int mod_id)
        {
            ProductDspx prod = this;
            MixerAB mixer = paraArea.modePara.mixerAB;
            if (mixer == null) return;
            uint addr = (uint)(mixer.Addr - DspdStorageTable.para.addres);
            PackDspx.NewPackParaCacheWrite(ref prod, addr, mixer.GetBytes());
        }
        /// <summary>
        /// Each mixer input takes six bytes after one leading byte of the mixerNM block, so entry
        /// no sits at Addr − base + 1 + 6·no. For no = 2 that is 13 bytes past the block start.
        /// Indices past the mixer array send nothing.
        /// </summary>
        public void UpdataMixNM(int mod_id, int no)
        {
            ProductDspx prod = this;
            if (no >= paraArea.modePara.mixerNM.mixer.Length) return;
            MixerIn mixer = paraArea.modePara.mixerNM.mixer[no];
            uint addr = (uint)(paraArea.modePara.mixerNM.Addr - DsppParaTable.para.addres + 1 + no * 6);
            PackDspx.NewPackParaCacheWrite(ref prod, addr, mixer.GetBytes());
        }
        /// <summary>
        /// Sends one calibration value found through calibration.Get(no). The number of bytes sent
        /// follows the type of cali.value.
        /// </summary>
        public void UpdataCali(int mod_id, int no)
        {
            ProductDspx prod = this;
            Calibration calibration = paraArea.modePara.calibration;
            if (calibration == null) return;
            CaliValue cali = calibration.Get(no);
            if (cali == null) return;

            uint addr = (uint)(cali.Addr - DsppParaTable.para.addres);
            byte[] value = System.BitConverter.GetBytes(cali.value);
            PackDspx.NewPackParaCacheWrite(ref prod, addr, value);
        }
        public void UpdataSleep()
        {
            ProductDspx prod = this;
            PackDspx.NewPackWriteSDPSW(ref prod);
        }
        public void UpdataStandby()
        {
            ProductDspx prod = this;
            PackDspx.NewPackWriteMute(ref prod);
        }
        public void Identify()
        {
            var prod = this;
            PackDspx.NewPackIdentify(ref prod);
        }
        public void UpdataEnvIdent()
        {
        }


        /// <summary>
        /// Rewrites only the enable bytes at the start of the FIR block.
        /// </summary>
        private void UpdataFirEn(DestGrop dest, int mod_id, int chan)
        {
            ProductDspx prod = this;
            OutPutPara conf = paraArea.modePara.OutPutPart[chan];
            Fir fir = conf.fir;
            uint addr = (uint)(fir.Addr - DsppParaTable.para.addres);
            PackDspx.NewPackParaCacheWrite(ref prod, addr, fir.EnableGetBytes(), 1);
        }
        /// <summary>
        /// Uploads FIR coefficients in three ordered steps and waits for each pack list before the
        /// next. First the bytes {1, 0} go to the block start, then the coefficients go two bytes
        /// further on, and last the enable bytes are written again only when fir.enable is
        /// non-zero. A FIR with enable 0 therefore keeps the {1, 0} from the first step. The waits
        /// block, so the callers run it off the UI thread.
        /// </summary>
        private void UpdataFirHn(DestGrop dest, int mod_id, int chan)
        {
            ProductDspx prod = this;
            OutPutPara conf = paraArea.modePara.OutPutPart[chan];
            Fir fir = conf.fir;
            uint addr = (uint)(fir.Addr - DsppParaTable.para.addres);


            var packList = PackDspx.NewPackParaCacheWrite(ref prod, addr, new byte[] { 1, 0 }, 1);
            opearBase.Wait(packList);
            
            packList = PackDspx.NewPackParaCacheWrite(ref prod, addr + 2, fir.HnGetBytes(), 1);
            opearBase.Wait(packList);
            
            if (fir.enable != 0)
            {
                packList = PackDspx.NewPackParaCacheWrite(ref prod, addr, fir.EnableGetBytes(), 1);
                opearBase.Wait(packList);
            }
        }
        /// <summary>
        /// Worker-thread body for pasting a whole area, with the busy indicator held throughout. It
        /// copies source into the live area with Set and recalculates filter coefficients at
        /// SampleRate. It then sends every input and output block, mixer entry and calibration
        /// value, waits for this device's queued packs and refreshes the form.
        /// </summary>
        private void UpdataALL_(object source)
        {
            BusyShow();
            DspxParaArea paraArea = this.paraArea;
            DspxParaArea para = (DspxParaArea)source;
            string msgPara = null;
            string msg = null;
            paraArea.Set(para, out msgPara, out msg);
            List<Pack> packList;

            for (int pt = 0; pt < paraArea.modePara.CountIntMid; pt++)
            {
                if (pt < para.modePara.CountIntMid)
                {
                    ChanPara paraX = para.modePara.IntPutPart[pt];
                }
                ChanPara conf = paraArea.modePara.IntPutPart[pt];

                UpdataGain(DestGrop.IntMid, 0, pt, GainOp.OpAll__);
                // Each input filter's coefficients are recalculated from the pasted settings
                // before the filter is sent.
                for (int f = 0; f < conf.CountFt; f++)
                {
                    DspAlgorithm.CalcAB(conf.FtArry[f], SampleRate);
                    UpdataFilter(DestGrop.IntMid, 0, pt, f);
                }
            }
            for (int pt = 0; pt < paraArea.modePara.CountOutPut; pt++)
            {
                OutPutPara conf = paraArea.modePara.OutPutPart[pt];
                if (pt < para.modePara.CountOutPut)
                {
                    OutPutPara paraX = para.modePara.OutPutPart[pt];
                    
                }

                UpdataGain(DestGrop.OutMid, 0, pt, GainOp.OpAll__);
                // Every output filter's occupy flag is cleared here, before the FtArryHL step
                // below marks the slots it claims.
                for (int f = 0; f < conf.CountFt; f++)
                {
                    Filter ft = conf.FtArry[f];
                    ft.occupy = false;

                    DspAlgorithm.CalcAB(ft, SampleRate);
                }

                // Runs only when FtArryHL is a non-null FilterHLC1 array. CalcAB receives FtArry
                // by ref together with each of the two FtArryHL filters.
                if (conf.FtArryHL as FilterHLC1[] is FilterHLC1[] ft1)
                {
                    DspAlgorithm.CalcAB(ft1[0], ref conf.FtArry, SampleRate);
                    DspAlgorithm.CalcAB(ft1[1], ref conf.FtArry, SampleRate);


                    {
                        // occupy_old entries are reset to 255, the same value dropped below as "no
                        // slot".
                        ft1[0].occupy_old[0] = 255;
                        ft1[0].occupy_old[1] = 255;
                        ft1[0].occupy_old[2] = 255;
                        ft1[0].occupy_old[3] = 255;

                        ft1[1].occupy_old[0] = 255;
                        ft1[1].occupy_old[1] = 255;
                        ft1[1].occupy_old[2] = 255;
                        ft1[1].occupy_old[3] = 255;

                        // Collects the up to eight slot indices from occupy1–occupy4 of both
                        // filters, drops 255 and duplicates, and marks those FtArry slots
                        // occupied. Example: 8, 9, 255, 255 and 9, 255, 255, 255 mark slots 8 and
                        // 9.
                        List<int> listX = new List<int>();
                        listX.Add(ft1[0].occupy1);
                        listX.Add(ft1[0].occupy2);
                        listX.Add(ft1[0].occupy3);
                        listX.Add(ft1[0].occupy4);
                        listX.Add(ft1[1].occupy1);
                        listX.Add(ft1[1].occupy2);
                        listX.Add(ft1[1].occupy3);
                        listX.Add(ft1[1].occupy4);
                        listX.RemoveAll(b => b == 255);
                        listX = listX.Distinct().ToList();
                        for(int k = 0; k < listX.Count; k++)
                        {
                            conf.FtArry[listX[k]].occupy = true;
                        }
                    }
                }
                // CountFt + 2 covers the regular filters plus the two FtArryHL entries, mapped as
                // in UpdataFilter.
                for (int f = 0; f < conf.CountFt + 2; f++)
                {
                    UpdataFilter(DestGrop.OutMid, 0, pt, f);
                }



                // The FIR upload runs inline with its waits, so this thread is held until it
                // finishes.
                UpdataFirHn(DestGrop.OutMid, 0, pt);



                UpdataRmsl(0, pt);
                UpdataPeak(0, pt);
                UpdataDamp(0, pt);



                // When the array exists, exactly two RMS limiter filters are recalculated and
                // sent.
                if (conf.FtArryRmsl != null)
                {
                    DspAlgorithm.CalcAB(conf.FtArryRmsl[0], SampleRate);
                    DspAlgorithm.CalcAB(conf.FtArryRmsl[1], SampleRate);
                    UpdataFilter(DestGrop.Limitr, 0, pt, 0);
                    UpdataFilter(DestGrop.Limitr, 0, pt, 1);
                }
            }





            if (paraArea.modePara.mixerNM != null)
            {
                for (int m = 0; m < paraArea.modePara.mixerNM.mixer.Length; m++)
                {
                    UpdataMixNM(0, m);
                }
            }

            // Each calibration channel maps to two consecutive calibration numbers, cc·2 and
            // cc·2+1; channel 3 sends numbers 6 and 7.
            if (paraArea.modePara.calibration != null)
            {
                for (int cc = 0; cc < paraArea.modePara.calibration.calichan.Length; cc++)
                {
                    if (paraArea.modePara.calibration.calichan[cc].caliLevel != null)
                    {
                        UpdataCali(0, cc * 2);
                    }
                    if (paraArea.modePara.calibration.calichan[cc].caliLevel != null)
                    {
                        UpdataCali(0, cc*2+1);
                    }
                }
            }

            // Waits until every pack still queued for this device on its io link is handled, and
            // only then refreshes the form.
            packList = PublicVar.devices.FindPack(io, this);
            opearBase.Wait(packList);
            if (form != null && !form.IsDisposed)
            {
                ((FormDSP)form).ParaUpdata();
            }
            BusyHide();
        }





        /// <summary>
        /// Loads an MCU HEX file from PublicVar.Path_McuHex into mcu, creating an STM32F103 updater
        /// if none exists. mcu.message is cleared and then gets the import messages. The stored
        /// path is updated only after a non-empty HEX is read. The result is true only when the
        /// address-range check and the ARM import both succeed.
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
            if (!mcu.ImportHex_ARM(hex))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks that the loaded MCU image's family suits the device firmware version, returning
        /// error text on a mismatch and null otherwise. The version's upper 16 bits pick a range:
        /// 0x0403xxxx needs STM32F413, the other listed ranges need STM32F103, and versions outside
        /// every range pass. Example: 0x04030002 with an F103 image returns the error, while
        /// 0x03000000 returns null. mcu must be non-null whenever the version falls in a listed
        /// range.
        /// </summary>
        public override string McuUpdataCheck()
        {
            uint ver = Build.ver;
            if (ver >= 0x01000000 && ver <= 0x0100FFFF && mcu.Flag != SOLLATIA.McuFlag.STM32F103)
            {
                return $"MCU HEX文件不适用。\n设备MCU{SOLLATIA.McuFlag.STM32F103}\n导入MCU{mcu.Flag}";
            }
            else if (ver >= 0x01010000 && ver <= 0x0101FFFF)
            {
                if (mcu.Flag != SOLLATIA.McuFlag.STM32F103)
                {
                    return $"MCU HEX文件不适用。\n设备MCU{SOLLATIA.McuFlag.STM32F103}\n导入MCU{mcu.Flag}";
                }
            }
            else if (ver >= 0x04000000 && ver <= 0x0400FFFF)
            {
                if (mcu.Flag != SOLLATIA.McuFlag.STM32F103)
                {
                    return $"MCU HEX文件不适用。\n设备MCU{SOLLATIA.McuFlag.STM32F103}\n导入MCU{mcu.Flag}";
                }
            }
            else if (ver >= 0x04010000 && ver <= 0x0401FFFF)
            {
                if (mcu.Flag != SOLLATIA.McuFlag.STM32F103)
                {
                    return $"MCU HEX文件不适用。\n设备MCU{SOLLATIA.McuFlag.STM32F103}\n导入MCU{mcu.Flag}";
                }
            }
            else if (ver >= 0x04020000 && ver <= 0x0402FFFF)
            {
                if (mcu.Flag != SOLLATIA.McuFlag.STM32F103)
                {
                    return $"MCU HEX文件不适用。\n设备MCU{SOLLATIA.McuFlag.STM32F103}\n导入MCU{mcu.Flag}";
                }
            }
            else if (ver >= 0x04030000 && ver <= 0x0403FFFF)
            {
                if (mcu.Flag != SOLLATIA.McuFlag.STM32F413)
                {
                    return $"MCU HEX文件不适用。\n设备MCU{SOLLATIA.McuFlag.STM32F413}\n导入MCU{mcu.Flag}";
                }
            }
            else if (ver >= 0x05020000 && ver <= 0x0502FFFF)
            {
                if (mcu.Flag != SOLLATIA.McuFlag.STM32F103)
                {
                    return $"MCU HEX文件不适用。\n设备MCU{SOLLATIA.McuFlag.STM32F103}\n导入MCU{mcu.Flag}";
                }
            }
            else if (ver >= 0x06000000 && ver <= 0x0602FFFF && mcu.Flag != SOLLATIA.McuFlag.STM32F103)
            {
                return $"MCU HEX文件不适用。\n设备MCU{SOLLATIA.McuFlag.STM32F103}\n导入MCU{mcu.Flag}";
            }
            return null;
        }
        

        /// <summary>
        /// Worker-thread body for pasting an input page; only IntMid destinations whose live
        /// channel is an InAPara are handled. value4 is cast to InAPara, so any other payload type
        /// gives a null page. The gain and each differing filter are copied into the live page and
        /// sent one by one, so unchanged blocks cause no traffic. Finally the form gets an UPDATAUI
        /// message for that channel.
        /// </summary>
        public void PastIntPEQ(object source)
        {
            FourValueMessage<DestGrop, int, int, object> mPPT = source as FourValueMessage<DestGrop, int, int, object>;
            if (mPPT == null) { return; }
            DestGrop dest = mPPT.value1;
            int mod_id = mPPT.value2;
            int chan = mPPT.value3;
            ChanPara page = mPPT.value4 as InAPara;

            ChanPara pageX = null;
            if (dest == DestGrop.IntMid)
            {
                pageX = paraArea.modePara.IntPutPart[chan];
            }
            else { return; }


            if (pageX is InAPara pageA)
            {
                if (!page.gain.Equals(pageA.gain))
                {
                    pageA.gain.Set(page.gain);
                    UpdataGain(dest, mod_id, chan, GainOp.OpAll__);
                }
                // Filters are compared up to the larger of the two filter counts, so both FtArry
                // arrays must hold that many entries.
                int Length = page.CountFt > pageX.CountFt ? page.CountFt : pageX.CountFt;
                for (int f = 0; f < Length; f++)
                {
                    if (!page.FtArry[f].Equals(pageX.FtArry[f]))
                    {
                        pageX.FtArry[f].Set(page.FtArry[f]);
                        UpdataFilter(dest, mod_id, chan, f);
                    }
                }

                P2P param = new P2P(MsgSource.Product);
                ThreeValueMessage<DestGrop, int, int> msg = new ThreeValueMessage<DestGrop, int, int>(dest, mod_id, chan);
                ((FormDSP)form)?.MessageProcess(param, MSG_TYPE.UPDATAUI, msg);
            }
        }
        /// <summary>
        /// Output counterpart of PastIntPEQ, and the page must be an OutPutPara. Gain, regular
        /// filters, the two FtArryHL filters (sent as indices CountFt and CountFt+1), FIR, RMS
        /// limiter and its filters, peak limiter and damping are each compared with the live
        /// channel. Each is copied and sent only when it differs. Two UPDATAUI messages follow, one
        /// for the page's destination and one for Limitr, so both views redraw.
        /// </summary>
        public void PastOutPEQ(object source)
        {
            FourValueMessage<DestGrop, int, int, object> mPPT = source as FourValueMessage<DestGrop, int, int, object>;
            if (mPPT == null) { return; }
            DestGrop dest = mPPT.value1;
            int mod_id = mPPT.value2;
            int chan = mPPT.value3;
            OutPutPara page = mPPT.value4 as OutPutPara;

            OutPutPara pageX = paraArea.modePara.OutPutPart[chan];
            if (!page.gain.Equals(pageX.gain))
            {
                pageX.gain.Set(page.gain);
                UpdataGain(dest, mod_id, chan, GainOp.OpAll__);
            }

            int nnn = page.CountFt > pageX.CountFt ? page.CountFt : pageX.CountFt;
            for (int f = 0; f < nnn; f++)
            {
                if (!page.FtArry[f].Equals(pageX.FtArry[f]))
                {
                    pageX.FtArry[f].Set(page.FtArry[f]);
                    UpdataFilter(dest, mod_id, chan, f);
                }
            }

            for (int f = 0; f < 2; f++)
            {
                if (!page.FtArryHL[f].Equals(pageX.FtArryHL[f]))
                {
                    pageX.FtArryHL[f].Set(page.FtArryHL[f]);
                    UpdataFilter(dest, mod_id, chan, pageX.CountFt + f);
                }
            }

            // The FIR is touched only when both pages have one with equal Count. A CompHn result
            // of 0 waits for this device's queued packs, then copies the whole FIR and uploads it
            // again. Any other result copies and sends only a changed enable flag.
            if (page.fir != null && pageX.fir != null && page.fir.Count == pageX.fir.Count)
            {
                int xn = page.fir.CompHn(pageX.fir);
                if (xn == 0)
                {
                    BusyShow();
                    var packList = PublicVar.devices.FindPack(io, this);
                    opearBase.Wait(packList);
                    pageX.fir.Set(page.fir);
                    UpdataFirHn(dest, mod_id, chan);
                    BusyHide();
                }
                else if (page.fir.enable != pageX.fir.enable)
                {
                    pageX.fir.enable = page.fir.enable;
                    UpdataFirEn(dest, mod_id, chan);
                }
            }

            if (page.rmsl != null && pageX.rmsl != null && !page.rmsl.Equals(pageX.rmsl))
            {
                pageX.rmsl.Set(page.rmsl);
                UpdataRmsl(mod_id, chan);
            }

            if (page.CountFtRms == 2 && page.CountFtRms == 2)
            {
                for (int f = 0; f < 2; f++)
                {
                    if (!page.FtArryRmsl[f].Equals(pageX.FtArryRmsl[f]))
                    {
                        pageX.FtArryRmsl[f].Set(page.FtArryRmsl[f]);
                        UpdataFilter(DestGrop.Limitr, mod_id, chan, f);
                    }
                }
            }

            if (page.peak != null && pageX.peak != null && !page.peak.Equals(pageX.peak))
            {
                pageX.peak.Set(page.peak);
                UpdataPeak(mod_id, chan);
            }

            if (page.damp != null && pageX.damp != null && !page.damp.Equals(pageX.damp))
            {
                pageX.damp.Set(page.damp);
                UpdataDamp(mod_id, chan);
            }
            {
                P2P param = new P2P(MsgSource.Product);
                ThreeValueMessage<DestGrop, int, int> msg = new ThreeValueMessage<DestGrop, int, int>(dest, mod_id, chan);
                ((FormDSP)form)?.MessageProcess(param, MSG_TYPE.UPDATAUI, msg);
            }

            {
                P2P param = new P2P(MsgSource.Product);
                ThreeValueMessage<DestGrop, int, int> msg = new ThreeValueMessage<DestGrop, int, int>(DestGrop.Limitr, mod_id, chan);
                ((FormDSP)form)?.MessageProcess(param, MSG_TYPE.UPDATAUI, msg);
            }
        }
        public override ParaAreaBass ParaArea()
        {
            return paraArea;
        }
    }
}
