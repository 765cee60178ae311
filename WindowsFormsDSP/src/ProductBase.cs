using System;
using System.Windows.Forms;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 设备的编译信息: the Build block read from 0x05000300, fields split by '|':
    /// version|UID|Cnd|...|HAL version|date|No6.
    /// </summary>
    public class Build
    {
        public string build = "";

        string Field(int index)
        {
            string[] fields = (build ?? "").Split('|');
            return index < fields.Length ? fields[index].Trim() : "";
        }

        /// <summary>
        /// "a.b.c" as a &lt;&lt; 24 | b &lt;&lt; 16 | c; missing or unreadable parts count as 0.
        /// </summary>
        public uint ver
        {
            get
            {
                string[] parts = Ver.TrimStart('V', 'v').Split('.');
                uint[] num = new uint[3];
                for (int i = 0; i < num.Length && i < parts.Length; i++)
                {
                    uint.TryParse(parts[i], out num[i]);
                }
                return (num[0] << 24) | (num[1] << 16) | (num[2] & 0xFFFF);
            }
        }
        public string Ver { get { return Field(0); } }
        public string UID { get { return Field(1); } }
        public string Cnd { get { return Field(2); } }
        /// <summary>
        /// 硬件版本, the last field.
        /// </summary>
        public string No6 { get { return Field(6); } }
    }

    /// <summary>
    /// 所有设备的基类: identity, address and the window of one device, found by a scan or made
    /// offline.
    /// </summary>
    public abstract class ProductBase
    {
        public static int Count;
        protected int sid;
        public int SID { get { return sid; } }

        public uint sn;
        public byte[] snArray = new byte[16];
        protected string ident1, ident2;
        /// <summary>
        /// 通讯口地址 (the helper's Address) and the device's "host:port".
        /// </summary>
        public string io;
        public string ip;
        public byte id;
        public ulong mac;
        public string Mac
        {
            get { return BitConverter.ToString(BitConverter.GetBytes(mac), 0, 6); }
        }
        public Build Build = new Build();
        public Form form;
        public McuUpdata mcu;
        public bool Leave;
        public bool Work;
        public bool IsInited;
        public bool isReadWrite;
        public UserBaseMsgEvent MessageEvent;
        public EntityState EntityState;
        protected int BusyCount;

        public abstract string Ident1 { get; set; }
        public abstract string Ident2 { get; set; }
        public abstract string Sn { get; }
        public abstract string NameDspAmpSn { get; }
        public abstract string NameDspAliasSn { get; }
        public abstract string NameDspAmp { get; }
        public abstract string TextTwo { get; }
        public abstract string Alias { get; }
        public abstract void SnSet(uint sn);
        public abstract void SnSet(byte[] s);
        public abstract bool CheckSuport(out string msg);
        public abstract int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg);
        public abstract void BusyShow();
        public abstract void BusyHide();
        public abstract string McuUpdataCheck();
    }
}
