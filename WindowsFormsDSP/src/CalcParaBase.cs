namespace WindowsFormsDSP
{
    /// <summary>
    /// 校准参数: the fields every calibration block holds. Each model's subclass keeps its own
    /// byte array and layout; all of them begin with startBlock (bytes 0..3) and the CRC (4..5).
    /// </summary>
    public abstract class CalcParaBase
    {
        /// <summary>
        /// Start mark of a calibration block, stored as E3 58 01 00.
        /// </summary>
        public static readonly uint startBlock = 0x000158E3;

        public ushort crc;

        public short vpeak_a;
        public short vpeak_b;
        public short ipeak_a;
        public short ipeak_b;
        public short temp_a;
        public short temp_b;
        public short paux_a;
        public short paux_b;
        public short naux_a;
        public short naux_b;
        public short z_a;
        public short z_b;

        public float S1E_weight;
        public short S22_temp_75;
        public short S24_temp_80;
        public short S26_temp_85;
        public short S28_temp_hold;
        public short S2A_fan_80;
        public short S2C_fan_hold;
        public float S2E_weight;

        public short rload_limit_max;
        public short vout_limit_min;
        public short p12v_min;
        public short p12v_max;
        public short n12v_min;
        public short n12v_max;
    }
}
