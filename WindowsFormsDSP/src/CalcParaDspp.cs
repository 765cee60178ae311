/*
 * Holds calibration, limit and default values and converts them to and from a fixed 70-byte image.
 * The image holds a 4-byte start marker at bytes 0 to 3, a 2-byte checksum at bytes 4 and 5, and
 * the values at fixed offsets in BitConverter's host byte order. The constructor sets defaults and
 * builds the image at once. After any field change, UpDataToArry must run again for arry to match.
 * ArryToData reads the image only after checking its length, marker and checksum.
 * ArryToDataNoCheck checks only the length, and the static CheckArry runs the full checks on any
 * array without storing anything.
 */
using System;
using System.Text;

namespace WindowsFormsDSP
{
    public class CalcParaDspp:CalcParaBase
    {
        /// <summary>
        /// The last value, vpeak, ends at byte 69, which gives 70 bytes. Any change to the layout
        /// must keep this value and every offset below in step.
        /// </summary>
        public static readonly int Size = 70;

        public float gain;
        public Int16 power;
        public Int16 vpeak;
        /// <summary>
        /// UpDataToArry copies Size bytes into this array, so it needs at least 70 bytes. The read
        /// methods demand exactly 70.
        /// </summary>
        public byte[] arry;

        public CalcParaDspp()
        {
            vpeak_a = 0;
            vpeak_b = 1970;
            ipeak_a = 0;
            ipeak_b = 920;
            temp_a = 1060;
            temp_b = -240;

            paux_a = 0;
            paux_b = 1831;
            naux_a = -1834;
            naux_b = 2164;


            z_a = 35;
            z_b = 70;

            S1E_weight = 0.98F;
            S22_temp_75 = 0x2EE;
            S24_temp_80 = 0x320;
            S26_temp_85 = 0x352;
            S28_temp_hold = 0x14;
            S2A_fan_80 = 0x320;
            S2C_fan_hold = 0x14;
            S2E_weight = 0.999F;
            rload_limit_max = 0x320;
            vout_limit_min = 0x14;

            p12v_min = 0x438;
            p12v_max = 0x6A4;
            n12v_min = -1700;
            n12v_max = -1080;

            // The integer literal becomes the float 32.0.
            gain = 0x20;
            power = 1000;
            vpeak = 140;
            
            // The array must exist before UpDataToArry runs, since it copies into it. After the
            // call, a new object already holds a complete image with marker and checksum.
            arry = new byte[Size];
            UpDataToArry();
        }

        /// <summary>
        /// Swaps in another set of the four aux coefficients. arry still holds the old ones until
        /// UpDataToArry is called.
        /// </summary>
        public void UpDsptAux()
        {
            paux_a = 0;
            paux_b = 2580;
            naux_a = -2250;
            naux_b = 330;
        }

