/*
 * Holds one block of DSP data in two forms and converts between them: a plain byte array (InvArry)
 * and a compressed image (EnvArry). StrintToArry or SetInv fill the plain form, and SetEnv fills
 * the compressed one; each of the two setters clears the other form. EnvCompress reads the plain
 * bytes as 32-bit words, describes them with DM0Record entries, and packs a header, the record
 * table and the kept words into EnvArry; InvCompress reads that layout back. The ToString methods
 * print either form, showing words as signed values scaled by 2^24.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Describes one span of words in the compressed image. DataType 0 is the header, whose
    /// RegsSize is the total word count. Type 1 is a run of five-word groups. Type 0xFFFF is
    /// RegsSize words copied from image word DataAddr to plain word RegsAddr.
    /// </summary>
    public class DM0Record
    {
        public ushort DataAddr;
        public ushort DataType;
        public ushort RegsAddr;
        public ushort RegsSize;
        public DM0Record(ushort addr,ushort type,ushort regs,ushort size)
        {
            DataAddr = addr;
            DataType = type;
            RegsAddr = regs;
            RegsSize = size;
        }
        /// <summary>
        /// Packs the fields into 8 bytes in the order DataAddr, DataType, RegsAddr, RegsSize, each
        /// in BitConverter's byte order; InvCompress and EnvToString read them back at offsets 0,
        /// 2, 4 and 6.
        /// </summary>
        public byte[] ToBytes()
        {
            byte[] ret = new byte[8];
            Array.Copy(BitConverter.GetBytes(DataAddr), ret, 2);
            Array.Copy(BitConverter.GetBytes(DataType), 0, ret, 2, 2);
            Array.Copy(BitConverter.GetBytes(RegsAddr), 0, ret, 4, 2);
            Array.Copy(BitConverter.GetBytes(RegsSize), 0, ret, 6, 2);
            return ret;
        }
    }

    public class DMx
    {
        public string Name;
        public int Addr;
        /// <summary>
        /// SizeI and SizeE are the byte counts of InvArry and EnvArry; ToString uses them to choose
        /// which form to print, so a zero size hides that form.
        /// </summary>
        public int SizeI;
        public int SizeE;
        public byte[] InvArry;
        public byte[] EnvArry;
        public List<DM0Record> Records;

        
        /// <summary>
        /// Takes each byte from two hex digits starting at character 2 + 6*i, so entries sit six
        /// characters apart (byte 1 comes from characters 8 and 9). EnvArry is left as it was.
        /// </summary>
        public void StrintToArry(int addr,int size,string name,string msg)
        {
            Addr = addr;
            SizeI = size;
            Name = name;
            InvArry = new byte[size];
            for (int i = 0; i < size; i++)
            {
                InvArry[i]=byte.Parse(msg.Substring(2+i*6,2),System.Globalization.NumberStyles.HexNumber);
            }
        }

        /// <summary>
        /// Needs a non-null InvArry and reads it as whole 4-byte words, so a trailing partial word
        /// is ignored. The header record comes first, then type 1 records, then 0xFFFF records;
        /// InvCompress relies on the header being first.
        /// </summary>
        public void EnvCompress()
        {
            byte[] DmArry = InvArry;

            int[] D = new int[DmArry.Length / 4];
            byte[] B = new byte[4];
            // This CRC of the plain bytes is only printed, not stored in the image.
            ushort crc2 = CRC.CRC16_1021(0xFFFF, InvArry, 0, InvArry.Length);
            Console.WriteLine("{0} crc = 0x{1:X4}", Name, crc2);
            List<DM0Record> R = new List<DM0Record>();
            R.Add(new DM0Record(0,0,0,(ushort)D.Length));
            // 按照指定字长解析成整数  
            for (int i = 0; i < D.Length; i++)
            {
                // Reverses each 4-byte group before BitConverter.ToInt32, so on a little-endian
                // host the first byte is the most significant: bytes 01 00 00 00 give 0x1000000.
                B[0] = DmArry[i * 4 + 3];
                B[1] = DmArry[i * 4 + 2];
                B[2] = DmArry[i * 4 + 1];
                B[3] = DmArry[i * 4];
                D[i] = BitConverter.ToInt32(B, 0);
            }
            //全0记录压缩  
            ushort addrEnv = 0;
            ushort size = 0;
            int addrInv = -1;
            int countlast = 0;
            for(int i=0;i<( D.Length-5);i++)
            {
                if (D[i] == 0 && D[i + 1] == 0 && D[i + 2] == 0x1000000 && D[i + 3] == 0 && D[i + 4] == 0)
                {
                    // The middle word is zeroed only in D, so the second pass sees the whole group
                    // as zeros and leaves it out of the copied stretches; InvArry's bytes are
                    // unchanged.
                    D[i + 2] = 0;
                    if (addrInv == -1)
                        addrInv = i;
                    size = (ushort)(i + 5 - addrInv);
                    // With the loop's own increment the next check starts at the following group,
                    // so adjacent groups extend one run and size counts its words.
                    i = i + 4;
                }
                else if (addrInv != -1)
                {
                    // Example: groups at words 10 and 15 followed by a non-matching word 20 give a
                    // type 1 record with RegsAddr 10 and RegsSize 20 - 10 = 10.
                    size = (ushort)(i - addrInv);
                    R.Add(new DM0Record(0, 1, (ushort)addrInv, size));
                    addrInv = -1;

                }
            }

            //全0记录压缩  
            if (addrInv != -1)
                R.Add(new DM0Record(0, 1, (ushort)addrInv, size));
            addrEnv = 0;
            size = 0;
            addrInv = -1;
            countlast = 0;
            // A stretch starts at a nonzero word and ends once three zeros in a row are seen, so
            // shorter zero gaps are copied as data. addrEnv counts payload words already assigned
            // and becomes each record's DataAddr before the table offset is added.
            for (int i = 0; i < D.Length; i++)
            {
                if (addrInv == -1)
                {
                    if (D[i] != 0)
                    {
                        addrInv = i;
                        // A nonzero last word opens and closes its own one-word stretch here,
                        // because the else branch is not reached for it.
                        if (i == (D.Length - 1))
                        {
                            R.Add(new DM0Record(addrEnv, 0xFFFF, (ushort)addrInv, 1));
                            addrEnv += 1;
                        }
                    }
                }
                else
                {
                    if (D[i] == 0)
                    {
                        countlast++;
                    }
                    else
                        countlast = 0;
                    if (countlast == 3)
                    {
                        // The three zeros are dropped from the length: with nonzero words 3 to 5
                        // and zeros at 6, 7 and 8, at i = 8 size = 8 - 3 + 1 - 3 = 3.
                        size = (ushort)(i - countlast + 1 - addrInv);
                        R.Add(new DM0Record(addrEnv,0xFFFF,(ushort)addrInv,size));
                        countlast = 0;
                        addrInv = -1;
                        addrEnv += size;
                    }
                    else if (i == (D.Length - 1) && addrInv != -1)
                    {
                        // At the end of the array an open stretch is closed without the one or two
                        // trailing zeros counted so far.
                        size = (ushort)(i - countlast + 1 - addrInv);
                        R.Add(new DM0Record(addrEnv, 0xFFFF, (ushort)addrInv, size));
                        addrEnv += size;
                    }
                }
            }
            //压缩文件
            ushort SizeCompress=(ushort)(1+(R.Count*2));
            // SizeCompress counts words of header plus table. Word 0 holds SizeCompress and a
            // CRC-16 over its own two bytes, and each record takes two words. Example: 3 records
            // give 1 + 6 = 7 words, so the payload starts at byte 28.
            ushort crcR = CRC.CRC16_1021(0xffff, BitConverter.GetBytes(SizeCompress), 0, 2);
            B = new byte[(SizeCompress + addrEnv) * 4];
            Buffer.BlockCopy(BitConverter.GetBytes(SizeCompress), 0, B, 0, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(crcR), 0, B, 2, 2);
            for (int i=0;i<R.Count;i++)
            {
                DM0Record re = R[i];
                // Adding the table size makes DataAddr an absolute word index in the image;
                // payload words are copied from InvArry in their original byte order.
                re.DataAddr += SizeCompress;
                Buffer.BlockCopy(re.ToBytes(), 0, B, i * 8 + 4, 8);
                if (re.DataType == 0xFFFF)
                {
                    int src =re.RegsAddr* 4;
                    int dst =  re.DataAddr * 4;
                    int len = re.RegsSize * 4;
                    Buffer.BlockCopy(DmArry, src, B, dst, len);
                }
            }
            SizeE = B.Length;
            EnvArry = B;
        }

        /// <summary>
        /// Only the 2-byte word count is CRC-checked; on a mismatch InvArry and SizeI stay
        /// unchanged. Records are read from word 1 in steps of two up to that count, so a count of
        /// 7 gives records at words 1, 3 and 5.
        /// </summary>
        public void InvCompress()
        {
            byte[] arry = EnvArry;
            byte[] invArry=null;
            List<DM0Record> R = new List<DM0Record>();
            ushort EndIndex = BitConverter.ToUInt16(arry, 0);
            ushort crc16 = BitConverter.ToUInt16(arry, 2);

            if (crc16 != CRC.CRC16_1021(0xFFFF, arry, 0, 2))
            {
                Console.WriteLine("{0} InvCompress CRC校验错误", Name);
                return;
            }

            for (int i=1;i<EndIndex;i+=2)//头记录，黑记录
            {
                ushort addrEnv = BitConverter.ToUInt16(arry, (i * 4 + 0));
                ushort Type = BitConverter.ToUInt16(arry, (i * 4 + 2));
                ushort AddrInv = BitConverter.ToUInt16(arry, (i * 4 + 4));
                ushort IndexLen = BitConverter.ToUInt16(arry, (i * 4 + 6));
                R.Add(new DM0Record(addrEnv, Type, AddrInv, IndexLen));
            }
            for(int i=0;i<R.Count;i++)
            {
                DM0Record r = R[i];
                int addrEnv=0,addrInv=0,len=0;
                switch (r.DataType)
                {
                    // Allocates and zero-fills the plain buffer, so words skipped by compression
                    // come back as zero; later records write into it.
                    case 0x0000:
                        len = r.RegsSize * 4;
                        if (invArry == null || invArry.Length != len)
                            invArry = new byte[len];
                        Array.Clear(invArry, 0, len);
                        break;
                    case 0x0001:
                        len = r.RegsSize * 4;
                        // Sets the first byte of each group's middle word to 1, giving 01 00 00
                        // 00, which is the 0x1000000 word EnvCompress zeroed.
                        for (addrInv = 0; addrInv < r.RegsSize; addrInv += 5)
                        {
                            addrEnv = ((r.RegsAddr + addrInv + 2) * 4);
                            invArry[addrEnv + 0] = 1;
                        }
                        break;
                    case 0xFFFF:
                        addrEnv = (r.DataAddr * 4);
                        addrInv = (r.RegsAddr *4);
                        len = r.RegsSize * 4;
                        Buffer.BlockCopy(arry, addrEnv, invArry, addrInv, len);
                        break;
                }
            }
            // When a plain form is still present, both CRCs are printed so a round trip can be
            // compared.
            if (InvArry != null)
            {
                ushort crc1 = CRC.CRC16_1021(0xFFFF, InvArry, 0, InvArry.Length);
                ushort crc2 = CRC.CRC16_1021(0xFFFF, invArry, 0, invArry.Length);
                string str=null;
                str += string.Format("InvArry     crc = {0:X4}H\n", crc1);
                str += string.Format("InvCompress crc = {0:X4}H\n", crc2);
                Console.WriteLine(str);
            }
            SizeI = invArry.Length;
            InvArry = invArry;
        }

        /// <summary>
        /// Reuses InvArry when the length matches, drops the compressed form and sets SizeE to 0;
        /// nums of 0 leaves InvArry null.
        /// </summary>
        public void SetInv(byte[] arry,int indexer, int nums,int addr)
        {
            Addr = addr;
            SizeI = nums;
            SizeE = 0;
            EnvArry = null;
            if(nums==0)
            {
                InvArry = null;
                return;
            }
            if (InvArry == null || InvArry.Length != nums)
                InvArry = new byte[nums];
            Buffer.BlockCopy(arry, indexer, InvArry, 0, nums);

        }
        /// <summary>
        /// Mirrors SetInv for the compressed image; since InvArry is cleared, a following
        /// InvCompress prints no CRC comparison.
        /// </summary>
        public void SetEnv(byte[] arry, int indexer, int nums, int addr)
        {
            Addr = addr;
            SizeE = nums;
            SizeI = 0;
            InvArry = null;
            if (nums == 0)
            {
                EnvArry = null;
                return;
            }
            if (EnvArry == null || EnvArry.Length != nums)
                EnvArry = new byte[nums];
            Buffer.BlockCopy(arry, indexer, EnvArry, 0, nums);

        }
        /// <summary>
        /// Lists SizeI/4 words with their index in decimal and hex and the four bytes in array
        /// order.
        /// </summary>
        public string ProgramToString()
        {
            byte[] a = InvArry;
            string str = "Program:\n";
            string ends=null;
            for (int i = 0; i < SizeI / 4; i++)
            {
                ends = string.Format("{0:D4}:", i);
                ends += string.Format("0x{0:X4}: ",i);
                ends = ends + string.Format("{0:X2} ", a[i * 4 + 0]);
                ends = ends + string.Format("{0:X2} ", a[i * 4 + 1]);
                ends = ends + string.Format("{0:X2} ", a[i * 4 + 2]);
                ends = ends + string.Format("{0:X2} ", a[i * 4 + 3]);
                ends += "\n";
                str += ends;
            }
            return str;
        }

        /// <summary>
        /// Each word is also shown as a value: its bytes are reversed as in EnvCompress, read as a
        /// signed integer and divided by 2^24. Example: 01 00 00 00 prints 1, and FF 80 00 00
        /// prints -0.5.
        /// </summary>
        public string InvToString()
        {
            string str = "DSP " + Name + ":\n";
            string ends;
            byte[] a = InvArry;
            float data;
            byte[] bs=new byte[4];
            for (int i = 0; i < a.Length / 4; i++)
            {
                ends = string.Format("{0:D4}:", i);
                ends = ends + string.Format("0x{0:X3}: ", i);
                ends =ends+ string.Format("{0:X2} ", a[i * 4 + 0]);
                ends = ends + string.Format("{0:X2} ", a[i * 4 + 1]);
                ends = ends + string.Format("{0:X2} ", a[i * 4 + 2]);
                ends = ends + string.Format("{0:X2} ", a[i * 4 + 3]);
                bs[0] = a[i * 4 + 3];
                bs[1] = a[i * 4 + 2];
                bs[2] = a[i * 4 + 1];
                bs[3] = a[i * 4 + 0];
                data = (float)(BitConverter.ToInt32(bs, 0) / System.Math.Pow(2, 24));
                ends = ends + data.ToString();
                ends += "\n";
                str += ends;
            }
            return str;
        }
        /// <summary>
        /// Prints the stored count and CRC, each record as four hex fields, then every payload word
        /// of the 0xFFFF records labelled with its plain-form index j. Records of types 0 and 1
        /// print nothing more, and on a CRC mismatch the text stops after the first line.
        /// </summary>
        public string EnvToString()
        {
            string str = "DSP " + Name + ":\n";
            string ends;
            byte[] a = EnvArry;
            float data;
            byte[] bs = new byte[4];
            ushort EndIndex;
            ushort crc16;
            List<DM0Record> R=new List<DM0Record>();
            EndIndex=BitConverter.ToUInt16(a, 0);
            crc16= BitConverter.ToUInt16(a, 2);
            str += string.Format("CompressRecord DataIndex=0x{0:X4} CRC=0x{1:X4}\n", EndIndex , crc16);
            if (crc16 != CRC.CRC16_1021(0xFFFF, a, 0, 2))
            {
                Console.WriteLine("{0} InvCompress CRC校验错误", Name);
                str+="InvCompress CRC校验错误\n";
                return str;
            }

            for (int i = 1; i < EndIndex; i += 2)
            {
                ushort addrEnv = BitConverter.ToUInt16(a, (i * 4 + 0));
                ushort Type = BitConverter.ToUInt16(a, (i * 4 + 2));
                ushort AddrInv = BitConverter.ToUInt16(a, (i * 4 + 4));
                ushort IndexLen = BitConverter.ToUInt16(a, (i * 4 + 6));
                R.Add(new DM0Record(addrEnv, Type, AddrInv, IndexLen));
                ends = string.Format("Record {0:X4}:{1:X4}:{2:X4}:{3:X4}\n", addrEnv, Type, AddrInv, IndexLen);
                str += ends;
            }

            for (int i = 0; i < R.Count; i++)
            {
                DM0Record r = R[i];
                int addrEnv = 0;
                switch (r.DataType)
                {
                    case 0x0000:
                        break;
                    case 0x0001:
                        break;
                    case 0xFFFF:
                        addrEnv = (r.DataAddr * 4);
                        for (int j = r.RegsAddr; j < r.RegsAddr + r.RegsSize; j++)
                        {
                            bs[0] = a[addrEnv+ 3];
                            bs[1] = a[addrEnv+ 2];
                            bs[2] = a[addrEnv+ 1];
                            bs[3] = a[addrEnv+ 0];
                            addrEnv += 4;
                            data = (float)(BitConverter.ToInt32(bs, 0) / System.Math.Pow(2, 24));
                            // {0} appears twice so j shows in decimal and hex; bs holds the bytes
                            // reversed, so indexes 3 down to 0 print them in image order.
                            ends = string.Format("{0:D4}:{0:X3} {1:X2}{2:X2}{3:X2}{4:X2} {5}\n", j, bs[3], bs[2], bs[1], bs[0], data);
                            str += ends;
                        }
                        break;
                }
            }
            return str;
        }

        /// <summary>
        /// The name "Program" always selects the raw listing. Otherwise the compressed form is
        /// printed when SizeE is set, and "Null" is returned when neither size is set.
        /// </summary>
        public override string ToString()
        {
            if (Name == "Program")
                return ProgramToString();
            else
            {
                if (SizeE > 0)
                    return this.EnvToString();
                if (SizeI > 0)
                    return this.InvToString();
            }
            return "Null";
        }
    }
}
