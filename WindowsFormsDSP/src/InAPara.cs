/*
 * Input channel parameters made of just the inherited gain and PEQ filter array. Serial length,
 * byte output, parsing and display all take the gain first and then each filter in array order at
 * 20 bytes per filter, so a filter's own byte count must stay 20. The Set methods copy from
 * another InAPara: the gain directly, and the filters after sorting enabled ones first by
 * ascending f0.
 */
using System.Collections.Generic;
using System.Linq;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 输入处理参数
    /// </summary>
    public class InAPara : ChanPara
    {
        public InAPara()
        {
        }

        /// <summary>
        /// Deep copy of gain and filters; the source must have a gain and at least countFt filters.
        /// </summary>
        public InAPara(InAPara para)
        {
            gainType = para.gainType;
            gain = para.gain.Clone() as GainBass;
            countFt = para.countFt;
            FtArry = new Filter[para.countFt];
            for (int i = 0; i < CountFt; i++)
            {
                FtArry[i] = para.FtArry[i].Clone() as Filter;
            }
        }

        #region String Read/Write
        /// <summary>
        /// 数据长度
        /// </summary>
        public override int Length { get { return gain.Length + 20 * CountFt; } }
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
            return list.ToArray();
        }
        /// <summary>
        /// The offset advances by a fixed size even after a failed part, so later parts stay
        /// aligned; an empty returned list means success.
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
                    result.Add(string.Format("FtArry[{0}] {1}",i, FtArry[i].Error));
                }
                indexer += 20;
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
            // Any other source type leaves gain untouched and returns an error text.
            if (!(source is InAPara))
            {
                errr = "数据源类型不正确\n";
                return;
            }
            var inA = source as InAPara;
            this.gain.Set(inA.gain);
        }
        /// <summary>
        /// 设置参量均衡器
        /// </summary>
        /// <param name="source"></param>
        /// <param name="tips"></param>
        /// <param name="errr"></param>
        public override void SetPEQ(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;
            if (!(source is InAPara))
            {
                errr = "数据源类型不正确\n";
                return;
            }
            InAPara iPara = source as InAPara;
            InAPara oPara = this;
            //PEQ
            List<Filter> ftArry = new List<Filter>();
            // Sorting a copy leaves the source array order unchanged.
            ftArry.AddRange(iPara.FtArry);
            // Enabled filters sort ahead of disabled ones, and within each group by ascending f0.
            // Example: filters (enable 0, f0 50), (1, 2000), (1, 300) sort to (1, 300), (1, 2000),
            // (0, 50).
            ftArry.Sort((Filter a, Filter b) => { return (b.enable.CompareTo(a.enable)*2 + (a.f0.CompareTo(b.f0))); });
            int countFilter = ftArry.FindAll((Filter a) => { return a.enable == 1; }).Count;
            // If the target has fewer slots than enabled filters, a tip is added, and the enabled
            // filters with the highest f0 are dropped.
            if (oPara.CountFt < countFilter) tips += "滤波器不够用\n";
            int count = oPara.CountFt;
            for (int i = 0; i < count; i++)
            {
                // Target slots beyond the source filter count are given null.
                oPara.FtArry[i].Set(i < ftArry.Count ? ftArry[i] : null);
            }
        }
        /// <summary>
        /// 设置增益和参量均衡
        /// </summary>
        /// <param name="source"></param>
        /// <param name="tips"></param>
        /// <param name="errr"></param>
        public override void SetGainAndPEQ(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;
            string ttips, terrr;

            // Each step's tips and errors are appended. Two null pieces concatenate to an empty
            // string, so the outputs come back as "" rather than null when nothing was reported.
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
            // Same steps as SetGainAndPEQ, since an InAPara holds only gain and filters.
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
            return new InAPara(this);

        }
    }
}
