/*
 * Models an N-input, M-output mixing matrix stored flat as CountInt × CountOut MixerIn cells,
 * ordered by output then input, so the cell for output j and input i is at j·CountInt+i. The byte
 * form is a start byte followed by 6 bytes per cell (a 4-byte gain, then mute, then phase), so
 * Length is 1+6·N·M. The main constructor builds a default routing, the copy constructor and Clone
 * copy every cell, and Set copies the overlap from a matrix of a different size and mutes the
 * rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WindowsFormsDSP {
    /// <summary>
    /// N输入M输出混音器
    /// </summary>
    public class MixerNM {
        /// <summary>
        /// 混音器N输入之一 数量为 ich*och
        /// </summary>
        public MixerIn[] mixer;
        /// <summary>
        /// 输入通道数量
        /// </summary>
        public int CountInt { get; private set; }
        /// <summary>
        /// 输出通道数量
        /// </summary>
        public int CountOut { get; private set; }
        /// <summary>
        /// 读取数据在源数据中的开始位置
        /// </summary>
        private int addr;
        /// <summary>
        /// 读取数据在源数据中的开始位置
        /// </summary>
        public int Addr { get { return addr; } }
        /// <summary>
        /// 出错后的错误信息,转换或解析数据,如果出错返回false
        /// </summary>
        private string error;
        /// <summary>
        /// 出错后的错误信息,转换或解析数据,如果出错返回false
        /// </summary>
        public string Error { get { return error; } }
        /// <summary>
        /// 数据长度
        /// </summary>
        public int Length { get { return 1 + 6 * CountInt * CountOut; } }

        /// <summary>
        /// GetBytes writes this field, but ArryToData checks for the literal 0x01 instead.
        /// </summary>
        public byte start = 0x01;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MixerNM(int ich, int och) {
            // The parameters are stored first because the loop below reuses ich and och as its
            // column and row.
            this.CountInt = ich;
            this.CountOut = och;
            int mnum = CountOut * CountInt;
            this.mixer = new MixerIn[mnum];//实例化N输入混音器数组

            for(int nn = 0; nn < mnum; ++nn) {//初始化N输入混音器数组
                // och is the output row and ich the input column of cell nn.
                och = nn / CountInt;
                ich = nn % CountInt;

                mixer[nn] = new MixerIn();

                // The first CountInt outputs form a square block that passes only its diagonal:
                // off-diagonal cells are muted and all cells keep 0 dB. Any further outputs get
                // every input unmuted at 20·log10(1/CountInt) dB, truncated to 0.01 dB; with two
                // inputs, -6.0206 becomes -6.02.
                if(och < CountInt) {//输入矩阵对角阵单位晋档＝０
                    if(och != ich) {
                        mixer[nn].mute = 1;
                    }
                } else {//输出矩阵全部下变M倍的增益
                    int iv = (int)(20 * Math.Log10(1.0 / CountInt) * 100);
                    mixer[nn].gain = (float)(iv / 100.0);
                }
            }
        }
        /// <summary>
        /// 拷贝构造函数
        /// </summary>
        public MixerNM(MixerNM source) {
            // The source's mixer array must hold at least CountInt·CountOut cells; each cell is
            // cloned, so the copy shares no MixerIn objects with the source.
            CountInt = source.CountInt;
            CountOut = source.CountOut;
            int count = CountOut * CountInt;
            mixer = new MixerIn[count];//实例化N输入混音器数组

            for(int n = 0; n < count; n++) {
                mixer[n] = (MixerIn)source.mixer[n].Clone();
            }
        }
        /// <summary>
        /// 把byte[] data 从 index 开始的 Length 个字节 转换成 数据; false 转换出错 数据无效
        /// </summary>
        public bool ArryToData(byte[] data, int index) {
            int errmix = -1;
            bool ret = true;//格式是否有效
            error = null;
            // The whole matrix must fit before any cell is read; on failure no cell and not Addr
            // changes.
            if(index + Length > data.Length) {//如果数组长度不够
                error += string.Format("Array.Length({0}) < index({1})+ size({2})",
                    data.Length, index, Length);
                return false;
            }
            addr = index;
            if(data[index] != 0x01) ret = false;
            for(int nn = CountOut * CountInt, a = 0; a < nn; a++) {
                try {
                    // Cell a starts at index+1+6a: the gain fills 4 bytes, mute is at +5 and phase
                    // at +6. For a = 2 the gain is at index+13..16, mute at index+17 and phase at
                    // index+18.
                    mixer[a].gain = BitConverter.ToSingle(data, index + 6 * a + 1);
                } catch {
                    // errmix keeps only the first bad cell; later cells are still parsed.
                    if(errmix < 0) errmix = a;
                    ret = false;
                }
                // A mute or phase byte above 1 leaves that cell's old value in place.
                if(data[index + 6 * a + 5] <= 0x01)
                    mixer[a].mute = data[index + 6 * a + 5];
                else {
                    if(errmix < 0) errmix = a;
                    ret = false;
                }
                if(data[index + 6 * a + 6] <= 0x01)
                    mixer[a].phase = data[index + 6 * a + 6];
                else {
                    if(errmix < 0) errmix = a;
                    ret = false;
                }
            }
            if(ret == false) {
                // Whenever the result is false, the error text shows the start byte, even if the
                // start byte was correct.
                error += string.Format("Array[{0}] = {1}",
                    index, data[index]);
            }
            if(errmix >= 0) {
                error += string.Format(",mixer[{0}] Array = ", errmix);
                for(int k = 0; k < 6; k++) {
                    // Only the 6 bytes of the first bad cell are dumped.
                    error += "" + string.Format("{0:X2} ", data[index + 1 + errmix * 6 + k]);
                }
            }
            return ret;
        }

        /// <summary>
        /// 把数据转换成数组
        /// </summary>
        public byte[] GetBytes() {
            List<byte> bytes = new List<byte>();
            bytes.Add(start);
            // The loop runs over mixer.Length, so the output size follows the array rather than
            // the counts.
            for(int mm = mixer.Length, i = 0; i < mm; i++) {
                bytes.AddRange(mixer[i].GetBytes());
            }
            return bytes.ToArray();
        }
        /// <summary>
        /// 返回对象信息
        /// </summary>
        public override string ToString() {
            string info = string.Format("MixerNM start:{0}", this.start);
            for(int j = 0; j < mixer.Length; j++) {
                info += string.Format("\nmixer[{0}]: {1}", j, mixer[j]);
            }
            return info;
        }
        /// <summary>
        /// 复制成员到本对象
        /// </summary>
        public void Set(MixerNM ms, out string tips, out string errr) {
            MixerNM dest = this;

            tips = null;
            errr = null;

            // A size mismatch does not stop the copy; it only adds notes, plus a closing advice
            // line if any note was written.
            if(ms.CountInt != dest.CountInt)
                tips += string.Format("信号路由输入 源={0} 目标={1}\n", ms.CountInt, dest.CountInt);
            if(ms.CountOut != dest.CountOut)
                tips += string.Format("信号路由输出 源={0} 目标={1}\n", ms.CountOut, dest.CountOut);
            if(!string.IsNullOrEmpty(tips)) {
                tips += "导入后请确认信号路由是否正确\n";
            }

            for(int j = 0; j < dest.CountOut; j++) {
                for(int i = 0; i < dest.CountInt; i++) {
                    // im uses the source's row width and id the destination's. With a 2×2 source
                    // and a 3-input destination, output 1 input 1 maps im 3 to id 4, and input 2
                    // falls outside the source.
                    int im = ms.CountInt * j + i;
                    int id = dest.CountInt * j + i;
                    if(i < ms.CountInt && j < ms.CountOut) {
                        dest.mixer[id].Set(ms.mixer[im]);
                    } else {
                        // Cells the source lacks are muted with 0 dB gain and no phase inversion;
                        // errr is never set in any branch.
                        dest.mixer[id].mute = 1;
                        dest.mixer[id].gain = 0.0f;
                        dest.mixer[id].phase = 0;
                    }
                }
            }
        }
        /// <summary>
        /// 克隆本对象
        /// </summary>
        public object Clone() { return new MixerNM(this); }
    }
}
