using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WindowsFormsDSP;
using WindowsFormsDSP.Communication;
using WindowsFormsDSP.UserMessage;
using PublicVar = WindowsFormsDSP.PublicVar;
using Xunit;

namespace AudioManage.Tests
{
    /// <summary>
    /// A DSP-PRO device with a scheme and a preset, as the program itself lays them out: the scheme
    /// area's function list names the blocks (2 inputs, 4 pre-outputs and 4 outputs with PEQs,
    /// delays and FIRs, a 2x4 mixer), the parameter area is built from it by the area's own
    /// InitFromAddrList and serialised by UpDataToArry, and both go into the stand-in's store at
    /// the addresses PackDspp reads them from (scheme, preset 0 and the running cache).
    /// </summary>
    internal static class PeqSetup
    {
        private static uint serial = 7100;

        public static DsppSchmeArea Scheme()
        {
            DsppSchmeArea schme = new DsppSchmeArea();
            schme.SetIdent();
            List<FuncRecord> list = schme.funcList.list;
            ushort addr = 0x0100;
            void Add(FuncName func, int ch, ushort unit)
            {
                list.Add(new FuncRecord(func, ch, addr, unit));
                addr += (ushort)Math.Max(unit, (ushort)1);
            }
            for (int ch = 1; ch <= 2; ch++)
            {
                Add(FuncName.IntputGain, ch, 1);
                Add(FuncName.IntputPEQ, ch, 8);
                Add(FuncName.IntputDelay, ch, 960);
            }
            for (int ch = 1; ch <= 4; ch++)
            {
                Add(FuncName.OutPreGain, ch, 1);
                Add(FuncName.OutPrePEQ, ch, 5);
                Add(FuncName.OutPreFIR, ch, 64);
                Add(FuncName.OutPreDelay, ch, 960);
                Add(FuncName.OutputGain, ch, 1);
                Add(FuncName.OutputPEQ, ch, 8);
                Add(FuncName.OutputFIR, ch, 64);
                Add(FuncName.OutputDelay, ch, 4800);
            }
            Add(FuncName.MixerNxM, 0, 8);
            schme.UpDataToArry();
            return schme;
        }

        public static DsppParaArea Preset(DsppSchmeArea schme)
        {
            DsppParaArea para = new DsppParaArea();
            para.SetIdent();
            para.funcList = schme.funcList;
            para.InitFromAddrList();
            para.InitFromDM0(schme);
            para.UpDataToArry();
            return para;
        }

        /// <summary>
        /// A DSP-PRO LA4X on the stand-in's bus ID 3 holding the scheme and preset 0; every call
        /// gives another serial, so the scan reports it as a new device.
        /// </summary>
        public static Stubs.Device Dspp()
        {
            uint sn = ++serial;
            Stubs.Device device = new Stubs.Device("Dspp", 3, "DSPP LA4X", "|DSPPRO|LA4X DSP-PRO|" + sn, sn,
                "1.0.0|0123456789ABCDEF2468ABCD|||HAL version: 1.1.3.0|20200717 19:00:00|target: ARM-F413");
            DsppSchmeArea schme = Scheme();
            DsppParaArea para = Preset(schme);
            device.Write(PackDspp.AddrSchme, schme.arry);
            device.Write(PackDspp.AddrPara_, para.arry);
            device.Write(PackDspp.AddrCache, para.arry.Skip(DsppParaTable.para.addres).ToArray());
            return device;
        }

