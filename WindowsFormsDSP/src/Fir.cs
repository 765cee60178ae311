/*
 * Keeps a filter's taps twice: HnDsp in stored order, and HnCac, which every loader in this class
 * fills as the reverse, so HnCac[Count-1-i] matches HnDsp[i]. The byte image is a start byte, an
 * enable byte, then Count floats of four bytes each. ArryToData reads either the whole image or a
 * slice of taps at a given position, and GetBytes and HnGetBytes write the whole image or a
 * matching slice. The constructor, Reset and the Count setter each leave a unit impulse. Set and
 * Equals treat filters with different Count values as incompatible.
 */
namespace WindowsFormsDSP
{
    /// <summary>
    /// FIR(有限冲激响应)
    /// </summary>
    public class Fir : FilterBase
    {
        public float f0 = 200;
        /// <summary>
        /// FIR系数
        /// </summary>
        public double[] HnDsp;
        /// <summary>
        /// FIR系数
        /// </summary>
        public double[] HnCac;

        /// <summary>
        /// The position of a name in this array is the FIRcode value that NameToCode returns for
        /// it.
        /// </summary>
        private static string[] EQname = { "BandPass", "BandStop", "HighPass", "LowPass" };

        /// <summary>
        /// 实际数据在存储器中的地址
        /// </summary>
        private int addr;

        /// <summary>
        /// 错误信息
        /// </summary>
        private string error;
        /// <summary>
        /// FIR模式
        /// </summary>
        public FIRcode code;

        /// <summary>
        /// 实际数据在存储器中的地址
        /// </summary>
        public int Addr
        {
            get
            {
                return addr;
            }
        }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string Error
        {
            get
            {
                return error;
            }
        }

        /// <summary>
        /// FIR(有限冲激响应)
        /// </summary>
        public Fir(int num)
        {
            // num 0 leaves both arrays null, which Count reports as 0 taps.
            if (num == 0)
            {
                return;
            }
            HnDsp = new double[num];
            HnCac = new double[num];

            // Unit impulse: HnDsp has its 1 at the last tap and HnCac has its 1 at the first, so
            // HnCac stays the reverse of HnDsp.
            HnDsp[num - 1] = 1;
            HnCac[0] = 1;
        }
        /// <summary>
        /// 重置成默认值
        /// </summary>
        public void Reset()
        {
            // enable is cleared even when there are no taps. Otherwise every tap is zeroed and the
            // unit impulse is rebuilt, with Count unchanged.
            enable = 0x0;
            if (Count == 0)
            {
                return;
            }
            for (int i = 0; i < Count; i++)
            {
                HnDsp[i] = 0;
                HnCac[i] = 0;
            }
            HnDsp[Count - 1] = 1;
            HnCac[0] = 1;
        }
        /// <summary>
        /// Case-sensitive match against EQname; the matching index is cast to FIRcode. An unknown
        /// or null name falls back to BandPass.
        /// </summary>
        public static FIRcode NameToCode(string name)
        {
            for (uint i = 0; i < 4; i++)
            {
                if (name == EQname[i])
                {
                    return (FIRcode)i;
                }
            }
            return FIRcode.BandPass;
        }
        public string GetName()
        {
            return "FIR";
        }
        /// <summary>
        /// Only frequency limits are set, with arguments 20000, 10, 0; no gain limit is given.
        /// </summary>
        public override void GetParaLimit(FilterLimit ftLimit)
        {
            ftLimit.Setfa(20000, 10, 0);
        }
        public int Count
        {
            get
            {
                if (HnDsp == null)
                {
                    return 0;
                }
                return HnDsp.Length;
            }
            // Any assignment, even of the current size, discards all taps and replaces them with a
            // unit impulse. Assigning 0 sets both arrays to null.
            set
            {
                if (value == 0)
                {
                    HnDsp = null;
                    HnCac = null;
                    return;
                }
                HnDsp = new double[value];
                HnCac = new double[value];

                HnDsp[value - 1] = 1;
                HnCac[0] = 1;
            }
        }
        public int Length
        {
            get
            {
                // Two header bytes plus four bytes per tap: 256 taps give 2 + 1024 = 1026 bytes.
                return 2 + Count * 4;
            }
        }

