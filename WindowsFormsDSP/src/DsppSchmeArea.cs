/*
** DSP-PRO方案存储区
*/
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Scheme image for the DSP-PRO device (ADAU1452/ADAU1466): start marker, data CRC, four
    /// names, the compression flag, the function table, then the boot blocks the controller loads
    /// into the DSP: the register table, the program memory and the data memories DM0/DM1 (lower
    /// and upper halves on the ADAU1466).
    /// Block table at DsppSchmeTable.adsiz0 (EnComp 0: register table, Program, DM0L, DM1L, data
    /// memories stored expanded) or adsiz1 (EnComp not 0: register table, Program, DM0L, DM1L,
    /// DM0H, DM1H, data memories stored compressed, two spare entries). Entry n sits at
    /// table start + 8n as a 32-bit DSP address and a 32-bit byte count; the blocks follow the
    /// table back to back in entry order. Entry n of the images matches register marker n of
    /// regTable (Program 1, DM0 Data/Lower 2, DM1 Data/Lower 3, DM0 Upper 4, DM1 Upper 5).
    /// </summary>
    public class DsppSchmeArea
    {
        //方案存储区起始标识
        public static readonly uint StartBlock = 0xAC1F0100;
        /// <summary>
        /// Fits the 0x8000-byte scheme window of the device (0x05008000 to 0x05010000) and differs
        /// from every other stored area size, since files and database records are told apart by
        /// their length alone.
        /// </summary>
        public static readonly int Size = 0x7000;

        public uint startBlock;
        /// <summary>
        /// CRC16 over the whole image; the device's RCRC reply over the scheme area gives the same
        /// value.
        /// </summary>
        public ushort crcArea;
        /// <summary>
        /// CRC16 over bytes 6 to the end, stored at dacrc. A preset names its scheme by this value
        /// (DsppParaArea.crcSche).
        /// </summary>
        public ushort crcData;
        /// <summary>
        /// The shcrc field. A scheme belongs to no other scheme, so this class writes 0 there.
        /// </summary>
        public ushort crcNull;
        /// <summary>
        /// 0: data memories stored expanded; any other value: stored compressed (DMx.EnvCompress).
        /// </summary>
        public int EnComp;
        public string name0;
        public string name1;
        public string name2;
        public string name3;

        public string file;

        public FuncList funcList = new FuncList();
        public RegisterTable regTable = new RegisterTable();
        public DMx Program = new DMx() { Name = "Program" };
        public DMx DM0L = new DMx() { Name = "DM0 Data" };
        public DMx DM0H = new DMx() { Name = "DM0 Upper" };
        public DMx DM1L = new DMx() { Name = "DM1 Data" };
        public DMx DM1H = new DMx() { Name = "DM1 Upper" };

        public byte[] arry = new byte[Size];

        /// <summary>
        /// End of the last block written or read, for the text dump.
        /// </summary>
        private int used;

        public DsppSchmeArea() { }

        public void SetIdent()
        {
            name0 = "AP v1.0.0.0";
            name1 = "|BELRATIA IDL|DSP-PRO|";
            name2 = "ADAU1452|96KHz|4IN-4OUT";
            name3 = "DSP-PRO 4IN-4OUTM";
        }

        /// <summary>
        /// The images in block table order after the register table.
        /// </summary>
        private DMx[] Images()
        {
            if (EnComp == 0)
            {
                return new DMx[] { Program, DM0L, DM1L };
            }
            return new DMx[] { Program, DM0L, DM1L, DM0H, DM1H };
        }

        private TableRecord BlockTable()
        {
            return EnComp == 0 ? DsppSchmeTable.adsiz0 : DsppSchmeTable.adsiz1;
        }

        private static void CopyName(string name, byte[] arryTmp, TableRecord record)
        {
            byte[] arryName = Encoding.UTF8.GetBytes(name ?? "");
            int length = record.length;
            if (length > arryName.Length)
            {
                length = arryName.Length;
            }
            Buffer.BlockCopy(arryName, 0, arryTmp, record.addres, length);
        }

        private static string ReadName(byte[] arry, TableRecord record)
        {
            byte[] arryTmp = new byte[record.length];
            Buffer.BlockCopy(arry, record.addres, arryTmp, 0, record.length);
            return Regex.Replace(Encoding.UTF8.GetString(arryTmp), "\0|\uF8F5|�", "");
        }

        /// <summary>
        /// Builds arry from the fields and sets the three CRCs. The program is stored as loaded;
        /// with EnComp set, a data memory that has no compressed form yet is compressed here.
        /// Throws InvalidOperationException when the blocks do not fit in Size bytes.
        /// </summary>
        public void UpDataToArry()
        {
            byte[] arryTmp = new byte[Size];
            //起始标志
            Buffer.BlockCopy(BitConverter.GetBytes(StartBlock), 0, arryTmp, DsppSchmeTable.start.addres, DsppSchmeTable.start.length);
            crcNull = 0;
            Buffer.BlockCopy(BitConverter.GetBytes(crcNull), 0, arryTmp, DsppSchmeTable.shcrc.addres, DsppSchmeTable.shcrc.length);
            CopyName(name0, arryTmp, DsppSchmeTable.name0);
            CopyName(name1, arryTmp, DsppSchmeTable.name1);
            CopyName(name2, arryTmp, DsppSchmeTable.name2);
            CopyName(name3, arryTmp, DsppSchmeTable.name3);
            Buffer.BlockCopy(BitConverter.GetBytes(EnComp), 0, arryTmp, DsppSchmeTable.encomp.addres, DsppSchmeTable.encomp.length);

            //方案功能表
            byte[] arryFunc = funcList.ToBytes();
            int length = DsppSchmeTable.fulst.length;
            if (length > arryFunc.Length)
            {
                length = arryFunc.Length;
            }
            Buffer.BlockCopy(arryFunc, 0, arryTmp, DsppSchmeTable.fulst.addres, length);

            //方案块表及各块数据
            TableRecord table = BlockTable();
            int entry = table.addres;
            int index = table.addres + table.length;
            // The register table takes regTable.Size bytes (4 per register).
            WriteBlock(arryTmp, ref entry, ref index, "Register", regTable.Addr, regTable.ToBytes(), regTable.Size);
            foreach (DMx image in Images())
            {
                byte[] data = image.InvArry;
                if (EnComp != 0 && image != Program)
                {
                    if (image.EnvArry == null && image.InvArry != null)
                    {
                        image.EnvCompress();
                    }
                    data = image.EnvArry;
                }
                WriteBlock(arryTmp, ref entry, ref index, image.Name, image.Addr, data, data == null ? 0 : data.Length);
            }
            used = index;

            //数据校验码
            crcData = CRC.CRC16_1021(0, arryTmp, 6, Size - 6);
            Buffer.BlockCopy(BitConverter.GetBytes(crcData), 0, arryTmp, DsppSchmeTable.dacrc.addres, DsppSchmeTable.dacrc.length);
            crcArea = CRC.CRC16_1021(0, arryTmp, 0, Size);
            startBlock = StartBlock;
            arry = arryTmp;
        }

        private static void WriteBlock(byte[] arryTmp, ref int entry, ref int index, string name, int addr, byte[] data, int size)
        {
            if (index + size > Size)
            {
                throw new InvalidOperationException(string.Format("方案存储区空间不足: {0} 需要0x{1:X}字节, 剩余0x{2:X}字节", name, size, Size - index));
            }
            Buffer.BlockCopy(BitConverter.GetBytes(addr), 0, arryTmp, entry, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(size), 0, arryTmp, entry + 4, 4);
            if (size > 0)
            {
                Buffer.BlockCopy(data, 0, arryTmp, index, size);
            }
            entry += 8;
            index += size;
        }

        /// <summary>
        /// Loads the fields from arry. Returns null on success or the first error found; the
        /// size, marker and CRC checks come first and change nothing when they fail.
        /// </summary>
        public string ArryToData()
        {
            if (arry == null || arry.Length != Size)
            {
                return "方案存储区大小错误\n";
            }
            if (StartBlock != BitConverter.ToUInt32(arry, DsppSchmeTable.start.addres))
            {
                return "方案存储区起始标识错误\n";
            }
            ushort crcCheck = CRC.CRC16_1021(0, arry, 6, Size - 6);
            if (crcCheck != BitConverter.ToUInt16(arry, DsppSchmeTable.dacrc.addres))
            {
                return "方案存储区CRC校验错误\n";
            }
            startBlock = StartBlock;
            crcData = crcCheck;
            crcNull = BitConverter.ToUInt16(arry, DsppSchmeTable.shcrc.addres);
            crcArea = CRC.CRC16_1021(0, arry, 0, Size);

            name0 = ReadName(arry, DsppSchmeTable.name0);
            name1 = ReadName(arry, DsppSchmeTable.name1);
            name2 = ReadName(arry, DsppSchmeTable.name2);
            name3 = ReadName(arry, DsppSchmeTable.name3);
            EnComp = BitConverter.ToInt32(arry, DsppSchmeTable.encomp.addres);

            //功能表
            int addres = DsppSchmeTable.fulst.addres;
            string strErr = funcList.Set(arry, addres, addres + DsppSchmeTable.fulst.length - 1);
            if (!string.IsNullOrEmpty(strErr))
            {
                return strErr;
            }

            //方案块表
            TableRecord table = BlockTable();
            int entry = table.addres;
            int index = table.addres + table.length;
            DMx[] images = Images();
            int[] addr = new int[images.Length + 1];
            int[] size = new int[images.Length + 1];
            int[] start = new int[images.Length + 1];
            for (int i = 0; i < addr.Length; i++)
            {
                addr[i] = BitConverter.ToInt32(arry, entry);
                size[i] = BitConverter.ToInt32(arry, entry + 4);
                if (size[i] < 0 || size[i] > Size - index)
                {
                    return "方案存储区块表错误\n";
                }
                start[i] = index;
                entry += 8;
                index += size[i];
            }
            used = index;

            regTable.Set(arry, start[0], size[0], addr[0]);
            if (EnComp == 0)
            {
                // The expanded layout has no upper halves, so any left from an earlier image go.
                DM0H.SetInv(arry, 0, 0, 0);
                DM1H.SetInv(arry, 0, 0, 0);
            }
            for (int i = 0; i < images.Length; i++)
            {
                DMx image = images[i];
                if (EnComp != 0 && image != Program)
                {
                    image.SetEnv(arry, start[i + 1], size[i + 1], addr[i + 1]);
                    if (size[i + 1] > 0)
                    {
                        image.InvCompress();
                    }
                }
                else
                {
                    image.SetInv(arry, start[i + 1], size[i + 1], addr[i + 1]);
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the DSP parameter at a data memory word address as 8.24 fixed point; words are
        /// stored big-endian in the expanded images. 0x01000000 gives 1.0. An address outside
        /// every loaded data memory gives 0.
        /// </summary>
        public float GetParameter(int addr)
        {
            foreach (DMx dm in new DMx[] { DM0L, DM1L, DM0H, DM1H })
            {
                if (dm.InvArry == null)
                {
                    continue;
                }
                int index = (addr - dm.Addr) * 4;
                if (index >= 0 && index + 4 <= dm.InvArry.Length)
                {
                    int word = (dm.InvArry[index] << 24) | (dm.InvArry[index + 1] << 16) | (dm.InvArry[index + 2] << 8) | dm.InvArry[index + 3];
                    return (float)(word / 16777216.0);
                }
            }
            return 0.0f;
        }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            str.Append("start: 0x" + StartBlock.ToString("X8") +
                " daCrc=0x" + crcData.ToString("X4") +
                " shCrc=0x" + crcNull.ToString("X4") +
                " EnComp=" + EnComp + "\n");
            str.Append("Name0:" + name0 + "\n");
            str.Append("Name1:" + name1 + "\n");
            str.Append("Name2:" + name2 + "\n");
            str.Append("Name3:" + name3 + "\n");
            str.Append("\n");
            str.Append(funcList.ToString());
            str.Append("\n\n");
            str.Append(regTable.ToString());
            str.Append("\n");
            foreach (DMx image in Images())
            {
                str.Append(string.Format("{0}: Addr=0x{1:X4} Size=0x{2:X} Compress=0x{3:X}\n", image.Name, image.Addr, image.SizeI, image.SizeE));
            }
            str.Append(string.Format("存储区已写入0x{0:X4}/0x{1:X4}.\n", used, Size));
            return str.ToString();
        }
    }
}
