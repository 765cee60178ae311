using WindowsFormsDSP;
using WindowsFormsDSP.Communication;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 滤波器低音器
    /// </summary>
    public class FilterBass
    {
        /// <summary>
        /// 启动开关
        /// </summary>
        public byte start;
        /// <summary>
        /// 使能开关
        /// </summary>
        public byte enable;
        /// <summary>
        /// 值
        /// </summary>
        public ushort code;
    }
}