        /// <summary>
        /// Reads Length bytes at index, storing each float in HnDsp[i] and in HnCac[Count-1-i].
        /// Count decides how many taps are read, so it must be set before this call. A short buffer
        /// fails before Addr changes, while a bad start or enable byte still lets the taps load.
        /// Error receives the two header bytes and, for the first tap that failed, that tap's four
        /// bytes.
        /// </summary>
        public bool ArryToData(byte[] data, int index)
        {
            int err = -1;
            bool flr = true;
            error = null;
            if (index + Length > data.Length)
            {
                error += string.Format("Array.Length({0}) < index({1})+ size({2})", data.Length, index, Length);
                return false;
            }
            addr = index;
            if (data[index] != start)
            {
                flr = false;
            }
            if (data[index + 1] <= 1)
            {
                enable = data[index + 1];
            }
            else
            {
                flr = false;
            }
            for (int i = 0; i < Count; i++)
            {
                try
                {
                    float ff = System.BitConverter.ToSingle(data, index + 2 + i * 4);
                    HnDsp[i] = ff;
                    HnCac[Count - 1 - i] = ff;
                }
                catch
                {
                    if (err < 0)
                    {
                        err = i;
                    }
                    flr = false;
                }
            }
            if (flr == false)
            {
                error += string.Format("Array[{0}] = ", index);
                // Only the two header bytes are dumped here, not the whole image.
                for (int i = 0; i < 2; i++)
                {
                    error += string.Format("{0:X2} ", data[index + i]);
                }
            }
            if (err >= 0)
            {
                error += string.Format(",HnDsp[{0}] Array = ", err);
                for (int i = 0; i < 4; i++)
                {
                    error += string.Format("{0:X2} ", data[index + 2 + err * 4 + i]);
                }
            }
            return flr;
        }

        /// <summary>
        /// Loads a slice: data holds data.Length / 4 floats that go to taps index, index+1 and
        /// onward, and bytes beyond a multiple of four are ignored. For example, 64 bytes at index
        /// 100 fill taps 100 to 115. A tap position outside the arrays throws inside the try block
        /// and only turns the result false. Error, Addr, start and enable are left alone.
        /// </summary>
        public bool ArryToData(int index, byte[] data)
        {
            bool flr = true;
            int last = index + (data.Length >> 2);
            int i = 0;
            while (index < last)
            {
                try
                {
                    float ff = System.BitConverter.ToSingle(data, i << 2);
                    HnDsp[index] = ff;
                    HnCac[Count - 1 - index] = ff;
                }
                catch
                {
                    flr = false;
                }
                index++;
                i++;
            }
            return flr;
        }

        /// <summary>
        /// Reads the whole image from offset 0. data must be at least Length bytes, and any bytes
        /// after the image are ignored. Addr is not changed.
        /// </summary>
        public bool ArryToData(byte[] data)
        {
            int start_i = 0;
            int err = -1;
            bool flr = true;
            error = null;
            if (start_i + Length > data.Length)
            {
                error += string.Format("Array.Length({0}) < index({1})+ size({2})", data.Length, start_i, Length);
                return false;
            }
            if (data[start_i] != start)
            {

                flr = false;
            }
            if (data[start_i + 1] <= 1)
            {
                enable = data[start_i + 1];
            }
            else
            {
                flr = false;
            }
            for (int i = 0; i < Count; i++)
            {
                try
                {
                    float ff = System.BitConverter.ToSingle(data, start_i + 2 + i * 4);
                    HnDsp[i] = ff;
                    HnCac[Count - 1 - i] = ff;
                }
                catch
                {
                    if(err < 0)
                    {
                        err = i;
                    }
                    flr = false;
                }
            }
            if (flr == false)
            {
                error += string.Format("Array[{0}] = ", start_i);
                for (int i = 0; i < 2; i++)
                {
                    error += string.Format("{0:X2} ", data[start_i + i]);
                }
            }
            if (err >= 0)
            {
                error += string.Format(",HnDsp[{0}] Array = ", err);
                for (int i = 0; i < 4; i++)
                {
                    error += string.Format("{0:X2} ", data[start_i + 2 + err * 4 + i]);
                }
            }
            return flr;
        }

