/*
 * Output parameter set holding gain, PEQ filters, FIR descriptors and three optional parts: a
 * contour filter, a zoom factor and FIR data. Length, GetBytes, ArryToData and ToString handle the
 * parts in one fixed order and skip null optional parts. The order is gain, 20 bytes per filter,
 * 10 per descriptor, Contour at 10, Factor at 6, then fir. The hard-coded sizes must equal what
 * Contour and Factor write. The Set methods copy values from another OutPrePara into the parts
 * this instance already has, without adding or removing parts.
 */
using System.Collections.Generic;

namespace WindowsFormsDSP
{
    public class OutPrePara : ChanPara
    {
        /// <summary>
        /// FIR描述
        /// </summary>
        public FirDescribe[] FdArry;
        public FilterLFContour Contour;
        public FilterZoomFactor Factor;
        /// <summary>
        /// FIR数据
        /// </summary>
        public Fir fir;
        /// <summary>
        /// Zero when FdArry is null, which is what the copy constructor leaves when the source has
        /// no descriptors.
        /// </summary>
        public int CountFD
        {
            get { return FdArry == null ? 0 : FdArry.Length; }
        }

        public OutPrePara() { }
        /// <summary>
        /// Deep copy. Each optional part is cloned only when the source has one, so the copy has
        /// the same set of parts.
        /// </summary>
        public OutPrePara(OutPrePara para)
        {
            gainType = para.gainType;
            gain = para.gain.Clone() as GainBass;
            countFt = para.countFt;
            FtArry = new Filter[para.countFt];
            for (int i = 0; i < CountFt; i++)
            {
                FtArry[i] = para.FtArry[i].Clone() as Filter;
            }
            if (para.CountFD > 0)
            {
                FdArry = new FirDescribe[para.CountFD];
                for (int i = 0; i < CountFD; i++)
                {
                    FdArry[i] = para.FdArry[i].Clone() as FirDescribe;
                }
            }
            if (para.Contour != null)
            {
                Contour = para.Contour.Clone() as FilterLFContour;
            }
            if (para.Factor != null)
            {
                Factor = para.Factor.Clone() as FilterZoomFactor;
            }
            if (para.fir != null)
            {
                fir = para.fir == null ? null : para.fir.Clone() as Fir;
            }
        }

        #region String Read/Write
        /// <summary>
        /// 数据长度
        /// </summary>
        public override int Length
        {
            // E.g. a set with 2 filters, 3 descriptors, Contour and Factor but no fir gives
            // gain.Length + 40 + 30 + 10 + 6.
            get { return gain.Length + 20 * CountFt + 10 * CountFD + (Contour == null ? 0 : 10) + (Factor == null ? 0 : 6) + (fir == null ? 0 : fir.Length); }
        }
        /// <summary>
        /// 生成传输串口数据
        /// </summary>
        /// <returns></returns>
        public override byte[] GetBytes()
        {
            List<byte> list = new List<byte>();

            list.AddRange(gain.GetBytes());
            for (int i = 0; i < CountFt; i++)
            {
                list.AddRange(FtArry[i].GetBytes());
            }
            for (int i = 0; i < CountFD; i++)
            {
                list.AddRange(FdArry[i].GetBytes());
            }
            if (Contour != null) list.AddRange(Contour.GetBytes());
            if (Factor != null) list.AddRange(Factor.GetBytes());
            if (fir != null) list.AddRange(fir.GetBytes());
            return list.ToArray();
        }
        /// <summary>
        /// Contour and Factor advance the offset by their fixed 10 and 6 bytes, and fir by its own
        /// Length. Each advances even when its parse fails, so later parts stay aligned.
        /// </summary>
        public override List<string> ArryToData(byte[] arry, int indexer)
        {
            List<string> result = new List<string>();
            if (!gain.ArryToData(arry, indexer))
            {
                result.Add("gain " + gain.Error);
            }
            indexer += gain.Length;

            for (int i = 0; i < CountFt; i++)
            {
                if (!FtArry[i].ArryToData(arry, indexer))
                {
                    result.Add(string.Format("FtArry[{0}] {1}", i, FtArry[i].Error));
                }
                indexer += 20;
            }
            for (int i = 0; i < CountFD; i++)
            {
                if (!FdArry[i].ArryToData(arry, indexer))
                {
                    result.Add(string.Format("FdArry[{0}] {1}", i, FdArry[i].Error));
                }
                indexer += 10;
            }
            if (Contour!=null)
            {
                if (!Contour.ArryToData(arry, indexer))
                {
                    result.Add(string.Format("Contour {0}",Contour.Error));
                }
                indexer += 10;
            }
            if (Factor != null)
            {
                if (!Factor.ArryToData(arry, indexer))
                {
                    result.Add(string.Format("Contour {0}", Factor.Error));
                }
                indexer += 6;
            }
            if (fir != null)
            {
                if (!fir.ArryToData(arry, indexer))
                {
                    result.Add("fir " + fir.Error);
                }
                indexer += fir.Length;
            }
            return result;
        }
        /// <summary>
        /// 输出显示字符
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string text = string.Format("Gain {0}", gain.ToString());
            for (int i = 0; i < CountFt; i++)
            {
                text += string.Format("\nPEQ[{0}] {1}",i, FtArry[i]);
            }
            for (int i = 0; i < CountFD; i++)
            {
                text += string.Format("\nFirDescribe[{0}] {1}",i, FdArry[i]);
            }
            if (Contour != null) text += string.Format("\nContour {0}", Contour);
            if (Factor != null) text += string.Format("\nFactor  {0}", Factor);
            if (fir != null) text += string.Format("\nFir {0}", fir);
            return text;
        }
        #endregion

