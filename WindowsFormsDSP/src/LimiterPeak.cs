/*
 * Holds a peak limiter's enable flag, threshold volt, release time and hold time, and converts
 * them to and from a 14-byte record: a start byte, an enable byte, then three 4-byte floats. The
 * offset parser checks that the record fits and records the offset in Addr. The whole-array parser
 * reads from index 0 and accepts any array of at least 14 bytes. Both validate the start and
 * enable bytes but still overwrite the float fields, reporting problems through Error. Set, Equals
 * and GetHashCode use enable and the three floats only, never start or Addr.
 */
using System;
using System.Text;

namespace WindowsFormsDSP {
    /// <summary>
    /// 瞬值限幅 LimiterPeak 原名LimiterHard
    /// </summary>
    public class LimiterPeak {
        /// <summary>
        /// 启用 只有0 1
        /// </summary>
        public byte enable;
        /// <summary>
        /// 阈值 注意 不要超过4字节 浮点要4位
        /// </summary>
        public float volt;
        /// <summary>
        /// 约束, 释放时间
        /// </summary>
        public float rels;
        /// <summary>
        /// 约束, 释放前的保持时间
        /// </summary>
        public float hold;

        /// <summary>
        /// 读取数据在源数据中的开始位置
        /// </summary>
        private int addr;
        /// <summary>
        /// 读取数据在源数据中的开始位置
        /// </summary>
        public int Addr { get { return this.addr; } }
        /// <summary>
        /// 出错后的错误信息,转换或解析数据,如果出错返回false
        /// </summary>
        private string error;
        /// <summary>
        /// 出错后的错误信息,转换或解析数据,如果出错返回false
        /// </summary>
        public string Error { get { return this.error; } }

        /// <summary>
        /// 数据长度
        /// </summary>
        public const int Length = 14;
        /// <summary>
        /// 数据起始字节
        /// </summary>
        public byte start = 0x01;
        /// <summary>
        /// 构造函数
        /// </summary>
        public LimiterPeak() {
            // These defaults are repeated in Set(null), so both places must change together.
            volt = 20.0f;
            rels = 2.0f;
            hold = 0.5f;
        }
        /// <summary>
        /// 把byte[] data 从 index 开始的 Length 个字节 转换成 数据; false 转换出错 数据无效
        /// </summary>
        public bool ArryToData(byte[] data, int index) {
            bool ret = true;//格式是否有效
            this.error = null;
            // The record must fit before anything is read; a failed check leaves every field and
            // Addr unchanged.
            if(index + Length > data.Length) {//如果数组长度不够
                this.error += string.Format("Array.Length({0}) < index({1})+ size({2})",
                    data.Length, index, Length);
                return false;
            }
            // Addr is updated only once the length check has passed, even if the bytes turn out
            // invalid.
            addr = index;
            // A wrong start byte or an enable byte above 1 only flags the result; enable stays
            // unchanged while the floats below are still read.
            if(data[index + 0] != start) ret = false;

            if(data[index + 1] <= 0x01)
                this.enable = data[index + 1];
            else ret = false;

            // The floats sit at offsets 2, 6 and 10, matching GetBytes.
            try {
                this.volt = BitConverter.ToSingle(data, index + 2);
            } catch { ret = false; }

            try {
                this.rels = BitConverter.ToSingle(data, index + 6);
            } catch { ret = false; }

            try {
                this.hold = BitConverter.ToSingle(data, index + 10);
            } catch { ret = false; }

            if(ret == false) {
                // The error text holds the offset and a hex dump of the 14 bytes.
                this.error += string.Format("Array[{0}] = ", index);
                for(int i = 0; i < Length; i++) {
                    this.error += "" + string.Format("{0:X2} ", data[index + i]);
                }
            }
            return ret;
        }

        /// <summary>
        /// 把byte[] data 开始的 Length 个字节 转换成 数据; false 转换出错 数据无效
        /// 给AFC用的
        /// </summary>
        public bool ArryToData(byte[] data) {
            bool ret = true;//格式是否有效
            this.error = null;
            // Longer arrays pass this check and only their first 14 bytes are read.
            if(Length > data.Length) {//如果数组长度不够
                this.error += string.Format("Array.Length({0})!={1}",
                    data.Length, Length);
                return false;
            }
            if(data[0] != start) ret = false;

            if(data[1] <= 0x01)
                this.enable = data[1];
            else ret = false;

            try {
                this.volt = BitConverter.ToSingle(data, 2);
            } catch { ret = false; }

            try {
                this.rels = BitConverter.ToSingle(data, 6);
            } catch { ret = false; }

            try {
                this.hold = BitConverter.ToSingle(data, 10);
            } catch { ret = false; }

            if(ret == false) {
                // This form has no offset, so the dump carries no index.
                this.error += "Array = ";
                for(int i = 0; i < Length; i++) {
                    this.error += "" + string.Format("{0:X2} ", data[i]);
                }
            }
            return ret;
        }

        /// <summary>
        /// 把数据转换成数组
        /// </summary>
        public byte[] GetBytes() {
            // This writes the exact layout the parsers read, so GetBytes followed by ArryToData
            // round-trips the four fields.
            byte[] bytes = new byte[Length];

            bytes[0] = this.start;
            bytes[1] = this.enable;
            Array.Copy(BitConverter.GetBytes(this.volt), 0, bytes, 2, 4);
            Array.Copy(BitConverter.GetBytes(this.rels), 0, bytes, 6, 4);
            Array.Copy(BitConverter.GetBytes(this.hold), 0, bytes, 10, 4);

            return bytes;
        }
        /// <summary>
        /// 返回对象信息
        /// </summary>
        public override string ToString() {
            return string.Format("start:{0} enable:{1} voltage:{2} release:{3} hold:{4}",
                this.start, this.enable, this.volt, this.rels, this.hold);
        }

        /// <summary>
        /// 复制成员到本对象
        /// </summary>
        public string Set(LimiterPeak ps) {
            string tips = null;
            LimiterPeak dest = this;
            // A null source resets the fields to the constructor defaults with enable 0; the
            // method returns null in both branches.
            if(ps == null) {
                dest.enable = 0;
                dest.volt = 20.0f;
                dest.rels = 2.0f;
                dest.hold = 0.5f;
            } else {
                dest.enable = ps.enable;
                dest.volt = ps.volt;
                dest.rels = ps.rels;
                dest.hold = ps.hold;
            }
            return tips;
        }
        /// <summary>
        /// 克隆本对象
        /// </summary>
        public object Clone() { return this.MemberwiseClone(); }
        /// <summary>
        /// 重写
        /// </summary>
        public override bool Equals(object obj) {
            LimiterPeak limit = obj as LimiterPeak;
            if(limit == null) return false;
            if(this.enable != limit.enable) return false;
            // Floats are compared with !=, so a field holding NaN makes an object unequal to
            // itself, while 0.0 and -0.0 count as equal.
            if(this.volt != limit.volt) return false;
            if(this.rels != limit.rels) return false;
            if(this.hold != limit.hold) return false;
            return true;
        }
        /// <summary>
        /// 重写
        /// </summary>
        public override int GetHashCode() {
            // This hashes the same fields that Equals compares, so it agrees with Equals.
            int hash = this.enable;
            // Adding 0.0f turns -0.0 into +0.0, so two zeros that Equals treats as equal also hash
            // alike.
            hash = hash * 31 + (this.volt + 0.0f).GetHashCode();
            hash = hash * 31 + (this.rels + 0.0f).GetHashCode();
            hash = hash * 31 + (this.hold + 0.0f).GetHashCode();
            return hash;
        }
    }
}
