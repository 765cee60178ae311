/*
 * Holds a DSP parameter area and converts it to and from a byte image of Size bytes. UpDataToArry
 * writes the names, lock data, link routing and mode parameters into slots laid out by
 * DsppParaTable, then stamps a start marker and CRC16 checksums. CheckArry and ArryToData validate
 * such an image, and ArryToData also parses it back. InitFromAddrList shapes modePara from the
 * function list, and InitFromDM0 then fills FIR taps, mixer gains and calibration levels from a
 * scheme area, so the two must run in that order. Set and the copy constructor move parameters
 * between instances.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    public class DsppParaArea : ParaAreaBass
    {
        /// <summary>
        /// Marker written at offset 0 of every image by UpDataToArry; CheckArry and ArryToData
        /// compare it with the first four bytes.
        /// </summary>
        public static readonly uint StartBlock = 0xAC1F0200;
        /// <summary>
        /// Image length, 0x5000 = 20480 bytes; CheckArry and ArryToData reject arrays of any other
        /// length.
        /// </summary>
        public static readonly int Size = 0x5000;

        /// <summary>
        /// CRC16 over the whole image, taken after the data CRC is stored; UpDataToArry and
        /// ArryToData recompute it, but nothing in this class checks it.
        /// </summary>
        public ushort crcArea;
        /// <summary>
        /// CRC16 over bytes 6 to the end of the image, stored at offset 4.
        /// </summary>
        public ushort crcData;
        /// <summary>
        /// Checksum of the scheme area this image belongs to. InitFromDM0 copies it from
        /// DsppSchmeArea.crcData, and it is stored at offset 6, inside the range the data CRC
        /// covers.
        /// </summary>
        public ushort crcSche;
        
        public DsppParaArea()
        {
            locked = new DsppLocked();
            Link = new LinkTurn(4, 4);
            modePara = new ModePara();
            arry = new byte[Size];
        }

        /// <summary>
        /// With write true, the lock, link and mode parts stay null; Set creates any of them that
        /// are null before copying into them.
        /// </summary>
        public DsppParaArea(bool write)
        {
            if (!write)
            {
                locked = new DsppLocked();
                Link = new LinkTurn(4, 4);
                modePara = new ModePara();
            }
            arry = new byte[Size];
        }

        /// <summary>
        /// Copies the four names and clones the lock, link and mode parts. arry and the three CRC
        /// fields are not set, so call UpDataToArry before using arry or ClearArray.
        /// </summary>
        public DsppParaArea(DsppParaArea source)
        {
            name0 = (string)source.name0.Clone();
            name1 = (string)source.name1.Clone();
            name2 = (string)source.name2.Clone();
            name3 = (string)source.name3.Clone();
            locked = source.locked.Clone();
            Link = source.Link.Clone();
            modePara = source.modePara.Clone();
        }

        public void SetIdent()
        {
            name0 = "AP v1.0.0.0";
            name1 = "|BELRATIA IDL|DSP-PRO|";
            name2 = "ADAU1452|96KHz|4IN-4OUT";
            name3 = "DSP-PRO 4IN-4OUTM";
        }

        /// <summary>
        /// Builds the image in a new zero-filled buffer and assigns it to arry only at the end, so
        /// slot bytes left unwritten stay zero and an exception partway leaves the previous arry in
        /// place.
        /// </summary>
        public void UpDataToArry()
        {
            byte[] Array = new byte[Size];
            byte[] Bytes;
            int length;

            Bytes = BitConverter.GetBytes(StartBlock);
            length = DsppParaTable.start.length;
            Buffer.BlockCopy(Bytes, 0, Array, DsppParaTable.start.addres, length); //起始标识
            // crcSche must already be set, by InitFromDM0 or ArryToData, because it lies inside
            // the range the data CRC covers.
            Buffer.BlockCopy(BitConverter.GetBytes(crcSche), 0, Array, DsppParaTable.shcrc.addres, DsppParaTable.shcrc.length); //模式方案CRC

            // Each name is UTF-8 encoded and cut to its slot length. A shorter name copies only
            // its own bytes, leaving zero padding that ArryToData strips; for example, an 11-byte
            // name in a 16-byte slot leaves 5 zeros.
            Bytes = Encoding.UTF8.GetBytes(name0);
            length = DsppParaTable.name0.length;
            if (length > Bytes.Length)
            {
                length = Bytes.Length;
            }
            Buffer.BlockCopy(Bytes, 0, Array, DsppParaTable.name0.addres, length); //名称
            Bytes = Encoding.UTF8.GetBytes(name1);
            length = DsppParaTable.name1.length;
            if (length > Bytes.Length)
            {
                length = Bytes.Length;
            }
            Buffer.BlockCopy(Bytes, 0, Array, DsppParaTable.name1.addres, length);
            Bytes = Encoding.UTF8.GetBytes(name2);
            length = DsppParaTable.name2.length;
            if (length > Bytes.Length)
            {
                length = Bytes.Length;
            }
            Buffer.BlockCopy(Bytes, 0, Array, DsppParaTable.name2.addres, length);
            Bytes = Encoding.UTF8.GetBytes(name3);
            length = DsppParaTable.name3.length;
            if (length > Bytes.Length)
            {
                length = Bytes.Length;
            }
            Buffer.BlockCopy(Bytes, 0, Array, DsppParaTable.name3.addres, length);

            // Unlike the names, the lock and link blocks are copied at the table length, so their
            // GetBytes results must be at least that long or BlockCopy throws.
            Bytes = locked.GetBytes();
            length = DsppParaTable.look.length;
            Buffer.BlockCopy(Bytes, 0, Array, DsppParaTable.look.addres, length);

            length = DsppParaTable.link.length;
            Bytes = Link.GetBytes();
            Buffer.BlockCopy(Bytes, 0, Array, DsppParaTable.link.addres, length);

            // Mode parameters are written from the para address at their own length, which must
            // still end within Size.
            int maxAddr = DsppParaTable.para.addres;
            var arr = modePara.GetBytes();
            Buffer.BlockCopy(arr, 0, Array, maxAddr, arr.Length);

            // Offsets 0..5 hold the start marker and this CRC, so the checksum starts at 6.
            // CheckArry and ArryToData read it back from offset 4, so DsppParaTable.dacrc must
            // point there.
            crcData = CRC.CRC16_1021(0, Array, 6, Size - 6);//数据校验
            Buffer.BlockCopy(BitConverter.GetBytes(crcData), 0, Array, DsppParaTable.dacrc.addres, DsppParaTable.dacrc.length); //数据CRC
            // Computed after the data CRC is written, so it covers the final image.
            crcArea = CRC.CRC16_1021(0, Array, 0, Size); //区域校验
            arry = Array;
        }

        /// <summary>
        /// Returns null when the image is valid; otherwise returns the message for the first failed
        /// check, in the order length, start marker, data CRC.
        /// </summary>
        public static string CheckArry(byte[] arry)
        {
            if (arry == null || arry.Length != Size)
            {
                return "参数存储区大小错误\n";
            }
            if (StartBlock != BitConverter.ToUInt32(arry, 0))
            {
                return "参数存储区起始标识错误\n";
            }
            if (CRC.CRC16_1021(0, arry, 6, Size - 6) != BitConverter.ToUInt16(arry, 4))
            {
                return "参数存储区CRC校验错误\n";
            }
            return null;
        }

        /// <summary>
        /// Runs the same checks as CheckArry before changing any field, then restores the CRCs,
        /// names, lock data, link and mode parameters. A lock error stops parsing with the names
        /// and CRCs already replaced but the link and mode data unchanged.
        /// </summary>
        public string ArryToData()
        {
            if (arry == null || arry.Length != Size)
            {
                return "参数数组错误\n";
            }
            byte[] Array;
            int length;
            ushort checkCrc = CRC.CRC16_1021(0, arry, 6, Size - 6);
            if (StartBlock != BitConverter.ToUInt32(arry, 0))
            {
                return "参数存储区起始标识错误\n";
            }
            if (checkCrc != BitConverter.ToUInt16(arry, 4))
            {
                return "参数存储区CRC校验错误\n";
            }
            startBlock = StartBlock;
            crcData = checkCrc;
            // The scheme CRC sits right after the data CRC, at offset 6.
            crcSche = BitConverter.ToUInt16(arry, 6);
            crcArea = CRC.CRC16_1021(0, arry, 0, Size); //区域校验

            length = DsppParaTable.name0.length;
            Array = new byte[length];
            Buffer.BlockCopy(arry, DsppParaTable.name0.addres, Array, 0, length); //方案名称
            // Strips zero padding and the private-use character U+F8F5. It also strips replacement
            // characters produced by bytes that are not valid UTF-8, such as a multibyte character
            // cut at the slot end.
            name0 = Regex.Replace(Encoding.UTF8.GetString(Array), "\0|\uF8F5|�", "");
            length = DsppParaTable.name1.length;
            Array = new byte[length];
            Buffer.BlockCopy(arry, DsppParaTable.name1.addres, Array, 0, length);
            name1 = Regex.Replace(Encoding.UTF8.GetString(Array), "\0|\uF8F5|�", "");
            length = DsppParaTable.name2.length;
            Array = new byte[length];
            Buffer.BlockCopy(arry, DsppParaTable.name2.addres, Array, 0, length);
            name2 = Regex.Replace(Encoding.UTF8.GetString(Array), "\0|\uF8F5|�", "");
            length = DsppParaTable.name3.length;
            Array = new byte[length];
            Buffer.BlockCopy(arry, DsppParaTable.name3.addres, Array, 0, length);
            name3 = Regex.Replace(Encoding.UTF8.GetString(Array), "\0|\uF8F5|�", "");

            string str = locked.Set(arry, DsppParaTable.look.addres); //锁定权限
            if (!string.IsNullOrEmpty(str))
            {
                return str;
            }

            length = DsppParaTable.link.length;
            Array = new byte[length];
            Buffer.BlockCopy(arry, DsppParaTable.link.addres, Array, 0, length);
            // Link parses its own copy of the slot, while locked.Set and modePara.ArryToData take
            // the whole image plus an offset.
            Link.ArryToData(Array);

            int maxAddr = DsppParaTable.para.addres;
            // The mode parser's result is returned unchanged as this method's result.
            return modePara.ArryToData(arry, maxAddr);
        }

        /// <summary>
        /// Shapes modePara to the DSP function list. For each section, FindChan gives the channel
        /// count, FindUnit gives the number of filter or FIR units, and FindAddr returning -1 marks
        /// an optional block as absent. Channel parts, the AB mixer and calibration are recreated
        /// with defaults such as GainBypass, so their earlier settings are lost.
        /// </summary>
        public void InitFromAddrList()
        {
            int chanPara1 = funcList.FindChan(FuncName.IntEnvGain);
            int chanPara2;
            int Addr;

            // A channel count of zero removes the section.
            if (chanPara1 == 0)
            {
                modePara.IntEnvPart = null;
            }
            else
            {
                // The array is reallocated only when the count changes, but each element is
                // replaced below either way.
                if (modePara.CountIntEnv != chanPara1)
                {
                    modePara.IntEnvPart = new EnvPara[chanPara1];
                }
                for (int i = 0; i < chanPara1; ++i)
                {
                    var envpara = new EnvPara();
                    envpara.GainType = GainType.GainBypass;
                    envpara.gain.start = 1;
                    Addr = funcList.FindUnit(FuncName.IntEnvPEQ, i + 1);
                    envpara.CountFt = Addr;
                    envpara.FdArry = FirDescribe.Default_x5();
                    Addr = funcList.FindUnit(FuncName.IntEnvFIR, i + 1);
                    envpara.fir = new Fir(Addr);
                    envpara.fir.enable = 1;
                    modePara.IntEnvPart[i] = envpara;
                }
            }

            chanPara1 = funcList.FindChan(FuncName.IntputGain);

            if (chanPara1 == 0)
            {
                modePara.IntPutPart = null;
            }
            else
            {
                if (modePara.CountIntMid != chanPara1)
                {
                    modePara.IntPutPart = new ChanPara[chanPara1];
                }
                for (int i = 0; i < chanPara1; ++i)
                {
                    Addr = funcList.FindUnit(FuncName.IntputPEQ, i + 1);
                    // Up to 15 PEQ units gives an InAPara with CountFt equal to the unit count.
                    // Larger counts give an InBPara with Addr / 12; for example, 24 units give 2.
                    if (Addr <= 15)
                    {
                        var inapara = new InAPara();
                        inapara.GainType = GainType.GainBypass;
                        inapara.gain.start = 1;
                        inapara.CountFt = Addr;
                        modePara.IntPutPart[i] = inapara;
                    }
                    else
                    {
                        var inbpara = new InBPara();
                        inbpara.GainType = GainType.GainBypass;
                        inbpara.gain.start = 1;
                        inbpara.CountFt = Addr / 12;
                        modePara.IntPutPart[i] = inbpara;
                    }
                }
            }

            chanPara2 = funcList.FindChan(FuncName.OutPreGain);
            if (chanPara2 == 0)
            {
                modePara.OutPrePart = null;
            }
            else
            {
                if (modePara.CountOutPre != chanPara2)
                {
                    modePara.OutPrePart = new OutPrePara[chanPara2];
                }
                for (int i = 0; i < chanPara2; ++i)
                {
                    var outpre = new OutPrePara();
                    outpre.GainType = GainType.GainBypass;
                    outpre.gain.start = 2;
                    Addr = funcList.FindUnit(FuncName.OutPrePEQ, i + 1);
                    outpre.CountFt = Addr;
                    Addr = funcList.FindUnit(FuncName.OutPreFIR, i + 1);
                    // FIR, contour and zoom-factor parts are created only when the channel has an
                    // OutPreFIR block.
                    if (Addr != 0)
                    {
                        outpre.FdArry = FirDescribe.Default_x5();
                        outpre.Contour = new FilterLFContour();
                        outpre.Factor = new FilterZoomFactor();
                        outpre.fir = new Fir(Addr);
                    }
                    modePara.OutPrePart[i] = outpre;
                }
            }

            chanPara2 = funcList.FindChan(FuncName.OutputGain);
            // OutPutPart is indexed right after this assignment, so entries 0..chanPara2-1 must
            // exist once CountOutPut is set.
            modePara.CountOutPut = chanPara2;
            for (int i = 0; i < chanPara2; ++i)
            {
                modePara.OutPutPart[i].GainType = GainType.GainBypass;
                modePara.OutPutPart[i].gain.start = 2;
                Addr = funcList.FindUnit(FuncName.OutputPEQ, i + 1);
                modePara.OutPutPart[i].CountFt = Addr;
                int Index = funcList.FindAddr(FuncName.OutputPEQCut, i + 1);
                // FilterHLC1 pairs are used when there is no OutputPEQCut block, and FilterHLC2
                // pairs otherwise.
                if (Index == -1)
                {
                    modePara.OutPutPart[i].FtArryHL = new FilterHLC1[]
                    {
                        new FilterHLC1(0), new FilterHLC1(1)
                    };
                }
                else
                {
                    modePara.OutPutPart[i].FtArryHL = new FilterHLC2[]
                    {
                        new FilterHLC2(0), new FilterHLC2(1)
                    };
                }
                Index = funcList.FindAddr(FuncName.OutputFIR, i + 1);
                if (Index != -1)
                {
                    Addr = funcList.FindUnit(FuncName.OutputFIR, i + 1);
                    modePara.OutPutPart[i].fir = new Fir(Addr);
                }
                // Either RMS compressor variant gives the channel an RMS limiter. Here and below,
                // blocks that are absent leave the existing entry's field as it was.
                if (funcList.FindAddr(FuncName.FRmsCompress08, i + 1) != -1 || funcList.FindAddr(FuncName.RmsCompress0C, i + 1) != -1)
                {
                    modePara.OutPutPart[i].rmsl = new LimiterRms();
                }
                Addr = funcList.FindUnit(FuncName.FRmsLimiterAPEQ, i + 1);
                modePara.OutPutPart[i].CountFtRms = Addr;
                if (funcList.FindAddr(FuncName.PeakCompress, i + 1) != -1)
                {
                    modePara.OutPutPart[i].peak = new LimiterPeak();
                }
                if (funcList.FindAddr(FuncName.Damp, i + 1) != -1)
                {
                    modePara.OutPutPart[i].damp = new Damp();
                }
            }
            if (funcList.FindAddr(FuncName.MixerA, 0) != -1 &&
                funcList.FindAddr(FuncName.MixerB, 0) != -1)
            {
                modePara.mixerAB = new MixerAB();
            }
            else
            {
                modePara.mixerAB = null;
            }
            if (funcList.FindAddr(FuncName.MixerNxM, 0) == -1)
            {
                modePara.mixerNM = null;
            }
            else
            {
                // chanPara1 still holds the IntputGain channel count here. With no input channels,
                // the input count comes from the mixer size; for example, 16 mixer units over 4
                // outputs give 4 inputs.
                int countin = 0;
                if (chanPara1 == 0)
                {
                    countin = funcList.FindUnit(FuncName.MixerNxM, 0) / chanPara2;
                }
                else
                {
                    countin = chanPara1;
                }

                // The existing mixer and its gains are kept when its cell count already equals
                // inputs × outputs.
                if (modePara.mixerNM == null || modePara.mixerNM.mixer.Length != countin * chanPara2)
                {
                    modePara.mixerNM = new MixerNM(countin, chanPara2);
                }
            }
            int chanCali1 = funcList.FindChan(FuncName.CalibrationLevel);
            chanPara2 = funcList.FindChan(FuncName.CalibrationDelay);
            if (chanCali1 + chanPara2 == 0)
            {
                modePara.calibration = null;
            }
            else
            {
                // Sized 4 by 4 and scanned as eight channels; only channels with a level block get
                // a CaliLevel of 18, and only those with a delay block get a CaliDelay of 0.
                modePara.calibration = new Calibration(4, 4);
                for (int i = 0; i < 8; ++i)
                {
                    int level, delay;
                    level = funcList.FindAddr(FuncName.CalibrationLevel, i + 1);
                    delay = funcList.FindAddr(FuncName.CalibrationDelay, i + 1);
                    if (level != -1)
                    {
                        modePara.calibration.calichan[i].caliLevel = new CaliLevel(18.0f);
                    }
                    if (delay != -1)
                    {
                        modePara.calibration.calichan[i].caliDelay = new CaliDelay(0.0f);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the parts that InitFromAddrList created with coefficients read from a scheme area
        /// at the same function-list addresses, so it must run after that method on the same
        /// function list.
        /// </summary>
        public void InitFromDM0(DsppSchmeArea area)
        {
            int count;
            int start;

            // Links this image to the scheme area it was filled from; UpDataToArry stores this
            // value at offset 6.
            crcSche = area.crcData;

            for (int j = 0; j < modePara.CountIntEnv; ++j)
            {
                if (modePara.IntEnvPart[j].fir != null)
                {
                    count = modePara.IntEnvPart[j].fir.Count;
                    start = funcList.FindAddr(FuncName.IntEnvFIR, j + 1);
                    var he = modePara.IntEnvPart[j].fir.HnDsp;
                    // Reads Count FIR taps from consecutive parameters starting at the block
                    // address.
                    for (int i = 0; i < count; ++i)
                    {
                        he[i] = area.GetParameter(start + i);
                    }
                }
            }
            for (int j = 0; j < modePara.CountOutPut; ++j)
            {
                if (modePara.OutPutPart[j].fir != null)
                {
                    count = modePara.OutPutPart[j].fir.Count;
                    start = funcList.FindAddr(FuncName.OutputFIR, j + 1);
                    var he = modePara.OutPutPart[j].fir.HnDsp;
                    for (int i = 0; i < count; ++i)
                    {
                        he[i] = area.GetParameter(start + i);
                    }
                }
            }
            if (modePara.mixerNM != null)
            {
                int addr = funcList.FindAddr(FuncName.MixerNxM, 0);
                float para;
                for (int i = 0; i < modePara.mixerNM.mixer.Length; ++i)
                {
                    para = area.GetParameter(addr++);
                    // A linear gain of exactly zero becomes a muted cell with 0 dB and normal
                    // phase.
                    if (para == 0.0f)
                    {
                        modePara.mixerNM.mixer[i].mute = 1;
                        modePara.mixerNM.mixer[i].phase = 0;
                        modePara.mixerNM.mixer[i].gain = 0.0f;
                    }
                    else
                    {
                        if (para < 0.0f)
                        {
                            para = Math.Abs(para);
                            modePara.mixerNM.mixer[i].phase = 1;
                        }
                        else
                        {
                            modePara.mixerNM.mixer[i].phase = 0;
                        }
                        modePara.mixerNM.mixer[i].mute = 0;
                        // Converts linear gain to dB, truncated toward zero to 0.1 dB. For 0.5:
                        // 20·log10(0.5) = -6.0206, times 10 is -60.206, cast to -60, giving -6.0
                        // dB. A negative value sets phase to 1 and uses its magnitude.
                        modePara.mixerNM.mixer[i].gain = (int)(20 * Math.Log10(para) * 10) / 10.0f;
                    }
                }
            }
            if (modePara.calibration != null)
            {
                for (int i = 0; i < modePara.calibration.calichan.Length; ++i)
                {
                    int addr = funcList.FindAddr(FuncName.CalibrationLevel, i + 1);
                    if (addr != -1)
                    {
                        double para = area.GetParameter(addr);
                        // A zero level is read as unity so the logarithm stays finite, giving 18
                        // dB.
                        if (para == 0.0)
                        {
                            para = 1.0;
                        }
                        // Level in dB plus an 18 dB offset; a parameter of 2 gives 20·log10(2) +
                        // 18 ≈ 24.02. caliLevel exists here only if InitFromAddrList found the
                        // same CalibrationLevel address.
                        modePara.calibration.calichan[i].caliLevel.value = (float)(20 * Math.Log10(para) + 18);
                    }
                }
            }
        }

        /// <summary>
        /// Writes value into all Size bytes, so arry must already hold at least Size bytes; the
        /// copy constructor does not allocate it.
        /// </summary>
        public void ClearArray(byte value)
        {
            for (int i = 0; i < Size; ++i)
            {
                arry[i] = value;
            }
        }

        public override string ToString()
        {
            StringBuilder Sb = new StringBuilder();
            Sb.Append(string.Format("startBlock={0:X8} daCrc={1:X4} shCrc={2:X4}\n", StartBlock, crcData, crcSche));
            Sb.Append("Name0:" + name0 + "\n");
            Sb.Append("Name1:" + name1 + "\n");
            Sb.Append("Name2:" + name2 + "\n");
            Sb.Append("Name3:" + name3 + "\n");
            Sb.Append(locked.ToString() + "\n");
            Sb.Append(Link.ToString() + "\n");
            Sb.Append(modePara.ToString() + "\n");
            // End of the mode parameters, that is, how far into the image data is written.
            int endAddr = DsppParaTable.para.addres + modePara.Length;
            Sb.Append(string.Format("存储区已写入0x{0:X4}.\n", endAddr));
            return Sb.ToString();
        }

        /// <summary>
        /// Copies only name2, name3, the lock data and the mode parameters; name0, name1, Link and
        /// the CRCs keep their values. area must be a DsppParaArea, because the result of the
        /// as-cast is dereferenced.
        /// </summary>
        public override void Set(ParaAreaBass area, out string tips, out string errr) //调用前要确保两者为同一对象
        {
            DsppParaArea source = area as DsppParaArea;
            DsppParaArea obj = this;
            tips = null;
            errr = null;
            string text = null;
            string key = null;

            obj.name2 = source.name2.Clone() as string;
            obj.name3 = source.name3.Clone() as string;
            if (obj.locked == null)
            {
                obj.locked = new DsppLocked();
            }
            if (obj.Link == null)
            {
                obj.Link = new LinkTurn(4, 4);
            }
            if (obj.modePara == null)
            {
                obj.modePara = new ModePara();
            }
            obj.locked.Set(source.locked);
            obj.modePara.Set(source.modePara, out text, out key);
            // String concatenation treats null as empty, so tips and errr hold the mode messages,
            // or an empty string when there are none.
            tips += text;
            errr += key;
        }

        /// <summary>
        /// Deep copy through the copy constructor, without the byte image or CRCs.
        /// </summary>
        public DsppParaArea Clone()
        {
            return new DsppParaArea(this);
        }
    }
}
