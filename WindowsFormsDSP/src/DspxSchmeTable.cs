// 2022/2/9 9:35

namespace WindowsFormsDSP
{
    /// <summary>
    /// Byte layout of the scheme area, as address and length pairs.
    /// </summary>
    public class DspxSchmeTable
    {
        public DspxSchmeTable()
        {
          
        }
        /// <summary>
        /// The four name fields run back to back from 8 to 168 (8+30, +50, +50, +30). fulst then
        /// starts at 256 and ends at 1024, the full DspxSchmeArea.Size.
        /// </summary>
        public static readonly TableRecord start = new TableRecord(0, 4);          //起始标识 (长度32位)
        public static readonly TableRecord dacrc = new TableRecord(4, 2);          //数据区CRC (长度16位)
        public static readonly TableRecord shcrc = new TableRecord(6, 2);          //方案信息CRC (长度16位)
        public static readonly TableRecord name0 = new TableRecord(8, 30);          //版本信息
        public static readonly TableRecord name1 = new TableRecord(38, 50);         //DSP型号
        public static readonly TableRecord name2 = new TableRecord(88, 50);         //通道信息
        public static readonly TableRecord name3 = new TableRecord(138, 30);        //方案名
        public static readonly TableRecord fulst = new TableRecord(256, 768);       //功能实现定义表
    }
}
