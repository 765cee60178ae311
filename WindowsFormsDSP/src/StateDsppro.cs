/*
 * Device status block with one-byte packing, so its fields sit back to back in declared order with
 * no padding. Twenty-one shorts, one ushort, two more shorts and five bytes make 53 bytes.
 * Reordering or resizing a field changes that byte layout.
 */
using System.Runtime.InteropServices;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 设备状态
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StateDsppro
    {
        public short vPeak1;
        public short iPeak1;
        public short vPeak2;
        public short iPeak2;
        public short vPeak3;
        public short iPeak3;
        public short vPeak4;
        public short iPeak4;
        public short temperature;

        public short vRms1;
        public short iRms1;
        public short vRms2;
        public short iRms2;
        public short vRms3;
        public short iRms3;
        public short vRms4;
        public short iRms4;

        public short rLoad1;
        public short rLoad2;
        public short rLoad3;
        public short rLoad4;

        public ushort fault;
        public short p12v;
        public short n12v;
        public byte npc5;
        public byte ready;

        public byte extpower;
        public byte preset;
        public byte preset_num;
    }
}