        #region 出错提示
        /// <summary>
        /// 设置增益
        /// </summary>
        /// <param name="source"></param>
        /// <param name="tips"></param>
        /// <param name="errr"></param>
        public override void SetGain(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;
            // The as-cast also turns a null source into the error case.
            var oPara = source as OutPrePara;
            if (oPara == null)
            {
                errr = "类型不正确\n";
                return;
            }
            this.gain.Set(oPara.gain);
        }
        public override void SetPEQ(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;
            // Copies filters in sorted order, then Contour, Factor and fir, but only into parts
            // this instance already has; the source part is passed even when it is null.
            OutPrePara iPara = source as OutPrePara;
            if (iPara == null)
            {
                errr = "类型不正确\n";
                return;
            }
            OutPrePara oPara = this;
            //PEQ
            List<Filter> ftArry = new List<Filter>();
            ftArry.AddRange(iPara.FtArry);
            // Enabled filters come first, and each group is ordered by ascending f0. With
            // comparisons of -1, 0 or 1, the doubled enable term decides whenever enable differs.
            ftArry.Sort((Filter a, Filter b) => { return (b.enable.CompareTo(a.enable) * 2 + (a.f0.CompareTo(b.f0))); });
            int countFilter = ftArry.FindAll((Filter a) => { return a.enable == 1; }).Count;
            int count = oPara.CountFt;
            for (int i = 0; i < count; i++)
            {
                // Slots past the sorted source list get null. Filters are written before the
                // shortage tip is added, so copying happens either way.
                oPara.FtArry[i].Set(i < ftArry.Count ? ftArry[i] : null);
            }
            if (oPara.CountFt < countFilter) tips += "滤波器不够用\n";
            //Contour
            oPara.Contour?.Set(iPara.Contour);
            //Zoom factor
            oPara.Factor?.Set(iPara.Factor);
            //Fir
            oPara?.fir?.Set(iPara?.fir);
        }
        /// <summary>
        /// 设置（所有）
        /// </summary>
        /// <param name="source"></param>
        /// <param name="tips"></param>
        /// <param name="errr"></param>
        public override void Set(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;            
            string ttips, terrr; 
            // Checking the type here returns one error, instead of letting SetGain and SetPEQ each
            // report it.
            OutPrePara oPara = source as OutPrePara;
            if (oPara == null)
            {
                errr = "数据源类型不正确\n";
                return;
            }

            // tips and errr gather both steps' text; appending null pieces yields an empty string
            // rather than null.
            this.SetGain(oPara, out ttips, out terrr);
            tips += ttips;
            errr += terrr;

            this.SetPEQ(oPara, out ttips, out terrr);
            tips += ttips;
            errr += terrr;
        }
        #endregion

        public override object Clone()
        {
            return new OutPrePara(this);
        }
    }
}
