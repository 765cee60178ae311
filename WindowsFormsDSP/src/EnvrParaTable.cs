/*
 * Converts a fixed 1024-byte parameter image to and from its fields: a start-block word, a CRC
 * word, two name slots, and channel parameter records packed one after another from offset 0x34.
 * EnvrParaTable supplies the offset and length of each slot. UpDataToArry lays the current fields
 * out in a fresh buffer, computes the CRC and copies the result into arry. ArryToData reads arry
 * back into the fields and hands each slice to its channel object. It returns the channels' text
 * lines.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    public class EnvrParaTable
    {
        public EnvrParaTable()
        {
        }

        /// <summary>
        /// The slots follow each other without gaps: ident1 runs from 4 to 36, where ident2 begins,
        /// and ident2 ends at 0x34 = 52.
        /// </summary>
        public static readonly TableRecord start = new TableRecord(0x0000, 2);//        2          
        public static readonly TableRecord dacrc = new TableRecord(0x0002, 2);//         2            
        public static readonly TableRecord ident1 = new TableRecord(0x0004, 32);//         32              
        public static readonly TableRecord ident2 = new TableRecord(0x0024, 16);//         16               
        /// <summary>
        /// Has zero length; only its address is used, as the offset where the first channel record
        /// starts.
        /// </summary>
        public static readonly TableRecord para__ = new TableRecord(0x0034, 0);//  参数区域起始地址
    }

    public class EnvrParaArea
    {
        public UInt16 startBlock;
        public UInt16 dacrc;
        /// <summary>
        /// 通道参数
        /// </summary>
        public ChanPara[] IntUsePart;
        /// <summary>
        /// 数组
        /// </summary>
        public Byte[] arry;
        /// <summary>
        /// UpDataToArry and ToString use this constant at offset 0, not the startBlock field.
        /// </summary>
        public static readonly UInt16 StartBlock = 0x21FA;
        public static readonly int Size = 1024;
        public string Ident1 = "|ADAU1452|48KHz|2CH|";
        public string Ident2 = "Default";

        /// <summary>
        /// 有效数据长度
        /// </summary>
        public int Length
        {
            get
            {
                // Counts the two name slots (32 + 16 = 48) plus each channel's Length, but not the
                // 4 header bytes; for example, two 100-byte channels give 248.
                int num = EnvrParaTable.ident1.length + EnvrParaTable.ident2.length;
                for (int i = 0; i < Count; i++)
                {
                    num += IntUsePart[i].Length;
                }
                return num;
            }
        }
        /// <summary>
        /// 通道个数
        /// </summary>
        public int Count
        {
            get
            {
                // A null channel array counts as zero, so Length, the conversions and ToString
                // skip the channel loop.
                return IntUsePart != null ? IntUsePart.Length : 0;
            }
        } 
        /// <summary>
        /// EnvrParaArea实例构造函数
        /// </summary>
        public EnvrParaArea()
        {
            arry = new byte[Size];
            IntUsePart = null;
        }

        public EnvrParaArea(bool write)
        {
            if (!write)
            {
                IntUsePart = null;
            }
            arry = new byte[Size];
        }

        /// <summary>
        /// 将数组数据组织到结构变量中
        /// </summary>
        public string ArryToData()
        {
            List<string> listData;
            List<string> listSum = new List<string>();
            // Stops before any field is touched if the buffer cannot hold the name slots and every
            // channel record.
            if (arry.Length < Length)
            {
                return "数组长度小于实际需要的长度，取消转换\n";
            }
            startBlock = BitConverter.ToUInt16(arry, 0);
            dacrc = BitConverter.ToUInt16(arry, 2);
            // The CRC is seeded with 65535 and covers bytes 4 to 1023, so it leaves out the start
            // and CRC words.
            CRC.CRC16_1021(65535, arry, 4, Size - 4);            
            int addr = EnvrParaTable.ident1.addres;
            int len = EnvrParaTable.ident1.length;
            byte[] data = new byte[len];
            Buffer.BlockCopy(arry, addr, data, 0, len);
            // Name slots are zero-padded, so the NUL characters are removed after decoding.
            Ident1 = Encoding.Default.GetString(data).Replace("\0", "");
            addr = EnvrParaTable.ident2.addres;
            len = EnvrParaTable.ident2.length;
            data = new byte[len];
            Buffer.BlockCopy(arry, addr, data, 0, len);
            Ident2 = Encoding.Default.GetString(data).Replace("\0", "");
            addr = EnvrParaTable.para__.addres; ;
            // Each channel reads from the running offset and then moves it on by its own Length,
            // so the array order must match the stored order.
            for (int i = 0; i < Count; i++)
            {
                listData = IntUsePart[i].ArryToData(arry, addr);
                if (listData != null && listData.Count > 0)
                {
                    listSum.Add(string.Format("IntUsePart[{0}]", i));
                    listSum.AddRange(listData);
                }
                addr = addr + IntUsePart[i].Length;
            }
            string data04 = null;
            foreach (string tmp in listSum)
            {
                // Empty entries add nothing, and the result stays null when no channel returned
                // any lines.
                data04 += string.IsNullOrEmpty(tmp) ? null : tmp + "\n";
            }
            return data04;
        }

        public void UpDataToArry()
        {
            // Bytes that are not written stay zero, which pads short names and the space after the
            // last channel.
            Byte[] arryTemp = new byte[Size];
            Byte[] bytes;
            int Addr = EnvrParaTable.start.addres;
            int Len = EnvrParaTable.start.length;
            bytes = BitConverter.GetBytes(StartBlock);
            Buffer.BlockCopy(bytes, 0, arryTemp, Addr, Len);
            Addr = EnvrParaTable.ident1.addres;
            Len = EnvrParaTable.ident1.length;
            bytes = Encoding.Default.GetBytes(Ident1);
            // Names longer than their slot are cut to the slot length.
            if (Len > bytes.Length)
            {
                Len = bytes.Length;
            }
            Buffer.BlockCopy(bytes, 0, arryTemp, Addr, Len);
            bytes = Encoding.Default.GetBytes(Ident2);
            Addr = EnvrParaTable.ident2.addres;
            Len = EnvrParaTable.ident2.length;
            if (Len > bytes.Length)
            {
                Len = bytes.Length;
            }
            Buffer.BlockCopy(bytes, 0, arryTemp, Addr, Len);
            Addr = EnvrParaTable.para__.addres;

            List<Byte> temp = new List<byte>();
            for (int i = 0; i < Count; i++)
            {
                temp.AddRange(IntUsePart[i].GetBytes());
            }
            bytes = temp.ToArray();
            // The channel bytes together must fit in 1024 − 52 = 972 bytes, or Buffer.BlockCopy
            // throws.
            Buffer.BlockCopy(bytes, 0, arryTemp, Addr, bytes.Length);
            Addr = EnvrParaTable.dacrc.addres;
            Len = EnvrParaTable.dacrc.length;
            // The CRC is computed only after every payload byte is in place. Because it starts at
            // offset 4, writing it into offset 2 does not change it.
            dacrc = CRC.CRC16_1021(65535, arryTemp, 4, Size - 4);
            Array.Copy(BitConverter.GetBytes(dacrc), 0, arryTemp, Addr, Len);
            // arry is changed only at the end, after the image is fully built.
            Buffer.BlockCopy(arryTemp, 0, arry, 0, Size);
        }

        public override string ToString()
        {
            string info = "";
            info += string.Format("startBlock=0x{0:X4} daCrc=0x{1:X4}\n", StartBlock, dacrc);
            info += string.Format("Name0:{0}\n", Ident1);
            info += string.Format("Name1:{0}\n", Ident2);
            for (int i = 0; i < Count; i++)
            {
                string msg = IntUsePart[i] == null ? "is null" : IntUsePart[i].ToString();
                info += string.Format("IntUsePart[{0}] {1}\n", i, msg);
            }
            info += string.Format("用户(环境)存储区已写入0x{0:X4}\n", Length);
            return info;
        }
    }
}
