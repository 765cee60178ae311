/*
 * Turns one channel's per-index gain and phase arrays into two screen polylines for the filter
 * picture box. CalcSumChan walks the xnum+1 samples, spaced evenly in log frequency from FrequStar
 * to FrequStop. It places each sample on the box's logarithmic x axis and its linear left (gain)
 * and right (phase) y axes. When the flags on the EQOPtionOne object are set, it first adds
 * AvGain_ and a linear-phase delay term. The finished point lists replace gain_Line and phaseLine
 * under lock_gain_line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Store gain and phase for each channel per frequency index
    /// </summary>
    public class WaveChan
    {
        private EQOPtionOne eo;
        private SyveTro.PictureBoxFilter co;     // for plotting
        public float AvGain_;           // average gain applied to FtGain_
        public float AvDelay;           // average delay applied to FtPhase

        public double[] FtGain_;
        public double[] FtPhase;
        public List<PointF> gain_Line = new List<PointF>();
        public List<PointF> phaseLine = new List<PointF>();
        protected object lock_gain_line = new object();

        public WaveChan(SyveTro.PictureBoxFilter c, EQOPtionOne e)
        {
            co = c;
            eo = e;
            this.AvGain_ = 0;
            this.AvDelay = 0;
            // Both arrays hold one value per loop index 0..xnum, hence the +1.
            FtGain_ = new double[SyveTro.PictureBoxFilter.xnum + 1];
            FtPhase = new double[SyveTro.PictureBoxFilter.xnum + 1];

        }
        public void CalcSumChan()
        {
            double wx = 0;
            double gain = 0;
            double phase = 0;
            // Pixel row of value zero: with Height 200 and YLMax/YLMin 10/-10, scale is 10 px per
            // unit and zero sits at row 100, so gain 10 maps to row 0.
            double PicYl_Max = co.Curve.Height / (co.YLMax - co.YLMin) * co.YLMax;
            double PicYr_Max = co.Curve.Height / (co.YRMax - co.YRMin) * co.YRMax;

            double PicYl_H05 = co.Curve.Height / (co.YLMax - co.YLMin);
            double PicYr_H05 = co.Curve.Height / (co.YRMax - co.YRMin);

            double GraphXA = Math.Log10(SyveTro.PictureBoxFilter.FrequStop);
            double GraphXB = Math.Log10(SyveTro.PictureBoxFilter.FrequStar);
            double GraphXH = (GraphXA - GraphXB) / SyveTro.PictureBoxFilter.xnum;
            double PicX_A = Math.Log10(co.AxisMin);
            double PicX_H = (Math.Log10(co.AxisMax) - PicX_A) / co.Curve.Width;
            double fw;
            double w;
            List<PointF> point_gain = new List<PointF>();
            List<PointF> point_phase = new List<PointF>();
            for (int i = 0; i <= SyveTro.PictureBoxFilter.xnum; i++)
            {
                // Pixel column of sample i, measured in log frequency from AxisMin.
                wx = (Math.Log10(SyveTro.PictureBoxFilter.FrequStar) + GraphXH * i - Math.Log10(co.AxisMin)) / PicX_H;
                fw = Math.Pow(10, GraphXB + GraphXH * i);
                // Delay term -2π·f·AvDelay in radians, added to the phase only when eo.AvDelay is
                // true.
                w = -2 * Math.PI * fw * AvDelay;

                gain = FtGain_[i] + ((eo != null && eo.AvGain_) ? AvGain_ : 0);
                phase = FtPhase[i] + ((eo != null && eo.AvDelay) ? w : 0);
                gain = (PicYl_Max - gain * PicYl_H05);
                point_gain.Add(new PointF((float)wx, (float)gain));
                // Converts radians to degrees; C# % keeps the sign, so negatives are shifted into
                // [0, 360) next.
                phase = (phase / Math.PI * 180) % 360;
                if (phase < 0)
                    phase += 360;

                if (co.YRMax - co.YRMin >= 360)    // To avoid phase wrap around error
                {
                    if (phase > co.YRMax) phase = phase - 360;
                    if (phase < co.YRMin) phase = phase + 360;
                }
                else   //user maybe set larger than 180 or negative with error
                {
                    // Splits the unused part of the circle at its middle: for YRMax 90 and YRMin
                    // -90, star is 180 and stop is -180, so 270 becomes -90.
                    int star = (int)co.YRMax + (360 - (int)co.YRMax + (int)co.YRMin) / 2;
                    int stop = (int)co.YRMin - (360 - (int)co.YRMax + (int)co.YRMin) / 2;
                    if (phase > star)
                        phase -= 360;
                    if (phase < stop)
                        phase += 360;
                }
                phase = (PicYr_Max - phase * PicYr_H05);
                point_phase.Add(new PointF((float)wx, (float)phase));
            }
            // Both lists are swapped together, so code that reads them under the same lock sees a
            // complete old or new set.
            lock(lock_gain_line)
            {
                gain_Line.Clear();
                gain_Line.AddRange(point_gain.ToArray());
                phaseLine.Clear();
                phaseLine.AddRange(point_phase.ToArray());
            }
        }

    }
}
