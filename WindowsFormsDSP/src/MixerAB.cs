using System;

namespace WindowsFormsDSP {
    /// <summary>
    /// 输入二选一
    /// </summary>
    public class MixerAB {
        /// <summary>
        /// 启用 只有0 1
        /// </summary>
        public byte enable;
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
        public const int Length = 1;
        /// <summary>
        /// 构造函数
        /// </summary>
        public MixerAB() {
            enable = 0;
        }
        /// <summary>
        /// 把byte[] data 从 index 开始的 Length 个字节 转换成 数据; false 转换出错 数据无效
        /// </summary>
        public bool ArryToData(byte[] data, int index) {
            bool ret = true;//格式是否有效
            this.error = null;
            if(index + Length > data.Length) {//如果数组长度不够
                this.error += string.Format("Array.Length({0}) < index({1})+ size({2})",
                    data.Length, index, Length);
                return false;
            }

            addr = index;
            // The single byte is the whole frame. There is no start byte, and only 0 or 1 is
            // accepted.
            if(data[index] <= 0x01)
                this.enable = data[index];
            else ret = false;

            if(ret == false) {
                this.error += string.Format("Array[{0}] = {1}",
                    index, data[index]);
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
            // A length mismatch returns false with Error set.
            if(data.Length != Length) {//如果数组长度不够
                this.error += string.Format("Array.Length({0})!={1}",
                    data.Length, Length);
                return false;
            }

            if(data[0] <= 0x01)
                this.enable = data[0];
            else ret = false;

            if(ret == false) {
                this.error += string.Format("Array = {0}", data[0]);
            }
            // An invalid byte returns false, is reported through Error and leaves
            // enable unchanged.
            return ret;
        }
        /// <summary>
        /// 把数据转换成数组
        /// </summary>
        public byte[] GetBytes() {
            return new byte[] { this.enable };
        }
        /// <summary>
        /// 返回对象信息
        /// </summary>
        public override string ToString() {
            return string.Format(@"MixerAB enable:{0}", this.enable);
        }
        /// <summary>
        /// 复制成员到本对象
        /// </summary>
        public string Set(MixerAB ms) {
            // ms must not be null; there is no fallback like the one in the limiter Set methods.
            this.enable = ms.enable;
            return null;
        }
        /// <summary>
        /// 克隆本对象
        /// </summary>
        public object Clone() { return this.MemberwiseClone(); }
    }
}
