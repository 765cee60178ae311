/*
** DSPX方案存储区
** 2020/8/19 10:11
*/
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Scheme storage area: a start flag, a data CRC, four name fields and the function list in a
    /// 1024-byte image. UpDataToArry packs these into the image and ArryToData unpacks them.
    /// </summary>
    public class DspxSchmeArea
    {
        //方案存储区起始标识
        public static readonly uint StartBlock = 0x00021FAC;
        /// <summary>
        /// Matches the end of the function-list field: 256 + 768 = 1024 bytes.
        /// </summary>
        public static readonly int Size = 1024;

        public uint startBlock;
        public ushort dacrc;
        public readonly ushort shcrc;
        public string name0;
        public string name1;
        public string name2;
        public string name3;

        public string file;

        public FuncList funcList = new FuncList();

        public byte[] arry = new byte[Size];

        public DspxSchmeArea() { }

        public void SetIdent()
        {
            name0 = "AP v1.0.0.0";
            name1 = "|BELRATIA IDL|DSP-X|";
            name2 = "ADSP-21489|96KHz|4IN-4OUT";
            name3 = "DSP-X 4IN-4OUTM";
        }
        public void UpDataToArry()
        {
            byte[] arryTmp = new byte[Size];
            //起始标志
            byte[] arryStart = BitConverter.GetBytes(StartBlock);
            int length = DspxSchmeTable.start.length;
            Buffer.BlockCopy(arryStart, 0, arryTmp, DspxSchmeTable.start.addres, length);

            //name0
            byte[] arryName = Encoding.UTF8.GetBytes(name0);
            length = DspxSchmeTable.name0.length;
            if (length > arryName.Length)
            {
                length = arryName.Length;
            }
            Buffer.BlockCopy(arryName, 0, arryTmp, DspxSchmeTable.name0.addres, length);
            //name1
            arryName = Encoding.UTF8.GetBytes(name1);
            length = DspxSchmeTable.name1.length;
            if (length > arryName.Length)
            {
                length = arryName.Length;
            }
            Buffer.BlockCopy(arryName, 0, arryTmp, DspxSchmeTable.name1.addres, length);
            //name2
            arryName = Encoding.UTF8.GetBytes(name2);
            length = DspxSchmeTable.name2.length;
            if (length > arryName.Length)
            {
                length = arryName.Length;
            }
            Buffer.BlockCopy(arryName, 0, arryTmp, DspxSchmeTable.name2.addres, length);
            //name3
            arryName = Encoding.UTF8.GetBytes(name3);
            length = DspxSchmeTable.name3.length;
            if (length > arryName.Length)
            {
                length = arryName.Length;
            }
            Buffer.BlockCopy(arryName, 0, arryTmp, DspxSchmeTable.name3.addres, length);
            /***/
            //方案功能表
            int addres = DspxSchmeTable.fulst.addres;
            length = DspxSchmeTable.fulst.length;     
            // This local shadows the arry field, which is why the result is stored through
            // this.arry. The function list is cut to its 768-byte field.
            byte []arry = funcList.ToBytes();
            if (length > arry.Length)
            {
                length = arry.Length;
            }
            Buffer.BlockCopy(arry, 0, arryTmp, addres, length);
            //数据校验码
            dacrc = CRC.CRC16_1021(0, arryTmp, 6, Size - 6);
            Array.Copy(BitConverter.GetBytes(dacrc), 0, arryTmp, DsppSchmeTable.dacrc.addres, DsppSchmeTable.dacrc.length);
            this.arry = arryTmp;
        }
        public string ArryToData()
        {
            // There is no size or null check, so arry must hold at least Size bytes. Fields change
            // only after the start flag and the CRC both match.
            ushort crcData = CRC.CRC16_1021(0, arry, 6, Size - 6);
            ushort crcCheck = BitConverter.ToUInt16(arry, 4);
            if (StartBlock != BitConverter.ToUInt32(arry, 0))
            {
                return "方案存储区起始标识错误\n";
            }
            if (crcData != crcCheck)
            {
                return "方案存储区CRC校验错误\n";
            }
            startBlock = StartBlock;
            dacrc = crcData;
            /***/
            //Name0
            int length = DsppSchmeTable.name0.length;
            byte[] arryTmp = new byte[length];
            Buffer.BlockCopy(arry, DsppSchmeTable.name0.addres, arryTmp, 0, length);
            name0 = Encoding.UTF8.GetString(arryTmp);
            name0 = Regex.Replace(name0, "\0|\uF8F5|�", "");
            //Name1
            length = DsppSchmeTable.name1.length;
            arryTmp = new byte[length];
            Buffer.BlockCopy(arry, DsppSchmeTable.name1.addres, arryTmp, 0, length);
            name1 = Encoding.UTF8.GetString(arryTmp);
            name1 = Regex.Replace(name1, "\0|\uF8F5|�", "");
            //Name2
            length = DsppSchmeTable.name2.length;
            arryTmp = new byte[length];
            Buffer.BlockCopy(arry, DsppSchmeTable.name2.addres, arryTmp, 0, length);
            name2 = Encoding.UTF8.GetString(arryTmp);
            name2 = Regex.Replace(name2, "\0|\uF8F5|�", "");
            //Name3
            length = DsppSchmeTable.name3.length;
            arryTmp = new byte[length];
            Buffer.BlockCopy(arry, DsppSchmeTable.name3.addres, arryTmp, 0, length);
            name3 = Encoding.UTF8.GetString(arryTmp);
            name3 = Regex.Replace(name3, "\0|\uF8F5|�", "");
            /***/
            //功能表
            int addres = DsppSchmeTable.fulst.addres;
            string strErr;
            // funcList.Set takes an inclusive end address, hence the minus 1. Its error string is
            // returned, and null means success.
            strErr = funcList.Set(arry, addres, addres + DsppSchmeTable.fulst.length - 1);
            if (!string.IsNullOrEmpty(strErr))
            {
                return strErr;
            }
            return null;
        }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            str.Append("start: 0x" + StartBlock.ToString("X8") +
                " daCrc=0x" + dacrc.ToString("X4") +
                " shCrc=0x" + shcrc.ToString("X4") + "\n");
            str.Append("Name0:" + name0 + "\n");
            str.Append("Name1:" + name1 + "\n");
            str.Append("Name2:" + name2 + "\n");
            str.Append("Name3:" + name3 + "\n");
            str.Append("\n");
            str.Append(funcList.ToString());
            str.Append("\n");
            return str.ToString();
        }
    }
}
