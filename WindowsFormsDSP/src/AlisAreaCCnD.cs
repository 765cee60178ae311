/*
 * Converts a CCnD device's 256-byte alias area to fields and back. The fields are an alias name, a
 * one-bit key direction and sixteen 8-byte link entries, each holding a MAC, a type and a channel
 * flag. UpDataToArry writes the fields into arry and ArryToData reads them back, both using the
 * offsets in AlisAreaCCnDTable, so that table, CCnDLinkDevice.Size and linkLen must agree. The
 * Find helpers choose the link slot for a product or MAC. OptionCCnD is a separate 16-byte record
 * for volume and source.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WindowsFormsDSP.Communication;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Alias text goes in bytes 0-14 and key direction in byte 15. Link entries start at byte 16
    /// with a stride of 8, so 16 entries end at byte 143.
    /// </summary>
    public class AlisAreaCCnDTable
    {
        public static readonly TableRecord alias1 = new TableRecord(0, 15);
        public static readonly TableRecord keydir = new TableRecord(15, 1);
        public static readonly TableRecord linkss = new TableRecord(16, 8);
    }

    public class OptionCCnD
    {
        public byte Source;
        public byte Volume;
        public byte[] array = new byte[16];

        /// <summary>
        /// Zeroes all 16 bytes first so bytes 2-15 always go out as 0.
        /// </summary>
        public void UpDataToArry()
        {
            for (int i = 0; i < array.Length; i++)array[i] = 0;
            array[0] = Volume;
            array[1] = Source;
        }

        public void ArryToData()
        {
            Volume = array[0];
            Source = array[1];
        }


        public override string ToString()
        {
            return string.Format("Option：Volume{0}, Source={1}", Volume, Source);
        }
    }


    public class AlisAreaCCnD : AlisAreaBase
    {
        public static int Size
        {
            get
            {
                return 256;
            }
        }
        public int linkLen;
        public List<CCnDLinkDevice> link;
        /// <summary>
        /// A mac of 0 also matches unused slots, since new slots carry MAC 0.
        /// </summary>
        public CCnDLinkDevice FindAsOnly(ulong mac)
        {
            return link.Find(a => a.mac == mac);
        }
        /// <summary>
        /// Prefers the slot bound to this product object, then an unbound slot with the product's
        /// MAC. MAC 0 never matches here.
        /// </summary>
        public CCnDLinkDevice FindAsOnly(ProductBase s)
        {
            return link.Find(a => a.prod == s || a.prod == null && a.mac == s.mac && a.mac != 0);
        }
        /// <summary>
        /// On a miss, returns the first free slot (no product, MAC 0) for the caller to claim, or
        /// null when none is free.
        /// </summary>
        public CCnDLinkDevice FindAsOrNull(ProductBase s)
        {
            CCnDLinkDevice a = link.Find(b => b.prod == s || b.prod == null && b.mac == s.mac && b.mac != 0);
            if (a != null) return a;
            a = link.Find(b => b.prod == null && b.mac == 0);
            return a;
        }
        /// <summary>
        /// Searches by product (skipped when s is null), then by raw MAC (skipped when 0), then for
        /// the first free slot.
        /// </summary>
        public CCnDLinkDevice FindAsOrNull(ProductBase s, ulong mac)
        {
            if (s != null)
            {
                CCnDLinkDevice a = link.Find(b => b.prod == s || b.prod == null && b.mac == s.mac && b.mac != 0);
                if (a != null) return a;
            }
            if (mac != 0)
            {
                CCnDLinkDevice mc = link.Find(a => a.mac == mac);
                if (mc != null) return mc;
            }
            return link.Find(a => a.prod == null && a.mac == 0);
        }
        /// <summary>
        /// Pre-filling keeps link[0..linkLen-1] valid for the serialise loops.
        /// </summary>
        public AlisAreaCCnD()
        {
            this.arry = new byte[Size];
            linkLen = 16;
            link = new List<CCnDLinkDevice>();
            while (link.Count < linkLen)
            {
                link.Add(new CCnDLinkDevice());
            }

        }


        public override string Alias1
        {
            get { return alias1; }
            // Writes the name into arry at once, truncated to 15 UTF-8 bytes and zero-filled, so
            // no bytes of a longer previous name remain.
            set
            {
                if (alias1 == value) { return; }
                alias1 = value;
                {
                    TableRecord tr = AlisAreaCCnDTable.alias1;
                    byte[] buf = System.Text.Encoding.UTF8.GetBytes(alias1);
                    int len = tr.length < buf.Length ? tr.length : buf.Length;
                    Buffer.BlockCopy(buf, 0, arry, tr.addres, len);
                    for (; len < tr.length; len++)
                    {
                        arry[tr.addres + len] = 0;
                    }
                }
            }
        }
        public void UpDataToArry()
        {
            byte[] buf;
            // Clearing first is why the alias copy below needs no padding.
            for (int i = 0; i < AlisAreaDspp.Size; i++) arry[i] = 0;
            {
                TableRecord tr = AlisAreaCCnDTable.alias1;

                buf = System.Text.Encoding.UTF8.GetBytes(alias1);
                int len = tr.length < buf.Length ? tr.length : buf.Length;
                Buffer.BlockCopy(buf, 0, arry, tr.addres, len);
            }
            {
                arry[AlisAreaCCnDTable.keydir.addres] = (byte)((int)keyDir & 0x01);
            }
            {
                TableRecord tr = AlisAreaCCnDTable.linkss;
                for (int i = 0; i < linkLen; i++)
                {
                    buf = link[i].GetBytes();

                    // Entry i lands at 16 + 8*i, e.g. entry 2 at bytes 32-39.
                    Buffer.BlockCopy(buf, 0, arry, tr.addres + tr.length * i, tr.length);
                }
            }
        }
        public void ArryToData()
        {
            byte[] buf;
            int len;
            {
                TableRecord tr = AlisAreaCCnDTable.alias1;
                len = AlisAreaCCnDTable.alias1.length;
                buf = new byte[len];
                Buffer.BlockCopy(arry, tr.addres, buf, 0, len);
                // Removing NULs strips the zero padding.
                alias1 = System.Text.Encoding.UTF8.GetString(buf).Replace("\0", "");
            }
            {
                keyDir = (byte)(arry[AlisAreaCCnDTable.keydir.addres] & 0x01);
            }
            {
                TableRecord tr = AlisAreaCCnDTable.linkss;
                len = tr.length;
                for (int i = 0; i < linkLen; i++)
                {
                    buf = new byte[len];
                    Buffer.BlockCopy(arry, tr.addres + tr.length * i, buf, 0, len);
                    // Set zeroes bytes 6-7 of its argument, hence the fresh buffer per entry.
                    link[i].Set(buf);
                    System.Console.WriteLine(link[i].ToString());
                }
            }
        }


    }

    /// <summary>
    /// A slot with no product and MAC 0 counts as free in AlisAreaCCnD.
    /// </summary>
    public class CCnDLinkDevice
    {
        public static readonly int Size = 8;
        public ProductBase prod;
        public ulong mac;
        public byte type;
        public byte chanFlag;

        /// <summary>
        /// Bytes 0-5 take the low 6 bytes of mac in BitConverter order. Bytes 6 and 7 take the
        /// first byte of type and chanFlag widened to short.
        /// </summary>
        public byte[] GetBytes()
        {
            byte[] arry = new byte[Size];
            {
                Buffer.BlockCopy(BitConverter.GetBytes(mac), 0, arry, 0, 6);
                Buffer.BlockCopy((BitConverter.GetBytes((short)type)), 0, arry, 6, 1);
                Buffer.BlockCopy((BitConverter.GetBytes((short)chanFlag)), 0, arry, 7, 1);
            }
            return arry;
        }
        /// <summary>
        /// Ignores buffers shorter than 8. Zeroing bytes 6-7 makes ToUInt64 yield only the 48-bit
        /// MAC.
        /// </summary>
        public void Set(byte[] data)
        {
            if (data.Length < Size)
            {
                return;
            }
            type = data[6];
            chanFlag = data[7];
            data[6] = 0;
            data[7] = 0;
            mac = BitConverter.ToUInt64(data, 0);
        }

        /// <summary>
        /// Unbound slots show their MAC. For example, on a little-endian machine 0xA1B2C3D4E5F6
        /// gives "Mac F6-E5-D4-C3-B2-A1".
        /// </summary>
        public string TextTwo
        {
            get
            {
                byte[] t = BitConverter.GetBytes(mac);
                if (prod == null)
                {
                    return string.Format("Mac {0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}",
                        t[0], t[1], t[2], t[3], t[4], t[5]);
                }
                return prod.TextTwo;
            }
        }
        override public string ToString()
        {
            byte[] t = BitConverter.GetBytes(mac);
            return string.Format("Mac {0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2} {6:X2} {7:X2}",
                t[0], t[1], t[2], t[3], t[4], t[5], type, chanFlag);
        }
    }

}
