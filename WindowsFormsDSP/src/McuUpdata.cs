using System;
using System.Text;
using System.Xml.Serialization;
using System.Windows.Forms;
using SOLLATIA;

namespace WindowsFormsDSP
{
    /// <summary>
    /// An MCU firmware image. temp (arry_hex) holds the image as read from a HEX or XML file,
    /// its last page carrying the two checksums; array (arry_mcu) is what goes to the device:
    /// the same image with this device's identity in the last page (SetUID).
    /// </summary>
    public class McuUpdata
    {
        public byte[] array = null;
        public byte[] temp = null;

        public string file = null;
        public int PageSize = 0;
        public string message;

        private McuFlag flag;

        /// <summary>
        /// 地址
        /// </summary>
        public int Addr { get; private set; }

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

        /// <summary>
        /// An empty (erased) image laid out for the given controller.
        /// </summary>
        public McuUpdata(McuFlag flag)
        {
            this.Flag = flag;
        }

        public McuUpdata(McuUpdata sour)
        {
            this.Addr = sour.Addr;
            this.flag = sour.flag;
            this.array = new byte[sour.array.Length];
            this.temp = new byte[sour.temp.Length];

            System.Buffer.BlockCopy(sour.array, 0, this.array, 0, sour.array.Length);
            System.Buffer.BlockCopy(sour.temp, 0, this.temp, 0, sour.temp.Length);
            this.file = sour.file;
            this.PageSize = sour.PageSize;
        }

        /// <summary>
        /// The controller the image is for. Setting another one lays out a new erased image:
        /// start address, size and page of that controller's application area. The images for
        /// DSP_D, DSP_LITE, DSP_PRO and DSP_M are empty (Size 0): nothing in the program loads
        /// firmware for them.
        /// </summary>
        public McuFlag Flag
        {
            get { return flag; }
            set
            {
                int addr, size, page;
                switch (value)
                {
                    case McuFlag.DSPD_1:
                        addr = 0x08008000; size = 0x38000; page = 256;
                        break;
                    case McuFlag.Dspt:
                        addr = 0x08005800; size = 0x1C000; page = 1024;
                        break;
                    case McuFlag.CCnD:
                    case McuFlag.STM32F103:
                        addr = 0x08004000; size = 0x1C000; page = 1024;
                        break;
                    case McuFlag.STM32F413:
                        addr = 0x08004000; size = 0x7C000; page = 1024;
                        break;
                    default:
                        addr = 0; size = 0; page = 0;
                        break;
                }
                bool same = array != null && Addr == addr && Size == size && PageSize == page;
                flag = value;
                if (same)
                {
                    return;
                }
                Addr = addr;
                PageSize = page;
                array = new byte[size];
                temp = new byte[size];
                for (int i = 0; i < size; i++)
                    array[i] = 0xff;
                ResetTemp();
            }
        }

        /// <summary>
        /// The image sent to the device.
        /// </summary>
        public byte[] arry_mcu
        {
            get { return array; }
        }

        /// <summary>
        /// The image as imported, without a device identity; this is what a device file stores.
        /// </summary>
        public byte[] arry_hex
        {
            get { return temp; }
        }

        public int Page
        {
            get { return PageSize; }
        }

        public uint Size
        {
            get
            {
                if (this.array != null)
                {
                    return (uint)this.array.Length;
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
            byte[] buff = BitConverter.GetBytes(CRC.CRC16_1021(0xA0A0, array, 0, (int)this.Size - PageSize));
            byte[] buff2 = BitConverter.GetBytes(CRC.CRC16_1021(0x0505, array, 0, (int)this.Size - PageSize));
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

        /// <summary>
        /// Builds arry_mcu for one device: the imported image with its checksums, the device's
        /// UID (24 hex digits) at offset 32 and its Cnd text (UTF-8, at most 16 bytes) at offset
        /// 48 of the last page. Returns true when the image cannot take the identity (no image,
        /// or a UID that is not 24 hex digits); arry_mcu then holds the image without it.
        /// </summary>
        public bool SetUID(string uid, string cnd)
        {
            if (this.Size == 0 || PageSize < 64)
            {
                return true;
            }
            TempUpToArray();
            if (uid == null || uid.Length < 24)
            {
                return true;
            }
            for (int i = 0; i < 24; i++)
            {
                if (!Uri.IsHexDigit(uid[i]))
                {
                    return true;
                }
            }
            SetUID(uid);
            byte[] text = Encoding.UTF8.GetBytes(cnd ?? "");
            int at = (int)this.Size - PageSize + 48;
            for (int i = 0; i < 16; i++)
            {
                array[at + i] = i < text.Length ? text[i] : (byte)0;
            }
            return false;
        }

        /// <summary>
        /// Checks that the HEX data, from star for size bytes, lies in this controller's
        /// application area before its last page.
        /// </summary>
        private bool CheckRange(uint star, uint size)
        {
            if (this.Size > (uint)PageSize && star >= (uint)Addr && size != 0 &&
                (ulong)star + size <= (ulong)(uint)Addr + this.Size - (uint)PageSize)
            {
                return true;
            }
            message += string.Format("MCU HEX地址超出范围: 0x{0:X8}+0x{1:X}, {2} 0x{3:X8}+0x{4:X}\n",
                star, size, flag, Addr, this.Size - (uint)PageSize);
            return false;
        }

        /// <summary>
        /// DSP-D and CCnD images: the range check for the current Flag.
        /// </summary>
        public bool Dspd_Check(uint star, uint size)
        {
            return CheckRange(star, size);
        }

        /// <summary>
        /// DSP-PRO and DSP-X images: an image that fits the STM32F103 area is for that controller,
        /// a larger one for the STM32F413.
        /// </summary>
        public bool Dspp_Check(uint star, uint size)
        {
            Flag = McuFlag.STM32F103;
            if ((ulong)star + size > (ulong)(uint)Addr + this.Size - (uint)PageSize)
            {
                Flag = McuFlag.STM32F413;
            }
            return CheckRange(star, size);
        }

        /// <summary>
        /// DSP-T images: the range check for the current Flag.
        /// </summary>
        public bool Dspt_Check(uint star, uint size)
        {
            return CheckRange(star, size);
        }

        /// <summary>
        /// Loads the data records of a HEX file with 32-bit (ARM) addresses into arry_hex, erased
        /// bytes elsewhere, and adds the two checksums to its last page.
        /// </summary>
        public bool ImportHex_ARM(HexFile hex)
        {
            if (this.Size == 0)
            {
                message += string.Format("MCU {0} 无程序区\n", flag);
                return false;
            }
            ResetTemp();
            uint limit = this.Size - (uint)PageSize;
            for (int i = 0; i < hex.list.Count; i++)
            {
                HexLine line = hex.list[i];
                if (line.rec != 0x00 || line.num == 0)
                {
                    continue;
                }
                long offset = (long)hex.address[i] - Addr;
                if (offset < 0 || offset + line.num > limit)
                {
                    message += string.Format("MCU HEX地址超出范围: 0x{0:X8}\n", hex.address[i]);
                    return false;
                }
                Array.Copy(line.ary, 0, temp, offset, line.num);
            }
            TempUpToArray();
            Array.Copy(array, temp, this.Size);
            file = hex.name;
            return true;
        }

        public McuUpdata Clone()
        {
            McuUpdata sour = new McuUpdata(this);
            return sour;
        }
    }
}
