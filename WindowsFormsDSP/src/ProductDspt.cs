/*
 * Models one DSP device of this family in memory and links the UI, the XML project files and the
 * device link. State is held in several byte-backed areas: scheme, live parameters, live
 * environment, aliases, and slot arrays for stored presets and environments. Set and Import build
 * the parameter and environment areas from the scheme's function list, so the scheme is always
 * parsed first. MessageProcess hands long work to the shared opearBase on the thread field, and
 * IsBusy refuses a new job while that thread is running. The Updata* methods turn one in-memory
 * change into cache-write packets through PackDspt, and BusyShow/BusyHide keep a counter around
 * work that must block the UI.
 */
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
    /// Dspt设备实体的类
    /// </summary>
    public class ProductDspt : ProductDspBase, ProductInterface
    {
        #region Structure

        /// <summary>
        /// 单元状态
        /// </summary>
        public StateDspt state;

        /// <summary>
        /// 功能模块状态
        /// </summary>
        public StatePeak peak = new StatePeak();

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
        public DsptParaArea paraArea = new DsptParaArea();

        /// <summary>
        /// 多预设SRAM参数集合
        /// </summary>
        public DsptParaArea[] paraAreaArray;

        /// <summary>
        /// 多预设SRAM环境集合
        /// </summary>
        public DsptEnvrArea[] envrAreaArray;

        /// <summary>
        /// 实时环境区域
        /// </summary>
        public DsptEnvrArea envrArea = new DsptEnvrArea();

        /// <summary>
        /// 别名区域信息
        /// </summary>
        public AlisAreaDspp alisArea = new AlisAreaDspp();

        /// <summary>
        /// 预设名称
        /// </summary>
        public string[] paraName;

        public string[] envrName;
        
        // 预设参数CRC
        public ushort[] paraPcrc;

        /// <summary>
        /// 非易失参数读写操作
        /// </summary>
        PresetOpearBase opearBase = new PresetOpearDspt();

        /// <summary>
        /// Number of preset slots: paraName and paraPcrc hold exactly this many entries, while
        /// paraAreaArray is sized ParaMaxSize + 1, so index ParaMaxSize is valid only in the area
        /// array.
        /// </summary>
        public const int ParaMaxSize = 32;

        /// <summary>
        /// Number of environment slots: envrName holds this many entries, while envrAreaArray is
        /// sized EnvrMaxSize + 1 by EnvrArraySet.
        /// </summary>
        public const int EnvrMaxSize = 16;

        /// <summary>
        /// Worker for the latest asynchronous job. It is replaced for each job, and IsBusy reads
        /// its state before most jobs start. The PAST, PAST_PEQPAGE and PROD_PRESET branches
        /// overwrite it without that check.
        /// </summary>
        Thread thread;

        #endregion

        #region 设备连接相关

        /// <summary>
        /// The sample rate starts at 96000 and is the divisor in GetDelayMax and the rate passed to
        /// every CalcAB call until it is changed. The name arrays are filled with empty strings so
        /// that none of their entries is null after construction.
        /// </summary>
        public ProductDspt()
        {
            DspClass = DspClass.DSPT;
            this.SampleRate = 96000;//先给默认值

            paraPcrc = new ushort[ParaMaxSize];
            paraName = new string[ParaMaxSize];
            for (int i = 0; i < ParaMaxSize; i++)
            {
                paraName[i] = "";
            }
            envrName = new string[EnvrMaxSize];
            for (int i = 0; i < EnvrMaxSize; i++)
            {
                envrName[i] = "";
            }
            calcPara.UpDsptAux();
        }

        /// <summary>
        /// 设置SN
        /// </summary>
        public override void SnSet(uint sn)
        {
            // Builds the 16-byte snArray: bytes 0-4 hold the UTF-8 bytes of the fixed
            // five-character prefix, bytes 5-8 and 9-12 each hold the serial in BitConverter byte
            // order, and bytes 13-15 are zero. For example, sn = 1 on a little-endian machine puts
            // 01 00 00 00 at both 5-8 and 9-12. snArray must already hold at least 16 bytes.
            this.sn = sn;
            Array.Copy(Encoding.UTF8.GetBytes("2|4SN"), snArray, 5);
            Array.Copy(BitConverter.GetBytes(sn), 0, snArray, 5, 4);
            Array.Copy(BitConverter.GetBytes(sn), 0, snArray, 9, 4);
            snArray[13] = 0;
            snArray[14] = 0;
            snArray[15] = 0;
        }

        /// <summary>
        /// 检查设备版本是否支持
        /// </summary>
        public override bool CheckSuport(out string msg)
        {
            // Two thresholds on Build.ver. At or below 0x01000002 the version is rejected
            // outright. 0x01000003 passes that test but fails the second one, so the message asks
            // for an upgrade. Anything higher returns true with msg null.
            bool ret = true;
            if (Build.ver <= 0x01000002)
            {
                ret = false;
                msg = "设备版本(" + Build.Ver + ")太低，已不支持。";
            }
            else if (Build.ver <= 0x01000003)
            {
                ret = false;
                msg = "设备版本(" + Build.Ver + ")太低，需要升级才能支持。";
            }
            else
            {
                msg = null;
            }
            return ret;
        }

        /// <summary>
        /// 远程转换为虚拟
        /// </summary>
        public void RemoteToVirtual()
        {
            // Turns the device into an offline copy. The serial is set to 0, io, ip and mac are
            // cleared, and the preset index and usable preset count are reset.
            SnSet(0);
            io = null;
            ip = null;
            mac = 0;
            state.preset = 0;
            state.can_use_para_num = 2;//v1.0.1.6-a

            byte[] sch = null, para = null, file = null;
            if (!IsInited)
            {
                // An empty scheme name is passed. If FindSchme leaves sch or para null or of the
                // wrong size, Set returns false and the areas keep their previous contents; the
                // return value is not checked here.
                PresetOpearDspt.FindSchme("", ref sch, ref para, ref file);
                Set(sch, para);
                // The limits a read device gets after its scheme (PresetOpearDspt).
                CheckLimit();
            }

            // Refreshes the form only while it still exists, because this object can outlive its
            // window.
            if (form != null && !form.IsDisposed)
                form.Update();
        }

        /// <summary>
        /// The alias shown for the device is the first alias field, which Import fills from the XML
        /// "Name" node.
        /// </summary>
        public override string Alias
        {
            get
            {
                return alisArea.Alias1;
            }
        }

        /// <summary>
        /// Sets the fixed mode string "4xSE" no matter what scheme or parameters are loaded.
        /// </summary>
        public void CheckLimit()
        {
            SchmeMode = "4xSE";
        }

        /// <summary>
        /// Allocates slots lazily. The array is recreated with ParaMaxSize + 1 entries when it is
        /// null or has another length, and any old slots are dropped in that case. After that, a
        /// valid index creates just that slot, -1 creates every empty slot, and other negative
        /// values do nothing. Existing slots are never replaced. Example: ParaArraySet(3) on a new
        /// object gives a 33-entry array in which only [3] is non-null.
        /// </summary>
        public void ParaArraySet(int no)
        {
            if (paraAreaArray == null || paraAreaArray.Length != (ParaMaxSize + 1))
            {
                paraAreaArray = new DsptParaArea[ParaMaxSize + 1];
            }
            if (no > ParaMaxSize)
            {
                return;
            }
            if (no >= 0)
            {
                if (paraAreaArray[no] == null)
                {
                    paraAreaArray[no] = new DsptParaArea(true);
                }
            }
            else if (no == -1)
            {
                for (int i = 0; i <= ParaMaxSize; i++)
                {
                    if (paraAreaArray[i] == null)
                    {
                        paraAreaArray[i] = new DsptParaArea(true);
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as ParaArraySet for environment slots, using EnvrMaxSize + 1 = 17 entries. An
        /// index of 17 or more returns after allocation without creating a slot.
        /// </summary>
        public void EnvrArraySet(int no)
        {
            if (envrAreaArray == null || envrAreaArray.Length != (EnvrMaxSize + 1))
            {
                envrAreaArray = new DsptEnvrArea[EnvrMaxSize + 1];
            }
            if (no > EnvrMaxSize)
            {
                return;
            }
            if (no >= 0)
            {
                if (envrAreaArray[no] == null)
                {
                    envrAreaArray[no] = new DsptEnvrArea(true);
                }
            }
            else if (no == -1)
            {
                for (int i = 0; i <= EnvrMaxSize; i++)
                {
                    if (envrAreaArray[i] == null)
                    {
                        envrAreaArray[i] = new DsptEnvrArea(true);
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sch"></param>
        /// <param name="para"></param>
        /// <returns></returns>
        public bool Set(byte[] sch, byte[] para)
        {
            // The scheme is accepted only at exactly DsppSchmeArea.Size and is copied into a new
            // buffer, so the caller's array is not shared. ArryToData reports success with a null
            // or empty string. The scheme area is replaced before the parameter checks, so a false
            // return can still leave a new scheme in place.
            if (sch != null && sch.Length == DsppSchmeArea.Size)
            {
                schmeArea.arry = new byte[DsppSchmeArea.Size];
                Array.Copy(sch, schmeArea.arry, DsppSchmeArea.Size);

                if (String.IsNullOrEmpty(schmeArea.ArryToData()))
                {
                    if (para != null && para.Length == DsptParaArea.Size)
                    {
                        paraArea.arry = new byte[DsptParaArea.Size];
                        Array.Copy(para, paraArea.arry, DsptParaArea.Size);

                        // The parameter area takes the scheme's function list before
                        // InitFromAddrList, because its field addresses are resolved from that
                        // list.
                        paraArea.funcList = schmeArea.funcList;
                        paraArea.InitFromAddrList();

                        if (String.IsNullOrEmpty(paraArea.ArryToData()))
                        {
                            // On success, slot 0 is named from the live area's name3 field and two
                            // presets are marked usable.
                            paraName[0] = paraArea.name3;
                            state.can_use_para_num = 2;//v1.0.1.6-a

                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 从XMl导入
        /// </summary>
        public override String Import(XmlNode node)
        {
            // Reads one Device node and returns every section's error text joined together, or
            // null if every section parsed. Sn and Key go through UInt32.Parse and Byte.Parse,
            // which throw on non-numeric text. That exception leaves the fields already read in
            // place.
            String msg = null;
            // strRet starts as null. In C#, appending to a null string treats it as empty, so the
            // first message becomes the whole result.
            String strRet = null;
            byte[] arry = null;

            //Device
            Ident1 = ImExportXml.ReadXmlNodeText(node, "Ident1");
            Ident2 = ImExportXml.ReadXmlNodeText(node, "Ident2");
            sn = UInt32.Parse(ImExportXml.ReadXmlNodeText(node, "Sn"));

            //name
            alisArea.Alias1 = ImExportXml.ReadXmlNodeText(node, "Name");
            alisArea.keyDir = Byte.Parse(ImExportXml.ReadXmlNodeText(node, "Key"));



            //CalcPara
            calcPara.arry = ImExportXml.ReadXmlNodeArry(node, "CalcPara");
            // ArryToData returns null on success; any other value is an error text, which is
            // appended with a note naming the section.
            msg = calcPara.ArryToData();
            if (msg != null)
                strRet += msg + "未导入CalcPara.\n";



            //McuArea
            msg = ImExportXml.ReadXmlNodeText(node, "Module[Name='McuArea']/FileName");
            // The MCU module is taken only when its Size node exists and equals the array length.
            // The CRC node chooses between CRC32 and CRC16 checks, and missing Start and Page
            // nodes get defaults below.
            uint checkOrg = 0;
            bool isCheck = false;
            uint size = 0;
            bool isSize = false;
            uint starta = 0;
            bool isStart = false;
            uint page = 0;
            bool isPage = false;
            isCheck = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/CRC", out checkOrg);
            isSize = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/Size", out size);
            isStart = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/Start", out starta);
            isPage = ImExportXml.ReadXmlNode2UInt(node, "Module[Name='McuArea']/Page", out page);
            if (!isStart) starta = 0x08005800;
            if (!isPage) page = 1024;
            arry = ImExportXml.ReadXmlNodeArry(node, "McuArea");
            if (arry != null)
            {
                if (arry.Length == size)
                {
                    if (isSize)
                    {
                        bool isValid;
                        if (isCheck)
                        {
                            //CRC32
                            isValid = CRC.CRC32_04C11DB7(0xFFFFFFFF, arry, 0, (int)size) == checkOrg;
                        }
                        else
                        {
                            //CRC16
                            ushort bcc1 = CRC.CRC16_1021(0xA0A0, arry, 0, (int)(size - page));
                            ushort ccc1 = CRC.CRC16_1021(0x0505, arry, 0, (int)(size - page));
                            ushort bcc2 = BitConverter.ToUInt16(arry, (int)(size - page));
                            ushort ccc2 = BitConverter.ToUInt16(arry, (int)(size - page) + 16);
                            isValid = bcc1 == bcc2 && ccc1 == ccc2;
                        }

                        // Only an image that passes the check replaces mcu. A failed or missing
                        // image keeps the previous mcu and adds nothing to strRet.
                        if (isValid)
                        {
                            mcu = new McuUpdata(McuFlag.Dspt);
                            // size bytes go into the new object's arry_hex buffer, so that buffer
                            // must hold at least size bytes.
                            Array.Copy(arry, mcu.arry_hex, size);
                            mcu.file = msg;
                        }
                    }
                }
            }


            //通用DevicePara

            //SchmeArea
            schmeArea.file = ImExportXml.ReadXmlNodeText(node, "Module[Name='SchmeArea']/FileName");
            // The scheme is parsed before any parameter or environment data because its funcList
            // sets their layout, and each later section is skipped when the list is empty.
            schmeArea.arry = ImExportXml.ReadXmlNodeArry(node, "SchmeArea");
            msg = schmeArea.ArryToData();
            if (msg != null)
                strRet += msg + "未导入SchmeArea.\n";

            //DspPara
            if (schmeArea.funcList.list != null && schmeArea.funcList.list.Count > 0)
            {
                paraArea.file = ImExportXml.ReadXmlNodeText(node, "Module[Name = 'ParaArea'] / FileName");
                arry = ImExportXml.ReadXmlNodeArry(node, "ParaArea");
                if (arry != null)
                {
                    // The parsed array is taken by reference, not copied, then bound to the
                    // scheme's function list before parsing, the same order Set uses.
                    paraArea.arry = arry;
                    paraArea.funcList = schmeArea.funcList;
                    paraArea.InitFromAddrList();
                    msg = paraArea.ArryToData();
                    if (msg != null)
                        strRet += msg + "未导入ParaArea.\n";
                }
            }
            // The preset name is sliced from each slot's raw bytes at the name3 offset and length
            // from DsppParaTable.
            ushort parasaddr = (ushort)DsppParaTable.name3.addres;
            ushort parasleng = (ushort)DsppParaTable.name3.length;
            byte[] function_namet = new byte[parasleng];
            // One scratch area is reused for every slot. It is bound once to the scheme's function
            // list, each "ParaArrayN" node replaces its bytes, and only slots that parse cleanly
            // are copied into paraAreaArray.
            DsptParaArea tpa = new DsptParaArea();
            tpa.funcList = schmeArea.funcList;
            tpa.InitFromAddrList();
            for (int i = 0; i < ParaMaxSize; i++)
            {
                if (schmeArea.funcList.list == null || schmeArea.funcList.list.Count == 0)
                {
                    break;
                }
                tpa.arry = ImExportXml.ReadXmlNodeArry(node, "ParaArea" + i);
                if (tpa.arry != null)
                {
                    msg = tpa.ArryToData();
                    if (msg == null)
                    {
                        ParaArraySet(i);
                        // The bytes are copied into the slot's own buffer, so the next iteration's
                        // reassignment of tpa.arry does not affect stored slots.
                        Buffer.BlockCopy(tpa.arry, 0, paraAreaArray[i].arry, 0, DsptParaArea.Size);
                        // function_namet has a fixed length and is fully overwritten for each
                        // slot. Removing NULs takes out the zero padding, so a short name such as
                        // "A" padded with zeros becomes "A".
                        Buffer.BlockCopy(tpa.arry, parasaddr, function_namet, 0, parasleng);
                        paraName[i] = Encoding.UTF8.GetString(function_namet);
                        paraName[i] = paraName[i].Replace("\0", "");
                        // The per-slot check word is read from the look offset and kept in
                        // paraPcrc with the same index as the slot.
                        paraPcrc[i] = BitConverter.ToUInt16(tpa.arry, DsppParaTable.look.addres);
                        paraAreaArray[i].file = ImExportXml.ReadXmlNodeText(node, String.Format("Module[Name='ParaArea{0}']/FileName", i));
                    }
                    else
                        strRet += msg + ",未导入ParaArea[" + i + "].\n";
                }
            }
            //EnvrArea
            if (schmeArea.funcList.list != null && schmeArea.funcList.list.Count > 0)
            {
                envrArea.file = ImExportXml.ReadXmlNodeText(node, "Module[Name = 'EnvrArea'] / FileName");
                arry = ImExportXml.ReadXmlNodeArry(node, "EnvrArea");
                if (arry != null)
                {
                    envrArea.arry = arry;
                    // The environment layout comes from tpa's IntEnvPart, which
                    // tpa.InitFromAddrList built from the scheme's function list, so environment
                    // data also depends on the scheme.
                    envrArea.IntEnvPart = tpa.modePara.IntEnvPart;
                    msg = envrArea.ArryToData();
                    if (msg != null)
                        strRet += msg + "未导入ParaArea.\n";
                }
            }
            // Environment slots follow the preset pattern: one scratch area, the name from the
            // name2 field with NULs removed, and a copy only after a clean parse. No check word is
            // stored for them.
            ushort addr = (ushort)DsptEnvrTable.name2.addres;
            ushort leng = (ushort)DsptEnvrTable.name2.length;
            byte[] function_name = new byte[leng];
            DsptEnvrArea tenva = new DsptEnvrArea();
            tenva.IntEnvPart = tpa.modePara.IntEnvPart;
            for (int i = 0; i < EnvrMaxSize; i++)
            {
                if (schmeArea.funcList.list == null || schmeArea.funcList.list.Count == 0)
                {
                    break;
                }
                tenva.arry = ImExportXml.ReadXmlNodeArry(node, "EnvrArea" + i);
                if (tenva.arry != null)
                {
                    msg = tenva.ArryToData();
                    if (msg == null)
                    {
                        EnvrArraySet(i);
                        Buffer.BlockCopy(tenva.arry, 0, envrAreaArray[i].arry, 0, DsptEnvrArea.Size);
                        Buffer.BlockCopy(tenva.arry, addr, function_name, 0, leng);
                        envrName[i] = Encoding.UTF8.GetString(function_name);
                        envrName[i] = envrName[i].Replace("\0", "");
                        envrAreaArray[i].file = ImExportXml.ReadXmlNodeText(node, String.Format("Module[Name='EnvrArea{0}']/FileName", i));
                    }
                    else
                        strRet += msg + ",未导入EnvrArea[" + i + "].\n";
                }
            }
            // Stays null only when no section added an error.
            return strRet;
        }

        /// <summary>
        /// 导出XML
        /// </summary>
        public override void Export(ImExportXml ex)
        {
            // Writes the same node names that Import reads. The Device element is attached to the
            // document root only at the end, after all children are added.
            XmlNode node = ex.XMLDom.CreateElement("Device");

            ex.AddTextNode(node, "DeviceType", GetType().ToString() ?? "");
            ex.AddTextNode(node, "Ident1", Ident1 ?? "");
            ex.AddTextNode(node, "Ident2", Ident2 ?? "");
            ex.AddTextNode(node, "Sn", sn.ToString() ?? "");
            ex.AddTextNode(node, "Name", alisArea.Alias1 ?? "");
            ex.AddTextNode(node, "Key", alisArea.keyDir.ToString() ?? "");

            ex.AddArrayNode(node, "CalcPara", calcPara.arry);

            // The MCU image is written only when one is loaded with non-zero size. Its address and
            // page go with the CRC so that Import can check it again.
            if (mcu != null)
            {
                if (mcu.Size != 0)
                {
                    ex.AddArrayNodeCRC(node, "McuArea", mcu.file, mcu.arry_hex, mcu.Addr, mcu.Page);
                }
            }

            ex.AddArrayNode(node, "SchmeArea", schmeArea.file, schmeArea.arry);
            if (paraArea != null && paraArea.arry != null && paraArea.arry.Length != 0)
            {
                // The live area is exported only when the 32-bit value at the start offset equals
                // DsppParaArea.StartBlock; any other area is left out.
                uint Page = BitConverter.ToUInt32(paraArea.arry, DsppSchmeTable.start.addres);
                if (DsppParaArea.StartBlock == Page)
                {
                    ex.AddArrayNode(node, "ParaArea", paraArea.file, paraArea.arry);
                }
            }

            // Slots whose start value matches are collected along with the 16-bit word at offset
            // 4. Slots with equal words are written once, under several names. Example: slots 0, 2
            // and 5 with words A, B, A give one node named ParaArea0 and ParaArea5 holding slot
            // 0's bytes, then ParaArea2.
            if (paraAreaArray != null && paraAreaArray.Length != 0)
            {
                List<int> i_list = new List<int>();
                List<UInt16> crc_list = new List<ushort>();
                for (int i = 0; i < paraAreaArray.Length; i++)
                {
                    if (paraAreaArray[i] != null && paraAreaArray[i].arry.Length != 0)
                    {
                        uint Page = BitConverter.ToUInt32(paraAreaArray[i].arry, DsppParaTable.start.addres);
                        if (DsppParaArea.StartBlock == Page)
                        {
                            i_list.Add(i);
                            crc_list.Add(BitConverter.ToUInt16(paraAreaArray[i].arry, 4));
                        }
                    }
                }
                if (i_list.Count != 0)
                {
                    for (int i = 0; i < i_list.Count; i++)
                    {
                        int i1 = i_list[i];
                        ushort crc1 = crc_list[i];
                        List<string> n = new List<string>();
                        n.Add("ParaArea" + i1);
                        for (int j = i + 1; j < i_list.Count; j++)
                        {
                            int i2 = i_list[j];
                            ushort crc2 = crc_list[j];
                            if (crc1 == crc2)
                            {
                                n.Add("ParaArea" + i2);
                                // Each duplicate is removed from both parallel lists so that later
                                // passes skip it, and j-- keeps the inner scan on the entry that
                                // moved into position j.
                                i_list.RemoveAt(j);
                                crc_list.RemoveAt(j);
                                j--;
                            }
                        }
                        ex.AddArrayNode(node, n.ToArray(), paraAreaArray[i1].file, paraAreaArray[i1].arry);
                    }
                }
            }

            if (envrArea != null && envrArea.arry != null && envrArea.arry.Length != 0)
            {
                // Environment areas use a 16-bit start value compared with
                // DsptEnvrArea.StartBlock.
                ushort Addr = BitConverter.ToUInt16(envrArea.arry, DsptEnvrTable.start.addres);
                if (DsptEnvrArea.StartBlock == Addr)
                {
                    ex.AddArrayNode(node, "EnvrArea", envrArea.file, envrArea.arry);
                }
            }

            if (envrAreaArray != null && envrAreaArray.Length != 0)
            {
                // Same grouping as for preset slots, except that the word compared is the 16-bit
                // value at offset 2.
                List<int> i_list = new List<int>();
                List<UInt16> crc_list = new List<ushort>();
                for (int i = 0; i < envrAreaArray.Length; i++)
                {
                    if (envrAreaArray[i] != null && envrAreaArray[i].arry.Length != 0)
                    {
                        ushort Addr = BitConverter.ToUInt16(envrAreaArray[i].arry, DsptEnvrTable.start.addres);
                        if (DsptEnvrArea.StartBlock == Addr)
                        {
                            i_list.Add(i);
                            crc_list.Add(BitConverter.ToUInt16(envrAreaArray[i].arry, 2));
                        }
                    }
                }
                if (i_list.Count != 0)
                {
                    for (int i = 0; i < i_list.Count; i++)
                    {
                        int i1 = i_list[i];
                        ushort crc1 = crc_list[i];
                        List<string> n = new List<string>();
                        n.Add("EnvrArea" + i1);
                        for (int j = i + 1; j < i_list.Count; j++)
                        {
                            int i2 = i_list[j];
                            ushort crc2 = crc_list[j];
                            if (crc1 == crc2)
                            {
                                n.Add("EnvrArea" + i2);
                                i_list.RemoveAt(j);
                                crc_list.RemoveAt(j);
                                j--;
                            }
                        }
                        ex.AddArrayNode(node, n.ToArray(), envrAreaArray[i1].file, envrAreaArray[i1].arry);
                    }
                }
            }
            // Appending only now means a failure partway through leaves the document without a
            // partial Device node.
            ex.XMLDom.DocumentElement.AppendChild(node);
        }

        /// <summary>
        /// 对时针状态
        /// </summary>
        public override LinkTurn Link
        {
            get
            {
                // The link state is read from the live parameter area.
                return paraArea.Link;
            }
        }

        #endregion

        #region 实体消息响应

        /// <summary>
        /// 检测异步操作是否正忙，如正忙则提示
        /// </summary>
        /// <returns>是否为忙</returns>
        bool IsBusy()
        {
            // A missing or stopped worker means free. Otherwise a message box is shown and the
            // caller gets true. A thread that was created but never started reports Unstarted and
            // also counts as busy.
            if (thread == null || thread.ThreadState == ThreadState.Stopped)
                return false;
            MessageBoxEx.Show("操作正在进行，请等待完成。");
            return true;
        }

        /// <summary>
        /// 实体对象消息处理
        /// </summary>
        public override int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            // PackDspt methods take the device by ref, and `this` cannot be passed by ref in a
            // class, so a local copy of the reference is used.
            ProductDspt pDsp = this;

            switch (cmd)
            {
                case MSG_TYPE.M_PACK:   //外部分包操作事件
                    {
                        OneValueMessage<Pack> message = msg as OneValueMessage<Pack>;
                        // Only read packets whose name contains Ident or Status count. No response
                        // sets Leave, a clean response clears it, and a clean response while Work
                        // is set with a live form refreshes the status display.
                        if (message != null && !string.IsNullOrEmpty(message.value.name) && message.value.name.Contains("Read"))
                        {
                            if (message.value.name.Contains("Ident") || message.value.name.Contains("Status"))
                            {
                                if (message.value.Error == PackError.ErrorNoRes && !Leave)
                                    Leave = true;
                                if (message.value.Error == PackError.None && Leave)
                                    Leave = false;
                                if (message.value.Error == PackError.None && Work && form != null && !form.IsDisposed)
                                    ((FormDSP)form).UpStatus();
                            }
                        }
                        break;
                    }

                case MSG_TYPE.PROD_INIT:    //开始初始化事件	
                    if (!IsBusy())
                    {
                        // Device initialisation runs PresetOpearAll on a new worker after
                        // opearBase is set up with InitDevice.
                        opearBase.Init(this, 0, 0, ParaOpCode.InitDevice);
                        thread = new Thread(new ThreadStart(opearBase.PresetOpearAll));
                        thread.Start();
                    }
                    break;
                case MSG_TYPE.IMPORT:	//导入PRC
                    if (msg is OneValueMessage<int>)
                    {
                        int i = ((OneValueMessage<int>)msg).value;
                        if (!IsBusy())
                        {
                            // The import is first tried synchronously. If ParaImport returns true
                            // the case ends there. If not, only a non-virtual device continues
                            // with PresetOpearAll on a worker; a virtual one stops.
                            opearBase.Init(this, i, ParaOpCode.ImptPreset);
                            if (opearBase.ParaImport())  //直接导入成功
                                break;
                            if (this.EntityState != EntityState.Virtual)
                            {
                                this.thread = new Thread(new ThreadStart(opearBase.PresetOpearAll));
                                this.thread.Start();
                            }
                        }
                    }
                    break;
                case MSG_TYPE.EXPORT: //导出PRC
                    if (msg is OneValueMessage<int>)
                    {
                        int i = ((OneValueMessage<int>)msg).value;
                        if (!IsBusy())
                        {
                            // The save dialog blocks the caller. Cancelling leaves FileName empty,
                            // so no job starts.
                            SaveFileDialog sfd = new SaveFileDialog();
                            sfd.Filter = "Preset文件|*.preset|所有文件|*.*";
                            sfd.ShowDialog();
                            string path = sfd.FileName;
                            if (path != null && path != "")
                            {
                                opearBase.Init(this, i, ParaOpCode.PaExpt);
                                opearBase.FileName = path;
                                thread = new Thread(new ThreadStart(opearBase.PresetOpearAll));
                                thread.Start();
                            }

                        }

                    }
                    break;
                case MSG_TYPE.LOAD://调用预设
                    if (msg is OneValueMessage<int>)
                    {
                        int i = ((OneValueMessage<int>)msg).value;
                        // Recalling a preset needs a real device; for a virtual one the message is
                        // ignored.
                        if (!IsBusy() && this.EntityState != EntityState.Virtual)
                        {
                            opearBase.Init(this, i, ParaOpCode.CallPreset);
                            thread = new Thread(new ThreadStart(opearBase.PresetOpearAll));
                            thread.Start();
                        }
                    }
                    break;
                case MSG_TYPE.STORE:	//存储到预设
                    if (!IsBusy() && this.EntityState != EntityState.Virtual)
                    {
                        TwoValueMessage<int, VoidFuncVoidEvent> message =
                            msg as TwoValueMessage<int, VoidFuncVoidEvent>;
                        if (message != null)
                        {
                            // A store that comes from the PEQ group saves only the PEQ data; any
                            // other source saves everything. value2 is passed to opearBase as the
                            // callback.
                            opearBase.Init(this, message.value1,
                                p.source == MsgSource.GroupPEQ ? ParaOpCode.PaStorPeqs : ParaOpCode.PaStorAll,
                                null, message.value2);
                            thread = new Thread(new ThreadStart(opearBase.PresetOpearAll));
                            thread.Start();
                        }
                    }
                    break;
                case MSG_TYPE.PAST:
                    // Starts UpdataALL_ with the incoming area on a new worker, with no IsBusy
                    // check.
                    if (msg is OneValueMessage<object> && ((OneValueMessage<object>)msg).value is DsppParaArea)
                    {
                        DsppParaArea pa = (DsppParaArea)(((OneValueMessage<object>)msg).value);
                        thread = new Thread(new ParameterizedThreadStart(UpdataALL_));
                        thread.Start(pa);
                    }
                    break;
                case MSG_TYPE.PAST_PEQPAGE:
                    FourValueMessage<DestGrop, int, int, object> message1 = msg as FourValueMessage<DestGrop, int, int, object>;
                    if (message1 != null)
                    {
                        DestGrop dest = message1.value1;
                        thread = null;
                        // Destinations up to IntPst in enum order go to the input-side copy and
                        // the rest to the output-side copy, so this choice depends on the order of
                        // DestGrop.
                        if (dest <= DestGrop.IntPst)
                        {
                            thread = new Thread(new ParameterizedThreadStart(PastIntPEQ));
                        }
                        else
                        {
                            thread = new Thread(new ParameterizedThreadStart(PastOutPEQ));
                        }
                        if (thread != null)
                        {
                            thread.Start(message1);
                        }
                    }
                    break;
                case MSG_TYPE.REMOTE_Sleep:	//关机，要静音后才能关机
                    // Sleep and standby first queue the device packet, then pass the same message
                    // to the form.
                    PackDspt.NewPackWriteSDPSW(ref pDsp);
                    if (form != null && !form.IsDisposed)
                        ((FormDSP)form).MessageProcess(p, cmd, msg);
                    break;
                case MSG_TYPE.REMOTE_Standby: //Preset静音
                    PackDspt.NewPackWriteMute(ref pDsp);
                    if (form != null && !form.IsDisposed)
                        ((FormDSP)form).MessageProcess(p, cmd, msg);
                    break;
                case MSG_TYPE.PROD_PRESET:
                    OneValueMessage<PresetManagePara> message32 =
                             msg as OneValueMessage<PresetManagePara>;
                    if (message32 != null)
                    {
                        // Preset management runs on its own worker. This branch does not check
                        // IsBusy.
                        opearBase.Init(this, message32.value);
                        thread = new Thread(new ThreadStart(opearBase.PresetManage));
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
            // Every branch, including unknown commands, returns 0.
            return 0;
        }

        /// <summary>
        /// 增加BusyShow计数（防重入）
        /// </summary>
        public override void BusyShow()
        {
            // Only the step from 0 to 1 shows the busy UI and sends PROD_LINE asynchronously
            // through BeginInvoke. Nested calls only raise the count, so each BusyShow needs one
            // matching BusyHide.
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
        /// 减少BusyShow计数（防重入）
        /// </summary>
        public override void BusyHide()
        {
            // The count never goes below zero. Each call that leaves it at zero hides the form's
            // busy state and sends PROD_LINE again, including a call made when it was already
            // zero.
            if (BusyCount > 0)
                BusyCount--;
            if (BusyCount == 0)
            {
                if (form != null && !form.IsDisposed)
                    ((FormDSP)form).BusyHide();
                OneValueMessage<ProductBase> message = new OneValueMessage<ProductBase>(this);
                MessageEvent?.BeginInvoke(new P2P(MsgSource.Null), MSG_TYPE.PROD_LINE, message, null, null);
            }
        }

        /// <summary>
        /// 查找设备延时最大的子项目
        /// </summary>
        /// <param name="index">子项目的的下标</param>
        /// <returns>对应实效</returns>
        public override float GetDelayMax(DestGrop dest, int mod_id, int chan)
        {
            // chan is zero-based and FindUnit takes 1-based channels. In loop-through mode
            // (CountIntEnv == 1), the counts of environment channels 1-3 are added. A positive
            // count is divided by SampleRate, for example 4800 at 96000 gives 0.05. Unknown
            // destinations or a count of zero or less return 0. mod_id is not used.
            int count = 0;
            float ret = 0;

            FuncList list = this.paraArea.funcList;
            switch (dest)
            {
                case DestGrop.IntEnv:
                    if (this.paraArea.modePara.CountIntEnv == 1)//环通时，3个通道中最大
                    {
                        int c1 = list.FindUnit(FuncName.IntEnvDelay, 1);
                        int c2 = list.FindUnit(FuncName.IntEnvDelay, 2);
                        int c3 = list.FindUnit(FuncName.IntEnvDelay, 3);
                        count = c1 + c2 + c3;
                    }
                    else
                        count = list.FindUnit(FuncName.IntEnvDelay, chan + 1);
                    break;
                case DestGrop.IntPre:
                    count = list.FindUnit(FuncName.IntPreDelay, chan + 1);
                    break;
                case DestGrop.IntMid:
                    count = list.FindUnit(FuncName.IntputDelay, chan + 1);
                    break;
                case DestGrop.IntPst:
                    count = list.FindUnit(FuncName.IntPstDelay, chan + 1);
                    break;
                case DestGrop.OutPre:
                    count = list.FindUnit(FuncName.OutPreDelay, chan + 1);
                    break;
                case DestGrop.OutMid:
                    count = list.FindUnit(FuncName.OutputDelay, chan + 1);
                    break;
                default:
                    break;
            }
            if (count > 0)
                ret = (float)count / SampleRate;

            return ret;
        }

        /// <summary>
        /// 更新增益
        /// </summary>
        /// <param name="subType">子项目类型</param>
        /// <param name="mod_id">子项目的的下标</param>
        /// <param name="op">对应的增益操作</param>
        public override void UpdataGain(DestGrop dest, int mod_id, int chan, GainOp op)
        {
            // Only the environment input, input mixer and output mixer have gains here; any other
            // destination sends nothing. The whole gain block is written at index 0 no matter what
            // op is.
            ProductDspt pDsp = this;
            ChanPara pa = null;
            DestFunc dest_fn = DestFunc.Gain;

            switch (dest)
            {
                case DestGrop.IntEnv:
                    pa = pDsp.paraArea.modePara.IntEnvPart[chan];
                    break;

                case DestGrop.IntMid:
                    pa = pDsp.paraArea.modePara.IntPutPart[chan];
                    break;

                case DestGrop.OutMid:
                    pa = pDsp.paraArea.modePara.OutPutPart[chan];
                    break;

                default:
                    break;
            }

            if (pa != null)
            {
                PackDspt.NewPackCacheWrite(ref pDsp, chan, dest, dest_fn, 0, pa.gain.GetBytes(), 100);
            }
        }

        /// <summary>
        /// 更新滤波器
        /// </summary>
        /// <param name="subType">子项目类型</param>
        /// <param name="mod_id">子项目的的下标</param>
        /// <param name="FtIndex">滤波器集合的下标</param>
        public override void UpdataFilter(DestGrop dest, int mod_id, int chan, int FtIndex)
        {
            // FtIndex is a flat index over one channel's filter chain. Indexes outside every range
            // of a destination send nothing.
            ProductDspt pDsp = this;
            DestFunc dest_fn;
            switch (dest)
            {
                case DestGrop.IntEnv:
                    {
                        EnvPara pa = paraArea.modePara.IntEnvPart[chan];
                        // Environment chain: [0, CountFt) are IIR filters, the next CountFD
                        // entries are FIR descriptions sent under IIR with the flat index, and the
                        // next index is the low cut. Example: CountFt 10 and CountFD 2 put index
                        // 12 at FdIndex 2, which is the low cut.
                        int FdIndex = FtIndex - pa.CountFt;
                        if (FtIndex >= 0 && FtIndex < pa.CountFt)
                        {
                            dest_fn = DestFunc.IIR;
                            Filter fa = pa.FtArry[FtIndex];
                            PackDspt.NewPackCacheWrite(ref pDsp, chan, dest, dest_fn, FtIndex, fa.GetBytes(), 100);
                        }
                        else if (FtIndex >= 0 && FdIndex < pa.CountFD)
                        {
                            dest_fn = DestFunc.IIR;
                            FirDescribe fa = pa.FdArry[FdIndex];
                            PackDspt.NewPackCacheWrite(ref pDsp, chan, dest, dest_fn, FtIndex, fa.GetBytes(), 100);
                        }
                        else if (FdIndex == pa.CountFD)
                        {
                            dest_fn = DestFunc.HLC;
                            FilterHLC2 fa = pa.LowCut;
                            PackDspt.NewPackCacheWrite(ref pDsp, chan, dest, dest_fn, 0, fa.GetBytes(), 100);
                        }
                    }
                    break;
                case DestGrop.OutMid:
                    {
                        OutPutPara pa = paraArea.modePara.OutPutPart[chan];
                        // Output chain: [0, CountFt) are IIR filters and the next two indexes are
                        // the high/low cuts, sent as HLC entries 0 and 1. Example: CountFt 10 maps
                        // index 11 to HLIndex 1.
                        int HLIndex = FtIndex - pa.CountFt;
                        if (FtIndex >= 0 && FtIndex < pa.CountFt)
                        {
                            dest_fn = DestFunc.IIR;
                            Filter fa = pa.FtArry[FtIndex];
                            PackDspt.NewPackCacheWrite(ref pDsp, chan, dest, dest_fn, FtIndex, fa.GetBytes(), 100);
                        }
                        else if (FtIndex >= 0 && HLIndex < 2)
                        {
                            dest_fn = DestFunc.HLC;
                            FilterHLCBass fa = pa.FtArryHL[HLIndex];
                            PackDspt.NewPackCacheWrite(ref pDsp, chan, dest, dest_fn, HLIndex, fa.GetBytes(), 50);
                        }
                        break;
                    }
                case DestGrop.IntMid:
                    {
                        ChanPara pa = paraArea.modePara.IntPutPart[chan];
                        if (FtIndex >= 0 && FtIndex < pa.CountFt)
                        {
                            dest_fn = DestFunc.IIR;
                            Filter fa = pa.FtArry[FtIndex];
                            PackDspt.NewPackCacheWrite(ref pDsp, chan, dest, dest_fn, FtIndex, fa.GetBytes(), 100);
                        }
                        break;
                    }
                case DestGrop.Limitr:
                    {
                        // Limiter destination: the index selects one of the output channel's RMS
                        // limiter filters, bounded by CountFtRms.
                        OutPutPara pa = paraArea.modePara.OutPutPart[chan];
                        if (FtIndex >= 0 && FtIndex < pa.CountFtRms)
                        {
                            dest_fn = DestFunc.IIR;
                            Filter fa = pa.FtArryRmsl[FtIndex];
                            PackDspt.NewPackCacheWrite(ref pDsp, chan, dest, dest_fn, FtIndex, fa.GetBytes(), 100);
                        }
                        break;
                    }
            }
        }


        /// <summary>
        /// 更新FIR
        /// </summary>
        /// <param name="subType">子项目类型</param>
        /// <param name="mod_id">子项目的的下标</param>
        public override void UpdataFir(DestGrop dest, int mod_id, int chan, int op)
        {
            // A virtual device sends nothing. op 0 sends only the enable state, op 1 resends the
            // coefficients, and any other op does nothing.
            if (this.EntityState == EntityState.Virtual)
                return;

            if (op == 0) UpdataFirEn(dest, mod_id, chan);
            if (op == 1) UpdataFirHn(dest, mod_id, chan);
        }


        /// <summary>
        /// 更新Rmsl
        /// </summary>
        /// <param name="subType">子项目类型</param>
        /// <param name="mod_id">子项目的的下标</param>
        public override void UpdataRmsl(int mod_id, int chan)
        {
            ProductDspt pDsp = this;
            // The RMS limiter, peak limiter and damp blocks are each optional per output. A
            // channel without one returns without sending, and each is written under the limiter
            // destination at index 0.
            LimiterRms rmsl = paraArea.modePara.OutPutPart[chan].rmsl;
            if (rmsl == null)
                return;
            PackDspt.NewPackCacheWrite(ref pDsp, chan, DestGrop.Limitr, DestFunc.Rmsl, 0, rmsl.GetBytes(), 100);
        }

        /// <summary>
        /// 更新Peak
        /// </summary>
        /// <param name="subType">子项目类型</param>
        /// <param name="mod_id">子项目的的下标</param>
        public override void UpdataPeak(int mod_id, int chan)
        {
            ProductDspt pDsp = this;
            LimiterPeak peak = paraArea.modePara.OutPutPart[chan].peak;
            if (peak == null)
                return;
            PackDspt.NewPackCacheWrite(ref pDsp, chan, DestGrop.Limitr, DestFunc.Peak, 0, peak.GetBytes(), 100);
        }

        /// <summary>
        /// 更新Damp
        /// </summary>
        /// <param name="subType">子项目类型</param>
        /// <param name="mod_id">子项目的的下标</param>
        public override void UpdataDamp(int mod_id, int chan)
        {
            ProductDspt pDsp = this;
            Damp damp = paraArea.modePara.OutPutPart[chan].damp;
            if (damp == null)
                return;
            PackDspt.NewPackCacheWrite(ref pDsp, chan, DestGrop.Limitr, DestFunc.Damp, 0, damp.GetBytes(), 100);
        }

        /// <summary>
        /// 更新AB到MIXA和MIXB
        /// </summary>
        /// <param name="op">操作索引</param>
        public void UpdataMixAB(int mod_id)
        {
        }

        /// <summary>
        /// 更新模块N进M出No路混音器
        /// </summary>
        /// <param name="no">路号索引</param>
        public void UpdataMixNM(int mod_id, int no)
        {
            ProductDspt pDsp = this;
            // An index past the end of the mixer table sends nothing. Otherwise one mixer row is
            // written under the router on channel 0 with the row number as the index.
            if (no >= paraArea.modePara.mixerNM.mixer.Length)
            {
                return;
            }

            MixerIn ptr = paraArea.modePara.mixerNM.mixer[no];

            PackDspt.NewPackCacheWrite(ref pDsp, 0, DestGrop.Router, DestFunc.Mixer, no, ptr.GetBytes(), 100);
        } 
        /// <summary>
        /// 更新通道N校准滤波器增益
        /// </summary>
        /// <param name="no">路号索引</param>
        public void UpdataCali(int mod_id, int no)
        {
            ProductDspt pDsp = this;
            // Sends one calibration gain under the router. It is skipped when there is no
            // calibration block or Get returns null for the index.
            Calibration cali = paraArea.modePara.calibration;
            if (cali == null)
            {
                return;
            }

            CaliValue value = cali.Get(no);
            if (value == null)
            {
                return;
            }

            byte[] arry = BitConverter.GetBytes(value.value);
            PackDspt.NewPackCacheWrite(ref pDsp, 0, DestGrop.Router, DestFunc.Gain, no, arry, 100);
        }

        /// <summary>
        /// 更新工作模式到设备
        /// </summary>
        public void UpdataMode()
        {
            ProductDspt pDsp = this;
            // The mode code is narrowed to 16 bits and written under the router mixer on channel
            // 1, while UpdataMixNM's rows use channel 0.
            UInt16 code = (UInt16)(int)pDsp.paraArea.modePara.outMode.Code;
            PackDspt.NewPackCacheWrite(ref pDsp, 1,DestGrop.Router, DestFunc.Mixer, 0, BitConverter.GetBytes(code), 100);
        }

        /// <summary>
        /// 更新休眠
        /// </summary>
        public void UpdataSleep()
        {
            ProductDspt pDsp = this;
            PackDspt.NewPackWriteSDPSW(ref pDsp);
        }

        /// <summary>
        /// 更新静音
        /// </summary>
        public void UpdataStandby()
        {
            ProductDspt pDsp = this;
            PackDspt.NewPackWriteMute(ref pDsp);
        }

        /// <summary>
        /// 更新身份提示
        /// </summary>
        public void Identify()
        {
            ProductDspt pDsp = this;
            PackDspt.NewPackIdentify(ref pDsp);
        }
        /// <summary>
        /// 更新环境身份
        /// </summary>
        public void UpdataEnvIdent()
        {
            ProductDspt pDsp = this;
            // The environment name is encoded as UTF-8, then cut or zero-padded to the fixed name2
            // length. Example: a 5-byte name in a 16-byte field is sent as 5 bytes followed by 11
            // zeros. A cut can split a multi-byte character.
            byte[] array = Encoding.UTF8.GetBytes(pDsp.envrArea.name2);
            byte[] arry = new byte[DsptEnvrTable.name2.length];
            int size = array.Length < arry.Length ? array.Length : arry.Length;
            Buffer.BlockCopy(array, 0, arry, 0, size);
            PackDspt.NewPackCacheWrite(ref pDsp, 0, DestGrop.IntEnv, DestFunc.Ident, 0, arry, 100);
        }

        /// <summary>
        /// 更新FIR使能
        /// </summary>
        /// <param name="subType">子项目类型</param>
        /// <param name="mod_id">子项目的的下标</param>
        void UpdataFirEn(DestGrop dest, int mod_id, int chan)
        {
            ProductDspt pDsp = this;

            // Always reads the output channel's FIR and always targets OutMid, whatever dest is
            // passed.
            Fir pf = (pDsp.paraArea.modePara.OutPutPart[chan] as OutPutPara).fir;
            PackDspt.NewPackCacheWrite(ref pDsp, chan, DestGrop.OutMid, DestFunc.FirEn, 0, pf.EnableGetBytes(), 1);
        }

        /// <summary>
        /// 更新FIR参数系数
        /// </summary>
        void UpdataFirHn(DestGrop dest, int mod_id, int chan)
        {
            ProductDspt pDsp = this;

            Fir pf = null;
            // Only the environment input and output mixer carry FIR coefficients; other
            // destinations, or a channel without FIR, send nothing.
            if (dest == DestGrop.IntEnv)
            {
                pf = paraArea.modePara.IntEnvPart[chan].fir;
            }
            if (dest == DestGrop.OutMid)
            {
                pf = paraArea.modePara.OutPutPart[chan].fir;
            }
            if (pf == null)
                return;

            // Three steps: disable, write coefficients, re-enable with the stored start and enable
            // bytes. Each step waits on its packets before the next, so the writes reach the
            // device in that order. This blocks, so it belongs on a worker thread.
            List<Pack> p1 = PackDspt.NewPackCacheWrite(ref pDsp, chan, dest, DestFunc.FirEn, 0, new byte[3] { 1, 0, 0 }, 1); //失能
            opearBase.Wait(p1);
            List<Pack> p2 = PackDspt.NewPackCacheWrite(ref pDsp, chan, dest, DestFunc.FirHn, 0, pf.HnGetBytes(), 1);  //系数
            opearBase.Wait(p2);
            List<Pack> p3 = PackDspt.NewPackCacheWrite(ref pDsp, chan, dest, DestFunc.FirEn, 0, new byte[3] { pf.start, pf.enable, 3 }, 1); //使能
            opearBase.Wait(p3);
        }

        /// <summary>
        /// 快速更新一个完整的模式
        /// </summary>
        void UpdataALL_(object source)
        {
            // Runs on a worker and copies a whole parameter set into the live area, then pushes
            // every part to the device. The msg and err returned by Set are ignored. BusyShow here
            // is paired with the BusyHide at the end.
            BusyShow();

            DsptParaArea paB = this.paraArea;
            DsptParaArea paA = (DsptParaArea)source;

            string msg = null;
            string err = null;

            paB.Set(paA, out msg, out err);

            #region 内部混音器
            for (int ii = 0; ii < paB.modePara.CountIntMid; ii++)
            {
                ChanPara channelB = paB.modePara.IntPutPart[ii];
                UpdataGain(DestGrop.IntMid, 0, ii, GainOp.OpAll__);
                for (int jj = 0; jj < channelB.CountFt; jj++)
                {
                    Filter fa = channelB.FtArry[jj];
                    // Coefficients are recalculated at the current sample rate before each input
                    // filter is sent, so the copied settings match this device's rate.
                    DspAlgorithm.CalcAB(fa, this.SampleRate);
                    UpdataFilter(DestGrop.IntMid, 0, ii, jj);
                }
            }
            #endregion
            #region 输出混音器
            for (int ii = 0; ii < paB.modePara.CountOutPut; ii++)
            {
                OutPutPara outb = paB.modePara.OutPutPart[ii];
                UpdataGain(DestGrop.OutMid, 0, ii, GainOp.OpAll__);
                for (int jj = 0; jj < outb.CountFt; jj++)
                {
                    Filter ftb = outb.FtArry[jj];
                    // Every output IIR slot is first marked free. The high/low cut step below
                    // marks again any slot it uses.
                    ftb.occupy = false;
                    DspAlgorithm.CalcAB(ftb, this.SampleRate);
                }

                #region 输出高低切滤波器计算AB（拆除1阶，3阶高低切，改为2个2阶高低切滤波器）
                // Output cuts come as one of two array types. In the FilterHLC1 form, CalcAB
                // writes the cut's sections into FtArry slots.
                FilterHLC1[] hlc_hn = outb.FtArryHL as FilterHLC1[];
                if (hlc_hn != null)
                {
                    DspAlgorithm.CalcAB(hlc_hn[0], ref outb.FtArry, (int)this.SampleRate);
                    DspAlgorithm.CalcAB(hlc_hn[1], ref outb.FtArry, (int)this.SampleRate);
                    hlc_hn[0].occupy_old[0] = 0xFF;
                    hlc_hn[0].occupy_old[1] = 0xFF;
                    hlc_hn[0].occupy_old[2] = 0xFF;
                    hlc_hn[0].occupy_old[3] = 0xFF;
                    hlc_hn[1].occupy_old[0] = 0xFF;
                    hlc_hn[1].occupy_old[1] = 0xFF;
                    hlc_hn[1].occupy_old[2] = 0xFF;
                    hlc_hn[1].occupy_old[3] = 0xFF;
                    // The slot numbers used by both cuts are collected, with 0xFF meaning unused,
                    // and duplicates are removed. Example: {3, 4, FF, FF, 5, FF, FF, FF} marks
                    // slots 3, 4 and 5 occupied.
                    List<int> lis = new List<int>();
                    lis.Add(hlc_hn[0].occupy1);
                    lis.Add(hlc_hn[0].occupy2);
                    lis.Add(hlc_hn[0].occupy3);
                    lis.Add(hlc_hn[0].occupy4);
                    lis.Add(hlc_hn[1].occupy1);
                    lis.Add(hlc_hn[1].occupy2);
                    lis.Add(hlc_hn[1].occupy3);
                    lis.Add(hlc_hn[1].occupy4);
                    lis.RemoveAll(b => b == 0xFF);
                    lis = lis.Distinct().ToList();
                    for (int k = 0; k < lis.Count; k++)
                    {
                        outb.FtArry[lis[k]].occupy = true;
                    }
                }
                else
                {
                    FilterHLC2[] hlc_en = outb.FtArryHL as FilterHLC2[];
                    if (hlc_en != null)
                    {
                        DspAlgorithm.CalcAB(hlc_en[0], (int)this.SampleRate);
                        DspAlgorithm.CalcAB(hlc_en[1], (int)this.SampleRate);
                    }
                }
                #endregion

                // CountFt + 2 covers every IIR slot plus both cut entries, matching UpdataFilter's
                // output index layout.
                for (int jj = 0; jj < (outb.CountFt + 2); jj++)
                {
                    UpdataFilter(DestGrop.OutMid, 0, ii, jj);
                }
                // UpdataFirHn is called directly, not through UpdataFir, so the virtual-device
                // check is not applied and each output waits for its three FIR steps.
                UpdataFirHn(DestGrop.OutMid, 0, ii);
                UpdataRmsl(0, ii);
                UpdataPeak(0, ii);
                UpdataDamp(0, ii);
                // When the channel has RMS limiter filters, the first two are recalculated and
                // sent at indexes 0 and 1.
                if (outb.FtArryRmsl != null)
                {
                    DspAlgorithm.CalcAB(outb.FtArryRmsl[0], this.SampleRate);
                    DspAlgorithm.CalcAB(outb.FtArryRmsl[1], this.SampleRate);
                    UpdataFilter(DestGrop.Limitr, 0, ii, 0);
                    UpdataFilter(DestGrop.Limitr, 0, ii, 1);
                }
            }
            #endregion
            // 自定义混音器NM
            if (paB.modePara.mixerNM != null)
                for (int ii = 0; ii < paB.modePara.mixerNM.mixer.Length; ii++)
                {
                    UpdataMixNM(0, ii);
                }

            // Waits for every pending packet to this device, so the form refresh and BusyHide
            // happen only after the writes are done.
            List<Pack> pkts = PublicVar.devices.FindPack(this.io, this);
            opearBase.Wait(pkts);

            if (form != null && !form.IsDisposed)
                ((FormDSP)form).ParaUpdata();
            BusyHide();
        }
        #endregion

        #region 固件升级

        /// <summary>
        /// 读取Mcu文件
        /// </summary>
        public bool ImportMcu()
        {
            // An existing mcu is kept and only its flag is reset, so a failed read leaves the
            // earlier image data in place. The stored path is updated only after a read that
            // produced data, and each failed step returns false without going on.
            if (mcu == null)
                mcu = new McuUpdata(McuFlag.Dspt);
            else
                mcu.Flag = McuFlag.Dspt;

            //清空提示文本
            mcu.message = null;

            ImExportBinary iflie = new ImExportBinary();
            iflie.path = PublicVar.Path_McuHex;
            if (iflie.ImportHex() != ImExResult.OK) return false;
            HexFile mhex = (HexFile)iflie.tag;

            mcu.message += iflie.message;
            if (mhex.list.Count == 0) return false;

            PublicVar.Path_McuHex = iflie.path;

            if (!mcu.Dspt_Check(mhex.Star, mhex.Size)) return false;

            if (!mcu.ImportHex_ARM(mhex)) return false;
            return true;
        }

        public override String McuUpdataCheck()
        {
            // Returns a message naming the expected and loaded MCU flags when they differ, or null
            // when the loaded image is for this device.
            if (mcu.Flag != McuFlag.Dspt)
                return string.Format("MCU HEX文件不适用。\n设备MCU{0}\n导入MCU{1}",
                    McuFlag.Dspt, mcu.Flag);
            return null;
        }
        #endregion

        /// <summary>
        /// 拉取其他预设的一个通道的所有PEQ数据
        /// </summary>
        /// <param name="source">FourValueMessage：包括两个函数 1.子项目类型 2.子项目的的下标 3.滤波器集合的下标 4.滤波器实例</param>
        public void PastIntPEQ(object source)
        {
            // Copies one input channel from another preset into the live one. Only the input mixer
            // destination is handled, and only an InAPara target is changed. The gain and each
            // filter are sent only when they differ, then the form is told to redraw that channel.
            FourValueMessage<DestGrop, int, int, object> message = source as FourValueMessage<DestGrop, int, int, object>;
            if (message == null)
                return;
            DestGrop dest = message.value1;
            int mod_id = message.value2;
            int chan = message.value3;
            ChanPara channelA = message.value4 as InAPara;

            ChanPara channelB = null;
            if (dest == DestGrop.IntMid)
            {
                channelB = paraArea.modePara.IntPutPart[chan];
            }

            else
            {
                return;
            }
            InAPara inApara1 = channelB as InAPara;
            if (inApara1 != null)
            {
                if (!channelA.gain.Equals(inApara1.gain))
                {
                    inApara1.gain.Set(channelA.gain);
                    UpdataGain(dest, mod_id, chan, GainOp.OpAll__);
                }
                // The loop runs up to the larger of the two filter counts, so both FtArry arrays
                // must hold at least that many entries.
                int cout = channelA.CountFt > channelB.CountFt ? channelA.CountFt : channelB.CountFt;
                for (int i = 0; i < cout; i++)
                {
                    if (!channelA.FtArry[i].Equals(channelB.FtArry[i]))
                    {
                        channelB.FtArry[i].Set(channelA.FtArry[i]);
                        UpdataFilter(dest, mod_id, chan, i);
                    }
                }
                P2P p = new P2P(MsgSource.Product);
                ThreeValueMessage<DestGrop, int, int> message1 = new ThreeValueMessage<DestGrop, int, int>(dest, mod_id, chan);
                if (form != null)
                {
                    ((FormDSP)form).MessageProcess(p, MSG_TYPE.UPDATAUI, message1);
                }
            }
        }

        /// <summary>
        /// 拉取其他预设的一个通道的所有PEQ数据
        /// </summary>
        /// <param name="source">FourValueMessage：包括两个函数 1.子项目类型 2.子项目的的下标 3.滤波器集合的下标 4.滤波器实例</param>
        public void PastOutPEQ(object source)
        {
            // Output counterpart of PastIntPEQ. It compares gain, IIR filters, both cuts, FIR, the
            // RMS limiter and its filters, peak and damp, and sends only the parts that differ.
            FourValueMessage<DestGrop, int, int, object> message = source as FourValueMessage<DestGrop, int, int, object>;
            if (message == null)
                return;
            DestGrop dest = message.value1;
            int mod_id = message.value2;
            int chan = message.value3;
            OutPutPara channelA = message.value4 as OutPutPara;

            OutPutPara channelB = paraArea.modePara.OutPutPart[chan];
            if (!channelA.gain.Equals(channelB.gain))
            {
                channelB.gain.Set(channelA.gain);
                UpdataGain(dest, mod_id, chan, GainOp.OpAll__);
            }

            int cout = channelA.CountFt > channelB.CountFt ? channelA.CountFt : channelB.CountFt;
            for (int i = 0; i < cout; i++)
            {
                if (!channelA.FtArry[i].Equals(channelB.FtArry[i]))
                {
                    channelB.FtArry[i].Set(channelA.FtArry[i]);
                    UpdataFilter(dest, mod_id, chan, i);
                }
            }

            for (int i = 0; i < 2; i++)
            {
                if (!channelA.FtArryHL[i].Equals(channelB.FtArryHL[i]))
                {
                    channelB.FtArryHL[i].Set(channelA.FtArryHL[i]);
                    // Cut filters are sent at flat index CountFt + i, matching the output layout
                    // used by UpdataFilter.
                    UpdataFilter(dest, mod_id, chan, channelB.CountFt + i);
                }
            }

            // FIR is compared only when both channels have one with equal Count. CompHn == 0
            // copies and resends all coefficients. Otherwise only a differing enable flag is
            // copied and sent.
            if (channelA.fir != null && channelB.fir != null && channelA.fir.Count == channelB.fir.Count)
            {
                if (channelA.fir.CompHn(channelB.fir) == 0)
                {
                    // The pending queue is drained first, and the busy count is held, so the
                    // three-step FIR upload starts with no other writes queued.
                    BusyShow();
                    //异步操作完成前锁所有包
                    List<Pack> p1 = PublicVar.devices.FindPack(this.io, this);
                    opearBase.Wait(p1);                  
                    channelB.fir.Set(channelA.fir);
                    UpdataFirHn(dest, mod_id, chan);
                    BusyHide();
                }
                else if (channelA.fir.enable != channelB.fir.enable)
                {
                    channelB.fir.enable = channelA.fir.enable;
                    UpdataFirEn(dest, mod_id, chan);
                }
            }
           
            if (channelA.rmsl != null && channelB.rmsl != null)
            {
                if (!channelA.rmsl.Equals(channelB.rmsl))
                {
                    channelB.rmsl.Set(channelA.rmsl);
                    UpdataRmsl(mod_id, chan);
                }
            }

            // RMS limiter filters are compared only when both channels have exactly two.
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
            if (channelA.peak != null && channelB.peak != null)
            {
                if (!channelA.peak.Equals(channelB.peak))
                {
                    channelB.peak.Set(channelA.peak);
                    UpdataPeak(mod_id, chan);
                }
            }
         
            if (channelA.damp != null && channelB.damp != null)
            {
                if (!channelA.damp.Equals(channelB.damp))
                {
                    channelB.damp.Set(channelA.damp);
                    UpdataDamp(mod_id, chan);
                }
            }
           

            // The form is told which destination, module and channel to redraw, whether or not
            // anything was sent.
            P2P p = new P2P(MsgSource.Product);
            ThreeValueMessage<DestGrop, int, int> message1 = new ThreeValueMessage<DestGrop, int, int>(dest, mod_id, chan);
            if (form != null)
            {
                ((FormDSP)form).MessageProcess(p, MSG_TYPE.UPDATAUI, message1);
            }
        }

        /// <summary>
        /// 在Dsp的多态函数
        /// </summary>
        /// <returns>返回的是Dspt的成员函数</returns>
        public override ParaAreaBass ParaArea()
        {
            // Exposes the live parameter area through the base type so shared code can use it
            // without knowing the concrete class.
            return paraArea;
        }
    }
}
