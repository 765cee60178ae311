using System.Collections.Generic;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP.Communication
{
    /// <summary>
    /// 通讯口类型; the names are the WMI classes that list them.
    /// </summary>
    public enum HardwareEnum
    {
        Win32_NetworkAdapter,
        Win32_SerialPort,
    }

    /// <summary>
    /// 通讯口: a network adapter address or a serial port, with the queue of packs sent through
    /// it. Its messages (received strings, new devices) go to MessageEvent.
    /// </summary>
    public abstract class HelperBase
    {
        public HardwareEnum Type;
        public string Description;
        /// <summary>
        /// The adapter's IPv4 address or the port name; products keep it as io.
        /// </summary>
        public string Address;
        protected readonly object lock_sp = new object();
        public UserBaseMsgEvent MessageEvent;
        /// <summary>
        /// With a monitor attached every received frame goes to it instead of the pack handling.
        /// </summary>
        public PackMonitor Monitor;

        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            return MessageEvent?.Invoke(p, cmd, msg) ?? 0;
        }

        public abstract bool Start();
        public abstract void Stop();
        public abstract int Send(byte[] data, string dest);
        public abstract bool IsOpened();
        public abstract int BaudRate { get; set; }
        public abstract Pack AddPack(PackAdd op, Pack p);
        public abstract void RemovePack(string name);
        public abstract List<Pack> FindAll(object sender);
    }
}
