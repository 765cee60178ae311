/*
 * Keeps an ordered list of Register entries, four bytes each. Set parses a byte range into the
 * list, ToBytes writes the same layout back, and Size gives its byte length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WindowsFormsDSP
{
    public class RegisterTable
    {
        public List<Register> regList = new List<Register>();
        public int Addr;
        public RegisterTable()
        {
        }
        public int Size {
            get 
            {
                if (regList != null)
                    return regList.Count * 4;
                else
                    return 0; }
        }
        /// <summary>
        /// Clears the list first and leaves it empty when the range runs past the array or nums is
        /// not a multiple of 4. With nums = 8, it reads two registers, from bytes startIndex to +3
        /// and from +4 to +7.
        /// </summary>
        public void Set(byte[] arry, int startIndex, int nums, int addr)
        {
            Addr = addr;
            regList.Clear();
            if (startIndex + nums > arry.Length)
                return;
            if ((nums & 0x03) != 0)
                return;
            for(int i=0;i<nums;i+=4)
            {
                ushort ad = BitConverter.ToUInt16(arry, startIndex + i);
                ushort da = BitConverter.ToUInt16(arry, startIndex + i + 2);
                Register reg = new Register(ad, da);
                regList.Add(reg);
            }
        }

        public byte[] ToBytes()
        {
            // Allocates 4 bytes per register and fills each register's slot in order.
            byte[] bytes = new byte[(regList.Count) * 4];
            for (int i = 0; i < regList.Count; i++)
                Array.Copy(regList[i].GetBytes(), 0, bytes, i * 4, 4);
            return bytes;
        }

        public override string ToString()
        {
            string str = "Register Table:\n";
            for(int i=0;i<regList.Count;i++)
                str=str+regList[i].ToString();
            return str;
        }
    }
}
