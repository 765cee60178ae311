/*
 * Pairs a 16-bit address with a 16-bit value and serialises them as 4 bytes, address first, each
 * in BitConverter byte order. ToString prints a line with the RegisterName member for the address,
 * padded to 20 characters.
 */
using System;
using System.Text;

namespace WindowsFormsDSP
{
    public class Register
    {
        string name;
        public readonly ushort addr;
        public readonly ushort data;
        public Register()
        {
        }
        public Register(ushort ad,ushort da)
        {
            addr = ad;
            data = da;
            // An address with no matching RegisterName member yields its number as text.
            name = ((RegisterName)addr).ToString();
        }

        public byte[] GetBytes()
        {
            byte[] bytes = new byte[4];
            Array.Copy(BitConverter.GetBytes(addr), 0, bytes, 0, 2);
            Array.Copy(BitConverter.GetBytes(data), 0, bytes, 2, 2);
            return bytes;

        }

        public override string ToString()
        {
            string str = name;
            while (str.Length < 20)
                str += " ";
            return str
                + "  Addr:0x" + addr.ToString("X4") + " Data: 0x" + data.ToString("X4") + "\n";
        }
    }
}
