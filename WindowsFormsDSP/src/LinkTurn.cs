using System;
using System.Collections.Generic;
using System.Text;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 通道联调分组表: which input channels and which output channels are linked together.
    /// Stored as 16 bytes (DsppParaTable.link, DspdStorageTable.link): bytes 0..7 hold the group
    /// number of input channels 0..7, bytes 8..15 that of output channels 0..7. Channels with the
    /// same non-zero number form one group; 0 means the channel stands alone, so a zeroed area
    /// has no links.
    /// </summary>
    public class LinkTurn
    {
        public const int Length = 16;
        private const int MaxChan = 8;

        private readonly byte[] groupInt = new byte[MaxChan];
        private readonly byte[] groupOut = new byte[MaxChan];

        public int CountInt { get; private set; }
        public int CountOut { get; private set; }

        public LinkTurn(int countInt, int countOut)
        {
            CountInt = Math.Min(countInt, MaxChan);
            CountOut = Math.Min(countOut, MaxChan);
        }

        public byte[] GetBytes()
        {
            byte[] bytes = new byte[Length];
            Buffer.BlockCopy(groupInt, 0, bytes, 0, MaxChan);
            Buffer.BlockCopy(groupOut, 0, bytes, MaxChan, MaxChan);
            return bytes;
        }

        /// <summary>
        /// Reads the 16 bytes written by GetBytes; returns null, or an error text when the array
        /// is too short (the table is then left unchanged). Numbers above 8, such as erased 0xFF
        /// bytes, read as not linked.
        /// </summary>
        public string ArryToData(byte[] arry)
        {
            if (arry == null || arry.Length < Length)
            {
                return "LinkTurn数组长度错误";
            }
            for (int i = 0; i < MaxChan; i++)
            {
                groupInt[i] = arry[i] <= MaxChan ? arry[i] : (byte)0;
                groupOut[i] = arry[MaxChan + i] <= MaxChan ? arry[MaxChan + i] : (byte)0;
            }
            return null;
        }

        public LinkTurn Clone()
        {
            LinkTurn link = new LinkTurn(CountInt, CountOut);
            link.ArryToData(GetBytes());
            return link;
        }

        /// <summary>
        /// Input pages (Int*) use the input table, output pages (Out*, Limitr) the output one.
        /// </summary>
        private byte[] Table(DestGrop dest, out int count)
        {
            if (dest >= DestGrop.OutPre)
            {
                count = CountOut;
                return groupOut;
            }
            count = CountInt;
            return groupInt;
        }

        /// <summary>
        /// link true puts channel target into the group of channel chan (a new group when chan
        /// stands alone); link false takes target out of it. A group left with one channel is
        /// dissolved.
        /// </summary>
        public void Change(DestGrop dest, bool link, int chan, int target)
        {
            byte[] table = Table(dest, out int count);
            if (chan < 0 || chan >= count || target < 0 || target >= count || chan == target)
            {
                return;
            }
            byte old = table[target];
            if (link)
            {
                if (table[chan] == 0)
                {
                    table[chan] = NewGroup(table, count);
                }
                table[target] = table[chan];
            }
            else
            {
                if (table[chan] == 0 || table[target] != table[chan])
                {
                    return;
                }
                table[target] = 0;
            }
            Dissolve(table, count, old);
            Dissolve(table, count, table[chan]);
        }

        /// <summary>
        /// The channels in the same group as chan, in ascending order; just chan when it is not
        /// linked.
        /// </summary>
        public int[] GetGroup(DestGrop dest, int chan)
        {
            byte[] table = Table(dest, out int count);
            if (chan < 0 || chan >= count || table[chan] == 0)
            {
                return new int[] { chan };
            }
            List<int> list = new List<int>();
            for (int i = 0; i < count; i++)
            {
                if (table[i] == table[chan])
                {
                    list.Add(i);
                }
            }
            return list.ToArray();
        }

        private static byte NewGroup(byte[] table, int count)
        {
            for (byte g = 1; ; g++)
            {
                if (Array.IndexOf(table, g, 0, count) < 0)
                {
                    return g;
                }
            }
        }

        private static void Dissolve(byte[] table, int count, byte group)
        {
            if (group == 0)
            {
                return;
            }
            int n = 0, last = -1;
            for (int i = 0; i < count; i++)
            {
                if (table[i] == group)
                {
                    n++;
                    last = i;
                }
            }
            if (n == 1)
            {
                table[last] = 0;
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("Link In:");
            for (int i = 0; i < CountInt; i++)
            {
                sb.Append(' ').Append(groupInt[i]);
            }
            sb.Append(" Out:");
            for (int i = 0; i < CountOut; i++)
            {
                sb.Append(' ').Append(groupOut[i]);
            }
            return sb.ToString();
        }
    }
}
