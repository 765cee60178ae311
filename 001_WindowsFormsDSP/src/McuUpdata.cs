using System;
using System.Text;
using System.Xml.Serialization;
using System.Windows.Forms;
using WindowsProtocol;

namespace WindowsFormsDSP
{
    public class McuUpdata
    {
        public byte[] array = null;
        public byte[] temp = null;

        public string file = null;
        public int PageSize = 0;

        /// <summary>
        /// 地址
        /// </summary>
        public int Addr { get;  }

        public McuUpdata(Int32 addr, Int32 size, int pagesize)
        {
            this.Addr = addr;
            this.PageSize = pagesize;
            this.array = new byte[size];
            temp = new byte[size];
            // The array starts erased to 0xFF, but temp starts as zeros until ResetTemp is called.
            for (int i = 0; i < size; i++)
                this.array[i] = 0xff;
        }

        public McuUpdata(McuUpdata sour)
        {
            this.Addr = sour.Addr;
            this.array = new byte[sour.array.Length];
            this.temp = new byte[sour.temp.Length];

            System.Buffer.BlockCopy(sour.array, 0, this.array, 0, sour.array.Length);
            System.Buffer.BlockCopy(sour.temp, 0, this.temp, 0, sour.temp.Length);
            // This throws NullReferenceException if the source's file was never set.
            this.file = sour.file.Clone() as string;
            this.PageSize = sour.PageSize;
        }

        public int Size
        {
            get
            {
                if (this.array != null)
                {
                    return this.array.Length;
                }
                return 0;
            }
        }

        public void ResetTemp()
        {
            for (int i = 0; i < this.Size; i++)
            {
                temp[i] = 0xff;
            }
            return;
        }


        /// <summary>
        /// 把temp数据写到数组，主要是要加上校验和数据
        /// </summary>
        public void TempUpToArray()
        {
            Array.Copy(temp, this.array, this.Size);


            // Both checksums cover every byte before the last page, so that page must not hold
            // image data. It also needs at least 18 bytes, because the second checksum is written
            // at offset 16.
            byte[] buff = BitConverter.GetBytes(CRC.Crc1021(0xA0A0, array, 0, this.Size - PageSize));
            byte[] buff2 = BitConverter.GetBytes(CRC.Crc1021(0x0505, array, 0, this.Size - PageSize));
            // BitConverter emits the host's byte order. On a little-endian host, a CRC of 0x1234
            // is stored as 0x34, 0x12.
            Array.Copy(buff, 0, array, this.Size - PageSize, 2);
            Array.Copy(buff2, 0, array, this.Size - PageSize + 16, 2);
        }


        public void SetUID(string str)
        {
            // Shorter strings leave the ID unchanged. Only the first 24 hex characters are read,
            // and bad hex throws FormatException.
            if (str.Length < 24)
                return;
            byte[] buff = new byte[12];
            for (int i = 0; i < 12; i++)
            {
                buff[i] = byte.Parse(str.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
            }
            // The ID goes at offset 32 of the last page, after both checksums, so the page must
            // hold at least 44 bytes.
            Array.Copy(buff, 0, array, this.Size - PageSize + 32, 12);
        }

        public McuUpdata Clone()
        {
            McuUpdata sour = new McuUpdata(this);
            return sour;
        }
    }
}
