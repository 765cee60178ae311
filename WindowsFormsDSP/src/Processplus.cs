/*
 * Describes the data shapes the DSP side works with: an enumeration of window-function names and
 * three byte-packed status structures holding peak, RMS, load, fault, supply and level readings.
 * Sequential layout with Pack = 1 removes padding, so field order alone fixes each byte offset and
 * the marshalled size. StateDspp and StateDspx declare the same fields in the same order, while
 * StateDspt reorders them and adds two bytes.
 */
using System;
using System.Runtime.InteropServices;
using WindowsFormsDSP.UserMessage;
using System.Drawing;
using WindowsFormsDSP.Communication;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Members take implicit values 0 to 19 in declaration order, so inserting one renumbers every
    /// member after it.
    /// </summary>
    public enum WindowsName
    {
        BartlettHanning,
        Blackman, BlackmanHarris, BlackmanHarris4阶, BlackmanHarris7阶,
        BlackmanNuttall, Bohman,
        DolphChebyshev, ExactBlackman,
        Hanning, Hamming, FlatTop, Gauss, Kaiser, LowSidelobe, Parzen, Rectangle, Tukey, Triangular, Welch
    }
    /// <summary>
    /// 结构体
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StateDspp
    {
        public Int16 vPeak1;
        public Int16 iPeak1;
        public Int16 vPeak2;
        public Int16 iPeak2;
        public Int16 vPeak3;
        public Int16 iPeak3;
        public Int16 vPeak4;
        public Int16 iPeak4;
        public Int16 temperature;

        public Int16 vRms1;
        public Int16 iRms1;
        public Int16 vRms2;
        public Int16 iRms2;
        public Int16 vRms3;
        public Int16 iRms3;
        public Int16 vRms4;
        public Int16 iRms4;

        public Int16 rLoad1;
        public Int16 rLoad2;
        public Int16 rLoad3;
        public Int16 rLoad4;

        /// <summary>
        /// With Pack = 1, fault starts at byte 42 after 21 Int16 fields, and the five Byte fields
        /// end at byte 53, leaving analog1 on an odd offset with no alignment gap.
        /// </summary>
        public UInt16 fault;
        public Int16 p12v;
        public Int16 n12v;
        public Byte npc5;
        public Byte ready;
        public Byte extpower;
        public Byte preset;
        public Byte can_use_para_num;

        public Int16 analog1;
        public Int16 analog2;
        public Int16 analog3;
        public Int16 analog4;
        public Int16 digital1;
        public Int16 digital2;
        public Int16 digital3;
        public Int16 digital4;

        public Int16 eqout1;
        public Int16 eqout2;
        public Int16 eqout3;
        public Int16 eqout4;

        /// <summary>
        /// Size: 40 two-byte fields give 80 bytes, plus 5 Byte fields, for 85 in total.
        /// </summary>
        public Int16 comp1;
        public Int16 comp2;
        public Int16 comp3;
        public Int16 comp4;
    }
    /// <summary>
    /// Unlike StateDspp, the analog, digital and eqout readings come right after rLoad4, there are
    /// no comp fields, and two extra bytes end the struct, so offsets differ: fault sits at byte 66
    /// instead of 42.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StateDspt
    {
        public Int16 vPeak1;
        public Int16 iPeak1;
        public Int16 vPeak2;
        public Int16 iPeak2;
        public Int16 vPeak3;
        public Int16 iPeak3;
        public Int16 vPeak4;
        public Int16 iPeak4;
        public Int16 temperature;

        public Int16 vRms1;
        public Int16 iRms1;
        public Int16 vRms2;
        public Int16 iRms2;
        public Int16 vRms3;
        public Int16 iRms3;
        public Int16 vRms4;
        public Int16 iRms4;

        public Int16 rLoad1;
        public Int16 rLoad2;
        public Int16 rLoad3;
        public Int16 rLoad4;

        public Int16 analog1;
        public Int16 analog2;
        public Int16 analog3;
        public Int16 analog4;
        public Int16 digital1;
        public Int16 digital2;
        public Int16 digital3;
        public Int16 digital4;

        public Int16 eqout1;
        public Int16 eqout2;
        public Int16 eqout3;
        public Int16 eqout4;

        public UInt16 fault;
        public Int16 p12v;
        public Int16 n12v;
        public Byte npc5;
        public Byte ready;
        public Byte extpower;
        public Byte preset;
        public Byte can_use_para_num;

        /// <summary>
        /// Size: 36 two-byte fields (72 bytes) plus 7 Byte fields, 79 bytes in all.
        /// </summary>
        public Byte can_use_envr_num;
        public Byte envrno;
    }

    /// <summary>
    /// Field-for-field the same as StateDspp, so both are 85 bytes and a buffer laid out for one
    /// reads identically through the other.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StateDspx
    {
        public Int16 vPeak1;
        public Int16 iPeak1;
        public Int16 vPeak2;
        public Int16 iPeak2;
        public Int16 vPeak3;
        public Int16 iPeak3;
        public Int16 vPeak4;
        public Int16 iPeak4;
        public Int16 temperature;

        public Int16 vRms1;
        public Int16 iRms1;
        public Int16 vRms2;
        public Int16 iRms2;
        public Int16 vRms3;
        public Int16 iRms3;
        public Int16 vRms4;
        public Int16 iRms4;

        public Int16 rLoad1;
        public Int16 rLoad2;
        public Int16 rLoad3;
        public Int16 rLoad4;

        public UInt16 fault;
        public Int16 p12v;
        public Int16 n12v;
        public Byte npc5;
        public Byte ready;
        public Byte extpower;
        public Byte preset;
        public Byte can_use_para_num;

        public Int16 analog1;
        public Int16 analog2;
        public Int16 analog3;
        public Int16 analog4;
        public Int16 digital1;
        public Int16 digital2;
        public Int16 digital3;
        public Int16 digital4;

        public Int16 eqout1;
        public Int16 eqout2;
        public Int16 eqout3;
        public Int16 eqout4;

        public Int16 comp1;
        public Int16 comp2;
        public Int16 comp3;
        public Int16 comp4;
    }

}
