/*
 * Three filter records, two holding a frequency and a gain and one holding only a gain, each keep
 * a start byte and an enable byte and convert to and from a fixed-size byte image. ArryToData
 * reads an image either from an offset in a larger buffer, remembering that offset in Addr, or
 * from an array of exactly the image size. It requires the first byte to equal the record's own
 * start value and enable to be 0 or 1, and it builds a hex dump in Error when a check fails.
 * GetBytes writes the same layout back, while Set, Clone and Reset copy or restore the editable
 * fields without touching start or Addr.
 */
using System;
namespace WindowsFormsDSP
{
    /// <summary>
    /// FIR
    /// </summary>
    public class FirDescribe : FilterBase
    {
        /// <summary>
        /// 频率
        /// </summary>
        public float f0;
        /// <summary>
        /// 增益
        /// </summary>
        public float gain;
        /// <summary>
        /// Table of five rows. Only column 0 is read here: it gives the starting f0 of the five
        /// records from Default_x5. FixedF[4,0], which is 10000, is also the value that switches
        /// the button label to AIR and that GetParaLimit tests for its other gain range.
        /// </summary>
        public static float[,] FixedF = new float[,]
        {
            { 1250, 465, 840, 1580,1780 },
            { 2500, 1580, 1780, 4200, 6090},
            { 7500, 4200, 6090, 10000, 14250},
            { 20000, 10000, 14250, 23500, 24000},
            { 10000, 30000, 36000, 42000, 48000 },
        };
        public HLPab[] ABshow = null;
        /// <summary>
        /// 实际数据在存储器中的地址
        /// </summary>
        private int addr;

        /// <summary>
        /// Serialized size in bytes: the start byte, the enable byte, f0 as a 4-byte float at
        /// offset 2 and gain as a 4-byte float at offset 6.
        /// </summary>
        public const int Length = 10;

        private string error;

        /// <summary>
        /// 实际数据在存储器中的地址
        /// </summary>
        public int Addr
        {
            // Holds the offset that the last ArryToData(data, index) call got past its bounds
            // check with. The exact-size overload leaves it unchanged.
            get
            {
                return addr;
            }
        }

        /// <summary>
        /// Start marker 0x01 is the value ArryToData requires at the first byte. The record begins
        /// disabled with zero gain, and f0 stays at 0.
        /// </summary>
        public FirDescribe()
        {
            start = 0x01;
            enable = 0x00;
            gain = 0;
        }

        /// <summary>
        /// Same defaults as the parameterless constructor but with a chosen frequency. Default_x5
        /// builds its records this way.
        /// </summary>
        public FirDescribe(float f0)
        {
            start = 0x01;
            enable = 0x00;
            this.f0 = f0;
            gain = 0;
        }

        /// <summary>
        /// Builds five disabled records whose frequencies come from column 0 of FixedF: 1250, 2500,
        /// 7500, 20000 and 10000, in that order.
        /// </summary>
        public static FirDescribe[] Default_x5()
        {
            FirDescribe[] newnc =
            {
                new FirDescribe(FixedF[0,0]),
                new FirDescribe(FixedF[1,0]),
                new FirDescribe(FixedF[2,0]),
                new FirDescribe(FixedF[3,0]),
                new FirDescribe(FixedF[4,0]),
            };
            return newnc;
        }

        /// <summary>
        /// Setfa receives f0 as both of its first two arguments, so its values follow whatever f0
        /// currently holds. Setgain gets 15, 0, 0.1 when f0 is 10000 (the fifth default record) and
        /// 6, -15, 0.1 for every other frequency. Setsa always gets 10, 0.01, 0.01. Call this after
        /// f0 is loaded, because the choice is made from f0's current value.
        /// </summary>
        public override void GetParaLimit(FilterLimit ftLimit)
        {
            ftLimit.Setfa(f0, f0, 0.0f);
            if(f0 != 10000)
            {
                ftLimit.Setgain(6, -15f, 0.1f);
            }
            else
            {
                ftLimit.Setgain(15f, 0, 0.1f);
            }
            ftLimit.Setsa(10, 0.01f, 0.01f);
        }

        /// <summary>
        /// Text from the last ArryToData call. It is null after a successful parse; otherwise it
        /// holds the length reason or a hex dump.
        /// </summary>
        public string Error
        {
            get
            {
                return error;
            }
        }

