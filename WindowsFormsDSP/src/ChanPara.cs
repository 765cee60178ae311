/*
 * Base for channel parameter sets: a gain block plus an array of PEQ filters, with virtual members
 * for serial length, byte conversion and copying settings from another set. The base versions do
 * nothing: Length is 0, GetBytes and ArryToData return null, and each Set method returns null tips
 * and errors. Subclasses override the ones their layout needs. Clone uses the copy constructor,
 * which clones the gain and every filter.
 */
using System.Collections.Generic;

namespace WindowsFormsDSP
{
    public class ChanPara
    {
        /// <summary>
        /// 获取Gain类型
        /// </summary>
        public GainType GainType
        {
            get { return gainType; }
            // Setting GainType replaces gain with a new default Gain or GainBypass, discarding the
            // current gain values; any other value leaves gain as it was.
            set
            {
                gainType = value;
                if (gainType == GainType.Gain) gain = new Gain();
                if (gainType == GainType.GainBypass) gain = new GainBypass();
            }
        }
        protected GainType gainType;
        #region 增益，滤波器
        /// <summary>
        /// 增益
        /// </summary>
        public GainBass gain;
        /// <summary>
        /// 滤波器
        /// </summary>
        public Filter[] FtArry;
        /// <summary>
        /// 滤波器数量（通过此成员变量改变FtArry的长度）
        /// </summary>
        public int CountFt
        {
            get { return countFt; }
            set
            {
                // Zero clears FtArry to null. A different count allocates a fresh array of default
                // filters, dropping all existing filter settings, while the same count keeps the
                // array as it is.
                if (value == 0) FtArry = null;
                else if (countFt != value)
                {
                    FtArry = new Filter[value];
                    for (int i = 0; i < value; i++)
                    {
                        FtArry[i] = new Filter();
                    }
                }
                countFt = value;
            }
        }
        protected int countFt;
        #endregion

        /// <summary>
        /// Serial byte count of this set; 0 in the base.
        /// </summary>
        public virtual int Length { get { return 0; } }

        public ChanPara(){ }
        /// <summary>
        /// Needs para.gain to be non-null and para.FtArry to hold at least countFt filters. With a
        /// count of 0 the copy gets an empty array rather than null.
        /// </summary>
        public ChanPara(ChanPara para)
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
        public virtual byte[] GetBytes() { return null; }
        public virtual List<string> ArryToData(byte[] arry, int indexer) { return null; }

        /// <summary>
        /// 设置增益
        /// </summary>
        /// <param name="source"></param>
        /// <param name="tips"></param>
        /// <param name="errr"></param>
        public virtual void SetGain(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;
        }
        /// <summary>
        /// 设置参量均衡器
        /// </summary>
        /// <param name="source"></param>
        /// <param name="tips"></param>
        /// <param name="errr"></param>
        public virtual void SetPEQ(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;
        }
        /// <summary>
        /// 设置增益和参量均衡
        /// </summary>
        /// <param name="source"></param>
        /// <param name="tips"></param>
        /// <param name="errr"></param>
        public virtual void SetGainAndPEQ(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;
        }
        /// <summary>
        /// 设置输出限制和阻尼
        /// </summary>
        /// <param name="source"></param>
        /// <param name="tips"></param>
        /// <param name="errr"></param>
        public virtual void SetLimitAndDamp(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;
        }
        /// <summary>
        /// 设置（所有）
        /// </summary>
        /// <param name="source"></param>
        /// <param name="tips"></param>
        /// <param name="errr"></param>
        public virtual void Set(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;
        }

        /// <summary>
        /// Subclasses override this so the copy keeps their own type and extra members.
        /// </summary>
        public virtual object Clone()
        {
            return new ChanPara(this);
        }
    }
}
