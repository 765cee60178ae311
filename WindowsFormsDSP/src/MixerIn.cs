using System;
using System.Text;

namespace WindowsFormsDSP {
    /// <summary>
    /// 混音器N输入之一
    /// </summary>
    public class MixerIn {
        /// <summary>
        /// 增益 浮点-11.999 12.0
        /// </summary>
        public float gain;
        /// <summary>
        /// 静音
        /// </summary>
        public byte mute;
        /// <summary>
        /// 反相
        /// </summary>
        public byte phase;
        /// <summary>
        /// 出错后的错误信息,转换或解析数据,如果出错返回false
        /// </summary>
        private string error;
        /// <summary>
        /// 出错后的错误信息,转换或解析数据,如果出错返回false
        /// </summary>
        public string Error { get { return this.error; } }
        /// <summary>
        /// 把数据转换成数组
        /// </summary>
        public byte[] GetBytes() {
            // The 6-byte layout is gain as a float, then mute, then phase. MixerNM reads the same
            // offsets at 1 + 6 * a.
            byte[] bytes = new byte[6];
            Array.Copy(BitConverter.GetBytes(this.gain), bytes, 4);
            bytes[4] = this.mute;
            bytes[5] = this.phase;
            return bytes;
        }
        /// <summary>
        /// 把byte[] source 转换成 数据 对象; false 转换出错 数据无效
        /// </summary>
        public bool ArrayToData(byte[] data) {
            bool ret = true;//格式是否有效
            this.error = null;
            if(6 != data.Length) {//如果数组长度不够
                this.error += string.Format("Array.Length({0})!={1}",
                    data.Length, 6);
                return false;
            }

            // mute and phase are taken without a 0/1 check here, unlike MixerNM.ArryToData.
            this.gain = BitConverter.ToSingle(data, 0);
            this.mute = data[4];
            this.phase = data[5];
            return ret;
        }
        /// <summary>
        /// 返回对象信息
        /// </summary>
        public override string ToString() {
            return string.Format("gain:{0} mute:{1} phase:{2}",
                this.gain, this.mute, this.phase);
        }
        /// <summary>
        /// 复制成员到本对象
        /// </summary>
        public string Set(MixerIn ms) {
            // ms must not be null.
            this.gain = ms.gain;
            this.mute = ms.mute;
            this.phase = ms.phase;
            return null;
        }
        /// <summary>
        /// 克隆本对象
        /// </summary>
        public object Clone() { return this.MemberwiseClone(); }
    }
}
