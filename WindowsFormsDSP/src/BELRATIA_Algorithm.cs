/*
 * Computes second-order (biquad) and first-order filter coefficients for an equalizer, and assigns
 * slots in a shared filter array to high/low cut filters. The private CalcAB turns one Filter's
 * code, gain, f0, q and slope into a denominator array a, normalized so a[0] is 1, and a numerator
 * array b. Each public overload calls it twice: once at the given sample rate into ABdsp_, and
 * once at a fixed 96000 Hz into ABshow. Steeper cut filters are split into several second-order
 * sections, plus one first-order section when the slope is not a multiple of 12. OccupyManage
 * chooses the slots those sections land in and must run before CalcAB(FilterHLC1, ...), which
 * reads the slot numbers it stores; 255 marks an empty slot throughout.
 */
using System;
using System.Drawing;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 用来控制画图类，自动生成图形
    /// </summary>
    public class CurRange       //设置やり取りの点セット　20150326 add
    {
        /// <summary>
        /// Eight fixed integer offsets around the origin, listed in order going round it, each at
        /// most 6 units away on either axis.
        /// </summary>
        public Point[] curMain = new Point[]{
            new Point (-6, 0),
            new Point (-4, 4),
            new Point (0 , 6),
            new Point (4 , 4),
            new Point (6 , 0),
            new Point (4 ,-4),
            new Point (0 ,-6),
            new Point (-4,-4)
        };
    }
    /// <summary>
    /// 限定函数效果呈现图的大小
    /// </summary>
    public class ConAreaLimit
    {
        /// <summary>
        /// 左上角坐标
        /// </summary>
        public Point mainOrg;
        /// <summary>
        /// 右下角坐标
        /// </summary>
        public Point mainEnd;
    }
    /// <summary>
    /// Stateless coefficient math; everything it computes is written into the Filter, HLPab or
    /// FilterHLC objects passed in.
    /// </summary>
    public class DspAlgorithm
    {
        /// <summary>
        /// Indexed as [section i, v] with v = slope / 6 - 1, as in the Bessel branch below; it
        /// holds the per-section multiplier (HiCut) or divisor (other cut) applied to the corner
        /// frequency.
        /// </summary>
        private static readonly double[,] BesselAv = new double[4, 8]{
                                                            {1,1.265822785,1.27,1.22,1.65,1.6 ,1.8,1.8},
                                                            {1,1         ,1.99,1.94,1.75,1.7 ,1.9,1.9},
                                                            {1,1         ,1   ,1   ,1.85,1.8 ,2  ,2},
                                                            {1,1         ,1   ,1   ,1   ,1   ,2.1,2.1}};
        /// <summary>
        /// Indexed by the same v as BesselAv; one q value is used for every second-order section of
        /// a given Bessel slope.
        /// </summary>
        private static readonly double[] BesselQ = new double[8] {0.577350269, 0.577350269, 0.65, 0.65, 0.65, 0.65, 0.650, 0.640 }; //20151110
        /// <summary>
        /// Copies only elements 0 to 2 of each array, so every array involved needs at least three
        /// entries; the target arrays are written in place, not replaced.
        /// </summary>
        private static void CopyAB(ref double[] sa, ref double[] sb, ref double[] da, ref double[] db)
        {
            for (int i = 0; i < 3; i++)
            {
                da[i] = sa[i];
                db[i] = sb[i];
            }
        }
        
        #region 计算接口
        #region 基本类型
        /// <summary>
        /// Fills ca (feedback a) and cb (feedforward b) for a single section at sample rate fs. A =
        /// 10^(gain/40) is the square root of the linear gain; gain 6 dB gives A ≈ 1.413. w0 =
        /// 2π·f0/fs; f0 = 1000 at fs = 48000 gives w0 ≈ 0.1309. A disabled filter gets the
        /// pass-through pair {1,0,0}/{1,0,0}.
        /// </summary>
        private static void CalcAB(Filter p, int fs, ref double[] ca, ref double[] cb)
        {
            double A = Math.Pow(10.0f, p.gain / 40.0f);
            double w0 = 2.0 * Math.PI * p.f0 / fs;
            double Sin = Math.Sin(w0);
            double Cos = Math.Cos(w0);
            if (p.enable == 0)
            {
                Array.Copy(new double[3] { 1, 0.0, 0.0 }, ca, 3);
                Array.Copy(new double[3] { 1, 0.0, 0.0 }, cb, 3);
                return;
            }

            // In every branch that writes coefficients, the raw denominator is divided through by
            // its a0 (B0 = 1/A0), so ca[0] ends up as 1 and the other five values are pre-scaled.
            switch ((PEQcode)p.code)
            {
                case PEQcode.Peaking:       //通用峰值滤波器　20150313 modify
                    {
                        // alpha = sin(w0)/(2q); with q = 1 and w0 ≈ 0.1309 this gives alpha ≈
                        // 0.0653. Dividing alpha by A in the denominator and multiplying it by A
                        // in the numerator puts a gain of A² at f0 and unit gain far from it.
                        double alpha = Sin / (2.0 * p.q);
                        double A0 = 1.0 + alpha / A;
                        double B0 = Math.Pow(A0, -1);
                        ca[0] = 1;	//归一
                        ca[1] = -B0 * (2.0 * Cos);
                        ca[2] = B0 * (1.0 - alpha / A);
                        cb[0] = B0 * (1.0 + alpha * A);
                        cb[1] = -B0 * (2.0 * Cos);
                        cb[2] = B0 * (1.0 - alpha * A);
                    }
                    break;
                case PEQcode.HighPass:      //通用高通滤波器　20150313 modify
                    {
                        // Numerator (1+cos)/2, -(1+cos), (1+cos)/2 sums to zero, so the response
                        // is exactly zero at DC (z = 1).
                        double alpha = Sin / (2.0 * p.q);
                        double A0 = 1.0 + alpha;
                        double B0 = Math.Pow(A0, -1);
                        ca[0] = 1;
                        ca[1] = -B0 * (2.0 * Cos);
                        ca[2] = B0 * (1.0 - alpha);
                        cb[0] = B0 * (1.0 + Cos) * 0.5;
                        cb[1] = -B0 * (1.0 + Cos);
                        cb[2] = B0 * (1.0 + Cos) * 0.5;
                    }
                    break;
                case PEQcode.Low_Pass:      //通用低通滤波器　20150313 modify
                    {
                        // Numerator coefficients cancel at z = -1, so the gain is zero at Nyquist
                        // and 1 at DC.
                        double alpha = Sin / (2.0 * p.q);
                        double A0 = 1.0 + alpha;
                        double B0 = Math.Pow(A0, -1);
                        ca[0] = 1;
                        ca[1] = -B0 * (2.0 * Cos);
                        ca[2] = B0 * (1.0 - alpha);
                        cb[0] = B0 * (1.0 - Cos) * 0.5;
                        cb[1] = B0 * (1.0 - Cos);
                        cb[2] = B0 * (1.0 - Cos) * 0.5;
                    }
                    break;
                case PEQcode.BandPass:      //通用带通滤波器　20150313 modify
                    {
                        // Unlike the other branches, A is the full linear gain 10^(gain/20). The
                        // next three lines turn q into a bandwidth Nh in octaves; q ≈ 1.414 gives
                        // q2 = 2, x1 = 1.25 + 0.75 = 2, and Nh = 1 octave.
                        double A1 = Math.Pow(10.0f, p.gain / 20.0f); A = A1;
                        double q2 = Math.Pow(p.q, 2);
                        double x1 = (2 * q2 + 1) / (2 * q2) + Math.Sqrt(Math.Pow((2 * q2 + 1) / q2, 2) / 4 - 1);
                        double Nh = Math.Log10(x1) / Math.Log10(2);
                        double alpha = Sin * Math.Sinh(Math.Log(2) / 2 * Nh * w0 / Sin);
                        double A0 = 1.0 + alpha;
                        double B0 = Math.Pow(A0, -1);
                        ca[0] = 1;
                        ca[1] = -B0 * 2.0 * Cos;
                        ca[2] = B0 * (1.0 - alpha);
                        cb[0] = B0 * A * alpha;
                        cb[1] = 0;
                        cb[2] = -B0 * A * alpha;
                    }
                    break;
                case PEQcode.BandStop:      //通用带阻滤波器　20150313 modify
                    {
                        // Same q-to-octave conversion as BandPass; gain is not used, and the
                        // numerator {1, -2cos, 1}·B0 places the notch zeros exactly at w0.
                        double q2 = Math.Pow(p.q, 2);
                        double x1 = (2 * q2 + 1) / (2 * q2) + Math.Sqrt(Math.Pow((2 * q2 + 1) / q2, 2) / 4 - 1);
                        double Nh = Math.Log10(x1) / Math.Log10(2);
                        double alpha = Sin * Math.Sinh(Math.Log(2) / 2 * Nh * w0 / Sin);
                        double A0 = 1.0 + alpha;
                        double B0 = Math.Pow(A0, -1);
                        ca[0] = 1;
                        ca[1] = -B0 * 2.0 * Cos;
                        ca[2] = B0 * (1.0 - alpha);
                        cb[0] = B0;
                        cb[1] = -B0 * 2.0 * Cos;
                        cb[2] = B0;
                    }
                    break;
                case PEQcode.HighShelving:  //通用高架滤波器　20150313 modify
                    {
                        // The slope shapes alpha: slope 1 makes the square root equal √2, so alpha
                        // = sin(w0)/√2. A slope of 0 divides by zero. The trailing ·A on cb gives
                        // unit gain on one side of the shelf and A² on the other.
                        double A2 = Math.Sqrt(A);
                        double alpha = Sin / 2.0 * Math.Sqrt((A + 1 / A) * (1 / p.slope - 1) + 2);
                        double A0 = (A + 1.0) - (A - 1.0) * Cos + 2.0 * A2 * alpha;
                        double B0 = Math.Pow(A0, -1);
                        ca[0] = 1;
                        ca[1] = B0 * 2.0 * (A - 1 - (A + 1) * Cos);
                        cb[1] = -B0 * 2.0 * (A - 1 + (A + 1) * Cos) * A;
                        ca[2] = B0 * ((A + 1) - (A - 1) * Cos - 2 * A2 * alpha);
                        cb[0] = B0 * ((A + 1) + (A - 1) * Cos + 2 * A2 * alpha) * A;
                        cb[2] = B0 * ((A + 1) + (A - 1) * Cos - 2 * A2 * alpha) * A;
                    }
                    break;
                case PEQcode.LowShelving:   //通用低架滤波器　20150313 modify
                    {
                        double A2 = Math.Sqrt(A);
                        double alpha = Sin / 2.0 * Math.Sqrt((A + 1 / A) * (1 / p.slope - 1) + 2);
                        double A0 = A + 1 + (A - 1) * Cos + 2 * A2 * alpha;
                        double B0 = Math.Pow(A0, -1);
                        ca[0] = 1;
                        ca[1] = -B0 * 2.0 * (A - 1 + (A + 1) * Cos);
                        cb[1] = B0 * 2.0 * (A - 1 - (A + 1) * Cos) * A;
                        ca[2] = B0 * ((A + 1) + (A - 1) * Cos - 2 * A2 * alpha);
                        cb[0] = B0 * ((A + 1) - (A - 1) * Cos + 2 * A2 * alpha) * A;
                        cb[2] = B0 * ((A + 1) - (A - 1) * Cos - 2 * A2 * alpha) * A;
                    }
                    break;
                case PEQcode.All_Pass:      //通用全通滤波器　20150313 modify
                    {
                        // The numerator is the denominator in reverse order, which keeps the
                        // magnitude at 1 for every frequency and changes only the phase.
                        double alpha = Sin / (2.0 * p.q);
                        double A0 = 1.0 + alpha;
                        double B0 = Math.Pow(A0, -1);
                        ca[0] = 1;
                        ca[1] = -B0 * (2.0 * Cos);
                        ca[2] = B0 * (1.0 - alpha);
                        cb[0] = B0 * (1.0 - alpha);
                        cb[1] = -B0 * (2.0 * Cos);
                        cb[2] = B0 * (1.0 + alpha);
                    }
                    break;
                case PEQcode.All_Pass1st:   //通用全通滤波器　20160928 add
                    {
                        // First-order all-pass shape: cb holds ca's first two values swapped and
                        // both third entries are 0.
                        double alpha = Sin / (2.0 * p.q);
                        double A0 = Sin + Cos + 1.0;
                        double B0 = Math.Pow(A0, -1);
                        ca[0] = 1;
                        ca[1] = -Math.Pow(2.7, -w0);
                        ca[2] = 0;
                        cb[0] = -Math.Pow(2.7, -w0);
                        cb[1] = 1;
                        cb[2] = 0;
                    }
                    break;
                case PEQcode.HighPass1st:   //通用高通滤波器　20160928 add
                    {
                        // Since sin/(1+cos) = tan(w0/2) = t, ca[1] equals (t-1)/(t+1) and cb[0]
                        // equals 1/(1+t): a bilinear first-order high-pass with unit gain at
                        // Nyquist and zero at DC.
                        double A0 = Sin + Cos + 1.0;
                        double B0 = Math.Pow(A0, -1);
                        ca[0] = 1;
                        ca[1] = B0 * (Sin - Cos - 1.0);
                        ca[2] = 0;
                        cb[0] = (1.0 + Cos) * B0;
                        cb[1] = -cb[0];
                        cb[2] = 0;
                    }
                    break;
                case PEQcode.Low_Pass1st:   //通用低通滤波器　20160928 add
                    {
                        // Same denominator as HighPass1st; cb[0] = t/(1+t) with t = tan(w0/2). The
                        // DC gain traces to (2t/(1+t)) / (2t/(1+t)) = 1.
                        double A0 = Sin + Cos + 1.0;
                        double B0 = Math.Pow(A0, -1);
                        ca[0] = 1;
                        ca[1] = B0 * (Sin - Cos - 1.0);
                        ca[2] = 0;
                        cb[0] = Sin * B0;
                        cb[1] = cb[0];
                        cb[2] = 0;
                    }
                    break;
                case PEQcode.BaseBoost:     //通用低频提升　20150414　backup 110078
                    {
                        // t = tan(w0/2), q1 = 1/q. Summing the coefficients at z = 1 gives
                        // numerator 4A²t²·B0 and denominator 4t²·B0, so the DC gain is A² =
                        // 10^(gain/20). At z = -1 both sides reduce to 4·B0, giving gain 1.
                        // Example: gain 6 gives A² ≈ 1.995.
                        double t = Math.Tan(w0 / 2.0);
                        double A1 = Math.Pow(10.0f, p.gain / 40.0f); A = A1;
                        double q1 = Math.Pow(p.q, -1.0);
                        double A0 = 1.0 + q1 * t + t * t;
                        double B0 = Math.Pow(A0, -1.0);
                        ca[0] = 1;
                        ca[1] = B0 * (2.0 * (t * t - 1.0));
                        ca[2] = B0 * (1.0 - q1 * t + t * t);
                        cb[0] = B0 * (1.0 + q1 * A * t + (A * A) * t * t);
                        cb[2] = B0 * (1.0 - q1 * A * t + (A * A) * t * t);
                        cb[1] = B0 * (2.0 * ((A * A) * t * t - 1.0));
                    }
                    break;
                case PEQcode.BaseCut:       //通用低频衰减　20150414　backup 110078
                    {
                        // Mirror of BaseBoost with the A-scaled terms moved into the denominator:
                        // DC gain 1/A², Nyquist gain 1.
                        double t = Math.Tan(w0 / 2.0);
                        double A1 = Math.Pow(10.0f, p.gain / 40.0f); A = A1;
                        double q1 = Math.Pow(p.q, -1.0);
                        double A0 = 1.0 + q1 * A * t + (A * A) * t * t;
                        double B0 = Math.Pow(A0, -1.0);
                        ca[0] = 1;
                        ca[1] = B0 * (2 * ((A * A) * t * t - 1.0));
                        ca[2] = B0 * (1.0 - q1 * A * t + (A * A) * t * t);
                        cb[0] = B0 * (1.0 + q1 * t + t * t);
                        cb[2] = B0 * (1.0 - q1 * t + t * t);
                        cb[1] = B0 * (2 * (t * t - 1.0));
                    }
                    break;
                case PEQcode.TrebleBoost:   //通用高频提升　20150420　backup 110078
                    {
                        // Puts A² on the constant terms instead of the t² terms: DC gain 1, and at
                        // z = -1 the numerator is 4A²·B0 against 4·B0, so the Nyquist gain is A².
                        double t = Math.Tan(w0 / 2.0);
                        double A1 = Math.Pow(10.0f, p.gain / 40.0f); A = A1;
                        double q1 = Math.Pow(p.q, -1.0);
                        double A0 = 1.0 + q1 * t + t * t;
                        double B0 = Math.Pow(A0, -1.0);
                        ca[0] = 1;
                        cb[0] = B0 * ((A * A) + q1 * A * t + t * t);
                        cb[2] = B0 * ((A * A) - q1 * A * t + t * t);
                        cb[1] = B0 * (2.0 * (t * t - (A * A)));
                        ca[1] = B0 * (2.0 * (t * t - 1.0));
                        ca[2] = B0 * (1.0 - q1 * t + t * t);
                    }
                    break;
                case PEQcode.TrebleCut:     //通用高频衰减　20150414　backup 110078
                    {
                        // The numerator matches BaseBoost's denominator. ca[1] and ca[2] are
                        // divided by 1 + q1·t/A + t²/A², which equals A0/A². This gives DC gain 1
                        // and Nyquist gain 1/A².
                        double t = Math.Tan(w0 / 2.0);
                        A = Math.Pow(10.0f, p.gain / 40.0f);
                        double q1 = Math.Pow(p.q, -1.0);
                        double A0 = A * A + q1 * A * t + t * t;
                        double B0 = Math.Pow(A0, -1.0);
                        ca[0] = 1;
                        cb[0] = B0 * (1.0 + q1 * t + t * t);
                        cb[2] = B0 * (1.0 - q1 * t + t * t);
                        cb[1] = B0 * (2.0 * (t * t - 1.0));
                        ca[1] = 2.0 * (t * t / (A * A) - 1.0) / (1.0 + q1 / A * t + t * t / (A * A));
                        ca[2] = (1.0 - q1 / A * t + t * t / (A * A)) / (1.0 + q1 / A * t + t * t / (A * A));
                    }
                    break;
                case PEQcode.LowShelvingML:                                     //20150506 add
                    {
                        // Builds raw (unnormalized) denominator and numerator, then scales all six
                        // by B0 at the end. Summed at z = 1 the numerator is 4t²(1+beta)² against
                        // 4t², so the DC gain is (1+beta)² = √A. Gain 6 gives about 1.189. At
                        // Nyquist both sides equal 4.
                        A = Math.Pow(10.0f, p.gain / 40.0f);
                        double t = Math.Tan(w0 / 2.0);
                        double beta = Math.Pow(A, 0.25) - 1;
                        double A0 = 1.0 + 2.0 * t * Cos + t * t;
                        double B0 = Math.Pow(A0, -1);
                        ca[0] = A0;
                        ca[1] = 2.0 * (t * t - 1.0);
                        ca[2] = 1.0 - 2.0 * t * Cos + t * t;
                        double k = 2.0 * beta * t;
                        double k1 = beta * beta * t * t;
                        cb[0] = ca[0] + (t + Cos) * k + 1 * k1;
                        cb[1] = ca[1] + (t + t) * k + 2 * k1;
                        cb[2] = ca[2] + (t - Cos) * k + 1 * k1;
                        ca[0] *= B0;
                        ca[1] *= B0;
                        ca[2] *= B0;
                        cb[0] = cb[0] * B0;
                        cb[1] *= B0;
                        cb[2] *= B0;
                    }
                    break;
                case PEQcode.LowShelvingMH:                                     //20150506 add
                    {
                        // Cos is forced to 1 for this branch only, so A0 becomes (1+t)². The
                        // numerator adds k·{1,2,1} to the normalized denominator, giving DC gain 1
                        // + beta² and Nyquist gain 1.
                        Cos = 1;
                        A = Math.Pow(10.0f, p.gain / 40.0f);
                        double t = Math.Tan(w0 / 2.0);
                        double beta = Math.Pow(A, 0.5) - 1;
                        double A0 = 1.0 + 2.0 * t * Cos + t * t;
                        double B0 = Math.Pow(A0, -1);
                        ca[0] = 1;
                        ca[1] = (2.0 * t * t - 2.0) * B0;//B0*..放在这里还是后面算差距很大
                        ca[2] = (1.0 - 2.0 * t * Cos + t * t) * B0;
                        double k = beta * beta * t * t * B0;
                        cb[0] = ca[0] + 1 * k;
                        cb[1] = ca[1] + 2 * k;
                        cb[2] = ca[2] + 1 * k;
                    }
                    break;
                // Writes nothing, so ca and cb keep whatever values they held before the call.
                case PEQcode.RaisedCosine:
                    break;
                case PEQcode.Mesa:  //未用
                // Any code without its own case, including Mesa, gets the pass-through pair.
                default:
                    {
                        Array.Copy(new double[3] { 1, 0.0, 0.0 }, ca, 3);
                        Array.Copy(new double[3] { 1, 0.0, 0.0 }, cb, 3);
                    }
                    break;
            }
        }
        /// <summary>
        /// Computes one filter's coefficients twice. The device copy uses fs; the display copy
        /// always uses 96000 Hz, so the plotted curve does not depend on the device's sample rate.
        /// </summary>
        public static void CalcAB(Filter p, int fs)
        {
            CalcAB(p, fs, ref p.ABdsp_.a, ref p.ABdsp_.b);
            CalcAB(p, 96000, ref p.ABshow.a, ref p.ABshow.b);
        }
        #endregion
        #region 高切+低切部分
        /// <summary>
        /// Overwrites the six consecutive filters starting at FtArry[index], so index + 5 must be a
        /// valid index. Each one is forced enabled and gets the same f0 and code.
        /// </summary>
        public static void CalcAB(FilterHigh highFilter, Filter[] FtArry, int index, int fs)
        {
            // One fixed multiplier per section, applied to sa to get that section's slope.
            float[] gainRatio = { 24.73f, 3.36f, 1.346f, 0.796f, 0.588f, 0.51f };
            for (int i = 0; i < 6; i++)
            {
                Filter f = FtArry[index + i];
                f.enable = 1;
                f.f0 = highFilter.fa;
                f.code = highFilter.code;
                // Cascaded section gains add in dB, so splitting the total into sixths keeps the
                // overall gain: gain -12 gives -2 per section.
                f.gain = highFilter.gain / 6;
                f.slope = highFilter.sa * gainRatio[i];
                CalcAB(f, fs, ref f.ABdsp_.a, ref f.ABdsp_.b);
                CalcAB(f, 96000, ref f.ABshow.a, ref f.ABshow.b);
            }
        }

        /// <summary>
        /// a,b的具体计算
        /// </summary>
        /// <param name="p"></param>
        /// <param name="fs"></param>
        /// <param name="ab"></param>
        private static void CalcAB(FilterHLCBass p, int fs, ref HLPab[] ab)
        {
            // Computes cut-filter sections into ab[0..]. A disabled filter or an unknown code
            // returns before anything is written, so ab keeps its previous contents.
            HLCut hlc = (HLCut)p.hlc;
            if (p.enable == 0)
            {
                return;
            }
            // n is the slope. taps = n/12 second-order sections, plus one first-order section when
            // n is not a multiple of 12. Example: n = 18 gives taps = 1 plus one first-order
            // section, so ab needs taps + 1 entries.
            int n = (int)p.slope;
            int taps = n / 12;
            // hlc of 0 selects code 14 here and HighPass1st for the odd section below; other
            // values select 13 and Low_Pass1st.
            Filter f = new Filter { code = (ushort)((int)hlc == 0 ? 14 : 13), enable = 1 };
            HLCCode hlcCode = (HLCCode)p.code;
            int i;
            switch (hlcCode)
            {
                case HLCCode.Bessel:
                    // v = n/6 - 1 picks the column in both Bessel tables, so n must lie between 6
                    // and 48 to stay in range. n = 18 gives v = 2.
                    int v = n / 6 - 1;
                    f.q = (float)BesselQ[v];
                    for (i = 0; i < taps; i++)
                    {
                        f.f0 = (float)(p.f0 * (hlc == HLCut.HiCut ? BesselAv[i, v] : 1.0 / BesselAv[i, v]));
                        // Sections whose corner would pass 0.495·fs are disabled and written as
                        // pass-through; at fs = 48000 the limit is 23760 Hz. f.enable is not set
                        // back to 1 for later sections.
                        if (f.f0 > fs * 0.495f)
                        {
                            f.enable = 0;
                        }
                        CalcAB(f, fs, ref ab[i].a, ref ab[i].b);
                    }
                    // After the loop i equals taps, so the first-order section goes into ab[taps]
                    // and uses row taps of BesselAv.
                    if (n % 12 != 0)
                    {
                        f.f0 = (float)(p.f0 * (hlc == HLCut.HiCut ? BesselAv[i, v] : 1.0 / BesselAv[i, v]));
                        f.code = (ushort)((int)hlc == 0 ? PEQcode.HighPass1st : PEQcode.Low_Pass1st);
                        if (f.f0 > fs * 0.495f)
                        {
                            f.enable = 0;
                        }
                        CalcAB(f, fs, ref ab[i].a, ref ab[i].b);
                    }
                    break;
                case HLCCode.Butterworth:
                    // m is the filter order. The Butterworth section q is 1/(2·sin(π/m·(i+0.5))).
                    // For n = 24 (m = 4) this gives q ≈ 1.307 and 0.541. For n = 18 (m = 3) the
                    // single section gets q = 1.0, and the remaining pole comes from the
                    // first-order section.
                    int m = n / 6;
                    f.f0 = p.f0;
                    for (i = 0; i < taps; i++)
                    {
                        f.q = (float)(1.0 / (2.0 * Math.Sin(Math.PI / m * (i + 0.5))));
                        CalcAB(f, fs, ref ab[i].a, ref ab[i].b);
                    }
                    if (n % 12 != 0)
                    {
                        f.code = (ushort)((int)hlc == 0 ? PEQcode.HighPass1st : PEQcode.Low_Pass1st);
                        CalcAB(f, fs, ref ab[i].a, ref ab[i].b);
                    }
                    break;
                case HLCCode.Riley:
                    // The q values are those of a Butterworth filter of order nn, but taps = nn
                    // sections are produced, so each pair repeats. n = 24 gives two sections with
                    // q ≈ 0.707, which is the order-2 response squared. n = 12 gives one section
                    // with q = 0.5.
                    int nn = n / 12;
                    f.f0 = p.f0;
                    for (i = 0; i < taps; i++)
                    {
                        f.q = (float)(1.0 / (2.0 * Math.Sin(Math.PI / nn * (i + 0.5))));
                        CalcAB(f, fs, ref ab[i].a, ref ab[i].b);
                    }
                    // A remainder of n/12 is ignored here; no first-order section is added.
                    break;
                default:
                    return;
            }

        }
        /// <summary>
        /// 三项EQ的合计
        /// </summary>
        /// <param name="p"></param>
        /// <param name="FtArry"></param>
        /// <param name="fs"></param>
        public static void CalcAB(FilterHLC1 p, ref Filter[] FtArry, int fs)
        {
            //清除未加载文件的XO消除对新EQ的影响
            if (p.occupy_old[0] != 255)
                CalcAB(FtArry[p.occupy_old[0]], fs);
            // Recomputes each slot this filter held before the last OccupyManage call from that
            // slot's own settings. A slot that is still disabled gets pass-through coefficients
            // again; an entry of 255 means no slot.
            if (p.occupy_old[1] != 255)
                CalcAB(FtArry[p.occupy_old[1]], fs);
            if (p.occupy_old[2] != 255)
                CalcAB(FtArry[p.occupy_old[2]], fs);
            if (p.occupy_old[3] != 255)
                CalcAB(FtArry[p.occupy_old[3]], fs);

            // A disabled cut filter stops here, after its old slots are restored, and writes
            // nothing into the array.
            if (p.enable == 0)
            {
                return;
            }
            // Four sections are enough for the largest case, n = 48 (four second-order sections),
            // and for n = 42 (three second-order sections plus one first-order section).
            HLPab[] ab = new HLPab[4] { new HLPab(), new HLPab(), new HLPab(), new HLPab() };
            HLPab[] abShow = new HLPab[4] { new HLPab(), new HLPab(), new HLPab(), new HLPab() };
            CalcAB(p, fs, ref ab);
            CalcAB(p, 96000, ref abShow);
            int fNo = 0;
            for (int i = 0; i < 4; i++)
            {
                // Section i goes to slot occupy(i+1). Sections beyond what the slope needs still
                // occupy no slot, because OccupyManage leaves those at 255.
                if (i == 0)
                    fNo = p.occupy1;
                else if (i == 1)
                    fNo = p.occupy2;
                else if (i == 2)
                    fNo = p.occupy3;
                else if (i == 3)
                    fNo = p.occupy4;
                if (fNo != 255)
                {
                    // Only the three coefficients of each array are copied; the slot's other
                    // Filter fields are left as they are.
                    CopyAB(ref ab[i].a, ref ab[i].b, ref FtArry[fNo].ABdsp_.a, ref FtArry[fNo].ABdsp_.b);
                    CopyAB(ref abShow[i].a, ref abShow[i].b, ref FtArry[fNo].ABshow.a, ref FtArry[fNo].ABshow.b);
                }
            }
        }
        /// <summary>
        /// Resets every stored section to a fresh HLPab before recomputing. Without the reset,
        /// sections left from a steeper slope would remain, because the inner CalcAB writes only
        /// taps (+1) entries, and writes nothing when disabled.
        /// </summary>
        public static void CalcAB(FilterHLC2 p, int fs)
        {
            HLPab ab = new HLPab();            //借转换
            for (int i = 0; i < p.ABdsp_.Length; i++)                                           //20160406
            {
                p.ABdsp_[i].Set(ab);
                p.ABshow[i].Set(ab);
            }
            CalcAB(p, fs, ref p.ABdsp_);
            CalcAB(p, 96000, ref p.ABshow);
        }
        #endregion
        #endregion

        #region 滤波器占用管理
        /// <summary>
        /// Returns the indices of free slots in ascending order. A slot is free when it is disabled
        /// and not already claimed by a cut filter.
        /// </summary>
        private static System.Collections.Generic.List<int> GetSpaceNo(Filter[] FtArry)
        {
            System.Collections.Generic.List<int> listSpaceNo = new System.Collections.Generic.List<int>();
            for (int i = 0; i < FtArry.Length; i++)
            {
                if (FtArry[i].enable == 0 && FtArry[i].occupy == false)
                {
                    listSpaceNo.Add(i);
                }
            }
            return listSpaceNo;
        }
        /// <summary>
        /// Counts the same free slots that GetSpaceNo lists.
        /// </summary>
        public static int GetSpaceCount(Filter[] FtArry)        //userHLC
        {
            int number = 0;
            for (int i = 0; i < FtArry.Length; i++)
            {
                if (FtArry[i].enable == 0 && FtArry[i].occupy == false)
                {
                    number++;
                }
            }
            return number;
        }
        /// <summary>
        /// Reassigns this cut filter's slots. The candidate pool is every free slot plus the slots
        /// it already holds, and the lowest-numbered candidates are taken. Example: free {2,5},
        /// held {7}, slope 24 gives candidates [2,5,7]; it takes 2 and 5 and releases 7.
        /// </summary>
        public static void OccupyManage(ref FilterHLC1 filter, ref Filter[] FtArry)
        {
            System.Collections.Generic.List<int> listSpaceNo = GetSpaceNo(FtArry);
            listSpaceNo.Add(filter.occupy1);
            listSpaceNo.Add(filter.occupy2);
            listSpaceNo.Add(filter.occupy3);
            listSpaceNo.Add(filter.occupy4);
            // Removes 255 entries so that empty occupy fields are not counted as slots.
            listSpaceNo.RemoveAll(delegate(int n) { return n == 255; });//去除值为255的成员
            listSpaceNo.Sort((int x, int y) => { return x.CompareTo(y); });

            // Saves the current slots before any change, so the later CalcAB(FilterHLC1, ...) can
            // restore them. This happens even when the early return below leaves the slots
            // unchanged.
            filter.occupy_old[0] = filter.occupy1;
            filter.occupy_old[1] = filter.occupy2;
            filter.occupy_old[2] = filter.occupy3;
            filter.occupy_old[3] = filter.occupy4;

            int occupyNum;
            // The number of slots needed matches the number of sections CalcAB produces: slope 6 →
            // 1, 18 → 2, 24 → 2, 48 → 4. A disabled filter needs 0 and simply releases everything.
            if (filter.enable == 0)
                occupyNum = 0;                                          //20150402 modify
            else
                occupyNum = ((int)filter.slope + 6) / 12;

            // If the pool is too small, the method returns with the current assignment untouched.
            if (occupyNum > listSpaceNo.Count)
            {
                return;
            }
            // All held slots are released first, so they can be handed out again from the sorted
            // pool.
            if (filter.occupy1 != 255)
            {
                FtArry[filter.occupy1].occupy = false;
                filter.occupy1 = 255;
            }
            if (filter.occupy2 != 255)
            {
                FtArry[filter.occupy2].occupy = false;
                filter.occupy2 = 255;
            }
            if (filter.occupy3 != 255)
            {
                FtArry[filter.occupy3].occupy = false;
                filter.occupy3 = 255;
            }
            if (filter.occupy4 != 255)
            {
                FtArry[filter.occupy4].occupy = false;
                filter.occupy4 = 255;
            }
            // Slots are claimed in pool order, so occupy1 always gets the lowest-numbered
            // candidate.
            if (occupyNum >= 1)
            {
                filter.occupy1 = (byte)listSpaceNo[0];
                FtArry[filter.occupy1].occupy = true;
            }
            if (occupyNum >= 2)
            {
                filter.occupy2 = (byte)listSpaceNo[1];
                FtArry[filter.occupy2].occupy = true;
            }
            if (occupyNum >= 3)
            {
                filter.occupy3 = (byte)listSpaceNo[2];
                FtArry[filter.occupy3].occupy = true;
            }
            if (occupyNum >= 4)
            {
                filter.occupy4 = (byte)listSpaceNo[3];
                FtArry[filter.occupy4].occupy = true;
            }
        }
        #endregion
    }
}
