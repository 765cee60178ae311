/*
 * Bundles what one DSP task needs: a stop flag, the Write_NRead flag, one flag per request kind,
 * one flag per preset, device strings, the ProductDspBase object to act on, and progress and stop
 * delegates.
 */
namespace WindowsFormsDSP
{
    /// <summary>
    /// 自定义参数传递
    /// </summary>
    public class Param
    {
        /// <summary>
        /// 任务结束标志位
        /// </summary>
        public bool stop;
        /// <summary>
        /// 任务标志位
        /// 按照类型内容关键字进行标记
        /// </summary>
        public bool Write_NRead;
        public bool requestIdent;
        public bool requestKey;
        public bool requestCalc;
        public bool requestMcu;
        public bool requestPreset;
        public bool requestSch;
        public bool requestParaCache;
        public bool requestParaErase;
        public bool[] requestPresetNo;

        public string[] device;

        /// <summary>
        /// DSP 子类，操作对象
        /// </summary>
        public ProductDspBase data;

        public DelegateProgress progress;
        public DelegateOperStop delegateOpEnd;

        /// <summary>
        /// The default constructor makes four preset flags; Param(num) makes num of them, and a
        /// negative num throws when the array is created.
        /// </summary>
        public Param()
        {
            requestPresetNo = new bool[4];
            for (int i = 0; i < 4; i++)
            {
                requestPresetNo[i] = false;
            }
        }
        public Param(int num)
        {
            requestPresetNo = new bool[num];
            for (int i = 0; i < num; i++)
            {
                requestPresetNo[i] = false;
            }
        }
    }
}
