/*
 * Probes one communication channel for DSP devices on a background thread started as soon as the
 * object is constructed. For a serial port it sends scan-ID packs for a range of device IDs one at
 * a time, waiting for each response before sending the next. For a network adapter it sends scan
 * packs to PublicVar.ScanTarget on two ports without waiting. When the scan finishes or is
 * stopped, the callback passed to the constructor receives the scanner. StopScan sets the shared
 * closed flag so the waiting loops return.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using WindowsFormsDSP.Communication;

namespace WindowsFormsDSP
{
    public class HelperScan
    {
        const byte FixDspd = 74;
        const byte FixDspp = 75;

        HelperBase helper;
        bool closed = false;
        DelegateHelperScan ends;


        Thread Thread;

        /// <summary>
        /// The thread starts inside the constructor, so scanning and the ends callback can begin
        /// before the caller has stored the new object.
        /// </summary>
        public HelperScan(HelperBase h, DelegateHelperScan ends)
        {
            this.helper = h;
            this.ends = ends;
            Thread = new Thread(this.Scan);
            Thread.Name = h.Address;
            Thread.Start();
        }

        public HardwareEnum Type
        {
            get
            {
                return helper.Type;
            }
        }

        public void Scan()
        {
            if (helper.Type == HardwareEnum.Win32_SerialPort)
            {
                ScanSerialPort();
            }
            if (helper.Type == HardwareEnum.Win32_NetworkAdapter)
            {
                ScanNetwork();
            }
            // Runs on the scan thread both after a finished scan and after a scan cut short by
            // StopScan.
            ends?.Invoke(this);
        }
        void ScanSerialPort()
        {
            // Scans ID 0 twice and then IDs 1 to 99, one pack per ID.
            ScanID(FixDspd, 0, 0);
            ScanID(FixDspd, 0, 0);
            ScanID(FixDspd, 1, 99);
        }
        void ScanNetwork()
        {
            // These packs are only created; the method does not wait for their responses.
            String ip = PublicVar.ScanTarget + ":8002";
            PackDspd.NewPackScanID(helper.Address, ip);
            PackDspp.NewPackScanID(helper.Address, ip);
            ip = PublicVar.ScanTarget + ":21536";
            PackDspd.NewPackScanID(helper.Address, ip);
            PackDspp.NewPackScanID(helper.Address, ip);
            PackDspt.NewPackScanID(helper.Address, ip);
        }
        void ScanID(byte fix, int idStart, int idStop)
        {
            if (!helper.IsOpened() || closed)
            {
                return;
            }
            for (int i = idStart; i <= idStop; i++)
            {
                Pack pack=null;
                if (helper.Type == HardwareEnum.Win32_SerialPort)
                {
                    if (fix == FixDspd)
                    {
                        pack = PackDspd.NewPackScanID(helper.Address, (byte)i);
                    }
                    if (fix == FixDspp)
                    {
                        pack = PackDspp.NewPackScanID(helper.Address, (byte)i);
                    }
                }
                else
                {
                    if (fix == FixDspd)
                    {
                        pack = PackDspd.NewPackScanID(helper.Address, (byte)i);
                    }
                    if (fix == FixDspp)
                    {
                        pack = PackDspp.NewPackScanID(helper.Address, PublicVar.ScanTarget + ":21536");
                    }
                }
                if(pack==null)
                {
                    continue;
                }
                // Polls every 10 ms until the pack reports EndResponse. The closed flag is the
                // only other way out of the loop.
                while (pack.Status != PackStatus.EndResponse)
                {
                    if (closed)
                    {
                        return;
                    }
                    Thread.Sleep(10);
                }
            }
        }
        /// <summary>
        /// Setting closed on every scanner first makes their loops return at the next check. Every
        /// entry is then removed from the list whatever its thread state, and the method does not
        /// wait for the threads to finish.
        /// </summary>
        public static void StopScan(List<HelperScan> list)
        {
            foreach(HelperScan h in list)
            {
                h.closed = true;
            }
            while(list.Count>0)
            {
                if(list[0].Thread==null)
                {
                    list.RemoveAt(0);
                    continue;
                }
                if (list[0].Thread.ThreadState == System.Threading.ThreadState.Stopped)
                {
                    list.RemoveAt(0);
                    continue;
                }
                else
                {
                    list.RemoveAt(0);
                }
            }
        }
    }
}
