namespace WindowsFormsDSP
{
    /// <summary>
    /// 四点曲线: the last four points added, interpolated between the middle two (P1, P2) by a
    /// cardinal spline with tension 0.5; each point's Real is x and Imag is y.
    /// </summary>
    public class Curve4Point2
    {
        private readonly Complex[] points = new Complex[4];
        public Complex P1 { get { return points[1]; } }
        public Complex P2 { get { return points[2]; } }

        /// <summary>
        /// The first point added after these two makes p0 to p1 the first segment.
        /// </summary>
        public Curve4Point2(Complex p0, Complex p1)
        {
            points[0] = points[1] = points[2] = p0;
            points[3] = p1;
        }

        public void AddPoint(Complex p)
        {
            points[0] = points[1];
            points[1] = points[2];
            points[2] = points[3];
            points[3] = p;
        }

        public Complex InterpolateCardinalSpline(double t)
        {
            double t2 = t * t, t3 = t2 * t;
            double h00 = 2 * t3 - 3 * t2 + 1, h10 = t3 - 2 * t2 + t, h01 = -2 * t3 + 3 * t2, h11 = t3 - t2;
            Complex m1 = (points[2] - points[0]) * 0.5;
            Complex m2 = (points[3] - points[1]) * 0.5;
            return points[1] * h00 + m1 * h10 + points[2] * h01 + m2 * h11;
        }
    }
}
