using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Stubs;
using SyveTro;
using WindowsFormsDSP;
using WindowsFormsDSP.Communication;
using WindowsFormsDSP.UserMessage;
using PublicVar = WindowsFormsDSP.PublicVar;
using Xunit;

namespace AudioManage.Tests
{
    /// <summary>
    /// The scan and the device window's jobs against the device stand-in on 127.0.0.1 (ScanAddress),
    /// through the loopback adapter's HelperUdp as the program opens it.
    /// </summary>
    public class DeviceScanTests : IDisposable
    {
        static readonly List<ProductBase> found = new List<ProductBase>();
        static readonly Random random = new Random();

        static Device Dspd(uint sn, byte id = 1)
        {
            return new Device("Dspd", id, "DSPD DigiMod3004", "|DSPD|DigiMod 3004 PFC4 DSP-D|" + sn, sn,
                "1.0.0|0123456789ABCDEF2468ABCD|||HAL version: 1.1.3.0|20200717 19:00:00|target: avr");
        }

        static uint NewSn()
        {
            // Random is not thread-safe, so calls are serialized.
            lock (random)
            {
                // A six-digit serial, 100000 to 999999.
                return (uint)random.Next(100000, 999999);
            }
        }

        /// <summary>
        /// Other stand-ins on this machine may hold 8002/21536 for a while: wait for them.
        /// </summary>
        static StandIn StartStandIn(TextWriter log, params Device[] devices)
        {
            StandIn standIn = new StandIn(devices, log);
            DateTime end = DateTime.Now.AddMinutes(2);
            while (true)
            {
                try
                {
                    standIn.Start();
                    return standIn;
                }
                catch (SocketException) when (DateTime.Now < end)
                {
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Scans 127.0.0.1 from the loopback adapter and gives the new devices (PROD_NEW) with the
        /// serials asked for, once each has come and the scan's answers are over.
        /// </summary>
        static List<ProductBase> Scan(params uint[] sns)
        {
            // This is set before Refresh, so the loopback adapter is in the list Find searches.
            PublicVar.ScanAddress = "127.0.0.1";
            PublicVar.devices.Refresh();
            PublicVar.devices.MessageEvent = (p, cmd, msg) =>
            {
                if (cmd == MSG_TYPE.PROD_NEW)
                {
                    // The handler runs on the scan's threads while the test reads the list.
                    lock (found)
                    {
                        found.Add(((OneValueMessage<ProductBase>)msg).value);
                    }
                }
                return 0;
            };
            HelperBase loop = PublicVar.devices.Find("127.0.0.1");
            Assert.NotNull(loop);
            // Start only when not already open; Dispose stops it.
            Assert.True(loop.IsOpened() || loop.Start());
            new HelperScan(loop, null);
            Func<List<ProductBase>> mine = () =>
            {
                lock (found)
                {
                    // found is shared by every test, so each test keeps only the serials it asked
                    // for.
                    return found.FindAll(a => sns.Contains(a.sn));
                }
            };
            // The result is not checked here; a missing device gives a shorter list, and the
            // callers' Single or count assertions fail.
            DeviceSetup.WaitFor(() => sns.All(sn => mine().Exists(a => a.sn == sn)), 5000);
            // Late answers (a second port, a second adapter) would come within the scan's wait.
            Thread.Sleep(1500);
            return mine();
        }

        static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        static void Click(object form, string handler, object sender)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { sender, EventArgs.Empty });
        }

        /// <summary>
        /// The adapters as shipped again: the loopback adapter closed and left out.
        /// </summary>
        public void Dispose()
        {
            // Find can give null, as Scan's assertion allows.
            PublicVar.devices.Find("127.0.0.1")?.Stop();
            PublicVar.ScanAddress = "";
            PublicVar.devices.Refresh();
        }

        [Fact]
        public void ScanFindsEachFamilyOnceAndEachOpensItsWindow()
        {
            uint d = NewSn(), p = NewSn(), t = NewSn();
            StandIn standIn = StartStandIn(null, Dspd(d),
                new Device("Dspp", 3, "DSPP LA4X", "|DSPPRO|LA4X DSP-PRO|" + p, p, "1.0.0|0123|||HAL version: 1.1.3.0|20200717|target: ARM-F413"),
                new Device("Dspt", 2, "DSPT DigiMod3004", "|DSPT|DigiMod3004PFC4 DSP-T|" + t, t, "1.0.0|0123|||HAL version: 1.1.3.0|20200717|target: ARM-F413"));
            try
            {
                List<ProductBase> products = Scan(d, p, t);
                // The Dspd answers on 8002 and on 21536, yet comes once.
                Assert.Equal(3, products.Count);
                ProductDspd dspd = Assert.Single(products.OfType<ProductDspd>());
                ProductDspp dspp = Assert.Single(products.OfType<ProductDspp>());
                ProductDspt dspt = Assert.Single(products.OfType<ProductDspt>());
                Assert.Equal("DSP-D " + d, dspd.TextTwo);
                Assert.Equal("DSP-PRO " + p, dspp.TextTwo);
                Assert.Equal("DSP-T " + t, dspt.TextTwo);
                Assert.Equal(3, dspp.id);
                // The Dspt's ip carries the second port.
                Assert.Equal("127.0.0.1:21536", dspt.ip);
                Assert.All(products, a => Assert.Equal("127.0.0.1", a.io));

                // Blank devices (no scheme in the store) still open their window with FormInfo.
                foreach (ProductDspBase prod in products)
                {
                    // A copy, because a foreach variable cannot be passed by ref.
                    ProductDspBase dsp = prod;
                    using FormDSP form = new FormDSP(ref dsp);
                    Assert.Contains(Field<FormInfo>(form, "formInfo"), form.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().SelectMany(a => a.Controls.Cast<Control>()));
                    form.Close();
                }
            }
            finally
            {
                standIn.Stop();
            }
        }

        [Fact]
        public void SettingWritesTheIdentityAndIdentifySendsItsPacket()
        {
            uint sn = NewSn(), sn2 = NewSn();
            StringWriter log = new StringWriter();
            Device device = Dspd(sn);
            StandIn standIn = StartStandIn(log, device);
            try
            {
                ProductBase prod = Assert.Single(Scan(sn));
                using FormSetting setting = new FormSetting(ref prod);
                DataGridView grid = Field<DataGridView>(setting, "dgvSetting");
                grid.Rows[0].Cells[1].Value = "Stage";
                grid.Rows[2].Cells[1].Value = sn2.ToString();
                Click(setting, "btnApply_Click", null);

                // The serial is a uint at offset 5 of the 16-byte serial block.
                Assert.True(DeviceSetup.WaitFor(() => BitConverter.ToUInt32(device.Read(Device.AddrSerial, 16), 5) == sn2, 5000));
                // The 5 bytes read match the length of "Stage".
                Assert.True(DeviceSetup.WaitFor(() => Encoding.ASCII.GetString(device.Read(PackDspd.AddrAlias, 5)) == "Stage", 5000));
                Assert.Equal("Stage", prod.Alias);
                // Ident1 is untouched by the apply; the block is NUL-padded to 50 bytes.
                Assert.Equal(prod.Ident1, Encoding.ASCII.GetString(device.Read(Device.AddrIdent1, 50)).TrimEnd('\0'));
                // A name in other than ASCII reaches the device whole, as the factory grid writes it.
                ProductDspd dspd = (ProductDspd)prod;
                dspd.Ident2 = "|DSPD|Bühne Süd|" + sn;
                PackDspd.NewPackWriteIdent2(ref dspd);
                // "Bühne Süd" has two 2-byte UTF-8 characters: 22 characters become 24 bytes,
                // within the 50-byte block, with NUL padding trimmed.
                Assert.True(DeviceSetup.WaitFor(() => Encoding.UTF8.GetString(device.Read(Device.AddrIdent2, 50)).TrimEnd('\0') == dspd.Ident2, 5000));

                ((ProductInterface)prod).Identify();
                Assert.True(DeviceSetup.WaitFor(() => log.ToString().Contains($"W 0x{PackDspd.AddrIdify:X8} 2"), 5000));
            }
            finally
            {
                standIn.Stop();
            }
        }

        [Fact]
        public void InfoShowsTheStoredStatusAndStandbyWritesIt()
        {
            uint sn = NewSn();
            Device device = Dspd(sn);
            StandIn standIn = StartStandIn(null, device);
            try
            {
                ProductBase prod = Assert.Single(Scan(sn));
                ProductDspd dspd = (ProductDspd)prod;
                // A short of 123 is shown as "12.3V", in tenths of a volt.
                device.Write(PackDspBase.AddrStatus + 2, BitConverter.GetBytes((short)123));
                // A mute byte of 1 shows as standby checked, and the click must write 0.
                device.Write(PackDspBase.AddrMute__, new byte[] { 1 });
                // The read the device window makes every second.
                List<Pack> status = PackDspd.NewPackStatus(ref dspd);
                // The status must be stored before FormInfo is built, or ParaUpdata has nothing to
                // show.
                Assert.True(DeviceSetup.WaitFor(() => status[0].Status == PackStatus.EndResponse, 5000));

                ProductDspBase dsp = dspd;
                using FormInfo info = new FormInfo(ref dsp);
                info.ParaUpdata();
                ButtonCheck standby = Field<ButtonCheck>(info, "btnStandby");
                Assert.True(standby.Checked);
                Assert.Equal("12.3V", Field<List<Student2>>(info, "chs2")[1].Text1);

                Click(info, "buttonStandby_Click", standby);
                Assert.True(DeviceSetup.WaitFor(() => device.Read(PackDspBase.AddrMute__, 1)[0] == 0, 5000));
            }
            finally
            {
                standIn.Stop();
            }
        }

        [Fact]
        public void ADeviceThatStopsAnsweringEndsInNoResponseAndLeaves()
        {
            uint sn = NewSn();
            StandIn standIn = StartStandIn(null, Dspd(sn));
            ProductDspd dspd;
            try
            {
                dspd = (ProductDspd)Assert.Single(Scan(sn));
            }
            finally
            {
                standIn.Stop();
            }
            List<Pack> status = PackDspd.NewPackStatus(ref dspd);
            Assert.True(DeviceSetup.WaitFor(() => status[0].Status == PackStatus.EndResponse, 5000));
            Assert.Equal(PackError.ErrorNoRes, status[0].Error);
            Assert.True(dspd.Leave);
        }

        /// <summary>
        /// A scan answer with a bad Eor or another UID is refused: no device is made and the pack
        /// keeps waiting; the right answer makes the device.
        /// </summary>
        [Fact]
        public void AReplyWithABadEorOrAnotherUidIsRefused()
        {
            uint sn = NewSn();
            // Never started: Answer is called directly and no socket is opened.
            StandIn standIn = new StandIn(new[] { Dspd(sn) });
            // This replaces the handler a scan may have left, so the device this pack makes is not
            // added to found.
            PublicVar.devices.MessageEvent = (p, cmd, msg) => 0;
            Func<uint, byte[]> ask = uid =>
            {
                List<byte> frame = new List<byte> { 0x02, (byte)'F', (byte)'F', PackDspd.Fixed };
                frame.AddRange(BitConverter.GetBytes(uid));
                foreach (var block in new[] { (Device.AddrIdent1, 50), (Device.AddrIdent2, 50), (Device.AddrSerial, 16), (Device.AddrBuild, 128) })
                {
                    frame.Add((byte)OpCode.Read);
                    frame.AddRange(BitConverter.GetBytes(block.Item1));
                    frame.AddRange(BitConverter.GetBytes((ushort)block.Item2));
                }
                // The Eor covers every byte so far, the leading 0x02 included, and goes before the
                // 0x03 end byte.
                frame.Add(Cacl.Eor(frame, frame.Count));
                frame.Add(0x03);
                return frame.ToArray();
            };
            byte[] request = ask(0x1234);
            Pack pack = new Pack(BuadRateDefine.Rate19200, "Test.Scan", TimeMs.Get(), 0, new List<byte>(request));

            byte[] reply = standIn.Answer(request, 8002, out string line)[0];
            byte[] badEor = (byte[])reply.Clone();
            // The check byte sits just before the trailing 0x03, as ask builds it; XOR with 0x55
            // always changes it, so the Eor test must fail.
            badEor[badEor.Length - 2] ^= 0x55;
            pack.SetResdata(badEor, "127.0.0.1:8002");
            Assert.Equal(PackError.ErrorEor, pack.Error);
            Assert.Equal(PackStatus.Busy, pack.Status);
            Assert.Null(pack.product);

            // The answer is to UID 0x1235, while the pack asked with 0x1234. It stays Busy, so the
            // right reply below still counts.
            pack.SetResdata(standIn.Answer(ask(0x1235), 8002, out line)[0], "127.0.0.1:8002");
            Assert.Equal(PackError.ErrorFixed, pack.Error);
            Assert.Equal(PackStatus.Busy, pack.Status);
            Assert.Null(pack.product);

            pack.SetResdata(reply, "127.0.0.1:8002");
            Assert.Equal(PackStatus.EndResponse, pack.Status);
            Assert.Equal(sn, Assert.IsType<ProductDspd>(pack.product).sn);
        }
    }
}
