using System;
using System.Text;
namespace WindowsFormsDSP {
    /// <summary>
    /// 阻尼
    /// </summary>
    public class Damp {
        /// <summary>
        /// 启用 只有true false
        /// </summary>
        public byte enable;
        /// <summary>
        /// 阻尼
        /// </summary>
        public float rstc;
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
        public const int Length = 2 + 4;
        /// <summary>
        /// 数据起始字节
        /// </summary>
        public byte start = 0x01;
        /// <summary>
        /// 构造函数
        /// </summary>
        public Damp() {
            // enable is left at 0 by default. Set with null restores the same state.
            rstc = 0.0f;
        }
        /// <summary>
        /// 把byte[] data 从 index 开始的 Length 个字节 转换成 数据; false 转换出错 数据无效
        /// </summary>
        public bool ArryToData(byte[] data, int index) {
            bool ret = true;//格式是否有效
            this.error = null;
            // The 6-byte frame is start, enable, then rstc as a float at offset 2.
            if(index + Length > data.Length) {//如果数组长度不够
                this.error += string.Format("Array.Length({0}) < index({1})+ size({2})",
                    data.Length, index, Length);
                return false;
            }
            addr = index;
            if(data[index + 0] != start) ret = false;
            if(data[index + 1] <= 0x01)
                this.enable = data[index + 1];
            else ret = false;

            try {
                this.rstc = BitConverter.ToSingle(data, index + 2);
            } catch { ret = false; }

            if(ret == false) {
                // The error text does not include the index, unlike the other block readers.
                this.error += "Array = ";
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
            // Arrays longer than 6 bytes are accepted, and only the first 6 are read.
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
                this.rstc = BitConverter.ToSingle(data, 2);
            } catch { ret = false; }

            if(ret == false) {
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
            byte[] bytes = new byte[Length];

            bytes[0] = this.start;
            bytes[1] = this.enable;
            Array.Copy(BitConverter.GetBytes(this.rstc), 0, bytes, 2, 4);

            return bytes;
        }
        /// <summary>
        /// 返回对象信息
        /// </summary>
        public override string ToString() {
            return string.Format("start:{0} enable:{1} resitance:{2}",
                this.start, this.enable, this.rstc);
        }

        /// <summary>
        /// 复制成员到本对象
        /// </summary>
        public string Set(Damp ps) {
            string tips = null;
            Damp dest = this;
            if(ps == null) {
                dest.enable = 0;
                dest.rstc = 0.0f;
            } else {
                dest.enable = ps.enable;
                dest.rstc = ps.rstc;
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
            Damp limit = obj as Damp;
            if(limit == null) return false;
            if(this.enable != limit.enable) return false;
            if(this.rstc != limit.rstc) return false;
            return true;
        }
        /// <summary>
        /// 重写
        /// </summary>
        public override int GetHashCode() {
            // The hash comes from the values compared in Equals.
            return this.enable.GetHashCode() * 31 + (this.rstc == 0.0f ? 0 : this.rstc.GetHashCode());
        }
    }
}
