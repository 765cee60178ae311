/*
 * Converts one channel's parameter block (EnvPara, InAPara or OutPutPara) into a preset file
 * image, and parses such an image back into a ChanPara. The image is a 16-bit marker, a 16-bit
 * CRC, then three areas. Each area is a 16-bit code and a 16-bit byte length followed by its
 * payload. Area 1 is a '|'-separated UTF-8 description, area 2 is a list of 4-byte (function code,
 * count) pairs, and area 3 holds the raw parameter bytes. The public GetBytes dispatches to a
 * writer for each type, and GetType returns only the filter string. ArrayToData validates the
 * framing, then walks the area 2 pairs and consumes area 3 in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WindowsFormsDSP
{
    public class ExportBlock
    {
        //获取文件所用字段
        public const string FileDesc_Env = "Envr Equalizer Preset File";
        /// <summary>
        /// These description constants double as the file type tag written into area 1. ArrayToData
        /// matches them by exact string, so a file whose tag text differs falls back to the type
        /// chosen by the io flag.
        /// </summary>
        public const string FileDesc_Int = "Input Equalizer Preset File";
        public const string FileDesc_Out = "Output Equalizer Preset File";
        public const string FileDesc_Cha = "Audio Channel Preset File";
        public const string FileDesc_All = "所有文件";

        /// <summary>
        /// Each suffix is paired with its description as a description|pattern entry, so the type
        /// string reads like a file dialog filter. For example, the input case gives "Input
        /// Equalizer Preset File|*.ipeq|所有文件|*.*".
        /// </summary>
        public const string FileSuff_Env = "*.epeq";
        public const string FileSuff_Int = "*.ipeq";
        public const string FileSuff_Out = "*.opeq";
        public const string FileSuff_Cha = "*.chan";
        public const string FileSuff_All = "*.*";

        #region 参数获取字节数组

        /// <summary>
        /// Picks the writer by runtime type, and a para of none of the three types leaves dest and
        /// type untouched. limiter matters only for OutPutPara, where it switches to the channel
        /// preset format.
        /// </summary>
        public static void GetBytes(ChanPara para, int chan, bool limiter, ref byte[] dest, ref string type)
        {
            if (para is EnvPara)
            {
                GetBytes((EnvPara)para, chan, ref dest, ref type);
            }
            if (para is InAPara)
            {
                GetBytes((InAPara)para, chan, ref dest, ref type);
            }
            if (para is OutPutPara)
            {
                GetBytes((OutPutPara)para, chan, limiter, ref dest, ref type);
            }
        }

        private static void GetBytes(EnvPara para, int chan, ref byte[] dest, ref string type)
        {
            type = string.Concat(FileDesc_Env, "|", FileSuff_Env, "|", FileDesc_All, "|", FileSuff_All);

            List<byte> all = new List<byte>();

            // The description starts with '|', so splitting it gives an empty first element, then
            // the fixed tag, the file description and the channel. ArrayToData reads the file
            // description from index 2.
            string descInfo = "";
            descInfo += "|MeldaVikSDK.Entities Version=1.0.0.0";
            descInfo += "|" + FileDesc_Env;
            // Channels are stored 1-based, so chan 0 is written as "Channel1".
            descInfo += "|Channel" + (chan + 1);

            // ArrayToData requires this fixed marker at offset 0. The next two bytes are written
            // as zero here to reserve the slot, and are overwritten with the CRC once the whole
            // image is built.
            all.AddRange(BitConverter.GetBytes((ushort)44063));
            all.AddRange(BitConverter.GetBytes((ushort)0));                                                         //CRC

            byte[] infoArry = Encoding.UTF8.GetBytes(descInfo);
            // Every area header is a 16-bit code then a 16-bit payload length. Each area must
            // therefore stay below 65536 bytes for its length to be read back exactly.
            all.AddRange(BitConverter.GetBytes((ushort)1));												//AreaCode 1
            all.AddRange(BitConverter.GetBytes((ushort)infoArry.Length));								//Length
            all.AddRange(infoArry);

            List<byte> area2 = new List<byte>();
            // Area 2 is a run of (function code, count) pairs, which ArrayToData reads 4 bytes at
            // a time. This writer emits five pairs (20 bytes) whose counts are 1, CountFt,
            // CountFD, 1 and the FIR tap count. The first code is 0 when gain is a Gain instance
            // and 1 otherwise, including when gain is null.
            area2.AddRange(BitConverter.GetBytes(para.gain is Gain ? (ushort)0 : (ushort)1));			//0
            area2.AddRange(BitConverter.GetBytes((ushort)1));      										//-Start0-
            area2.AddRange(BitConverter.GetBytes((ushort)2));      										//-End-
            area2.AddRange(BitConverter.GetBytes((ushort)para.CountFt));                                //-Length-
            area2.AddRange(BitConverter.GetBytes((ushort)10)); 											//FilterOPF
            area2.AddRange(BitConverter.GetBytes((ushort)para.CountFD));                                //-Length-
            area2.AddRange(BitConverter.GetBytes((ushort)9));												//FirHalffTap type
            area2.AddRange(BitConverter.GetBytes((ushort)1));												//-Start0-
            area2.AddRange(BitConverter.GetBytes((ushort)4));               							 //-End-
            area2.AddRange(BitConverter.GetBytes((ushort)para.fir.HnDsp.Length));                       //-Length-

            all.AddRange(BitConverter.GetBytes((ushort)2));												//AreaCode 2
            all.AddRange(BitConverter.GetBytes((ushort)area2.Count));									//Length
            all.AddRange(area2);

            // ArrayToData consumes area 3 sequentially in the order of the area 2 pairs.
            // para.GetBytes must therefore emit its data in that same order and with the block
            // sizes the reader expects.
            byte[] area3 = para.GetBytes();																//-datas-
            all.AddRange(BitConverter.GetBytes((ushort)3));												//AreaCode 3
            all.AddRange(BitConverter.GetBytes((ushort)area3.Length));											//Length
            all.AddRange(area3);

            byte[] tmpAry = all.ToArray();
            // The CRC covers everything from offset 4 to the end: all three areas, but not the
            // marker or the CRC slot itself. It is stored at offset 2 in BitConverter byte order.
            Buffer.BlockCopy(BitConverter.GetBytes(CRC.CRC16_1021(0, tmpAry, 4, tmpAry.Length - 4)), 0, tmpAry, 2, 2);    //校验位
            dest = tmpAry;																					//结果
        }

        /// <summary>
        /// Uses the same layout as the environment writer, but area 2 carries only two pairs (8
        /// bytes): the gain pair and the filter pair with CountFt.
        /// </summary>
        private static void GetBytes(InAPara para, int chan, ref byte[] dest, ref string type)
        {
            type = string.Concat(FileDesc_Int, "|", FileSuff_Int, "|", FileDesc_All, "|", FileSuff_All);

            List<byte> all = new List<byte>();

            string descInfo = "";
            descInfo += "|MeldaVikSDK.Entities Version=1.0.0.0";
            descInfo += "|" + FileDesc_Int;
            descInfo += "|Channel" + (chan + 1);

            all.AddRange(BitConverter.GetBytes((ushort)44063));
            all.AddRange(BitConverter.GetBytes((ushort)0));                                                         //CRC

            byte[] infoArry = Encoding.UTF8.GetBytes(descInfo);
            all.AddRange(BitConverter.GetBytes((ushort)1));												//AreaCode 1
            all.AddRange(BitConverter.GetBytes((ushort)infoArry.Length));								//Length
            all.AddRange(infoArry);

            List<byte> area2 = new List<byte>();
            area2.AddRange(BitConverter.GetBytes(para.gain is Gain ? (ushort)0 : (ushort)1));			//0
            area2.AddRange(BitConverter.GetBytes((ushort)1));      										//-Start0-
            area2.AddRange(BitConverter.GetBytes((ushort)2));      										//-End-
            area2.AddRange(BitConverter.GetBytes((ushort)para.CountFt));                                //-Length-

            all.AddRange(BitConverter.GetBytes((ushort)2));												//AreaCode 2
            all.AddRange(BitConverter.GetBytes((ushort)area2.Count));									//Length
            all.AddRange(area2);

            byte[] area3 = para.GetBytes();																//-datas-
            all.AddRange(BitConverter.GetBytes((ushort)3));												//AreaCode 3
            all.AddRange(BitConverter.GetBytes((ushort)area3.Length));											//Length
            all.AddRange(area3);

            byte[] tmpAry = all.ToArray();
            Buffer.BlockCopy(BitConverter.GetBytes(CRC.CRC16_1021(0, tmpAry, 4, tmpAry.Length - 4)), 0, tmpAry, 2, 2);    //校验位
            dest = tmpAry;																					//结果
        }

        /// <summary>
        /// Output writer. limiter selects the channel preset format, which changes the type string
        /// and the description, leaves the limiter pairs out of area 2, and takes area 3 from
        /// GetPEQBytes instead of GetBytes.
        /// </summary>
        private static void GetBytes(OutPutPara para, int chan, bool limiter, ref byte[] dest, ref string type)
        {
            if (!limiter)
            {
                type = string.Concat(FileDesc_Out, "|", FileSuff_Out, "|", FileDesc_All, "|", FileSuff_All);
            }
            else
            {
                type = string.Concat(FileDesc_Cha, "|", FileSuff_Cha, "|", FileDesc_All, "|", FileSuff_All);
            }

            List<byte> all = new List<byte>();

            string descInfo = "";
            descInfo += "|MeldaVikSDK.Entities Version=1.0.0.0";
            if (limiter)
            {
                descInfo += "|" + FileDesc_Cha;
            }
            else
            {
                descInfo += "|" + FileDesc_Out;
            }
            descInfo += "|Channel" + (chan + 1);

            all.AddRange(BitConverter.GetBytes((ushort)44063));
            all.AddRange(BitConverter.GetBytes((ushort)0));                                                         //CRC

            byte[] infoArry = Encoding.UTF8.GetBytes(descInfo);
            all.AddRange(BitConverter.GetBytes((ushort)1));												//AreaCode 1
            all.AddRange(BitConverter.GetBytes((ushort)infoArry.Length));								//Length
            all.AddRange(infoArry);

            List<byte> area2 = new List<byte>();
            area2.AddRange(BitConverter.GetBytes(para.gain is Gain ? (ushort)0 : (ushort)1));			//0
            area2.AddRange(BitConverter.GetBytes((ushort)1));      										//-Start0-
            area2.AddRange(BitConverter.GetBytes((ushort)2));      										//-End-
            area2.AddRange(BitConverter.GetBytes((ushort)para.CountFt));                                //-Length-
            // The crossover code follows the array's element type: FilterHLC1[] gives FilterHLC1,
            // and anything else, including null, gives FilterHLC2. Its count is always 2, the only
            // count ArrayToData accepts for an output crossover.
            FuncCell fc = para.FtArryHL is FilterHLC1[] ? FuncCell.FilterHLC1 : FuncCell.FilterHLC2; 	//LP/HP
            area2.AddRange(BitConverter.GetBytes((ushort)fc));	 										//FilterHLC
            area2.AddRange(BitConverter.GetBytes((ushort)2));              								//-Length-

            // Optional blocks add a pair only when present. Area 2 therefore grows from 12 bytes
            // up to 32 bytes when FIR, RMS limit, RMS filters, peak and damp are all present.
            if (para.fir != null)																		//Fir
            {
                area2.AddRange(BitConverter.GetBytes((ushort)4));
                area2.AddRange(BitConverter.GetBytes((ushort)para.fir.HnDsp.Length));
            }
            if (!limiter)
            {
                //限幅器限幅限值
                if (para.rmsl != null)																	//Rmsl
                {
                    area2.AddRange(BitConverter.GetBytes((ushort)5));
                    area2.AddRange(BitConverter.GetBytes((ushort)1));
                }
                //限幅器RMS检出
                if (para.CountFtRms != 0)																//Rms Filter
                {
                    area2.AddRange(BitConverter.GetBytes((ushort)6));
                    area2.AddRange(BitConverter.GetBytes((ushort)para.CountFtRms));
                }
                //限幅器Pеak检出
                if (para.peak != null)																	//Peak
                {
                    area2.AddRange(BitConverter.GetBytes((ushort)7));
                    area2.AddRange(BitConverter.GetBytes((ushort)1));
                }
                //限幅器Damp释放收托
                if (para.damp != null)																	//Damp
                {
                    area2.AddRange(BitConverter.GetBytes((ushort)8));
                    area2.AddRange(BitConverter.GetBytes((ushort)1));
                }
            }

            all.AddRange(BitConverter.GetBytes((ushort)2));												//AreaCode 2
            all.AddRange(BitConverter.GetBytes((ushort)area2.Count));									//Length
            all.AddRange(area2);

            byte[] area3 = limiter ? para.GetPEQBytes() : para.GetBytes();								//-datas-
            all.AddRange(BitConverter.GetBytes((ushort)3));												//AreaCode 3
            all.AddRange(BitConverter.GetBytes((ushort)area3.Length));									//Length
            all.AddRange(area3);

            byte[] tmpAry = all.ToArray();
            Buffer.BlockCopy(BitConverter.GetBytes(CRC.CRC16_1021(0, tmpAry, 4, tmpAry.Length - 4)), 0, tmpAry, 2, 2);    //校验位
            dest = tmpAry;																					//结果
        }

        /// <summary>
        /// Returns the same type string the matching GetBytes writer would set, without building
        /// the image. For any other type it sets type to null.
        /// </summary>
        public static void GetType(ChanPara para, bool limiter, ref string type)
        {
            if (para is EnvPara)
            {
                type = string.Concat(FileDesc_Env, "|", FileSuff_Env, "|", FileDesc_All, "|", FileSuff_All);
                return;
            }
            if (para is InAPara)
            {
                type = string.Concat(FileDesc_Int, "|", FileSuff_Int, "|", FileDesc_All, "|", FileSuff_All);
                return;
            }
            if ((para is OutPutPara) && !limiter)
            {
                type = string.Concat(FileDesc_Out, "|", FileSuff_Out, "|", FileDesc_All, "|", FileSuff_All);
                return;
            }
            if ((para is OutPutPara) && limiter)
            {
                type = string.Concat(FileDesc_Cha, "|", FileSuff_Cha, "|", FileDesc_All, "|", FileSuff_All);
                return;
            }
            type = null;
        }

        //FileNameToChanPara 读取文件-->参数块
        public static ChanPara ArrayToData(byte[] array, bool io)
        {
            // Returns null whenever the size, CRC, marker, area codes, total length or any block
            // read fails, so callers get either a fully parsed block or null.
            byte[] tmp;
            ChanPara cp = null;

            // Eight bytes is the minimum needed for the marker, the CRC and the first area header.
            if (array.Length < 8)
            {
                return cp;
            }

            // The CRC is checked before the marker, over the same range GetBytes used.
            if (CRC.CRC16_1021(0, array, 4, array.Length - 4) != BitConverter.ToUInt16(array, 2))			//校验与文件不匹配返回null
            {
                return cp;
            }

            if (BitConverter.ToUInt16(array, 0) != 44063)												//标志位不匹配返回null
            {
                return cp;
            }

            // Area 1 starts right after the marker and the CRC.
            int pos = 4;
            ushort areaCode = BitConverter.ToUInt16(array, pos);
            int l0 = BitConverter.ToUInt16(array, pos + 2);
            // Requires area 1's payload plus area 2's 4-byte header to fit. For example, a 40-byte
            // description puts area 2 at offset 48 and needs at least 52 bytes.
            if (pos + 4 + l0 + 4 > array.Length)
            {
                return cp;
            }
            if (areaCode != 1)																			//标志块1检出-->返回null
            {
                return cp;
            }
            // Splitting the description on '|' yields the file description at index 2, because the
            // text starts with a separator.
            string[] info = Encoding.UTF8.GetString(array, pos + 4, l0).Split(new char[] { '|' });

            pos = pos + l0 + 4;
            int l1 = BitConverter.ToUInt16(array, pos + 2);
            if (BitConverter.ToUInt16(array, pos) != 2)													//标志块2检出-->返回null
            {
                return cp;
            }
            // p1 is the offset inside area 3. It starts at 4 to skip area 3's code and length, and
            // advances by the size of each block read.
            int p1 = 4;

            // Area 3 begins after area 2's header and payload. For example, area 2 at 48 with 20
            // bytes puts area 3 at 72.
            int pos3 = pos + l1 + 4;
            if (pos3 + 4 > array.Length)
            {
                return cp;
            }
            int l2 = BitConverter.ToUInt16(array, pos3 + 2);
            if (BitConverter.ToUInt16(array, pos3) != 3)												//标志块3检出-->返回null
            {
                return cp;
            }
            // Area 3 must end exactly at the end of the array. With area 3 at 72 and a 300-byte
            // payload, the file must be 376 bytes.
            if (pos3 + l2 + 4 != array.Length)                                                          //数据总长检出-->返回null
            {
                return cp;
            }

            //数据块初始化
            if (io)
            {
                // io chooses a fallback type, which is used when the description does not match a
                // known file description.
                cp = new InAPara();
            }
            else
            {
                cp = new OutPutPara();
            }           
            //判断FileDesc字段
            switch (info.Length > 2 ? info[2] : null)
            {
                // A recognised description overrides the io choice. A channel preset file parses
                // as an OutPutPara, the same as an output file.
                case FileDesc_Env:
                    cp = new EnvPara();
                    break;
                case FileDesc_Int:
                    cp = new InAPara();
                    break;
                case FileDesc_Out:
                    cp = new OutPutPara();
                    break;
                case FileDesc_Cha:
                    cp = new OutPutPara();
                    break;
            }
            if (cp == null)
            {
                return cp;
            }
            //块数据开始读取
            for (int m = 0; m < l1; m += 4)
            {
                // Each area 2 pair is a function code and a count, read 4 bytes at a time for l1/4
                // pairs. The data for each pair is taken from area 3 at pos3 + p1.
                FuncCell fc = (FuncCell)BitConverter.ToUInt16(array, pos + 4 + m);
                int bipsCount = BitConverter.ToUInt16(array, pos + 4 + m + 2);

                switch (fc)
                {
                    // Both gain codes read the same gain bytes and differ only in GainType.
                    // gain.start is set to 2 for output blocks and 1 otherwise before the read.
                    case FuncCell.Gain:
                        cp.GainType = GainType.Gain;
                        cp.gain.start = (byte)(cp is OutPutPara ? 2 : 1);
                        tmp = new byte[cp.gain.Length];
                        if (!ReadArea(array, pos3 + p1, tmp))
                            return null;
                        cp.gain.ArryToData(tmp);
                        p1 += tmp.Length;
                        break;
                    case FuncCell.GainByPass:
                        cp.GainType = GainType.GainBypass;
                        cp.gain.start = (byte)(cp is OutPutPara ? 2 : 1);
                        tmp = new byte[cp.gain.Length];
                        if (!ReadArea(array, pos3 + p1, tmp))
                            return null;
                        cp.gain.ArryToData(tmp);
                        p1 += tmp.Length;
                        break;
                    // The count is stored in CountFt before it is checked against FtArry.Length.
                    // Each filter takes 20 bytes.
                    case FuncCell.Filter:
                        cp.CountFt = bipsCount;
                        if (bipsCount > cp.FtArry.Length)
                            return null;
                        for (int i = 0; i < bipsCount; i++)
                        {
                            tmp = new byte[20];
                            if (!ReadArea(array, pos3 + p1, tmp))
                                return null;
                            cp.FtArry[i].ArryToData(tmp);
                            p1 += tmp.Length;
                        }
                        break;
                    // Only environment blocks read FIR descriptions. FdArry is reset to defaults
                    // and the first count entries are overwritten at 10 bytes each, so entries
                    // past the count keep their default values.
                    case FuncCell.FilterFIRDesc:
                        EnvPara cpXX = cp as EnvPara;
                        if (cpXX != null)
                        {
                            cpXX.FdArry = FirDescribe.Default_x5();
                            if (bipsCount > cpXX.FdArry.Length)
                                return null;
                            for (int i = 0; i < bipsCount; i++)
                            {
                                tmp = new byte[10];
                                if (!ReadArea(array, pos3 + p1, tmp))
                                    return null;
                                cpXX.FdArry[i].ArryToData(tmp);
                                p1 += tmp.Length;
                            }
                        }
                        break;
                    // For an output crossover, exactly two FilterHLC1 elements with indices 0 and
                    // 1 replace FtArryHL, each reading its own Length bytes. Any other block type
                    // is rejected.
                    case FuncCell.FilterHLC1:
                        OutPutPara cs = cp as OutPutPara;
                        if (cs == null)
                            return null;
                        if (bipsCount != 2)
                            return null;
                        cs.FtArryHL = new FilterHLC1[2] { new FilterHLC1(0), new FilterHLC1(1) };
                        for (int j = 0; j < 2; j++)
                        {
                            tmp = new byte[cs.FtArryHL[j].Length];
                            if (!ReadArea(array, pos3 + p1, tmp))
                                return null;
                            cs.FtArryHL[j].ArryToData(tmp);
                            p1 += tmp.Length;
                        }
                        break;
                    case FuncCell.FilterHLC2:
                        {
                            // FilterHLC2 means a single low cut for environment blocks, where the
                            // count must be 1. For output blocks it means a two-element crossover,
                            // where the count must be 2. Other block types are rejected.
                            EnvPara cpX = cp as EnvPara;
                            if (cpX != null)
                            {
                                if (bipsCount != 1)
                                    return null;
                                cpX.LowCut = new FilterHLC2(0);
                                tmp = new byte[cpX.LowCut.Length];
                                if (!ReadArea(array, pos3 + p1, tmp))
                                    return null;
                                cpX.LowCut.ArryToData(tmp);
                                p1 += tmp.Length;
                            }
                            else
                            {
                                OutPutPara csX = cp as OutPutPara;
                                if (csX != null)
                                {
                                    if (bipsCount != 2)
                                        return null;
                                    csX.FtArryHL = new FilterHLC2[2] { new FilterHLC2(0), new FilterHLC2(1) };
                                    for (int j = 0; j < 2; j++)
                                    {
                                        tmp = new byte[csX.FtArryHL[j].Length];
                                        if (!ReadArea(array, pos3 + p1, tmp))
                                            return null;
                                        csX.FtArryHL[j].ArryToData(tmp);
                                        p1 += tmp.Length;
                                    }
                                }
                                else
                                {
                                    return null;
                                }
                            }
                            break;
                        }
                    // The pair's count is the FIR tap count. Fir is rebuilt with it and reads
                    // fir.Length bytes, and only environment and output blocks accept it.
                    case FuncCell.FilterFIR:
                        {
                            EnvPara cpX = cp as EnvPara;
                            if (cpX != null)
                            {
                                cpX.fir = new Fir(bipsCount);
                                tmp = new byte[cpX.fir.Length];
                                if (!ReadArea(array, pos3 + p1, tmp))
                                    return null;
                                cpX.fir.ArryToData(tmp);
                                p1 += tmp.Length;
                            }
                            else
                            {
                                OutPutPara csX = cp as OutPutPara;
                                if (csX != null)
                                {
                                    csX.fir = new Fir(bipsCount);
                                    tmp = new byte[csX.fir.Length];
                                    if (!ReadArea(array, pos3 + p1, tmp))
                                        return null;
                                    csX.fir.ArryToData(tmp);
                                    p1 += tmp.Length;
                                }
                                else
                                {
                                    return null;
                                }
                            }
                            break;
                        }
                    // Limiter blocks are output-only and have fixed sizes: the RMS limit takes 18
                    // bytes, peak 14 and damp 6. The RMS filter list uses 20 bytes per filter, up
                    // to FtArryRmsl.Length.
                    case FuncCell.LimiterRmsl:
                        {
                            OutPutPara cpX = cp as OutPutPara;
                            if (cpX == null)
                                return null;
                            tmp = new byte[18];
                            if (!ReadArea(array, pos3 + p1, tmp))
                                return null;
                            cpX.rmsl = new LimiterRms();
                            cpX.rmsl.ArryToData(tmp);
                            p1 += tmp.Length;
                            break;
                        }
                    case FuncCell.LimiterFilter:
                        {
                            OutPutPara cpX = cp as OutPutPara;
                            if (cpX == null)
                                return null;
                            cpX.CountFtRms = bipsCount;
                            if (bipsCount > cpX.FtArryRmsl.Length)
                                return null;
                            for (int i = 0; i < bipsCount; i++)
                            {
                                tmp = new byte[20];
                                if (!ReadArea(array, pos3 + p1, tmp))
                                    return null;
                                cpX.FtArryRmsl[i].ArryToData(tmp);
                                p1 += tmp.Length;
                            }
                            break;
                        }
                    case FuncCell.LimiterPeak:        //Limiter_PK
                        {
                            OutPutPara cpX = cp as OutPutPara;
                            if (cpX == null)
                                return null;
                            tmp = new byte[14];            //1+2+6+2+1+1+1
                            if (!ReadArea(array, pos3 + p1, tmp))
                                return null;
                            cpX.peak = new LimiterPeak();
                            cpX.peak.ArryToData(tmp);
                            p1 += tmp.Length;
                            break;
                        }
                    case FuncCell.Damp:        //Damp
                        {
                            OutPutPara cpX = cp as OutPutPara;
                            if (cpX == null)
                                return null;
                            tmp = new byte[6];
                            if (!ReadArea(array, pos3 + p1, tmp))
                                return null;
                            cpX.damp = new Damp();
                            cpX.damp.ArryToData(tmp);
                            p1 += tmp.Length;
                            break;
                        }
                    // An unknown function code rejects the whole file.
                    default:
                        return null;
                }
            }
            return cp;
        }

        /// <summary>
        /// Copies tmp.Length bytes from an absolute offset. It returns false instead of throwing
        /// when the range falls outside the array, and callers turn false into a null result.
        /// </summary>
        private static bool ReadArea(byte[] array, int offset, byte[] tmp)
        {
            if (offset < 0 || offset + tmp.Length > array.Length)
            {
                return false;
            }
            Buffer.BlockCopy(array, offset, tmp, 0, tmp.Length);
            return true;
        }

        #endregion
    }
}
