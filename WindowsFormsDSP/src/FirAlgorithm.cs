/*
 * Designs FIR filter coefficients and analyses their frequency response. Coefficients come either
 * from a windowed ideal impulse response (Unit_Impulse_Response, which takes taper values from
 * window, kaiser and bessel0) or from frequency sampling. In frequency sampling, Calc and the
 * CalcHn overloads build a desired spectrum, inverse-transform it with one of the DFT routines and
 * copy the real result into the caller's hn array. Analysis runs the other way:
 * CalcGainPhaseParallel hands each log-spaced frequency to ProcessK, which evaluates the response
 * of hn there and removes the phase of a delay estimated by CalcDelay. The class has no fields, so
 * results go only into caller-supplied arrays or return values.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WindowsFormsDSP
{
    public class FirAlgorithm
    {
        //该函数求 sin(x)/x 
        private double sinc(double n)
        {
            // Handles n = 0 separately because the quotient below would be 0/0 there; 1 is the
            // limit of sin(πn)/(πn) as n approaches 0.
            if (0.0 == n) return (1);
            return (Math.Sin(Math.PI * n) / (Math.PI * n));
        }
        //以下函数用于生成kaiser 窗函数
        private static double bessel0(double x)
        {
            // Sums the power series I0(x) = Σ ((x/2)^k / k!)^2, the zeroth-order modified Bessel
            // function. d holds (x/2)^k / k! and is updated from the previous term rather than
            // recomputed.
            double x2, d, e = 1.0;
            x2 = x / 2.0;
            d = 1.0;
            for (int i = 1; i <= 25; i++)
            {
                d = d * x2 / i;
                var gg = d * d;
                e = e + gg;
                // Stops after at most 25 terms, or earlier once a term adds less than 1e-8 of the
                // running sum. For x = 0 the first term is 0, so the loop breaks at once and the
                // result is 1.
                if (gg < (e * 1e-8)) break;
            }
            return e;
        }

        private static double kaiser(int i, int n, double beta)
        {
            double alpha;
            var bese0 = bessel0(beta);
            // Maps tap i onto [-1, 1]: -1 at i = 0, 0 at the centre i = (n-1)/2, and +1 at i =
            // n-1.
            var n2 = 2.0 * i / (n - 1) - 1;
            alpha = n2 * n2;
            // At the centre alpha is 0, so the value is I0(beta)/I0(beta) = 1. At either end the
            // square root is 0, so the value is 1/I0(beta), which gets smaller as beta grows.
            return (bessel0(beta * Math.Sqrt(1.0 - alpha)) / bese0);
        }

        /// <summary>
        /// Returns the weight of tap i in an N-tap window; i is expected in 0..N-1. A type not
        /// handled by the switch returns 1.0, which is a rectangular window. beta is used only by
        /// the Kaiser case.
        /// </summary>
        public static double window(WindowsName type, int N, int i, double beta)
        {
            double result = 1.0;
            var PI = 4 * Math.Atan(1);
            int N1;
            switch (type)
            {
                case WindowsName.Tukey:
                    // Only the first N1 + 1 taps are tapered, using integer division. For N = 51,
                    // N1 = 4: tap 0 gets 0, tap 4 gets 0.5·(1 − cos(4π/5)) ≈ 0.905, and every
                    // later tap gets 1. Unit_Impulse_Response asks only for taps up to the centre
                    // and mirrors them, so the right-hand edge is tapered too.
                    N1 = (N - 2) / 10;
                    if (i <= N1)
                    {
                        result = 0.5 * (1 - Math.Cos(i * PI / (N1 + 1)));
                    }
                    else
                    {
                        result = 1.0;
                    }
                    break;
                case WindowsName.Triangular:
                    // Rises linearly from 0 at i = 0 to 1 at i = (N-1)/2, then falls back to 0 at
                    // i = N-1.
                    result = 1 - Math.Abs(1.0 - 2.0 * i / (N - 1));
                    break;
                case WindowsName.Hanning:
                    result = 0.5 * (1.0 - Math.Cos(2 * i * PI / (N - 1)));
                    break;
                case WindowsName.Hamming:
                    result = 0.54 - 0.46 * Math.Cos(2 * i * PI / (N - 1));
                    break;
                case WindowsName.Blackman:
                    result = 0.42 - 0.5 * Math.Cos(2 * i * PI / (N - 1)) + 0.08 * Math.Cos(4 * i * PI / (N - 1));
                    break;
                case WindowsName.ExactBlackman:
                    // A three-term cosine sum like Blackman's, but with different weights.
                    result = 0.4265907136715391 - 0.4965606190885641 * Math.Cos(2 * i * PI / (N - 1)) + 0.07684866723989682 * Math.Cos(4 * i * PI / (N - 1));
                    break;
                case WindowsName.Kaiser:
                    result = kaiser(i, N, beta);
                    break;
            }
            return result;
        }

        //计算滤波器单位冲击响应
        public static void Unit_Impulse_Response(int N, FIRcode code,
            WindowsName wn, ref double[] h, double kaiser,
            int fs, int fln, int fhn) //fln为低频截止频率,fhn为高频截止频率
        {
            // Builds each filter type from ideal responses of the form sin(ωc·α)/(π·α). High-pass
            // is an all-pass (ωc = π) minus a low-pass, band-pass is the difference of two
            // low-passes, and band-stop is the all-pass minus the band-pass. h must hold at least
            // N entries; it is filled in place and not reallocated.
            double temp, PI, wcl, wch, alpha;
            PI = 4 * Math.Atan(1);
            // N2 is the index of the last tap in the left half, including the middle tap when N is
            // odd. Because h[N-1-i2] mirrors h[i2], only taps 0..N2 are computed.
            int N2 = (N - 1) >> 1;
            // The parameter named kaiser is the Kaiser beta; it is passed on to window for every
            // type.
            var beta = kaiser;
            var alph = (N - 1) / 2.0;
            // Converts cut-off frequencies in Hz to radians per sample. With fs = 48000 and fhn =
            // 12000, wch = 2π·12000/48000 = π/2.
            wcl = 2.0 * PI * fln / fs;
            wch = 2.0 * PI * fhn / fs;
            switch (code)
            {
                //低通滤波
                case FIRcode.LowPass:
                    for (int i2 = 0; i2 <= N2; i2++)
                    {
                        // alpha is the distance of tap i2 from the filter centre (N-1)/2. It is
                        // negative across the left half, and it is half-integer when N is even, so
                        // the denominator is never zero for even N.
                        alpha = i2 - alph;
                        h[i2] = Math.Sin(wch * alpha) / (PI * (alpha));  //计算低通滤波情况下的h（n）值
                        h[i2] *= window(wn, N, i2, beta);
                        h[N - 1 - i2] = h[i2];     //根据奇对称条件写出另一部分的h（n）值
                    }
                    //当N为奇数时计算中间项的值
                    if ((N & 1) != 0)
                        h[N2] = wch / PI;
                    break;
                //高通滤波
                case FIRcode.HighPass:
                    for (int i2 = 0; i2 <= N2; i2++)
                    {
                        alpha = i2 - alph;
                        // sin(π·α) is the all-pass term; at integer alpha it is 0.
                        h[i2] = (Math.Sin(PI * alpha) - Math.Sin(wcl * alpha)) / (PI * (alpha));	//计算高通滤波情况下的h（n）值
                        h[i2] = h[i2] * window(wn, N, i2, beta);
                        h[N - 1 - i2] = h[i2];		          //根据h_n-1-i=h_i，写出另一部分的h（n）值
                    }
                    //当N为奇数时计算中间项的值
                    if ((N & 1) != 0)
                        h[N2] = (PI - wcl) / PI;
                    break;
                //带通滤波   
                case FIRcode.BandPass:
                    for (int i2 = 0; i2 <= N2; i2++)
                    {
                        alpha = i2 - alph;
                        h[i2] = (Math.Sin(wch * alpha) - Math.Sin(wcl * alpha)) / (PI * (alpha));	//计算带通滤波情况下的h（n）值
                        h[i2] = h[i2] * window(wn, N, i2, beta);
                        h[N - 1 - i2] = h[i2];		            //根据h_n-1-i=h_i，写出另一部分的h（n）值
                    }
                    //当N为奇数时计算中间项的值
                    if ((N & 1) != 0)
                        h[N2] = (wch - wcl) / PI;
                    break;
                //带阻滤波
                case FIRcode.BandStop:
                    for (int i2 = 0; i2 <= N2; i2++)
                    {
                        alpha = i2 - alph;
                        // Sum of a low-pass at wcl and a high-pass at wch; at the centre this
                        // gives (wcl + π − wch)/π.
                        h[i2] = (Math.Sin(wcl * alpha) + Math.Sin(PI * alpha) - Math.Sin(wch * alpha)) / (PI * (alpha));	//计算滤波情况下的h（n）值
                        h[i2] = h[i2] * window(wn, N, i2, beta);
                        h[N - 1 - i2] = h[i2];		            //根据h_n-1-i=h_i，写出另一部分的h（n）值
                    }
                    //当N为奇数时计算中间项的值
                    if ((N & 1) != 0)
                        h[N2] = (wcl + PI - wch) / PI;
                    break;
            }
        }
        // FFT
        public static void Four1(double[] data, int n, int isign)
        {

            // A radix-2 complex FFT done in place on a 1-based interleaved array. data[1], data[2]
            // hold the real and imaginary parts of sample 0, data[3], data[4] those of sample 1,
            // and so on; data[0] is not touched. The array needs at least 2n + 1 entries, and n
            // must be a power of two.
            uint nn, mmax, m, j, istep;
            var wtemp = default(double);
            var wr = default(double);
            var wpr = default(double);
            var wpi = default(double);
            var wi = default(double);
            var theta = default(double);

            // nn counts doubles, not complex samples.
            nn = (uint)n << 1;
            j = 1;
            for (var i = 1; i < nn; i += 2)
            {
                // The bit-reversal step. j is the position, in bit-reversed order, of the pair
                // starting at i. Swapping only when j > i exchanges each pair once.
                if (j > i)
                {
                    wtemp = data[j];
                    data[j] = data[i];
                    data[i] = wtemp;
                    wtemp = data[j + 1];
                    data[j + 1] = data[i + 1];
                    data[i + 1] = wtemp;
                }

                m = nn >> 1;
                // Adds one to j in reversed bit order: it clears leading bits that are set,
                // working down from the top, until it finds a clear bit to set.
                for (; m >= 2 && j > m; j -= m, m >>= 1) ;
                j += m;
            }

            // Each pass merges transforms of length mmax/2 complex points into transforms of
            // length mmax; istep is the stride between groups, counted in doubles.
            for (mmax = 2; nn > mmax; mmax = istep)
            {
                istep = 2 * mmax;
                // The twiddle angle for this pass. Its sign follows isign, so +1 produces e^{+iθ}
                // twiddles and -1 produces e^{-iθ}.
                theta = 6.283185307179586 / (isign * mmax);
                wtemp = Math.Sin(0.5 * theta);
                // wpr = −2·sin²(θ/2) = cos θ − 1 and wpi = sin θ. Together they let the twiddle
                // (wr, wi) be advanced by a complex multiply instead of a new call to sin and cos
                // at every step.
                wpr = -2.0 * wtemp * wtemp;
                wpi = Math.Sin(theta);
                wr = 1.0;
                wi = 0.0;
                for (m = 1; m < mmax; m += 2)
                {
                    for (var i = m; i <= nn; i += istep)
                    {
                        j = i + mmax;
                        // (tempr, tempi) is the twiddle times the odd element. The pair becomes
                        // even − t and even + t.
                        var tempr = wr * data[j] - wi * data[j + 1];
                        var tempi = wr * data[j + 1] + wi * data[j];
                        data[j] = data[i] - tempr;
                        data[j + 1] = data[i + 1] - tempi;
                        data[i] += tempr;
                        data[i + 1] += tempi;
                    }

                    wr = (wtemp = wr) * wpr - wi * wpi + wr;
                    wi = wi * wpr + wtemp * wpi + wi;
                }
            }

            // The isign = −1 direction is also scaled by 1/n, so it returns mean-normalised
            // values. The loop touches indices 1 to 2n.
            if (isign == -1)
            {
                nn = (uint)n * 2 + 1;
                for (var i = 1; i < nn; i++)
                {
                    data[i] /= n;
                }
            }
        }
        // DFT
        public static void DFT(double[] x, double[] y, double[] a, double[] b, int n, int sign)
        {
            // Direct O(n²) transform. x and y are the real and imaginary input, and the result
            // goes to a and b. sign = 1 multiplies by e^{−i·2πkm/n}; sign = −1 multiplies by
            // e^{+i·2πkm/n} and scales by 1/n. a and b must be arrays separate from x and y,
            // because a[i1] and b[i1] are zeroed before all of x and y has been read.
            double temp;
            double ck, sk;
            double PI2 = 2 * Math.PI;
            double w = PI2 / n;
            double angle;
            for (int i1 = 0; i1 < n; i1++)
            {
                angle = i1 * w;
                a[i1] = b[i1] = 0.0f;
                for (int k = 0; k < n; k++)
                {
                    var index2 = k * angle;
                    ck = Math.Cos(index2);
                    sk = Math.Sin(index2) * -sign;
                    // Complex product (x + iy)·(ck + i·sk), with sk = −sign·sin(phase).
                    a[i1] = a[i1] + ck * x[k] - sk * y[k];
                    b[i1] = b[i1] + ck * y[k] + sk * x[k];
                }
            }
            if (sign == -1)
            {
                temp = 1.0 / n;
                for (int i1 = 0; i1 < n; i1++)
                {
                    a[i1] = temp * a[i1];		//消除采样点数N带来的幅度影响
                    b[i1] = temp * b[i1];
                }
            }
        }
        /// <summary>
        /// Gives the same results as the array form of DFT, with the output bins spread across
        /// threads. Each iteration only reads x and y and writes its own a[k] and b[k], so no
        /// locking is needed. Parallel.For returns only after every bin is done, so the scaling
        /// below sees final values.
        /// </summary>
        public static void DFTParallel(double[] x, double[] y, double[] a, double[] b, int n, int sign)
        {
            double w = 2 * Math.PI / n;
            Parallel.For(0, n, k =>
            {
                double angle = k * w;
                double real = 0.0;
                double imag = 0.0;

                for (int i = 0; i < n; i++)
                {
                    double phase = i * angle;
                    double cosTerm = Math.Cos(phase);
                    double sinTerm = Math.Sin(phase) * -sign;
                    real += cosTerm * x[i] - sinTerm * y[i];
                    imag += cosTerm * y[i] + sinTerm * x[i];
                }

                a[k] = real;
                b[k] = imag;
            });
            // 归一化
            if (sign == -1)
            {
                // Applied only for the inverse direction (sign = −1), after the whole transform is
                // complete.
                double norm = 1.0 / n;
                for (int i = 0; i < n; i++)
                {
                    a[i] *= norm;
                    b[i] *= norm;
                }
            }
        }
        /// <summary>
        /// Complex-array version of DFT with the same sign and scaling rules; the output goes to y.
        /// y must not be the same array as x, because y[i1] is cleared while x is still being read.
        /// </summary>
        public static void DFT(Complex[] x, Complex[] y, int n, int sign)
        {
            var w = 1.0 / n;
            var PI2 = 2 * Math.PI;
            //计算傅里叶系数数组angle
            var angle = PI2 / n;
            for (int i1 = 0; i1 < n; i1++)				//N次傅里叶变换
            {
                var cangle = i1 * angle;
                y[i1].Real = y[i1].Imag = 0.0f;
                for (int k = 0; k < n; k++)			    //求xk的傅里叶变换
                {
                    var phase = k * cangle;
                    var c = new Complex(Math.Cos(phase), Math.Sin(phase) * -sign);
                    y[i1] = y[i1] + (x[k] * c);		//求X(k)=Re(x(n))coskw-jIm(x(n))sinkw
                }
            }
            if (sign == -1)
            {
                for (int i1 = 0; i1 < n; i1++)
                {
                    y[i1] = y[i1] * w;		//消除采样点数N带来的幅度影响
                }
            }
        }
        /// <summary>
        /// In-place bit-reversal permutation for a power-of-two len. j tracks the bit-reversed
        /// value of i; for len = 8, index 1 swaps with 4 and 3 swaps with 6. Indices 0 and len−1
        /// are their own reverses, so the loop skips them.
        /// </summary>
        private static void Change(Complex[] A, int len)
        {
            //用于FFT中的码位倒序，本部分进行码位倒序。
            var j = len >> 1;
            for (var i = 1; i < (len - 1); i++)
            {
                int k;
                // Swapping only when i < j exchanges each pair once; a second swap would undo the
                // first.
                if (i < j)
                {
                    Complex temp = A[i];
                    A[i] = A[j];
                    A[j] = temp;
                }
                k = len >> 1;
                // Adds one to j in reversed bit order, in the same way as the inner loop of Four1.
                for (; j >= k; j -= k, k >>= 1) ;
                j += k;
            }
        }
        /// <summary>
        /// In-place radix-2 decimation-in-time FFT on A[0..N-1]. N must be a power of two and no
        /// larger than A.Length. Change must reorder the input before the butterflies run, because
        /// they expect bit-reversed order.
        /// </summary>
        public static void FFT(Complex[] A, int N, bool IFFT)
        {
            //用于快速傅里叶变换
            //在傅里叶反变换中只要用-1代替+1，除以N的语句即可。
            Change(A, N);//码位倒序
            //蝶形图计算过程
            for (var L = 2; L <= N; L <<= 1)
            {
                // L is the length of the transforms being built at this stage (2, 4, ..., N). The
                // forward direction uses a positive angle; the inverse uses a negative angle and
                // scales by 1/N at the end.
                var angle = (IFFT ? -1 : 1) * 2 * Math.PI / L;
                var w = new Complex(Math.Cos(angle), Math.Sin(angle));//初始化蝶形因子
                for (var i = 0; i < N; i += L)		//分组，每次N个点参与运算
                {
                    var w0 = new Complex(1, 0);		//初始旋转因子为1+0j
                    for (var j = i; j < i + L / 2; j++)//碟形运算
                    {
                        var a = A[j];
                        // b is the twiddled second half. The pair (a + b, a − b) becomes the two
                        // outputs of the butterfly.
                        var b = A[j + L / 2] * w0;
                        A[j] = a + b;
                        A[j + L / 2] = a - b;
                        w0 *= w;//改变旋转因子，为下一次碟形运算准备
                    }
                }
            }
            if (IFFT)
                for (int i = 0; i < (N); i++)
                    A[i] *= 1.0 / N; //IFFT的话每个值除以N
        }

        //计算频响曲线与系数的比值
        public static void Calc(ref double[] hn)
        {
            // Builds coefficients for a fixed pass band, 1 kHz to 10 kHz at 48 kHz, sized by
            // hn.Length. It sets a magnitude in each frequency bin, softens the edges,
            // inverse-transforms and centres the result. hn's original values are replaced.
            int Num, type;
            int i;
            var fs = 48000;
            var FFT_num = hn.Length;	//FFT采样点数N

            //FFT计算幅频特性曲线的思想：频域对应着时域滤波器的频率，对幅频特性曲线的等采样间隔修改
            //相当于将时域滤波器的频率通过蝶形图运算映射到频域的曲线相应坐标上
            //DFT计算频响曲线的幅频特性和采样间隔无关

            Num = FFT_num;
            int fsl = 1000, fsh = 10000;
            double[] X_point = new double[FFT_num];
            double[] real_a = new double[FFT_num];
            double[] imgin_a = new double[FFT_num];
            var Hr_point = new double[FFT_num];
            var Hi_point = new double[FFT_num];

            //DFT计算系统函数的幅频特性Hr_point[n]系数==DFT（hn[n]）
            for (i = 0; i < (Num + 1) / 2; i++)//采样点数N
                if (fs * i / FFT_num > fsl && fs * i / FFT_num < fsh)
                {
                    Hr_point[i] = 1;
                    Hr_point[FFT_num - i - 1] = 1;
                }
                else
                {
                    Hr_point[i] = 0;
                    Hr_point[FFT_num - i - 1] = 0;
                }

            // Replaces each hard edge with a four-bin ramp. A 1→0 edge at i writes 0.8, 0.6, 0.4,
            // 0.2 into bins i..i+3. A 0→1 edge writes 0.2, 0.4, 0.6, 0.8. The ramp values are
            // neither 0 nor 1, so the later iterations that land on them do not trigger again.
            for (i = 0; i < FFT_num / 2; i++)
            {

                if ((Hr_point[i] == 1) && (Hr_point[i + 1] == 0))
                {
                    Hr_point[i] = 0.8;
                    Hr_point[FFT_num - i - 1] = 0.8;

                    Hr_point[(i + 1)] = 0.6;
                    Hr_point[FFT_num - i - 2] = 0.6;

                    Hr_point[(i + 2)] = 0.4;
                    Hr_point[FFT_num - i - 3] = 0.4;

                    Hr_point[(i + 3)] = 0.2;
                    Hr_point[FFT_num - i - 4] = 0.2;
                }
                else if ((Hr_point[i] == 0) && (Hr_point[i + 1] == 1))
                {
                    Hr_point[i] = 0.2;
                    Hr_point[FFT_num - i - 1] = 0.2;

                    Hr_point[(i + 1)] = 0.4;
                    Hr_point[FFT_num - i - 2] = 0.4;

                    Hr_point[(i + 2)] = 0.6;
                    Hr_point[FFT_num - i - 3] = 0.6;

                    Hr_point[(i + 3)] = 0.8;
                    Hr_point[FFT_num - i - 4] = 0.8;
                }
            }

            for (i = 0; i < FFT_num; i++)
            {
                X_point[i] = Hr_point[i] * (float)Math.Cos((Num - 1) / Num * Math.PI * i);
                imgin_a[i] = Hr_point[i] * (float)Math.Sin(-(Num - 1) / Num * Math.PI * i);
            }

            //IDFT计算出滤波器的系数
            DFT(X_point, imgin_a, real_a, Hr_point, FFT_num, -1);

            // Swaps the two halves, a circular shift by FFT_num/2. This moves the response that
            // the inverse transform places at both ends of the array into the middle.
            for (i = 0; i < FFT_num / 2; i++)
            {
                var temp = real_a[i];
                real_a[i] = real_a[FFT_num / 2 + i];
                real_a[FFT_num / 2 + i] = temp;
            }
            Array.Copy(real_a, 0, hn, 0, FFT_num);	    //经过IDFT后得到的系数即为FIR滤波器，用于滤波                                            
        }

        /// <summary>
        /// One output sample of the convolution. Input_Data is in time order with the newest sample
        /// last, so b[0] multiplies Input_Data[b_Lenth−1]. Input_Data needs at least b_Lenth
        /// entries.
        /// </summary>
        private double Real_Time_FIR_Filter(double[] b, int b_Lenth, double[] Input_Data)
        {
            double Out_Data = 0;
            int i;

            for (i = 0; i < b_Lenth; i++)        // 数据进行滤波
            {
                Out_Data = Out_Data + b[i] * Input_Data[b_Lenth - 1 - i];
            }
            return (double)Out_Data;
        }
        /// <summary>
        /// The attribute's second argument, true, makes any call to this method a compile error.
        /// </summary>
        [Obsolete("该方法已弃用，请使用 CalcGainPhaseParallel 代替。", true)]
        public static void CalcGainPhase(ref double[] hn, int fs, int star, int stop, int xnum, ref double[] gain,
            ref double[] phase)
        {
            int i; int N = 8192;
            double power, step;
            var temp_1 = new List<double>(); var temp_2 = new List<double>();
            // Zero-pads hn to 8192 points, a finer frequency grid than hn alone would give.
            Complex[] frequency = new Complex[N];
            for (i = 0; i < N; i++)
                if (i < hn.Length)
                    frequency[i] = new Complex(hn[i], 0);
                else
                    frequency[i] = new Complex(0, 0);
            FFT(frequency, N, false);
            power = Math.Log10(star);
            // step is the width of one output slot in decades. For star = 20, stop = 20000 and
            // xnum = 300: power ≈ 1.301 and step = 0.01.
            step = (Math.Log10(stop) - power) / xnum;
            for (i = 0; i < N; i++)
            {
                double w;
                // Bin 0 is given 1 Hz so that its logarithm is finite. Other bins get fs·i/N,
                // computed with integer division.
                if (i == 0)
                    w = 1;
                else
                    w = fs * i / N;
                if (w > 30000)
                    break;
                // w1 is the position of this bin on the output axis, in slots. With the example
                // above, 1000 Hz maps to (3 − 1.301)/0.01 ≈ 169.9.
                var w1 = (Math.Log10(w) - power) / step;
                var real_n = frequency[i].Real;
                var img_n = frequency[i].Imag;
                // Each entry is overwritten in place: Imag becomes the power in dB, 10·log10(re² +
                // im²), and Real becomes the slot position from w1.
                frequency[i].Imag = 10.0f * Math.Log10(real_n * real_n + img_n * img_n);
                frequency[i].Real = w1;
            }
            var curve = new Curve4Point2(frequency[0], frequency[1]);
            for (i = 0; i < N + 1; i++)
            {
                curve.AddPoint(frequency[i + 2]);
                var w1 = (int)(curve.P1.Real);
                var w2 = (int)(curve.P2.Real);
                var j = 0;
                // Fills every integer slot j between the positions of curve.P1 and curve.P2. A
                // slot within 0.1 of either end takes that end's value directly.
                for (j = w1 + 1; j <= w2; j++)
                {
                    if (j < 0)
                        continue;
                    if (j > curve.P1.Real && j < curve.P1.Real + 0.1)
                    {
                        gain[j] = curve.P1.Imag;
                        phase[j] = 0;
                        continue;
                    }
                    if (j < curve.P2.Real && j > curve.P2.Real - 0.1)
                    {
                        gain[j] = curve.P2.Imag;
                        phase[j] = 0;
                        continue;
                    }
                    double w0 = 0;
                    double start = 0, end = 1;
                    double pos;
                    Complex value;
                    do
                    {
                        // Bisection on the curve parameter pos in [0, 1]. It stops once the
                        // interpolated x lies within 1e-9 above j, then stores the interpolated y
                        // as the gain for slot j.
                        pos = (start + end) / 2;
                        value = curve.InterpolateCardinalSpline(pos);
                        w0 = value.Real;
                        if (w0 > j)
                            end = pos;
                        else
                            start = pos;
                    }
                    while (w0 < j || w0 > j + 0.000000001);
                    gain[j] = value.Imag;
                    phase[j] = 0;
                }
                if (j > xnum)
                    break;
            }
        }

        /// <summary>
        /// Warning-only obsolete marker. It computes the same values as CalcGainPhaseParallel, but
        /// on a single thread.
        /// </summary>
        [Obsolete("该方法已弃用，请使用 CalcGainPhaseParallel 代替。", false)]
        public static void CalcGainPhaseAnyW(ref double[] hn, int fs, int star, int stop, int xnum, ref double[] gain,
            ref double[] phase)
        {
            double power = Math.Log10(star);
            double step = (Math.Log10(stop) - power) / xnum;
            var angle = 0.0;
            var gdelay = CalcDelay(hn, fs);

            Complex F_value = new Complex();
            int Ws = hn.Length;
            for (int k = 0; k <= xnum; k++)
            {
                // Frequencies are spaced evenly in log scale. k = 0 gives star and k = xnum gives
                // stop; star = 20, stop = 20000, xnum = 3 gives 20, 200, 2000 and 20000 Hz. gain
                // and phase need xnum + 1 entries.
                var f = Math.Pow(10, power + step * k);
                double w = 2 * Math.PI * f / fs;
                // F_value is reused for every frequency, so it is cleared before each sum.
                F_value.Set(0, 0);
                for (var i = 0; i < Ws; i++)
                {
                    F_value += new Complex(Math.Cos(w * i), -Math.Sin(w * i)) * hn[i];
                }
                // The phase of a pure delay gdelay at f. Subtracting it leaves the phase that
                // remains after that delay is removed.
                angle = -2 * Math.PI * f * gdelay;
                gain[k] = Math.Log10(F_value.Modul) * 20.0;
                phase[k] = F_value.Angle - angle;
            }
        }

        /// <summary>
        /// Each of the xnum + 1 frequencies is independent, and ProcessK writes only to gain[k] and
        /// phase[k], so the iterations can run in parallel without locking.
        /// </summary>
        public static void CalcGainPhaseParallel(ref double[] hn, int fs, int star, int stop, int xnum, ref double[] gain,
    ref double[] phase)
        {
            // Copies the ref parameters into locals because C# does not allow a lambda to capture
            // a ref parameter.
            double[] Hn = hn;
            double[] Gain = gain;
            double[] Phase = phase;
            double power = Math.Log10(star);
            double step = (Math.Log10(stop) - power) / xnum;
            int N = hn.Length;
            double group_delay = CalcDelay(hn, fs);
            // 配置并行选项
            ParallelOptions options = new ParallelOptions
            {
                MaxDegreeOfParallelism = Environment.ProcessorCount
            };
            // 并行化外层循环
            Parallel.For(0, xnum + 1, k =>
            {
                ProcessK(k, Hn, fs, power, step, N, Gain, Phase, group_delay);
            });
        }
        // 以最大系数的位置估算群延迟
        private static double CalcDelay(double[] hn, int fs)
        {
            double maxValue = 0.0;
            int maxIndex = 0;
            for (int i = 0; i < hn.Length; i++)
            {
                double value = Math.Abs(hn[i]);
                if (maxValue < value)
                {
                    maxValue = value;
                    maxIndex = i;
                }
            }
            return (double)maxIndex / (double)fs;
        }
        // 提取的单线程处理逻辑，用于处理每个 k 的任务
        private static void ProcessK(int k, double[] hn, int fs, double power, double step, int N, double[] gain, double[] phase, double group_delay)
        {
            // 计算当前频率点
            double f = Math.Pow(10, power + (double)step * (double)k);
            // w is the frequency in radians per sample. Each term of the inner sum needs n·w,
            // which is built up by repeated addition in innerAngle.
            double w = 2.0 * Math.PI * f / (double)fs;

            // 用于存储当前频率点的复数结果
            double realPart = 0.0;
            double imagPart = 0.0;
            double innerAngle = 0.0; // 内层循环的角度累加器

            // 计算当前频率点的复数形式（内层循环仍可单线程处理）
            for (int n = 0; n < N; n++)
            {
                // Accumulates H(w) = Σ h[n]·e^{−iwn}; the minus sign of the exponent shows up in
                // the subtracted imaginary part.
                realPart += Math.Cos((double)innerAngle) * (double)hn[n];
                imagPart -= Math.Sin((double)innerAngle) * (double)hn[n];
                innerAngle += (double)w;
            }


            // 计算幅频响应
            double magnitude = Math.Sqrt(realPart * realPart + imagPart * imagPart);
            // 将幅频响应转换为 dB 值
            double magnitude_db = 20 * Math.Log10(magnitude);
            // 计算相位响应
            double phaseResponse = Math.Atan2(imagPart, realPart);
            // 计算群延迟相应的相位
            double modifiedFreq = -2 * Math.PI * (double)f; // 调整频率以反映群延迟的影响
            // The phase that the estimated delay alone would produce at f. Subtracting it below
            // adds 2π·f·group_delay back.
            double groupDelayPhase = modifiedFreq * group_delay;

            // 减去群延迟相应的相位
            double adjustedPhaseResponse = phaseResponse - (double)groupDelayPhase;

            // 存储结果（确保索引安全）
            gain[k] = magnitude_db;
            phase[k] = adjustedPhaseResponse;

        }



        /// <summary>
        /// Returns the complex response Σ hn[i]·e^{−iωi} at one frequency ω, given in radians per
        /// sample.
        /// </summary>
        public static Complex CalcGainPhaseAtW(ref double[] hn, double ω)
        {
            Complex F_value = new Complex();
            int Ws = hn.Length;
            for (var i = 0; i < Ws; i++)
            {
                F_value += new Complex(Math.Cos(ω * i), -Math.Sin(ω * i)) * hn[i];
            }
            return F_value;
        }

        /// <summary>
        /// Designs hn from a list of filters. For each bin it sums their dB gains and phases, adds
        /// a linear-phase delay, converts the result to a complex spectrum and inverse-transforms
        /// it. The real part becomes the coefficients. FFT_num equals hn.Length, so the bin spacing
        /// is fs/FFT_num.
        /// </summary>
        public static void CalcHn(ref double[] hn, int fs, System.Collections.Generic.List<FilterBase> Filters)
        {
            int FFT_num = hn.Length;
            double step = 1.0 / FFT_num;
            Complex[] frequency = new Complex[FFT_num];
            Complex[] history = new Complex[FFT_num];
            double w, power, W, a, b;
            // The delay added to the design, in seconds; integer division halves FFT_num first.
            // For FFT_num = 1024 and fs = 48000 it is 511/48000 s.
            double F_delay = (double)(FFT_num / 2 - 1) / (double)fs;
            bool wrap = true;
            // CalcFandW runs for every FilterRcosine before any response is sampled, whether or
            // not that filter is enabled.
            foreach(var c in Filters)
            {
                FilterRcosine c1 = c as FilterRcosine;
                if (c1 != null)
                {
                    c1.CalcFandW();
                }
            }
            for (var i = 0; i < FFT_num; i++)
            {
                history[i] = new Complex();
                frequency[i] = new Complex();
            }
            for (var n = 0; n < FFT_num; n++)
            {
                // w is frequency as a fraction of fs (n/FFT_num), and W is the same frequency in
                // radians per sample.
                w = n * step;
                W = 2 * Math.PI * w;
                a = b = 0.0;
                //计算比较耗时
                for (var j = 0; j < Filters.Count; j++)
                {
                    if (Filters[j].enable != 0)
                    {
                        Filter ft1 = Filters[j] as Filter;
                        if (ft1 != null)
                        {
                            var XA = WaveFltr.CalcMageAtW(W, ft1.ABdsp_.a, ft1.ABdsp_.b);
                            // Gains add in dB and phases add as angles, so cascading several
                            // filters becomes a sum. b holds total dB and a holds the negated
                            // total phase.
                            b = b + (Math.Log10(XA.Modul) * 20.0f);
                            a = a - XA.Angle;
                        }
                    }
                }
                // Until just before the inverse transform, history[n] stores dB in Real and phase
                // in Imag, not a rectangular complex value.
                history[n] += new Complex(b, a); //log的运算
            }
            for (var n = 0; n < (FFT_num + 1) / 2; n++)
            {
                // The frequency of bin n in Hz, as log base 2. Only the first half is computed,
                // and each result is mirrored to FFT_num−n−1.
                power = Math.Log(n * step * fs, 2);
                a = b = 0;
                for (var j = 0; j < Filters.Count; j++)
                {
                    if (Filters[j].enable != 0)
                    {
                        FilterRcosine c1 = Filters[j] as FilterRcosine;
                        if (c1 != null)
                        {
                            b = b + c1.CalcMageAtW(power);
                        }
                    }
                }
                history[n] += new Complex(b, a);
                history[FFT_num - n - 1] += new Complex(b, a);
            }
            for (var n = 0; n < FFT_num; n++)
            {
                //移除延时
                w = n * step * fs;
                a = 0;
                a += history[n].Imag;
                // Adds the linear phase −2π·f·F_delay, where f = n·fs/FFT_num Hz.
                a += -2 * Math.PI * w * F_delay;
                // The % operator keeps the sign of its left operand, so this leaves a in (−2π,
                // 2π); the two checks below then shift it into [−π, π].
                a %= 2.0f * Math.PI;
                if (a > Math.PI)
                {
                    a -= 2.0f * Math.PI;
                }
                if (a < -Math.PI)
                {
                    a += 2.0f * Math.PI;
                }
                // Converts dB to linear magnitude. For example, +6 dB becomes 10^0.3 ≈ 1.995.
                history[n].Real = Math.Pow(10, history[n].Real * 0.05);
                history[n].Imag = wrap ? a : 0;
                // Real and Imag now hold magnitude and angle, and ToCartesian replaces them. Only
                // after this step does the array hold a spectrum ready for the inverse DFT.
                history[n] = history[n].ToCartesian();
            }
            // DFT 滤波器IDFT系数  
            DFT(history, frequency, FFT_num, -1);
            // wrap is always true here, so the phase kept above is used and this half swap is
            // skipped.
            if (!wrap)
            {
                for (var n = 0; n < FFT_num / 2; n++)
                {
                    var tep = frequency[n];
                    frequency[n] = frequency[FFT_num / 2 + n];
                    frequency[FFT_num / 2 + n] = tep;
                }
            }
            for (var n = 0; n < FFT_num; n++)
            {
                hn[n] = frequency[n].Real;
            }
        }

        /// <summary>
        /// Designs a zero-phase equaliser from p[0..4] by frequency sampling; p needs at least five
        /// entries. The target gain in dB is piecewise linear against ln(frequency). It starts at 0
        /// dB, reaches p[0] on 840–1580 Hz, p[1] on 1780–4200 Hz, p[2] on 6090–10000 Hz and p[3]
        /// above 14250 Hz, with straight ramps between those flats. The response of p[4].ABshow is
        /// then added.
        /// </summary>
        public static void CalcHn(ref double[] hn, int fs, FirDescribe[] p)
        {
            int N = hn.Length;
            var Hr_point = new double[N];
            var real_a = new double[N];
            var imgin_a = new double[N];
            var X_point = new double[N];
            var History = new double[N];
            double dbfi, dbfj, dbfk, dbfi2, dbfk2, gain, w;
            var XL = new double[8];
            var YL = new double[8];
            var KL = new double[8];
            XL[0] = Math.Log(465.0);
            XL[1] = Math.Log(840.0);
            XL[2] = Math.Log(1580.0);
            XL[3] = Math.Log(1780.0);
            XL[4] = Math.Log(4200.0);
            XL[5] = Math.Log(6090.0);
            XL[6] = Math.Log(10000.0);
            XL[7] = Math.Log(14250.0);
            YL[0] = 0;
            YL[1] = p[0].enable == 0 ? 0.0f : p[0].gain;
            YL[2] = p[0].enable == 0 ? 0.0f : p[0].gain;
            YL[3] = p[1].enable == 0 ? 0.0f : p[1].gain;
            YL[4] = p[1].enable == 0 ? 0.0f : p[1].gain;
            YL[5] = p[2].enable == 0 ? 0.0f : p[2].gain;
            YL[6] = p[2].enable == 0 ? 0.0f : p[2].gain;
            YL[7] = p[3].enable == 0 ? 0.0f : p[3].gain;
            // Slopes are needed only for the four ramp segments; the flat segments use the
            // even-indexed KL entries' neighbours directly, and the odd-indexed KL entries stay 0.
            KL[0] = (YL[1] - YL[0]) / (XL[1] - XL[0]);
            KL[2] = (YL[3] - YL[2]) / (XL[3] - XL[2]);
            KL[4] = (YL[5] - YL[4]) / (XL[5] - XL[4]);
            KL[6] = (YL[7] - YL[6]) / (XL[7] - XL[6]);

            // If all five entries are disabled, hn becomes a single unit tap at index N−1 instead
            // of a designed response.
            if (p[0].enable == 0 && p[1].enable == 0 && p[2].enable == 0 && p[3].enable == 0 && p[4].enable == 0)
            {
                for (var i = 0; i < N; i++)
                {
                    hn[i] = 0.0;
                }
                hn[N - 1] = 1.0;
                return;
            }

            for (var i = 0; i < (N + 1) / 2; i++)
            {
                // The frequency of bin i in Hz. Bin 0 gives ln 0 = −infinity, which falls to the
                // final else and gets 0 dB. With N = 1024 and fs = 48000, bin 100 is 4687.5 Hz and
                // lies on the ramp between 4200 and 6090 Hz.
                w = 1.0 * i / N * fs;
                dbfi = Math.Log(w);

                if (dbfi > XL[7])
                {
                    dbfk = YL[7];
                }
                else if (dbfi > XL[6])
                {
                    dbfk = YL[6] + (dbfi - XL[6]) * KL[6];
                }
                else if (dbfi > XL[5])
                {
                    dbfk = YL[5];
                }
                else if (dbfi > XL[4])
                {
                    dbfk = YL[4] + (dbfi - XL[4]) * KL[4];
                }
                else if (dbfi > XL[3])
                {
                    dbfk = YL[3];
                }
                else if (dbfi > XL[2])
                {
                    dbfk = YL[2] + (dbfi - XL[2]) * KL[2];
                }
                else if (dbfi > XL[1])
                {
                    dbfk = YL[1];
                }
                else if (dbfi > XL[0])
                {
                    dbfk = YL[0] + (dbfi - XL[0]) * KL[0];
                }
                else
                {
                    dbfk = YL[0];
                }
                // The p[4] response is evaluated with the frequency normalised by a fixed 96000,
                // not by fs.
                Complex XA = WaveFltr.CalcMageAtW(2.0d * Math.PI * w / 96000.0d, p[4].ABshow);
                dbfk = dbfk + Math.Log10(XA.Modul) * 20.0f;
                gain = Math.Pow(10.0, dbfk * 0.05);
                Hr_point[i] = gain;
                Hr_point[N - i - 1] = Hr_point[i];

                var fgain = gain * 1.0;
                var fphase = gain * 0.0;
                // The target spectrum is real, symmetric about index (N−1)/2 and has zero
                // imaginary part, so its inverse transform is a real, symmetric impulse response.
                real_a[i] = real_a[N - i - 1] = fgain;
                X_point[i] = X_point[N - i - 1] = fphase;
            }
            // The real output overwrites Hr_point, replacing the gains written in the loop; the
            // imaginary output goes to imgin_a.
            DFTParallel(real_a, X_point, Hr_point, imgin_a, N, -1);
            // Circular shift by N/2, which moves the impulse response from the two ends of the
            // array to its middle before it is copied into hn.
            for (var i = 0; i < N / 2; i++)
            {
                var temp = Hr_point[i];
                Hr_point[i] = Hr_point[N / 2 + i];
                Hr_point[N / 2 + i] = temp;
            }
            Array.Copy(Hr_point, 0, hn, 0, N);	    //经过IDFT后得到的系数即为FIR滤波器，用于滤波	
        }

        //创建滤波器
        public static void CalcHn(ref double[] hn, int fs, OutPrePara para)
        {
            FirDescribe[] p = para.FdArry;
            int N = hn.Length;
            var Hr_point = new double[N];
            var real_a = new double[N];
            var imgin_a = new double[N];
            var X_point = new double[N];
            var History = new double[N];
            double dbfi, dbfk, gain;
            var XL = new double[8];
            var YL = new double[8];
            var KL = new double[8];
            XL[0] = Math.Log10(465);
            XL[1] = Math.Log10(840);
            XL[2] = Math.Log10(1580);
            XL[3] = Math.Log10(1780);
            XL[4] = Math.Log10(4200);
            XL[5] = Math.Log10(6090);
            XL[6] = Math.Log10(10000);
            XL[7] = Math.Log10(14250);
            YL[0] = 0;
            YL[1] = p[0].enable == 0 ? 0.0f : p[0].gain;
            YL[2] = p[0].enable == 0 ? 0.0f : p[0].gain;
            YL[3] = p[1].enable == 0 ? 0.0f : p[1].gain;
            YL[4] = p[1].enable == 0 ? 0.0f : p[1].gain;
            YL[5] = p[2].enable == 0 ? 0.0f : p[2].gain;
            YL[6] = p[2].enable == 0 ? 0.0f : p[2].gain;
            YL[7] = p[3].enable == 0 ? 0.0f : p[3].gain;
            KL[0] = (YL[1] - YL[0]) / (XL[1] - XL[0]);//每增加1/X倍 增加多少db
            KL[2] = (YL[3] - YL[2]) / (XL[3] - XL[2]);
            KL[4] = (YL[5] - YL[4]) / (XL[5] - XL[4]);
            KL[6] = (YL[7] - YL[6]) / (XL[7] - XL[6]);

            // Factor only counts when it is enabled and its gain is above 1. For example, a gain
            // of 2 gives boostDb ≈ 6.02 dB.
            double boostDb = para.Factor.enable == 1 && para.Factor.gain > 1 ? 20.0 * Math.Log10(para.Factor.gain) : 0;
            // Below log10(1000) = 3 the full boost applies. freqInfo[1] simplifies to 3 +
            // boostDb/10, the point where the boost has fallen to 0; with boostDb ≈ 6.02 that is
            // 10^3.602 ≈ 4000 Hz.
            double[] freqInfo = new double[2] { Math.Log10(1000d), (-boostDb - 30) / -10d };

            // The unit-tap shortcut also requires that Factor adds no boost.
            if (p[0].enable == 0 && p[1].enable == 0 && p[2].enable == 0 && p[3].enable == 0 && p[4].enable == 0 && (para.Factor.enable == 0 || para.Factor.gain <= 1))
            {
                for (var i = 0; i < N; i++)
                {
                    hn[i] = 0.0;
                }
                hn[N - 1] = 1.0;
                return;
            }

            for (var i = 0; i < (N + 1) / 2; i++)
            {
                var w = i * 1.0d / N * fs;
                dbfi = Math.Log10(w);

                if (dbfi > XL[7])
                {
                    dbfk = YL[7];
                }
                else if (dbfi > XL[6])
                {
                    dbfk = YL[6] + (dbfi - XL[6]) * KL[6];
                }
                else if (dbfi > XL[5])
                {
                    dbfk = YL[5];
                }
                else if (dbfi > XL[4])
                {
                    dbfk = YL[4] + (dbfi - XL[4]) * KL[4];
                }
                else if (dbfi > XL[3])
                {
                    dbfk = YL[3];
                }
                else if (dbfi > XL[2])
                {
                    dbfk = YL[2] + (dbfi - XL[2]) * KL[2];
                }
                else if (dbfi > XL[1])
                {
                    dbfk = YL[1];
                }
                else if (dbfi > XL[0])
                {
                    dbfk = YL[0] + (dbfi - XL[0]) * KL[0];
                }
                else
                {
                    dbfk = YL[0];
                }
                Complex XA = WaveFltr.CalcMageAtW(2.0d * Math.PI * w / 96000.0d, p[4].ABshow);
                dbfk += Math.Log10(XA.Modul) * 20.0d;
                // Between 1 kHz and freqInfo[1] the added amount boostDb + 30 − 10·log10(f) falls
                // by 10 dB per decade. It equals boostDb at 1 kHz and 0 at freqInfo[1]; at 2000 Hz
                // with boostDb ≈ 6.02 it is about 3.01 dB.
                if (dbfi < freqInfo[0])
                {
                    //增加低频
                    dbfk += boostDb;
                }
                else if (dbfi < freqInfo[1])
                {
                    //增加低频
                    dbfk += boostDb + (dbfi * -10 + 30);
                }
                gain = Math.Pow(10.0, dbfk * 0.05);
                Hr_point[i] = gain;
                Hr_point[N - i - 1] = Hr_point[i];

                var fgain = gain * 1.0;
                var fphase = gain * 0.0;
                real_a[i] = real_a[N - i - 1] = fgain;
                X_point[i] = X_point[N - i - 1] = fphase;
            }
            // Same inverse transform and half swap as in the FirDescribe overload, but run on a
            // single thread.
            DFT(real_a, X_point, Hr_point, imgin_a, N, -1);
            for (var i = 0; i < N / 2; i++)
            {
                var temp = Hr_point[i];
                Hr_point[i] = Hr_point[N / 2 + i];
                Hr_point[N / 2 + i] = temp;
            }
            Array.Copy(Hr_point, 0, hn, 0, N);	    //经过IDFT后得到的系数即为FIR滤波器，用于滤波	
        }
    }
}
