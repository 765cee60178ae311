/*
 * Envelope input parameters: on top of the inherited gain and PEQ filters, this holds FIR
 * descriptors, an optional low-cut filter and optional FIR data. GetBytes, ArryToData, Length and
 * ToString all walk the parts in the same order: gain, filters at 20 bytes each, descriptors at 10
 * bytes each, LowCut, then fir. The fixed sizes must therefore match what each part writes. The
 * Set methods copy settings from another EnvPara into the existing objects rather than replacing
 * them, so LowCut and fir are only updated when this instance already has them.
 */
using System.Collections.Generic;
using System.Linq;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 包络输入参数
    /// </summary>
    public class EnvPara : ChanPara
    {
        /// <summary>
        /// FIR描述
        /// </summary>
        public FirDescribe[] FdArry;
        /// <summary>
        /// Optional; when null it is skipped in length, bytes and parsing.
        /// </summary>
        public FilterHLC2 LowCut;
        /// <summary>
        /// Zero when FdArry is null, so loops over descriptors simply do not run.
        /// </summary>
        public int CountFD
        {
            get { return FdArry == null ? 0 : FdArry.Length; }
        }
        /// <summary>
        /// FIR数据
        /// </summary>
        public Fir fir;

        public EnvPara() { }
        /// <summary>
        /// Deep copy. LowCut and fir may be null.
        /// </summary>
        public EnvPara(EnvPara para)
        {
            gainType = para.gainType;
            gain = para.gain.Clone() as GainBass;
            countFt = para.countFt;
            FtArry = new Filter[para.countFt];
            for (int i = 0; i < CountFt; i++)
            {
                FtArry[i] = para.FtArry[i].Clone() as Filter;
            }
            // A source without descriptors gives an empty array here, not null.
            FdArry = new FirDescribe[para.CountFD];
            for (int i = 0; i < CountFD; i++)
            {
                FdArry[i] = para.FdArry[i].Clone() as FirDescribe;
            }
            LowCut = para.LowCut == null ? null : para.LowCut.Clone() as FilterHLC2;
            fir = para.fir == null ? null : para.fir.Clone() as Fir;
        }

        #region String Read/Write
        /// <summary>
        /// 数据长度
        /// </summary>
        public override int Length
        {
            // Size order follows GetBytes: gain, 20 per filter, 10 per FIR descriptor, LowCut,
            // then fir. A missing fir adds nothing to the length.
            get { return gain.Length + 20 * CountFt + 10 * CountFD + (LowCut == null ? 0 : LowCut.Length) + (fir == null ? 0 : fir.Length); }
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
            if (LowCut != null) list.AddRange(LowCut.GetBytes());
            if (fir != null) list.AddRange(fir.GetBytes());
            return list.ToArray();
        }
        /// <summary>
        /// Each part parses at a running offset that advances by its fixed size whether or not it
        /// succeeded, so one bad part does not shift the rest. Messages are gathered per part, and
        /// an empty list means every part parsed.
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
            if (LowCut != null)
            {
                if (!LowCut.ArryToData(arry, indexer))
                {
                    result.Add(string.Format("LowCut {0}",LowCut.Error));
                }
                indexer += LowCut.Length;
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
                text += string.Format("\nPEQ[{0:D2}] {1}", i, FtArry[i]);
            }
            for (int i = 0; i < CountFD; i++)
            {
                text += string.Format("\nFirDescribe[{0:D2}] {1}", i, FdArry[i]);
            }
            if (LowCut != null) text += string.Format("\nLowCut {0}", LowCut);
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
            // A source of another type leaves gain unchanged and reports through errr.
            if (!(source is EnvPara))
            {
                errr = "数据源类型不正确\n";
                return;
            }
            EnvPara eInPara1 = source as EnvPara;
            this.gain.Set(eInPara1.gain);
        }
        public override void SetPEQ(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;
            if (!(source is EnvPara))
            {
                errr = "数据源类型不正确\n";
                return;
            }
            EnvPara iPara = source as EnvPara;
            EnvPara oPara = this;
            //PEQ
            List<Filter> ftArry = new List<Filter>();
            // A copy of the source filter list is sorted, so the source array keeps its order.
            ftArry.AddRange(iPara.FtArry);
            // Enabled filters come before the others, and each group is ordered by ascending f0.
            // Doubling the enable term lets it outweigh the f0 comparison when each comparison is
            // -1, 0 or 1. E.g. an enabled filter with f0 1000 against a disabled one with f0 100
            // compares as -2 + 1 = -1, so the enabled one comes first.
            ftArry.Sort((Filter a, Filter b) => { return (b.enable.CompareTo(a.enable) * 2 + (a.f0.CompareTo(b.f0))); });
            int countFilter = ftArry.FindAll((Filter a) => { return a.enable == 1; }).Count;
            // When the target has fewer slots than there are enabled source filters, the tip is
            // added, and the enabled filters with the highest f0 are the ones left out.
            if (oPara.CountFt < countFilter) tips += "滤波器不够用\n";
            int count = oPara.CountFt;
            for (int i = 0; i < count; i++)
            {
                // Slots past the end of the sorted list are passed null.
                oPara.FtArry[i].Set(i < ftArry.Count ? ftArry[i] : null);
            }
            //FIR-Describe
            count = oPara.CountFD;
            for (int i = 0; i < count; i++)
            {
                // FIR descriptors are copied by position, not sorted; extra target descriptors are
                // passed null.
                oPara.FdArry[i].Set(i < iPara.CountFD ? iPara.FdArry[i] : null);
            }
            //LowCut
            if (LowCut != null) LowCut.Set(iPara.LowCut);
            //Fir
            if (fir != null) fir.Set(iPara.fir);
        }
        public override void SetGainAndPEQ(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;
            string ttips, terrr;

            // Results of both steps are concatenated. Two null pieces concatenate to an empty
            // string, so callers get "" rather than null when nothing was reported.
            this.SetGain(source, out ttips, out terrr);
            tips += ttips;
            errr += terrr;

            this.SetPEQ(source, out ttips, out terrr);
            tips += ttips;
            errr += terrr;
        }
        /// <summary>
        /// 设置（所有）
        /// </summary>
        /// <param name="source"></param>
        /// <param name="tips"></param>
        /// <param name="errr"></param>
        public override void Set(object source, out string tips, out string errr)
        {
            // Runs the same steps as SetGainAndPEQ; SetPEQ already covers filters, descriptors,
            // LowCut and fir.
            tips = null;
            errr = null;
            string ttips, terrr;

            this.SetGain(source, out ttips, out terrr);
            tips += ttips;
            errr += terrr;

            this.SetPEQ(source, out ttips, out terrr);
            tips += ttips;
            errr += terrr;
        }
        #endregion

        public override object Clone()
        {
            return new EnvPara(this);
        }
    }
}
