using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;



namespace WindowsFormsDSP
{
    /// <summary>
    /// funcRecord 
    /// </summary>
    public class FuncRecord // class 
    {
        /// <summary>
        /// Six bytes per record: code, one byte packing page (high nibble) and chan (low nibble),
        /// addr (2) and unit (2).
        /// </summary>
        public static readonly int Size = 6;
        public string name;  //代表FunName
        public byte code;
        public byte page;   // 原来是 chan:4,page:4;  修改成cham page 各自一个占用1byte。
        public byte chan;
        public ushort addr;
        public ushort unit;
        /// <summary>
        /// 构造函数，
        /// </summary>
        public FuncRecord()
        {

        }
        public FuncRecord(FuncName func, int ch, ushort ad, ushort num = 0)
        {
            name = func.ToString();
            code = (byte)func;
            // Masked to 4 bits so it fits the low nibble when packed. Channel 18 becomes 2.
            chan = (byte)(ch & 0x0f);
            page = 0x00;
            addr = ad;
            unit = num;
        }
        public FuncRecord(FuncName func, int ch,int pg, ushort ad, ushort num = 0)
        {
            name = func.ToString();
            code = (byte)func;
            chan = (byte)(ch & 0x0f);
            // Page is also limited to 4 bits, since it takes the high nibble.
            page = (byte)(pg&0x0f) ;
            addr = ad;
            unit = num;
        }
        public FuncRecord(FuncRecord source)
        {
            name = source.name;
            code = source.code;
            chan = source.chan;
            page = source.page;
            addr = source.addr;
            unit = source.unit;
        }
        public void Set(byte[] bp, int startIndex)
        {
            code = bp[startIndex];
            byte v = bp[startIndex + 1];
            page = (byte)(v >> 4);
            chan = (byte)(v & 0x0f);
            addr = BitConverter.ToUInt16(bp, startIndex + 2);
            unit = BitConverter.ToUInt16(bp, startIndex + 4);
            // A code missing from FuncName yields its number as the name, not an error.
            name = ((FuncName)code).ToString(); //取得其名称
        }
        public byte[] ToBytes()
        {

            byte[] bp = new byte[Size];
            bp[0] = code;
            // Chan 3 with page 1 packs to 0x13.
            bp[1] = (byte)((chan & 0x0f) + (page << 4));
            Array.Copy(BitConverter.GetBytes(addr), 0, bp, 2, 2);
            Array.Copy(BitConverter.GetBytes(unit), 0, bp, 4, 2);
            return bp;

        }
        public override string ToString()
        {
            // Page and addr are shown as one address: page 1 with addr 0x0200 prints 0x10200.
            return string.Format("{0,-20} code=0x{1:X2} chan={2} addr=0x{3:X5} unit={4}", name, code, chan,(page<<16)+addr, unit);
        }
        public WindowsFormsDSP.FuncRecord Clone()
        {
            return new FuncRecord(this);
        }
    }

    /// <summary>
    ///  funcList  
    /// </summary>
    public class FuncList //  class  
    {

        /// <summary>
        /// Marker byte. Set rejects any value other than 0x01.
        /// </summary>
        public byte start;
        public List<FuncRecord> list; //2

        public FuncList()
        {
            this.start = 1;
            list = new List<FuncRecord>();
           
        }
        public FuncList(FuncList source)
        {
            start = source.start;
            list = new List<FuncRecord>();
            for (int i = 0; i < source.list.Count; i++)
            {
                this.list.Add(source.list[i].Clone());
            }
        }
        /// <summary>
        /// Output is the marker plus 6 bytes per record, so three records give 1 + 3*6 = 19 bytes.
        /// No terminating record is appended.
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> list1 = new List<byte>();
            list1.Add(this.start);
            for (int i = 0; i < this.list.Count; i++)
            {
                list1.AddRange(list[i].ToBytes());
            }
            return list1.ToArray();
        }
        /// <summary>
        /// Reads records until one has code 0x00 or startIndex reaches endIndex, and always reads
        /// at least one. The zero-code record is not added. Returns null after a parse.
        /// </summary>
        public string Set(byte[] bp, int startIndex, int endIndex)
        {
            string ss = "";
            start = bp[startIndex];
            if (start != 0x01)
            {
                return "funcList.start != 0x01";
            }
            startIndex += 1;
            // Cleared only after the marker check, so a bad marker leaves the previous list
            // intact.
            list.Clear();
            do
            {
                FuncRecord f = new FuncRecord();
                f.Set(bp, startIndex);
                if (f.code == 0x00)
                {
                    return null;
                }
                // Unknown codes are still kept in the list.
                if (!Enum.IsDefined(typeof(FuncName), (int)f.code))
                {
                    ss += String.Format("record: code=0x{0:X2} chan=0x{0:X2} unit=0x{0:X4}未知\n", f.code, f.chan, f.unit);
                }
                this.list.Add(f);
                startIndex += FuncRecord.Size;
            } while (startIndex < endIndex);

            return null;
        }
        /// <summary>
        /// Returns the addr of the first match only, without its page. Returns -1 when nothing
        /// matches.
        /// </summary>
        public int FindAddr(FuncName un, int ch)
        {
            if (this.list == null || this.list.Count == 0)
            {
                return -1;
            }
            int count = this.list.Count;
            for (int i = 0; i < count; i++)
            {
                if (list[i].code == (ushort)un && list[i].chan == ch)
                {
                    return list[i].addr;
                }
            }
            return -1;
        }
        /// <summary>
        /// 0 means either no match or an empty list.
        /// </summary>
        public int FindUnit(FuncName un, int ch)
        {
            if (this.list == null || this.list.Count == 0)
            {
                return 0;
            }
            int count = this.list.Count;
            for (int i = 0; i < count; i++)
            {
                if (list[i].code == (ushort)un && list[i].chan == ch)
                {
                    return list[i].unit;
                }
            }
            return 0;
        }
        /// <summary>
        /// Returns how many records carry this code. Returns -1 only for an empty list, and 0 for a
        /// non-empty list with no match.
        /// </summary>
        public int FindChan(FuncName un)
        {
            List<byte> chans = new List<byte>();
            if (this.list == null || this.list.Count == 0)
            {
                return -1;
            }
            int count = this.list.Count;
            for (int i = 0; i < count; i++)
            {
                if (list[i].code == (ushort)un)
                {
                    chans.Add(list[i].chan);
                }
            }

            return chans.Count;
        }
        /// <summary>
        /// 返回FuncList的文本
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Size counts record bytes only, not the marker byte.
            String stemp = "funcList: Count=" + ((list == null) ? ("0  Size=0x0000") : (list.Count + " Size =0x" + ((list.Count) * FuncRecord.Size).ToString("X4"))) + " start=" + start;
            int count;
            count = list.Count;
            for (int i = 0; i < count; i++)
            {
                stemp += "\n" + list[i].ToString();
            }
            return stemp;
        }
        public FuncList Clone()
        {
            return new FuncList(this);
        }

    }
}
