// The limit values in DeviceLimit are placeholders: the real figures of each amplifier module are
// not in the code. Every table uses one plain single-ended channel (500 W, 100 V, 30 A) and
// derives the bridged (BTL: twice the voltage, four times the power) and parallel (PTL: twice the
// current and power) channels from it.
using System;

namespace WindowsFormsDSP
{
    /// <summary>
    /// DSP processor names as DspAndDeviceName.Distinguish gives them (ProductDspBase.DspMode).
    /// </summary>
    public static class DspDesc
    {
        public const string DSP_D = DspName.DSPD;
        public const string DSP_LITE = DspName.DSPL;
        public const string DSP_MINI = DspName.DSPMini;
        public const string DSP_PRO = DspName.DSPPRO;
        public const string DSP_T = DspName.DSPT;
    }

    /// <summary>
    /// Amplifier module names as DspAndDeviceName.Distinguish gives them (ProductDspBase.AmpMode).
    /// </summary>
    public static class AmpDesc
    {
        public const string DigiMod3004PFC2 = DeviceName.DigiMod3004PFC2;
        public const string DigiMod3004PFC4 = DeviceName.DigiMod3004PFC4;
        public const string MiniMod = DeviceName.MiniMod;
        public const string LiteMod = DeviceName.LiteModLV;
        public const string LiteModHV = DeviceName.LiteModHV;
        public const string LiteModSV = DeviceName.LiteModSV;
        public const string LiteMod4HC = DeviceName.LiteMod4HC;
        public const string LiteMod4HV = DeviceName.LiteMod4HV;
    }

    /// <summary>
    /// Ranges of one output channel's limiter settings: power in W, voltage in V, current in A,
    /// times in s, damping resistance in Ω. The Off values are written to the DSP when a limiter
    /// is off; RmsK and PeakK scale power (sqrt) and voltage to the DSP's full scale. BTL is 1 for
    /// a bridged channel.
    /// </summary>
    public class ChannelLimit
    {
        public float MaxRmslPowr, MinRmslPowr;
        public float MaxRmslAttc, MinRmslAttc;
        public float MaxRmslHold, MinRmslHold;
        public float MaxRmslRele, MinRmslRele;
        public float MaxPeakVolt, MinPeakVolt;
        public float MaxPeakHold, MinPeakHold;
        public float MaxPeakRele, MinPeakRele;
        public float MaxDampRes, MinDampRes;
        public float MaxPeakCurr;
        public float OffRmsPower;
        public float OffPeakVolt;
        public float RmsK;
        public float PeakK;
        public int BTL;

        public ChannelLimit(float power, float volt, float curr, int btl)
        {
            MaxRmslPowr = power; MinRmslPowr = 1f;
            MaxRmslAttc = 5f; MinRmslAttc = 0.001f;
            MaxRmslHold = 5f; MinRmslHold = 0.01f;
            MaxRmslRele = 5f; MinRmslRele = 0.001f;
            MaxPeakVolt = volt; MinPeakVolt = 1f;
            MaxPeakHold = 5f; MinPeakHold = 0.001f;
            MaxPeakRele = 5f; MinPeakRele = 0.001f;
            MaxDampRes = 1f; MinDampRes = 0f;
            MaxPeakCurr = curr;
            // An off limiter sits at the channel's maximum, which is the DSP's full scale.
            OffRmsPower = power;
            OffPeakVolt = volt;
            RmsK = (float)Math.Sqrt(power);
            PeakK = volt;
            BTL = btl;
        }
    }

    /// <summary>
    /// Limit tables per DSP, amplifier module and output mode (ProductDspBase.SetLimit); one entry
    /// per output channel, four for every device.
    /// </summary>
    public static class DeviceLimit
    {
        private static readonly ChannelLimit SE = new ChannelLimit(500f, 100f, 30f, 0);
        private static readonly ChannelLimit BT = new ChannelLimit(2000f, 200f, 30f, 1);
        private static readonly ChannelLimit PT = new ChannelLimit(1000f, 100f, 60f, 0);
        private static readonly ChannelLimit PB = new ChannelLimit(4000f, 200f, 60f, 1);

        public static readonly ChannelLimit[] DspdDigiMod_4xSE___ = { SE, SE, SE, SE };
        public static readonly ChannelLimit[] DspdDigiMod_2xSE_BT = { SE, SE, BT, BT };
        public static readonly ChannelLimit[] DspdDigiMod_2xBTL__ = { BT, BT, BT, BT };

        public static readonly ChannelLimit[] DsplDigiMod_2xSE___ = { SE, SE, SE, SE };
        public static readonly ChannelLimit[] DsplDigiMod_2xSE_BT = { SE, SE, BT, BT };
        public static readonly ChannelLimit[] DsplDigiMod_2xBTL__ = { BT, BT, BT, BT };
        public static readonly ChannelLimit[] DsplDigiMod_1xBTL__ = { BT, BT, BT, BT };

        public static readonly ChannelLimit[] MiniMod_4xSE___ = { SE, SE, SE, SE };
        public static readonly ChannelLimit[] MiniMod_2xSE_BT = { SE, SE, BT, BT };
        public static readonly ChannelLimit[] MiniMod_2xPTL__ = { PT, PT, PT, PT };
        public static readonly ChannelLimit[] MiniMod_2xBTL__ = { BT, BT, BT, BT };
        public static readonly ChannelLimit[] MiniMod_1xPBTL_ = { PB, PB, PB, PB };

        public static readonly ChannelLimit[] LiteModLV__2xSE___ = { SE, SE, SE, SE };
        public static readonly ChannelLimit[] LiteModLV__1xBTL__ = { BT, BT, BT, BT };
        public static readonly ChannelLimit[] LiteModHV__2xSE___ = { SE, SE, SE, SE };
        public static readonly ChannelLimit[] LiteModHV__1xBTL__ = { BT, BT, BT, BT };
        public static readonly ChannelLimit[] LiteModSV__2xSE___ = { SE, SE, SE, SE };
        public static readonly ChannelLimit[] LiteModSV__1xBTL__ = { BT, BT, BT, BT };

        public static readonly ChannelLimit[] LiteMod4HC_4xSE___ = { SE, SE, SE, SE };
        public static readonly ChannelLimit[] LiteMod4HC_2xSE_BT = { SE, SE, BT, BT };
        public static readonly ChannelLimit[] LiteMod4HC_2xPTL__ = { PT, PT, PT, PT };
        public static readonly ChannelLimit[] LiteMod4HC_2xBTL__ = { BT, BT, BT, BT };
        public static readonly ChannelLimit[] LiteMod4HC_1xPBTL_ = { PB, PB, PB, PB };

        public static readonly ChannelLimit[] LiteMod4HV_4xSE___ = { SE, SE, SE, SE };
        public static readonly ChannelLimit[] LiteMod4HV_2xSE_BT = { SE, SE, BT, BT };
        public static readonly ChannelLimit[] LiteMod4HV_2xPTL__ = { PT, PT, PT, PT };
        public static readonly ChannelLimit[] LiteMod4HV_2xBTL__ = { BT, BT, BT, BT };
        public static readonly ChannelLimit[] LiteMod4HV_1xPBTL_ = { PB, PB, PB, PB };

        public static readonly ChannelLimit[] LiteMod4SV_2xSE_BT = { SE, SE, BT, BT };
    }
}
