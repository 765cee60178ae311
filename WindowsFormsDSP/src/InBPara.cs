/*
 * Input channel B parameters whose filters are FilterRcosine objects at 24 bytes each, instead of
 * the base 20-byte Filter. The new FtArry and CountFt hide the base members, so code must reach
 * them through an InBPara reference; through a ChanPara reference it sees the base array instead.
 * SetNewFc spreads the filter centre values evenly on a log-2 scale between two limits.
 */
using System.Collections.Generic;
using System;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 输入通道B处理参数（高音）
    /// </summary>
    public class InBPara : ChanPara
    {
        /// <summary>
        /// Separate from the inherited FtArry; GetBytes, ArryToData and ToString here use this one.
        /// </summary>
        new public FilterRcosine[] FtArry;

        public InBPara()
        {

        }

        #region String Read/Write
        /// <summary>
        /// 数据长度
        /// </summary>
        public override int Length { get { return gain.Length + 24 * CountFt; } }
        /// <summary>
        /// 滤波器数量（通过此成员变量改变FtArry的长度）
        /// </summary>
        new public int CountFt
        {
            get { return countFt; }
            // Same rules as the base setter, but it fills FilterRcosine objects: 0 gives null, a
            // new count gives fresh defaults, and the same count keeps the current ones.
            set
            {
                if (value == 0) FtArry = null;
                else if (countFt != value)
                {
                    FtArry = new FilterRcosine[value];
                    for (int i = 0; i < value; i++)
                    {
                        FtArry[i] = new FilterRcosine();
                    }
                }
                countFt = value;
            }
        }
        /// <summary>
        /// Splits the log-2 span from star to stop into CountFt equal bands and puts each fa at a
        /// band centre, rounded by size: 3 decimals below 100, 2 below 1000, 1 below 10000, and
        /// whole numbers above. sa gets the band width rounded to 3 decimals. E.g. 20 to 20480 with
        /// 10 filters gives a pitch of 1.0, and the first centre is 2^(log2 20 + 0.5) ≈ 28.284.
        /// </summary>
        public void SetNewFc(double star, double stop)
        {
            double max = Math.Log(star, 2);
            double min = Math.Log(stop, 2);
            double pitch = (min - max) / CountFt;

            for (int i = 0; i < CountFt; i++)
            {
                double x = max + pitch * (i + 0.5);
                double value = Math.Pow(2, x);
                if (value < 100)
                {
                    value = (int)((value / 0.001) + 0.5) * 0.001;
                }
                else if (value < 1000)
                {
                    value = (int)((value / 0.01) + 0.5) * 0.01;
                }
                else if (value < 10000)
                {
                    value = (int)((value / 0.1) + 0.5) * 0.1;
                }
                else
                {
                    value = (int)((value / 1.0) + 0.5) * 1.0;
                }
                FtArry[i].fa = (float)value;
                FtArry[i].sa = (float)((int)((pitch / 0.001) + 0.5) * 0.001);
            }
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
            return list.ToArray();
        }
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
                    result.Add(string.Format("FtHighArry[{0:D2}] {1}",i, FtArry[i].Error));
                }
                // Each FilterRcosine occupies 24 bytes, matching Length.
                indexer += 24;
            }
            return result;
        }
        /// <summary>
        /// 输出显示字符
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string text = string.Format("Gain {0}", gain);
            for (int i = 0; i < CountFt; i++)
            {
                text += string.Format("\nHPEQ[{0}] {1}",i, FtArry[i]);
            }
            return text;
        }
        #endregion
    }
}
