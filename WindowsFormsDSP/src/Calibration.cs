/*
 * Holds per-channel input calibration values and converts them to and from a serial byte block.
 * The block is one start byte followed by each channel's bytes in array order. Length, ArryToData
 * and GetBytes all depend on that layout, so a channel's Length must match its non-null level and
 * delay values. ArryToData parses into the existing CaliValue objects and records each value's
 * byte offset, so the Addr values only mean something after a parse. Set copies another instance
 * channel by channel and reports mismatches as text.
 */
using System.Collections.Generic;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 校准系数
    /// </summary>
    public class Calibration
    {
        /// <summary>
        /// 通道校准
        /// </summary>
        public CaliChan[] calichan;
        /// <summary>
        /// 数字输入
        /// </summary>
        public int CountDigital { get; private set; }
        /// <summary>
        /// 模拟输入
        /// </summary>
        public int CountAnalog { get; private set; }
        /// <summary>
        /// 串口起始地址
        /// </summary>
        public byte start = 3;

        /// <summary>
        /// Allocates one default CaliChan per channel, digital plus analog, so no slot is null; for
        /// example 2 digital and 4 analog give six entries.
        /// </summary>
        public Calibration(int digital, int analog)
        {
            CountDigital = digital;
            CountAnalog = analog;

            calichan = new CaliChan[digital + analog];
            for (int i = 0; i < calichan.Length; i++)
            {
                calichan[i] = new CaliChan();
            }
        }

        /// <summary>
        /// Deep copy: each channel is cloned, so editing the copy leaves the source untouched. The
        /// array is sized from the counts but filled from the source array length; these match when
        /// the source was built by either constructor.
        /// </summary>
        public Calibration(Calibration source)
        {
            CountDigital = source.CountDigital;
            CountAnalog = source.CountAnalog;

            calichan = new CaliChan[CountDigital + CountAnalog];
            for (int i = 0; i < source.calichan.Length; i++)
            {
                calichan[i] = (CaliChan)source.calichan[i].Clone();
            }
        }

        /// <summary>
        /// Offset of the start byte in the last array passed to ArryToData; zero until then.
        /// </summary>
        int addr;
        /// <summary>
        /// 串口的起始地址
        /// </summary>
        public int Addr { get { return addr; } }

        /// <summary>
        /// 串口数据长度
        /// </summary>
        public int Length
        {
            get
            {
                // Starts at 1 for the leading start byte; e.g. three channels of 8 bytes each give
                // 25.
                int length = 1;
                for (int i = 0; i < calichan.Length; i++)
                {
                    length += calichan[i].Length;
                }
                return length;
            }
        }
        string error = null;
        /// <summary>
        /// 解析出错信息
        /// </summary>
        public string Error { get { return error; } }


        public CaliValue Get(int Index)
        {
            if (calichan == null) return null;
            // Each channel has two values, so valid indices run from 0 to twice the channel count
            // minus one, and anything above returns null.
            if (Index >= (calichan.Length << 1)) return null;
            // An even index selects the level value and an odd one the delay value of channel
            // Index/2; e.g. Index 5 is channel 2's delay.
            if ((Index & 1) == 0) return calichan[Index >> 1].caliLevel;
            else return calichan[Index >> 1].caliDelay;
        }


        /// <summary>
        /// 将串口数据转到数据
        /// </summary>
        /// <param name="data">读取串口的数组</param>
        /// <param name="index">data索引的起始位</param>
        public bool ArryToData(byte[] data, int index)
        {
            bool result = true;
            // Errors from a previous parse are cleared. Later messages are appended, and
            // concatenating onto null simply yields the new text.
            error = null;
            // The whole block must fit before any byte is read, so a short array fails without
            // touching any value.
            if ((index + Length) > data.Length)
            {
                error += string.Format("Array.Length({0}) < index({1})+ size({2})", data.Length, index, Length);
                return false;
            }

            // A wrong start byte is recorded, but parsing continues, so the values are still
            // loaded while the method returns false.
            if (data[index] != start)
            {
                result = false;
                error += string.Format("Array[{0}] = {1}", index, data[index]);
            }
            // Addr keeps the start byte's offset, and the post-increment moves index to the first
            // channel value.
            addr = index++;

            for (int i = 0; i < calichan.Length; i++)
            {
                var cali = calichan[i];
                if (cali.caliLevel!=null)
                {
                    try
                    {
                        // Reads four bytes as a float in the machine's byte order.
                        cali.caliLevel.value = System.BitConverter.ToSingle( data, index);
                    }
                    catch
                    {
                        // On failure the old value is kept and the four raw bytes are appended to
                        // the error in hex.
                        result = false;
                        error += string.Format("cali[{0}].caliLevel Array = ",i);
                        for (int j = 0; j < 4; j++)
                        {
                            error += string.Format("{0:X2} ",data[index+j] );
                        }
                    }
                    // The value's offset is stored whether or not the read succeeded, and index
                    // moves on 4 bytes either way so later values stay aligned.
                    cali.caliLevel.Addr = (ushort)index;
                    index += 4;
                }
                if (cali.caliDelay != null)
                {
                    try
                    {
                        cali.caliDelay.value = System.BitConverter.ToSingle(data, index);
                    }
                    catch
                    {
                        result = false;
                        error += string.Format("cali[{0}].caliDelay Array = ", i);
                        for (int j = 0; j < 4; j++)
                        {
                            error += string.Format("{0:X2} ", data[index + j]);
                        }
                    }
                    cali.caliDelay.Addr = (ushort)index;
                    index += 4;
                }
            }
            return result;
        }
        public byte[] GetBytes()
        {
            List<byte> list = new List<byte>();

            // The start byte leads the block, matching the check in ArryToData.
            list.Add(start);//串口起始地址
            
            for (int i = 0; i < calichan.Length; i++)
            {
                byte[] data = calichan[i].GetBytes();
                // Channels that return null contribute nothing.
                if (data != null)
                {
                    list.AddRange(data);
                }
            }
            return list.ToArray();
        }
        public override string ToString()
        {
            string text = string.Format("Input Calibration start:{0}",start);
            for (int i = 0; i < calichan.Length; i++)
            {
                text += string.Format("\nInput[{0}] {1}", i, calichan[i].ToString());
            }
            return text;
        }
        /// <summary>
        /// Copies matching channels from cs into this instance. Count differences and channels
        /// present on only one side go into tips with 1-based numbers; errr is always returned
        /// null.
        /// </summary>
        public void Set(Calibration cs,out string tips ,out string errr)
        {
            Calibration cd = this;
            tips = null;
            errr = null;
            if (cs.CountAnalog != cd.CountAnalog) tips += string.Format("输入补偿模拟 源={0} 目标={1}\n", cs.CountAnalog, cd.CountAnalog);
            if (cs.CountDigital != cd.CountDigital) tips += string.Format("输入补偿数字 源={0} 目标={1}\n", cs.CountDigital, cd.CountDigital);
            int max = cs.calichan.Length > cd.calichan.Length ? cs.calichan.Length : cd.calichan.Length;
            for (int i = 0; i < max; i++)
            {
                if (i >= cs.calichan.Length)
                {
                    tips += string.Format("  源没有输入补偿[{0}]\n", i + 1);
                }
                else if (i >= cd.calichan.Length)
                {
                    tips += string.Format("目标没有输入补偿[{0}]\n", i + 1);
                }
                else
                {
                    // Each channel reports its own differences as text; null or empty means there
                    // is nothing to report.
                    string text = cd.calichan[i].Set(cs.calichan[i]);
                    if (text != null && text != "")
                    {
                        tips += string.Format("输入补偿[{0}] {1}\n", i + 1, text);
                    }
                }
            }
        }
        public object Clone()
        {
            return new Calibration(this);
        }
    }
}
