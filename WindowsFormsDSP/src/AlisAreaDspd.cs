/*
 * Keeps a 3072-byte image of an alias area in step with its fields. The alias text lives in bytes
 * 0..14 as zero-padded UTF-8, and a key-direction flag lives in the low bit of the last byte. The
 * Alias1 setter and UpDataToArry write the fields into the array, and ArryToData reads them back.
 */
using System;
using System.Text;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Each record gives a start offset and a byte count into the 3072-byte array; keydir sits at
    /// offset 3071, the last byte.
    /// </summary>
    public class AlisAreaDspdTable
    {

        public static readonly TableRecord alias1 = new TableRecord(0, 15);
        public static readonly TableRecord storeg = new TableRecord(15, 5);
        public static readonly TableRecord keydir = new TableRecord(3072 - 1, 1);
    }

    public class AlisAreaDspd : AlisAreaBase
    {
        /// <summary>
        /// 数组长度
        /// </summary>
        public static int Size { get { return 3072; } }

        public AlisAreaDspd()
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
                alias1 = value;
                var str_arry = Encoding.UTF8.GetBytes(alias1);
                var table = AlisAreaDspdTable.alias1;
                // Text longer than 15 encoded bytes is cut to 15, so 20 bytes of text keep only
                // the first 15.
                int length = table.length < str_arry.Length ? table.length : str_arry.Length;
                Buffer.BlockCopy(str_arry, 0, arry, table.addres, length);
                // Zeroes the rest of the field so shorter text leaves no old bytes behind; for
                // example, "AB" fills bytes 0..1 and clears 2..14.
                for (; length < table.length; length++)
                {
                    arry[table.addres + length] = 0;
                }
            }
        }
        public void UpDataToArry()
        {
            var table = AlisAreaDspdTable.alias1;
            var str_arry = Encoding.UTF8.GetBytes(alias1);
            int length = table.length < str_arry.Length ? table.length : str_arry.Length;
            Buffer.BlockCopy(str_arry, 0, arry, table.addres, length);
            // Only bit 0 of keyDir is stored.
            arry[AlisAreaDspdTable.keydir.addres] = (byte)(this.keyDir & 1);
        }
        public void ArryToData()
        {
            var table = AlisAreaDspdTable.alias1;
            int length = table.length;
            byte[] str_arry = new byte[length];
            Buffer.BlockCopy(arry, table.addres, str_arry, 0, length);
            // Every NUL is removed, so the zero padding after "AB" in the 15 bytes reads back as
            // just "AB".
            alias1 = Encoding.UTF8.GetString(str_arry).Replace("\0", "");
            keyDir = (byte)(arry[AlisAreaDspdTable.keydir.addres] & 1);
        }
    }
}
