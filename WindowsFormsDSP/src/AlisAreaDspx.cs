/*
 * Keeps a 256-byte alias area image in the inherited arry buffer in step with the alias1 and
 * keyDir fields. AlisAreaDspxTable gives each item's offset and length: the alias takes bytes 0 to
 * 14, bytes 15 to 19 are reserved and byte 255 holds the flag. The Alias1 setter patches the alias
 * bytes straight away. UpDataToArry rebuilds the whole image from the fields, and ArryToData
 * parses the image back into them.
 */
using System;
using System.Text;


namespace WindowsFormsDSP
{
    public class AlisAreaDspxTable//Dsp数组表
    {
        public static readonly TableRecord alias1 = new TableRecord(0, 15);  //别名1
        public static readonly TableRecord storeg = new TableRecord(15, 5);  //备用
        /// <summary>
        /// Address 255 is the last byte of the 256-byte image, so Size must stay at least 256 for
        /// this record to fit.
        /// </summary>
        public static readonly TableRecord keydir = new TableRecord(255, 1);  //开机是否进入开发模式
    }


    //----------------------------表的数据存储类--------------------------------//
    /// <summary>
    /// 通过数组表表头对象和典型数组进行解析的表
    /// </summary>
    public class AlisAreaDspx : AlisAreaBase      //基件分区表
    {
        public static int Size { get { return 256; } } //表的大小

        public AlisAreaDspx()
            : base()
        {
            //建立与表的数据大小一致的数组
            arry = new byte[Size];
        }

        //-------------------表数据读写的操作---------------------///
        public override string Alias1
        {
            get
            {
                return alias1;
            }
            set
            {
                // Equal text returns early, so the buffer is not re-encoded or rewritten.
                if (alias1 == value)
                {
                    return;
                }
                alias1 = value;

                TableRecord table = AlisAreaDspxTable.alias1;
                byte[] srcArry = System.Text.Encoding.UTF8.GetBytes(alias1);
                // UTF-8 bytes beyond the 15-byte slot are dropped; for example "abc" gives 3
                // bytes, copied to offsets 0 to 2.
                byte lenValid = (byte)((table.length < srcArry.Length) ? table.length : srcArry.Length);  //计算有效长度
                Buffer.BlockCopy(srcArry, 0, arry, table.addres, lenValid);  //有效长度赋值

                // Zeroes the rest of the slot (offsets 3 to 14 in the "abc" case), so a longer
                // alias written earlier leaves no tail behind.
                for (; lenValid < table.length; lenValid++)    //剩余全部置0
                {
                    arry[table.addres + lenValid] = 0;    //用于防止执行中被修改，掉电重启，之前保留的数据能完全清除
                }
            }
        }


        //---------数组数据与对象数据之间的 加载和解析转换方法接口--------//
        /// <summary>
        /// 将所有的数据同时更新到数组
        /// </summary>
        public void UpDataToArry()
        {
            int i;
            // Clearing the whole image first leaves the reserved bytes and any unused alias bytes
            // at zero, so no separate padding loop is needed here.
            for (i = 0; i < Size; i++)    //将所有数据置0
            {
                arry[i] = 0;
            }

            TableRecord table = AlisAreaDspxTable.alias1;
            byte[] srcArry = System.Text.Encoding.UTF8.GetBytes(alias1);
            byte lenValid = (byte)((table.length < srcArry.Length) ? table.length : srcArry.Length);  //计算有效长度
            Buffer.BlockCopy(srcArry, 0, arry, table.addres, lenValid);  //有效长度赋值

            // Only bit 0 of keyDir is kept, so the flag byte is always 0 or 1.
            arry[AlisAreaDspxTable.keydir.addres] = (byte)((keyDir & 0x01));  //开机是否进入开发模式
        }

        public void ArryToData()
        {
            TableRecord table = AlisAreaDspxTable.alias1;
            int len = AlisAreaDspxTable.alias1.length;
            byte[] srcArry = new byte[len];
            Buffer.BlockCopy(arry, table.addres, srcArry, 0, len);  //有效长度赋值
            // Every NUL is stripped, so the zero padding after a short alias vanishes; a full
            // 15-byte alias has no padding and is read back whole.
            alias1 = System.Text.Encoding.UTF8.GetString(srcArry).Replace("\0", "");

            keyDir = (byte)((arry[AlisAreaDspxTable.keydir.addres]) & 0x01);  //开机是否进入开发模式
        }
    }
}
