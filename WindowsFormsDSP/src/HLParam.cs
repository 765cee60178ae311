/*
 * Numeric helpers: a store for two three-element coefficient sets a and b, slope-intercept pairs,
 * and single-line and piecewise-line fits in which each segment is y = k·x + c. KCAM holds static
 * base-10 logarithms of fixed values and, once Init has run, two static lines built from them. Its
 * instance fields hold contour, factor and error fits with enable flags.
 */
using System;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    //低通/高通滤波器系数(a0=1)
    public class HLPab
    {
        public double[] a = new double[3] { 1, 0, 0 };
        public double[] b = new double[3] { 1, 0, 0 };

        public HLPab()
        {
        }

        /// <summary>
        /// Copies element by element, so this object keeps its own arrays instead of sharing those
        /// of ps.
        /// </summary>
        public void Set(HLPab ps)
        {
            a[0] = ps.a[0];
            a[1] = ps.a[1];
            a[2] = ps.a[2];
            b[0] = ps.b[0];
            b[1] = ps.b[1];
            b[2] = ps.b[2];
        }

        public void Set(double a0, double a1, double a2, double b0, double b1, double b2)
        {
            a[0] = a0;
            a[1] = a1;
            a[2] = a2;
            b[0] = b0;
            b[1] = b1;
            b[2] = b2;
        }
    }

    public class KC
    {
        public double k;
        public double c;

        public KC()
        {
        }
        public KC(double k, double c)
        {
            this.k = k;
            this.c = c;
        }
    }

    public class Unit
    {
        public double x0;
        public double x1;
        public double y0;
        public double y1;
        public double k;
        public double c;

        public Unit()
        {
        }

        /// <summary>
        /// Line through (x0,y0) and (x1,y1) as y = k·x + c; for example, (0,1) and (2,5) give k = 2
        /// and c = 1. Equal x values would divide by zero, so they, like equal y values, give a
        /// flat line at y0.
        /// </summary>
        public Unit(double x0, double x1, double y0, double y1)
        {
            this.x0 = x0;
            this.x1 = x1;
            this.y0 = y0;
            this.y1 = y1;
            if (x0 == x1 || y0 == y1)
            {
                k = 0;
                c = y0;
            }
            else
            {
                k = (y1 - y0) / (x1 - x0);
                c = y0 - x0 * k;
            }
        }
    }

    public class UnitMult
    {
        public double[] x;
        public double[] y;
        public double[] k;
        public double[] c;

        public UnitMult()
        {
        }

        /// <summary>
        /// n points give n-1 segments, each built by the same rule as Unit from points i and i+1.
        /// The x and y arrays are kept by reference, not copied, and must hold at least one point.
        /// </summary>
        public UnitMult(double[] x, double[] y)
        {
            this.x = x;
            this.y = y;
            k = new double[x.Length - 1];
            c = new double[x.Length - 1];
            for (int i = 0; i < x.Length - 1; ++i)
            {
                if (x[i] == x[i + 1] || y[i] == y[i + 1])
                {
                    k[i] = 0.0;
                    c[i] = y[i];
                }
                else
                {
                    k[i] = (y[i + 1] - y[i]) / (x[i + 1] - x[i]);
                    c[i] = y[i] - x[i] * k[i];
                }
            }
        }
    }
    //计算滤波器和限制器的限制频率
    public class KCAM
    {
        /// <summary>
        /// Guards Init so that Base and LnF are built only once; both stay null until Init runs.
        /// </summary>
        private static bool IsInit = false;
        public static double LN20 = Math.Log10(20.0);
        public static double LN35 = Math.Log10(35.0);
        public static double LN180 = Math.Log10(180.0);
        public static double LN1000 = Math.Log10(1000.0);
        public static double LN4600 = Math.Log10(4600.0);
        public static double LN0R18 = Math.Log10(0.18);
        public static double LN0R38 = Math.Log10(0.38);
        public static double LN5R62 = Math.Log10(5.62);
        public static Unit Base;
        public static Unit LnF;

        public Unit Contour;
        public UnitMult Factor;
        public UnitMult Error;
        public int EnContour;
        public int EnFactor;
        public int EnError;

        /// <summary>
        /// Later calls return immediately. Base runs from (log10 20, 16.75) to (log10 1000, -0.45),
        /// so k = -17.2 / 1.699 ≈ -10.12. LnF maps x from 0 to log10 5.62 onto y from log10 1000 to
        /// log10 4600.
        /// </summary>
        public static void Init()
        {
            if (IsInit == true)
            {
                return;
            }
            Base = new Unit(LN20, LN1000, 16.75, -0.45);
            LnF = new Unit(0.0, LN5R62, LN1000, LN4600);
            IsInit = true;
        }
    }
}
