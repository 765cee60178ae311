/*
 * Holds calibration and limit parameters, packs them into a fixed 70-byte image with a start
 * marker and checksum, and unpacks and checks such images. Bytes 0 to 3 hold
 * CalcParaBase.startBlock and bytes 4 and 5 hold a CRC16_1021 over bytes 6 to 69. The values
 * follow from offset 6 in host byte order, as BitConverter writes them. The constructor sets
 * defaults and calls UpDataToArry, so arry holds a valid image at once; after fields change,
 * UpDataToArry must run again before arry is used. ArryToData and ArryToDataNoCheck read arry back
 * into the fields, and CheckArry validates any buffer without touching an object.
 */
using System;
using System.Text;


namespace WindowsFormsDSP
{
    public class CalcParaDspx:CalcParaBase
    {
        public static readonly int Size = 70; //表的大小
        /// <summary>
        /// Stored as a 4-byte float at offsets 62 to 65 of the image.
        /// </summary>
        public float gain;
        /// <summary>
        /// Stored as 2 bytes at offsets 66 and 67.
        /// </summary>
        public Int16 power;
        public Int16 vpeak;

        /// <summary>
        /// The 70-byte image that UpDataToArry fills and both ArryToData methods parse; it is
        /// public, so received bytes can be placed here before parsing.
        /// </summary>
        public byte[] arry;

        /// <summary>
        /// 参数在使用时为实物值 与具体的单位
        /// 但对象中存放将为 单位的 1/cc_dsp_ADCbitUnit倍 增益和偏移的最终值；为了方便在传输到数组之间进行运算
        /// </summary>
        public CalcParaDspx()
        {
            // Default coefficient pairs and limits; they reach arry only through the UpDataToArry
            // call at the end of the constructor.
            this.vpeak_a = 0;
            this.vpeak_b = 1970;
            this.ipeak_a = 0;
            this.ipeak_b = 920;
            this.temp_a = 1060;
            this.temp_b = -240;
            this.paux_a = 0;
            this.paux_b = 1831;
            this.naux_a = -1834;
            this.naux_b = 2164;
            this.z_a = 35;
            this.z_b = 70;
            this.S1E_weight = 0.98f;
            this.S22_temp_75 = 750;
            this.S24_temp_80 = 800;
            this.S26_temp_85 = 850;
            this.S28_temp_hold = 20;
            this.S2A_fan_80 = 800;
            this.S2C_fan_hold = 20;
            this.S2E_weight = 0.999f;
            this.rload_limit_max = 800;
            this.vout_limit_min = 20;
            this.p12v_min = 1080;
            this.p12v_max = 1700;
            this.n12v_min = -1700;
            this.n12v_max = -1080;
            this.gain = 32;
            this.power = 1000;
            this.vpeak = 140;   //峰值电压

            // Allocated before UpDataToArry runs, because that method copies its result into this
            // buffer and Buffer.BlockCopy throws on a null destination.
            arry = new byte[CalcParaDspx.Size];
            UpDataToArry();
        }

        public void UpDspxAux()
        {
            // Replaces only the four aux coefficients and leaves arry unchanged, so UpDataToArry
            // must follow before the new values appear in the image.
            paux_a = (Int16)(0);
            paux_b = (Int16)(2580 ); //固定为5V
            naux_a = (Int16)(-2250);
            naux_b = (Int16)(330);
        }


