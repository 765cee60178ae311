/*
 * Holds one output channel's DSP parameters and turns them into or out of a device byte block:
 * gain, PEQ filters, two high/low-pass filters, and an optional FIR, RMS limiter with its own
 * shaping filters, peak limiter and damping. Length, GetBytes, ArryToData and ToString all walk
 * these blocks in the same fixed order, so a new block must be added to each of them at the same
 * position. The Set methods copy settings from another OutPara into this one, adding notes about
 * mismatches to tips and a wrong source type to errr. The copy constructor and Clone give a copy
 * made from cloned components.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 输出参数
    /// </summary>
    public class OutPara : ChanPara
    {
        /// <summary>
        /// Two entries are expected wherever this is used. Its runtime array type, FilterHLC1[] or
        /// FilterHLC2[], decides how the copy constructor clones it and how SetPEQ maps the source
        /// filters.
        /// </summary>
        public FilterHLCBass[] FtArryHL;//高低通 存储在前2个
        public Fir fir;
        public LimiterRms rmsl;//rms限制
        /// <summary>
        /// Only the CountFtRms setter allocates or replaces this array, and it is null while that
        /// count is zero.
        /// </summary>
        public Filter[] FtArryRmsl;//RMS限制 PEQ 2个
        public LimiterPeak peak;//峰值限制
        public Damp damp;//阻尼

        /// <summary>
        /// 计算结果 长度
        /// </summary>
        public override int Length
        {
            get
            {
                // This adds up the same blocks that GetBytes writes, and an optional block counts
                // zero when it is null. FtArryHL is read without a null check, so it must hold two
                // filters.
                return gain.Length + Filter.Length * CountFt + Filter.Length * CountFtRms + (FtArryHL[0].Length + FtArryHL[1].Length)
                    + (fir == null ? 0 : fir.Length) + (rmsl == null ? 0 : LimiterRms.Length)
                    + (peak == null ? 0 : LimiterPeak.Length) + (damp == null ? 0 : Damp.Length);
            }
        }

        public OutPara()
        {
        }

        /// <summary>
        /// Every present component is copied through its Clone rather than by sharing the
        /// reference, and null optional blocks stay null.
        /// </summary>
        public OutPara(OutPara sour)
        {
            gainType = sour.gainType;
            gain = sour.gain.Clone() as GainBass;
            // FtArry is filled by index just below, so once CountFt is set it must already have at
            // least CountFt slots.
            CountFt = sour.CountFt;
            // Setting the count on this new object allocates FtArryRmsl with default filters, or
            // leaves it null for zero. The loop below then overwrites those filters with clones.
            CountFtRms = sour.CountFtRms;

            fir = sour.fir == null ? null : sour.fir.Clone() as Fir;
            rmsl = sour.rmsl == null ? null : sour.rmsl.Clone() as LimiterRms;
            peak = sour.peak == null ? null : sour.peak.Clone() as LimiterPeak;
            damp = sour.damp == null ? null : sour.damp.Clone() as Damp;

            for (int i = 0; i < CountFt; i++)
            {
                FtArry[i] = sour.FtArry[i].Clone() as Filter;
            }

            for (int i = 0; i < CountFtRms; i++)
            {
                FtArryRmsl[i] = sour.FtArryRmsl[i].Clone() as Filter;
            }

            // Only FilterHLC1[] and FilterHLC2[] are copied, and the copy keeps the source's array
            // type. With any other type, or a null source array, FtArryHL stays null.
            if (sour.FtArryHL != null)
            {
                if (sour.FtArryHL is FilterHLC1[])
                {
                    FtArryHL = new FilterHLC1[2];
                    FtArryHL[0] = sour.FtArryHL[0].Clone() as FilterHLC1;
                    FtArryHL[1] = sour.FtArryHL[1].Clone() as FilterHLC1;
                }
                else if (sour.FtArryHL is FilterHLC2[])
                {
                    FtArryHL = new FilterHLC2[2];
                    FtArryHL[0] = sour.FtArryHL[0].Clone() as FilterHLC2;
                    FtArryHL[1] = sour.FtArryHL[1].Clone() as FilterHLC2;
                }
            }
        }

        /// <summary>
        /// 参数2：10字节2个滤波器
        /// </summary>
        int countFtRms;

        /// <summary>
        /// RMS限制的 均衡器 2
        /// </summary>
        public int CountFtRms
        {
            get { return countFtRms; }
            set
            {
                // Zero drops the array. A changed non-zero count builds a new array of default
                // filters and discards the old settings, while the same count keeps the existing
                // filters. Example: going from 2 to 3 gives three fresh filters, and going from 2
                // to 2 keeps both.
                if (value == 0)
                {
                    FtArryRmsl = null;
                }
                else if (countFtRms != value)
                {
                    FtArryRmsl = new Filter[value];
                    for (int i = 0; i < value; i++)
                    {
                        FtArryRmsl[i] = new Filter();
                    }
                }
                countFtRms = value;
            }
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        public override byte[] GetBytes()
        {
            // This is the byte order and must match ArryToData and Length: gain, the PEQs, both
            // high/low-pass filters, FIR, RMS limiter, its shaping filters, peak limiter, damping.
            List<byte> ary = new List<byte>();
            ary.AddRange(gain.GetBytes());

            for (int i = 0; i < CountFt; i++)
            {
                ary.AddRange(FtArry[i].GetBytes());
            }
            ary.AddRange(FtArryHL[0].GetBytes());
            ary.AddRange(FtArryHL[1].GetBytes());

            if (fir != null)
            {
                ary.AddRange(fir.GetBytes());
            }

            if (rmsl != null)
            {
                ary.AddRange(rmsl.GetBytes());
            }

            for (int i = 0; i < CountFtRms; i++)
            {
                ary.AddRange(FtArryRmsl[i].GetBytes());
            }

            if (peak != null)
            {
                ary.AddRange(peak.GetBytes());
            }
            if (damp != null)
            {
                ary.AddRange(damp.GetBytes());
            }

            return ary.ToArray();
        }

        /// <summary>
        /// 将数据转为参数值
        /// </summary>
        /// <param name="arry"></param>
        /// <param name="indexer"></param>
        /// <returns>异常列表</returns>
        public override List<string> ArryToData(byte[] arry, int indexer)
        {
            // Each block that fails to read adds a labelled message, and an empty list means every
            // block was read.
            List<string> ret = new List<string>();

            if (!gain.ArryToData(arry, indexer))
            {
                ret.Add("gain " + gain.Error);
            }

            // The offset moves on by each block's length even after a failed read, so later blocks
            // are still read at their own positions. With CountFt 3, for example, the
            // high/low-pass pair starts at indexer + gain.Length + 3 * Filter.Length.
            indexer += gain.Length;
            for (int i = 0; i < CountFt; i++)
            {
                if (!FtArry[i].ArryToData(arry, indexer))
                {
                    ret.Add(string.Format("FtArry[{0}] {1}", i, FtArry[i].Error));
                }
                indexer += Filter.Length;
            }

            for (int i = 0; i < 2; i++)
            {
                if (!FtArryHL[i].ArryToData(arry, indexer))
                {
                    ret.Add(string.Format("FtArryHL[{0}] {1}", i, FtArryHL[i].Error));
                }
                indexer += FtArryHL[i].Length;
            }

            if (fir != null)
            {
                if (!fir.ArryToData(arry, indexer))
                {
                    ret.Add("fir " + fir.Error);
                }
                indexer += fir.Length;
            }

            if (rmsl != null)
            {
                if (!rmsl.ArryToData(arry, indexer))
                {
                    ret.Add("rmsl " + rmsl.Error);
                }
                indexer += LimiterRms.Length;
            }

            if (CountFtRms != 0)
            {
                for (int i = 0; i < CountFtRms; i++)
                {
                    if (!FtArryRmsl[i].ArryToData(arry, indexer))
                    {
                        ret.Add(string.Format("FtArryHL[{0}] {1}", i, FtArryRmsl[i].Error));
                    }
                    indexer += Filter.Length;
                }
            }

            if (peak != null)
            {
                if (!peak.ArryToData(arry, indexer))
                {
                    ret.Add("peak " + peak.Error);
                }
                indexer += LimiterPeak.Length;
            }
            if (damp != null)
            {
                if (!damp.ArryToData(arry, indexer))
                {
                    ret.Add("damp" + damp.Error);
                }
                indexer += Damp.Length;
            }

            return ret;
        }

        /// <summary>
        /// String
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Each block gets its own line, separated by newlines, and PEQ indexes are padded to
            // two digits, as in PEQ[03].
            string ret = string.Format("Gain {0}", gain.ToString());
            for (int i = 0; i < CountFt; i++)
            {
                ret += string.Format("\nPEQ[{0:D2}] {1}", i, FtArry[i]);
            }
            ret += string.Format("\nHLP[0] {0}", FtArryHL[0]);
            ret += string.Format("\nHLP[1] {0}", FtArryHL[1]);
            if (fir != null)
            {
                ret += string.Format("\nFir {0}", fir);
            }

            if (rmsl != null)
            {
                ret += string.Format("\nRmsl {0}", rmsl);
            }
            for (int i = 0; i < CountFtRms; i++)
            {
                ret += string.Format("\nRmslPEQ[{0}] {1}", i, FtArryRmsl[i]);
            }
            if (peak != null)
            {
                ret += string.Format("\nPeak {0}", peak);
            }
            if (damp != null)
            {
                ret += string.Format("\nDamp {0}", damp);
            }

            return ret;
        }

        /// <summary>
        /// 设置增益
        /// </summary>
        /// <param name="source"></param>
        /// <param name="tips">提示</param>
        /// <param name="errr">错误</param>
        public override void SetGain(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;

            // A source that is not an OutPara only sets errr. Nothing is changed and tips stays
            // null.
            if (!(source is OutPara))
            {
                errr = "类型不正确\n";
                return;
            }
            OutPara outPara = source as OutPara;

            // Only gain is copied here, and gainType is left as it is.
            gain.Set(outPara.gain);
        }

        /// <summary>
        /// 设置PEQ
        /// </summary>
        /// <param name="source"></param>
        /// <param name="tips"></param>
        /// <param name="errr"></param>
        public override void SetPEQ(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;

            if (!(source is OutPara))
            {
                errr = "类型不正确\n";
                return;
            }
            OutPara outPara = source as OutPara;
            OutPara outPara_Dick = this;

            // When FtArryHL is null neither branch runs, and only the FIR step below can change
            // anything.
            if (outPara_Dick.FtArryHL != null)
            {
                if (outPara_Dick.FtArryHL is FilterHLC1[])
                {
                    // With FilterHLC1 the high/low-pass filters use PEQ slots. The second filter
                    // is given the first filter's occupied count as its start, and those leading
                    // slots of FtArry are cleared below.
                    outPara_Dick.FtArryHL[0].Set(outPara.FtArryHL[0], 0);
                    outPara_Dick.FtArryHL[1].Set(outPara.FtArryHL[1], outPara.FtArryHL[0].GetOccupyCount());

                    List<Filter> ftlist = new List<Filter>();
                    ftlist.AddRange(outPara.FtArry);
                    // With equal enable values, filters are ordered by ascending f0. The enable
                    // term is doubled so that, when each CompareTo returns -1, 0 or 1, a higher
                    // enable outranks f0 and enabled filters come first.
                    ftlist.Sort((Filter a, Filter b) =>
                    {
                        return b.enable.CompareTo(a.enable) * 2 + a.f0.CompareTo(b.f0);
                    });
                    int count = ftlist.FindAll((Filter a) =>
                    { return a.enable == 1; }).Count;

                    int countt = outPara_Dick.CountFt;
                    // Example: with CountFt 10 and each high/low-pass filter occupying 1 slot,
                    // zonySub is 2. Slots 0 and 1 are cleared and slots 2 to 9 take the first 8
                    // sorted source filters.
                    int zonySub = outPara_Dick.FtArryHL[0].GetOccupyCount() + outPara_Dick.FtArryHL[1].GetOccupyCount();
                    for (int i = 0; i < countt; i++)
                    {
                        // Slots before zonySub get Set(null). The remaining slots take sorted
                        // source filters in order, and once the list runs out they also get null.
                        outPara_Dick.FtArry[i].Set(i < zonySub ? null : (i - zonySub < ftlist.Count ? ftlist[i - zonySub] : null));
                    }

                    // A tip is added when the enabled source filters and the occupied slots
                    // together exceed CountFt. In the example above, 9 enabled filters need 11
                    // slots against 10, so the ninth filter is dropped and the tip is added.
                    if (outPara_Dick.CountFt < count + zonySub)
                    {
                        tips += "滤波器不够用\n";
                    }
                }
                else if (outPara_Dick.FtArryHL is FilterHLC2[])
                {
                    // With FilterHLC2 the high/low-pass filters use no PEQ slots. Sorted source
                    // filters fill FtArry from slot 0, and the high/low-pass pair is copied
                    // afterwards.
                    List<Filter> ftlist = new List<Filter>();
                    ftlist.AddRange(outPara.FtArry);
                    ftlist.Sort((Filter a, Filter b) =>
                    {
                        return b.enable.CompareTo(a.enable) * 2 + a.f0.CompareTo(b.f0);
                    });
                    int count = ftlist.FindAll((Filter a) =>
                    { return a.enable == 1; }).Count;

                    int countt = outPara_Dick.CountFt;
                    for (int i = 0; i < countt; i++)
                    {
                        outPara_Dick.FtArry[i].Set(i < ftlist.Count ? ftlist[i] : null);
                    }

                    if (outPara_Dick.CountFt < count)
                    {
                        tips += "滤波器不够用\n";
                    }

                    outPara_Dick.FtArryHL[0].Set(outPara.FtArryHL[0]);
                    outPara_Dick.FtArryHL[1].Set(outPara.FtArryHL[1]);
                }
            }
            // The FIR is copied only when this object has one, and a source without a FIR passes
            // null to Set.
            if (outPara_Dick != null)
            {
                if (outPara_Dick.fir != null)
                {
                    outPara_Dick.fir.Set(outPara != null ? outPara.fir : null);
                }
            }
        }

        /// <summary>
        /// 设置增益和PEQ
        /// </summary>
        /// <param name="source"></param>
        /// <param name="tips"></param>
        /// <param name="errr"></param>
        public override void SetGainAndPEQ(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;

            string ttips;
            string eerr;
            // SetGain and SetPEQ each check the source type, so a wrong source puts the type
            // message into errr twice.
            SetGain(source, out ttips, out eerr);

            // tips and errr start as null, and += with a null string acts like concatenating an
            // empty string, so the results of the steps are simply joined.
            tips += ttips;
            errr += eerr;

            SetPEQ(source, out ttips, out eerr);

            tips += ttips;
            errr += eerr;
        }

        /// <summary>
        /// 设置限制
        /// </summary>
        /// <param name="source"></param>
        /// <param name="tips"></param>
        /// <param name="errr"></param>
        public override void SetLimitAndDamp(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;
            if (!(source is OutPara))
            {
                errr = "类型不正确\n";
                return;
            }
            // The four optional blocks, rmsl, FtArryRmsl, peak and damp, each follow the same
            // pattern. A tip is added when source and target differ in having the block. If the
            // target has it, it is copied from the source, or reset to a new default instance when
            // the source lacks it. A target without the block is left as it is.
            bool sA;
            bool sB;
            OutPara outParaA = source as OutPara;
            OutPara outParaB = this;

            sA = outParaA.rmsl == null ? false : true;
            sB = outParaB.rmsl == null ? false : true;

            if (sA != sB)
            {
                tips += string.Format("RMS限幅器 源={0} 目标={1}\n", sA ? "有" : "无", sB ? "有" : "无");
            }
            if (sB)
            {
                outParaB.rmsl.Set(sA ? outParaA.rmsl : new LimiterRms());
            }

            sA = outParaA.FtArryRmsl == null ? false : true;
            sB = outParaB.FtArryRmsl == null ? false : true;

            if (sA != sB)
            {
                tips += string.Format("频率成形 源={0} 目标={1}\n", sA ? "有" : "无", sB ? "有" : "无");
            }
            if (sB)
            {
                if (sA)
                {
                    List<Filter> ftlist = new List<Filter>();
                    ftlist.AddRange(outParaA.FtArryRmsl);
                    // This uses the same ordering as SetPEQ, but only the first two sorted filters
                    // are copied, so both arrays must hold at least two filters.
                    ftlist.Sort((Filter a, Filter b) =>
                    {
                        return b.enable.CompareTo(a.enable) * 2 + a.f0.CompareTo(b.f0);
                    });

                    outParaB.FtArryRmsl[0].Set(ftlist[0]);
                    outParaB.FtArryRmsl[1].Set(ftlist[1]);
                }
                else
                {
                    // The source has no shaping filters, so the target's first two are reset to
                    // default filters.
                    outParaB.FtArryRmsl[0].Set(new Filter());
                    outParaB.FtArryRmsl[1].Set(new Filter());
                }
            }
            sA = outParaA.peak == null ? false : true;
            sB = outParaB.peak == null ? false : true;
            if (sA != sB)
            {
                tips += string.Format("峰值限幅 源={0} 目标={1}\n", sA ? "有" : "无", sB ? "有" : "无");
            }
            if (sB)
            {
                outParaB.peak.Set(sA ? outParaA.peak : new LimiterPeak());
            }

            sA = outParaA.damp == null ? false : true;
            sB = outParaB.damp == null ? false : true;
            if (sA != sB)
            {
                tips += string.Format("阻尼     源={0} 目标={1}\n", sA ? "有" : "无", sB ? "有" : "无");
            }
            if (sB)
            {
                outParaB.damp.Set(sA ? outParaA.damp : new Damp());
            }
        }

        /// <summary>
        /// 全部参数
        /// </summary>
        /// <param name="source"></param>
        /// <param name="tips"></param>
        /// <param name="errr"></param>
        public override void Set(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;

            // The type is checked here as well, so a wrong source stops before any of the three
            // steps and errr holds a single message.
            if (!(source is OutPara))
            {
                errr = "数据源类型不正确\n";
                return;
            }
            string ttips;
            string eerr;
            OutPara outPara = source as OutPara;
            // The steps run as gain, then PEQ and FIR, then limiters and damping, and tips and
            // errors from each step are joined in that order.
            SetGain(outPara, out ttips, out eerr);

            tips += ttips;
            errr += eerr;

            SetPEQ(outPara, out ttips, out eerr);

            tips += ttips;
            errr += eerr;

            SetLimitAndDamp(outPara, out ttips, out eerr);

            tips += ttips;
            errr += eerr;
        }

        /// <summary>
        /// This writes the same sequence as the start of GetBytes, up to and including the FIR. It
        /// leaves out the RMS limiter, its shaping filters, the peak limiter and damping.
        /// </summary>
        public byte[] GetPEQBytes()
        {
            List<byte> ary = new List<byte>();
            ary.AddRange(gain.GetBytes());

            for (int i = 0; i < CountFt; i++)
            {
                ary.AddRange(FtArry[i].GetBytes());
            }
            ary.AddRange(FtArryHL[0].GetBytes());
            ary.AddRange(FtArryHL[1].GetBytes());

            if (fir != null)
            {
                ary.AddRange(fir.GetBytes());
            }

            return ary.ToArray();
        }

        public override object Clone()
        {
            // Clone goes through the copy constructor and follows its rules, such as leaving
            // FtArryHL null when the array has any other type.
            return new OutPara(this);
        }

    }
}
