using System;
using System.Data.SQLite;

namespace WindowsFormsDSP.SQLite.Dspd
{
    /// <summary>
    /// 数据集编辑界面-平均化合并后
    /// </summary>
    public class PresetRecordDspd
    {
        /// <summary>
        /// The four CRC fields each hold a checksum of part of the settings, as described in their
        /// summaries.
        /// </summary>
        public int ID;
        /// <summary>
        /// 总均衡器中需要修改的内容
        /// </summary>
        public UInt16 CRCA;
        /// <summary>
        /// 总均衡器中输出和混音的内容
        /// </summary>
        public UInt16 CRCB;
        /// <summary>
        /// 各个输入通道和输出通道需要修改的内容
        /// </summary>
        public UInt16 CRCC;
        /// <summary>
        /// 总均衡器是否Stop
        /// </summary>
        public UInt16 CRCD;

        public Boolean Stop;
        public string FileName;
        public string SchmeMode;
        public byte[] FileContent;
    }
}
