/*
 * Holds per-channel option flags and the channel layout they belong to. EQOPtionSum keeps one
 * EQOPtionOne per channel in everyone, plus Count and Index, where Index selects one special
 * channel. Each constructor or Set call builds or resizes that list and rewrites its flags. Set
 * reuses existing channel objects and only adds or drops entries at the end.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    public class EQOPtionOne
    {
        /// <summary>
        /// 增益叠加
        /// </summary>
        public bool SumGain_;
        /// <summary>
        /// 增益均衡
        /// </summary>
        public bool AvGain_;
        /// <summary>
        /// 相位叠加
        /// </summary>
        public bool SumPhase;
        /// <summary>
        /// 频率相位
        /// </summary>
        public bool FtPhase;
        /// <summary>
        /// 延时均衡
        /// </summary>
        public bool AvDelay;

    }
    public class EQOPtionSum
    {

        /// <summary>
        /// Leaves Count and Index at 0 and everyone empty until Set is called.
        /// </summary>
        public EQOPtionSum() { }
        public int Count { get { return count; } }
        public int Index { get { return index; } }
        int count;
        int index;
        /// <summary>
        /// list的count代表通道数,然后里面有index属性说明该通道类型,true代表特殊前置通道（数值叠加）
        /// </summary>
        public List<EQOPtionOne> everyone = new List<EQOPtionOne>();

        /// <summary>
        /// 根据通道数初始化list
        /// </summary>
        /// <param name="num"></param>
        public EQOPtionSum(int num)
        {
            count = num;
            // Index -1 matches no channel, yet this constructor still gives every channel SumGain_
            // true.
            index = -1;
            for (int i = 0; i < num; i++)
            {
                EQOPtionOne one = new EQOPtionOne();
                one.SumGain_ = true;
                everyone.Add(one);
            }
        }
        /// <summary>
        /// 根据通道数，和特殊下标初始化list
        /// </summary>
        /// <param name="num"></param>
        /// <param name="ch"></param>
        public EQOPtionSum(int num, int ch)
        {
            count = num;
            index = ch;
            for (int i = 0; i < num; i++)
            {
                EQOPtionOne one = new EQOPtionOne();
                // For example, num 4 and ch 2 mark only everyone[2] with SumGain_ and AvGain_. A
                // ch outside 0..num-1 leaves every flag false.
                if (i == ch)
                {
                    one.SumGain_ = true;
                    one.AvGain_ = true;
                }
                everyone.Add(one);

            }
        }

        /// <summary>
        /// 设置通道数和特殊通道
        /// </summary>
        /// <param name="num"></param>
        /// <param name="index"></param>
        public void Set(int num, int index)
        {
            this.count = num;
            this.index = index;
            // Grows or trims the list to exactly num entries from the end, keeping earlier objects
            // as the same instances.
            while (everyone.Count < num)
            {
                EQOPtionOne one = new EQOPtionOne();
                everyone.Add(one);
            }
            while (everyone.Count > num)
            {
                everyone.RemoveAt(everyone.Count - 1);
            }
            // Every flag is rewritten, so earlier settings are discarded. For example, Set(3, 1)
            // leaves SumGain_ and AvGain_ true only on channel 1, and all other flags false.
            for (int i = 0; i < num; i++)
            {
                everyone[i].SumGain_ = i == index;
                everyone[i].SumPhase = false;
                everyone[i].AvGain_ = i == index;
                everyone[i].AvDelay = false;
                everyone[i].FtPhase = false;
            }
        }
    }
}
