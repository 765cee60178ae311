/*
 * Complex numbers stored as a Real/Imag pair of doubles, read as either Cartesian or polar form.
 * The object does not record which form it holds, so callers must track it. All arithmetic
 * operators use Cartesian formulas.
 */
using System;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 复数。直角坐标时 Real/Imag 为实部/虚部；极坐标时 Real 为模、Imag 为相角(弧度)，
    /// 由 ToPolar/ToCartesian 互换。运算符都返回新对象，不改动操作数。
    /// </summary>
    public class Complex
    {
        public double Real { get; set; }
        public double Imag { get; set; }

        public Complex()
        {
        }

        public Complex(double re, double im)
        {
            Real = re;
            Imag = im;
        }

        public void Set(double re, double im)
        {
            Real = re;
            Imag = im;
        }

        //模
        public double Modul
        {
            get { return Math.Sqrt(Real * Real + Imag * Imag); }
        }

        //相角(弧度, -π..π)
        public double Angle
        {
            // Math.Atan2 gives 0 for the zero number, so its polar form is (0, 0).
            get { return Math.Atan2(Imag, Real); }
        }

        //把(模, 相角)换成(实部, 虚部)
        public Complex ToCartesian()
        {
            // Example: modulus 2 with angle π/2 gives roughly (0, 2).
            return new Complex(Real * Math.Cos(Imag), Real * Math.Sin(Imag));
        }

        //把(实部, 虚部)换成(模, 相角)
        public Complex ToPolar()
        {
            return new Complex(Modul, Angle);
        }

        /// <summary>
        /// This overload does not replace object.ToString.
        /// </summary>
        public string ToString(string format)
        {
            return Real.ToString(format) + ", " + Imag.ToString(format);
        }

        public static Complex operator +(Complex a, Complex b)
        {
            return new Complex(a.Real + b.Real, a.Imag + b.Imag);
        }

        public static Complex operator +(Complex a, double b)
        {
            // A real scalar shifts only the real part.
            return new Complex(a.Real + b, a.Imag);
        }

        public static Complex operator -(Complex a, Complex b)
        {
            return new Complex(a.Real - b.Real, a.Imag - b.Imag);
        }

        public static Complex operator *(Complex a, Complex b)
        {
            // Example: (1+2i)*(3+4i) = (3-8) + (4+6)i = -5+10i.
            return new Complex(a.Real * b.Real - a.Imag * b.Imag, a.Real * b.Imag + a.Imag * b.Real);
        }

        public static Complex operator *(Complex a, double b)
        {
            return new Complex(a.Real * b, a.Imag * b);
        }

        public static Complex operator /(Complex a, Complex b)
        {
            // n is |b|²; a zero divisor makes n zero, so the parts come out as Infinity or NaN
            // rather than throwing.
            double n = b.Real * b.Real + b.Imag * b.Imag;
            return new Complex((a.Real * b.Real + a.Imag * b.Imag) / n, (a.Imag * b.Real - a.Real * b.Imag) / n);
        }
    }
}
