/*
 * Holds an RMS limiter's enable flag, power threshold, and attack, release and hold times, and
 * converts them to and from an 18-byte record: a start byte, an enable byte, then four 4-byte
 * floats. The offset parser requires the record to fit within the array and records the offset in
 * Addr. The whole-array parser requires the array to be exactly 18 bytes. Both validate the start
 * and enable bytes but still read every float, and describe failures through Error. Set copies
 * from a source or, given null, resets to the constructor defaults and returns a note saying so.
 */
using System;
using System.Text;

namespace WindowsFormsDSP {
    /// <summary>
    /// Rms限幅
    /// </summary>
    public class LimiterRms {
        /// <summary>
        /// 启用 只有0 1
        /// </summary>
        public byte enable;
        /// <summary>
        /// 阈值 注意 不要超过4字节 浮点要4位
        /// </summary>
        public float powr;
        /// <summary>
        /// 攻击时间
        /// </summary>
        public float atck;
        /// <summary>
        /// 释放时间
        /// </summary>
        public float rels;
        /// <summary>
        /// 保持时间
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
        public const int Length = 18;//2+4*sizeof(float);
        /// <summary>
        /// 数据起始字节
        /// </summary>
        public byte start = 0x01;
        /// <summary>
        /// 构造函数
        /// </summary>
        public LimiterRms() {
            // These defaults are repeated in Set(null), so both must change together.
            powr = 13.0f;
            atck = 2.0f;
            rels = 2.5f;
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
            // Addr is set once the length check has passed, regardless of whether the bytes are
            // then valid.
            addr = index;
            // A bad start byte or an enable byte above 1 makes the result false, but parsing
            // continues; a rejected enable keeps its old value.
            if(data[index + 0] != start) ret = false;

            if(data[index + 1] <= 0x01)
                this.enable = data[index + 1];
            else ret = false;

            // The floats are read at offsets 2, 6, 10 and 14, in the same order GetBytes writes
            // them.
            try {
                this.powr = BitConverter.ToSingle(data, index + 2);
            } catch { ret = false; }

            try {
                this.atck = BitConverter.ToSingle(data, index + 6);
            } catch { ret = false; }

            try {
                this.rels = BitConverter.ToSingle(data, index + 10);
            } catch { ret = false; }

            try {
                this.hold = BitConverter.ToSingle(data, index + 14);
            } catch { ret = false; }

            if(ret == false) {
                // The error text gets the offset and all 18 bytes in hex.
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
            bool ret = true;
            this.error = null;
            // Unlike the offset form, this requires exactly 18 bytes, so a 19-byte array is
            // rejected as well as a short one.
            if(Length != data.Length) {//如果数组长度不够
                this.error += string.Format("Array.Length({0})!={1}",
                    data.Length, Length);
                return false;
            }
            // The same validation applies as in the offset form: bad bytes flag the result and
            // parsing still continues.
            if(data[0] != start) ret = false;

            if(data[1] <= 0x01)
                this.enable = data[1];
            else ret = false;

            try {
                this.powr = BitConverter.ToSingle(data, 2);
            } catch { ret = false; }

            try {
                this.atck = BitConverter.ToSingle(data, 6);
            } catch { ret = false; }

            try {
                this.rels = BitConverter.ToSingle(data, 10);
            } catch { ret = false; }

            try {
                this.hold = BitConverter.ToSingle(data, 14);
            } catch { ret = false; }

            if(ret == false) {
                // This form has no offset, so the dump starts with "Array = ".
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
            // Output is 18 bytes: start, enable, then powr, atck, rels and hold at offsets 2, 6,
            // 10 and 14.
            byte[] bytes = new byte[Length];

            bytes[0] = this.start;
            bytes[1] = this.enable;
            Array.Copy(BitConverter.GetBytes(this.powr), 0, bytes, 2, 4);
            Array.Copy(BitConverter.GetBytes(this.atck), 0, bytes, 6, 4);
            Array.Copy(BitConverter.GetBytes(this.rels), 0, bytes, 10, 4);
            Array.Copy(BitConverter.GetBytes(this.hold), 0, bytes, 14, 4);

            return bytes;
        }
        /// <summary>
        /// 返回对象信息
        /// </summary>
        public override string ToString() {
            return string.Format("start:{0} enable:{1} power:{2} attack:{3} release:{4} hold:{5}",
                this.start, this.enable, this.powr, this.atck, this.rels, this.hold);
        }

        /// <summary>
        /// 复制成员到本对象
        /// </summary>
        public string Set(LimiterRms ps) {
            string tips = null;
            LimiterRms dest = this;
            if(ps == null) {
                // A null source still resets the fields, but the method returns a non-null note; a
                // non-null source returns null.
                tips += "源数据为空";
                dest.enable = 0;
                dest.powr = 13.0f;
                dest.atck = 2.0f;
                dest.rels = 2.5f;
                dest.hold = 0.5f;
            } else {
                dest.enable = ps.enable;
                dest.powr = ps.powr;
                dest.atck = ps.atck;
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
            LimiterRms limit = obj as LimiterRms;
            if(limit == null) return false;
            if(this.enable != limit.enable) return false;
            // Floats are compared with !=, so NaN never matches, while 0.0 equals -0.0; the hash
            // below covers the -0.0 case.
            if(this.powr != limit.powr) return false;
            if(this.atck != limit.atck) return false;
            if(this.rels != limit.rels) return false;
            if(this.hold != limit.hold) return false;
            return true;
        }
        /// <summary>
        /// 重写
        /// </summary>
        public override int GetHashCode() {
            // This hashes the same fields that Equals compares, so two Equals objects get the
            // same hash code. Zero is normalised so that 0.0 and -0.0 hash alike.
            unchecked {
                int h = this.enable;
                // h starts from enable (0 or 1) and folds in each field as h·31 plus its hash; the
                // unchecked block lets the product wrap on overflow instead of throwing.
                h = h * 31 + (this.powr == 0f ? 0f : this.powr).GetHashCode();
                h = h * 31 + (this.atck == 0f ? 0f : this.atck).GetHashCode();
                h = h * 31 + (this.rels == 0f ? 0f : this.rels).GetHashCode();
                h = h * 31 + (this.hold == 0f ? 0f : this.hold).GetHashCode();
                return h;
            }
        }
    }
}