        /// <summary>
        /// Runs body on an STA thread that pumps messages, the way the program's windows run.
        /// </summary>
        public static void RunUi(Action body)
        {
            Exception failed = null;
            Thread ui = new Thread(() =>
            {
                try
                {
                    body();
                }
                catch (Exception e)
                {
                    failed = e;
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(180000), "UI thread timed out");
            if (failed != null)
            {
                throw new Exception("on the UI thread", failed);
            }
        }

        /// <summary>
        /// Pumps the UI thread's messages until done holds or the time is up.
        /// </summary>
        public static bool Pump(Func<bool> done, int ms = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (done())
                {
                    return true;
                }
                Thread.Sleep(10);
            }
            return done();
        }

        /// <summary>
        /// Starts the stand-in with these devices (retrying while another process holds the
        /// ports), opens the loopback adapter and scans it as MainForm does; returns the products
        /// found, read by PROD_INIT. Stop the returned session when done.
        /// </summary>
        public static Session Scan(params Stubs.Device[] devices)
        {
            // The preset store, opened as Program.Main opens it.
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            Assert.Null(WindowsFormsDSP.SQLite.PresetFiles.Check(directory, "AudioManage.db"));
            Assert.Null(WindowsFormsDSP.PresetFiles.Check(directory, "AudioManage.db"));
            Session s = new Session();
            s.StandIn = new Stubs.StandIn(devices, Console.Out);
            for (int i = 0; ; i++)
            {
                try
                {
                    s.StandIn.Start();
                    break;
                }
                catch (System.Net.Sockets.SocketException) when (i < 120)
                {
                    Thread.Sleep(1000);
                }
            }
            PublicVar.ScanAddress = "127.0.0.1";
            s.Loop = new HelperUdp(HardwareEnum.Win32_NetworkAdapter, "test", "127.0.0.1", "255.0.0.0");
            Assert.True(s.Loop.Start());
            PublicVar.devices.list.Add(s.Loop);
            PublicVar.devices.MessageEvent = (p, cmd, msg) =>
            {
                if (cmd == MSG_TYPE.PROD_NEW && msg is OneValueMessage<ProductBase> m)
                {
                    lock (s.Found)
                    {
                        s.Found.Add(m.value);
                    }
                }
                return 0;
            };
            new HelperScan(s.Loop, null);
            Assert.True(Pump(() => { lock (s.Found) { return s.Found.Count >= devices.Length; } }), "scan found no device");
            foreach (ProductBase prod in s.Found)
            {
                prod.MessageProcess(new P2P(MsgSource.Main), MSG_TYPE.PROD_INIT, null);
            }
            Assert.True(Pump(() => s.Found.All(p => p.IsInited), 60000), "PROD_INIT did not end");
            return s;
        }

        public class Session : IDisposable
        {
            public Stubs.StandIn StandIn;
            public HelperUdp Loop;
            public readonly List<ProductBase> Found = new List<ProductBase>();

            public Stubs.Device Device(ProductBase prod)
            {
                return StandIn.Devices.First(d => d.Sn == prod.sn);
            }

            public void Dispose()
            {
                PublicVar.devices.MessageEvent = null;
                PublicVar.devices.list.Remove(Loop);
                Loop?.Stop();
                StandIn?.Stop();
            }
        }

        /// <summary>
        /// A device window as MainForm opens it: FormDSP in a tab of a shown window.
        /// </summary>
        public static FormDSP Open(ProductDspBase prod, out Form host)
        {
            host = new Form();
            host.Size = new System.Drawing.Size(1280, 800);
            TabControl tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;
            host.Controls.Add(tabs);
            host.Show();
            TabPage page = new TabPage("device");
            tabs.TabPages.Add(page);
            FormDSP form = new FormDSP(ref prod);
            prod.form = form;
            form.TopLevel = false;
            form.Dock = DockStyle.Fill;
            page.Controls.Add(form);
            form.Show();
            return form;
        }

        public static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T t)
                {
                    yield return t;
                }
                foreach (T inner in All<T>(c))
                {
                    yield return inner;
                }
            }
        }

        /// <summary>
        /// Clicks the scheme page's button of a block and channel (1-based, as the buttons count)
        /// and gives the page it opened.
        /// </summary>
        public static T Jump<T>(FormDSP form, ButtonFuncCode func, int chan) where T : Form
        {
            ButtonMode button = All<ButtonMode>(form).First(b => b.Func == func && b.Chan == chan);
            button.PerformClick();
            Pump(() => All<T>(form).Any(), 5000);
            return All<T>(form).Last();
        }


        /// <summary>
        /// Types text into a value panel and presses Enter, as a user edits a value.
        /// </summary>
        public static void Type(SyveTro.PanelBtnUion panel, string text)
        {
            TextBox box = (TextBox)Field(panel, "textbx");
            box.Text = text;
            Call(panel, "TextBox_KeyDown", box, new KeyEventArgs(Keys.Return));
            Pump(() => false, 50);
        }

        public static T Ctl<T>(object page, string name)
        {
            return (T)Field(page, name);
        }

        /// <summary>
        /// The bytes of a block of the running parameters on the device: a DSP-PRO keeps them in
        /// its cache, at the block's offset in the parameter area less the 256-byte head.
        /// </summary>
        public static byte[] Cache(Stubs.Device device, int addr, int count)
        {
            return device.Read((uint)(PackDspp.AddrCache + addr - DsppParaTable.para.addres), count);
        }

        /// <summary>
        /// Waits until the device holds these bytes for the block (the pages send after a delay).
        /// </summary>
        public static void AssertCache(Stubs.Device device, int addr, byte[] expected)
        {
            Pump(() => Cache(device, addr, expected.Length).SequenceEqual(expected), 5000);
            Assert.Equal(expected, Cache(device, addr, expected.Length));
        }


        /// <summary>
        /// On a channel page: filter 3 made a 1000 Hz, Q 2, -6 dB peaking filter and enabled, the
        /// channel gain -3 dB, delay 2 ms, muted, inverted and bypassed, all typed or clicked; the
        /// device's cache then holds the blocks' new bytes.
        /// </summary>
        public static void EditFilterAndGain(FormPEQ page, ChanPara para, Stubs.Device device)
        {
            Call(page, "ButtonFilter_Click", 2);
            Ctl<Button>(page, "btn_fcode").PerformClick();
            ListBox types = Ctl<ListBox>(page, "listBox_code");
            types.SelectedIndex = types.Items.IndexOf(FilterName.GetName(FilterCode.Peaking_));
            Type(Ctl<SyveTro.PanelBtnUion>(page, "panelFreq"), "1000");
            Type(Ctl<SyveTro.PanelBtnUion>(page, "panelQSlp"), "2");
            Type(Ctl<SyveTro.PanelBtnUion>(page, "panelGain"), "-6");
            if (para.FtArry[2].enable == 0)
            {
                Ctl<Button>(page, "btn_enable").PerformClick();
            }
            Filter ft = para.FtArry[2];
            Assert.Equal((ushort)PEQcode.Peaking, ft.code);
            Assert.Equal(new float[] { 1000, 2, -6 }, new[] { ft.f0, ft.q, ft.gain });
            Assert.Equal(1, ft.enable);
            AssertCache(device, ft.Addr, ft.GetBytes());

            Type(Ctl<SyveTro.PanelBtnUion>(page, "panelAv__"), "-3");
            Type(Ctl<SyveTro.PanelBtnUion>(page, "panelDelS"), "2");
            Ctl<Button>(page, "btnMute").PerformClick();
            Ctl<Button>(page, "btnPhase").PerformClick();
            Ctl<Button>(page, "btnBypass").PerformClick();
            GainBypass gain = (GainBypass)para.gain;
            Assert.Equal(-3f, gain.gain);
            Assert.Equal(0.002f, gain.delay, 6);
            Assert.Equal(new byte[] { 1, 1, 1 }, new[] { gain.mute, gain.phase, gain.bypass });
            AssertCache(device, gain.Addr, gain.GetBytes());
        }

        public static object Field(object target, string name)
        {
            Type type = target.GetType();
            while (type != null)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return field.GetValue(target);
                }
                type = type.BaseType;
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static object Call(object target, string name, params object[] args)
        {
            Type type = target.GetType();
            while (type != null)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                if (method != null)
                {
                    return method.Invoke(target, args);
                }
                type = type.BaseType;
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }
    }

    public class PeqPagesTests
    {
        [Fact]
        public void OutputPageEditsReachTheDevice()
        {
            PeqSetup.RunUi(() =>
            {
                using (PeqSetup.Session s = PeqSetup.Scan(PeqSetup.Dspp()))
                {
                    ProductDspp prod = (ProductDspp)s.Found[0];
                    Stubs.Device device = s.Device(prod);
                    FormDSP form = PeqSetup.Open(prod, out Form host);
                    FormPEQOutPut page = PeqSetup.Jump<FormPEQOutPut>(form, ButtonFuncCode.OutPut, 2);
                    OutPutPara para = prod.paraArea.modePara.OutPutPart[1];

                    PeqSetup.EditFilterAndGain(page, para, device);
                    host.Close();
                }
            });
        }

        [Fact]
        public void InputPageEditsReachTheDevice()
        {
            PeqSetup.RunUi(() =>
            {
                using (PeqSetup.Session s = PeqSetup.Scan(PeqSetup.Dspp()))
                {
                    ProductDspp prod = (ProductDspp)s.Found[0];
                    FormDSP form = PeqSetup.Open(prod, out Form host);
                    FormPEQIntPut page = PeqSetup.Jump<FormPEQIntPut>(form, ButtonFuncCode.IntMid, 2);
                    PeqSetup.EditFilterAndGain(page, prod.paraArea.modePara.IntPutPart[1], s.Device(prod));
                    host.Close();
                }
            });
        }

        [Fact]
        public void OutputPrePageEditsReachTheDevice()
        {
            PeqSetup.RunUi(() =>
            {
                using (PeqSetup.Session s = PeqSetup.Scan(PeqSetup.Dspp()))
                {
                    ProductDspp prod = (ProductDspp)s.Found[0];
                    FormDSP form = PeqSetup.Open(prod, out Form host);
                    FormPEQOutPre page = PeqSetup.Jump<FormPEQOutPre>(form, ButtonFuncCode.OutPre, 3);
                    PeqSetup.EditFilterAndGain(page, prod.paraArea.modePara.OutPrePart[2], s.Device(prod));
                    host.Close();
                }
            });
        }

        /// <summary>
        /// Output 1 linked with output 2 (as FormLink sets the device's link table): an edit typed
        /// on output 1's page is made on output 2 as well, on the device too, and on nothing else.
        /// </summary>
        [Fact]
        public void LinkedOutputsTakeTheEditOfEither()
        {
            PeqSetup.RunUi(() =>
            {
                using (PeqSetup.Session s = PeqSetup.Scan(PeqSetup.Dspp()))
                {
                    ProductDspp prod = (ProductDspp)s.Found[0];
                    Stubs.Device device = s.Device(prod);
                    FormDSP form = PeqSetup.Open(prod, out Form host);
                    prod.Link.Change(DestGrop.OutMid, true, 0, 1);
                    FormPEQOutPut page = PeqSetup.Jump<FormPEQOutPut>(form, ButtonFuncCode.OutPut, 1);
                    ModePara mode = prod.paraArea.modePara;
                    PeqSetup.EditFilterAndGain(page, mode.OutPutPart[0], device);
                    ChanPara linked = mode.OutPutPart[1];
                    PeqSetup.Pump(() => linked.FtArry[2].gain == -6 && linked.gain.mute == 1, 5000);
                    Assert.Equal(mode.OutPutPart[0].FtArry[2].GetBytes(), linked.FtArry[2].GetBytes());
                    Assert.Equal(mode.OutPutPart[0].gain.GetBytes(), linked.gain.GetBytes());
                    PeqSetup.AssertCache(device, linked.FtArry[2].Addr, linked.FtArry[2].GetBytes());
                    PeqSetup.AssertCache(device, linked.gain.Addr, linked.gain.GetBytes());
                    Assert.Equal(0f, mode.OutPutPart[2].FtArry[2].gain);
                    Assert.Equal(0, mode.OutPutPart[2].gain.mute);
                    host.Close();
                }
            });
        }
    }
}
