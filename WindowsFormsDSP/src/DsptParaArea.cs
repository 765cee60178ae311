/*
** DSP-T参数存储区
** 2022/2/9 9:35
*/
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Holds the parameter storage area both as fields and as a fixed-size byte image. UpDataToArry
    /// packs the fields into arry, CheckArry and ArryToData validate and unpack it, and
    /// InitFromAddrList and InitFromDM0 fill modePara from funcList and from a scheme area.
    /// </summary>
    public class DsptParaArea : ParaAreaBass
    {
        //参数区起始标识
        public static readonly uint StartBlock = 0xAC1F0200;
        /// <summary>
        /// Byte length of the image. UpDataToArry, CheckArry and ArryToData all need exactly this
        /// many bytes, and both CRCs run to this end.
        /// </summary>
        public static readonly int Size = 12288;

        /// <summary>
        /// CRC-16 of the whole image, including the stored data CRC. UpDataToArry and ArryToData
        /// recompute it, but it is not written into the image.
        /// </summary>
        public ushort crcArea;
        /// <summary>
        /// CRC-16 of bytes 6 to Size-1, checked against the value at offset 4. It leaves out the
        /// start flag and its own slot.
        /// </summary>
        public ushort crcData;
        /// <summary>
        /// Scheme CRC that InitFromDM0 takes from a DsppSchmeArea and ArryToData reads back from
        /// offset 6. It lies inside the range the data CRC covers.
        /// </summary>
        public ushort crcSche;

        public DsptParaArea() 
        { 
            locked = new DsppLocked();
            Link = new LinkTurn(2, 4);
            modePara = new ModePara();
            arry = new byte[Size];
        }
        /// <summary>
        /// With write true, locked, Link and modePara are not created here. Set creates any that
        /// are still null before it copies into them.
        /// </summary>
        public DsptParaArea(bool write)
        {
            if (!write)
            {
                locked = new DsppLocked();
                Link = new LinkTurn(2, 4);
                modePara = new ModePara();
            }
            arry = new byte[Size];
        }
        /// <summary>
        /// Copies the names and clones of locked, Link and modePara; arry is not copied from
        /// source.
        /// </summary>
        public DsptParaArea(DsptParaArea source)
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
            name1 = "|BELRATIA IDL|DSP-T|";
            name2 = "ADAU|96KHz|2IN-4OUT";
            name3 = "DSP-T 2IN-4OUTM";
        }
        //更新字节数组
        public void UpDataToArry()
        {
            // Everything is built in a fresh zeroed buffer and arry is replaced only at the end.
            // Bytes not written, such as the tail of a short name, stay zero, and a throw partway
            // through leaves the old image in place.
            byte[] arryTmp = new byte[Size];
            //起始标志
            byte[] arryStart = BitConverter.GetBytes(StartBlock);
            int length = DsppParaTable.start.length;
            Buffer.BlockCopy(arryStart, 0, arryTmp, DsppParaTable.start.addres, length);
            //Schme Crc
            Array.Copy(BitConverter.GetBytes(crcSche), 0, arryTmp, DsppParaTable.shcrc.addres, DsppParaTable.shcrc.length);
            /***/
            //name0
            byte[] arryName = Encoding.UTF8.GetBytes(name0);
            // Names are UTF-8 encoded and cut to the field length. A cut can split a multi-byte
            // character, which ArryToData then decodes as U+FFFD and strips.
            length = DsppParaTable.name0.length;
            if (length > arryName.Length)
            {
                length = arryName.Length;
            }
            Buffer.BlockCopy(arryName, 0, arryTmp, DsppParaTable.name0.addres, length);
            //name1
            arryName = Encoding.UTF8.GetBytes(name1);
            length = DsppParaTable.name1.length;
            if (length > arryName.Length)
            {
                length = arryName.Length;
            }
            Buffer.BlockCopy(arryName, 0, arryTmp, DsppParaTable.name1.addres, length);
            //name2
            arryName = Encoding.UTF8.GetBytes(name2);
            length = DsppParaTable.name2.length;
            if (length > arryName.Length)
            {
                length = arryName.Length;
            }
            Buffer.BlockCopy(arryName, 0, arryTmp, DsppParaTable.name2.addres, length);
            //name3
            arryName = Encoding.UTF8.GetBytes(name3);
            length = DsppParaTable.name3.length;
            if (length > arryName.Length)
            {
                length = arryName.Length;
            }
            Buffer.BlockCopy(arryName, 0, arryTmp, DsppParaTable.name3.addres, length);
            /***/
            //locked
            byte[] arryPara = locked.GetBytes();
            // The table length sets the copy size, not the length GetBytes returns. GetBytes must
            // return at least that many bytes or Buffer.BlockCopy throws; the same holds for Link
            // below.
            length = DsppParaTable.look.length;
            Buffer.BlockCopy(arryPara, 0, arryTmp, DsppParaTable.look.addres, length);
            /***/
            //Link
            length = DsppParaTable.link.length;
            arryPara = Link.GetBytes();
            Buffer.BlockCopy(arryPara, 0, arryTmp, DsppParaTable.link.addres, length);
            /***/
            //输入输出参数
            int addres = DsppParaTable.para.addres;
            // The mode parameters are copied at their full length from para.addres, with no cap
            // from the table.
            arryPara = modePara.GetBytes();
            Buffer.BlockCopy(arryPara, 0, arryTmp, addres, arryPara.Length);
            //数据校验码
            crcData = CRC.CRC16_1021(0, arryTmp, 6, Size - 6);
            Array.Copy(BitConverter.GetBytes(crcData), 0, arryTmp, DsppParaTable.dacrc.addres, DsppParaTable.dacrc.length);
            //整体校验
            crcArea = CRC.CRC16_1021(0, arryTmp, 0, Size);
            arry = arryTmp;
        }
        //检查校验与起始标识
        public static string CheckArry(byte[] arry)
        {
            // Checks run in order: size, start flag, then data CRC. The first failure returns its
            // message, and null means the image passed all three.
            if ((null == arry) || (Size != arry.Length))
            {
                return "参数存储区大小错误\n";
            }
            if (DsptParaArea.StartBlock != BitConverter.ToUInt32(arry, 0))
            {
                return "参数存储区起始标识错误\n";
            }
            if (
                CRC.CRC16_1021(0, arry, 6, Size - 6)
                != BitConverter.ToUInt16(arry, 4))
            {
                return "参数存储区CRC校验错误\n";
            }
            return null;
        }
        //从字节数组更新数据
        public string ArryToData()
        {
            if ((null == arry) || (Size != arry.Length))
            {
                return "参数数组错误\n";
            }
            byte[] tmpArry;
            int length;
            int addres;

            // The CRC is computed before the start-flag test but used only after both tests pass.
            // No field changes unless both succeed.
            ushort crcDatatmp = CRC.CRC16_1021(0, arry, 6, Size - 6);
            if (DsptParaArea.StartBlock != BitConverter.ToUInt32(arry, 0))
            {
                return "参数存储区起始标识错误\n";
            }
            if (
                crcDatatmp
                != BitConverter.ToUInt16(arry, 4))
            {
                return "参数存储区CRC校验错误\n";
            }
            startBlock = StartBlock;
            crcData = crcDatatmp;
            crcSche = BitConverter.ToUInt16(arry, 6);
            crcArea = CRC.CRC16_1021(0, arry, 0, Size);
            /***/
            //Name0
            length = DsppParaTable.name0.length;
            tmpArry = new byte[length];
            Buffer.BlockCopy(arry, DsppParaTable.name0.addres, tmpArry, 0, length);
            name0 = Encoding.UTF8.GetString(tmpArry);
            // Removes NUL padding, U+F8F5 and the replacement character U+FFFD, so a name shorter
            // than its field comes back without its zero fill.
            name0 = Regex.Replace(name0, "\0|\uF8F5|�", "");
            //Name1
            length = DsppParaTable.name1.length;
            tmpArry = new byte[length];
            Buffer.BlockCopy(arry, DsppParaTable.name1.addres, tmpArry, 0, length);
            name1 = Encoding.UTF8.GetString(tmpArry);
            name1 = Regex.Replace(name1, "\0|\uF8F5|�", "");
            //Name2
            length = DsppParaTable.name2.length;
            tmpArry = new byte[length];
            Buffer.BlockCopy(arry, DsppParaTable.name2.addres, tmpArry, 0, length);
            name2 = Encoding.UTF8.GetString(tmpArry);
            name2 = Regex.Replace(name2, "\0|\uF8F5|�", "");
            //Name3
            length = DsppParaTable.name3.length;
            tmpArry = new byte[length];
            Buffer.BlockCopy(arry, DsppParaTable.name3.addres, tmpArry, 0, length);
            name3 = Encoding.UTF8.GetString(tmpArry);
            name3 = Regex.Replace(name3, "\0|\uF8F5|�", "");
            /***/
            //Locked
            string strErr;
            // locked.Set reads in place from the full image. If it returns an error, this method
            // returns with the names and CRCs already updated and Link and modePara left as they
            // were.
            strErr = locked.Set(arry, DsppParaTable.look.addres);
            if (!string.IsNullOrEmpty(strErr))
            {
                return strErr;
            }
            //Link
            length = DsppParaTable.link.length;
            tmpArry = new byte[length];
            Buffer.BlockCopy(arry, DsppParaTable.link.addres, tmpArry, 0, length);
            // Link.ArryToData returns nothing used here, so only locked and modePara can report
            // errors.
            Link.ArryToData(tmpArry);
            addres = DsppParaTable.para.addres;
            // The mode parameter parse result becomes this method's result.
            return modePara.ArryToData(arry, addres);
        }
        //从AddrList初始化
        public void InitFromAddrList()
        {
            int tmpa;
            // A FindAddr result of -1 marks a function the list does not contain. Channel numbers
            // passed to FindUnit and FindAddr are one-based (i + 1).
            int IntEnvCount = funcList.FindChan(FuncName.IntEnvGain);
            int OutputCount;
            // With no internal env channels, IntEnvPart is cleared, and the NxM mixer sizing below
            // falls back to the unit count.
            if (0 == IntEnvCount)
            {
                modePara.IntEnvPart = null;
            }
            else
            {
                // The array is reallocated only when the count changes, but every slot then gets a
                // fresh default EnvPara, so earlier values are never kept.
                if (modePara.CountIntEnv != IntEnvCount)
                {
                    modePara.IntEnvPart = new EnvPara[IntEnvCount];
                }
                for (int i = 0; i < IntEnvCount; i++)
                {
                    EnvPara tmpe = new EnvPara();
                    tmpe.GainType = GainType.GainBypass;
                    tmpe.gain.start = 1;
                    //滤波器组
                    tmpa = funcList.FindUnit(FuncName.IntEnvPEQ, i + 1);
                    tmpe.CountFt = tmpa;
                    tmpe.FdArry = FirDescribe.Default_x5();
                    tmpe.LowCut = new FilterHLC2(0);
                    //FIR
                    tmpa = funcList.FindUnit(FuncName.IntEnvFIR, i + 1);
                    tmpe.fir = new Fir(tmpa);
                    tmpe.fir.enable = 1;

                    modePara.IntEnvPart[i] = tmpe;
                }
            }
            OutputCount = funcList.FindChan(FuncName.OutputGain);
            modePara.CountOutPut = OutputCount;
            for (int i = 0; i < OutputCount; i++)
            {
                modePara.OutPutPart[i].GainType = GainType.GainBypass;
                modePara.OutPutPart[i].gain.start = 2;
                //滤波器组
                tmpa = funcList.FindUnit(FuncName.OutputPEQ, i + 1);
                modePara.OutPutPart[i].CountFt = tmpa;
                // Outputs without a separate cut function get a FilterHLC1 pair, otherwise a
                // FilterHLC2 pair, built with indexes 0 and 1.
                if (-1 == funcList.FindAddr(FuncName.OutputPEQCut, i + 1))
                {
                    modePara.OutPutPart[i].FtArryHL = new FilterHLC1[2] { new FilterHLC1(0), new FilterHLC1(1) };
                }
                else
                {
                    modePara.OutPutPart[i].FtArryHL = new FilterHLC2[2] { new FilterHLC2(0), new FilterHLC2(1) };
                }
                //FIR
                tmpa = funcList.FindAddr(FuncName.OutputFIR, i + 1);
                if (-1 != tmpa)
                {
                    tmpa = funcList.FindUnit(FuncName.OutputFIR, i + 1);
                    modePara.OutPutPart[i].fir = new Fir(tmpa);
                }
                //rms限幅
                if ((-1 != funcList.FindAddr(FuncName.FRmsCompress08, i + 1)) ||
                    (-1 != funcList.FindAddr(FuncName.RmsCompress0C, i + 1)))
                {
                    modePara.OutPutPart[i].rmsl = new LimiterRms();
                }
                tmpa = funcList.FindUnit(FuncName.FRmsLimiterAPEQ, i + 1);
                modePara.OutPutPart[i].CountFtRms = tmpa;

                //峰值限幅
                if (-1 != funcList.FindAddr(FuncName.PeakCompress, i + 1))
                {
                    modePara.OutPutPart[i].peak = new LimiterPeak();
                }
                //低音补偿
                if (-1 != funcList.FindAddr(FuncName.Damp, i + 1))
                {
                    modePara.OutPutPart[i].damp = new Damp();
                }
            }
            //输入输出混音AB
            if ((-1 != funcList.FindAddr(FuncName.MixerA, 0)) &&
                (-1 != funcList.FindAddr(FuncName.MixerB, 0)))
            {
                modePara.mixerAB = new MixerAB();
            }
            else
            {
                modePara.mixerAB = null;
            }
            //输入输出混音NxM
            if (-1 == funcList.FindAddr(FuncName.MixerNxM, 0))
            {
                modePara.mixerNM = null;
            }
            else
            {
                int IntEnvEnabled;
                // With no internal env channels, the row count is the NxM unit count divided by
                // the outputs: for example, 8 units over 4 outputs gives 2 rows. Otherwise it is
                // IntEnvCount.
                if (0 == IntEnvCount)
                {
                    IntEnvEnabled = funcList.FindUnit(FuncName.MixerNxM, 0) / OutputCount;
                }
                else
                {
                    IntEnvEnabled = IntEnvCount;
                }
                // The mixer is rebuilt only when it is missing or its size differs, so existing
                // gains survive a re-init with the same layout.
                if ((modePara.mixerNM == null) ||
                    (modePara.mixerNM.mixer.Length != (IntEnvEnabled * OutputCount)))
                {
                    modePara.mixerNM = new MixerNM(IntEnvEnabled, OutputCount);
                }
            }
            //时间电平校准器
            int levelCount = funcList.FindChan(FuncName.CalibrationLevel);
            int delayCount = funcList.FindChan(FuncName.CalibrationDelay);
            if (0 == (levelCount + delayCount))
            {
                modePara.calibration = null;
            }
            else
            {
                // Built for 4 and 4 channels. The loop probes channels 1 to 8 and gives only those
                // found a level starting at 18 or a delay starting at 0.
                modePara.calibration = new Calibration(4, 4);
                for (int i = 0; i < 8; i++)
                {
                    int addr1 = funcList.FindAddr(FuncName.CalibrationLevel, i + 1);
                    int addr2 = funcList.FindAddr(FuncName.CalibrationDelay, i + 1);
                    if (-1 != addr1)
                    {
                        modePara.calibration.calichan[i].caliLevel = new CaliLevel(18f);
                    }
                    if (-1 != addr2)
                    {
                        modePara.calibration.calichan[i].caliDelay = new CaliDelay(0f);
                    }
                }
            }
            // outMode is created when the NxM mixer has an entry at channel 1; otherwise it is
            // left as it was.
            if (-1 != funcList.FindAddr(FuncName.MixerNxM, 1))
            {
                modePara.outMode = new DspOutMode();
            }
        }
        //从DsppSchmeArea初始化
        public void InitFromDM0(DsppSchmeArea area)
        {
            // Must follow InitFromAddrList on the same funcList, because the FIR arrays, NxM mixer
            // and calibration levels filled here are the ones created there.
            crcSche = area.crcData;
            /**/
            for (int i = 0; i < modePara.CountIntEnv; i++)
            {
                if (null != modePara.IntEnvPart[i].fir)
                {
                    int number = modePara.IntEnvPart[i].fir.Count;
                    int addr = funcList.FindAddr(FuncName.IntEnvFIR, i + 1);
                    double[] hn = modePara.IntEnvPart[i].fir.HnDsp;
                    // Tap j is read from the scheme parameter at the FIR base address plus j and
                    // written into the array HnDsp returns.
                    for (int j = 0; j < number; j++)
                    {
                        hn[j] = area.GetParameter(addr + j);
                    }
                }
            }
            for (int i = 0; i < modePara.CountOutPut; i++)
            {
                if (null != modePara.OutPutPart[i].fir)
                {
                    int number = modePara.OutPutPart[i].fir.Count;
                    int addr = funcList.FindAddr(FuncName.OutputFIR, i + 1);
                    double[] hn = modePara.OutPutPart[i].fir.HnDsp;
                    for (int j = 0; j < number; j++)
                    {
                        hn[j] = area.GetParameter(addr + j);
                    }
                }
            }
            if (null != modePara.mixerNM)//输入输出混音NxM
            {
                int addr = funcList.FindAddr(FuncName.MixerNxM, 0);
                for (int i = 0; i < modePara.mixerNM.mixer.Length; i++)
                {
                    // Mixer gains are stored linear, with the sign giving the phase. Zero means
                    // muted; a negative value sets phase 1 and is then used by its magnitude.
                    float tmpf = area.GetParameter(addr++);
                    if (0 == tmpf)
                    {
                        modePara.mixerNM.mixer[i].mute = 1;
                        modePara.mixerNM.mixer[i].phase = 0;
                        modePara.mixerNM.mixer[i].gain = 0;
                    }
                    else
                    {
                        if (tmpf < 0)
                        {
                            tmpf = Math.Abs(tmpf);
                            modePara.mixerNM.mixer[i].phase = 1;
                        }
                        else
                        {
                            modePara.mixerNM.mixer[i].phase = 0;
                        }
                        modePara.mixerNM.mixer[i].mute = 0;
                        // Converts to dB, cut toward zero to 0.1 dB. For 0.5: 20*log10(0.5) =
                        // -6.0206, times 10 is -60.206, cut to -60, giving -6.0. For 2 the result
                        // is 6.0.
                        modePara.mixerNM.mixer[i].gain = (float)((int)(Math.Log10(tmpf) * 20.0 * 10.0)) / 10;
                    }
                }
            }
            //时间电平校准器
            if (null != modePara.calibration)
            {
                for (int i = 0; i < modePara.calibration.calichan.Length; i++)
                {
                    int addr = funcList.FindAddr(FuncName.CalibrationLevel, i + 1);
                    if (-1 != addr)
                    {
                        double tmpd = area.GetParameter(addr);
                        // A zero level would make log10 infinite, so it is treated as 1, which
                        // maps to 18.
                        if (0 == tmpd)
                        {
                            tmpd = 1.0;
                        }
                        // The stored level is linear around an 18 dB offset: 1 maps to 18, and 0.5
                        // maps to 20*log10(0.5)+18, about 11.98. caliLevel must exist for every
                        // channel that has an address, which InitFromAddrList ensures.
                        modePara.calibration.calichan[i].caliLevel.value = (float)(20.0 * Math.Log10(tmpd) + 18.0);
                    }
                }
            }
        }
        //清空数组为value
        public void ClearArray(byte value)
        {
            // Writes value into the first DsppParaArea.Size bytes, so arry must be at least that
            // long.
            for (int i = 0; i < DsppParaArea.Size; i++)
            {
                arry[i] = value;
            }
        }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            // Prints the StartBlock constant, not a flag read from an image.
            str.Append(string.Format("startBlock={0:X8} daCrc={1:X4} shCrc={2:X4}\n", StartBlock, crcData, crcSche));
            str.Append("Name0:" + name0 + "\n");
            str.Append("Name1:" + name1 + "\n");
            str.Append("Name2:" + name2 + "\n");
            str.Append("Name3:" + name3 + "\n");
            str.Append(locked.ToString() + "\n");
            str.Append(Link.ToString() + "\n");
            str.Append(modePara.ToString() + "\n");
            // The reported length is where the mode parameters end: their start address plus
            // modePara.Length, shown in hex.
            int length = DsppParaTable.para.addres + modePara.Length;
            str.Append(string.Format("存储区已写入0x{0:X4}.\n", length));
            return str.ToString();
        }

        public override void Set(ParaAreaBass area, out string tips, out string errr)
        {
            // Copies only name2, name3, locked and modePara from the source. This object's name0,
            // name1 and Link stay as they are.
            DsptParaArea source = area as DsptParaArea;
            DsptParaArea dest = this;

            tips = null;
            errr = null;
            string tipsTemp = null;
            string errrTemp = null;

            dest.name2 = source.name2.Clone() as string;
            dest.name3 = source.name3.Clone() as string;
            // Missing sub-objects are created first so the Set calls below have a target.
            if (dest.locked == null) dest.locked = new DsppLocked();
            if (dest.Link == null) dest.Link = new LinkTurn(2, 4);
            if (dest.modePara == null) dest.modePara = new ModePara();
            dest.locked.Set(source.locked);

            dest.modePara.Set(source.modePara, out tipsTemp, out errrTemp);
            // Concatenating onto the initial null turns a null result into an empty string. tips
            // and errr therefore come back empty, not null, when modePara.Set reports nothing.
            tips = tips +tipsTemp;
            errr = errr + errrTemp;
        }

        public DsptParaArea Clone()
        {
            return new DsptParaArea(this);
        }
    }
}
