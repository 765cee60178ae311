/*
 * Models per-channel calibration values as a base type with a function tag, a float value and a
 * source address, plus two concrete kinds: level, shown in dBu, and delay, held in seconds and
 * shown in mS. CaliChan holds an optional level and an optional delay. Its Length, Count, GetBytes
 * and ToString all depend on which of the two are non-null, and GetBytes writes level first, then
 * delay, each as a 4-byte float. Set copies only the values between channels that have the same
 * slots and returns the mismatches as text. The copy constructor and Clone clone each value that
 * is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WindowsFormsDSP {
    /// <summary>
    /// 声道校准数值
    /// </summary>
    public abstract class CaliValue {
        /// <summary>
        /// 校准功能类型 表示校准的第一级 子系统 功能
        /// </summary>
        public FuncName func;
        /// <summary>
        /// 数值
        /// </summary>
        public float value;
        /// <summary>
        /// 读取数据在源数据中的开始位置
        /// </summary>
        public UInt16 Addr;
        /// <summary>
        /// 开发用 左侧标签
        /// </summary>
        public abstract string GetLable();
        /// <summary>
        /// 开发用 右侧格式串
        /// </summary>
        public abstract string GetFormat { get; }
        /// <summary>
        /// 开发用 右侧格式串
        /// </summary>
        public abstract string GetUnit { get; }
        /// <summary>
        /// 开发用 克隆本对象
        /// </summary>
        public abstract object Clone();
        /// <summary>
        /// 开发用 保护构造函数
        /// </summary>
        protected CaliValue() { }
    }
    /// <summary>
    /// 电平校准值
    /// </summary>
    public class CaliLevel : CaliValue {
        public CaliLevel() {
            // Only func is set here; value and Addr keep their zero defaults until assigned.
            func = FuncName.CalibrationLevel;
        }
        public CaliLevel(float v) {
            func = FuncName.CalibrationLevel;
            value = v;
        }
        override public string GetLable() { return "0dBFS ="; }
        /// <summary>
        /// One decimal is shown, so a value of -3.14 prints as "Level =-3.1dBu".
        /// </summary>
        override public string ToString() { return string.Format("Level ={0:F1}dBu", value); }
        /// <summary>
        /// Placeholder 0 takes the number with at most one decimal and placeholder 1 the unit, so
        /// formatting 4.0f with GetUnit gives "4dBu".
        /// </summary>
        override public string GetFormat { get { return "{0:0.#}{1}"; } }
        override public string GetUnit { get { return "dBu"; } }
        public override object Clone() { return this.MemberwiseClone(); }
    }
    /// <summary>
    /// 延时校准值
    /// </summary>
    public class CaliDelay : CaliValue {
        public CaliDelay() {
            func = FuncName.CalibrationDelay;
        }
        public CaliDelay(float v) {
            func = FuncName.CalibrationDelay;
            value = v;
        }
        override public string GetLable() { return "  Delay"; }
        /// <summary>
        /// The value is scaled by 1000 before it is labelled mS, so 0.0015 prints as "Delay
        /// =1.50mS"; GetFormat and GetUnit apply no such scaling.
        /// </summary>
        override public string ToString() { return string.Format("Delay ={0:F2}mS", value * 1000); }
        override public string GetFormat { get { return "{0:0.##}{1}"; } }
        override public string GetUnit { get { return "mS"; } }
        public override object Clone() { return this.MemberwiseClone(); }
    }

    /// <summary>
    /// 通道的所有校准值
    /// </summary>
    public class CaliChan {
        public CaliLevel caliLevel;
        public CaliDelay caliDelay;
        /// <summary>
        /// 本通道的数据长度
        /// </summary>
        public int Length {
            get {
                int length = 0;
                // Each present value adds 4 bytes, which matches GetBytes: both present gives 8,
                // one gives 4, none gives 0.
                if(caliLevel != null) length += sizeof(Single);//get level data
                if(caliDelay != null) length += sizeof(Single);//get delay data
                return length;
            }
        }
        /// <summary>
        /// 本通道的校准值数量
        /// </summary>
        public int Count {
            get {
                int bitems = 0;
                if(caliLevel != null) bitems++;
                if(caliDelay != null) bitems++;
                return bitems;
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public CaliChan() { }
        /// <summary>
        /// 拷贝构造函数
        /// </summary>
        public CaliChan(CaliChan source) {
            // Each present value is cloned, so the new channel gets its own CaliLevel and
            // CaliDelay objects; slots that are null in the source stay null.
            if(source.caliLevel != null) caliLevel = source.caliLevel.Clone() as CaliLevel;
            if(source.caliDelay != null) caliDelay = source.caliDelay.Clone() as CaliDelay;
        }
        /// <summary>
        /// 只复制 value 值 不复制 func 值 注意 源对象std_cali 不应该是null
        /// </summary>
        public string Set(CaliChan cs)//只复制 value 值 不复制 func 值 注意 源对象std_cali 不应该是null
        {
            // cs must be non-null. Only value is copied, so the target keeps its own func and
            // Addr.
            CaliChan cd = this;
            string errs = null;
            // errs starts as null, and += on null yields just the appended text, so the result
            // stays null when both channels have the same slots. Several mismatch messages are
            // joined with no separator.
            if(cd.caliLevel != null && cs.caliLevel == null) errs += string.Format("源 未找到 电平补偿");
            if(cd.caliLevel == null && cs.caliLevel != null) errs += string.Format("目标 未找到 电平补偿");
            if(cd.caliLevel != null && cs.caliLevel != null) {
                cd.caliLevel.value = cs.caliLevel.value;
            }
            if(cd.caliDelay != null && cs.caliDelay == null) errs += string.Format("源 未找到 延时补偿");
            if(cd.caliDelay == null && cs.caliDelay != null) errs += string.Format("目标 未找到 延时补偿");
            if(cd.caliDelay != null && cs.caliDelay != null) {
                cd.caliDelay.value = cs.caliDelay.value;
            }
            return errs;
        }
        /// <summary>
        /// 把本通道数据 转换成byte[]
        /// </summary>
        public byte[] GetBytes() {
            // A channel with no values returns null rather than an empty array, so callers must
            // test for null.
            if(Length == 0) return (null);
            List<byte> bytes = new List<byte>();
            // BitConverter writes in the machine's byte order, and level always comes before delay
            // when both are present.
            if(caliLevel != null) bytes.AddRange(BitConverter.GetBytes(caliLevel.value));
            if(caliDelay != null) bytes.AddRange(BitConverter.GetBytes(caliDelay.value));
            return bytes.ToArray();
        }
        /// <summary>
        /// 开发用 表示本通道的所有校准值
        /// </summary>
        public override string ToString() {
            string txt = "";
            // Each present value is prefixed with a space, e.g. " Level =0.0dBu Delay =1.00mS";
            // the result is empty when both slots are null.
            if(caliLevel != null) txt += " " + caliLevel.ToString();
            if(caliDelay != null) txt += " " + caliDelay.ToString();
            return txt;
        }
        /// <summary>
        /// 开发用 克隆本对象
        /// </summary>
        public object Clone() { return new CaliChan(this); }
    }
}
