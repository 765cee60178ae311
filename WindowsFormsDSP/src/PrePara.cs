/*
 * Parameter set of gain, PEQ filters and one FIR block. It overrides Length and the Set methods
 * but not GetBytes or ArryToData, so those fall back to the ChanPara versions that return null.
 * SetPEQ copies the filters in sorted order and then the FIR data, and Set runs SetGain and then
 * SetPEQ after one type check.
 */
using System.Collections.Generic;

namespace WindowsFormsDSP
{
    public class PrePara : ChanPara
    {
        public Fir fir;

        public PrePara() { }
        public PrePara(PrePara para)
        {
            gainType = para.gainType;
            gain = para.gain.Clone() as GainBass;
            countFt = para.countFt;
            FtArry = new Filter[para.countFt];
            for (int i = 0; i < CountFt; i++)
            {
                FtArry[i] = para.FtArry[i].Clone() as Filter;
            }
            // fir stays null when the source has none.
            fir = para.fir == null ? null : para.fir.Clone() as Fir;
        }

        #region String Read/Write
        /// <summary>
        /// 数据长度
        /// </summary>
        public override int Length
        {
            // fir is always counted here, so reading Length needs fir to be set.
            get { return gain.Length + 20 * CountFt + fir.Length; }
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
            // Any other source type leaves gain as it is and reports through errr.
            if (!(source is PrePara))
            {
                errr = "类型不正确\n";
                return;
            }
            PrePara iPara = source as PrePara;
            this.gain.Set(iPara.gain);
        }
        public override void SetPEQ(object source, out string tips, out string errr)
        {
            tips = null;
            errr = null;
            if (!(source is PrePara))
            {
                errr = "类型不正确\n";
                return;
            }
            PrePara iPara = source as PrePara;
            PrePara oPara = this;
            //PEQ
            List<Filter> ftArry = new List<Filter>();
            ftArry.AddRange(iPara.FtArry);
            // Enabled filters come first, then ascending f0 within each group, so the lowest-f0
            // enabled filters fill the target slots first.
            ftArry.Sort((Filter a, Filter b) => { return (b.enable.CompareTo(a.enable) * 2 + (a.f0.CompareTo(b.f0))); });
            int countFilter = ftArry.FindAll((Filter a) => { return a.enable == 1; }).Count;
            // The tip only warns; the loop below still fills every target slot.
            if (oPara.CountFt < countFilter) tips += "滤波器不够用\n";
            int count = oPara.CountFt;
            for (int i = 0; i < count; i++)
            {
                // Slots past the source list get null. Afterwards fir is updated only if this
                // instance has one.
                oPara.FtArry[i].Set(i < ftArry.Count ? ftArry[i] : null);
            }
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
            // One type check here, so a wrong source gives a single error instead of one from each
            // step.
            if (!(source is PrePara))
            {
                errr = "数据源类型不正确\n";
                return;
            }
            string ttips, terrr;
            PrePara iPara = source as PrePara;
            this.SetGain(iPara, out ttips, out terrr);
            tips += ttips;
            errr += terrr;

            this.SetPEQ(iPara, out ttips, out terrr);
            tips += ttips;
            errr += terrr;
        }
        #endregion

        public override object Clone()
        {
            return new PrePara(this);
        }
    }
}
