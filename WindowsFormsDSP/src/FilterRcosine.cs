/*
 * Models a raised-cosine filter shape given by a type code, two edge frequencies fa and fb, edge
 * widths sa and sb, and a gain, stored as a 24-byte record. The widths are measured on the log2
 * frequency scale, so one unit is one octave. CalcMageAtW reads only the cached Fa, Fb and W
 * fields and expects its argument already in log2, so CalcFandW must run after fa, fb, sa or sb
 * change. GetParaLimit fills a FilterLimit with ranges for each filter code, and for Mesa narrows
 * them so the two edges cannot overlap. ArryToData and GetBytes use the same byte layout.
 */
using System;

namespace WindowsFormsDSP {
    /// <summary>
    /// 试验中 拟合升余弦滤波器
    /// </summary>
    public class FilterRcosine: FilterBase  {
        /// <summary>
        /// 滤波器代码
        /// </summary>
        public ushort code;
        /// <summary>
        /// 中心频率
        /// </summary>
        public float fc;
        /// <summary>
        /// 第一段边沿中心频率
        /// </summary>
        public float fa;
        /// <summary>
        /// 第二段边沿中心频率
        /// </summary>
        public float fb;
        /// <summary>
        /// 第一段边沿宽度
        /// </summary>
        public float sa;
        /// <summary>
        /// 第二段边沿宽度
        /// </summary>
        public float sb;
        /// <summary>
        /// 增益
        /// </summary>
        public float gain;
        /// <summary>
        /// 数据长度
        /// </summary>
        public const int Length = 24;
        /// <summary>
        /// 自动计算后的 F对数
        /// Log2(fa)
        /// </summary>
        public double Fa;
        /// <summary>
        /// 自动计算后的 F对数
        /// Log2(fb)
        /// </summary>
        public double Fb;
        /// <summary>
        /// 自动计数后的 W表
        /// sa
        /// </summary>
        public double Wa10;
        /// <summary>
        /// 自动计数后的 W表
        /// sa/2
        /// </summary>
        public double Wa05;
        /// <summary>
        /// 自动计数后的 W表
        /// sb
        /// </summary>
        public double Wb10;
        /// <summary>
        /// 自动计数后的 W表
        /// sb/2
        /// </summary>
        public double Wb05;
        /// <summary>
        /// 读取数据在源数据中的开始位置
        /// </summary>
        private int addr;
        /// <summary>
        /// 读取数据在源数据中的开始位置
        /// </summary>
        public int Addr { get { return addr; } }
        /// <summary>
        /// 出错后的错误信息,转换或解析数据,如果出错返回false
        /// </summary>
        private string error;
        /// <summary>
        /// 出错后的错误信息,转换或解析数据,如果出错返回false
        /// </summary>
        public string Error { get { return error; } }
        /// <summary>
        /// 计算自动计算后的 F对数 F值 W值
        /// </summary>
        public void CalcFandW()
        {
            // Log base 2 makes one unit one octave, matching sa and sb; an fa or fb of zero or
            // less gives -infinity or NaN.
            Fa = Math.Log(fa, 2);
            Fb = Math.Log(fb, 2);
            Wa10 = sa;
            Wa05 = sa * 0.5;
            Wb10 = sb;
            Wb05 = sb * 0.5;
        }
        /// <summary>
        /// 试验中 升余弦 窗函数 二阶
        /// </summary>
        public double CalcMageAtW(double Fk) {
            // Fk is on the same log2 scale as Fa. Hb is used only by Mesa.
            double Ha = Fk - Fa;
            double Hb = Fk - Fb;
            double Hc = 0;
            switch((PEQcode)code) {
                case PEQcode.HighShelving:
                case PEQcode.Low_Pass: {
                    // Clamping Ha to ±sa/2 keeps the sine argument within ±π/2, so the curve rises
                    // smoothly from 0 to gain across an sa-wide band centred on fa and is flat
                    // outside it. With gain -6 and sa 1, Hc is -3 at fa and -6 from half an octave
                    // above fa.
                    if(Ha < -Wa05) Ha = -Wa05;//截取前面部分
                    if(Ha > +Wa05) Ha = +Wa05;//截取后面部分
                    Hc = gain * (0.5 + 0.5 * Math.Sin(Math.PI * Ha / Wa10));
                    break;
                }
                case PEQcode.LowShelving:
                case PEQcode.HighPass: {
                    if(Ha < -Wa05) Ha = -Wa05;
                    if(Ha > +Wa05) Ha = +Wa05;
                    // This is the mirror image: full gain below the band around fa, falling to 0
                    // above it.
                    Hc = gain * (0.5 - 0.5 * Math.Sin(Math.PI * Ha / Wa10));
                    break;
                }
                case PEQcode.Peaking: {
                    // Peaking clamps to ±sa, so the cosine argument spans ±π: Hc equals gain at fa
                    // and reaches 0 at sa octaves either side, a total width of 2·sa.
                    if(Ha < -Wa10) Ha = -Wa10;
                    if(Ha > +Wa10) Ha = +Wa10;
                    Hc = gain * (0.5 + 0.5 * Math.Cos(Math.PI * Ha / Wa10));
                    break;
                }
                case PEQcode.Mesa: {
                    if(Ha < -Wa05) Ha = -Wa05;
                    if(Ha > +Wa05) Ha = +Wa05;
                    if(Hb < -Wb05) Hb = -Wb05;
                    if(Hb > +Wb05) Hb = +Wb05;

                    // Mesa has a rising edge around fa, a falling edge around fb and a flat gain
                    // between them. With fa 100, fb 1000 and sa = sb = 1, the rising edge holds up
                    // to about 141 Hz, the falling edge starts at about 707 Hz, and Hc equals gain
                    // in between. The fa test comes first, so it wins if the two edges overlap.
                    if(Fk <= Fa + Wa05) {
                        Hc = gain * (0.5 + 0.5 * Math.Sin(Math.PI * Ha / Wa10));
                    } else if(Fk >= Fb - Wb05) {
                        Hc = gain * (0.5 - 0.5 * Math.Sin(Math.PI * Hb / Wb10));
                    } else {
                        Hc = gain;
                    }
                    break;
                }
                // Any other code gives a flat 0 everywhere.
                default:
                    Hc = 0;
                    break;
            }

            return Hc;
        }
        public FilterRcosine()
            : base() {
            // Defaults are disabled, with both edges at 1000 Hz, one-octave widths and zero gain.
            // fc and the cached fields stay 0 until CalcFc and CalcFandW run.
            start = 0x01;
            enable = 0;
            code = 0;
            fa = 1000f;
            sa = 1f;
            fb = 1000f;
            sb = 1f;
            gain = 0f;
        }
        public override byte[] GetBytes() {
            // Layout: byte 0 is start, byte 1 is enable, bytes 2–3 hold code as UInt16, then fa,
            // fb, sa, sb and gain as 4-byte floats at offsets 4, 8, 12, 16 and 20. fc and the
            // cached fields are not stored.
            byte[] bytes = new byte[Length];

            bytes[0] = (byte)start;
            bytes[1] = (byte)enable;
            Array.Copy(BitConverter.GetBytes(code), 0, bytes, 2, 2);
            Array.Copy(BitConverter.GetBytes(fa), 0, bytes, 4, 4);
            Array.Copy(BitConverter.GetBytes(fb), 0, bytes, 8, 4);
            Array.Copy(BitConverter.GetBytes(sa), 0, bytes, 12, 4);
            Array.Copy(BitConverter.GetBytes(sb), 0, bytes, 16, 4);
            Array.Copy(BitConverter.GetBytes(gain), 0, bytes, 20, 4);

            return bytes;
        }
        public void CalcFc() {
            // fc is the log-midpoint of the flat top, which runs from log2(fa)+sa/2 to
            // log2(fb)−sb/2. For fa 100, fb 1000 and sa = sb = 1, logX ≈ 8.305 and fc ≈ 316.2 Hz.
            double logX = 0.5 * (Math.Log(fa, 2) + 0.5 * sa - 0.5 * sb + Math.Log(fb, 2));
            fc = (float)Math.Pow(2, logX);
        }
        /// <summary>
        /// 滤波器名称 用来显示到对话框
        /// </summary>
        public string GetName() {
            return FilterName.GetName(code);
        }
        public string GetNames() {
            return FilterName.Simple[code];
        }
        /// <summary>
        /// 滤波器按钮文字
        /// </summary>
        public override string GetBtnText() {
            string text = "";
            // The button shows four lines: the short name, fa, sa and gain. fa gets fewer decimals
            // as it grows: two below 100 Hz, one below 1000 Hz, none above, so 63.5 shows as
            // "63.50".
            if(fa < 100)
                text = string.Format("{0}\n{1:F2}\n{2:0.##}\n{3:0.##}", GetNames(), fa, sa, gain);
            else if(fa < 1000)
                text = string.Format("{0}\n{1:F1}\n{2:0.##}\n{3:0.##}", GetNames(), fa, sa, gain);
            else
                text = string.Format("{0}\n{1:F0}\n{2:0.##}\n{3:0.##}", GetNames(), fa, sa, gain);
            return text;
        }
        /// <summary>
        /// 滤波器参数范围
        /// 通过滤波器类型确定 fk fi gain Q
        /// </summary>
        public override void GetParaLimit(FilterLimit limit) {
            //================ 通过滤波器类型确定 fk fi gain Q ================
            limit.Setfc(20000, 20, 0);
            // Wide defaults are set for every code first; in each call here the first argument is
            // the larger bound. The switch then sets gain and, for Mesa, replaces these ranges.
            limit.Setfa(20000, 20, 0);
            limit.Setfb(20000, 20, 0);
            limit.Setsa(10, 0.1f, 0.01f);
            limit.Setsb(10, 0.1f, 0.01f);
            switch((PEQcode)code) {
                case PEQcode.HighPass:
                    // Pass filters may only cut: high pass gain runs down to -40 and low pass down
                    // to -30, both in steps of 0.1.
                    limit.Setgain(0, -40, 0.1f);
                    break;
                case PEQcode.Low_Pass:
                    limit.Setgain(0, -30, 0.1f);
                    break;
                case PEQcode.Mesa: {
                    limit.Setgain(15, -15, 0.1f);

                    // K1 and K2 are the log2 values of 20000 Hz and 20 Hz, the band ends used for
                    // the other frequency limits.
                    double K1 = Math.Log(20000, 2);
                    double K2 = Math.Log(20, 2);

                    //计算平顶中心频率范围
                    double logA = Math.Log(fa, 2);
                    double logB = Math.Log(fb, 2);
                    // The bracketed term is the flat-top width in octaves. fc1 is the centre at
                    // which fb reaches 20 kHz and fc2 the centre at which fa reaches 20 Hz, each
                    // truncated to 0.01 Hz. For fa 100, fb 1000 and sa = sb = 1, the range is
                    // about 63.2 to 6325 Hz.
                    float fc1 = (int)(Math.Pow(2, (K1 - sb / 2.0) - (logB - logA - sa / 2.0 - sb / 2.0) / 2.0) * 100) * 0.01f;
                    float fc2 = (int)(Math.Pow(2, (K2 + sa / 2.0) + (logB - logA - sa / 2.0 - sb / 2.0) / 2.0) * 100) * 0.01f;
                    limit.Setfc(fc1, fc2, 0);

                    // fa may rise until the flat top shrinks to zero, and fb may fall likewise;
                    // both are rounded to 0.01 Hz. In the same example fa may go up to 500 Hz and
                    // fb down to 200 Hz.
                    fc1 = (int)(Math.Pow(2, logB - sa / 2.0 - sb / 2.0) * 100 + 0.5) * 0.01f;
                    limit.Setfa(fc1, 20, 0);

                    fc2 = (int)(Math.Pow(2, logA + sa / 2.0 + sb / 2.0) * 100 + 0.5) * 0.01f;
                    limit.Setfb(20000, fc2, 0);

                    // An edge width may grow until the flat top is zero, capped at 10. In the
                    // example, sa may reach 2·(3.32−0.5) ≈ 5.64 octaves.
                    fc1 = (float)(logB - logA - sb / 2.0) * 2.0f;
                    limit.Setsa((fc1 < 10) ? fc1 : 10, 0.1f, 0.01f);
                    fc1 = (float)(logB - logA - sa / 2.0) * 2.0f;
                    limit.Setsb((fc1 < 10) ? fc1 : 10, 0.1f, 0.01f);
                    break;
                }
                default:
                    limit.Setgain(15, -15, 0.1f);
                    break;
            }
        }
        /// <summary>
        /// 滤波器参数范围
        /// 通过滤波器类型确定 fk fi gain Q
        /// </summary>
        public void GetParaLimit_Not(FilterLimit limit) {
            // This variant sets no fc range and applies no Mesa narrowing. It uses finer gain
            // steps of 0.01 and much wider sa and sb ranges, from 0.001 to 100.
            limit.Setfa(20000, 20, 0);
            limit.Setfb(20000, 20, 0);
            switch((PEQcode)code) {
                case PEQcode.HighPass:
                    limit.Setgain(0, -40, 0.01f);
                    break;
                case PEQcode.Low_Pass:
                    limit.Setgain(0, -30, 0.01f);
                    break;
                default:
                    limit.Setgain(15, -15, 0.01f);
                    break;
            }
            limit.Setsa(100, 0.001f, 0.001f);
            limit.Setsb(100, 0.001f, 0.001f);
        }
        /// <summary>
        /// 把byte[] data 从 index 开始的 Length 个字节 转换成 数据; false 转换出错 数据无效
        /// </summary>
        public bool ArryToData(byte[] data, int index) {
            bool ret = true;
            error = null;
            // The whole 24-byte record must fit before anything is read; on failure no field and
            // not Addr changes.
            if(index + Length > data.Length) {//如果数组长度不够
                error += string.Format("Array.Length({0}) < index({1})+ size({2})", data.Length, index, Length);
                return false;
            }
            addr = index;
            // A bad start byte only flags the result. Parsing continues, so every field is
            // overwritten except an enable byte above 1, which leaves enable unchanged.
            if(data[index + 0] != start) ret = false;

            if(data[index + 1] <= 0x01)
                enable = data[index + 1];
            else ret = false;

            // Any 16-bit code is accepted here; an unknown code later yields a zero curve in
            // CalcMageAtW.
            code = BitConverter.ToUInt16(data, index + 2);
            try {
                fa = BitConverter.ToSingle(data, index + 4);
            } catch { ret = false; }

            try {
                fb = BitConverter.ToSingle(data, index + 8);
            } catch { ret = false; }

            try {
                sa = BitConverter.ToSingle(data, index + 12);
            } catch { ret = false; }

            try {
                sb = BitConverter.ToSingle(data, index + 16);
            } catch { ret = false; }

            try {
                gain = BitConverter.ToSingle(data, index + 20);
            } catch { ret = false; }

            if(!ret) {
                // The error text gets the offset and all 24 bytes in hex, e.g. "Array[10] = 01 00
                // ...".
                error += string.Format("Array[{0}] = ", index);
                for(int i = 0; i < Length; i++)
                    error += "" + string.Format("{0:X2} ", data[index + i]);
            }
            return ret;
        }
    }
}
