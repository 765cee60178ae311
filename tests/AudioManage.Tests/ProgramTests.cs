/*
 * Checks the program's startup and pieces of its device protocol. ProgramTests writes a config
 * that picks the form style, runs the program's entry point on its own STA thread and closes
 * whichever new window opens. ProtocolTests covers building and decoding frames, the EOR and CRC
 * checksums, the FFT, a FIR reset and LinkTurn's byte round trip. Parallel runs are off for the
 * whole assembly, so tests that touch shared static state, such as Application.OpenForms, the
 * device list or files in the base directory, never overlap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WindowsFormsDSP;
using WindowsFormsDSP.Communication;
using CRC = SyveTro.CRC;
using PublicVar = WindowsFormsDSP.PublicVar;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AudioManage.Tests
{
    public class ProgramTests
    {
        [Theory]
        [InlineData(0, typeof(MainForm))]
        [InlineData(1, typeof(MainFormB))]
        public void ProgramOpensTheMainWindowOfTheFormStyle(int style, Type window)
        {
            // The config goes into the base directory and is deleted once the thread has ended or
            // the join has timed out.
            string xml = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AudioManage.xml");
            File.WriteAllText(xml, $"<?xml version=\"1.0\" encoding=\"utf-8\" ?><set><Config><FormStyle>{style}</FormStyle></Config></set>");
            Form shown = null;
            bool visible = false;
            Exception failed = null;
            // Forms left open by earlier tests are recorded so the timer picks out only the window
            // this run creates.
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Thread ui = new Thread(() =>
            {
                // The timer is created on the UI thread, so its Tick runs through the message loop
                // that the entry point starts there, checking for a new form every 500 ms.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 500 };
                timer.Tick += (s, e) =>
                {
                    Form opened = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f));
                    if (opened == null) return;
                    timer.Stop();
                    shown = opened;
                    visible = shown.Visible;
                    // Closing the main window ends the message loop, so the entry point returns
                    // and the thread can finish within the join timeout.
                    shown.Close();
                };
                timer.Start();
                try
                {
                    // Main is invoked with no arguments. An exception thrown inside is kept and
                    // asserted on the test thread, because an assertion on this thread would not
                    // be reported as a test failure.
                    typeof(MainForm).Assembly.EntryPoint.Invoke(null, null);
                }
                catch (Exception ex)
                {
                    failed = ex;
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Waits up to 60 s; false means no window closed and the loop is still running.
            bool ended = ui.Join(60000);
            File.Delete(xml);
            Assert.True(ended);
            Assert.Null(failed);
            Assert.IsType(window, shown);
            Assert.True(visible);
        }
    }

    public class ProtocolTests
    {
        [Fact]
        public void ScanFrameDecodesWithTheOrdersItWasBuiltWith()
        {
            // A loopback UDP helper is started and put in the shared device list. The finally
            // block removes it so later tests see the list as it was.
            HelperUdp loop = new HelperUdp(HardwareEnum.Win32_NetworkAdapter, "test", "127.0.0.1", "255.0.0.0");
            Assert.True(loop.Start());
            PublicVar.devices.list.Add(loop);
            try
            {
                Pack pack = PackDspd.NewPackScanID("127.0.0.1", "127.0.0.1:9");
                Part part = pack.sendPart;
                Assert.Equal(PackError.None, part.error);
                Assert.False(part.Resp);
                Assert.Equal(0, part.ID);
                Assert.Equal(PackDspd.Fixed, part.Fixed);
                // The scan pack holds four read orders whose addresses and counts pair by
                // position: 0x5000000 with 50, 0x5000200 with 50, 0x5000100 with 16 and 0x5000300
                // with 128.
                Assert.Equal(new uint[] { 0x5000000, 0x5000200, 0x5000100, 0x5000300 }, part.Orders.Select(o => o.opAddr));
                Assert.Equal(new ushort[] { 50, 50, 16, 128 }, part.Orders.Select(o => o.nums));
                Assert.All(part.Orders, o => Assert.Equal((byte)OpCode.Read, o.opCode));
                Assert.Equal("127.0.0.1", pack.address);
            }
            finally
            {
                PublicVar.devices.list.Remove(loop);
                loop.Stop();
            }
        }

        [Fact]
        public void EorAndCrcOverKnownBytes()
        {
            // The ASCII digits 1 to 9 are the usual CRC check input. The expected values differ by
            // polynomial and start value.
            byte[] check = System.Text.Encoding.ASCII.GetBytes("123456789");
            Assert.Equal(0x31C3, CRC.CRC16_1021(0, check, 0, 9));
            Assert.Equal(0x29B1, CRC.CRC16_1021(0xFFFF, check, 0, 9));
            Assert.Equal(0x0376E6E7u, CRC.CRC32_04C11DB7(0xFFFFFFFF, check, 0, 9));
            // Eor covers only the first 4 bytes, so 0x99 is left out: 0x02 ^ 0x46 ^ 0x46 ^ 0x4A =
            // 0x48.
            Assert.Equal(0x02 ^ 'F' ^ 'F' ^ 0x4A, Cacl.Eor(new List<byte> { 0x02, (byte)'F', (byte)'F', 0x4A, 0x99 }, 4));
        }

        [Fact]
        public void ReplyFrameKeepsItsDataAndABadEorIsRefused()
        {
            // The two ASCII digits after the first byte decode as ID 7, and the next four bytes as
            // UID 0x04030201 in little-endian order. Each order is an opcode, six more bytes, then
            // only the data the reply carries: two bytes for Read, none for Writ, and 0x34 0x12
            // for RCRC, read as 0x1234.
            List<byte> frame = new List<byte> { 0x1B, (byte)'0', (byte)'7', 0x4B, 1, 2, 3, 4,
                (byte)OpCode.Read, 0, 1, 0, 5, 2, 0, 0xAA, 0xBB,
                (byte)OpCode.Writ, 0, 2, 0, 5, 4, 0,
                (byte)OpCode.RCRC, 0, 3, 0, 5, 8, 0, 0x34, 0x12 };
            // The EOR is taken over every byte so far and placed just before the closing 0x03.
            frame.Add(Cacl.Eor(frame, frame.Count));
            frame.Add(0x03);
            Part part = Part.Decode(frame.ToArray());
            Assert.Equal(PackError.None, part.error);
            Assert.True(part.Resp);
            Assert.Equal(7, part.ID);
            Assert.Equal(0x04030201u, part.UID);
            Assert.Equal(new byte[] { 0xAA, 0xBB }, part.Orders[0].data);
            Assert.Empty(part.Orders[1].data);
            Assert.Equal(0x1234, BitConverter.ToUInt16(part.Orders[2].data, 0));

            // Flipping every bit of the EOR byte, second from the end, must make Decode report
            // ErrorEor.
            frame[frame.Count - 2] ^= 0xFF;
            Assert.Equal(PackError.ErrorEor, Part.Decode(frame.ToArray()).error);
        }

        [Fact]
        public void FftOfADelayedImpulseTurnsByItsDelayAndComesBack()
        {
            // An impulse at index 1 transforms to values of magnitude 1 whose phase turns by π/4
            // per bin. The expected e^(+ikπ/4), for example x[2] = i, fixes the sign convention of
            // the forward pass.
            Complex[] x = new Complex[8];
            for (int i = 0; i < x.Length; i++) x[i] = new Complex(i == 1 ? 1 : 0, 0);
            FirAlgorithm.FFT(x, 8, false);
            for (int k = 0; k < 8; k++)
            {
                Assert.Equal(1, x[k].Modul, 9);
                Assert.Equal(Math.Cos(k * Math.PI / 4), x[k].Real, 9);
                Assert.Equal(Math.Sin(k * Math.PI / 4), x[k].Imag, 9);
            }
            // The inverse pass restores the impulse exactly, so it includes the 1/8 scaling.
            FirAlgorithm.FFT(x, 8, true);
            for (int k = 0; k < 8; k++)
            {
                Assert.Equal(k == 1 ? 1 : 0, x[k].Real, 9);
                Assert.Equal(0, x[k].Imag, 9);
            }
        }

        [Fact]
        public void ResetOfAFirWithoutTapsOnlyClearsEnable()
        {
            Fir fir = new Fir(0) { enable = 1 };
            fir.Reset();
            Assert.Equal(0, fir.enable);
        }

        [Fact]
        public void LinkTurnBytesRoundTrip()
        {
            // Change links two indices within one group: 0 with 2 in OutMid, and 1 with 3 in
            // IntMid.
            LinkTurn link = new LinkTurn(4, 4);
            link.Change(DestGrop.OutMid, true, 0, 2);
            link.Change(DestGrop.IntMid, true, 1, 3);
            LinkTurn back = new LinkTurn(4, 4);
            // GetGroup returns every index linked to the given one, itself included. Index 1 is
            // linked only in IntMid, so after the bytes are read back it stands alone in OutMid.
            back.ArryToData(link.GetBytes());
            Assert.Equal(new[] { 0, 2 }, back.GetGroup(DestGrop.OutMid, 2));
            Assert.Equal(new[] { 1, 3 }, back.GetGroup(DestGrop.IntMid, 1));
            Assert.Equal(new[] { 1 }, back.GetGroup(DestGrop.OutMid, 1));
        }
    }
}
