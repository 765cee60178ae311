/*
 * Holds one device storage area of 11872 bytes and converts it in both directions between a flat
 * byte image and structured settings: the names, lock flags, link, two delay words, chip code, the
 * 5120-byte DSP program, the 4096-byte parameter RAM, the control registers, the function list and
 * the mode parameters. ArryToData checks the CRC stored in the last two bytes of arry, unpacks
 * every section, rebuilds the modePara layout from the function list with InitFromAddrList, and
 * then lets modePara read its own section. UpDataToParameter turns the modePara settings (gains,
 * delays, biquads, limiters, mixers) into 4-byte fixed-point words in parameter. UpDataToArry then
 * packs everything into a new image and appends its CRC.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    /// <summary>
    /// DspdParaArea存储区
    /// </summary>
    public class DspdParaArea : ParaAreaBass
	{
        /// <summary>
        /// Two delay words in samples. UpDataToArry writes them little-endian at the dely slot.
        /// UpDataToParameter fills them only for inputs that have no delay address in the function
        /// list.
        /// </summary>
        public ushort[] delay;
        /// <summary>
        /// DSP program memory. ToString dumps it as 1024 instructions of 5 bytes each.
        /// </summary>
        public byte[] program;
        /// <summary>
        /// Parameter RAM of 1024 words, 4 bytes each, stored most significant byte first. Word
        /// index n starts at byte n*4, so valid word addresses are 0..1023, the range that
        /// UpDataToParameter checks before every write.
        /// </summary>
        public byte[] parameter;
        public byte[] controlRegister;
        /// <summary>
        /// 预留4字节=[2:区域crc][2:crc覆盖程序+param数据+ModePara]
        /// </summary>
        public ushort crcArea;
        /// <summary>
        /// 程序crc=2字节
        /// </summary>
        public ushort crcProg;
        /// <summary>
        /// param数据crc=2字节
        /// </summary>
        public ushort crcPara;
        /// <summary>
        /// ModePara crc=2字节
        /// </summary>
        public ushort crcMode;
        /// <summary>
        /// Copy of the whole-area CRC held in the last two bytes of the image. It is set after
        /// packing in UpDataToArry and after a passed check in ArryToData.
        /// </summary>
        public ushort crcStop;
        /// <summary>
        /// Chip code written to the type slot of the image. It is replaced by the stored value when
        /// an image is read.
        /// </summary>
        public ushort iccode = (ushort)1;
        /// <summary>
        /// Total image length in bytes. Every CRC covers Size-2 bytes and keeps the last two for
        /// the checksum itself.
        /// </summary>
        public static readonly int Size =11872;

        /// <summary>
        /// Builds an empty area with every buffer and sub-object allocated, so ArryToData can load
        /// an image straight into it.
        /// </summary>
        public DspdParaArea()
        {
            this.delay = new ushort[2];
            this.program = new byte[5120];
            this.parameter = new byte[4096];
            this.controlRegister = new byte[19];
            this.locked = new DspdLocked();
            this.Link = new LinkTurn(2, 4);
            this.funcList = new FuncList();
            this.modePara = new ModePara();
            this.arry = new byte[Size];
            this.cache = new byte[DspdStorageTable.para.length];
        }
        /// <summary>
        /// Builds a copy through Clone. It copies the four names and the two delay words, and calls
        /// Clone on locked, Link, funcList and modePara, so the copy shares none of those objects
        /// with the source.
        /// </summary>
        public DspdParaArea(DspdParaArea source)
        {
            this.name0 = (string)source.name0.Clone();
            this.name1 = (string)source.name1.Clone();
            this.name2 = (string)source.name2.Clone();
            this.name3 = (string)source.name3.Clone();
            this.delay = new ushort[2];
            Array.Copy(source.delay, this.delay, 2);
            this.locked = source.locked.Clone();
            this.Link = source.Link.Clone();
            this.funcList = source.funcList.Clone();
            this.modePara = source.modePara.Clone();
        }
		/// <summary>
		/// 该处仅用于在系统升级时代替初始化部分字符之用
		/// </summary>
		/// <param name="write"></param>
		public DspdParaArea(bool write)
		{
		    // With write true only arry and cache are allocated below, and the other members stay
		    // unset.
		    if(!write)
            {
                this.delay = new ushort[2];
                this.program = new byte[5120];
                this.parameter = new byte[4096];
                this.controlRegister = new byte[19];
                this.locked = new DspdLocked();
                this.Link = new LinkTurn(2, 4);
                this.funcList = new FuncList();
                this.modePara = new ModePara();
		    }
            this.arry = new byte[Size];
            this.cache = new byte[DspdStorageTable.para.length];
        }
		public void SetIdent()
		{
			this.name0 = "AP v1.0.0.0";
			this.name1 = "Garsalin|DigiMod-X|DigiModXnnnn";
			this.name2 = "||";
			this.name3 = "DM3004P4_2IN-3OUT4D           ";
		}
        /// <summary>
        /// Stores a raw 32-bit value at word regaddr, most significant byte first.
        /// BitConverter.GetBytes gives host byte order, which is assumed little-endian here.
        /// Example: regaddr 3 with 0x00000031 writes 00 00 00 31 to bytes 12..15.
        /// </summary>
        public void SetParameter(int regaddr, uint data)
        {
            regaddr *= 4;
            Byte[] arry = BitConverter.GetBytes(data);
            parameter[regaddr + 0] = arry[3];
            parameter[regaddr + 1] = arry[2];
            parameter[regaddr + 2] = arry[1];
            parameter[regaddr + 3] = arry[0];
        }
        /// <summary>
        /// Stores a value as fixed point with 23 fraction bits, masked to 28 bits. Example: 0.5
        /// gives 0.5*2^23 = 0x00400000. -0.5 gives 0xFFC00000, which the mask turns into
        /// 0x0FC00000. Values with magnitude 16 or more lose their upper bits to the mask.
        /// </summary>
        public void SetParameter(int regaddr, float data)
        {
            regaddr *= 4;
            Byte[] arry = BitConverter.GetBytes(unchecked((uint)(long)(((double)data) * Math.Pow(2, 23))) & 0x0FFFFFFF);
            parameter[regaddr + 0] = arry[3];
            parameter[regaddr + 1] = arry[2];
            parameter[regaddr + 2] = arry[1];
            parameter[regaddr + 3] = arry[0];
        }
        /// <summary>
        /// Same fixed-point encoding as the float overload, applied to the biquad coefficients that
        /// DspAlgorithm.CalcAB computes in double precision.
        /// </summary>
        public void SetParameter(int regaddr, double data)
        {
            regaddr *= 4;
            Byte[] arry = BitConverter.GetBytes(unchecked((uint)(long)(data * Math.Pow(2, 23))) & 0x0FFFFFFF);
            parameter[regaddr + 0] = arry[3];
            parameter[regaddr + 1] = arry[2];
            parameter[regaddr + 2] = arry[1];
            parameter[regaddr + 3] = arry[0];
        }
        /// <summary>
        /// Reads num consecutive words from word regaddr and puts each one back into host
        /// (little-endian) byte order, so the caller can pass the result to BitConverter. The
        /// caller must keep regaddr+num within 1024 words.
        /// </summary>
        public byte[] GetParameter(int regaddr,int num)
        {
            byte[] arry = new byte[num * 4];
            regaddr *= 4;
            for (int i = 0; i < num; i++)
            {
                int j = i * 4;
                arry[j + 0] = parameter[regaddr + 3];
                arry[j + 1] = parameter[regaddr + 2];
                arry[j + 2] = parameter[regaddr + 1];
                arry[j + 3] = parameter[regaddr + 0];
                regaddr += 4;
            }
            return arry;
        }
        /// <summary>
        /// Decodes one fixed-point word. Bit 27 is the sign of the 28-bit value, so it is spread
        /// into the top nibble before scaling. Example: 0x0FC00000 becomes 0xFFC00000, which is
        /// -4194304, and -4194304/2^23 = -0.5.
        /// </summary>
        public float GetParameter(int regaddr)
        {
            int data = BitConverter.ToInt32(GetParameter(regaddr, 1), 0);
            if ((data & 0x08000000)!=0)
            {
                data |= unchecked((int)0xF0000000);
            }
            return (float)((double)data / Math.Pow(2, 23));
        }
        public int GetParameterInt(int regaddr)
        {
            int data = BitConverter.ToInt32(GetParameter(regaddr, 1), 0);
            return data;
        }
        /// <summary>
        /// Shapes modePara to fit the function list by counting input and output gain channels and
        /// by checking which blocks (limiters, damp, mixers, calibration) have an address. Input
        /// channels are recreated with default gain settings and filter counts. Output channels
        /// must already exist in OutPutPart for at least countout entries. Their rmsl, peak and
        /// damp objects are only created here when the block exists, and are left as they were when
        /// it is absent. Mixer NxM gains are read back from parameter, so parameter must be loaded
        /// before this call.
        /// </summary>
        public void InitFromAddrList()
        {
            int addr;
            int countin = funcList.FindChan(FuncName.IntputGain);
            if (countin == 0)
            {
                modePara.IntPutPart = null;
            }
            else
            {
                // The input array is reallocated only when the count changes, but every element is
                // replaced below in either case.
                if (modePara.CountIntMid != countin)
                {
                    modePara.IntPutPart = new ChanPara[countin];
                }
                for (int i = 0; i < countin; i++)
                {
                    modePara.IntPutPart[i] = new InAPara();
                    modePara.IntPutPart[i].GainType = GainType.Gain;
                    modePara.IntPutPart[i].gain.start = 1;
                    addr = funcList.FindUnit(FuncName.IntputPEQ, i + 1);
                    modePara.IntPutPart[i].CountFt = addr;
                }
            }
            int countout = funcList.FindChan(FuncName.OutputGain);
            modePara.CountOutPut = countout;
            for (int i = 0; i < countout; i++)
            {
                modePara.OutPutPart[i].GainType = GainType.Gain;
                modePara.OutPutPart[i].gain.start = 2;
                addr = funcList.FindUnit(FuncName.OutputPEQ, i + 1);
                modePara.OutPutPart[i].CountFt = addr;
                // Every output gets two high/low filter slots, indexes 0 and 1. UpDataToParameter
                // later maps them onto PEQ units.
                modePara.OutPutPart[i].FtArryHL = new FilterHLC1[2]
                { 
                    new FilterHLC1(0),
                    new FilterHLC1(1)
                };
                if (-1 != funcList.FindAddr(FuncName.FRmsCompress08, i + 1) ||
                    -1 != funcList.FindAddr(FuncName.RmsCompress0C, i + 1))
                {
                    modePara.OutPutPart[i].rmsl = new LimiterRms();
                }
                addr = funcList.FindUnit(FuncName.FRmsLimiterAPEQ, i + 1);
                modePara.OutPutPart[i].CountFtRms = addr;
                if (-1 != funcList.FindAddr(FuncName.PeakCompress, i + 1))
                {
                    modePara.OutPutPart[i].peak = new LimiterPeak();
                }
                if (-1 != funcList.FindAddr(FuncName.Damp, i + 1))
                {
                    modePara.OutPutPart[i].damp = new Damp();
                }
            }
            if (-1 != funcList.FindAddr(FuncName.MixerA, 0) &&
                -1 != funcList.FindAddr(FuncName.MixerB, 0))
            {
                modePara.mixerAB = new MixerAB();
            }
            else
            {
                modePara.mixerAB = null;
            }
            if (-1 == funcList.FindAddr(FuncName.MixerNxM, 0))
            {
                modePara.mixerNM = null;
            }
            else
            {
                // The mixer is rebuilt only when it is missing or its size differs from
                // countin*countout. Otherwise the existing object is reused, and its entries are
                // overwritten below.
                if (modePara.mixerNM == null ||
                    modePara.mixerNM.mixer.Length != (countin * countout))
                {
                    modePara.mixerNM = new MixerNM(countin, countout);
                }
                int addr0 = funcList.FindAddr(FuncName.MixerNxM, 0);
                // Each mixer entry reads the next parameter word. A zero word means muted. A
                // negative word means phase 1, and its absolute value is used. Example: 0.5 gives
                // 20*log10(0.5) = -6.0206, truncated to one decimal as -6.0 dB.
                for (int i = 0; i < modePara.mixerNM.mixer.Length; i++)
                {
                    float num = GetParameter(addr0++);
                    if (num == 0)
                    {
                        modePara.mixerNM.mixer[i].mute = 1;
                        modePara.mixerNM.mixer[i].phase = 0;
                        modePara.mixerNM.mixer[i].gain = 0;
                    }
                    else
                    {
                        if (num < 0)
                        {
                            num = Math.Abs(num);
                            modePara.mixerNM.mixer[i].phase = 1;
                        }
                        else
                        {
                            modePara.mixerNM.mixer[i].phase = 0;
                        }
                        modePara.mixerNM.mixer[i].mute = 0;
                        modePara.mixerNM.mixer[i].gain = (int)(20.0 * Math.Log10(num) * 10) / 10.0f;
                    }
                }
            }
            int ccountlevel = funcList.FindChan(FuncName.CalibrationLevel);
            int ccountdelay = funcList.FindChan(FuncName.CalibrationDelay);
            // Calibration exists only if at least one level or delay channel is in the list. It is
            // then created for channel ids 1..8, each with a level and/or delay object only where
            // that block has an address.
            if ((ccountlevel + ccountdelay) == 0)
            {
                modePara.calibration = null;
            }
            else
            {
                modePara.calibration = new Calibration(4, 4);
                for (int i = 0; i < 8; i++)
                {
                    int addrLevel = funcList.FindAddr(FuncName.CalibrationLevel, i + 1);
                    int addrDelay = funcList.FindAddr(FuncName.CalibrationDelay, i + 1);
                    if (-1 != addrLevel)
                    {
                        modePara.calibration.calichan[i].caliLevel = new CaliLevel(18);
                    }
                    if (-1 != addrDelay)
                    {
                        modePara.calibration.calichan[i].caliDelay = new CaliDelay(0);
                    }
                }
            }

        }
        /// <summary>
        /// 将数据转为存储区数组
        /// </summary>
        public void UpDataToArry()
        {
			byte[] arry = new byte[Size];
			byte[] data = System.Text.Encoding.UTF8.GetBytes(name0);
			int len = DspdStorageTable.name0.length;
			// Names longer than their slot are cut to the slot length. Shorter names leave the
			// remaining slot bytes zero.
			if (len > data.Length)
			{
				len = data.Length;
			}
			Buffer.BlockCopy(data, 0, arry, DspdStorageTable.name0.addres, len);
			data = System.Text.Encoding.UTF8.GetBytes(name1);
			len = DspdStorageTable.name1.length;
			if (len > data.Length)
			{
				len = data.Length;
			}
			Buffer.BlockCopy(data, 0, arry, DspdStorageTable.name1.addres, len);
			data = System.Text.Encoding.UTF8.GetBytes(name2);
			len = DspdStorageTable.name2.length;
			if (len > data.Length)
			{
				len = data.Length;
			}
			Buffer.BlockCopy(data, 0, arry, DspdStorageTable.name2.addres, len);
			data = System.Text.Encoding.UTF8.GetBytes(name3);
			len = DspdStorageTable.name3.length;
			if (len > data.Length)
			{
				len = data.Length;
			}
			Buffer.BlockCopy(data, 0, arry, DspdStorageTable.name3.addres, len);
            // The lock and link data are copied for the table's full slot length. GetBytes must
            // return at least that many bytes, or BlockCopy throws.
            len = DspdStorageTable.look.length;
            data = locked.GetBytes();
			Buffer.BlockCopy(data, 0, arry, DspdStorageTable.look.addres, len);
        
            len = DspdStorageTable.link.length;
            data = Link.GetBytes();
			Buffer.BlockCopy(data, 0, arry, DspdStorageTable.link.addres, len);

            Buffer.BlockCopy(BitConverter.GetBytes(this.delay[0]), 0, arry, DspdStorageTable.dely.addres + 0, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(this.delay[1]), 0, arry, DspdStorageTable.dely.addres + 2, 2);


            Buffer.BlockCopy(BitConverter.GetBytes(iccode), 0, arry, DspdStorageTable.type.addres , 2);

            int i = DspdStorageTable.prog.addres;
			Buffer.BlockCopy(this.program, 0, arry, i, 5120);

            i = DspdStorageTable.sram.addres;
            Buffer.BlockCopy(this.parameter, 0, arry, i, 4096);

			data = this.controlRegister;
			len = DspdStorageTable.regt.length;
			Buffer.BlockCopy(data, 0, arry, DspdStorageTable.regt.addres, len);

            i = DspdStorageTable.list.addres;
            len = DspdStorageTable.list.length;
            data =funcList.ToBytes();
            if (len > data.Length)
            {
                len = data.Length;
            }
			Buffer.BlockCopy(data, 0, arry, i, len);

            // modePara is copied for its own byte length, with no clamp to the para slot.
            i = DspdStorageTable.para.addres;
			data = modePara.GetBytes();
			Buffer.BlockCopy(data, 0, arry, i, data.Length);
			// The CRC is seeded with 0 and covers bytes 0..Size-3. It is stored little-endian in
			// the last two bytes, which is the layout that CheckArry and ArryToData test.
			ushort crc = CRC.CRC16_1021(0, arry, 0, Size - 2);
            Array.Copy(BitConverter.GetBytes(crc), 0, arry, Size - 2, 2);
            crcStop = BitConverter.ToUInt16(arry, Size - 2);
        
            crcProg = CRC.CRC16_1021(0, arry, DspdStorageTable.prog.addres, DspdStorageTable.prog.length);
            crcPara = CRC.CRC16_1021(0, arry, DspdStorageTable.sram.addres, DspdStorageTable.sram.length);
            crcMode = CRC.CRC16_1021(0, arry, DspdStorageTable.para.addres, DspdStorageTable.para.length);
            // crcArea continues the CRC from crcStop over the two stored checksum bytes.
            crcArea = CRC.CRC16_1021(crcStop, arry, Size - 2, 2);
            this.arry = arry;
        }
        /// <summary>
        /// 将数据转到设备
        /// </summary>
        public void UpDataToParameter(ProductDspBase product)
        {
            int addr;
            for (int i = 0; i < modePara.CountIntMid; i++)
            {
                addr = funcList.FindAddr(FuncName.IntputGain, i + 1);
                float gain;
                if (addr >= 0 && addr < 1024)
                {
                    // Converts dB to a linear gain. Example: -6 dB gives 10^(-0.3) ≈ 0.501. Mute
                    // forces 0, and phase 1 negates the value.
                    gain = (float)(Math.Pow(10, modePara.IntPutPart[i].gain.gain / 20.0));
                    if (modePara.IntPutPart[i].gain.mute == 1)
                    {
                        gain = 0;
                    }
                    if (modePara.IntPutPart[i].gain.phase == 1)
                    {
                        gain *= -1;
                    }
                    SetParameter(addr, gain);
                }
                addr = funcList.FindAddr(FuncName.IntputDelay, i + 1);
                uint v;
                if (addr >= 0 && addr < 1024)
                {
                    // Converts seconds to samples at 48 kHz, adding 1.5 before truncation.
                    // Example: 0.001 s gives 48+1.5 = 49.5, stored as 49.
                    v = (uint)(modePara.IntPutPart[i].gain.delay * 48000 + 1.5);
                    SetParameter(addr, v);
                }
                else
                {
                    // Without a delay block, a single input spreads its delay over both header
                    // delay words, each taking half. Example: 0.001 s gives 0.0005*48000+1.5 =
                    // 25.5, stored as 25 in each. With several inputs, only the first two can be
                    // stored.
                    if (modePara.CountIntMid == 1)
                    {
                        delay[0] = (ushort)(modePara.IntPutPart[i].gain.delay / 2.0f * 48000 + 1.5);
                        delay[1] = (ushort)(modePara.IntPutPart[i].gain.delay / 2.0f * 48000 + 1.5);
                    }
                    else if (i < delay.Length)
                    {
                        delay[i] = (ushort)(modePara.IntPutPart[i].gain.delay * 48000 + 1.5);
                    }
                }
                for (int j = 0; j < modePara.IntPutPart[i].CountFt; j++)
                {
                    Filter ft = modePara.IntPutPart[i].FtArry[j];
                    addr = funcList.FindAddr(FuncName.IntputPEQ, i + 1);
                    if (addr >= 0 && addr < 1024)
                    {
                        // Filter j of a PEQ block starts 5 words after filter j-1.
                        addr += j * 5;
                        DspAlgorithm.CalcAB(ft, 48000);
                        double[] a_ = ft.ABdsp_.a;
                        double[] b_ = ft.ABdsp_.b;
                        SetParameter(addr + 0, b_[0]);
                        SetParameter(addr + 1, b_[1]);
                        SetParameter(addr + 2, b_[2]);
                        SetParameter(addr + 3, -a_[1]);
                        SetParameter(addr + 4, -a_[2]);
                    }
                }
            }
            for (int i = 0; i < modePara.CountOutPut; i++)
            {
                addr = funcList.FindAddr(FuncName.OutputGain, i + 1);
                float gain;
                if (addr >= 0 && addr < 1024)
                {
                    gain = (float)(Math.Pow(10, modePara.OutPutPart[i].gain.gain / 20.0));
                    if (modePara.OutPutPart[i].gain.mute == 1)
                    {
                        gain = 0;
                    }
                    if (modePara.OutPutPart[i].gain.phase == 1)
                    {
                        gain *= -1;
                    }
                    SetParameter(addr, gain);
                }
                addr = funcList.FindAddr(FuncName.OutputDelay, i + 1);
                uint v;
                if (addr >= 0 && addr < 1024)
                {
                    v = (uint)(modePara.OutPutPart[i].gain.delay * 48000 + 1.5);
                    SetParameter(addr, v);
                }
                int j;
                Filter ft;
                for (j = 0; j < modePara.OutPutPart[i].CountFt; j++)
                {
                    ft = modePara.OutPutPart[i].FtArry[j];
                    addr = funcList.FindAddr(FuncName.OutputPEQ, i + 1);
                    if (addr >= 0 && addr < 1024)
                    {
                        addr += j * 5;
                        DspAlgorithm.CalcAB(ft, 48000);
                        double[] a_ = ft.ABdsp_.a;
                        double[] b_ = ft.ABdsp_.b;
                        SetParameter(addr + 0, b_[0]);
                        SetParameter(addr + 1, b_[1]);
                        SetParameter(addr + 2, b_[2]);
                        SetParameter(addr + 3, -a_[1]);
                        SetParameter(addr + 4, -a_[2]);
                    }
                }
                int k;
                FilterHLC1 hlcs;
                // High/low filters run after the PEQ loop. CalcAB fills the FtArry slots named by
                // occupy1..occupy4, and a slot value of 255 means unused. Those slots are then
                // written at addr+unit*5, so they replace any PEQ coefficients written above for
                // the same units.
                for (j = 0; j < modePara.OutPutPart[i].FtArryHL.Length; j++)
                {
                    hlcs = (FilterHLC1)modePara.OutPutPart[i].FtArryHL[j];
                    addr = funcList.FindAddr(FuncName.OutputPEQ, i + 1);
                    if (addr >= 0 && addr < 1024)
                    {
                        DspAlgorithm.CalcAB(hlcs, ref modePara.OutPutPart[i].FtArry, 48000);
                        for (k = 0; k < 4; k++)
                        {
                            int unit = 0;
                            if (k == 0) { unit = hlcs.occupy1; }
                            if (k == 1) { unit = hlcs.occupy2; }
                            if (k == 2) { unit = hlcs.occupy3; }
                            if (k == 3) { unit = hlcs.occupy4; }
                            if (unit != 255)
                            {
                                double[] a_ = modePara.OutPutPart[i].FtArry[unit].ABdsp_.a;
                                double[] b_ = modePara.OutPutPart[i].FtArry[unit].ABdsp_.b;
                                SetParameter(addr + unit * 5 + 0, b_[0]);
                                SetParameter(addr + unit * 5 + 1, b_[1]);
                                SetParameter(addr + unit * 5 + 2, b_[2]);
                                SetParameter(addr + unit * 5 + 3, -a_[1]);
                                SetParameter(addr + unit * 5 + 4, -a_[2]);
                            }
                        }
                    }
                }
                LimiterRms rmsl = modePara.OutPutPart[i].rmsl;
                if (rmsl != null)
                {
                    // When the limiter is disabled, a fresh local limiter is used, holding the
                    // product's OffRmsPower as its threshold, so the DSP still gets parameters.
                    // The stored rmsl object is not changed. product.limits needs an entry for
                    // each output.
                    if (rmsl.enable == 0)
                    {
                        rmsl = new LimiterRms();
                        rmsl.powr = product.limits[i].OffRmsPower;
                    }
                    // The threshold is sqrt(power)/RmsK. Example: attack 10 gives 181.1/10+0.5 =
                    // 18.61, stored as 18. A hold of 0.01 s gives 480.5, stored as 480.
                    float rmsPower = (float)(Math.Sqrt(rmsl.powr) / product.limits[i].RmsK);
                    uint atck = (uint)(181.1 / rmsl.atck + 0.5f);
                    uint hold = (uint)(48000 * rmsl.hold + 0.5);
                    uint rels = (uint)(7.848 / rmsl.rels + 0.5f);

                    // Both compressor variants are checked independently. Attack, hold and release
                    // go to words 34, 35 and 36 of the compressor block, and the threshold and its
                    // reciprocal go to their own addresses.
                    addr = funcList.FindAddr(FuncName.FRmsCompress08, i + 1);
                    if (addr >= 0 && addr < 1024)
                    {
                        SetParameter(addr + 34, atck);
                        SetParameter(addr + 35, hold);
                        SetParameter(addr + 36, rels);
                        addr = funcList.FindAddr(FuncName.FRmsLimiterPower, i + 1);
                        if (addr >= 0 && addr < 1024)
                        {
                            SetParameter(addr, rmsPower);
                        }
                        addr = funcList.FindAddr(FuncName.FRmsLimiterPowerR, i + 1);
                        if (addr >= 0 && addr < 1024)
                        {
                            SetParameter(addr, 1 / rmsPower);
                        }
                    }
                    addr = funcList.FindAddr(FuncName.RmsCompress0C, i + 1);
                    if (addr >= 0 && addr < 1024)
                    {
                        SetParameter(addr + 34, atck);
                        SetParameter(addr + 35, hold);
                        SetParameter(addr + 36, rels);
                        addr = funcList.FindAddr(FuncName.RmsLimiterPower, i + 1);
                        if (addr >= 0 && addr < 1024)
                        {
                            SetParameter(addr, rmsPower);
                        }
                        addr = funcList.FindAddr(FuncName.RmsLimiterPowerR, i + 1);
                        if (addr >= 0 && addr < 1024)
                        {
                            SetParameter(addr, 1 / rmsPower);
                        }
                    }
                }
                int m;
                // Each RMS sidechain filter is written to the same unit position in both the A and
                // B PEQ blocks.
                if(modePara.OutPutPart[i].FtArryRmsl!=null)
                { 
                    for (m = 0; m < modePara.OutPutPart[i].FtArryRmsl.Length; m++)
                    {
                        Filter ft2 = modePara.OutPutPart[i].FtArryRmsl[m];
                        DspAlgorithm.CalcAB(ft2, 48000);
                        double[] a_ = ft2.ABdsp_.a;
                        double[] b_ = ft2.ABdsp_.b;
                        addr = funcList.FindAddr(FuncName.FRmsLimiterAPEQ, i + 1);
                        if (addr >= 0 && addr < 1024)
                        {
                            addr += m * 5;
                            SetParameter(addr + 0, b_[0]);
                            SetParameter(addr + 1, b_[1]);
                            SetParameter(addr + 2, b_[2]);
                            SetParameter(addr + 3, -a_[1]);
                            SetParameter(addr + 4, -a_[2]);
                        }
                        addr = funcList.FindAddr(FuncName.FRmsLimiterBPEQ, i + 1);
                        if (addr >= 0 && addr < 1024)
                        {
                            addr += m * 5;
                            SetParameter(addr + 0, b_[0]);
                            SetParameter(addr + 1, b_[1]);
                            SetParameter(addr + 2, b_[2]);
                            SetParameter(addr + 3, -a_[1]);
                            SetParameter(addr + 4, -a_[2]);
                        }
                    }
                }
                LimiterPeak peakl = modePara.OutPutPart[i].peak;
                if (peakl != null)
                {
                    // Same substitution as the RMS limiter: a disabled peak limiter writes the
                    // product's OffPeakVolt, scaled by PeakK. Hold and release go to words 33 and
                    // 34 of the PeakCompress block.
                    if (peakl.enable == 0)
                    {
                        peakl = new LimiterPeak();
                        peakl.volt = product.limits[i].OffPeakVolt;
                    }
                    float peakVolt = peakl.volt / product.limits[i].PeakK;
                    addr = funcList.FindAddr(FuncName.PeakLimiterPower, i + 1);
                    if (addr >= 0 && addr < 1024)
                    {
                        SetParameter(addr, peakVolt);
                    }
                    addr = funcList.FindAddr(FuncName.PeakLimiterPowerR, i + 1);
                    if (addr >= 0 && addr < 1024)
                    {
                        SetParameter(addr, 1 / peakVolt);
                    }
                    uint hold = (uint)(48000 * peakl.hold + 0.5);
                    uint rels = (uint)(5.915 / peakl.rels + 0.5f);
                    addr = funcList.FindAddr(FuncName.PeakCompress, i + 1);
                    if (addr >= 0 && addr < 1024)
                    {
                        SetParameter(addr + 33, hold);
                        SetParameter(addr + 34, rels);
                    }
                }
                if (modePara.OutPutPart[i].damp != null)
                {
                    addr = funcList.FindAddr(FuncName.Damp, i + 1);
                    if (addr >= 0 && addr < 1024)
                    {
                        float power = 0;
                        // Damp writes -1.2*rstc when enabled and 0 when disabled. Example: rstc
                        // 0.5 gives -0.6.
                        if (modePara.OutPutPart[i].damp.enable == 1)
                        {
                            power = -1.2f * modePara.OutPutPart[i].damp.rstc;
                        }
                        SetParameter(addr, power);
                    }
                }
            }
            if (modePara.mixerAB != null)
            {
                int addrA = funcList.FindAddr(FuncName.MixerA, 0);
                int addrB = funcList.FindAddr(FuncName.MixerB, 0);
                if (addrA >= 0 && addrA < 1024 &&
                    addrB >= 0 && addrB < 1024)
                {
                    float f1, f2;
                    // Enabled selects the second input: (0, 1) is written to both mixers A and B.
                    // Disabled writes (1, 0).
                    if (modePara.mixerAB.enable != 0)
                    {
                        f1 = 0;
                        f2 = 1;
                    }
                    else
                    {
                        f1 = 1;
                        f2 = 0;
                    }
                    SetParameter(addrA, f1);
                    SetParameter(addrA + 1, f2);
                    SetParameter(addrB, f1);
                    SetParameter(addrB + 1, f2);
                }
            }
            if (modePara.mixerNM != null)
            {
                int addr0 = funcList.FindAddr(FuncName.MixerNxM, 0);
                if (addr0 >= 0 && addr0 < 1024)
                {
                    // Mixer NxM entries go to consecutive words from addr0, using the same gain,
                    // mute and phase rules as channel gains.
                    for (int i = 0; i < modePara.mixerNM.mixer.Length; i++)
                    {
                        float num;
                        MixerIn mixin = modePara.mixerNM.mixer[i];
                        num = (float)(Math.Pow(10, mixin.gain / 20.0));
                        if (mixin.mute == 1)
                        {
                            num = 0;
                        }
                        if (mixin.phase == 1)
                        {
                            num *= -1;
                        }
                        SetParameter(addr0 + i, num);
                    }
                }

            }
        }
        /// <summary>
        /// Returns null when arry is exactly Size bytes and its stored little-endian CRC matches
        /// the CRC of the first Size-2 bytes. Otherwise it returns an error text and does not
        /// throw.
        /// </summary>
        public static string CheckArry(byte[] arry)
        {
			if (arry == null || arry.Length != Size)
			{
				return "数组错误";
			}
			ushort crc = CRC.CRC16_1021(0, arry, 0, Size - 2);
			ushort crcOut = BitConverter.ToUInt16(arry, Size - 2);
			if (crcOut != crc)
			{
				return "存储区CRC校验错误";
			}
            return null;
        }
        /// <summary>
        /// 从存储区数组转为数据
        /// </summary>
        public string ArryToData()
        {
			byte[] data;
			int len;
            string pop;
            ushort crc = CRC.CRC16_1021(0, arry, 0, Size - 2);
            ushort crcOut = BitConverter.ToUInt16(arry, Size - 2);
            if(crcOut!=crc)
            {
                return "存储区CRC校验错误";
            }
            crcStop = BitConverter.ToUInt16(arry, Size - 2);

            crcProg = CRC.CRC16_1021(0, arry, DspdStorageTable.prog.addres, DspdStorageTable.prog.length);
            crcPara = CRC.CRC16_1021(0, arry, DspdStorageTable.sram.addres, DspdStorageTable.sram.length);
            crcMode = CRC.CRC16_1021(0, arry, DspdStorageTable.para.addres, DspdStorageTable.para.length);
            crcArea = CRC.CRC16_1021(crcStop, arry, Size - 2, 2);

            len = DspdStorageTable.name0.length;
			data = new byte[len];
			Buffer.BlockCopy(arry, DspdStorageTable.name0.addres, data, 0, len);
			this.name0 = System.Text.Encoding.UTF8.GetString(data);
			// NUL padding, U+F8F5 and the U+FFFD replacement character left by cut-off UTF-8 are
			// removed from each name.
			this.name0 = System.Text.RegularExpressions.Regex.Replace(this.name0, "\0|\xF8F5|�", "");
			len = DspdStorageTable.name1.length;
			data = new byte[len];
			Buffer.BlockCopy(arry, DspdStorageTable.name1.addres, data, 0, len);
			this.name1 = System.Text.Encoding.UTF8.GetString(data);
			this.name1 = System.Text.RegularExpressions.Regex.Replace(this.name1, "\0|\xF8F5|�", "");
			len = DspdStorageTable.name2.length;
			data = new byte[len];
			Buffer.BlockCopy(arry, DspdStorageTable.name2.addres, data, 0, len);
			this.name2 = System.Text.Encoding.UTF8.GetString(data);
			this.name2 = System.Text.RegularExpressions.Regex.Replace(this.name2, "\0|\xF8F5|�", "");
			len = DspdStorageTable.name3.length;
			data = new byte[len];
			Buffer.BlockCopy(arry, DspdStorageTable.name3.addres, data, 0, len);
			this.name3 = System.Text.Encoding.UTF8.GetString(data);
			this.name3 = System.Text.RegularExpressions.Regex.Replace(this.name3, "\0|\xF8F5|�", "");
            pop = this.locked.Set(arry, DspdStorageTable.look.addres);

            len =DspdStorageTable.link.length;
            data =new byte[len];
            Buffer.BlockCopy(arry, DspdStorageTable.link.addres, data, 0, len);
            this.Link.ArryToData(data);

            this.delay[0] = BitConverter.ToUInt16(arry, DspdStorageTable.dely.addres + 0);
            this.delay[1] = BitConverter.ToUInt16(arry, DspdStorageTable.dely.addres + 2);


            this.iccode = BitConverter.ToUInt16(arry, DspdStorageTable.type.addres);


            int i = DspdStorageTable.prog.addres;
            Buffer.BlockCopy(arry, i, this.program, 0, 5120);

            i =DspdStorageTable.sram.addres;
            Buffer.BlockCopy(arry, i, this.parameter, 0, 4096);

			len = DspdStorageTable.regt.length;
			i = DspdStorageTable.regt.addres;
			Buffer.BlockCopy(arry, i, this.controlRegister, 0, len);

            i = DspdStorageTable.list.addres;
            // An error from the function list ends the load here. The earlier sections stay loaded
            // and modePara is left untouched.
            pop = this.funcList.Set(arry, i, i + DspdStorageTable.list.length - 1);
            if (pop != null)
            {
                return pop;
            }
            this.InitFromAddrList();
            i = DspdStorageTable.para.addres;
            return modePara.ArryToData(arry, i);
        }
        /// <summary>
        /// Builds a text dump for inspection. The program is shown as 1024 rows of 5 bytes. Each
        /// parameter word is shown as raw bytes followed by its fixed-point value, decoded the same
        /// way as GetParameter(int).
        /// </summary>
        public override string ToString()
        {
            int len;
            string line = "";
            line += string.Format("crcArea:{0:X4} crcStop:{1:X4} crcProg:{2:X4} crcPara:{3:X4} crcMode:{4:X4}\n",
                crcArea, crcStop,crcProg, crcPara, crcMode);
            line += "Name0:" + this.name0 + "\n";
            line += "Name1:" + this.name1 + "\n";
            line += "Name2:" + this.name2 + "\n";
            line += "Name3:" + this.name3 + "\n";
            line += this.locked.ToString() + "\n";
            line += Link.ToString() + "\n";
            line += "Delay :" + delay[0].ToString() +" "+ delay[1].ToString() +"\n";
            line += "ICcode:" + iccode.ToString()+ "\n";
            line +="DSP ProgramData:\n";
            string str;
            byte[] arry = this.program;
            for (int i = 0; i < 1024; i++)
            {
                str = i.ToString("D4")+":0x" + i.ToString("X3") + ": ";
                str += arry[i * 5 + 0].ToString("X2") + " ";
                str += arry[i * 5 + 1].ToString("X2") + " ";
                str += arry[i * 5 + 2].ToString("X2") + " ";
                str += arry[i * 5 + 3].ToString("X2") + " ";
                str += arry[i * 5 + 4].ToString("X2") + " ";
                str += "\n";
                line += str;
            }
            line += "DSP Parameter:\n";
            byte[] arry2 = parameter;
            byte[] arry3 = new byte[4];
            for (int i = 0; i < 1024; i++)
            {
                str = i.ToString("D4") + ":0x" + i.ToString("X3") + ": ";
                str += arry2[i * 4 + 0].ToString("X2") + " ";
                str += arry2[i * 4 + 1].ToString("X2") + " ";
                str += arry2[i * 4 + 2].ToString("X2") + " ";
                str += arry2[i * 4 + 3].ToString("X2") + " ";
                arry3[0] = arry2[i * 4 + 3];
                arry3[1] = arry2[i * 4 + 2];
                arry3[2] = arry2[i * 4 + 1];
                arry3[3] = arry2[i * 4 + 0];
                int data = BitConverter.ToInt32(arry3, 0);
                if ((data & 0x08000000) != 0)
                {
                    data |= unchecked((int)0xF0000000);
                }

                float f = (float)((double)data / Math.Pow(2, 23));
                str += f.ToString() + "\n";
                line += str;
            }
            line += "controlRegister:\n";
            len = controlRegister.Length;
            for (int i = 0; i < len; i++)
            {
                str = "0x" + controlRegister[i].ToString("X2") + " ";
                line += str;
            }
            line += "\n";
            line += funcList.ToString();
            line += "\n";
            line += modePara.ToString() + "\n";
            return line;
        }
        /// <summary>
        /// Copies name3, the lock data, the delay words and modePara from another area, and
        /// collects tips and errors from modePara. area must be a DspdParaArea, because otherwise
        /// the as cast gives null and reading name0 throws. A source without name0 is rejected
        /// before anything is copied.
        /// </summary>
        public override void Set(ParaAreaBass area, out string tips, out string errr)
        {
            DspdParaArea source = area as DspdParaArea;
            DspdParaArea target = this;
            tips = null;
            errr = null;
            string ptips = null;
            string perrr = null;
            if (source.name0 == null)
            {
                errr = "源未定义数据\n";
                return;
            }
           target. name3 = source.name3.Clone() as string;
            target.locked?.Set(source.locked);
            Array.Copy(source.delay,target.delay,2);
            target.modePara?.Set(source.modePara, out ptips,out perrr);
            tips += ptips;
            errr += perrr;

   
        }
        public DspdParaArea Clone()
        {
            return new DspdParaArea(this);
        }

    }
}