        public void UpDataToArry()  //更新数据到数组
        {

            // Building into a local buffer means arry changes in one copy, and only after the
            // checksum is in place.
            byte[] _arry  = new byte[CalcParaDspp.Size];

            System.Buffer.BlockCopy(BitConverter.GetBytes(CalcParaDspp.startBlock), 0, _arry, 0, 4);

            // Each 16-bit value takes 2 bytes. Offsets 6 to 29 hold twelve of them as a/b pairs.
            System.Buffer.BlockCopy(BitConverter.GetBytes(vpeak_a), 0, _arry, 6, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(vpeak_b), 0, _arry, 8, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(ipeak_a), 0, _arry, 10, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(ipeak_b), 0, _arry, 12, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(temp_a), 0, _arry, 14, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(temp_b), 0, _arry, 16, 2);

            System.Buffer.BlockCopy(BitConverter.GetBytes(paux_a), 0, _arry, 18, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(paux_b), 0, _arry, 20, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(naux_a), 0, _arry, 22, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(naux_b), 0, _arry, 24, 2);
            
            System.Buffer.BlockCopy(BitConverter.GetBytes(z_a), 0, _arry, 26, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(z_b), 0, _arry, 28, 2);

            // Floats take 4 bytes, so the next value starts at 34. The same 4-byte step occurs at
            // 46 and 62.
            System.Buffer.BlockCopy(BitConverter.GetBytes(S1E_weight), 0, _arry, 30, 4);
            System.Buffer.BlockCopy(BitConverter.GetBytes(S22_temp_75), 0, _arry, 34, 2);

            System.Buffer.BlockCopy(BitConverter.GetBytes(S24_temp_80), 0, _arry, 36, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(S26_temp_85), 0, _arry, 38, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(S28_temp_hold), 0, _arry, 40, 2);

            System.Buffer.BlockCopy(BitConverter.GetBytes(S2A_fan_80), 0, _arry, 42, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(S2C_fan_hold), 0, _arry, 44, 2);

            System.Buffer.BlockCopy(BitConverter.GetBytes(S2E_weight), 0, _arry, 46, 4);

            System.Buffer.BlockCopy(BitConverter.GetBytes(rload_limit_max), 0, _arry, 50, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(vout_limit_min), 0, _arry, 52, 2);

            System.Buffer.BlockCopy(BitConverter.GetBytes(p12v_min), 0, _arry, 54, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(p12v_max), 0, _arry, 56, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(n12v_min), 0, _arry, 58, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(n12v_max), 0, _arry, 60, 2);

            System.Buffer.BlockCopy(BitConverter.GetBytes(gain), 0, _arry, 62, 4);
            System.Buffer.BlockCopy(BitConverter.GetBytes(power), 0, _arry, 66, 2);
            System.Buffer.BlockCopy(BitConverter.GetBytes(vpeak), 0, _arry, 68, 2);

            // The checksum is taken after every value is written, with arguments 6 and Size - 6 =
            // 64. These match the span after the checksum's own slot, so the marker and the
            // checksum are left out. Any new value must be written before this line or it will not
            // be covered.
            crc = CRC.CRC16_1021(0, _arry, 6, CalcParaDspp.Size - 6);
            System.Buffer.BlockCopy(BitConverter.GetBytes(crc), 0, _arry, 4, 2);

            System.Buffer.BlockCopy(_arry, 0, arry, 0, CalcParaDspp.Size);
        }

        /// <summary>
        /// Returns a message on failure and null on success. No field changes unless all three
        /// checks pass, so a rejected array leaves the previous values in place.
        /// </summary>
        public string ArryToData()  //数组读取到数据
        {

            // The length check comes first because the reads below reach byte 69. A null arry
            // throws here instead of returning a message.
            if (CalcParaDspp.Size != arry.Length)
            {
                return "数组长度错误";
            }
            
            /////////////////////////////检查起始表示
            if (startBlock != BitConverter.ToUInt32(arry, 0))
            {
                return "起始标识错误";
            }
            /////////////////////////////检查CRC
            UInt16 tcrc = CRC.CRC16_1021(0, arry, 6, CalcParaDspp.Size - 6);
            // The checksum is recomputed over the same span that UpDataToArry used and compared
            // with the stored bytes 4 and 5.
            if (tcrc != BitConverter.ToUInt16(arry, 4))
            {
                return "CRC校验错误";
            }
            else
            {
                // crc is updated only when the stored and recomputed checksums agree.
                crc = tcrc;
            }

            /////////////////////////////读取校准数据//////////////////////////

            vpeak_a = BitConverter.ToInt16(arry, 6);
            // Each offset and width mirrors UpDataToArry, so every read reverses one write. Floats
            // come back through ToSingle.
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
        /// Decodes the same layout with no check of the marker or checksum, so it also accepts
        /// images that ArryToData rejects.
        /// </summary>
        public string ArryToDataNoCheck()  //数组读取到数据
        {
            if (CalcParaDspp.Size != arry.Length)
            {
                return "数组长度错误";
            }
            // crc takes the stored bytes as they are, whether or not they match the content.
            crc = BitConverter.ToUInt16(arry, 4);

            /////////////////////////////读取校准数据//////////////////////////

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
        /// Runs the same checks as ArryToData, in the same order, on a caller's array, and changes
        /// no object. Unlike the instance readers, it reports a null array as a length error
        /// instead of throwing.
        /// </summary>
        public static string CheckArry(byte[] arry)
        {
            /////////////////////////////检查地数组
            if ((arry == null) || (CalcParaDspp.Size != arry.Length))
            {
                return "数组长度错误";
            }

            /////////////////////////////起始表示
            if (startBlock != BitConverter.ToUInt32(arry, 0))
            {
                return "起始标识错误";
            }

            /////////////////////////////检查CRC
            ushort tcrc = CRC.CRC16_1021(0, arry, 6, CalcParaDspp.Size - 6);

            if (tcrc != BitConverter.ToUInt16(arry, 4))
            {
                return "CRC校验错误";
            }

            // null means the length, the marker and the checksum all passed.
            return null;
        }

    }
}
