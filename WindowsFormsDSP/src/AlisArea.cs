/*
 * Maps a display alias and a one-bit key direction into a 256-byte image at fixed offsets taken
 * from AlisAreaDsppTable, and reads them back. The Alias1 setter patches only the alias bytes in
 * place. UpDataToArry rebuilds the whole image from the fields, and ArryToData decodes the image
 * back into alias1 and keyDir.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    public class AlisAreaDsppTable
    {
        public static readonly TableRecord alias1 = new TableRecord(0,15);
        public static readonly TableRecord storeg = new TableRecord(15,5);
        public static readonly TableRecord keydir = new TableRecord(255, 1);
    }


    public class AlisAreaDspp : AlisAreaBase
    {
        public static int Size { get { return 0x100; } }

        public AlisAreaDspp()
        {
            arry = new byte[Size];
        }

        public override string Alias1
        {
            get
            {
                return alias1;
            }
            set
            {
                // An unchanged value returns at once, so the image is not rewritten.
                if (alias1 == value)
                {
                    return;
                }
                alias1 = value;

                TableRecord tab = AlisAreaDsppTable.alias1;
                // The UTF-8 bytes are cut to the 15-byte slot and the rest of the slot is zeroed.
                // For "abc", 3 bytes are copied and bytes 3 to 14 become 0. Bytes outside the
                // slot, including the key direction byte, are left as they are.
                byte[] abalias1 = Encoding.UTF8.GetBytes(alias1);
                int length = tab.length < abalias1.Length ? tab.length : abalias1.Length;

                System.Buffer.BlockCopy(abalias1, 0, arry, tab.addres, length);
                for (; length < tab.length; ++length)
                {
                    arry[tab.addres + length] = 0;
                }


            }
        }

        public void UpDataToArry()  //更新数据到数组
        {
            // Everything is zeroed first, so any byte not written below ends up 0.
            for (int i = 0; i < Size; ++i)
            {
                arry[i] = 0;
            }
            TableRecord tab = AlisAreaDsppTable.alias1;
            byte[] abalias1 = Encoding.UTF8.GetBytes(alias1);
            int length = tab.length < abalias1.Length ? tab.length : abalias1.Length;
            System.Buffer.BlockCopy(abalias1, 0, arry, tab.addres, length);

            // Only bit 0 is kept, so a keyDir of 3 is stored as 1.
            arry[AlisAreaDsppTable.keydir.addres] = (byte)((keyDir) & 0x01);
        }

        public void ArryToData()
        {
            TableRecord recard = AlisAreaDsppTable.alias1;
            int length = AlisAreaDsppTable.alias1.length;
            byte[] temp;
            temp = new byte[length];
            System.Buffer.BlockCopy(arry, recard.addres, temp, 0, length);
            // Every NUL is stripped, which removes the zero padding and any NUL inside the text.
            alias1 = Encoding.UTF8.GetString(temp).Replace("\0", "");
            keyDir = (byte)(arry[AlisAreaDsppTable.keydir.addres] & 0x01);
        }
     }
}