        /// <summary>
        /// 将数据刷新到数组
        /// </summary>
        public void UpDataToArry()
        {
            // The image is built in a local buffer that hides the field, and bytes 4 and 5 stay
            // zero until the CRC is written. It is copied into this.arry only once complete.
            byte[] arry = new byte[CalcParaDspx.Size];
            Buffer.BlockCopy(BitConverter.GetBytes(CalcParaBase.startBlock), 0, arry, 0, 4);
            // Each 2-byte slot takes the first two bytes of GetBytes output in host order. The
            // floats at offsets 30, 46 and 62 take 4 bytes each, so the offsets run without gaps
            // up to 70.
            Buffer.BlockCopy(BitConverter.GetBytes(vpeak_a), 0, arry, 6, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(vpeak_b), 0, arry, 8, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(ipeak_a), 0, arry, 10, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(ipeak_b), 0, arry, 12, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(temp_a), 0, arry, 14, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(temp_b), 0, arry, 16, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(paux_a), 0, arry, 18, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(paux_b), 0, arry, 20, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(naux_a), 0, arry, 22, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(naux_b), 0, arry, 24, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(z_a), 0, arry, 26, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(z_b), 0, arry, 28, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(S1E_weight), 0, arry, 30, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(S22_temp_75), 0, arry, 34, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(S24_temp_80), 0, arry, 36, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(S26_temp_85), 0, arry, 38, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(S28_temp_hold), 0, arry, 40, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(S2A_fan_80), 0, arry, 42, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(S2C_fan_hold), 0, arry, 44, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(S2E_weight), 0, arry, 46, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(rload_limit_max), 0, arry, 50, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(vout_limit_min), 0, arry, 52, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(p12v_min), 0, arry, 54, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(p12v_max), 0, arry, 56, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(n12v_min), 0, arry, 58, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(n12v_max), 0, arry, 60, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(gain), 0, arry, 62, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(power), 0, arry, 66, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(vpeak), 0, arry, 68, 2);

            // The CRC starts from 0 and covers the 64 bytes from offset 6, which is everything
            // after the marker and the CRC slot itself. It is kept in crc as well as written at
            // offset 4.
            crc = CRC.CRC16_1021(0,arry,6, CalcParaDspx.Size-6);
            Buffer.BlockCopy(BitConverter.GetBytes(crc), 0, arry, 4, 2);

			Buffer.BlockCopy(arry, 0, this.arry, 0, CalcParaDspx.Size);
        }

        //将原来的值设置为当前数据
        /// <returns>返回 null 表示成功，其他则错误</returns>
        public string ArryToData()
        {
            // Checks run in the order length, start marker, CRC. The first failure returns its
            // message, and no field has been changed at that point.
            if (arry.Length != CalcParaDspx.Size)
            {
                return "数组长度错误";
            }

            // The length check above guarantees the 4 bytes this marker read needs.
            if (CalcParaBase.startBlock != BitConverter.ToUInt32(arry, 0))
            {
                return "起始标识错误";
            }

            if (CRC.CRC16_1021(0, arry, 6, CalcParaDspx.Size - 6) != BitConverter.ToUInt16(arry, 4))
            {
                return "CRC校验错误";
            }
		
			// Because the check above passed, this recomputed value equals the stored CRC.
			crc = CRC.CRC16_1021(0, arry, 6, CalcParaDspx.Size - 6);

            // These offsets mirror those written by UpDataToArry. Any layout change must be made
            // there, here, in ArryToDataNoCheck and in the CRC range alike.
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
        /// Parses the same way as ArryToData but checks only the length. The marker is ignored and
        /// the CRC is taken from offsets 4 and 5 as stored, so a damaged image is loaded without an
        /// error.
        /// </summary>
        public string ArryToDataNoCheck()
        {
            if (arry.Length != CalcParaDspx.Size)
            {
                return "数组长度错误";
            }
            
            crc  = BitConverter.ToUInt16(arry, 4);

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
        /// 检查数组校验有效性
        /// </summary>
        /// <param name="arry"></param>
        /// <returns>返回 null 表示成功，其他则错误</returns>
        public static string CheckArry(byte[] arry)
        {
            // Unlike the instance methods, this also accepts a null buffer and reports it as a
            // length error. Nothing is parsed or stored, so it can check received bytes before
            // they are copied into arry.
            if (arry == null || (arry.Length != CalcParaDspx.Size))
            {
                return "数组长度错误";
            }

            if (CalcParaBase.startBlock != BitConverter.ToUInt32(arry, 0))
            {
                return "起始标识错误";
            }

            if (CRC.CRC16_1021(0,arry, 6, CalcParaDspx.Size - 6) != BitConverter.ToUInt16(arry, 4))
            {
                return "CRC校验错误";
            }
            return null;
        }


    }
}
