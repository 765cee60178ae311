using System.Collections.Generic;

namespace WindowsFormsDSP
{
    /// <summary>
    /// An Intel HEX file: its records in file order, the absolute address of each record (the
    /// 16-bit record address plus the last extended segment or linear address), and the span the
    /// data records cover, from Star for Size bytes.
    /// </summary>
    public class HexFile
    {
        public List<HexLine> list = new List<HexLine>();
        public List<uint> address = new List<uint>();
        public uint Star;
        public uint Size;
        /// <summary>
        /// File name the records came from.
        /// </summary>
        public string name;

        private uint upper;
        private uint end;

        /// <summary>
        /// Adds one parsed record; returns false for the end-of-file record, after which nothing
        /// more belongs to the file.
        /// </summary>
        public bool Add(HexLine line)
        {
            uint abs = upper + line.adr;
            list.Add(line);
            address.Add(abs);
            switch (line.rec)
            {
                case 0x00:
                    if (line.num == 0)
                    {
                        break;
                    }
                    if (end == 0 || abs < Star)
                    {
                        Star = abs;
                    }
                    if (abs + line.num > end)
                    {
                        end = abs + line.num;
                    }
                    Size = end - Star;
                    break;
                case 0x01:
                    return false;
                case 0x02:
                    if (line.num == 2)
                    {
                        upper = (uint)((line.ary[0] << 8) | line.ary[1]) << 4;
                    }
                    break;
                case 0x04:
                    if (line.num == 2)
                    {
                        upper = (uint)((line.ary[0] << 8) | line.ary[1]) << 16;
                    }
                    break;
            }
            return true;
        }
    }
}
