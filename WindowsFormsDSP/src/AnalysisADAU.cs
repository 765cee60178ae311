/*
 * Reads a DSP project's XML description and header text to find the start address, element count
 * and memory page of a processing block before data is read back. Every Find method takes a node
 * and an XPath, zeroes its outputs first, and turns any exception into a false return, so callers
 * check the bool before using the outputs. The methods share no state. FindPage works on plain
 * text and reports a missing match as page 0.
 */
using System;
using System.Xml;
using System.Text.RegularExpressions;

/// <summary>
/// 解析XML文件，根据已知的key信息，返回相关参数以便通讯协议使用
/// </summary>
namespace WindowsFormsDSP
{
    /// <summary>
    /// 解析XML文件，根据已知的key信息，返回相关参数以便通讯协议使用
    /// </summary>
    public class AnalysisADAU
    {
        #region  JUDGE      校验
        #endregion
        /// <summary>
        /// 回读数据前先对地址进行校对
        /// 目前适用于 gain 等单一地址操作的类型
        /// 例如：   gain single、gain quad、
        ///         mixer 单一、mixer 四
        ///         volume 单一、volume 四
        /// </summary>
        /// <param name="ic">DSP 选中文件源</param>
        /// <param name="str">地址所在节点路径</param>
        public static bool FindAddr(XmlNode ic, string str, out UInt16 addr)
        {
            addr = 0;
            try
            {
                // Returns false when the XPath matches nothing; text that is not a whole number
                // from 0 to 65535 throws in Parse and also ends in false with addr 0.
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
                // The address comes from the first ModuleParameter child; if there is none, the
                // null lookup throws and the method returns false.
                addr = UInt16.Parse(peq.SelectSingleNode("ModuleParameter/Address").InnerText);
                // Each block is counted as five ModuleParameter entries, and integer division
                // drops any remainder: 10 entries give 2, 7 give 1.
                nums = (UInt16)(peq.SelectNodes("ModuleParameter").Count / 5);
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
                // Length is Size divided by AddrIncr, e.g. Size 256 and AddrIncr 2 give 128; an
                // AddrIncr of 0 throws and returns false while addr already holds the parsed
                // address.
                nums = (UInt16)(int.Parse(fir.SelectSingleNode("Size").InnerText) / int.Parse(fir.SelectSingleNode("AddrIncr").InnerText));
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
                addr = UInt16.Parse(delay.SelectSingleNode("ModuleParameter/Address").InnerText);
                string input = delay.SelectSingleNode("Description").InnerText;
                // The lookbehind takes the digits right after the literal DelaySamples`max[ and a
                // space, so a description containing DelaySamples`max[ 4800 yields 4800.
                string strRegex = @"(?<=(DelaySamples`max\[ ))[0-9]+";
                Match m = Regex.Match(input, strRegex);
                // When the pattern is absent, Value is empty, TryParse leaves nums at 0, and the
                // method still returns true.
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
        /// <param name="addr">输出--matrix 地址</param>
        /// <param name="nums">输出--输出 matrix 的 size</param>
        public static bool FindNxM(XmlNode ic, string str, out UInt16 addr, out UInt16 nums)
        {
            addr = 0;
            nums = 0;
            try
            {
                XmlNodeList unit = ic.SelectNodes(str);
                if (unit == null || unit.Count == 0)
                    return false;
                // Every match after the first counts as an element: 5 matches give nums 4 and the
                // address from the second match; with a single match, reading unit[1] fails and
                // the method returns false.
                nums = (UInt16)(unit.Count - 1);
                addr = UInt16.Parse(unit[1].SelectSingleNode("Address").InnerText);
                return true;
            }
            catch
            {
                return false;
            }
        }



        #region  FIND PAGE
        /// <summary>
        /// FindPage joins these halves around a module name: a lookbehind for #define, one
        /// character from the class, MOD_, the name, _MEMORYPAGE and a whitespace run, then the
        /// captured digits.
        /// </summary>
        private static string rex1 = @"(?<=(#define[\s|\t]MOD_";
        private static string rex2 = @"_MEMORYPAGE[\s|\t]+))[0-9]+";
        /// <summary>
        /// 从工程文件中找到某模块的page
        /// </summary>
        /// <param name="param">参数.h</param>
        /// <param name="str">模块名称</param>
        /// <returns></returns>
        public static int FindPage(string param, string str)
        {
            int addr = 0;
            try
            {
                // The name is inserted unescaped, so regex symbols in it change the pattern and an
                // invalid pattern throws; with GAIN1, the text #define MOD_GAIN1_MEMORYPAGE 2
                // gives page 2.
                string String = string.Format("{0}{1}{2}", rex1, str, rex2);
                Match match = Regex.Match(param, String);
                if (match != null)
                {
                    int.TryParse(match.Value, out addr);
                }
            }
            catch { }
            // No match, a malformed pattern or an unparsable number all leave addr at 0, which is
            // indistinguishable from a real page 0.
            return addr;
        }
        #endregion
    }
}
