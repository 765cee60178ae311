using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 描述一个虚假的Locked
    /// </summary>
    public abstract class Locked  //LOCKED:封锁
    {
        /// <summary>
        /// Serialized layout is 7 bytes: pwcrc (2), the start marker (1), lockValue (4), in
        /// BitConverter's host byte order. Size must stay equal to that sum.
        /// </summary>
        public ushort pwcrc;         //uint16
        public readonly byte start = 0x02;
        public uint lockValue;       //uint32
        public readonly int Size = 7;

        public bool shortUnLock;
        public abstract bool Key
        {
            get;
            set;
        }
        public abstract bool Route
        {
            get;
            set;
        }
        public abstract bool Signal
        {
            get;
            set;
        }
        public abstract void SetInEQ(int no , bool value);
        public abstract void SetOutEQ(int no, bool value);
        public abstract void SetRms(int no, bool value);
        public abstract void SetPeak(int no, bool value);
        public abstract void SetDamp(int no, bool value);
        public abstract bool GetIntEQ(int no);
        public abstract bool GetOutEQ(int no);
        public abstract bool GetRmsl(int no);
        public abstract bool GetPeak(int no);
        public abstract bool GetDamp(int no);
        protected Locked()
        {

        }

        /// <summary>
        /// Fields are read before the marker is checked, so a bad marker still overwrites pwcrc and
        /// lockValue. Returns null on success, otherwise an error text.
        /// </summary>
        public string Set(byte[] bp, int startIndex)
        {
            if (bp.Length < startIndex + Size)
            {
                return "设置Locked的数组太小";
            }
            pwcrc = BitConverter.ToUInt16(bp, startIndex);
            lockValue = BitConverter.ToUInt32(bp, startIndex + 3);//第2个字节是start
            if (bp[startIndex + 2] != 0x02)
            {
                return "设置Locked时start不是2";
            }
            return null;

        }
        /// <summary>
        /// Copies shortUnLock as well, though shortUnLock never appears in the serialized bytes.
        /// </summary>
        public string Set(Locked ls)
        {
            pwcrc = ls.pwcrc;
            lockValue = ls.lockValue;
            shortUnLock = ls.shortUnLock;
            return null;
        }
        /// <summary>
        /// Produces exactly Size bytes, in the same order Set reads them.
        /// </summary>
        public byte[] GetBytes()
        {
            List<byte> list = new List<byte>();
            list.AddRange(BitConverter.GetBytes(pwcrc)); //pwcrc占2字节
            list.Add(start);
            list.AddRange(BitConverter.GetBytes(lockValue)); //lockValue 占4字节
            return list.ToArray();
        }
        public abstract Locked Clone();

        public override string ToString()
        {
            return "pwcrc=0x" + pwcrc.ToString("X4") + "  start =" + start.ToString() + " lockValue=0x" + lockValue.ToString("X8");
        }
    }
}
