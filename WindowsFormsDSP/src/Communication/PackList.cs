using System;
using System.Collections.Generic;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP.Communication
{
    /// <summary>
    /// 数据包队列 of one port: packs wait in list until their sentTick, one at a time is sent and
    /// answered (pack); the subclass's timer drives timeouts and resends, and PackNew handles each
    /// received frame.
    /// </summary>
    public abstract class PackList : IDisposable
    {
        public HelperBase sh;
        public UserBaseMsgEvent MessageEvent;
        public System.Timers.Timer timer;
        /// <summary>
        /// 当前发送的数据包, null while none waits for an answer.
        /// </summary>
        public Pack pack;
        public List<Pack> list = new List<Pack>();
        protected readonly object listLocker = new object();
        protected readonly object locker = new object();
        protected readonly object packLocker = new object();
        /// <summary>
        /// Bytes are arriving on a serial line; cleared by the timer after 50 ms of silence.
        /// </summary>
        protected bool rxBusy;
        protected int endRxTick;
        protected P2P p = new P2P(MsgSource.Null);
        /// <summary>
        /// "host:port" the last frame came from.
        /// </summary>
        public string TargetAddress;
        private IOBuffer rx = new IOBuffer();

        protected abstract void PackNew(IOBuffer onceio);

        /// <summary>
        /// Takes the head of the queue once its time has come and sends it. Returns the bytes sent,
        /// or -1 when nothing was due.
        /// </summary>
        public int SentPackFirst(int time)
        {
            lock (listLocker)
            {
                if (list.Count == 0 || time - list[0].sentTick < 0)
                {
                    return -1;
                }
                pack = list[0];
                list.RemoveAt(0);
            }
            pack.sendCount--;
            return SentPack(true);
        }

        public int SentPackAgain(int time)
        {
            pack.sendCount--;
            return SentPack(false);
        }

        /// <summary>
        /// Sends the current pack and starts its answer wait; a failed send is left to time out.
        /// </summary>
        public int SentPack(bool first)
        {
            pack.Error = PackError.None;
            pack.resStart = false;
            pack.sentTick = TimeMs.Get();
            pack.Status = PackStatus.Busy;
            int count = sh.Send(pack.sendPart.Bytes, pack.remoteIp);
            pack.sendLength = count;
            return count;
        }

        public Pack AddPack(Pack p)
        {
            p.address = sh.Address;
            lock (listLocker)
            {
                list.Add(p);
            }
            return p;
        }

        /// <summary>
        /// Replaces a queued pack of the same name (a newer value for the same block), else queues
        /// it.
        /// </summary>
        public Pack RelpPack(Pack p)
        {
            p.address = sh.Address;
            lock (listLocker)
            {
                int index = list.FindIndex(a => a.name == p.name);
                if (index >= 0)
                {
                    list[index] = p;
                }
                else
                {
                    list.Add(p);
                }
            }
            return p;
        }

        public void Remove(string name)
        {
            lock (listLocker)
            {
                list.RemoveAll(a => a.name == name);
            }
        }

        /// <summary>
        /// A datagram (io = "host:port") is one whole frame. Serial bytes (io null) gather until
        /// they decode as a frame; bytes left over after 50 ms of silence are handed on as they
        /// are.
        /// </summary>
        public void DataReceived(byte[] data, string io)
        {
            int tm = TimeMs.Get();
            Pack current = pack;
            if (current != null && !current.resStart)
            {
                current.resStart = true;
                current.resTick = tm;
            }
            if (io != null)
            {
                TargetAddress = io;
                PackNew(new IOBuffer() { buffer = new List<byte>(data), io = io });
                return;
            }
            if (!rxBusy && rx.buffer.Count > 0)
            {
                IOBuffer stale = rx;
                rx = new IOBuffer();
                PackNew(stale);
            }
            rxBusy = true;
            endRxTick = tm;
            rx.buffer.AddRange(data);
            if (rx.buffer[rx.buffer.Count - 1] == (byte)OpCode.END
                && Part.Decode(rx.buffer.ToArray()).error == PackError.None)
            {
                IOBuffer once = rx;
                rx = new IOBuffer();
                PackNew(once);
            }
        }

        public void Dispose()
        {
            lock (locker)
            {
                if (timer != null)
                {
                    timer.Enabled = false;
                    timer.Dispose();
                    timer = null;
                }
            }
        }
    }
}