        /// <summary>
        /// Reads one record from data[index] to data[index+9]. A buffer that is too short fails at
        /// once, before Addr or any field changes: a 25-byte array with index 20 needs 30 bytes and
        /// fails. Past that check, f0 and gain are still written even when flr turns false, and an
        /// enable byte above 1 leaves enable as it was.
        /// </summary>
        public bool ArryToData(byte[] data, int index)
        {
            bool flr = true;
            error = null;
            if (index + Length > data.Length)
            {
                error += string.Format("Array.Length({0}) < index({1})+ size({2})", data.Length, index, Length);
                return false;
            }
            // Addr is recorded before the content checks, so it points at this offset even when
            // the record then fails them.
            addr = index;
            // The first byte must equal this object's own start value, which the constructors set
            // to 0x01.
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
            // BitConverter reads in the platform's byte order. The bounds check above already
            // covers these four bytes.
            try
            {
                f0 = System.BitConverter.ToSingle(data, index + 2);
            }
            catch
            {
                flr = false;
            }
            try
            {
                gain = System.BitConverter.ToSingle(data, index + 6);
            }
            catch
            {
                flr = false;
            }

            // On any failure the whole 10-byte record is appended in hex after a prefix naming the
            // offset, for example "Array[20] = " followed by ten two-digit values.
            if (flr == false)
            {
                error += string.Format("Array[{0}] = ", index);
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[index + i]);
                }
            }
            return flr;
        }

        /// <summary>
        /// Same decoding for an array that holds exactly one record. Any other length fails without
        /// touching the fields, and Addr is not changed.
        /// </summary>
        public bool ArryToData(byte[] data)
        {
            bool flr = true;
            error = null;
            if (Length != data.Length)
            {
                error += string.Format("Array.Length({0})!={1}", data.Length, Length);
                return false;
            }
            if (data[0] != start)
            {
                flr = false;
            }
            if (data[1] <= 1)
            {
                enable = data[1];
            }
            else
            {
                flr = false;
            }
            try
            {
                f0 = System.BitConverter.ToSingle(data, 2);
            }
            catch
            {
                flr = false;
            }
            try
            {
                gain = System.BitConverter.ToSingle(data, 6);
            }
            catch
            {
                flr = false;
            }
            if (flr == false)
            {
                error += "Array = ";
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[i]);
                }
            }
            return flr;
        }

        /// <summary>
        /// Produces the 10-byte layout that ArryToData reads. The floats use BitConverter's byte
        /// order, so bytes written and read on the same machine agree.
        /// </summary>
        public override byte[] GetBytes()
        {
            byte[] bt = new byte[Length];
            bt[0] = start;
            bt[1] = enable;
            System.Array.Copy(System.BitConverter.GetBytes(f0), 0, bt, 2, 4);
            System.Array.Copy(System.BitConverter.GetBytes(gain), 0, bt, 6, 4);
            return bt;
        }

        /// <summary>
        /// The button text has four lines: a tag, f0 with at most one decimal, a line of two
        /// spaces, and gain with up to two decimals. For example, f0 1250 with gain -3.25 gives
        /// FIR, 1250, the blank line, then -3.25. A record whose f0 equals FixedF[4,0] (10000) is
        /// tagged AIR instead.
        /// </summary>
        public override string GetBtnText()
        {
            string i = "";
            if (f0 != FirDescribe.FixedF[4, 0])
            {
                i = string.Format("FIR\n{0:0.#}\n  \n{1:0.##}", f0, gain);
            }
            else
            {
                i = string.Format("AIR\n{0:0.#}\n  \n{1:0.##}", f0, gain);
            }
            return i;
        }

        public override string ToString()
        {
            return string.Format("start:{0} enable:{1} f0:{2} gain:{3}", start, enable, f0, gain);
        }

        /// <summary>
        /// Copies enable, f0 and gain from fs; start and Addr keep their own values. A null fs
        /// disables the record and zeroes gain but keeps f0. The return value is always null.
        /// </summary>
        public string Set(FirDescribe fs)
        {
            FirDescribe dst = this;
            if (fs == null)
            {
                dst.enable = 0x0;
                dst.gain = 0;
            }
            else
            {
                dst.enable = fs.enable;
                dst.f0 = fs.f0;
                dst.gain = fs.gain;
            }
            return null;
        }

        /// <summary>
        /// The clone starts from the parameterless constructor and takes the editable fields
        /// through Set, so its Addr is 0.
        /// </summary>
        public object Clone()
        {
            FirDescribe clone = new FirDescribe();
            clone.Set(this);
            return clone;
        }
        /// <summary>
        /// 重置成默认值
        /// </summary>
        public void Reset()
        {
            // Only enable and gain are restored; f0 keeps its value.
            enable = 0x0;
            gain = 0;
        }
        /// <summary>
        /// Two records are equal when f0, gain and enable all match. start and Addr are not
        /// compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            FirDescribe st = obj as FirDescribe;
            if (st == null)
            {
                return false;
            }
            if (this.f0 != st.f0)
            {
                return false;
            }
            if (this.gain != st.gain)
            {
                return false;
            }
            if (this.enable != st.enable)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Mixes the same three fields that Equals compares, so records that compare equal get the
        /// same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return f0.GetHashCode() ^ (gain.GetHashCode() * 31) ^ enable.GetHashCode();
        }
    }
    /// <summary>
    /// LFC
    /// </summary>
    public class FilterLFContour : FilterBase
    {
        /// <summary>
        /// f0
        /// </summary>
        public float f0;
        /// <summary>
        /// 增益
        /// </summary>
        public float gain;

        /// <summary>
        /// 实际数据在存储器中的地址
        /// </summary>
        private int addr;

        /// <summary>
        /// Same 10-byte layout as FirDescribe: start, enable, f0 as a float at offset 2 and gain as
        /// a float at offset 6.
        /// </summary>
        public const int Length = 10;
        
        private string error;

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
        /// Disabled by default with f0 180 and gain 0. Reset returns to these same values.
        /// </summary>
        public FilterLFContour()
        {
            start = 0x01;
            enable = 0x00;
            f0 = 180;
            gain = 0;
        }
        /// <summary>
        /// These limits do not depend on the current values: Setfa always gets 180, 35, 0 and
        /// Setgain always gets 10, -15, 0.1.
        /// </summary>
        public override void GetParaLimit(FilterLimit ftLimit)
        {
            ftLimit.Setfa(180, 35, 0);
            ftLimit.Setgain(10, -15, 0.1f);
        }

        public string Error
        {
            get
            {
                return error;
            }
        }

        /// <summary>
        /// Reads a record at an offset the same way FirDescribe does. A short buffer fails before
        /// anything changes. Otherwise Addr is set and the floats are written even when a check
        /// fails, and an enable byte above 1 keeps the old enable.
        /// </summary>
        public bool ArryToData(byte[] data, int index)
        {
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
            try
            {
                f0 = System.BitConverter.ToSingle(data, index + 2);
            }
            catch
            {
                flr = false;
            }
            try
            {
                gain = System.BitConverter.ToSingle(data, index + 6);
            }
            catch
            {
                flr = false;
            }

            if (flr == false)
            {
                error += string.Format("Array[{0}] = ", index);
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[index + i]);
                }
            }
            return flr;
        }

        /// <summary>
        /// Exact-size variant: data.Length must be 10, and Addr is not changed.
        /// </summary>
        public bool ArryToData(byte[] data)
        {
            bool flr = true;
            error = null;
            if (Length != data.Length)
            {
                error += string.Format("Array.Length({0})!={1}", data.Length, Length);
                return false;
            }
            if (data[0] != start)
            {
                flr = false;
            }
            if (data[1] <= 1)
            {
                enable = data[1];
            }
            else
            {
                flr = false;
            }
            try
            {
                f0 = System.BitConverter.ToSingle(data, 2);
            }
            catch
            {
                flr = false;
            }
            try
            {
                gain = System.BitConverter.ToSingle(data, 6);
            }
            catch
            {
                flr = false;
            }
            if (flr == false)
            {
                error += "Array = ";
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[i]);
                }
            }
            return flr;
        }

        /// <summary>
        /// Writes start, enable, f0 and gain in the layout that ArryToData expects.
        /// </summary>
        public override byte[] GetBytes()
        {
            byte[] bt = new byte[Length];
            bt[0] = start;
            bt[1] = enable;
            System.Array.Copy(System.BitConverter.GetBytes(f0), 0, bt, 2, 4);
            System.Array.Copy(System.BitConverter.GetBytes(gain), 0, bt, 6, 4);
            return bt;
        }

        /// <summary>
        /// f0 and gain each print with up to two decimals. For example, 180 and 2.5 give LFC, 180,
        /// an empty line, then 2.5.
        /// </summary>
        public override string GetBtnText()
        {
            return string.Format("LFC\n{0:0.##}\n\n{1:0.##}", f0, gain);
        }
        public override string ToString()
        {
            return string.Format("start:{0} enable:{1} f0:{2} gain:{3}", start, enable, f0, gain);
        }

        /// <summary>
        /// Copies enable, f0 and gain and always returns null. A null source disables the record
        /// and zeroes gain but leaves f0, whereas Reset also puts f0 back to 180.
        /// </summary>
        public string Set(FilterLFContour fs)
        {
            FilterLFContour dst = this;
            if (fs == null)
            {
                dst.enable = 0x0;
                dst.gain = 0;
            }
            else
            {
                dst.enable = fs.enable;
                dst.f0 = fs.f0;
                dst.gain = fs.gain;
            }
            return null;
        }

        /// <summary>
        /// The clone starts from the constructor defaults and takes this record's fields through
        /// Set, so its Addr stays 0.
        /// </summary>
        public object Clone()
        {
            FilterLFContour clone = new FilterLFContour();
            clone.Set(this);
            return clone;
        }
        /// <summary>
        /// 重置成默认值
        /// </summary>
        public void Reset()
        {
            enable = 0x0;
            f0 = 180;
            gain = 0;
        }
    }
    /// <summary>
    /// 限幅增益控制器
    /// </summary>
    public class FilterZoomFactor : FilterBase
    {
        /// <summary>
        /// 增益
        /// </summary>
        public float gain;

        /// <summary>
        /// 实际数据在存储器中的地址
        /// </summary>
        private int addr;

        /// <summary>
        /// Six bytes: start, enable, then gain as a float at offset 2.
        /// </summary>
        public const int Length = 6;
        
        private string error;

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
        /// 限幅增益控制器
        /// </summary>
        public FilterZoomFactor()
        {
            start = 0x01;
            enable = 0x00;
            // A factor of 1 is the default, and Reset restores it.
            gain = 1;
        }
        /// <summary>
        /// Setgain receives 5.62, 0.18, 0.01 whatever the state; no frequency limit is set for this
        /// record.
        /// </summary>
        public override void GetParaLimit(FilterLimit ftLimit)
        {
            ftLimit.Setgain(5.62f, 0.18f, 0.01f);
        }

        public string Error
        {
            get
            {
                return error;
            }
        }

        /// <summary>
        /// Same offset-based parse as the other records, with only gain to decode. A buffer shorter
        /// than index plus 6 fails before Addr is set.
        /// </summary>
        public bool ArryToData(byte[] data, int index)
        {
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
            try
            {
                gain = System.BitConverter.ToSingle(data, index + 2);
            }
            catch
            {
                flr = false;
            }

            if (flr == false)
            {
                error += string.Format("Array[{0}] = ", index);
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[index + i]);
                }
            }
            return flr;
        }

        /// <summary>
        /// Needs an array of exactly 6 bytes; Addr is not changed.
        /// </summary>
        public bool ArryToData(byte[] data)
        {
            bool flr = true;
            error = null;
            if (Length != data.Length)
            {
                error += string.Format("Array.Length({0})!={1}", data.Length, Length);
                return false;
            }
            if (data[0] != start)
            {
                flr = false;
            }
            if (data[1] <= 1)
            {
                enable = data[1];
            }
            else
            {
                flr = false;
            }
            try
            {
                gain = System.BitConverter.ToSingle(data, 2);
            }
            catch
            {
                flr = false;
            }
            if (flr == false)
            {
                error += "Array = ";
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[i]);
                }
            }
            return flr;
        }

        /// <summary>
        /// The layout matches ArryToData: bytes 0 and 1 hold start and enable, and bytes 2 to 5
        /// hold gain.
        /// </summary>
        public override byte[] GetBytes()
        {
            byte[] bt = new byte[Length];
            bt[0] = start;
            bt[1] = enable;
            System.Array.Copy(System.BitConverter.GetBytes(gain), 0, bt, 2, 4);
            return bt;
        }

        /// <summary>
        /// Only the last of the four lines carries a value. For example, gain 1 prints Factor, two
        /// empty lines, then 1.
        /// </summary>
        public override string GetBtnText()
        {
            return string.Format("Factor\n\n\n{0:0.##}", gain);
        }
        public override string ToString()
        {
            return string.Format("start:{0} enable:{1} factor:{2}", start, enable, gain);
        }
        /// <summary>
        /// Copies enable and gain and always returns null. A null source sets gain to 0, not the
        /// default of 1 that Reset uses.
        /// </summary>
        public string Set(FilterZoomFactor fs)
        {
            FilterZoomFactor dst = this;
            if (fs == null)
            {
                dst.enable = 0x0;
                dst.gain = 0;
            }
            else
            {
                dst.enable = fs.enable;
                dst.gain = fs.gain;
            }
            return null;
        }
        public object Clone()
        {
            FilterZoomFactor clone = new FilterZoomFactor();
            clone.Set(this);
            return clone;
        }
        /// <summary>
        /// 重置成默认值
        /// </summary>
        public void Reset()
        {
            enable = 0x0;
            gain = 1;
        }
    }
}
