/*
 * Converts a calibration parameter set between its fields and a 62-byte block guarded by a start
 * mark and a CRC. UpDataToArry packs the fields into a scratch buffer, computes the CRC over bytes
 * 6 onward, stores it, and then copies the finished block into arry. ArryToData runs the same
 * length, mark and CRC checks as the static CheckArry before unpacking arry, returning a message
 * on the first failure and null on success. ArryToDataNoCheck checks only the length. Three preset
 * blocks give ready-made 62-byte images in the same layout.
 */
using System;
using System.Text;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Calibration block, 62 bytes. Bytes 0..3 hold the start mark, 4..5 the CRC, and 6..61 the
    /// values in BitConverter byte order: Int16 fields, and the two weights as 4-byte floats at 30
    /// and 46.
    /// </summary>
    public class CalcParaDspd : CalcParaBase
    {
        /// <summary>
        /// Holds the packed block. UpDataToArry writes it and both unpacking methods read it, and
        /// its length must equal Size for them to succeed.
        /// </summary>
        public Byte[] arry;
        public CalcParaDspd()
        {
            arry = new byte[Size];
        }
        #region 更新实例变量到数组
        /// <summary>
        /// 更新实例变量到数组
        /// </summary>
        public void UpDataToArry()
        {
            // Building in a fresh buffer means arry changes only in the final copy, after the
            // whole block, CRC included, is ready.
            var temp = new byte[Size];           
            // The start mark takes bytes 0..3; bytes 4..5 stay zero here and get the CRC once all
            // values are in place.
            Buffer.BlockCopy(BitConverter.GetBytes(startBlock), 0, temp, 0, 4);          
            Buffer.BlockCopy(BitConverter.GetBytes(vpeak_a), 0, temp, 6, 2);              
            Buffer.BlockCopy(BitConverter.GetBytes(vpeak_b), 0, temp, 8, 2);              
            Buffer.BlockCopy(BitConverter.GetBytes(ipeak_a), 0, temp, 10, 2);              
            Buffer.BlockCopy(BitConverter.GetBytes(ipeak_b), 0, temp, 12, 2);          
            Buffer.BlockCopy(BitConverter.GetBytes(temp_a), 0, temp, 14, 2);      
            Buffer.BlockCopy(BitConverter.GetBytes(temp_b), 0, temp, 16, 2);           
            Buffer.BlockCopy(BitConverter.GetBytes(paux_a), 0, temp, 18, 2);              
            Buffer.BlockCopy(BitConverter.GetBytes(paux_b), 0, temp, 20, 2);             
            Buffer.BlockCopy(BitConverter.GetBytes(naux_a), 0, temp, 22, 2);            
            Buffer.BlockCopy(BitConverter.GetBytes(naux_b), 0, temp, 24, 2);                
            Buffer.BlockCopy(BitConverter.GetBytes(z_a), 0, temp, 26, 2);               
            Buffer.BlockCopy(BitConverter.GetBytes(z_b), 0, temp, 28, 2);                  
            // Floats take four bytes, so the Int16 run resumes at 34 rather than 32.
            Buffer.BlockCopy(BitConverter.GetBytes(S1E_weight), 0, temp, 30, 4); 
                        
            Buffer.BlockCopy(BitConverter.GetBytes(S22_temp_75), 0, temp, 34, 2); 
            Buffer.BlockCopy(BitConverter.GetBytes(S24_temp_80), 0, temp, 36, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(S26_temp_85), 0, temp, 38, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(S28_temp_hold), 0, temp, 40, 2);            
            Buffer.BlockCopy(BitConverter.GetBytes(S2A_fan_80), 0, temp, 42, 2);             
            Buffer.BlockCopy(BitConverter.GetBytes(S2C_fan_hold), 0, temp, 44, 2);               
            // The second float fills bytes 46..49, so the next field starts at 50.
            Buffer.BlockCopy(BitConverter.GetBytes(S2E_weight), 0, temp, 46, 4);
                        
            Buffer.BlockCopy(BitConverter.GetBytes(rload_limit_max), 0, temp, 50, 2);            
            Buffer.BlockCopy(BitConverter.GetBytes(vout_limit_min), 0, temp, 52, 2);             
            Buffer.BlockCopy(BitConverter.GetBytes(p12v_min), 0, temp, 54, 2);              
            Buffer.BlockCopy(BitConverter.GetBytes(p12v_max), 0, temp, 56, 2);               
            Buffer.BlockCopy(BitConverter.GetBytes(n12v_min), 0, temp, 58, 2);                 
            Buffer.BlockCopy(BitConverter.GetBytes(n12v_max), 0, temp, 60, 2);


            // The CRC must come after every value is written, since it covers bytes 6..61 (Size -
            // 6 = 56 bytes). The mark and the CRC slot lie outside that range, so the zeros still
            // in bytes 4..5 do not affect the result.
            this.crc = CRC.CRC16_1021(0, temp, 6, Size - 6);
            Buffer.BlockCopy(BitConverter.GetBytes(crc), 0, temp, 4, 2);
            // Copies exactly Size bytes, so arry must already be at least Size long.
            Buffer.BlockCopy(temp, 0, arry, 0, Size);
        }
        #endregion
        #region 将数组为所有变量赋值
        /// <summary>
        /// 将数组为所有变量赋值
        /// </summary>
        /// <returns>若字节数组有误则返回出错原因，若无误则返回null</returns>    
        public static string CheckArry(Byte[] arry)
        {            
            // The checks stop at the first failure. Length comes first, so the reads at offsets 0
            // and 4 never run past a short array; the mark comes next, then the CRC.
            if (arry.Length != Size)
            {
                return "数组长度错误";
            }
            // The mark is compared with the shared startBlock value, read as four bytes in
            // BitConverter order.
            if (startBlock != BitConverter.ToUInt32(arry, 0))
            {
                return "起始标识错误";
            }
            // Recomputes the CRC with the same seed and range that UpDataToArry used, so a block
            // written there and left unchanged matches the value stored in bytes 4..5.
            ushort crcTemp = CRC.CRC16_1021(0, arry, 6, Size - 6);
            if (crcTemp != BitConverter.ToUInt16(arry, 4))
            {
                return "CRC校验错误";
            }
            return null;
        }
        public string ArryToData()
        {
            // Runs the same three checks as CheckArry but on the instance array, with messages
            // prefixed Calc. Nothing is assigned until all of them pass, so a failed call leaves
            // every field as it was.
            if (arry.Length != Size)
            {
                return "Calc数组长度错误";
            }
            if (startBlock != BitConverter.ToUInt32(arry, 0))
            {
                return "Calc起始标识错误";
            }
            ushort crcTemp = CRC.CRC16_1021(0, arry, 6, Size - 6);
            if (crcTemp != BitConverter.ToUInt16(arry, 4))
            {
                return "Calc校验错误";
            }
            // The verified CRC is kept so crc matches the block just read.
            this.crc = crcTemp;            
            this.vpeak_a = BitConverter.ToInt16(arry, 6);            
            this.vpeak_b = BitConverter.ToInt16(arry, 8);            
            this.ipeak_a = BitConverter.ToInt16(arry, 10);            
            this.ipeak_b = BitConverter.ToInt16(arry, 12);            
            this.temp_a = BitConverter.ToInt16(arry, 14);            
            this.temp_b = BitConverter.ToInt16(arry, 16);            
            this.paux_a = BitConverter.ToInt16(arry, 18);            
            this.paux_b = BitConverter.ToInt16(arry, 20);            
            this.naux_a = BitConverter.ToInt16(arry, 22);            
            this.naux_b = BitConverter.ToInt16(arry, 24);           
            this.z_a = BitConverter.ToInt16(arry, 26);            
            this.z_b = BitConverter.ToInt16(arry, 28);            
            // Reads bytes 30..33 as a four-byte float, matching what UpDataToArry wrote there.
            this.S1E_weight = BitConverter.ToSingle(arry, 30);
            
            this.S22_temp_75 = BitConverter.ToInt16(arry, 34);
            this.S24_temp_80 = BitConverter.ToInt16(arry, 36);
            this.S26_temp_85 = BitConverter.ToInt16(arry, 38);
            this.S28_temp_hold = BitConverter.ToInt16(arry, 40);            
            this.S2A_fan_80 = BitConverter.ToInt16(arry, 42);            
            this.S2C_fan_hold = BitConverter.ToInt16(arry, 44);            
            this.S2E_weight = BitConverter.ToSingle(arry, 46);
            
            this.rload_limit_max = BitConverter.ToInt16(arry, 50);            
            this.vout_limit_min = BitConverter.ToInt16(arry, 52);            
            this.p12v_min = BitConverter.ToInt16(arry, 54);            
            this.p12v_max = BitConverter.ToInt16(arry, 56);            
            this.n12v_min = BitConverter.ToInt16(arry, 58);            
            this.n12v_max = BitConverter.ToInt16(arry, 60);           
            return null;
        }
        /// <summary>
        /// 将数组为所有变量赋值--无CRC16校验
        /// </summary>
        /// <returns>若字节数组有误则返回出错原因，若无误则返回null</returns>   
        public string ArryToDataNoCheck()
        {
            // Only the length is checked, not the mark or the CRC, so a damaged block is unpacked
            // as is and crc takes whatever bytes 4..5 hold.
            if (arry.Length != Size)
            {
                return "数组长度错误";
            }
            // Fields are read in the same order and at the same offsets as in ArryToData, so a
            // change to the layout must be made in both methods and in UpDataToArry.
            this.crc = BitConverter.ToUInt16(arry, 4);
            this.vpeak_a = BitConverter.ToInt16(arry, 6);
            this.vpeak_b = BitConverter.ToInt16(arry, 8);
            this.ipeak_a = BitConverter.ToInt16(arry, 10);
            this.ipeak_b = BitConverter.ToInt16(arry, 12);
            this.temp_a = BitConverter.ToInt16(arry, 14);
            this.temp_b = BitConverter.ToInt16(arry, 16);
            this.paux_a = BitConverter.ToInt16(arry, 18);
            this.paux_b = BitConverter.ToInt16(arry, 20);
            this.naux_a = BitConverter.ToInt16(arry, 22);
            this.naux_b = BitConverter.ToInt16(arry, 24);
            this.z_a = BitConverter.ToInt16(arry, 26);
            this.z_b = BitConverter.ToInt16(arry, 28);
            this.S1E_weight = BitConverter.ToSingle(arry, 30);

           
            this.S22_temp_75 = BitConverter.ToInt16(arry, 34);
            this.S24_temp_80 = BitConverter.ToInt16(arry, 36);
            this.S26_temp_85 = BitConverter.ToInt16(arry, 38);
            this.S28_temp_hold = BitConverter.ToInt16(arry, 40);
            this.S2A_fan_80 = BitConverter.ToInt16(arry, 42);
            this.S2C_fan_hold = BitConverter.ToInt16(arry, 44);
            this.S2E_weight = BitConverter.ToSingle(arry, 46);

            this.rload_limit_max = BitConverter.ToInt16(arry, 50);
            this.vout_limit_min = BitConverter.ToInt16(arry, 52);
            this.p12v_min = BitConverter.ToInt16(arry, 54);
            this.p12v_max = BitConverter.ToInt16(arry, 56);
            this.n12v_min = BitConverter.ToInt16(arry, 58);
            this.n12v_max = BitConverter.ToInt16(arry, 60);
            return null;
        }
        #endregion
        
        /// <summary>
        /// 数组长度
        /// </summary>        
        public static Int32 Size = 62;
        /// <summary>
        /// Preset block of exactly Size bytes, with the mark, CRC slot and values at the offsets
        /// UpDataToArry uses.
        /// </summary>
        public static readonly byte[] CalcDspd3004Array = new byte[]
            {
                0xe3, 0x58, 0x01, 0x00, 0x7E, 0xeb, 0x00, 0x00,
                0x18, 0x0b, 0x00, 0x00, 0x86, 0x05, 0x24, 0x04,
                0x10, 0xff, 0x00, 0x00, 0x66, 0x08, 0xfb, 0xf2,
                0xf4, 0x01, 0x46, 0x00, 0x8c, 0x00, 0x40, 0xe1,
                0x7a, 0x3f, 0xee, 0x02, 0x20, 0x03, 0x52, 0x03,
                0x14, 0x00, 0x20, 0x03, 0x14, 0x00, 0x80, 0xbe,
                0x7f, 0x3f, 0xfa, 0x00, 0x14, 0x00, 0x38, 0x04,
                0xa4, 0x06, 0x5c, 0xf9, 0xc8, 0xfb
            };
        /// <summary>
        /// Another preset block of the same length and layout.
        /// </summary>
        public static readonly byte[] CalcDspdM50QArray = new byte[]
            {
                0xE3, 0x58, 0x01, 0x00, 0xFE, 0xeb, 0x00, 0x00,
                0x18, 0x0b, 0x00, 0x00, 0x49, 0x08, 0x24, 0x04,
                0x10, 0xff, 0x00, 0x00, 0x66, 0x08, 0xfb, 0xf2,
                0xf4, 0x01, 0x69, 0x00, 0xD2, 0x00, 0x48, 0xe1,
                0x7a, 0x3f, 0xee, 0x02, 0x20, 0x03, 0x52, 0x03,
                0x14, 0x00, 0x20, 0x03, 0x14, 0x00, 0x77, 0xbe,
                0x7f, 0x3f, 0xfa, 0x00, 0x14, 0x00, 0x38, 0x04,
                0xa4, 0x06, 0x5c, 0xf9, 0xc8, 0xfb
            };
        /// <summary>
        /// A third 62-byte preset in the same layout.
        /// </summary>
        public static readonly byte[] CalcDsplLiteModArray = new byte[]
            {
                0xe3, 0x58, 0x01, 0x00, 0xfc, 0xe4, 0x00, 0x00,
                0x6f, 0x0b, 0x00, 0x00, 0x0f, 0x06, 0xb0, 0x04,
                0x6a, 0xff, 0x00, 0x00, 0x20, 0x08, 0x42, 0xf5,
                0xf4, 0x01, 0x46, 0x00, 0x8c, 0x00, 0x40, 0xe1,
                0x7a, 0x3f, 0x34, 0x03, 0x48, 0x03, 0x5c, 0x03,
                0x14, 0x00, 0x20, 0x03, 0x14, 0x00, 0x80, 0xbe,
                0x7f, 0x3f, 0xfa, 0x00, 0x0f, 0x00, 0x38, 0x04,
                0xa4, 0x06, 0x5c, 0xf9, 0xc8, 0xfb
            };
    }
}
