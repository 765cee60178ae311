using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace WindowsFormsDSP
{

    public class TableRecord
    {
        public int addres;
        public int length;
        public TableRecord(int a, int l)
        {
            addres = a;
            length = l;
        }
    }
    /// <summary>
    /// 参数区的数据结构
    /// </summary>
    public class ParaAreaBass
    {
        public uint startBlock;
        public string name0;
        public string name1;
        public string name2;
        public string name3; //[64]
        public Locked locked;
        public LinkTurn Link;
        public FuncList funcList;
        public ModePara modePara;
        public string file;
        public string schmemode;
        public byte[] arry;

        public byte[] cache;

        /// <summary>
        /// Zeroes arry in place and keeps its length.
        /// </summary>
        public void ArrayReset()
        {
            file = null;
            this.startBlock = 0;
            if (arry == null)
            {
                return;
            }
            for (int i = 0; i < arry.Length; i++)
            {
                arry[i] = 0;
            }
        }
        /// <summary>
        /// Copies only name3, locked and modePara. Any locked or modePara missing on this object is
        /// skipped.
        /// </summary>
        public virtual void Set(ParaAreaBass ss, out string tips, out string errr)
        {
            ParaAreaBass aBass = this;
            tips = null;  errr = null;
            name3 = ss.name3.Clone() as string;
            aBass.locked?.Set(ss.locked);//用Locked的 Set方法赋值
            string tips1 = null, errr1 = null;
            aBass.modePara?.Set(ss.modePara, out tips1, out errr1);
            // Concatenating null strings gives "", so tips and errr come back empty rather than
            // null.
            tips += tips1;
            errr += errr1;
        }
    }
    public class DsptEnvrTable
    {
        // side region
        public static readonly TableRecord start = new TableRecord(0x00, 2);
        /// <summary>
        /// Bytes 0-1 hold the start block, 2-3 the data CRC, 4-35 name1, 36-51 name2. Parameter
        /// parts begin at 0x24 + 16 = 52. para__ has length 0 because the parts vary in size.
        /// </summary>
        public static readonly TableRecord dacrc = new TableRecord(0x02, 2);
        public static readonly TableRecord name1 = new TableRecord(0x04, 32);
        public static readonly TableRecord name2 = new TableRecord(0x24, 16);
        public static readonly TableRecord para__ = new TableRecord(52, 0);
    }
    /// <summary>
    /// 用户区（环境区）的数据结构
    /// </summary>
    public class DsptEnvrArea
    {
        /// <summary>
        /// UpDataToArry writes this into bytes 0-1, and ToString prints it, instead of the
        /// startBlock field.
        /// </summary>
        public static readonly ushort StartBlock = 8698;
        /// <summary>
        /// The whole area is 8192 bytes, and both CRCs cover ranges inside it.
        /// </summary>
        public static readonly int Size = 0x2000;
        public string name1 = "|ADAU1466|96KHz|2CH|";
        public string name2 = "Default";
        public ushort startBlock;
        public ushort crcArea;
        public ushort crcData;
        public bool HasChange;
        public string file;
        public EnvPara[] IntEnvPart;

        /// <summary>
        /// Counts the name fields plus all parts, so 48 plus the part lengths. The 4 header bytes
        /// are not counted.
        /// </summary>
        public int Length
        {
            get
            {
                int ret = DsptEnvrTable.name1.length + DsptEnvrTable.name2.length;
                for (int i = 0; i < Count; i++)
                {
                    ret += IntEnvPart[i].Length;
                }
                return ret;
            }
        }
        public int Count
        {
            get
            {
                if (IntEnvPart != null)
                {
                    return IntEnvPart.Length;
                }
                return 0;
            }
        }
        public byte[] arry;
        public byte[] arry_block;

        public DsptEnvrArea()
        {
            // Unused bytes default to 0xff.
            this.arry = new byte[Size];
            SOLLATIA.ByteArray.ArraySet(this.arry, 0xff);
            IntEnvPart = null;
        }
        public DsptEnvrArea(bool write)
        {
            if (!write)
            {
                IntEnvPart = null;
            }
            this.arry = new byte[Size];
            SOLLATIA.ByteArray.ArraySet(this.arry, 0xff);
        }
        public void ArrayReset()
        {
            file = null;
            this.startBlock = 0;
            if (arry == null)
            {
                return;
            }
            SOLLATIA.ByteArray.ArraySet(this.arry, 0xff);
        }

        /// <summary>
        /// 通过Arry生成设置参数（针对终端环境区域）
        /// </summary>
        /// <returns></returns>
        public string ArryToData()
        {
            List<string> tips;
            List<string> tbTips = new List<string>();
            if (this.arry.Length < Length)
            {
                return "数组长度小于实际需要的长度，取消转换\n";
            }
            this.startBlock = BitConverter.ToUInt16(arry, 0);
            this.crcData = BitConverter.ToUInt16(arry, 2);
            // crcArea covers all 8192 bytes, including the header.
            crcArea = CRC.CRC16_1021(0xffff, arry, 0, Size);
            int count;
            int start;
            byte[] bytes;

            // This local shadows the field. The field keeps the CRC stored in bytes 2-3, and the
            // local holds the CRC computed over bytes 4-8191.
            ushort crcData = CRC.CRC16_1021(0xffff, arry, 4, Size - 4);
            // Starts different from the computed value, so HasChange is true when arry_block is
            // absent.
            ushort blockCrc = (ushort)(crcData+1);
            if (arry_block != null)
            {
                blockCrc = BitConverter.ToUInt16(arry_block, 2);
            }
            // Compares the CRC stored in arry_block with the CRC computed over the current arry.
            HasChange = blockCrc != crcData;

            // Name1
            start = DsptEnvrTable.name1.addres;
            count = DsptEnvrTable.name1.length;
            bytes = new byte[count];
            System.Buffer.BlockCopy(arry, start, bytes, 0, count);
            // 0xff padding decodes as U+FFFD and is removed along with NULs and U+F8F5, so a short
            // name reads back without filler.
            name1 = Regex.Replace(Encoding.UTF8.GetString(bytes), "\\0|\uF8F5|�", "");
            // Name2
            start = DsptEnvrTable.name2.addres;
            count = DsptEnvrTable.name2.length;
            bytes = new byte[count];
            System.Buffer.BlockCopy(arry, start, bytes, 0, count);
            name2 = Regex.Replace(Encoding.UTF8.GetString(bytes), "\\0|\uF8F5|�", "");

            start = DsptEnvrTable.para__.addres;

            // Parts are read back to back in array order. The order and each Length must match
            // what UpDataToArry wrote.
            for (int i = 0; i < Count; i++)
            {
                tips = IntEnvPart[i].ArryToData(arry, start);
                if (tips != null && tips.Count > 0)
                {
                    tbTips.Add(string.Format("IntUsePart[{0}]", i));
                    tbTips.AddRange(tips);
                }
                start += IntEnvPart[i].Length;
            }

            string ss = null;
            foreach (var tip in tbTips)
            {
                // Returns null when no part reported anything.
                ss += string.IsNullOrEmpty(tip) ? null : tip + "\n";
            }
            return ss;
        }
        /// <summary>
        /// 通过参数生成 ChipEnvrtArea 的数据
        /// </summary>
        /// <returns></returns>
        public void UpDataToArry()
        {
            // A fresh 0xff buffer, so leftovers from an earlier arry are not carried over.
            byte[] bytes0 = new byte[Size];
            SOLLATIA.ByteArray.ArraySet(bytes0, 0xff);
            int start;
            int cout;
            byte[] bytes;

            start = DsptEnvrTable.start.addres; cout = DsptEnvrTable.start.length;
            bytes = BitConverter.GetBytes(StartBlock);
            Buffer.BlockCopy(bytes, 0, bytes0, start, cout);

            start = DsptEnvrTable.name1.addres; cout = DsptEnvrTable.name1.length;
            bytes = Encoding.UTF8.GetBytes(name1);
            // Names longer than the field are cut at the byte level, and a split UTF-8 character
            // reads back as U+FFFD, which is stripped. Shorter names stay padded with 0xff.
            if (cout > bytes.Length) { cout = bytes.Length; }
            Buffer.BlockCopy(bytes, 0, bytes0, start, cout);

            bytes = Encoding.UTF8.GetBytes(name2);
            start = DsptEnvrTable.name2.addres; cout = DsptEnvrTable.name2.length;
            if (cout > bytes.Length) { cout = bytes.Length; }
            Buffer.BlockCopy(bytes, 0, bytes0, start, cout);

            start = DsptEnvrTable.para__.addres;

            List<byte> list = new List<byte>();
            for (int i = 0; i < Count; i++)
            {
                list.AddRange(IntEnvPart[i].GetBytes());
            }
            bytes = list.ToArray();
            // Parts must fit in 8192 - 52 = 8140 bytes, otherwise BlockCopy throws.
            Buffer.BlockCopy(bytes, 0, bytes0, start, bytes.Length);

            start = DsptEnvrTable.dacrc.addres; cout = DsptEnvrTable.dacrc.length;
            // Must come after all data writes. The range starts at 4, so the CRC field itself is
            // excluded.
            crcData = CRC.CRC16_1021(0xffff, bytes0, 4, Size - 4);
            Array.Copy(BitConverter.GetBytes(crcData), 0, bytes0, start, cout);

            // Computed after crcData is stored, because this range also covers bytes 0-3.
            crcArea = CRC.CRC16_1021(0xffff, bytes0, 0, Size);
            // arry must be at least Size bytes, which the constructors allocate.
            Buffer.BlockCopy(bytes0, 0, this.arry, 0, Size);
          
        }
      
        public override string ToString()
        {

            string ss = "";
            ss += string.Format("startBlock=0x{0:X4} daCrc=0x{1:X4}\n", DsptEnvrArea.StartBlock, this.crcData);
            ss += string.Format("Name0:{0}\n", this.name1);
            ss += string.Format("Name1:{0}\n", this.name2);
            for (int i = 0; i < this.Count; i++)
            {
                string ss1 = (this.IntEnvPart[i] == null) ? ("is null") : (this.IntEnvPart[i].ToString());
                ss += string.Format("IntUsePart[{0}] {1}\n", i, ss1);
            }
            ss += string.Format("用户(环境)存储区已写入0x{0:X4}\n", Length);
            return ss;
        }
    }
}
