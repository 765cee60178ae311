/*
 * Turns raw device readings and parameter blocks into forms the rest of the program uses, and maps
 * device type strings between their different spellings. StatePeak.Set takes the four raw peak
 * pairs from a StateDspt and folds them into up to four display peaks, depending on how the
 * outputs are wired. CalcParaDspt keeps its parameter fields and the byte image in arry in step:
 * UpDataToArry writes fields out to arry, and ArryToData or ArryToDataNoCheck read them back. That
 * byte image is a 70-byte block with a start marker and a CRC. DspName, DspAndDeviceName and
 * CCndName convert between short codes, display names, combined type strings and scan keys, and
 * McuApps holds per-device lists of firmware version notes.
 */
using SOLLATIA;
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace WindowsFormsDSP
{
    /// <summary>
    /// StatePeak.Set fills v from the state's vPeak readings and i from its iPeak readings, already
    /// scaled to float.
    /// </summary>
    public class Peak
    {
        public float v;
        public float i;
    }
    public class StatePeak
    {
        /// <summary>
        /// Always exactly four Peak objects, created once. Set writes into these same objects, so
        /// any reference to an element sees the new values after each call.
        /// </summary>
        public Peak[] peaks = new Peak[4] { new Peak(), new Peak(), new Peak(), new Peak() };
        /// <summary>
        /// Each output mode picks which raw channels feed which slot and whether a pair is summed
        /// or averaged. Slots a mode does not use are zeroed. A code not listed leaves every slot
        /// holding its previous values.
        /// </summary>
        public void Set(OutMode.Code code, StateDspt state)
        {
            switch (code)
            {
                // Single-ended modes map the four channels one-to-one, dividing each raw value by
                // ten. For example, vPeak1 = 253 gives peaks[0].v = 25.3.
                case OutMode.Code.Schme_4xSE___:
                case OutMode.Code.Schme_2xSE___:
                case OutMode.Code.Schme_1xSE___:
                    peaks[0].v = state.vPeak1 * 0.1f;
                    peaks[0].i = state.iPeak1 * 0.1f;
                    peaks[1].v = state.vPeak2 * 0.1f;
                    peaks[1].i = state.iPeak2 * 0.1f;
                    peaks[2].v = state.vPeak3 * 0.1f;
                    peaks[2].i = state.iPeak3 * 0.1f;
                    peaks[3].v = state.vPeak4 * 0.1f;
                    peaks[3].i = state.iPeak4 * 0.1f;
                    break;
                // The first two channels map one-to-one. Channels 3 and 4 merge into slot 2, with
                // voltages summed and currents averaged: iPeak3 = 100 and iPeak4 = 120 give 220 *
                // 0.05 = 11.0. Slot 3 is cleared.
                case OutMode.Code.Schme_2xSE_BT:
                    {
                        peaks[0].v = state.vPeak1 * 0.1f;
                        peaks[0].i = state.iPeak1 * 0.1f;
                        peaks[1].v = state.vPeak2 * 0.1f;
                        peaks[1].i = state.iPeak2 * 0.1f;
                        peaks[2].v = (state.vPeak3 + state.vPeak4) * 0.1f;
                        peaks[2].i = (state.iPeak3 + state.iPeak4) * 0.05f;
                        peaks[3].v = 0f;
                        peaks[3].i = 0f;
                        break;
                    }
                // Pairs 1+2 and 3+4 feed slots 0 and 1. Voltages are summed then divided by ten,
                // while the 0.05 factor makes currents the pair average divided by ten.
                case OutMode.Code.Schme_2xBTL__:
                case OutMode.Code.Schme_1xBTL__:
                    peaks[0].v = (state.vPeak1 + state.vPeak2) * 0.1f;
                    peaks[0].i = (state.iPeak1 + state.iPeak2) * 0.05f;
                    peaks[1].v = (state.vPeak3 + state.vPeak4) * 0.1f;
                    peaks[1].i = (state.iPeak3 + state.iPeak4) * 0.05f;
                    peaks[3].v = peaks[2].v = 0f;
                    peaks[3].i = peaks[2].i = 0f;
                    break;
                // Pairs channels 1 with 3 and 2 with 4, the reverse of the BTL rule: voltage is
                // averaged and current summed. For example, vPeak1 = 200 and vPeak3 = 210 give 410
                // * 0.05 = 20.5.
                case OutMode.Code.Schme_2xPTL__:
                    peaks[0].v = (state.vPeak1 + state.vPeak3) * 0.05f;
                    peaks[0].i = (state.iPeak1 + state.iPeak3) * 0.1f;
                    peaks[1].v = (state.vPeak2 + state.vPeak4) * 0.05f;
                    peaks[1].i = (state.iPeak2 + state.iPeak4) * 0.1f;
                    peaks[3].v = peaks[2].v = 0f;
                    peaks[3].i = peaks[2].i = 0f;
                    break;
                // All four channels go into slot 0, each sum divided by twenty. Four voltages of
                // 100 give 400 * 0.05 = 20.0, and slots 1 to 3 are cleared.
                case OutMode.Code.Schme_1xPBTL_:
                    peaks[0].v = (state.vPeak1 + state.vPeak3 + state.vPeak2 + state.vPeak4) * 0.05f;
                    peaks[0].i = (state.iPeak1 + state.iPeak3 + state.iPeak2 + state.iPeak4) * 0.05f;
                    peaks[3].v = peaks[2].v = peaks[1].v = 0f;
                    peaks[3].i = peaks[2].i = peaks[1].i = 0f;
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Holds a parameter set and its serialized image. The field values and arry only agree right
    /// after UpDataToArry or a successful read, so callers must pick a direction after changing
    /// either side.
    /// </summary>
    public class CalcParaDspt : CalcParaBase
    {
        /// <summary>
        /// gain is stored as a 4-byte float at bytes 62-65, and power and vpeak as 2-byte values at
        /// 66-67 and 68-69.
        /// </summary>
        public float gain;
        public short power;
        public short vpeak;
        /// <summary>
        /// Always Size bytes long. UpDataToArry copies into it rather than replacing it, so a
        /// shorter array assigned here makes that copy throw.
        /// </summary>
        public byte[] arry;
        /// <summary>
        /// Sets every default and then serializes them, so a new instance already has an arry with
        /// a valid marker and CRC.
        /// </summary>
        public CalcParaDspt() {
            vpeak_a=0;
            vpeak_b=1970;
            ipeak_a=0;
            ipeak_b=920;
            temp_a=1060;
            temp_b=-240;
            paux_a=0;
            paux_b=1831;
            naux_a=-1834;
            naux_b=2164;
            z_a=35;
            z_b=70;
            S1E_weight=0.98f;
            S22_temp_75=750;
            S24_temp_80=800;
            S26_temp_85=850;
            S28_temp_hold=20;
            S2A_fan_80=800;
            S2C_fan_hold=20;
            S2E_weight=0.999f;
            rload_limit_max=800;
            vout_limit_min=20;
            p12v_min=1080;
            p12v_max=1700;
            n12v_min=-1700;
            n12v_max=-1080;
            gain = 32.0f;
            power=1000;
            vpeak=140;
            // Must be allocated before the UpDataToArry call below, which copies into it.
            arry =new byte[Size] ;

            UpDataToArry();
        }   
        
        public void UpDataToArry()
        {
            // Work happens in a scratch buffer so arry changes in one final copy. Bytes 4-5 stay
            // zero until the CRC is placed.
            byte[] buff = new byte[Size];
            // Layout: bytes 0-3 hold the start marker and bytes 4-5 the CRC. Fixed offsets from 6
            // to 69 follow, in host byte order. Reads in ArryToData must use the same offsets.
            Buffer.BlockCopy(BitConverter.GetBytes(startBlock), 0, buff, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(vpeak_a), 0, buff, 6, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(vpeak_b), 0, buff, 8, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(ipeak_a), 0, buff, 10, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(ipeak_b), 0, buff, 12, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(temp_a), 0, buff, 14, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(temp_b), 0, buff, 16, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(paux_a), 0, buff, 18, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(paux_b), 0, buff, 20, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(naux_a), 0, buff, 22, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(naux_b), 0, buff, 24, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(z_a),0,buff,26,2);
            Buffer.BlockCopy(BitConverter.GetBytes(z_b), 0, buff, 28, 2);

            // Float fields take four bytes, so the offset after this one jumps from 30 to 34. The
            // same holds at 46 to 50.
            Buffer.BlockCopy(BitConverter.GetBytes(S1E_weight),0,buff,30,4);
            Buffer.BlockCopy(BitConverter.GetBytes(S22_temp_75), 0, buff, 34, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(S24_temp_80), 0, buff, 36, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(S26_temp_85), 0, buff, 38, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(S28_temp_hold), 0, buff, 40, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(S2A_fan_80), 0, buff, 42, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(S2C_fan_hold), 0, buff, 44, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(S2E_weight), 0, buff, 46, 4);

            Buffer.BlockCopy(BitConverter.GetBytes(rload_limit_max), 0, buff, 50, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(vout_limit_min), 0, buff, 52, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(p12v_min), 0, buff, 54, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(p12v_max), 0, buff, 56, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(n12v_min), 0, buff, 58, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(n12v_max), 0, buff, 60, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(gain), 0, buff, 62, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(power), 0, buff, 66, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(vpeak), 0, buff, 68, 2);

            // The CRC covers bytes 6 through 69 (Size - 6 = 64 bytes), starting from 0. It leaves
            // out the marker and its own slot, so writing it next does not change it. It must be
            // computed after every field is in place.
            crc = CRC.CRC16_1021(0, buff, 6, Size - 6);
            Buffer.BlockCopy(BitConverter.GetBytes(crc), 0, buff, 4, 2);

            Buffer.BlockCopy(buff,0,arry,0, Size);
        }

        /// <summary>
        /// Checks length, then marker, then CRC, and returns a message at the first failure without
        /// touching any field. Only a fully valid image is loaded, and null means success.
        /// </summary>
        public string ArryToData() 
        {
            if (arry.Length != Size) return "数组长度错误";
            if (startBlock != BitConverter.ToUInt32(arry, 0)) return "起始标识错误";
            ushort tempcrc = CRC.CRC16_1021(0, arry, 6, Size - 6);
            if (tempcrc != BitConverter.ToUInt16(arry, 4)) return "CRC校验错误";
            // crc is updated only after the block has passed every check, so it matches the loaded
            // fields.
            crc = tempcrc;
            vpeak_a = BitConverter.ToInt16(arry, 6);
            vpeak_b=BitConverter.ToInt16(arry, 8);
            ipeak_a=BitConverter.ToInt16(arry, 10);
            ipeak_b=BitConverter.ToInt16(arry, 12);
            temp_a=BitConverter.ToInt16(arry, 14);
            temp_b=BitConverter.ToInt16(arry, 16);
            paux_a=BitConverter.ToInt16(arry, 18);
            paux_b=BitConverter.ToInt16(arry, 20);
            naux_a=BitConverter.ToInt16(arry, 22);
            naux_b=BitConverter.ToInt16(arry, 24);
            z_a=BitConverter.ToInt16(arry, 26);
            z_b=BitConverter.ToInt16(arry, 28);
            S1E_weight=BitConverter.ToSingle(arry, 30);
            S22_temp_75=BitConverter.ToInt16(arry, 34);
            S24_temp_80=BitConverter.ToInt16(arry, 36);
            S26_temp_85=BitConverter.ToInt16(arry, 38);
            S28_temp_hold=BitConverter.ToInt16(arry, 40);
            S2A_fan_80=BitConverter.ToInt16(arry, 42);
            S2C_fan_hold=BitConverter.ToInt16(arry, 44);
            S2E_weight=BitConverter.ToSingle(arry, 46);
            rload_limit_max=BitConverter.ToInt16(arry, 50);
            vout_limit_min=BitConverter.ToInt16(arry, 52);
            p12v_min=BitConverter.ToInt16(arry, 54);
            p12v_max=BitConverter.ToInt16(arry, 56);
            n12v_min=BitConverter.ToInt16(arry, 58);
            n12v_max=BitConverter.ToInt16(arry, 60);
            gain=BitConverter.ToSingle(arry, 62);
            power = BitConverter.ToInt16(arry, 66);
            vpeak = BitConverter.ToInt16(arry, 68);
 
            return null;
        }

        /// <summary>
        /// Checks only the length. A wrong marker or bad CRC is loaded anyway, and crc takes the
        /// stored value without recomputing it, so crc may not match the loaded data.
        /// </summary>
        public string ArryToDataNoCheck()
        {
            if (arry.Length != Size) return "数组长度错误";
            crc = BitConverter.ToUInt16(arry, 4);
            vpeak_a = BitConverter.ToInt16(arry, 6);
            vpeak_b = BitConverter.ToInt16(arry, 8);
            ipeak_a = BitConverter.ToInt16(arry, 10);
            ipeak_b = BitConverter.ToInt16(arry, 12);
            temp_a = BitConverter.ToInt16(arry, 14);
            temp_b = BitConverter.ToInt16(arry, 16);
            paux_a = BitConverter.ToInt16(arry, 18);
            paux_b = BitConverter.ToInt16(arry, 20);
            naux_a = BitConverter.ToInt16(arry, 22);
            naux_b = BitConverter.ToInt16(arry, 24);
            z_a = BitConverter.ToInt16(arry, 26);
            z_b = BitConverter.ToInt16(arry, 28);
            S1E_weight = BitConverter.ToSingle(arry, 30);
            S22_temp_75 = BitConverter.ToInt16(arry, 34);
            S24_temp_80 = BitConverter.ToInt16(arry, 36);
            S26_temp_85 = BitConverter.ToInt16(arry, 38);
            S28_temp_hold = BitConverter.ToInt16(arry, 40);
            S2A_fan_80 = BitConverter.ToInt16(arry, 42);
            S2C_fan_hold = BitConverter.ToInt16(arry, 44);
            S2E_weight = BitConverter.ToSingle(arry, 46);
            rload_limit_max = BitConverter.ToInt16(arry, 50);
            vout_limit_min = BitConverter.ToInt16(arry, 52);
            p12v_min = BitConverter.ToInt16(arry, 54);
            p12v_max = BitConverter.ToInt16(arry, 56);
            n12v_min = BitConverter.ToInt16(arry, 58);
            n12v_max = BitConverter.ToInt16(arry, 60);
            gain = BitConverter.ToSingle(arry, 62);
            power = BitConverter.ToInt16(arry, 66);
            vpeak = BitConverter.ToInt16(arry, 68);

            return null;
        }

        /// <summary>
        /// Runs the same checks as ArryToData on a caller's buffer without changing any instance,
        /// which lets a buffer be tested before it is assigned to arry. A null buffer counts as a
        /// length error.
        /// </summary>
        public static string CheckArry(byte[] arry)
        {
            if (arry == null || arry.Length != Size) return "数组长度错误";
            if (startBlock != BitConverter.ToUInt32(arry, 0)) return "起始标识错误";
            // Uses the same range and seed as UpDataToArry, so any block that method produces
            // passes here.
            ushort tempcrc = CRC.CRC16_1021(0, arry, 6, Size - 6);
            if (tempcrc != BitConverter.ToUInt16(arry, 4)) return "CRC校验错误";
            return null;
        }

        /// <summary>
        /// 4 marker bytes + 2 CRC bytes + 64 payload bytes. The last field, vpeak, ends at byte 69.
        /// </summary>
        static public readonly int Size = 70;
    }

    static public class DspName
    {
        public const string CCnD = "CCnD";
        public const string DSPD = "DSP-D";
        public const string DSPL = "DSP-Lite";
        public const string DSPMini = "DSPMini";
        public const string DSPPRO = "DSP-PRO";
        public const string DSPT = "DSP-T";
        public const string DSPX = "DSP-X";
        public const string UnKnown = "UnKnown";
        /// <summary>
        /// Exact, case-sensitive match against the short names, returning the array index cast to
        /// DspCode. "DSPP" gives (DspCode)4, while the display form "DSP-PRO" finds no match here
        /// and gives DspCode.UnKnown, as does null.
        /// </summary>
        public static DspCode SNameToCode(string dsp)
        {
            // Scans from the end. The entries are all distinct, so the direction does not change
            // which index is found.
            for (int i = SName.Length - 1; i >= 0; i--)
            {
                if (SName[i] == dsp) return (DspCode)i;
            }
            return DspCode.UnKnown;
        }
        /// <summary>
        /// Same lookup over the display names. For example, "DSP-Lite" matches index 2 and returns
        /// (DspCode)2.
        /// </summary>
        static public DspCode ANameToCode(string dsp)
        {
            for (int i = AName.Length - 1; i >= 0; i--)
            {
                if (AName[i] == dsp) return (DspCode)i;
            }
            return DspCode.UnKnown;
        }

        public const string SCCnD = "CCnD";
        public const string SDSPD = "DSPD";
        public const string SDSPL = "DSPL";
        public const string SDSPMini = "DSPMini";
        public const string SDSPPRO = "DSPP";
        public const string SDSPT = "DSPT";
        public const string SDSPX = "DSPX";
        /// <summary>
        /// SName and AName are parallel, and a position in either is taken as a DspCode value. An
        /// entry added to one must go at the same index in the other.
        /// </summary>
        static public string[] SName = { "UnKnown", "DSPD", "DSPL", "DSPMini", "DSPP", "DSPT", "DSPX", "CCnD" };
        static public string[] AName = { "UnKnown", "DSP-D", "DSP-Lite", "DSPMini", "DSP-PRO", "DSP-T", "DSP-X", "CCnD" };
    }

    public class DspAndDeviceName
    {
        /// <summary>
        /// Each entry joins a short processor code and an amplifier name, in the form Distinguish
        /// parses.
        /// </summary>
        static public string[] TypeList =
        {
            "CCnD",
            "DSPD DigiMod3002",
            "DSPD DigiMod3004",
            "DSPL DigiMod3002",
            "DSPL DigiMod3004",
            "DSPL LiteMod LV",
            "DSPL LiteMod HV",
            "DSPL LiteMod SV",
            "DSPL LiteMod 4HC",
            "DSPL LiteMod 4HV",
            "DSPL MiniMod 4",
            "DSPMini LiteMod",
            "DSPP DigiMod3002",
            "DSPP DigiMod3004",
            "DSPP DA4300",
            "DSPP DA4600",
            "DSPP DA4800",
            "DSPP DA5",

            "DSPP LA4X",
            "DSPP M68QH",
            "DSPT DigiMod3004",
            "DSPX DigiMod3004",
        };
        /// <summary>
        /// Both outputs start as "UnKnown", and within each chain the first Contains match wins, so
        /// test order decides the result. type must not be null.
        /// </summary>
        static public void Distinguish(string type, out string dsp, out string amp)
        {
            dsp = "UnKnown";
            amp = "UnKnown";


            // Display names are tested before the bare short codes. "DSPL" plus an amplifier name
            // reaches the "DSPL" test and gives "DSP-Lite".
            if (type.Contains("CCnD")) dsp = "CCnD";
            else if (type.Contains("DSP-T")) dsp = "DSP-T";
            else if (type.Contains("DSP-D")) dsp = "DSP-D";
            else if (type.Contains("DSP-PRO")) dsp = "DSP-PRO";
            else if (type.Contains("DSP-X")) dsp = "DSP-X";
            else if (type.Contains("DSPMini")) dsp = "DSPMini";
            else if (type.Contains("DSP-Lite")) dsp = "DSP-Lite";
            else if (type.Contains("DSPD")) dsp = "DSP-D";
            else if (type.Contains("DSPL")) dsp = "DSP-Lite";
            else if (type.Contains("DSPP")) dsp = "DSP-PRO";
            else if (type.Contains("DSPT")) dsp = "DSP-T";
            else if (type.Contains("DSPX")) dsp = "DSP-X";

            // Longer names must come before shorter ones they contain: the spaced form with a PFC4
            // suffix before the same form without it, and each suffixed LiteMod variant before the
            // plain one. The spaced 3004 form and the joined 3002 form both give the PFC2 name,
            // while the joined 3004 form gives PFC4.
            if (type.Contains("CCnD")) amp = "CCnD";
            else if (type.Contains("M50QH")) amp = "M50QH";
            else if (type.Contains("M68QH")) amp = "M68QH";
            else if (type.Contains("DA5")) amp = "DA5";
            else if (type.Contains("DA4300")) amp = "DA4300";
            else if (type.Contains("DA4600")) amp = "DA4600";
            else if (type.Contains("DA4800")) amp = "DA4800";
            else if (type.Contains("DigiMod 3004 PFC4")) amp = "DigiMod3004PFC4";
            else if (type.Contains("DigiMod 3004")) amp = "DigiMod3004PFC2";
            else if (type.Contains("DigiMod3004PFC4")) amp = "DigiMod3004PFC4";
            else if (type.Contains("DigiMod3004PFC2")) amp = "DigiMod3004PFC2";
            else if (type.Contains("DigiMod3004")) amp = "DigiMod3004PFC4";
            else if (type.Contains("DigiMod3002")) amp = "DigiMod3004PFC2";
            else if (type.Contains("LA4X")) amp = "LA4X";
            else if (type.Contains("LiteMod 4HC")) amp = "LiteMod 4HC";
            else if (type.Contains("LiteMod 4HV")) amp = "LiteMod 4HV";
            else if (type.Contains("LiteMod SV")) amp = "LiteMod SV";
            else if (type.Contains("LiteMod HV")) amp = "LiteMod HV";
            else if (type.Contains("LiteMod LV")) amp = "LiteMod";
            else if (type.Contains("LiteMod")) amp = "LiteMod";
            else if (type.Contains("MiniMod")) amp = "MiniMod";

        }

        /// <summary>
        /// Builds a pipe-delimited type string from the names Distinguish returns. A processor or
        /// amplifier pair with no case leaves "|Null|Null|". The PRO, T and X branches take any
        /// amplifier: dsp "DSP-T" with amp "A" gives "|DSPT|A DSP-T|".
        /// </summary>
        static public string Combination(string dsp, string amp)
        {
            string type = "|Null|Null|";
            switch (dsp)
            {
                case "CCnD": type = "|CCnD|" + amp + "|"; break;
                case "DSP-D":
                    switch (amp)
                    {
                        case "DigiMod3004PFC2": type = "|DSPD|DigiMod 3004 DSP-D|"; break;
                        case "DigiMod3004PFC4": type = "|DSPD|DigiMod 3004 PFC4 DSP-D|"; break;
                        case "M50QH": type = "Powersoft|M-Series|M50QH|"; break;
                    }
                    break;
                case "DSP-Lite":
                    switch (amp)
                    {
                        case "DigiMod3004PFC2": type = "|DSPL|DigiMod 3004 PFC2 DSP-L|"; break;
                        case "DigiMod3004PFC4": type = "|DSPL|DigiMod 3004 PFC4 DSP-L|"; break;
                        case "LiteMod": type = "|DSPL|LiteMod DSP-L|"; break;
                        case "LiteMod HV": type = "|DSPL|LiteMod HV-DSP-L|"; break;
                        case "LiteMod SV": type = "|DSPL|LiteMod SV-DSP-L|"; break;
                        case "LiteMod 4HC": type = "|DSPL|LiteMod 4HC-DSP-L|"; break;
                        case "LiteMod 4HV": type = "|DSPL|LiteMod 4HV-DSP-L|"; break;
                        case "MiniMod": type = "|DSPL|MiniMod 4-DSP-L|"; break;
                    }
                    break;
                case "DSPMini":
                    switch (amp)
                    {
                        case "LiteMod": type = "|DSPL|LiteMod DSP-L|"; break;
                    }
                    break;
                case "DSP-PRO":
                    switch (amp)
                    {
                        default: type = "|DSPPRO|" + amp + " DSP-PRO|"; break;
                    }
                    break;
                case "DSP-T":
                    switch (amp)
                    {
                        default: type = "|DSPT|" + amp + " DSP-T|"; break;
                    }
                    break;
                case "DSP-X":
                    switch (amp)
                    {
                        default: type = "|DSPX|" + amp + " DSP-X|"; break;
                    }
                    break;

            }
            return type;

        }

        /// <summary>
        /// Always returns two entries, a processor prefix and then an amplifier token. Unmatched
        /// values fall back to "DSPN_" and "ModN", so ("DSP-T", "other") gives { "DSPT_", "ModN" }.
        /// </summary>
        static public string[] GetScanKey(string dsp, string amp)
        {
            List<String> strings = new List<string>();

            switch (dsp)
            {
                case "DSP-D":
                    strings.Add("DSPD_"); break;
                case "DSP-Lite":
                    strings.Add("DSPL"); break;
                case "DSPMini":
                    strings.Add("DSPMini_"); break;
                case "DSP-PRO":
                    strings.Add("DSPP_"); break;
                case "DSP-T":
                    strings.Add("DSPT_"); break;
                case "DSP-X":
                    strings.Add("DSPX_"); break;
                default:
                    strings.Add("DSPN_"); break;
            }

            switch (amp)
            {
                case "DigiMod3004PFC2": strings.Add("_DM3004P2_"); break;
                case "DigiMod3004PFC4": strings.Add("_DM3004P4_"); break;
                case "LiteMod": strings.Add("_LiteMod_"); break;
                case "LiteMod HV": strings.Add("_LiteModHV_"); break;
                case "LiteMod SV": strings.Add("_DM3004P2_"); break;
                case "LiteMod 4HC": strings.Add("_LiteMod4HC_"); break;
                case "LiteMod 4HV": strings.Add("_LiteMod4HV_"); break;
                case "MiniMod": strings.Add("_MiniMod4_"); break;
                default: strings.Add("ModN"); break;
            }
            return strings.ToArray();
        }
    }

    public class CCndName
    {
        public const string UnKnown = "UnKnown";
        public const string CCnD = "CCnD";

        static public string[] TypeList =
        {
            "CCnD",
        };
        /// <summary>
        /// mode becomes CCnD only when type contains that text, and stays UnKnown otherwise. type
        /// must not be null.
        /// </summary>
        static public void Distinguish(string type, out string mode)
        {
            mode = UnKnown;

            if (type.Contains("CCnD")) mode = CCnD;
        }
    }

    /// <summary>
    /// A version string paired with a free-text note, both stored as given.
    /// </summary>
    public class McuApp
    {
        public string ver;
        public string txt;
        public McuApp(string ver, string txt)
        {
            this.ver = ver;
            this.txt = txt;
        }
    }

    /// <summary>
    /// Static, shared and mutable lists, one per device family. Entries keep insertion order, and a
    /// change made anywhere is seen by every user.
    /// </summary>
    static public class McuApps
    {
        static public List<McuApp> DA5 = new List<McuApp>()
        {
            new McuApp("1.0.8","2022.10.10 修改了限幅器关闭时的参数"),

        };
        static public List<McuApp> DA4x00 = new List<McuApp>()
        {
            new McuApp("4.0.8","2022.11.04 优化了死机"),
            new McuApp("4.0.9","2022.11.11 增加了固定增益 休眠控制"),
            new McuApp("4.1.0","2022.11.04 通过割线的方式增加了Dante独立时钟"),
            new McuApp("4.2.1","2022.11.04 添加了固定增益，Dante独立时钟，通信从USART=>W5500"),
            new McuApp("4.2.2","2023.09.22 适配输入通道独立的附加延时 Dante通过DSP检测"),
            new McuApp("4.2.3","2023.12.15 适配CCnD控制器"),
            new McuApp("4.3.0","2025.03.05 适配输出预处理器"),
        };
        static public List<McuApp> M68Q = new List<McuApp>()
        {
            new McuApp("5.2.1","2022.05.17 初次版本"),
            new McuApp("5.2.2","2022.11.01 增加了固定增益、休眠控制,改进Console"),
            new McuApp("5.2.3","2022.11.01 优化DSP方案可以同时读数字(1-4)和模拟(5-6)的输入电平,适配输入通道独立的附加延时,Dante通过DSP检测"),
            new McuApp("4.3.0","2025.03.05 适配输出预处理器"),
        };
        static public List<McuApp> LA4X = new List<McuApp>()
        {
            new McuApp("6.2.1","修改了擦除环境变量存储区时擦除整个IC的错误"),
            new McuApp("6.2.2","修改了关机要关主电源 和 按别名显示型号"),
            new McuApp("6.2.3","休眠后关闭风扇 修正温度"),
            new McuApp("6.2.4","修改了频段划分"),
            new McuApp("6.2.5","Dante通过DSP检测 修改硬件电路解决Dante模块复位导致DSP停止工作"),
        };

        static public List<McuApp> DSPT = new List<McuApp>()
        {
            new McuApp("1.0.0","2022.11.03 初次版本"),
            new McuApp("1.0.1","2022.12.03 修改输入对齐"),
            new McuApp("1.0.2","2023.11.08 重新定义了Func"),
            new McuApp("1.0.3","MCU AT32F413 与之前的版本不兼容"),
            new McuApp("1.0.4","优化了环境参数 "),
            new McuApp("1.0.5","添加了对OLED的支持 "),
            new McuApp("1.0.6","添加了对Blue WiFi的支持 "),
            new McuApp("1.0.7","添加了对一个输入通道3段延时的支持"),
        };

        static public List<McuApp> DSPX = new List<McuApp>()
        {
            new McuApp("1.0.0", "2024.08.02 初次版本"),
        };
    }

    class FuncUnit
    {
        
    }
}
