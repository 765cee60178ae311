/*
 * Computes filter frequency responses on a fixed log-spaced frequency grid and turns them into
 * polyline points for plotting. The CalcGain and CalcHLCGain overloads fill gain_ (dB) and phase
 * (radians) with PictureBoxFilter.xnum + 1 samples from PictureBoxFilter.FrequStar to FrequStop,
 * and set enable and/or region. They get these values either by evaluating IIR or FIR transfer
 * functions or by drawing piecewise-linear curves. CalcCurveMage must run afterwards to map those
 * arrays onto co's axes in gain_Line and phaseLine, with region choosing how the gain outline is
 * closed. CalcCurveTaps separately plots FIR taps on pt, and GetGainAtLnF reads the kcAM model
 * built by the combined contour/zoom overload.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SyveTro;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 波形信息，仅用于可视化，数据不实时更新
    /// </summary>
    public class WaveFltr
    {
        /// <summary>
        /// Supplies the axis limits and curve size that CalcCurveMage reads; it stays null when the
        /// constructor is given null, and CalcCurveMage cannot run then.
        /// </summary>
        private PictureBoxFilter co;
        /// <summary>
        /// Read only by CalcCurveTaps and assigned only by the two-argument constructor.
        /// </summary>
        private PictureBoxFir pt;
        /// <summary>
        /// Pixel points of the gain curve, rebuilt by CalcCurveMage; when region is 1 or 2, two
        /// extra corner points close the outline.
        /// </summary>
        public List<PointF> gain_Line = new List<PointF>();
        /// <summary>
        /// Pixel points of the phase curve; CalcCurveMage always appends two points along the 0°
        /// row.
        /// </summary>
        public List<PointF> phaseLine = new List<PointF>();
        public List<PointF> Taps = new List<PointF>();
        /// <summary>
        /// Set by most overloads from the source filter's enable flag; while it is false,
        /// CalcCurveMage returns at once and the previous lines stay as they were.
        /// </summary>
        public bool enable;
        public bool enable_gain;
        public bool enable_phas;
        public bool enable_taps;
        /// <summary>
        /// Selects how CalcCurveMage closes the gain outline: 1 runs back along the 0 dB row, 2
        /// runs along the bottom edge, and any other value leaves it open. 0 is used for all-pass
        /// filters and raw coefficients.
        /// </summary>
        public int region;
        /// <summary>
        /// Created on first use by CalcGain(FilterLFContour, FilterZoomFactor); GetGainAtLnF needs
        /// it to exist.
        /// </summary>
        protected KCAM kcAM;
        /// <summary>
        /// Gain in dB at each grid point. It is reallocated only when the point count changes, so
        /// the same array is reused across calls, and CalcHLCGain reads it directly from other
        /// instances.
        /// </summary>
        public double[] gain_;
        /// <summary>
        /// Phase per grid point in radians; CalcCurveMage converts it to degrees with phase / π ·
        /// 180.
        /// </summary>
        public double[] phase;
        /// <summary>
        /// CalcCurveMage needs a non-null c, and CalcCurveTaps needs the other constructor because
        /// pt stays unassigned here.
        /// </summary>
        public WaveFltr(PictureBoxFilter c)
        {
            enable = false;
            region = 0;
            if (c != null) this.co = c;
        }
        /// <summary>
        /// A null argument leaves the matching field unassigned.
        /// </summary>
        public WaveFltr(PictureBoxFilter c, PictureBoxFir t)
        {
            enable = false;
            region = 0;
            if (c != null) this.co = c;
            if (t != null) this.pt = t;
        }

        /// <summary>
        /// Fills hn with FIR coefficients for fir: a Hamming-windowed design from FirAlgorithm for
        /// enabled filters, or a plain delay for disabled ones.
        /// </summary>
        private void CalcHn(ref Fir fir, ref double[] hn)
        {
            // Design always uses 96 kHz, whatever fs the caller of CalcGain(ref Fir, ...) plots
            // with.
            int fs = 96000;
            int Count = fir.Count;
            // hn is passed by ref because it is replaced whenever its length differs from
            // fir.Count; a caller's array of another size is discarded.
            if (hn == null || hn.Length != Count) hn = new double[Count];

            // A disabled filter becomes a single 1 in the last tap: a pure delay with 0 dB
            // magnitude across the band. Count must be at least 1.
            if(fir.enable ==0 )
            {
                for (int i = 0; i < Count; i++) hn[i] = 0;
                hn[Count - 1] = 1;
                return;
            }

            // High- and low-pass designs pass f0 as both band edges.
            if (fir.code == FIRcode.HighPass || fir.code == FIRcode.LowPass)
            {
                //calculate coefficient of FIR
                FirAlgorithm.Unit_Impulse_Response(Count, fir.code, WindowsName.Hamming,
                    ref hn, 1, fs, (int)fir.f0, (int)fir.f0);
            }
            else
            {
                // Other codes use a band one decade wide whose lower edge is f0 clamped to 20–2000
                // Hz and truncated to an integer. For example, f0 = 500.7 gives a lower edge of
                // 500 Hz and an upper edge ten times higher, while f0 = 10 is raised to 20 Hz.
                double f1 = (fir.f0 > 20f) ? (int)fir.f0 : 20;
                f1 = (fir.f0 < 2000f) ? f1 : 2000;
                double f2 = Math.Pow(10, Math.Log10(f1) + 1);

                FirAlgorithm.Unit_Impulse_Response(Count, fir.code,
                    WindowsName.Hamming, ref hn, 1, fs, (int)f1, (int)f2);
            }
        }
        /// <summary>
        /// Evaluates B/A at e^jw with plain doubles, using gb as the numerator and ga as the
        /// denominator. Both polynomials in e^-jw are summed by Horner's rule from the highest
        /// coefficient down, and the quotient is then formed as B·conj(A)/|A|², matching the public
        /// CalcMageAtW. A denominator of zero at w makes N zero and yields infinite or NaN parts.
        /// </summary>
        private Complex CalcMageAtW1(double w, double[] ga, double[] gb)
        {
            // These are the real and imaginary parts of e^-jw, the unit delay on the unit circle.
            double cosw = Math.Cos(-w);
            double sinw = Math.Sin(-w);
            double temp;
            double x0, x1, y0, y1, x, y, N;
            double x10 = 0, y10 = 0;
            double x01 = 0, y01 = 0;
            for (int i = gb.Length - 1; i > 0; i--)
            {
                temp = x10;
                y = y10;
                // Adds the real coefficient to the real part only, then rotates by e^-jw as a
                // complex product.
                x10 = (temp + gb[i]) * cosw - y * sinw;
                y10 = (temp + gb[i]) * sinw + y * cosw;
            }
            for (int i = ga.Length - 1; i > 0; i--)
            {
                temp = x01;
                y = y01;
                x01 = (temp + ga[i]) * cosw - y * sinw;
                y01 = (temp + ga[i]) * sinw + y * cosw;
            }
            x10 += gb[0];
            x01 += ga[0];
            // x0 + j·y0 is conj(A)·B and N is |A|², so dividing both by N gives B/A.
            x0 = x01 * x10 + y01 * y10;
            y0 = x01 * y10 - y01 * x10;
            N = x01 * x01 + y01 * y01;
            x1 = x0 / N;
            y1 = y0 / N;
            return new Complex(x1, y1);
        }
        /// <summary>
        /// z变换，计算传递函数在复频域内的值
        /// </summary>
        /// <param name="w">角频率</param>
        /// <param name="ga">输出序列系数a</param>
        /// <param name="gb">输入序列系数b</param>
        public static Complex CalcMageAtW(double w, double[] ga, double[] gb)
        {
            // Z is e^-jw, so the loops build Σ gb[i]·Z^i and Σ ga[i]·Z^i. With three coefficients
            // the numerator is (gb[2]·Z + gb[1])·Z + gb[0]. Index 0 is added after the loops, so
            // each array needs at least one element.
            Complex Z = new Complex(Math.Cos(w), -Math.Sin(w));
            Complex Y = new Complex(0, 0);
            Complex X = new Complex(0, 0);
            for (int i = gb.Length - 1; i > 0; i--)
            {
                X = (X + gb[i]) * Z;
            }
            for (int i = ga.Length - 1; i > 0; i--)
            {
                Y = (Y + ga[i]) * Z;
            }
            Y = Y + ga[0];
            X = X + gb[0];
            // ga[0] scales the whole denominator; it is not assumed to be 1.
            Y = X / Y;
            return Y;
        }

        /// <summary>
        /// Biquad in a packed five-value layout: ba[0..2] are the numerator coefficients and ba[3],
        /// ba[4] the denominator coefficients of Z and Z², with the leading denominator coefficient
        /// fixed at 1. The result is (ba[0] + ba[1]·Z + ba[2]·Z²)/(1 + ba[3]·Z + ba[4]·Z²) with Z =
        /// e^-jw, so ba needs at least five entries.
        /// </summary>
        public static Complex CalcMageAtW(double w, double[] ba)
        {
            Complex Z = new Complex(Math.Cos(w), -Math.Sin(w));
            Complex Y = new Complex(0, 0);
            Complex X = (((new Complex(0, 0) + ba[2]) * Z) + ba[1]) * Z + ba[0];
            Y = (Y + ba[4]) * Z;
            Y = (Y + ba[3]) * Z;
            Y = Y + 1;

            Y = X / Y;
            return Y;
        }
        /// <summary>
        /// Cascade of sections: the complex responses multiply, starting from 1, so an empty array
        /// gives 0 dB and zero phase.
        /// </summary>
        public static Complex CalcMageAtW(double w, HLPab[] ab)
        {
            Complex Y = new Complex(1, 0);
            for (int i = 0; i < ab.Length; i++)
            {
                Y *= CalcMageAtW(w, ab[i].a, ab[i].b);
            }
            return Y;
        }
        /// <summary>
        /// Samples one transfer function on the plot grid. Point i lies at 10^(log10 FrequStar +
        /// i·step), where step is the log range divided by xnum, so i = 0 is FrequStar and i = xnum
        /// is FrequStop. Each frequency becomes w = 2πF/96000, and the magnitude is stored as
        /// 20·log10|H|.
        /// </summary>
        private void CalcGainPhase(double[] ga, double[] gb)
        {
            int fs = 96000;
            double F;//真实频率
            
            int xnum = PictureBoxFilter.xnum + 1;
            if (gain_ == null || gain_.Length != xnum) gain_ = new double[xnum];
            if (phase == null || phase.Length != xnum) phase = new double[xnum];

            double IN1 = Math.Log10(PictureBoxFilter.FrequStar);
            double IN2 = Math.Log10(PictureBoxFilter.FrequStop);
            double xStep = (IN2 - IN1) / PictureBoxFilter.xnum;
            double x;

            for(int i = 0; i < xnum; i++)
            {
                        x = IN1 + xStep * i;
                        F = Math.Pow(10, x);
                        Complex y = CalcMageAtW(2 * Math.PI * F / fs, ga, gb);
                        // A magnitude of exactly zero on a grid point gives negative infinity
                        // here.
                        gain_[i] = Math.Log10(y.Modul) * 20;
                        phase[i] = y.Angle;
            }
        }
        /// <summary>
        /// Treats Ftarry[index] to Ftarry[index + 5] as one cascade. Adding their dB gains equals
        /// the dB of the product of magnitudes, and the phases are added without wrapping;
        /// CalcCurveMage folds them into its display range later. Ftarry needs at least index + 6
        /// entries.
        /// </summary>
        private void CalcGainPhase(Filter[] Ftarry,int index)
        {
            int fs = 96000;
            double F;//真实频率

            int xnum = PictureBoxFilter.xnum + 1;
            if (gain_ == null || gain_.Length != xnum) gain_ = new double[xnum];
            if (phase == null || phase.Length != xnum) phase = new double[xnum];

            double IN1 = Math.Log10(PictureBoxFilter.FrequStar);
            double IN2 = Math.Log10(PictureBoxFilter.FrequStop);
            double xStep = (IN2 - IN1) / PictureBoxFilter.xnum;
            double x;
            double gain;
            double phse;

            for (int i = 0; i < xnum; i++)
            {
                x = IN1 + xStep * i;
                F = Math.Pow(10, x);
                double W = 2 * Math.PI * F / fs;
                gain = 0;
                phse = 0;
                for (int j = index; j < index + 6; j++)
                {
                    Complex y = CalcMageAtW(W, Ftarry[j].ABshow.a, Ftarry[j].ABshow.b);
                    gain += Math.Log10(y.Modul) * 20;
                    phse += y.Angle;
                }
                gain_[i] = (gain);
                phase[i] = phse;
            }
        }
        /// <summary>
        /// Same cascade sum over every section of ab; the accumulated phase may leave ±π and is
        /// wrapped only when plotted.
        /// </summary>
        private void CalcGainPhase(HLPab[] ab)
        {
            int fs = 96000;
            double F;//真实频率
            double W;//角频率

            int xnum = PictureBoxFilter.xnum + 1;
            if (gain_ == null || gain_.Length != xnum) gain_ = new double[xnum];
            if (phase == null || phase.Length != xnum) phase = new double[xnum];

            double IN1 = Math.Log10(PictureBoxFilter.FrequStar);
            double IN2 = Math.Log10(PictureBoxFilter.FrequStop);
            double xStep = (IN2 - IN1) / PictureBoxFilter.xnum;
            double x;
            double gain;
            double phse;

            for (int i = 0; i < xnum; i++)
            {
                x = IN1 + xStep * i;
                F = Math.Pow(10, x);
                W = 2 * Math.PI * F / fs;
                gain = 0;
                phse = 0;
                for (int j = 0; j < ab.Length; j++)
                {
                    Complex y = CalcMageAtW(W, ab[j].a, ab[j].b);
                    gain += Math.Log10(y.Modul) * 20;
                    phse += y.Angle;
                }
                gain_[i] = (gain);
                phase[i] = phse;
            }
        }
        /// <summary>
        /// Draws a single band as straight segments in log frequency, not from a filter: 0 dB, a
        /// rise to the band gain, a plateau, then either a fall back to 0 dB or a hold at the gain.
        /// </summary>
        private void CalcGainPhase(FirDescribe p)
        {
            int fs = 96000;
            double F;//真实频率
            double W;//角频率

            int xnum = PictureBoxFilter.xnum + 1;
            if (gain_ == null || gain_.Length != xnum) gain_ = new double[xnum];
            if (phase == null || phase.Length != xnum) phase = new double[xnum];

            double IN1 = Math.Log10(PictureBoxFilter.FrequStar);
            double IN2 = Math.Log10(PictureBoxFilter.FrequStop);
            double xStep = (IN2 - IN1) / PictureBoxFilter.xnum;
            double x;
            double[] F1 = new double[4];
            double[] g1 = new double[4];
            double[] k = new double[4];
            int i = 0;
            // Picks the FixedF row whose first column equals p.f0; columns 1–4 of that row are the
            // four corner frequencies, used as log10 values.
            for (i = 0; i < 4; i++) if (p.f0 == FirDescribe.FixedF[i, 0]) break;
            F1[0] = Math.Log10(FirDescribe.FixedF[i, 1]);
            F1[1] = Math.Log10(FirDescribe.FixedF[i, 2]);
            F1[2] = Math.Log10(FirDescribe.FixedF[i, 3]);
            F1[3] = Math.Log10(FirDescribe.FixedF[i, 4]);
            g1[0] = 0;
            // A disabled band draws flat at 0 dB because both plateau levels become 0.
            g1[1] = (p.enable == 0) ? 0 : p.gain;
            g1[2] = (p.enable == 0) ? 0 : p.gain;
            // The first three rows ramp back to 0 dB above the third corner. The fourth row keeps
            // its gain to the top of the range, because g1[3] equals g1[2] and k[2] becomes 0.
            g1[3] = (i < 3) ? 0 : g1[2];

            // Slopes in dB per decade for the rising edge (corners 0–1) and the falling edge
            // (corners 2–3); the plateau between them needs none.
            k[0] = (g1[1] - g1[0]) / (F1[1] - F1[0]);
            k[2] = (g1[3] - g1[2]) / (F1[3] - F1[2]);

            for (int k1 = 0; k1 < xnum; k1++)
            {
                x = IN1 + xStep * k1;
                F = Math.Pow(10, x);
                W = 2 * Math.PI * F / fs;
                // Tests run from the top corner down, so each x lands in exactly one segment.
                // Example: with a 6 dB gain, a point halfway in log frequency between the first
                // two corners gets 0 + k[0]·(half the span) = 3 dB.
                if (x > F1[3])
                {
                    gain_[k1] = g1[3];

                }
                else if (x > F1[2])
                {
                    gain_[k1] = g1[2] + k[2] * (x - F1[2]);
                }
                else if (x > F1[1])
                {
                    gain_[k1] = g1[1];
                }
                else if (x > F1[0])
                {
                    gain_[k1] = g1[0] + k[0] * (x - F1[0]);
                }
                else
                {
                    gain_[k1] = g1[0];
                }

                phase[k1] = 0;
            }
        }
        /// <summary>
        /// Draws the band with real IIR filters: filterAir and the multi-section filter2, whose
        /// parameters are each computed as p.gain·k + c from their KC values. Four sections of
        /// filter2 and the one of filterAir are stored in p.ABshow, and their summed response fills
        /// gain_ and phase.
        /// </summary>
        private void CalcGainPhase(FirDescribe p,string code)
        {
            int fs = 96000;
            Filter filterAir = new Filter();
            FilterHLC2 filter2 = new FilterHLC2(1);

            // When p is disabled, both filters keep their freshly constructed settings before
            // CalcAB runs.
            if (p.enable != 0)
            {
                // Two sets of line coefficients split the gain range at 7.5. For gain 5: air f0 =
                // 5·(-451.846) + 15859.23 ≈ 13600 Hz, q ≈ 1.0, gain 5; filter2 f0 ≈ 20357 Hz with
                // slope 24.
                if (p.gain < 7.5f)
                {
                    KC air_f0 = new KC(-451.846161f, 15859.23f);
                    KC air_q = new KC(-0.035076924f, 1.175384641f);
                    KC air_gain = new KC(1, 0);
                    filterAir.enable = p.enable;
                    filterAir.code = 0;
                    filterAir.f0 = (float)(p.gain * air_f0.k + air_f0.c);
                    filterAir.q = (float)(p.gain * air_q.k + air_q.c);
                    filterAir.gain = (float)(p.gain * air_gain.k + air_gain.c);

                    KC mbc_f0 = new KC(-1410.769287f, 27410.76953f);
                    KC mbc_slope = new KC(0, 24);
                    filter2.enable = p.enable;
                    filter2.code = 0;
                    filter2.f0 = (float)(p.gain * mbc_f0.k + mbc_f0.c);
                    filter2.slope = (float)(p.gain * mbc_slope.k + mbc_slope.c);
                    // Rounds a non-negative slope to the nearest multiple of 6 by adding 3 and
                    // truncating: 26 becomes 24 and 27 becomes 30.
                    filter2.slope = (int)(filter2.slope + 3) / 6 * 6;
                }
                else
                {
                    KC air_f0 = new KC(-454.6666565f, 16202);
                    KC air_q = new KC(-0.039599999f, 1.184000015f);
                    KC air_gain = new KC(0.73333334922027588f, 2f);
                    filterAir.enable = p.enable;
                    filterAir.code = 0;
                    filterAir.f0 = (float)(p.gain * air_f0.k + air_f0.c);
                    filterAir.q = (float)(p.gain * air_q.k + air_q.c);
                    filterAir.gain = (float)(p.gain * air_gain.k + air_gain.c);

                    KC mbc_f0 = new KC(-869.3333130f, 23350);
                    KC mbc_slope = new KC(1.599999981f, 12);
                    filter2.enable = p.enable;
                    filter2.code = 0;
                    filter2.f0 = (float)(p.gain * mbc_f0.k + mbc_f0.c);
                    filter2.slope = (float)(p.gain * mbc_slope.k + mbc_slope.c);
                    // Adding 5 before truncating rounds up anything at least 1 above a multiple of
                    // 6. With gain 10 the slope 1.6·10 + 12 = 28 becomes 30.
                    filter2.slope = (int)(filter2.slope + 5) / 6 * 6;
                }

            }
            DspAlgorithm.CalcAB(filterAir, fs);
            DspAlgorithm.CalcAB(filter2, fs);
            // Five slots are needed: four taken from filter2 and then one from filterAir.
            if (p.ABshow == null)
            {
                p.ABshow = new HLPab[5];
            }
            p.ABshow[0] = filter2.ABshow[0];
            p.ABshow[1] = filter2.ABshow[1];
            p.ABshow[2] = filter2.ABshow[2];
            p.ABshow[3] = filter2.ABshow[3];
            p.ABshow[4] = filterAir.ABshow;

            CalcGainPhase(p.ABshow);
        }
        /// <summary>
        /// Draws four bands as one chain of straight segments in log frequency, each band rising
        /// from the previous level to its own gain and then holding it.
        /// </summary>
        private void CalcGainPhase(FirDescribe[] p)
        {
            int fs = 96000;
            double F;//真实频率
            double W;//角频率

            int xnum = PictureBoxFilter.xnum + 1;
            if (gain_ == null || gain_.Length != xnum) gain_ = new double[xnum];
            if (phase == null || phase.Length != xnum) phase = new double[xnum];

            double IN1 = Math.Log10(PictureBoxFilter.FrequStar);
            double IN2 = Math.Log10(PictureBoxFilter.FrequStop);
            double xStep = (IN2 - IN1) / PictureBoxFilter.xnum;
            double x;
            // Ten log10 corners, taken in order: the first two corners of each of the four bands,
            // then the last two of the fourth band. The binary search below relies on them rising.
            double[] F1 = new double[10] { Math.Log10(FirDescribe.FixedF[0, 1]), Math.Log10(FirDescribe.FixedF[0, 2]),
                     Math.Log10(FirDescribe.FixedF[1, 1]), Math.Log10(FirDescribe.FixedF[1, 2])
                    ,Math.Log10(FirDescribe.FixedF[2, 1]), Math.Log10(FirDescribe.FixedF[2, 2])
                    ,Math.Log10(FirDescribe.FixedF[3, 1]), Math.Log10(FirDescribe.FixedF[3, 2])
                    ,Math.Log10(FirDescribe.FixedF[3, 3]),Math.Log10(FirDescribe.FixedF[3, 4])};
            // Levels at those corners: 0 at the start, then each band's gain twice (0 if that band
            // is disabled). g1[9] copies g1[8], so the curve stays at the fourth band's gain to
            // the end.
            double[] g1 = new double[10] { 0, (p[0].enable == 0) ? 0 : p[0].gain, (p[0].enable == 0) ? 0 : p[0].gain,
                                 (p[1].enable == 0) ? 0 : p[1].gain, (p[1].enable == 0) ? 0 : p[1].gain,
                                 (p[2].enable == 0) ? 0 : p[2].gain, (p[2].enable == 0) ? 0 : p[2].gain,
                                 (p[3].enable == 0) ? 0 : p[3].gain, (p[3].enable == 0) ? 0 : p[3].gain, 0 };
            g1[9] = g1[8];
            // Only even segments get a slope; odd entries stay 0 and hold the previous band flat.
            // With gains 3, 6, 0 and -4 the curve goes 0→3 dB, flat 3, ramp to 6, flat 6, ramp to
            // 0, flat 0, ramp to -4, then stays at -4.
            double[] k = new double[10];
            int n = 0;

            k[0] = (g1[1] - g1[0]) / (F1[1] - F1[0]);
            k[2] = (g1[3] - g1[2]) / (F1[3] - F1[2]);
            k[4] = (g1[5] - g1[4]) / (F1[5] - F1[4]);
            k[6] = (g1[7] - g1[6]) / (F1[7] - F1[6]);
            k[8] = (g1[9] - g1[8]) / (F1[9] - F1[8]);

            for (int i = 0; i < xnum; i++)
            {
                x = IN1 + xStep * i;
                F = Math.Pow(10, x);
                W = 2 * Math.PI * F / fs;
                // Points outside the outer corners take the end levels directly; interpolation
                // runs only strictly inside them.
                if (x <= F1[0]) gain_[i] = g1[0];
                if (x >= F1[9]) gain_[i] = g1[9];
                // Binary search that keeps F1[left] ≤ x < F1[right] and stops when the two are
                // neighbours, so left is the segment index. For x between corners 4 and 5: mid 4
                // sets left = 4, mid 6 sets right = 6, and mid 5 sets right = 5.
                int left = 0, right = 9, mid;
                do
                {
                    mid = (left + right) >> 1;
                    if (x >= F1[mid]) left = mid;
                    if (x < F1[mid]) right = mid;
                } while (left + 1 != right);
                n = (int)left;
                if (x > F1[0] && x < F1[9]) gain_[i] = (g1[n] + k[n] * (x - F1[n]));

                phase[i] = 0;
            }
        }
        /// <summary>
        /// Uses the filter's precomputed ABshow coefficients. All-pass codes get region 0 (open
        /// outline), shelving and boost/cut codes get region 1 (filled against 0 dB), and every
        /// other code gets region 2 (filled to the bottom edge).
        /// </summary>
        public void CalcGain(Filter p)
        {
            enable = p.enable == 1;
            CalcGainPhase(p.ABshow.a, p.ABshow.b);
            switch ((PEQcode)p.code)
            {
                case PEQcode.All_Pass:
                case PEQcode.All_Pass1st:
                    region = 0;
                    break;
                case PEQcode.LowShelving:
                case PEQcode.HighShelving:
                case PEQcode.Peaking:
                case PEQcode.BaseBoost:
                case PEQcode.BaseCut:
                case PEQcode.TrebleBoost:
                case PEQcode.TrebleCut:
                    region = 1;
                    break;
                default:
                    region = 2;
                    break;
            }
        }
        /// <summary>
        /// Uses the same region mapping, chosen by highFilter.code, but the curve is the cascade of
        /// the six filters starting at FtArry[index].
        /// </summary>
        public void CalcGain(FilterHigh highFilter, Filter[] FtArry, int index)
        {
            enable = highFilter.enable == 1;
            CalcGainPhase(FtArry, index);
            switch ((PEQcode)highFilter.code)
            {
                case PEQcode.All_Pass:
                case PEQcode.All_Pass1st:
                    region = 0;
                    break;
                case PEQcode.LowShelving:
                case PEQcode.HighShelving:
                case PEQcode.Peaking:
                case PEQcode.BaseBoost:
                case PEQcode.BaseCut:
                case PEQcode.TrebleBoost:
                case PEQcode.TrebleCut:
                    region = 1;
                    break;
                default:
                    region = 2;
                    break;
            }
        }
        /// <summary>
        /// This grid is built in log2 of frequency; since only the base changes, the points are the
        /// same frequencies as the log10 grid. Each x passed to p.CalcMageAtW is log2 of that
        /// frequency, and the returned value is stored as the gain without a 20·log10 step.
        /// p.CalcFandW runs before the sampling loop.
        /// </summary>
        public void CalcGain(FilterRcosine p)
        {
            p.CalcFandW();
            enable = p.enable == 1;
            region = 1;
            int xnum = PictureBoxFilter.xnum + 1;
            if (gain_ == null || gain_.Length != xnum) gain_ = new double[xnum];
            if (phase == null || phase.Length != xnum) phase = new double[xnum];

            double IN1 = Math.Log(PictureBoxFilter.FrequStar, 2);
            double IN2 = Math.Log(PictureBoxFilter.FrequStop, 2);
            double xStep = (IN2 - IN1) / PictureBoxFilter.xnum;
            double h1 = Math.Log(p.fa, 2);
            double h2 = Math.Log(p.fb, 2);
            double s1 = p.sa;
            double s2 = p.sa;
            double sb1 = p.sb;
            double sb2 = p.sb;
            double x, y;

            for (int i = 0; i < xnum; i++)
            {
                x = IN1 + xStep * i;
                y = p.CalcMageAtW(x);
                gain_[i] = y;
                phase[i] = 0;
            }
        }
        /// <summary>
        /// Draws the contour as one low-shelving biquad computed at 96 kHz. The corner moves up by
        /// 10^(|gain|/40), so a 12 dB gain shifts f0 = 100 Hz to about 199.5 Hz, and the slope is
        /// fixed at 0.5.
        /// </summary>
        public void CalcGain(FilterLFContour p)
        {
            enable = p.enable == 1;
            region = 1;
            Filter filter = new Filter();
            filter.enable = p.enable;
            filter.f0 = (float)(p.f0 * Math.Pow(10, (double)(Math.Abs(p.gain) / 40f)));
            filter.gain = p.gain;
            filter.code = (ushort)PEQcode.LowShelving;
            filter.slope = 0.5f;
            DspAlgorithm.CalcAB(filter, 96000);
            CalcGainPhase(filter.ABshow.a, filter.ABshow.b);
        }
        public void CalcGain(FilterZoomFactor p)
        {
            enable = p.enable == 1;
            region = 1;
            int fs = 96000;
            // Linear factor to dB: 2 gives about 6.02 dB and 0.5 about -6.02 dB; a factor of 0 or
            // less gives an infinite or NaN value.
            double gain_db = 20 * Math.Log10((double)p.gain);
            int xnum = PictureBoxFilter.xnum + 1;
            if (gain_ == null || gain_.Length != xnum) gain_ = new double[xnum];
            if (phase == null || phase.Length != xnum) phase = new double[xnum];
            double F, W, x, y;
            double k, c, A, B;
            int i = 0;
            // Above unity the curve is drawn rather than computed. It is gain_db below log10 f = 3
            // (1 kHz), then gain_db - 10·y + 30, which falls 10 dB per decade and reaches 0 at y =
            // A = (gain_db + 30)/10. Above A it is 0. For a factor of 2, A ≈ 3.60, about 4 kHz.
            if (p.gain > 1)
            {
                F = 96000;
                k = -10;
                c = 30;
                A = (0 - gain_db - c) / k;
                B = Math.Log10(PictureBoxFilter.FrequStar);
                double xStep = (Math.Log10(PictureBoxFilter.FrequStop) - B) / PictureBoxFilter.xnum;
               for(i = 0; i < xnum; i++)
                {
                        y = B + xStep * i;
                        F = Math.Pow(10, y);
                        W = 2 * Math.PI * F / fs;
                        if (y < 3) gain_[i] = gain_db;
                        else if (y < A)gain_[i] = gain_db + y * k + c;
                        else gain_[i] = 0;
                        phase[i] = 0;
            }
            }
            else if (p.gain == 1)
            {
                for (i = 0; i < xnum; i++)
                {
                    gain_[i] = 0;
                    phase[i] = 0;
                }
            }
            else
            {
                // Below unity a low-shelving biquad is used, with f0 = 1000·gain and a slope
                // linear in gain. A factor of 0.5 gives f0 500 Hz, about -6.02 dB and a slope of
                // about 0.76.
                Filter filter = new Filter();

                float k1 = (float)1.196859455f;
                float c1 = (float)0.1621983945f;

                filter.enable = p.enable;
                filter.f0 = (float)(1000 * p.gain);
                filter.gain = (float)gain_db;
                filter.code = (ushort)PEQcode.LowShelving;
                filter.slope = (float)(p.gain * k1 + c1);
                DspAlgorithm.CalcAB(filter, 96000);
                CalcGainPhase(filter.ABshow.a, filter.ABshow.b);
            }
        }
        /// <summary>
        /// Builds three piecewise-linear terms in log10 frequency and keeps them in kcAM: Contour,
        /// Factor, and an Error correction that applies only when both are enabled. The enabled
        /// terms are then summed at each grid point. KCAM.Base is not added, so gain_ holds the
        /// change relative to that base; GetGainAtLnF adds it later.
        /// </summary>
        public void CalcGain(FilterLFContour Contour, FilterZoomFactor Factor)
        {
            // Bitwise OR of the two flags; this is true when either is 1, assuming flags are 0 or
            // 1.
            enable = (Contour.enable|Factor.enable)==1;
            region = 1;
             int xnum = PictureBoxFilter.xnum + 1;
            if (gain_ == null || gain_.Length != xnum) gain_ = new double[xnum];
            if (phase == null || phase.Length != xnum) phase = new double[xnum];
            if (kcAM == null) kcAM = new KCAM();
            double IN1 = Math.Log10(PictureBoxFilter.FrequStar);//20Hz
            double IN2 = Math.Log10(PictureBoxFilter.FrequStop);//20000Hz
            double xStep = (IN2 - IN1) / PictureBoxFilter.xnum;//4000

            // The contour segment spans one decade: f0 = 100 Hz gives LnFc = 2 and LnFm = 3.
            double LnFc = Math.Log10((double)Contour.f0);
            double LnFm = LnFc+1;
            double LnFf = Math.Log10((double)Factor.gain);
            // k is a log10-frequency corner that moves linearly with log10 of the zoom factor
            // through KCAM.LnF; both the Factor and Error terms use it as a corner.
            double k = LnFf*KCAM.LnF.k + KCAM.LnF.c;
           
            kcAM.EnContour = Contour.enable;
            kcAM.Contour = new Unit(LnFc, LnFm, Contour.gain, 0);
            
            kcAM.EnFactor = Factor.enable;
            double LnF;
            // The Factor term starts at the contour corner when the contour is enabled, otherwise
            // at KCAM.LN35, with further corners at KCAM.LN1000 and k. LNy1 grows with log10 of
            // the factor, and LNy2 is the line in unit evaluated at 1 kHz minus the base curve
            // there.
            if (Factor.gain > 1.000f)
            {
                LnF = Contour.enable == 0 ? KCAM.LN35 : LnFc;
                double baseAtF0 = LnF * KCAM.Base.k + KCAM.Base.c;
                double baseAtF1k = KCAM.LN1000 * KCAM.Base.k + KCAM.Base.c;
                double LNy1 = (15 / KCAM.LN5R62) * LnFf;
                Unit unit= new Unit(LnF, k, baseAtF0 + LNy1, KCAM.Base.y1);
                double LNy2 = (KCAM.LN1000 * unit.k + unit.c) - baseAtF1k;
                kcAM.Factor = new UnitMult(new double[]{LnF, KCAM.LN1000, k},
                                           new double[] { LNy1, LNy2, 0 });
            }
            else if(Factor.gain == 1.000f)
            {
                kcAM.Factor = new UnitMult(new double[] { KCAM.LN35, KCAM.LN1000, KCAM.LN4600 },
                                           new double[] { 0, 0, 0 });
            }
            else
            {
                // Below unity the first level is the base curve's height above Base.y1 at the
                // start corner, scaled by log10 of the factor over KCAM.LN0R18.
                LnF = Contour.enable == 0 ? KCAM.LN35 : LnFc;
                double y1 = -(LnF * KCAM.Base.k + KCAM.Base.c-KCAM.Base.y1)/KCAM.LN0R18 * LnFf;
                double y0 = -(k * KCAM.Base.k + KCAM.Base.c-KCAM.Base.y1);
                kcAM.Factor = new UnitMult(new double[] { LnF, k,KCAM.LN1000 },
                                           new double[] { y1, y0, 0 });
            }
            
            // The Error term is enabled only when both enable values are set (bitwise AND).
            kcAM.EnError = Contour.enable&Factor.enable;
            // The only nonzero level, aaa, sits at LnFm and appears only when LnFm lies below k.
            // It grows with how far LnFc is above KCAM.LN35 and scales with the distance of k
            // above 1 kHz; it is rescaled again when LnFm is itself above 1 kHz.
            if (Factor.gain >= 1.000f)
            {
                if (LnFm < k)
                {
                    double aaa = 2/ (KCAM.LN180 - KCAM.LN35) * (LnFc - KCAM.LN35) + 4;
                    aaa = aaa/(KCAM.LN4600-KCAM.LN1000)*(k-KCAM.LN1000);
                    if (LnFm > KCAM.LN1000) aaa = aaa / (KCAM.LN4600 - LnFm) * (k - LnFm);
                    kcAM.Error = new UnitMult(new double[] { KCAM.LN20, LnFc, LnFm, k },
                                              new double[] { 0, 0, aaa, 0 });
                }
                else
                {
                    kcAM.Error = new UnitMult(new double[] { KCAM.LN20, LnFc, LnFm, k },
                                              new double[] { 0, 0, 0, 0});
                }
            }
            else if (Factor.gain == 1f)
            {
                kcAM.Error = new UnitMult(new double[] { KCAM.LN20, LnFc, LnFm, k },
                                         new double[4]);
            }
            else
            {
                // The levels at 20 Hz and at LnFc scale with log10 of the factor, which is
                // negative for factors under 1. The level at LnFm scales with the distance of k
                // above 1 kHz.
                double y0 = -7 / (KCAM.LN180 - KCAM.LN35) * (LnFc - KCAM.LN35) /KCAM.LN0R18 * LnFf;
                double y1 = 6.5 / (KCAM.LN180 - KCAM.LN35) * (LnFc - KCAM.LN35);
                y1 = y1/KCAM.LN5R62*LnFf;
                // gainx0 is the base plus the first Factor segment at LnFc, minus Base.y1, and y1
                // is clamped to at least -gainx0. This reads kcAM.Factor, so the Factor term must
                // be built before the Error term.
                double gainx0 = LnFc * KCAM.Base.k + KCAM.Base.c + LnFc*kcAM.Factor.k[0] + kcAM.Factor.c[0] - KCAM.Base.y1;
                y1 = y1 > -gainx0 ? y1 : -gainx0;

                double y2 = 4 / (KCAM.LN180 - KCAM.LN35) * (LnFc - KCAM.LN35) + 4;
                y2 = y2 / (KCAM.LN4600 - KCAM.LN1000) * (k - KCAM.LN1000);
                double gainx1 = LnFm* KCAM.Base.k + KCAM.Base.c
                    + LnFm* kcAM.Factor.k[0] + kcAM.Factor.c[0] - KCAM.Base.y1;
                y2 = y2 > -gainx1 ? y2 : -gainx1;
                // When LnFm is not below k, the third corner collapses onto k, leaving only the 20
                // Hz and LnFc levels.
                if (LnFm < k)
                {
                    kcAM.Error = new UnitMult(new double[] { KCAM.LN20, LnFc, LnFm, k },
                                             new double[] { y0, y1, y2, 0 });
                }
                else
                {
                    kcAM.Error = new UnitMult(new double[] { KCAM.LN20, LnFc, k, k },
                                             new double[] { y0, y1, 0, 0 });
                }
            }
            // Each term is constant before its first corner, follows its stored k and c between
            // corners, and is constant after its last corner.
            for (int i = 0; i < xnum; i++)
            {
                double y11 = 0;
                LnF = IN1 + xStep * i;
                if (Contour.enable == 1)
                {
                    if (LnF < kcAM.Contour.x0) y11 = y11 + kcAM.Contour.y0;
                    else if (LnF < kcAM.Contour.x1) y11 = y11 + kcAM.Contour.k * LnF + kcAM.Contour.c;
                    else y11 = y11 + kcAM.Contour.y1;
                }
                if (Factor.enable == 1)
                {
                    if (LnF <kcAM.Factor.x[0]) y11 = y11 + kcAM.Factor.y[0];
                    else if (LnF < kcAM.Factor.x[1]) y11 = y11 + kcAM.Factor.k[0] * LnF + kcAM.Factor.c[0];
                    else if (LnF < kcAM.Factor.x[2]) y11 = y11 + kcAM.Factor.k[1] * LnF + kcAM.Factor.c[1];
                    else y11 = y11 + kcAM.Factor.y[2];
                }
                if (Contour.enable == 1 && Factor.enable == 1)
                {
                    if (LnF <kcAM.Error.x[0]) y11 = y11 + kcAM.Error.y[0];
                    else if (LnF <kcAM.Error.x[1]) y11 = y11 + LnF * kcAM.Error.k[0] + kcAM.Error.c[0];
                    else if (LnF <kcAM.Error.x[2]) y11 = y11 + LnF * kcAM.Error.k[1] + kcAM.Error.c[1];
                    else if (LnF <kcAM.Error.x[3]) y11 = y11 + LnF * kcAM.Error.k[2] + kcAM.Error.c[2];
                    else y11 = y11 + kcAM.Error.y[3];
                }
                phase[i] = 0;
                gain_[i] = y11;
            }
        }
        /// <summary>
        /// Each cast is tested on its own, so every matching overload runs and the last one's
        /// result remains. An object matching none leaves the state unchanged.
        /// </summary>
        public void CalcGain(FilterBase p)
        {
            Filter filter = p as Filter;
            if (filter != null) CalcGain(filter);
            FilterRcosine cos = p as FilterRcosine;
            if (cos != null) CalcGain(cos);
            FilterLFContour Contour = p as FilterLFContour;
            if (Contour != null) CalcGain(Contour);
            FilterZoomFactor Factor = p as FilterZoomFactor;
            if (Factor != null) CalcGain(Factor);
        }
        /// <summary>
        /// The base curve as a function of frequency in Hz: a line in log10 f below Base.x1 and the
        /// constant Base.y1 from there on. Because the test is negated, a NaN from a negative f0
        /// also returns Base.y1.
        /// </summary>
        public double GetBaseGainAtF(double f0)
        {
            double LnF = Math.Log10(f0);
            if (!(LnF < KCAM.Base.x1)) return KCAM.Base.y1;
            return LnF * KCAM.Base.k + KCAM.Base.c;
        }

        /// <summary>
        /// Absolute gain at a log10 frequency: the base curve plus the Contour, Factor and Error
        /// terms, each gated by the enable values saved in kcAM. kcAM is created only by the
        /// combined contour/zoom overload, so that overload must run first.
        /// </summary>
        public double GetGainAtLnF(double LnF)
        {
            double y = 0;
            if (LnF < KCAM.Base.x1) y += KCAM.Base.k * LnF + KCAM.Base.c;
            else y += KCAM.Base.y1;
            if (kcAM.EnContour == 1)
            {
                if (LnF < kcAM.Contour.x0) y += kcAM.Contour.y0;
                else if (LnF < kcAM.Contour.x1) y += kcAM.Contour.k * LnF + kcAM.Contour.c;
                else y += kcAM.Contour.y1;
            }
            if (kcAM.EnFactor == 1)
            {
                if (LnF < kcAM.Factor.x[0]) y += kcAM.Factor.y[0];
                else if (LnF < kcAM.Factor.x[1]) y += kcAM.Factor.k[0] * LnF + kcAM.Factor.c[0];
                else if (LnF < kcAM.Factor.x[2]) y += kcAM.Factor.k[1] * LnF + kcAM.Factor.c[1];
                else y += kcAM.Factor.y[2];
            }
            if (kcAM.EnError == 1)
            {
                if (LnF < kcAM.Error.x[0]) y += kcAM.Error.y[0];
                else if (LnF < kcAM.Error.x[1]) y += kcAM.Error.k[0] * LnF + kcAM.Error.c[0];
                else if (LnF < kcAM.Error.x[2]) y += kcAM.Error.k[1] * LnF + kcAM.Error.c[1];
                else if (LnF < kcAM.Error.x[3]) y += kcAM.Error.k[2] * LnF + kcAM.Error.c[2];
                else y += kcAM.Error.y[3];
            }
            return y;
        }
        /// <summary>
        /// enable is always set true and region is left alone. Any type other than the two cases
        /// leaves the values unchanged, which are zeros if the arrays were just allocated.
        /// </summary>
        public void CalcGain(string type)
        {
            enable = true;
            int xnum = PictureBoxFilter.xnum + 1;
            if (gain_ == null || gain_.Length != xnum) gain_ = new double[xnum];
            if (phase == null || phase.Length != xnum) phase = new double[xnum];
            switch (type)
            {
                case "ArrayMorphing":
                    double IN1 = Math.Log10(PictureBoxFilter.FrequStar);//20Hz
                    double IN2 = Math.Log10(PictureBoxFilter.FrequStop);//20000Hz
                    double xStep = (IN2 - IN1) / PictureBoxFilter.xnum;//4000
                    for (int i = 0; i < xnum; i++)
                    {
                        double y = IN1 + xStep * i;
                        // ArrayMorphing draws the KCAM.Base curve itself: a line in log10 f up to
                        // Base.x1, then flat at Base.y1.
                        if (y >= KCAM.Base.x1) gain_[i] = KCAM.Base.y1;
                        else gain_[i] = y * KCAM.Base.k + KCAM.Base.c;
                        phase[i] = 0;
                    }
                    break;
                case "EQ":
                    for (int i = 0; i < xnum; i++)
                    {
                        gain_[i] = 0;
                        phase[i] = 0;
                    }
                    break;
            }
        }
        /// <summary>
        /// Region 0 leaves the outline open; enable is not changed here.
        /// </summary>
        public void CalcGain(double[] ga, double[] gb)
        {
            CalcGainPhase(ga, gb);
            region = 0;
        }
        /// <summary>
        /// An f0 of exactly 10000 selects the IIR drawing; every other f0 uses the corner-table
        /// drawing.
        /// </summary>
        public void CalcGain(FirDescribe p)
        {
            enable = p.enable == 1;
            if (p.f0 != 10000) CalcGainPhase(p);
            else CalcGainPhase(p, "Air");
            region = 1;
        }
        public void CalcGain(FirDescribe[] p)
        {
            // Shows the curve if any band is enabled; all bands are drawn together.
            enable = false;
            foreach (var item in p)
            {
                enable |= (item.enable == 1);
            }
            CalcGainPhase(p);
            region = 1;
        }
        /// <summary>
        /// 计算FIR滤波器增益图
        /// </summary>
        /// <param name="fir">FIR滤波器</param>
        /// <param name="fs">采样率</param>
        /// <param name="useHn">
        ///     0：使用CalcHn计算
        ///     其他：使用DSP读回的HnDsp
        /// </param>
        public void CalcGain(ref Fir fir, int fs, int useHn)
        {
            // The branches convert between HnCac and HnDsp, which hold the same taps in reverse
            // order. fs sets only the frequency axis of the response; CalcHn always designs at 96
            // kHz.
            int xnum = PictureBoxFilter.xnum + 1;
            if (gain_ == null || gain_.Length != xnum) gain_ = new double[xnum];
            if (phase == null || phase.Length != xnum) phase = new double[xnum];

            if (useHn == 0)
            {
                enable = fir.enable == 1;
                if (enable)
                {
                    // Designs into fir.HnCac, then fills HnDsp[i] = HnCac[Count-1-i]; HnDsp must
                    // already hold at least Count entries.
                    CalcHn(ref fir, ref fir.HnCac);
                    FirAlgorithm.CalcGainPhaseParallel(ref fir.HnCac, fs, PictureBoxFilter.FrequStar, PictureBoxFilter.FrequStop,
                        PictureBoxFilter.xnum, ref gain_, ref phase);

                    for (int i = 0; i < fir.Count; i++)
                    {
                        fir.HnDsp[i] = fir.HnCac[fir.Count - 1 - i];
                    }
                }
                else
                {
                    // A disabled filter is still drawn as CalcHn's single-tap delay, 0 dB
                    // everywhere. CalcHn replaces this 1024-entry array unless Count is 1024, and
                    // fir's arrays are left untouched.
                    double[] Hn = new double[1024];
                    CalcHn(ref fir, ref Hn);
                    FirAlgorithm.CalcGainPhaseParallel(ref Hn, fs, PictureBoxFilter.FrequStar, PictureBoxFilter.FrequStop,
                        PictureBoxFilter.xnum, ref gain_, ref phase);
                }
            }
            else
            {
                enable = fir.enable == 1;
                // Reverses the read-back taps into HnCac after sizing it to Count, so the response
                // reflects the taps in HnDsp.
                if(fir.HnCac==null|| fir.HnCac.Length !=fir.Count)fir.HnCac = new double[fir.Count];
                for (int i = 0; i < fir.Count; i++)
                    {
                        fir.HnCac[i] = fir.HnDsp[fir.Count - 1 - i];
                    }
                    FirAlgorithm.CalcGainPhaseParallel(ref fir.HnCac, fs, PictureBoxFilter.FrequStar, PictureBoxFilter.FrequStop,
                        PictureBoxFilter.xnum, ref gain_, ref phase);
            }
            region = 2;
        }
        /// <summary>
        /// Combines the filters in FtArry that p occupies; an occupy value of 255 marks an unused
        /// slot. Each occupied filter's own curve in sum.WaveFt is recomputed first. Their dB gains
        /// and phases are then added point by point, giving the cascade of those filters. A
        /// disabled p returns early with the arrays untouched.
        /// </summary>
        public void CalcHLCGain(FilterHLC1 p, Filter[] FtArry, ref SumWave sum)
        {
            enable = p.enable == 1;
            if (p.enable == 0) return;

            int num;
            List<int> wave;
            HLPab hlfab = new HLPab();
            // Makes sure gain_ and phase exist with xnum + 1 entries; the summation loop below
            // then overwrites every point.
            CalcGainPhase(hlfab.a, hlfab.b);//高通无效时的频响
            num = 0;
            wave = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                if (i == 0) num = p.occupy1;
                if (i == 1) num = p.occupy2;
                if (i == 2) num = p.occupy3;
                if (i == 3) num = p.occupy4;
                if (num != 255)
                {
                    sum.WaveFt[num].CalcGain(FtArry[num].ABshow.a, FtArry[num].ABshow.b);
                    wave.Add(num);
                }
            }

            // With no occupied slot the loop leaves a flat 0 dB curve.
            num = wave.Count;//有效滤波器波形数量
            for (int k = 0; k <= PictureBoxFilter.xnum; k++)
            {
                gain_[k] = 0;
                phase[k] = 0;
                for (int i = 0; i < num; i++)
                {
                    WaveFltr t = sum.WaveFt[wave[i]];
                    gain_[k] += t.gain_[k];
                    phase[k] += t.phase[k];
                }
            }
            region = 1;
        }
        /// <summary>
        /// Uses the sections already in p.ABshow; a disabled p returns before touching the arrays.
        /// </summary>
        public void CalcHLCGain(FilterHLC2 p)
        {
            enable = p.enable == 1;
            if (p.enable == 0) return;

            CalcGainPhase(p.ABshow);
            region = 1;
        }

        public void CalcCurveMage()
        {
            if (!enable) return;
            //幅频特性
            double Vx, Vy;
            // GainMaxY is the pixel row of 0 dB and GainRatioOfY is pixels per dB. Height 300 with
            // YLMin -15 and YLMax 15 gives 10 px/dB, with 0 dB at row 150 and +6 dB at row 90.
            // Phase uses the right axis the same way.
            double GainMaxY = (double)co.Curve.Height / (co.YLMax - co.YLMin) * co.YLMax;
            double PhaseMaxY = (double)co.Curve.Height / (co.YRMax - co.YRMin) * co.YRMax;
            double GainRatioOfY = (double)co.Curve.Height / (co.YLMax - co.YLMin);
            double PhaseRatioOfY = (double)co.Curve.Height / (co.YRMax - co.YRMin);

            gain_Line.Clear();
            phaseLine.Clear();
            // Grid points are placed on the plot's own axis, AxisMin to AxisMax, which may differ
            // from the grid range. F2r is decades per pixel, so Vx is how many pixels the point
            // lies right of AxisMin.
            double F1g = Math.Log10(PictureBoxFilter.FrequStop);
            double F2g = Math.Log10(PictureBoxFilter.FrequStar);
            double Xg = (F1g - F2g) / PictureBoxFilter.xnum;
            double F1r = Math.Log10(co.AxisMin);
            double F2r = (Math.Log10(co.AxisMax) - F1r) / co.Curve.Width;
            for (int j = 0; j <= PictureBoxFilter.xnum; j++)
            {
                Vx = (F2g + Xg * j - F1r) / F2r;
                //gain
                Vy = gain_[j];
                Vy = GainMaxY - Vy * GainRatioOfY;
                gain_Line.Add(new PointF((float)Vx, (float)Vy));

                // C#'s % keeps the sign of the dividend, so negative angles are shifted up into
                // [0, 360).
                Vy = phase[j] / Math.PI * 180 % 360;//规范到0~360
                if (Vy < 0) Vy += 360;
                //规范到 co.YRMin~co.YRMax
                if (co.YRMax - co.YRMin >= 360)
                {
                    // A window of 360° or more holds every angle once, so one turn up or down is
                    // enough.
                    if (Vy > co.YRMax) Vy -= 360;
                    if (Vy < co.YRMin) Vy += 360;
                }
                else
                {
                    // For a narrower window, the gap outside it is split at its middle, so an
                    // angle moves by 360 only if that brings it closer to the window. With -90 to
                    // 90 the gap is 180, giving p = 180 and n = -180, so 270 becomes -90.
                    int p= (int)(co.YRMax) + (360 - (int)(co.YRMax) + (int)(co.YRMin)) / 2;
                    int n = (int)(co.YRMin) - (360 - (int)(co.YRMax) + (int)(co.YRMin)) / 2;
                    if (Vy > p) Vy -= 360;
                    if (Vy < n) Vy += 360;
                }
                Vy = PhaseMaxY - Vy * PhaseRatioOfY;
                phaseLine.Add(new PointF((float)Vx, (float)Vy));
            }
            // Closing points: region 1 returns along the 0 dB row and region 2 along the bottom
            // edge, so the outline can be filled. Other regions leave the gain line open.
            if (region == 1)
            {
                gain_Line.Add(new PointF(co.Curve.Width, (float)GainMaxY));
                gain_Line.Add(new PointF(0, (float)GainMaxY));
            }
            else if (region == 2)
            {
                gain_Line.Add(new PointF(co.Curve.Width, co.Curve.Height));
                gain_Line.Add(new PointF(0, co.Curve.Height));
            }
            phaseLine.Add(new PointF(co.Curve.Width, (float)PhaseMaxY));
            phaseLine.Add(new PointF(0, (float)PhaseMaxY));
        }

        /// <summary>
        /// Plots the taps in HnCac order (HnDsp reversed) on a millisecond time axis where
        /// pt.AxisMax fills the width. With fs 96000 and AxisMax 10, 960 samples span the width and
        /// tap 480 sits in the middle. Zero is at mid-height, and YLMax - YLMin covers the full
        /// height. The two-argument constructor must have set pt.
        /// </summary>
        public void CalcCurveTaps(ref Fir fir, int fs)
        {
            Taps.Clear();
            int xWidth = pt.Curve.Width;
            int yHeight = pt.Curve.Height;
            int xBegin = 0;
            int n = fir.Count;
            double taps = 0;
            double x, y;
            for (int i = xBegin; i < n; i++)
            {
                taps = fir.HnDsp[n - 1 - i];
                x = xWidth * i / (fs * pt.AxisMax * 0.001);

                y = yHeight * 0.5 - taps * yHeight / (pt.YLMax - pt.YLMin);
                Taps.Add(new PointF((float)x, (float)y));
            }
        }
    }
}