        /// <summary>
        /// Taps are doubles in memory but are written as 4-byte floats, so writing and reading back
        /// can lose precision. f0 and code are not part of this image.
        /// </summary>
        public override byte[] GetBytes()
        {
            byte[] bt = new byte[Length];
            bt[0] = start;
            bt[1] = enable;
            for (int i = 0; i < Count; i++)
            {
                System.Array.Copy(System.BitConverter.GetBytes((float)HnDsp[i]), 0, bt, 2 + i * 4, 4);
            }
            return bt;
        }
        /// <summary>
        /// Returns only the two header bytes, the same as the start of GetBytes.
        /// </summary>
        public byte[] EnableGetBytes()
        {
            return new byte[2] { start, enable };
        }
        /// <summary>
        /// Returns the taps alone, Length - 2 bytes, matching GetBytes from offset 2 onward.
        /// </summary>
        public byte[] HnGetBytes()
        {
            byte[] bt = new byte[Length - 2];
            for (int i = 0; i < Count; i++)
            {
                System.Array.Copy(System.BitConverter.GetBytes((float)HnDsp[i]), 0, bt, 0 + i * 4, 4);
            }
            return bt;
        }
        /// <summary>
        /// Slice counterpart of ArryToData(int, byte[]): writes len / 4 taps starting at index, so
        /// index 16 with len 64 gives taps 16 to 31. Bytes beyond a multiple of four in len stay
        /// zero, and a range past Count throws.
        /// </summary>
        public byte[] HnGetBytes(int index, int len)
        {
            byte[] bt = new byte[len];
            int count = index + (len >> 2);
            for (int i = index; i < count; i++)
            {
                System.Array.Copy(System.BitConverter.GetBytes((float)HnDsp[i]), 0, bt, (i - index) * 4, 4);
            }
            return bt;
        }
        public override string GetBtnText()
        {
            return "FIR";
        }
        /// <summary>
        /// Lists only non-zero taps, with the index in three hex digits. After each group of four
        /// indices, a newline is added if that group printed anything. With Count 8 and only
        /// HnDsp[7] = 1, the text ends in [007]=1.000000E+000 and a newline.
        /// </summary>
        public override string ToString()
        {
            string info = string.Format("start:{0} enable:{1} Count:{2}\n", start, enable, Count);
            bool y = false;
            for (int i = 0; i < Count; i++)
            {
                if (HnDsp[i] != 0)
                {
                    y = true;
                    info += string.Format("[{0:X3}]={1:E} ", i, HnDsp[i]);
                }
                if ((i & 3) == 3)
                {
                    if (y == true)
                    {
                        info += "\n";
                    }
                    y = false;
                }
            }
            return info;
        }
        /// <summary>
        /// Copies enable and all taps only when both filters have the same Count. Otherwise, and
        /// for a null source, the target is disabled and a message is returned; a null return means
        /// the copy went through. HnCac is copied as it stands in fs, not rebuilt from HnDsp.
        /// </summary>
        public string Set(Fir fs)
        {
            Fir dst = this;
            string result = null;
            if (fs == null)
            {
                result += "FIR源数据为空\n";
                dst.enable = 0x0;
            }
            else
            {
                if (dst.Count != fs.Count)
                {
                    result += string.Format("FIR抽头 源={0} 目标={1}", fs.Count, dst.Count);
                    dst.enable = 0x0;
                }
                else
                {
                    dst.enable = fs.enable;
                    for (int i = 0; i < dst.Count; i++)
                    {
                        dst.HnDsp[i] = fs.HnDsp[i];
                        dst.HnCac[i] = fs.HnCac[i];
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Takes a new tap list. If its length differs from Count, the Count setter reallocates
        /// first; then HnDsp gets the values and HnCac gets them in reverse. enable is not changed,
        /// and a null argument does nothing.
        /// </summary>
        public void SetHnDsp(double[] hndsp)
        {
            if(hndsp == null)
            {
                return;
            }
            if (hndsp.Length != Count)
            {
                Count = hndsp.Length;
            }
            for (int i = 0; i < Count; i++)
            {
                HnDsp[i] = hndsp[i];
                HnCac[Count - 1 - i] = hndsp[i];
            }
        }
        /// <summary>
        /// The clone is built with the same Count, so Set always takes its copy path.
        /// </summary>
        public object Clone()
        {
            Fir clone = new Fir(Count);
            clone.Set(this);
            return clone;
        }
        /// <summary>
        /// Compares enable, Count and the HnDsp taps; HnCac, f0 and code are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            Fir st = obj as Fir;
            if (st == null)
            {
                return false;
            }
            if (this.enable != st.enable)
            {
                return false;
            }
            if (this.Count != st.Count)
            {
                return false;
            }
            for (int i = 0; i < Count; i++)
            {
                if (this.HnDsp[i] != st.HnDsp[i])
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns -1 when obj is not a Fir or the tap counts differ, 0 when any tap differs, and 1
        /// when all taps match. enable plays no part.
        /// </summary>
        public int CompHn(object obj)
        {
            Fir st = obj as Fir;
            if (st == null)
            {
                return -1;
            }
            if (this.Count != st.Count)
            {
                return -1;
            }
            for (int i = 0; i < Count; i++)
            {
                if (this.HnDsp[i] != st.HnDsp[i])
                {
                    return 0;
                }
            }
            return 1;
        }
        /// <summary>
        /// Starts from enable and Count, then folds in every tap with the multiplier 31; unchecked
        /// arithmetic lets overflow wrap instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = enable * 31 + Count;
                for (int i = 0; i < Count; i++)
                {
                    hash = hash * 31 + HnDsp[i].GetHashCode();
                }
                return hash;
            }
        }
    }
}
