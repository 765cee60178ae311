/*
 * Keeps a live list of communication channels: one UDP helper for each IPv4 address on Ethernet,
 * Wi-Fi or gigabit adapters (and loopback when ScanAddress is set), plus one serial helper for
 * each port name. The constructor calls Refresh, which runs GetDevices and merges the result into
 * the list by the helper's Address. Find, AddPack, RelpPack and FindPack route calls to the first
 * helper whose Address matches. Messages from every helper added by Refresh pass through
 * MessageProcess to MessageEvent, so a handler must be attached before any helper raises one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Management;
using WindowsFormsDSP.UserMessage;
using System.Diagnostics;



namespace WindowsFormsDSP.Communication
{
    public class CommDevices
    {
        /// <summary>
        /// Current channels, keyed in practice by Address; only Refresh adds or removes entries.
        /// </summary>
        public List<HelperBase> list;
        /// <summary>
        /// Receives every message that a helper raises, through MessageProcess.
        /// </summary>
        public UserBaseMsgEvent MessageEvent;
        public CommDevices()
        {
            this.Refresh();
        }

        /// <summary>
        /// Debugger.Log writes only to an attached debugger, with the text prefixed so these lines
        /// can be told apart.
        /// </summary>
        private void Log(string msg) {
            Debugger.Log(0, null, "CommDevices:::"+msg);
        }
        /// <summary>
        /// Returns the addresses of helpers reporting IsOpened; the result is empty, never null,
        /// when nothing is listed or open.
        /// </summary>
        public List<string> GetOPen()
        {
            List<string> lt = new List<string>();
            if (list == null || list.Count <= 0)
                return lt;
            foreach (HelperBase helper in list)
            {
                if (helper.IsOpened())
                    lt.Add(helper.Address);
            }
            return lt;
        }

        /// <summary>
        /// Queries WMI for the class named by the enum value, keeps objects whose Name contains
        /// "COM", and returns null if any step throws.
        /// </summary>
        public UsartDescription[] MulGetHardwareInfo(HardwareEnum hardType)
        {
            List<UsartDescription> desc = new List<UsartDescription>();
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from " + hardType.ToString()))
                {
                    foreach (ManagementBaseObject pnpDevice in searcher.Get())
                    {
                        if (pnpDevice.Properties["Name"].Value.ToString().Contains("COM"))
                        {
                            UsartDescription usart = new UsartDescription();

                            String tmp = pnpDevice.Properties["Name"].Value.ToString();
                            int index0 = tmp.LastIndexOf("COM");
                            int index1 = tmp.LastIndexOf(")");
                            // Cuts from the last "COM" up to the last ")"; for "USB Serial Port
                            // (COM3)" this gives "COM3".
                            usart.Name = tmp.Substring(index0, index1 - index0);
                            usart.Description = pnpDevice.Properties["Description"].Value.ToString();
                            usart.Manufacturer = pnpDevice.Properties["Manufacturer"].Value.ToString();
                            desc.Add(usart);
                        }
                    }
                    searcher.Dispose();
                }
                return desc.ToArray();
            }
            catch
            {
                return null;
            }
            finally
            {
                desc = null;
            }
        }

        /// <summary>
        /// Builds entries straight from SerialPort.GetPortNames, skipping null or empty names;
        /// Description and Manufacturer are both set to the fixed text "SerialPort".
        /// </summary>
        public UsartDescription[] MulGetSerialPortInfo()
        {
            List<UsartDescription> desc = new List<UsartDescription>();

            foreach (string s in SerialPort.GetPortNames())
            {
                if (s != null && s != "")
                {
                    UsartDescription usart = new UsartDescription();
                    usart.Name = s;
                    usart.Description = "SerialPort";
                    usart.Manufacturer = "SerialPort";
                    desc.Add(usart);
                }
            }
            return desc.ToArray();
        }

        /// <summary>
        /// Builds a fresh set of helpers without touching the stored list; Refresh decides which of
        /// them are kept.
        /// </summary>
        public List<HelperBase> GetDevices()
        {
            List<HelperBase> helperList = new List<HelperBase>();
            NetworkInterface[] AllNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            if (AllNetworkInterfaces != null)
            {
                foreach (NetworkInterface networkInterface in AllNetworkInterfaces)
                {
                    // Tunnel and other adapter types are never offered as channels; loopback only
                    // when the scan asks a configured address (ScanAddress).
                    if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet || networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || networkInterface.NetworkInterfaceType == NetworkInterfaceType.GigabitEthernet
                        || (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback && !string.IsNullOrEmpty(WindowsFormsDSP.PublicVar.ScanAddress)))
                    {
                        foreach (UnicastIPAddressInformation item in networkInterface.GetIPProperties().UnicastAddresses)
                        {
                            // Only IPv4 addresses are used, and an adapter with several of them
                            // yields one helper per address.
                            if (item.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                string ip = "" ;
                                string mask ="" ;
                                try
                                {
                                    ip = item.Address?.ToString() ;
                                    mask = item.IPv4Mask?.ToString();
                                    helperList.Add(new HelperUdp(HardwareEnum.Win32_NetworkAdapter, networkInterface.Description, ip, mask));
                                }
                                catch (Exception ex)
                                { 
                                    // A failure for one address is logged and only that address is
                                    // skipped; the scan goes on.
                                    Log(ex.Message);
                                }
                            }
                        }
                    }
                }
            }

            UsartDescription[] descs = MulGetSerialPortInfo();
            if (descs != null)//如果获取到串口 
            {
                foreach (UsartDescription item in descs)
                {
                    // The port's Description ("SerialPort") goes in as the helper's second
                    // argument and its name, such as "COM3", as the third.
                    helperList.Add(new HelperSerial(HardwareEnum.Win32_SerialPort, item.Description, item.Name));
                } 
            }
            return helperList;
        }

        /// <summary>
        /// Merges by Address, so a helper already in the list keeps its existing instance and state
        /// instead of being replaced.
        /// </summary>
        public void Refresh()
        {
            List<HelperBase> list_temp = this.GetDevices();
            if (list == null)
                list = new List<HelperBase>();
            foreach (HelperBase newhelper in list_temp)
            {
                //list中不存在的
                if (list.Find(hl => hl.Address == newhelper.Address) == null)
                {
                    // Only newly added helpers are subscribed, which avoids a second subscription
                    // on helpers that stay in the list.
                    newhelper.MessageEvent += MessageProcess;
                    this.list.Add(newhelper);
                }
            }
            //list_temp中不存在的
            for (int i = this.list.Count - 1; i >= 0; i--)
            {
                // Walks backwards so that RemoveAt does not shift entries still to be checked.
                if (list_temp.Find(hl => hl.Address == this.list[i].Address) == null)
                    list.RemoveAt(i);
            }
        }

        /// <summary>
        /// Returns Ethernet adapter MACs only, formatted by BitConverter as hyphen-separated hex
        /// pairs, for example bytes 00 1A 2B become "00-1A-2B"; an error is written to the console
        /// and the addresses gathered so far are returned.
        /// </summary>
        public List<string> GetMacByNetworkInterface()
        {
            List<string> macs = new List<string>();
            try
            {
                NetworkInterface[] nis = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface ni in nis)
                {
                    if (ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {
                        macs.Add(BitConverter.ToString(ni.GetPhysicalAddress().GetAddressBytes()));
                    }
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("Device.GetMacByNetworkInterface " + e.Message);
            }

            return macs;
        }

        /// <summary>
        /// 根据地址查找
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public HelperBase Find(string name)
        {
            // Linear scan; the first helper with an equal Address wins, and null means no match.
            foreach (HelperBase hb in list)
            {
                if (name == hb.Address)
                {
                    return hb;
                }
            }
            return null;
        }
         

        /// <summary>
        /// Hands the pack to the matching helper's AddPack with PackAdd.RelpData and returns that
        /// helper's result; a null name or no match gives null.
        /// </summary>
        public Pack AddPack(String name, Pack pack)
        {
            if (name == null)
                return null;
            else
                foreach (HelperBase hb in list)
                {
                    if (name == hb.Address)
                    {
                        return hb != null ? hb.AddPack(PackAdd.RelpData, pack) : null;
                    }
                }
            return null;
        }

        /// <summary>
        /// Same routing as AddPack, but passes PackAdd.DelePack to the helper.
        /// </summary>
        public Pack RelpPack(String name, Pack pack)
        {
            if (name == null)
                return null;
            else
                foreach (HelperBase hb in list)
                {
                    if (name == hb.Address)
                    {
                        return hb != null ? hb.AddPack(PackAdd.DelePack, pack) : null;
                    }
                }
            return null;
        }
        
        /// <summary>
        /// 在list里查找Hardware Address并且查找所有的pack
        /// </summary>
        /// <param name="Address"></param>
        /// <param name="prod"></param>
        /// <returns></returns>
        public List<Pack> FindPack(string Address,ProductDspBase prod)
        {
            // Returns null, not an empty list, when nothing is listed or no helper matches the
            // address.
            if (list == null || list.Count == 0)
                return null;
            //在list里查找Hardware Address
            HelperBase helper = list.Find(a => a.Address.Equals(Address));
            if (helper == null)
                return null;
            return helper.FindAll(prod);
            
        }

        /// <summary>
        /// Forwards the helper's message unchanged; the return value is always 0.
        /// </summary>
        public  int  MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            this.MessageEvent(p,cmd,msg);
            return 0;
        } 
    }

    /// <summary>
    /// Plain holder for one port: Name such as "COM3", plus Description and Manufacturer text.
    /// </summary>
    public class UsartDescription
    {
        public string Description;
        public string Manufacturer;
        public string Name;
    }
}
