/*
 * Models DSP configuration parameter blocks as objects that convert to and from fixed-size byte
 * arrays. Gain and GainBypass hold a gain, delay, mute and phase block. Filter and FilterHigh hold
 * filter settings, and FilterHLCBass is a virtual base for high/low-cut filters whose own members
 * return 0, null or false. ArryToData parses a block, records its offset in Addr and, on failure,
 * puts a message in Error; GetBytes writes the fields back at the same offsets, so a parsed block
 * serializes to the same layout. GetParaLimit fills a FilterLimit with allowed ranges, and codes
 * become display text through FilterName.
 */
namespace WindowsFormsDSP
{
    /// <summary>
    /// 增益或延时对象基类
    /// </summary>
    public abstract class GainBass
    {
        /// <summary>
        /// The expected value of a block's first byte. ArryToData compares the data to it but never
        /// assigns it, and GetBytes writes it back. Gain and GainBypass constructors leave it at 0,
        /// so unless a caller sets it, parsing only accepts blocks whose first byte is 0.
        /// </summary>
        public byte start;
        /// <summary>
        /// Stored as a 4-byte float at offset 1 of the block, in the platform byte order that
        /// BitConverter uses.
        /// </summary>
        public float gain;
        /// <summary>
        /// Stored as a 4-byte float at offset 5, right after gain.
        /// </summary>
        public float delay;
        public float delaymax;
        /// <summary>
        /// ArryToData accepts only 0 or 1 for mute and phase; any other byte leaves the field at
        /// its previous value and fails the parse.
        /// </summary>
        public byte mute;
        public byte phase;
        /// <summary>
        /// 该数据块的地址
        /// </summary>
        protected int addr;
        /// <summary>
        /// 解析该数据块的长度
        /// </summary>
        protected int length;
        /// <summary>
        /// Set to the index passed to ArryToData(data, index) once the bounds check passes, even if
        /// the field checks then fail; the single-array overload never changes it.
        /// </summary>
        public int Addr
        {
            get
            {
                return addr;
            }
        }
        /// <summary>
        /// 错误信息记录
        /// </summary>
        protected string error;
        /// <summary>
        /// Null after a successful parse. After a failed one it holds either the length message or
        /// a hex dump of the block's bytes.
        /// </summary>
        public string Error
        {
            get
            {
                return error;
            }
        }
        /// <summary>
        /// 该数据块的长度
        /// </summary>
        public int Length
        {
            get
            {
                return length;
            }
        }
        /// <summary>
        /// 固定格式的数据块解析为对象
        /// </summary>
        /// <param name="data">原始数组</param>
        /// <param name="index">数组第一个偏移下标</param>
        /// <returns></returns>
        public abstract bool ArryToData(byte[] data, int index);
        /// <summary>
        /// ArryToData(byte[] data, 0)
        /// </summary>
        /// <param name="data">原始数组</param>
        /// <returns></returns>
        public abstract bool ArryToData(byte[] data);
        /// <summary>
        /// 获取该对象对应内存的数据数组
        /// </summary>
        /// <returns></returns>
        public abstract byte[] GetBytes();
        /// <summary>
        /// 克隆此对象
        /// </summary>
        /// <returns>克隆的结果</returns>
        public abstract object Clone();
        /// <summary>
        /// 每个对象都不同的默认数值
        /// </summary>
        public abstract void Reset();
        /// <summary>
        /// 复制某个类的参数到本对象
        /// </summary>
        /// <param name="ps">复制的源对象</param>
        /// <returns></returns>
        public abstract string Set(GainBass ps);
        /// <summary>
        /// 覆盖
        /// </summary>
        /// <returns></returns>
        public abstract string ToString();
        /// <summary>
        /// 覆盖
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        public abstract bool Equals(object dest);
    }
    /// <summary>
    /// 增益或延时对象
    /// </summary>
    public class Gain : GainBass
    {
        /// <summary>
        /// 构造
        /// </summary>
        public Gain()
        {
            // Layout is start (1) + gain (4) + delay (4) + mute (1) + phase (1) = 11 bytes, at
            // offsets 0, 1, 5, 9 and 10.
            length = 11;
        }
        public override bool ArryToData(byte[] data, int index)
        {
            // The field checks only clear flag and do not return, so every field that passes is
            // still assigned even when the overall result is false.
            bool flag = true;
            error = null;
            // Rejects blocks that would run past the array end: with index 20 and a 30-byte array,
            // 20 + 11 = 31 > 30, so it returns false without touching any field or addr.
            if (index + Length > data.Length)
            {
                error += string.Format("Array.Length({0}) < index({1})+ size({2})", data.Length, index, Length);
                return false;
            }
            // Recorded before the field checks, so a failed parse still reports where the block
            // was read from.
            addr = index;
            // A header mismatch fails the result but parsing continues, so gain, delay, mute and
            // phase are still loaded from the data.
            if (start != data[index])
            {
                flag = false;
            }
            try
            {
                gain = System.BitConverter.ToSingle(data, index + 1);
            }
            catch
            {
                flag = false;
            }
            try
            {
                delay = System.BitConverter.ToSingle(data, index + 5);
            }
            catch
            {
                flag = false;
            }
            // Byte 9 must be 0 or 1; a value such as 2 leaves mute unchanged and marks the block
            // invalid.
            if (data[index + 9] <= 1)
            {
                mute = data[index + 9];
            }
            else
            {
                flag = false;
            }
            if (data[index + 10] <= 1)
            {
                phase = data[index + 10];
            }
            else
            {
                flag = false;
            }
            // The dump lists all 11 bytes of the block as two-digit hex separated by spaces, for
            // example "Array[20] = 00 ... 01 00 ".
            if (!flag)
            {
                error += string.Format("Array[{0}] = ", index);
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[index + i]);
                }
            }
            return flag;
        }
        /// <summary>
        /// Same layout as the indexed overload, but the array must be exactly 11 bytes long; a
        /// longer buffer is rejected rather than read from offset 0. Addr is not updated.
        /// </summary>
        public override bool ArryToData(byte[] data)
        {
            bool flag = true;
            error = null;
            if (Length != data.Length)
            {
                error += string.Format("Array.Length({0})!={1}", data.Length,Length);
                return false;
            }
            if (start != data[0])
            {
                flag = false;
            }
            try
            {
                gain = System.BitConverter.ToSingle(data, 1);
            }
            catch
            {
                flag = false;
            }
            try
            {
                delay = System.BitConverter.ToSingle(data, 5);
            }
            catch
            {
                flag = false;
            }
            if (data[9] <= 1)
            {
                mute = data[9];
            }
            else
            {
                flag = false;
            }
            if (data[10] <= 1)
            {
                phase = data[10];
            }
            else
            {
                flag = false;
            }
            if (!flag)
            {
                error += "Array = ";
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[i]);
                }
            }
            return flag;
        }
        /// <summary>
        /// Writes the fields at the same offsets ArryToData reads, so GetBytes followed by
        /// ArryToData(bytes) gives back the same values on the same machine.
        /// </summary>
        public override byte[] GetBytes()
        {
            byte[] buff = new byte[Length];
            buff[0] = start;
            System.Array.Copy(System.BitConverter.GetBytes(gain), 0, buff, 1, 4);
            System.Array.Copy(System.BitConverter.GetBytes(delay), 0, buff, 5, 4);
            buff[9] = mute;
            buff[10] = phase;
            return buff;
        }
        public override string ToString()
        {
            return string.Format("start:{0} gain:{1} delay:{2} mute:{3} phase:{4}", start, gain, delay, mute, phase);
        }
        /// <summary>
        /// Every field of Gain is a value type or string, so the copy is independent of the
        /// original and keeps start, addr, length and error.
        /// </summary>
        public override object Clone()
        {
            return MemberwiseClone();
        }
        public override void Reset()
        {
            gain = 0;
            delay = 0;
            mute = 0;
            phase = 0;
        }
        /// <summary>
        /// A null source resets the four values to zero like Reset. start, addr and delaymax are
        /// not copied, and the return value is null on both paths.
        /// </summary>
        public override string Set(GainBass ps)
        {
            if (ps == null)
            {
                gain = 0;
                delay = 0;
                mute = 0;
                phase = 0;
                return null;
            }
            gain = ps.gain;
            delay = ps.delay;
            mute = ps.mute;
            phase = ps.phase;
            return null;
        }
        /// <summary>
        /// Only another Gain can match, so a GainBypass with identical values compares unequal.
        /// start, addr and delaymax are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            Gain go = obj as Gain;
            if (go == null)
                return false;
            if (gain != go.gain)
                return false;
            if (mute != go.mute)
                return false;
            if (delay != go.delay)
                return false;
            if (phase != go.phase)
                return false;
            return true;
        }
    }
    /// <summary>
    /// 增益或延时对象
    /// </summary>
    public class GainBypass : GainBass
    {
        public byte bypass;
        /// <summary>
        /// 构造
        /// </summary>
        public GainBypass()
        {
            // Layout is the 11-byte Gain block followed by a bypass byte at offset 11, 12 bytes in
            // total.
            length = 12;
        }
        /// <summary>
        /// Parses like Gain.ArryToData but also requires the byte at index + 11 to be 0 or 1 and
        /// stores it in bypass.
        /// </summary>
        public override bool ArryToData(byte[] data, int index)
        {
            bool flag = true;
            error = null;
            if (index + Length > data.Length)
            {
                error += string.Format("Array.Length({0}) < index({1})+ size({2})", data.Length, index, Length);
                return false;
            }
            addr = index;
            if (start != data[index])
            {
                flag = false;
            }
            try
            {
                gain = System.BitConverter.ToSingle(data, index + 1);
            }
            catch
            {
                flag = false;
            }
            try
            {
                delay = System.BitConverter.ToSingle(data, index + 5);
            }
            catch
            {
                flag = false;
            }
            if (data[index + 9] <= 1)
            {
                mute = data[index + 9];
            }
            else
            {
                flag = false;
            }
            if (data[index + 10] <= 1)
            {
                phase = data[index + 10];
            }
            else
            {
                flag = false;
            }
            if (data[index + 11] <= 1)
            {
                bypass = data[index + 11];
            }
            else
            {
                flag = false;
            }
            if (!flag)
            {
                error += string.Format("Array[{0}] = ", index);
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[index + i]);
                }
            }
            // This overload returns false when a field check fails. Error then holds the block's
            // raw bytes.
            return flag;
        }
        /// <summary>
        /// Requires an array of exactly 12 bytes and reads bypass from offset 11; Addr is left
        /// unchanged.
        /// </summary>
        public override bool ArryToData(byte[] data)
        {
            bool flag = true;
            error = null;
            if (Length != data.Length)
            {
                error += string.Format("Array.Length({0})!={1}", data.Length, Length);
                return false;
            }
            if (start != data[0])
            {
                flag = false;
            }
            try
            {
                gain = System.BitConverter.ToSingle(data, 1);
            }
            catch
            {
                flag = false;
            }
            try
            {
                delay = System.BitConverter.ToSingle(data, 5);
            }
            catch
            {
                flag = false;
            }
            if (data[9] <= 1)
            {
                mute = data[9];
            }
            else
            {
                flag = false;
            }
            if (data[10] <= 1)
            {
                phase = data[10];
            }
            else
            {
                flag = false;
            }
            if (data[11] <= 1)
            {
                bypass = data[11];
            }
            else
            {
                flag = false;
            }
            if (!flag)
            {
                error += "Array = ";
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[i]);
                }
            }
            return flag;
        }
        /// <summary>
        /// Byte 11 carries bypass; bytes 0 to 10 match the Gain layout.
        /// </summary>
        public override byte[] GetBytes()
        {
            byte[] buff = new byte[Length];
            buff[0] = start;
            System.Array.Copy(System.BitConverter.GetBytes(gain), 0, buff, 1, 4);
            System.Array.Copy(System.BitConverter.GetBytes(delay), 0, buff, 5, 4);
            buff[9] = mute;
            buff[10] = phase;
            buff[11] = bypass;
            return buff;
        }
        public override string ToString()
        {
            return string.Format("start:{0} gain:{1} delay:{2} mute:{3} phase:{4} bypass:{5}", start, gain, delay, mute,phase,bypass);
        }
        public override object Clone()
        {
            return MemberwiseClone();
        }
        public override void Reset()
        {
            gain = 0;
            delay = 0;
            mute = 0;
            phase = 0;
            bypass = 0;
        }
        /// <summary>
        /// Accepts any GainBass source. A plain Gain has no bypass value, so bypass is cleared to 0
        /// in that case, the same as with a null source.
        /// </summary>
        public override string Set(GainBass gs)
        {
            if (gs == null)
            {
                gain = 0;
                delay = 0;
                mute = 0;
                phase = 0;
                bypass = 0;
                return null;
            }
            gain = gs.gain;
            delay = gs.delay;
            mute = gs.mute;
            phase = gs.phase;
            if (gs is GainBypass)
            {
                bypass = ((GainBypass)gs).bypass;
            }
            else
            {
                bypass = 0;
            }
            return null;
        }
        /// <summary>
        /// Accepts any GainBass. Against a source that is not a GainBypass, bypass is treated as 0
        /// there, so a GainBypass with bypass 1 never equals a Gain with the same four values.
        /// </summary>
        public override bool Equals(object obj)
        {
            GainBass go = obj as GainBass;
            if (go == null)
                return false;
            if (gain != go.gain)
                return false;
            if (mute != go.mute)
                return false;
            if (delay != go.delay)
                return false;
            if (phase != go.phase)
                return false;
            if (obj is GainBypass)
            {
                if (bypass != ((GainBypass)obj).bypass)
                {
                    return false;
                }
            }
            else
            {
                if (bypass != 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// 限制参数
    /// </summary>
    public class Limit
    {
        /// <summary>
        /// An allowed value range given as max, min and step.
        /// </summary>
        public float max;
        public float min;
        public float step;
    }
    /// <summary>
    /// 滤波器参数限制
    /// </summary>
    public class FilterLimit
    {
        /// <summary>
        /// One range per parameter; GetParaLimit fills only the ranges that apply to the filter
        /// type and leaves the others as they were.
        /// </summary>
        public Limit fc = new Limit();
        public Limit fa = new Limit();
        public Limit fb = new Limit();
        public Limit sa = new Limit();
        public Limit sb = new Limit();
        public Limit gain = new Limit();

        /// <summary>
        /// Arguments are in the order max, min, step, so Setfc(20000, 20, 0) means 20 to 20000 with
        /// step 0.
        /// </summary>
        public void Setfc(float max, float min, float step)
        {
            this.fc.max = max;
            this.fc.min = min;
            this.fc.step = step;
        }
        public void Setfa(float max, float min, float step)
        {
            this.fa.max = max;
            this.fa.min = min;
            this.fa.step = step;
        }
        public void Setfb(float max, float min, float step)
        {
            this.fb.max = max;
            this.fb.min = min;
            this.fb.step = step;
        }
        public void Setsa(float max, float min, float step)
        {
            this.sa.max = max;
            this.sa.min = min;
            this.sa.step = step;
        }
        public void Setsb(float max, float min, float step)
        {
            this.sb.max = max;
            this.sb.min = min;
            this.sb.step = step;
        }
        public void Setgain(float max, float min, float step)
        {
            this.gain.max = max;
            this.gain.min = min;
            this.gain.step = step;
        }
    }
    /// <summary>
    /// 滤波器基类
    /// </summary>
    public abstract class FilterBase
    {
        /// <summary>
        /// Filter and FilterHigh parsing compare a block's first byte to this value, which is 1
        /// unless changed.
        /// </summary>
        public byte start = 1;
        public byte enable;
        /// <summary>
        /// 获取数据数组
        /// </summary>
        /// <returns>与该内存数据相同的数据数组</returns>
        public abstract byte[] GetBytes();
        /// <summary>
        /// 获取该滤波器的详细信息
        /// </summary>
        /// <returns></returns>
        public abstract string GetBtnText();
        /// <summary>
        /// 获取该滤波器的取值限制
        /// </summary>
        /// <param name="limit"></param>
        public abstract void GetParaLimit(FilterLimit limit);
    }
    /// <summary>
    /// 滤波器父类
    /// </summary>
    public class Filter : FilterBase
    {
        /// <summary>
        /// Index into the FilterName name arrays, which have 18 entries, so GetName and GetSimple
        /// only work for codes 0 to 17.
        /// </summary>
        public ushort code;
        public float f0;
        public float slope;
        public float q;
        public float gain;

        /// <summary>
        /// Filled by ArryToData(data, index) with the offset of the parsed block.
        /// </summary>
        private int addr;
        /// <summary>
        /// 解析该数据块的长度
        /// </summary>
        public const int Length = 20;
        /// <summary>
        /// 该数据块的地址
        /// 对象创建后会自动赋值,是对象在配置文件中的地址
        /// </summary>
        public int Addr
        {
            get
            {
                return addr;
            }
        }
        /// <summary>
        /// 是否已经被占用
        /// </summary>
        public bool occupy = false;
        /// <summary>
        /// 错误信息记录
        /// </summary>
        private string error;
        /// <summary>
        /// Null after a successful parse, otherwise the length message or a hex dump of the 20
        /// bytes.
        /// </summary>
        public string Error
        {
            get
            {
                return error;
            }
        }

        /// <summary>
        /// 通道滤波器的系数数组
        /// </summary>
        public HLPab ABdsp_ = new HLPab();
        /// <summary>
        /// 通道滤波器用于显示的系数数组
        /// </summary>
        public HLPab ABshow = new HLPab();

        /// <summary>
        /// 构造 start:1 enable:0 code:(PEQcode.Peaking) f0:1000 slope:1 q:1.41 gain:0 
        /// </summary>
        public Filter() : base()
        {
            // These defaults match the null-source case of Set and the values Reset restores.
            start = 1;
            enable = 0;
            code = 0;
            f0 = 1000;
            slope = 1;
            q = 1.41f;
            gain = 0;
        }
        /// <summary>
        /// 滤波器的名称
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            // The name comes out in Chinese when FilterName.Language is "zh-CN" and in English
            // otherwise; a code above 17 throws because it indexes past the arrays.
            return FilterName.GetName(code);
        }
        /// <summary>
        /// 滤波器的简单名称
        /// </summary>
        /// <returns></returns>
        public string GetSimple()
        {
            // Looks up the short label by code; codes that have no label in the table give a run
            // of spaces.
            return FilterName.Simple[code];
        }
        /// <summary>
        /// 滤波器参数：自动识别是slope还是q
        /// </summary>
        public float SlopeOrQ
        {
            // Codes 11 and 12 (LowShelving and HighShelving in the FilterName tables) use slope;
            // every other code uses q.
            get
            {
                switch (code)
                {
                    case 11:
                    case 12:
                        return slope;
                    default:
                        break;
                }
                return q;
            }
            set
            {
                // Writes to the same field the getter reads, so a value set under one code stays
                // in its field when code later changes.
                switch (code)
                {
                    case 11:
                    case 12:
                        slope = value;
                        break;
                    default:
                        q = value;
                        break;
                }
            }
        }
        /// <summary>
        /// 是否使用slope
        /// </summary>
        /// <returns></returns>
        public bool IsUseSlop()
        {
            // True for the same two codes that make SlopeOrQ use slope.
            switch (code)
            {
                case 11:
                case 12:
                    return true;
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// 是否使用gain
        /// </summary>
        /// <returns></returns>
        public bool IsUseGain()
        {
            // True for codes 0, 11, 12 and 15 (Peaking, LowShelving, HighShelving and BandPass in
            // the FilterName tables). GetBtnText adds a gain line only for these.
            switch (code)
            {
                case 15:
                case 12:
                case 11:
                case 0:
                    return true;
                default:
                    break;
            }
            return false;
        }
        public override void GetParaLimit(FilterLimit ftLimit)
        {
            // Frequency range is 20 to 20000 with step 0, and gain is -15 to 15 in steps of 0.1,
            // for every code.
            ftLimit.Setfa(20000, 20, 0);
            ftLimit.Setgain(15, -15, 0.1f);
            // The sa range depends on the code. Codes that match none of the three tests leave sa
            // at whatever the caller's FilterLimit already held.
            if (code == 0|| code == 15 || code == 16 || code == 17)
            {
                ftLimit.Setsa(10, 0.01f, 0.01f);
            }
            if (code == 14 || code == 13)
            {
                ftLimit.Setsa(5, 0.01f, 0.01f);
            }
            // Shelving filters get the narrowest slope range, 0.5 to 1.25 in steps of 0.01.
            if (code == 12 || code == 11)
            {
                ftLimit.Setsa(1.25f, 0.5f, 0.01f);
            }
        }
        /// <summary>
        /// Same frequency range as GetParaLimit, but with finer gain steps of 0.01 and a single sa
        /// range of 0.001 to 100 that does not depend on code.
        /// </summary>
        public void GetParaLimit_Not(FilterLimit ftLimit)
        {
            ftLimit.Setfa(20000, 20, 0);
            ftLimit.Setgain(15, -15, 0.01f);
            ftLimit.Setsa(100, 0.001f, 0.001f);
        }
        /// <summary>
        /// 固定格式的数据块解析为对象
        /// </summary>
        /// <param name="data">原始数组</param>
        /// <param name="index">数组第一个偏移下标</param>
        /// <returns></returns>
        public bool ArryToData(byte[] data, int index)
        {
            // Layout is start (1), enable (1), code (2), then f0, slope, q and gain as 4-byte
            // floats at offsets 4, 8, 12 and 16. The header must equal start, enable must be 0 or
            // 1, and a failed check clears flag but does not stop the remaining reads.
            bool flag = true;
            error = null;
            if (index + Length > data.Length)
            {
                error += string.Format("Array.Length({0}) < index({1})+ size({2})", data.Length, index, Length);
                return false;
            }
            addr = index;
            if (data[index] != start)
            {
                flag = false;
            }
            if (data[index + 1] <= 1)
            {
                enable = data[index + 1];
            }
            else
            {
                flag = false;
            }
            // The code is read without a range check, so any 16-bit value is accepted. On a
            // little-endian machine the bytes 0B 00 give code 11.
            code=System.BitConverter.ToUInt16(data, index + 2);
            try
            {
                f0 = System.BitConverter.ToSingle(data, index + 4);
            }
            catch
            {
                flag = false;
            }
            try
            {
                slope = System.BitConverter.ToSingle(data, index + 8);
            }
            catch
            {
                flag = false;
            }
            try
            {
                q = System.BitConverter.ToSingle(data, index + 12);
            }
            catch
            {
                flag = false;
            }
            try
            {
                gain = System.BitConverter.ToSingle(data, index + 16);
            }
            catch
            {
                flag = false;
            }
            // On failure the dump covers all 20 bytes of the block starting at index.
            if(!flag)
            {
                error += string.Format("Array[{0}] = ",index);
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[index + i]);
                }
            }
            return flag;
        }
        /// <summary>
        /// 固定格式的数据块解析为对象ArryToData(byte[] data, 0)
        /// </summary>
        /// <param name="data">原始数组</param>
        /// <returns></returns>
        public bool ArryToData(byte[] data)
        {
            bool flag = true;
            error = null;
            // The array must be exactly 20 bytes; Addr is not updated by this overload.
            if (Length != data.Length)
            {
                error += string.Format("Array.Length({0})!={1}", data.Length, Length);
                return false;
            }
            if (data[0] != start)
            {
                flag = false;
            }
            if (data[1] <= 1)
            {
                enable = data[1];
            }
            else
            {
                flag = false;
            }
            code = System.BitConverter.ToUInt16(data, 2);
            try
            {
                f0 = System.BitConverter.ToSingle(data, 4);
            }
            catch
            {
                flag = false;
            }
            try
            {
                slope = System.BitConverter.ToSingle(data, 8);
            }
            catch
            {
                flag = false;
            }
            try
            {
                q = System.BitConverter.ToSingle(data, 12);
            }
            catch
            {
                flag = false;
            }
            try
            {
                gain = System.BitConverter.ToSingle(data, 16);
            }
            catch
            {
                flag = false;
            }
            if (!flag)
            {
                error += "Array = ";
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[i]);
                }
            }
            return flag;
        }
        /// <summary>
        /// 获取数据数组
        /// </summary>
        /// <returns></returns>
        public override byte[] GetBytes()
        {
            //1 + 1 + 2 + 4 + 4 + 4 + 4 = 20
            byte[] buff = new byte[Length];
            // Offsets mirror ArryToData, so the output parses back to the same values.
            buff[0] = start;
            buff[1] = enable;
            System.Array.Copy(System.BitConverter.GetBytes(code), 0, buff, 2, 2);
            System.Array.Copy(System.BitConverter.GetBytes(f0), 0, buff, 4, 4);
            System.Array.Copy(System.BitConverter.GetBytes(slope), 0, buff, 8, 4);
            System.Array.Copy(System.BitConverter.GetBytes(q), 0, buff, 12, 4);
            System.Array.Copy(System.BitConverter.GetBytes(gain), 0, buff, 16, 4);
            return buff;
        }
        /// <summary>
        /// 获取按钮提示文本
        /// 用于控件显示滤波器的简单信息
        /// </summary>
        /// <returns></returns>
        public override string GetBtnText()
        {
            string str;
            // For code 0, f0 1000, q 1.41 and gain -3.25 the text is "PEQ\n1000\n1.41\n-3.25"; the
            // fourth line appears only when IsUseGain is true.
            str = string.Format("{0}\n{1:0.#}\n{2:0.###}",GetSimple(),f0, SlopeOrQ);
            if (IsUseGain())
            {
                str += string.Format("\n{0:0.##}",gain);
            }
            return str;
        }
        /// <summary>
        /// 覆盖
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("start:{0} enable:{1} code:{2} f0:{3} slope:{4} q={5} gain:{6}", start, enable, (PEQcode)code, f0, slope, q, gain);
        }
        /// <summary>
        /// 将数据从fs对象复制给本对象
        /// </summary>
        /// <param name="fs">源对象</param>
        /// <returns></returns>
        public string Set(Filter fs)
        {
            // Copies every filter parameter and occupy, but not start, addr, error or the HLPab
            // arrays. A null source resets to the constructor defaults and also clears occupy. The
            // result is null on both paths.
            Filter dest = this;
            if (fs == null)
            {
                dest.enable = 0;
                dest.code = 0;
                dest.f0 = 1000;
                dest.slope = 1;
                dest.q = 1.41f;
                dest.gain = 0;
                dest.occupy = false;
                return null;
            }
            dest.enable = fs.enable;
            dest.code = fs.code;
            dest.f0 = fs.f0;
            dest.slope = fs.slope;
            dest.q = fs.q;
            dest.gain = fs.gain;
            dest.occupy = fs.occupy;
            return null;
        }
        /// <summary>
        /// 数据克隆，生成一个新对象
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The copy is a new Filter filled through Set, so it gets fresh HLPab instances from
            // the field initializers and Addr 0 rather than sharing the source's.
            Filter go = new Filter();
            go.Set(this);
            return go;
        }
        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Restores the constructor defaults, but unlike Set(null) leaves occupy as it was.
            enable = 0;
            code = 0;
            f0 = 1000;
            slope = 1;
            q = 1.41f;
            gain = 0;
        }
        /// <summary>
        /// 比较数据是否相等
        /// </summary>
        /// <param name="obj">比较对象</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Compares the six filter parameters only; start, occupy, addr and the HLPab arrays do
            // not affect equality.
            Filter fs = obj as Filter;
            if (fs == null)
                return false;
            if (q != fs.q)
                return false;
            if (f0 != fs.f0)
                return false;
            if (code != fs.code)
                return false;
            if (gain != fs.gain)
                return false;
            if (slope != fs.slope)
                return false;
            if (enable != fs.enable)
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            // Mixes the same six fields that Equals compares, multiplying by 31 at each step: with
            // enable 1 and code 11 the running value is 1 * 31 + 11 = 42 before f0 is added.
            // Filters that are Equal therefore get the same hash.
            int hash = enable;
            hash = hash * 31 + code;
            hash = hash * 31 + f0.GetHashCode();
            hash = hash * 31 + slope.GetHashCode();
            hash = hash * 31 + q.GetHashCode();
            hash = hash * 31 + gain.GetHashCode();
            return hash;
        }
    }
    /// <summary>
    /// 滤波器父类
    /// </summary>
    public class FilterHigh : FilterBase
    {
        /// <summary>
        /// Index into FilterName.Simple for the button label, so it must be below 18 when GetSimple
        /// is called.
        /// </summary>
        public ushort code;
        public float fa;
        public float fb;
        public float sa;
        public float sb;
        public float gain;

        public string error;
        private int addr;
        /// <summary>
        /// 解析该数据块的长度
        /// </summary>
        public const int Length = 24;
        /// <summary>
        /// 该数据块的地址
        /// 对象创建后会自动赋值,是对象在配置文件中的地址
        /// </summary>
        public int Addr
        {
            get
            {
                return addr;
            }
        }

        /// <summary>
        /// 构造
        /// </summary>
        public FilterHigh()
        {
            // Defaults are fa and fb 1000, sa 1, sb 1.41 and gain 0, the same values Set(null)
            // restores.
            start = 1;
            enable = 0;
            code = 0;
            fa = 1000;
            fb = 1000;
            sa = 1;
            sb = 1.41f;
            gain = 0;
        }
        /// <summary>
        /// 获取数据数组
        /// </summary>
        /// <returns></returns>
        public override byte[] GetBytes()
        {
            // Layout is start (1), enable (1), code (2), then fa, fb, sa, sb and gain as 4-byte
            // floats at offsets 4, 8, 12, 16 and 20, giving 24 bytes.
            byte[] buff = new byte[Length];
            buff[0] = start;
            buff[1] = enable;
            System.Array.Copy(System.BitConverter.GetBytes(code), 0, buff, 2, 2);
            System.Array.Copy(System.BitConverter.GetBytes(fa), 0, buff, 4, 4);
            System.Array.Copy(System.BitConverter.GetBytes(fb), 0, buff, 8, 4);
            System.Array.Copy(System.BitConverter.GetBytes(sa), 0, buff, 12, 4);
            System.Array.Copy(System.BitConverter.GetBytes(sb), 0, buff, 16, 4);
            System.Array.Copy(System.BitConverter.GetBytes(gain), 0, buff, 20, 4);
            return buff;
        }
        /// <summary>
        /// 滤波器的名称
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            return FilterName.GetName(code);
        }
        /// <summary>
        /// 滤波器的简单名称
        /// </summary>
        /// <returns></returns>
        public string GetSimple()
        {
            return FilterName.Simple[code];
        }
        public override void GetParaLimit(FilterLimit ftLimit)
        {
            // Leaves the caller's FilterLimit unchanged, so it keeps whatever ranges it held
            // before.
            return;
        }
        /// <summary>
        /// 固定格式的数据块解析为对象
        /// </summary>
        /// <param name="data">原始数组</param>
        /// <param name="index">数组第一个偏移下标</param>
        /// <returns></returns>
        public bool ArryToData(byte[] data, int index)
        {
            // Same checks as Filter.ArryToData, applied to the 24-byte layout, with five floats
            // read after the code. Addr is set to index once the bounds check passes.
            bool flag = true;
            error = null;
            if (index + Length > data.Length)
            {
                error += string.Format("Array.Length({0}) < index({1})+ size({2})", data.Length, index, Length);
                return false;
            }
            addr = index;
            if (data[index] != start)
            {
                flag = false;
            }
            if (data[index + 1] <= 1)
            {
                enable = data[index + 1];
            }
            else
            {
                flag = false;
            }
            code = System.BitConverter.ToUInt16(data, index + 2);
            try
            {
                fa = System.BitConverter.ToSingle(data, index + 4);
            }
            catch
            {
                flag = false;
            }
            try
            {
                fb = System.BitConverter.ToSingle(data, index + 8);
            }
            catch
            {
                flag = false;
            }
            try
            {
                sa = System.BitConverter.ToSingle(data, index + 12);
            }
            catch
            {
                flag = false;
            }
            try
            {
                sb = System.BitConverter.ToSingle(data, index + 16);
            }
            catch
            {
                flag = false;
            }
            try
            {
                gain = System.BitConverter.ToSingle(data, index + 20);
            }
            catch
            {
                flag = false;
            }
            if (!flag)
            {
                error += string.Format("Array[{0}] = ", index);
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[index + i]);
                }
            }
            return flag;
        }
        /// <summary>
        /// 获取按钮提示文本
        /// 用于控件显示滤波器的简单信息
        /// </summary>
        /// <returns></returns>
        public override string GetBtnText()
        {
            string str;
            // Code 0 shows frequency, sa and gain. The number of sa decimals shrinks as fa grows:
            // sa 0.707 prints as 0.71 when fa is 50, as 0.7 when fa is 500, and sa 2 prints as 2.0
            // when fa is 5000.
            if (code == 0)
            {
                if (fa < 100)
                {
                    str = string.Format("{0}\n{1:0.#}\n{2:0.##}\n{3:0.##}", GetSimple(), fa, sa, gain);
                }
                else if (fa < 1000)
                {
                    str = string.Format("{0}\n{1:0.#}\n{2:0.#}\n{3:0.##}", GetSimple(), fa, sa, gain);
                }
                else
                {
                    str = string.Format("{0}\n{1:0.#}\n{2:0.0}\n{3:0.##}", GetSimple(), fa, sa, gain);
                }
            }
            else
            {
                // Every other code shows both frequencies in default format plus sa, sb and gain,
                // each with up to two decimals.
                str = string.Format("{0}\n{1}\n{2}\n{3:0.##}\n{4:0.##}\n{5:0.##}", GetSimple(), fa, fb, sa, sb, gain);
            }

            return str;
        }
        /// <summary>
        /// 覆盖
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("start:{0} enable:{1} code:{2} fa:{3} fb:{4} sa={5} sb={6} gain:{7}", start, enable, (PEQcode)code, fa, fb, sa, sb, gain);
        }
        /// <summary>
        /// 将数据从fs对象复制给本对象
        /// </summary>
        /// <param name="fs">源对象</param>
        /// <returns></returns>
        public string Set(FilterHigh fs)
        {
            // Copies the six parameters. start and addr are not copied, and a null source restores
            // the constructor defaults.
            FilterHigh dest = this;
            if (fs == null)
            {
                dest.enable = 0;
                dest.code = 0;
                dest.fa = 1000;
                dest.fb = 1000;
                dest.sa = 1;
                dest.sb = 1.41f;
                dest.gain = 0;
                return null;
            }
            dest.enable = fs.enable;
            dest.code = fs.code;
            dest.fa = fs.fa;
            dest.fb = fs.fb;
            dest.sa = fs.sa;
            dest.sb = fs.sb;
            dest.gain = fs.gain;
            return null;
        }
        /// <summary>
        /// 数据克隆，生成一个新对象
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Builds a new FilterHigh and fills it through Set, so start comes from the
            // constructor and Addr stays 0 in the copy.
            FilterHigh go = new FilterHigh();
            go.Set(this);
            return go;
        }
    }
    /// <summary>
    /// 高低切滤波器基类
    /// </summary>
    public abstract class FilterHLCBass : FilterBase
    {
        /// <summary>
        /// Index into the three-entry FilterName HLC tables, so GetName and GetSimple only work for
        /// codes 0 to 2.
        /// </summary>
        public ushort code;
        public byte hlc;
        public float f0;
        public float slope;

        protected int addr;
        /// <summary>
        /// 该数据块的地址
        /// 对象创建后会自动赋值,是对象在配置文件中的地址
        /// </summary>
        public int Addr
        {
            get
            {
                return addr;
            }
        }
        /// <summary>
        /// 解析该数据块的长度
        /// </summary>
        public virtual int Length
        {
            // The base reports 0; a derived type has to override it with its own block size.
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// 错误信息记录
        /// </summary>
        protected string error;
        public string Error
        {
            get
            {
                return error;
            }
        }
        /// <summary>
        /// 滤波器的名称
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            return FilterName.GetHLCName(code);
        }
        /// <summary>
        /// 滤波器的简单名称
        /// </summary>
        /// <returns></returns>
        public string GetSimple()
        {
            return FilterName.Simple_HLC[code];
        }
        public override void GetParaLimit(FilterLimit ftLimit)
        {
            // Frequency range is 10 to 20000 with step 0, and slope is 6 to 48 in steps of 6.
            ftLimit.Setfa(20000, 10, 0);
            ftLimit.Setsa(48, 6, 6);
            // When code equals HLCCode.Riley, the slope range narrows to 12 to 48 in steps of 12,
            // replacing the range set just above.
            if (code == (byte)HLCCode.Riley)
            {
                ftLimit.Setsa(48, 12, 12);
            }
        }
        /// <summary>
        /// 获取按钮提示文本
        /// 用于控件显示滤波器的简单信息
        /// </summary>
        /// <returns></returns>
        public override string GetBtnText()
        {
            // Shows the short name, f0 in default format and slope with up to two decimals.
            return string.Format("{0}\n{1}\n{2:0.##}", GetSimple(), f0, slope);
        }
        /// <summary>
        /// 获取使用数量
        /// </summary>
        /// <returns></returns>
        public virtual int GetOccupyCount()
        {
            // The base reports no occupied filters; derived types override it.
            return 0;
        }
        /// <summary>
        /// 获取使用到的滤波器编号
        /// </summary>
        /// <returns></returns>
        public virtual int[] GetOccupyNo()
        {
            // The base returns null rather than an empty array, so a caller must check for null.
            return null;
        }
        /// <summary>
        /// 固定格式的数据块解析为对象
        /// </summary>
        /// <param name="data">原始数组</param>
        /// <param name="index">数组第一个偏移下标</param>
        /// <returns></returns>
        public virtual bool ArryToData(byte[] data, int index)
        {
            // The base cannot parse and always reports failure, leaving addr and error untouched.
            return false;
        }
        /// <summary>
        /// 固定格式的数据块解析为对象ArryToData(byte[] data, 0)
        /// </summary>
        /// <param name="data">原始数组</param>
        /// <returns></returns>
        public virtual bool ArryToData(byte[] data)
        {
            return false;
        }
        /// <summary>
        /// 将数据从fs对象复制给本对象
        /// </summary>
        /// <param name="fs">源对象</param>
        /// <param name="no">第几个滤波器，控制是否启用</param>
        /// <returns></returns>
        public virtual string Set(FilterHLCBass fs, int no)
        {
            // The base copies nothing and returns null.
            return null;
        }
        /// <summary>
        /// 将数据从fs对象复制给本对象
        /// </summary>
        /// <param name="fs">源对象</param>
        /// <returns></returns>
        public virtual string Set(FilterHLCBass fs)
        {
            return null;
        }
        /// <summary>
        /// 数据克隆，生成一个新对象
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // The base returns null rather than a copy.
            return null;
        }
    }
}
