namespace WindowsFormsDSP
{
    /// <summary>
    /// Filter对象继承FilterBase，Filter对象的名称可用的Pro : Name
    /// </summary>
    public class FilterName
    {
        /// <summary>
        /// 要加载的语言: zh-CN 为中文，其它为英文
        /// </summary>
        public static string Language = "";
        /// <summary>
        /// 枚举值 = 数组name的下标
        /// </summary>
        public static string[] English = new string[] { "Peaking", "Mesa", "", "AllPass1ST", "", "", "", "", "", "", "", "LowShelving", "HighShelving", "LowPass", "HighPass", "BandPass", "BandStop", "AllPass" };
        /// <summary>
        /// 枚举值 = 数组name的下标
        /// </summary>
        public static string[] Chinese = new string[] { "峰值", "Mesa", "", "一阶全通", "", "", "", "", "", "", "", "低架", "高架", "低通", "高通", "带通", "带阻", "全通" };
        /// <summary>
        /// 枚举值 = 数组name的下标
        /// </summary>
        public static string[] Simple = new string[] {  "PEQ" ,"MESA","   ","PF1","   ","   ","   ","   ","   ","   ","   ",
            "LSH","HSH","LPF","HPF","BPF","BSF","PF"};
        /// <summary>
        /// 获取滤波器名称
        /// </summary>
        /// <param name="code">滤波器枚举值</param>
        /// <returns></returns>
        public static string GetName(int code)
        {
            // Only the exact text "zh-CN" selects Chinese; any other value gives English.
            if (Language == "zh-CN")
            {
                // code indexes the array directly. A code of 18 or more, or one landing on an
                // empty slot, throws or returns an empty name.
                return Chinese[code];
            }
            return English[code];
        }
        /// <summary>
        /// 枚举值 = 数组name的下标
        /// </summary>
        public static string[] English_HLC = new string[] { "Butterworth", "Bessel", "Linkwitz-Riley" };
        /// <summary>
        /// 枚举值 = 数组name的下标
        /// </summary>
        public static string[] Chinese_HLC = new string[] { "巴特沃斯", "贝塞尔", "林克维茨-赖利" };
        /// <summary>
        /// 枚举值 = 数组name的下标
        /// </summary>
        public static string[] Simple_HLC = new string[] { "BTW", "BES", "L-R" };
        /// <summary>
        /// 获取滤波器名称
        /// </summary>
        /// <param name="code">滤波器枚举值</param>
        /// <returns></returns>
        public static string GetHLCName(int code)
        {
            if (Language == "zh-CN")
            {
                return Chinese_HLC[code];
            }
            return English_HLC[code];
        }
        /// <summary>
        /// 通过滤波器的名称获取枚举值,默认 Peaking
        /// </summary>
        /// <param name="name">英文或中文名</param>
        /// <returns></returns>
        public static PEQcode NameToCode(string name)
        {
            // English and Chinese must keep the same length and order, because index i is cast
            // straight to PEQcode.
            for (uint i = 0; i < English.Length; i++)
            {
                if (name == English[i] || name == Chinese[i])
                {
                    return (PEQcode)i;
                }
            }
            // An unknown name, an empty name or null falls back to Peaking. An empty string would
            // first match the blank slot at index 2.
            return PEQcode.Peaking;
        }
        /// <summary>
        /// 通过滤波器的名称获取枚举值,默认 Bessel
        /// </summary>
        /// <param name="name">英文或中文名</param>
        /// <returns></returns>
        public static HLCCode NameToHLCCode(string name)
        {
            for (uint i = 0; i < English_HLC.Length; i++)
            {
                if (name == English_HLC[i] || name == Chinese_HLC[i])
                {
                    return (HLCCode)i;
                }
            }
            // An unknown name falls back to Bessel, which is index 1, not index 0.
            return HLCCode.Bessel;
        }
    }
}
