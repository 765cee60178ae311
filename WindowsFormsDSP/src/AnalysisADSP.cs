/*
 * Performs the same lookups as the ADAU reader for a differently laid out XML description. The
 * block methods select a node by XPath, read the Address directly under it, and take the length
 * from a ModuleParameter value instead of counting nodes. Outputs start at 0, any exception
 * becomes false, and no state is shared between calls.
 */
using System;
using System.Xml;
using System.Text.RegularExpressions;

/// <summary>
/// 解析XML文件，根据已知的key信息，返回相关参数以便通讯协议使用
/// </summary>
namespace WindowsFormsDSP
{
    public class AnalysisADSP
    {
        #region  JUDGE      校验
        #endregion
        /// <summary>
        /// 回读数据前先对地址进行校对
        /// 目前适用于 gain 等单一地址操作的类型
        /// 例如：   gain single、gain quad、
        ///         mixer 单一、mixer 四
        /// </summary>
        /// <param name="ic">DSP 选中文件源</param>
        /// <param name="str">地址所在节点路径</param>
        public static bool FindAddr(XmlNode ic, string str, out UInt16 addr)
        {
            addr = 0;
            try
            {
                // No match gives false; non-numeric text, or a value outside 0 to 65535, throws
                // and also gives false.
                if (ic.SelectSingleNode(str) == null) return false;
                addr = UInt16.Parse(ic.SelectSingleNode(str).InnerText);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 回读数据前先对地址、长度进行校对
        /// 目前适用于 PEQ 等 nxm 操作的类型
        /// </summary>
        /// <param name="ic">DSP 选中文件源</param>
        /// <param name="str">模块路径地址</param>
        /// <param name="addr">输出--模块地址</param>
        /// <param name="nums">输出--模块长度</param>
        public static bool FindPEQ(XmlNode ic, string str, out UInt16 addr, out UInt16 nums)
        {
            addr = 0;
            nums = 0;
            try
            {
                XmlNode peq = ic.SelectSingleNode(str);
                if (peq == null) return false;
                // Here the address sits directly under the block, and the length is the first
                // ModuleParameter/Value read as is, not derived from a node count.
                addr = UInt16.Parse(peq.SelectSingleNode("Address").InnerText);
                nums = UInt16.Parse(peq.SelectSingleNode("ModuleParameter/Value").InnerText);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 回读数据前先对地址、长度进行校对
        /// 目前适用于 fir 操作的类型
        /// </summary>
        /// <param name="ic">DSP 选中文件源</param>
        /// <param name="str">模块路径地址</param>
        public static bool FindFIR(XmlNode ic, string str, out UInt16 addr, out UInt16 nums)
        {
            addr = 0;
            nums = 0;
            try
            {
                XmlNode fir = ic.SelectSingleNode(str);
                if (fir == null) return false;
                addr = UInt16.Parse(fir.SelectSingleNode("Address").InnerText);
                // FIR length is read the same way as PEQ, from the first ModuleParameter/Value.
                nums = UInt16.Parse(fir.SelectSingleNode("ModuleParameter/Value").InnerText);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 回读数据前先对地址、长度进行校对
        /// 目前适用于 delay 操作的类型
        /// </summary>
        /// <param name="ic">DSP 选中文件源</param>
        /// <param name="str">模块路径地址</param>
        public static bool FindDelay(XmlNode ic, string str, out ushort addr, out ushort nums)
        {
            addr = 0;
            nums = 0;
            try
            {
                XmlNode delay = ic.SelectSingleNode(str);
                if (delay == null)
                    return false;
                // The address is directly under the block, but the length still comes from the
                // Description pattern.
                addr = UInt16.Parse(delay.SelectSingleNode("Address").InnerText);
                string input = delay.SelectSingleNode("Description").InnerText;
                string strRegex = @"(?<=(DelaySamples`max\[ ))[0-9]+";
                Match m = Regex.Match(input, strRegex);
                // With no match, nums stays 0 while the method still returns true.
                if (m != null)
                {
                    UInt16.TryParse(m.Value, out nums);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 回读数据前先对地址、长度进行校对
        /// 目前适用于 matrix 操作的类型
        /// </summary>
        /// <param name="ic">DSP 选中文件源</param>
        /// <param name="str">模块路径地址</param>
        public static bool FindNxM(XmlNode ic, string str, out UInt16 addr, out UInt16 nums)
        {
            addr = 0;
            nums = 0;
            try
            {
                XmlNode matrix = ic.SelectSingleNode(str);
                if (matrix == null)
                    return false;
                addr = UInt16.Parse(matrix.SelectSingleNode("Address").InnerText);
                // Size is divided by 4 with integer division, e.g. Size 64 gives 16 and 66 also
                // gives 16; a Size over 65535 fails Parse after addr is already set, so the method
                // returns false.
                nums = (UInt16)(UInt16.Parse(matrix.SelectSingleNode("ModuleParameter/Size").InnerText) / 4);
                return true;
            }
            catch
            {
                return false;
            }
        }


        #region  FIND PAGE
        private static string rex1 = @"(?<=(#define[\s|\t]MOD_";
        private static string rex2 = @"_MEMORYPAGE[\s|\t]+))[0-9]+";
        #endregion
    }
}
