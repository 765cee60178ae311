using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace WindowsFormsDSP.Communication
{
    /// <summary>
    /// 网络通讯: a UDP socket on one local adapter address; packs go to their remoteIp
    /// ("host:port") and every datagram that comes back is one frame.
    /// </summary>
    public class HelperUdp : HelperBase
    {
        private UdpClient udp = null;
        private PackListUDP packList = null;
        private int _baudRate;
        public string Mask;

        [DllImport("Iphlpapi.dll")]
        private static extern int SendARP(int dest, int host, ref long mac, ref int length);

        public HelperUdp(HardwareEnum type, string desc, string ip, string mask)
        {
            Type = type;
            Description = desc;
            Address = ip;
            Mask = mask;
        }

        /// <summary>
        /// 根据IP查询MAC (ARP); where the host has no such call, mac stays as it was.
        /// </summary>
        public static bool GetMACCFromIP(string ip, ref long mac)
        {
            try
            {
                // The call takes six bytes of MAC; mac is a long, so they land in its low bytes.
                int length = 6;
                // The four IPv4 bytes are read in memory order, the form SendARP takes for the
                // destination. A bad ip string throws and returns false.
                int dest = BitConverter.ToInt32(IPAddress.Parse(ip).GetAddressBytes(), 0);
                return SendARP(dest, 0, ref mac, ref length) == 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("HelperUdp.GetMACCFromIP " + ex.Message);
                return false;
            }
        }

        public override bool Start()
        {
            lock (lock_sp)
            {
                if (IsOpened()) return true;
                try
                {
                    // Port 0 lets the system pick a free port on the adapter named by Address. A
                    // bad Address throws here and Start returns false with udp null.
                    udp = new UdpClient(new IPEndPoint(IPAddress.Parse(Address), 0));
                    // Needed so Send can reach broadcast targets, such as the ones FindPack
                    // matches.
                    udp.EnableBroadcast = true;
                    // The pack list exists before the first receive is posted, so the first
                    // datagram has somewhere to go.
                    packList = new PackListUDP(this, MessageProcess);
                    udp.BeginReceive(Received, udp);
                    return true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("HelperUdp.Start " + ex.Message);
                    udp?.Close();
                    udp = null;
                    return false;
                }
            }
        }

        private void Received(IAsyncResult ar)
        {
            UdpClient client = (UdpClient)ar.AsyncState;
            IPEndPoint remote = null;
            byte[] data;
            try
            {
                // EndReceive throws once Stop has closed the socket, and that ends the receive
                // loop.
                data = client.EndReceive(ar, ref remote);
            }
            catch (Exception)
            {
                // The socket was closed by Stop.
                return;
            }
            // Empty datagrams are dropped, but receiving still goes on.
            if (data.Length > 0)
            {
                // remote prints as "ip:port", the same form Send takes as dest. packList may
                // already be null after Stop.
                packList?.DataReceived(data, remote.ToString());
            }
            try
            {
                // Each callback posts the next receive, so one receive is pending at a time.
                client.BeginReceive(Received, client);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"{Address} {ex.Message}");
            }
        }

        public override void Stop()
        {
            lock (lock_sp)
            {
                packList?.Dispose();
                packList = null;
                udp?.Close();
                udp = null;
            }
        }

        /// <summary>
        /// dest is "host:port"; returns the bytes sent or -1.
        /// </summary>
        public override int Send(byte[] data, string dest)
        {
            try
            {
                // The split is on the last ':'. With no colon, Substring throws and -1 is
                // returned, as it is when udp is null before Start.
                int colon = dest.LastIndexOf(':');
                IPEndPoint ep = new IPEndPoint(IPAddress.Parse(dest.Substring(0, colon)), int.Parse(dest.Substring(colon + 1)));
                return udp.Send(data, data.Length, ep);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"HelperUdp.Send {dest} {ex.Message}");
                return -1;
            }
        }

        public override bool IsOpened() { return udp != null; }

        public override int BaudRate { get { return _baudRate; } set { _baudRate = value; } }

        public override Pack AddPack(PackAdd op, Pack p)
        {
            // A local copy, so a Stop on another thread cannot null the list between the check and
            // its use.
            PackListUDP packs = packList;
            if (packs == null) return null;
            if (op == PackAdd.RelpData)
            {
                return packs.AddPack(p);
            }
            else if (op == PackAdd.DelePack)
            {
                return packs.RelpPack(p);
            }
            return null;
        }

        public override void RemovePack(string name)
        {
            packList?.Remove(name);
        }

        public override List<Pack> FindAll(object sender)
        {
            PackListUDP packs = packList;
            if (packs == null) return new List<Pack>();
            return packs.list.FindAll(a => { return a.product != null && a.product.Equals(sender); });
        }

        /// <summary>
        /// The pack sent to target (a broadcast address) with this UID, still waiting for answers.
        /// </summary>
        public Pack FindPack(string target, uint uid)
        {
            Pack pack = packList?.FindPack(uid);
            // remoteIp must match target exactly as text.
            return pack != null && pack.remoteIp == target ? pack : null;
        }
    }
}
