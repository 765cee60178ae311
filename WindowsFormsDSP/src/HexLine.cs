/*
 * Parses one Intel HEX text line into byte count, address, record type, data and checksum. The
 * string constructor checks the leading colon, then the lengths, then the checksum, and stops at
 * the first failure with code and errStr set; code stays None if every check passes.
 */
namespace WindowsFormsDSP
{
    public class HexLine
    {
        public string str;
        public byte num;
        public ushort adr;
        public byte rec;

        public byte[] ary;

        public byte sum;

        public HexError code;
        public string errStr;

        public HexLine()
        {
        }
        public HexLine(string str)
        {
            this.str = str;

            if (str.Substring(0, 1) != ":")
            {
                code = HexError.ErrorStart;
                errStr = code.ToString() + str;
                return;
            }
            if (str.Length < 11)
            {
                code = HexError.ErrorLength;
                errStr = code.ToString() + str;
                return;
            }
            num = byte.Parse(str.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
            adr = ushort.Parse(str.Substring(3, 4), System.Globalization.NumberStyles.HexNumber);
            rec = byte.Parse(str.Substring(7, 2), System.Globalization.NumberStyles.HexNumber);

            // A record needs a 9-character header, two characters per data byte and two checksum
            // characters, so a byte count of 3 needs at least 17 characters.
            if (str.Length < 11 + num * 2)
            {
                code = HexError.ErrorLength;
                errStr = code.ToString() + str;
                return;
            }

            sum = byte.Parse(str.Substring(9 + num * 2, 2), System.Globalization.NumberStyles.HexNumber);

            byte _sum = (byte)(num + (adr >> 8) + (adr & 0xff) + rec);
            // A record with no data returns here, before the checksum comparison, so its code
            // stays None.
            if (num == 0)
            {
                return;
            }

            ary = new byte[num];
            for (int i = 0; i < num; i++)
            {
                ary[i] = byte.Parse(str.Substring(9 + i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                _sum += ary[i];
            }

            // The checksum is the two's complement of the byte sum. Example: :0300300002337A1E
            // sums 03+00+30+00+02+33+7A = E2, and 100-E2 = 1E matches the stored sum.
            _sum = (byte)(0x100 - _sum);
            if (_sum != sum)
            {
                code = HexError.ErrorCheckSum;
                errStr = code.ToString() + str;
                return;
            }
        }
    }
}
