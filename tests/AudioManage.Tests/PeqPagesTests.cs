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
        public static Stubs.Device Dspp(byte id = 3)
        {
            uint sn = ++serial;
            Stubs.Device device = new Stubs.Device("Dspp", id, "DSPP LA4X", "|DSPPRO|LA4X DSP-PRO|" + sn, sn,
                "1.0.0|0123456789ABCDEF2468ABCD|||HAL version: 1.1.3.0|20200717 19:00:00|target: ARM-F413");
            DsppSchmeArea schme = Scheme();
            DsppParaArea para = Preset(schme);
            device.Write(PackDspp.AddrSchme, schme.arry);
            device.Write(PackDspp.AddrPara_, para.arry);
            device.Write(PackDspp.AddrCache, para.arry.Skip(DsppParaTable.para.addres).ToArray());
            return device;
        }

        /// <summary>
        /// A Dspp() whose scheme also has an environment input (gain, 4 PEQ, 16-tap FIR), as
        /// DsppParaArea lays it out: no low cut.
        /// </summary>
        public static Stubs.Device DsppWithEnvironment()
        {
            DsppSchmeArea schme = Scheme();
            schme.funcList.list.InsertRange(0, new[]
            {
                new FuncRecord(FuncName.IntEnvGain, 1, (ushort)0x7000, (ushort)1),
                new FuncRecord(FuncName.IntEnvPEQ, 1, (ushort)0x7010, (ushort)4),
                new FuncRecord(FuncName.IntEnvFIR, 1, (ushort)0x7040, (ushort)16)
            });
            schme.UpDataToArry();
            DsppParaArea para = Preset(schme);
            Stubs.Device device = Dspp();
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
        /// The device's window as the user opens it: a tile on MainForm's workspace, double-clicked
        /// (MainForm.OpenEntity hosts FormDSP in a tab and joins its messages to the main window).
        /// </summary>
        public static FormDSP Open(ProductDspBase prod, out Form host)
        {
            MainForm main = new MainForm();
            main.Show();
            host = main;
            DeviceEntity tile = Tile(main, prod);
            Call(main, "OpenEntity", tile);
            Pump(() => prod.form != null, 5000);
            return (FormDSP)prod.form;
        }

        public static DeviceEntity Tile(MainForm main, object target)
        {
            Call(main, "AddTile", target, target is ProductBase prod ? prod.TextTwo : ((GroupBass)target).Ident, DeviceEntityStatus.Inited);
            return Work(main).ListBtn.Last();
        }

        /// <summary>
        /// A left click on the workspace at a point, as the mouse gives it.
        /// </summary>
        public static void ClickWork(PictureBoxWork work, System.Drawing.Point at)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0);
            Call(work, "OnMouseDown", e);
            Call(work, "OnMouseClick", e);
            Call(work, "OnMouseUp", e);
        }

        /// <summary>
        /// The centre of a channel's mark at the foot of a tile.
        /// </summary>
        public static System.Drawing.Point ChanMark(PictureBoxWork work, DeviceEntity tile, int chan)
        {
            System.Drawing.Rectangle[] marks = (System.Drawing.Rectangle[])Call(work, "getChanRectangle", tile.Rect);
            return new System.Drawing.Point(marks[chan].X + marks[chan].Width / 2, marks[chan].Y + marks[chan].Height / 2);
        }

        public static System.Drawing.Point Middle(DeviceEntity tile)
        {
            return new System.Drawing.Point(tile.Rect.X + 20, tile.Rect.Y + 5);
        }

        public static PictureBoxWork Work(MainForm main)
        {
            return (PictureBoxWork)Field(main, "pictureBox");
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
            // The scheme is the first tab; the user goes back to it for the next block.
            All<TabControl>(form).First().SelectedIndex = 0;
            ButtonMode button = All<ButtonMode>(form).First(b => b.Func == func && b.Chan == chan);
            int count = All<T>(form).Count();
            button.PerformClick();
            Assert.True(Pump(() => All<T>(form).Count() > count, 5000), "the scheme button opened no page");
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

        /// <summary>
        /// Clicks a button as the user does: its tab is brought to the front first.
        /// </summary>
        public static void Click(Button button)
        {
            for (Control c = button; c != null; c = c.Parent)
            {
                if (c is TabPage tab && tab.Parent is TabControl tabs)
                {
                    tabs.SelectedTab = tab;
                }
            }
            Pump(() => false, 50);
            button.PerformClick();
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
            Click(Ctl<Button>(page, "btn_fcode"));
            ListBox types = Ctl<ListBox>(page, "listBox_code");
            types.SelectedIndex = types.Items.IndexOf(FilterName.GetName(FilterCode.Peaking_));
            Type(Ctl<SyveTro.PanelBtnUion>(page, "panelFreq"), "1000");
            Type(Ctl<SyveTro.PanelBtnUion>(page, "panelQSlp"), "2");
            Type(Ctl<SyveTro.PanelBtnUion>(page, "panelGain"), "-6");
            if (para.FtArry[2].enable == 0)
            {
                Click(Ctl<Button>(page, "btn_enable"));
            }
            Filter ft = para.FtArry[2];
            Assert.Equal((ushort)PEQcode.Peaking, ft.code);
            Assert.Equal(new float[] { 1000, 2, -6 }, new[] { ft.f0, ft.q, ft.gain });
            Assert.Equal(1, ft.enable);
            AssertCache(device, ft.Addr, ft.GetBytes());

            Type(Ctl<SyveTro.PanelBtnUion>(page, "panelAv__"), "-3");
            Type(Ctl<SyveTro.PanelBtnUion>(page, "panelDelS"), "2");
            Click(Ctl<Button>(page, "btnMute"));
            Click(Ctl<Button>(page, "btnPhase"));
            Click(Ctl<Button>(page, "btnBypass"));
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
                    host.Dispose();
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
                    host.Dispose();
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
                    host.Dispose();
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
                    host.Dispose();
                }
            });
        }

        /// <summary>
        /// Copy on output 1's page, paste on output 3's: output 3 takes output 1's filters and
        /// gain, on the device too (the paste button is enabled by the copy).
        /// </summary>
        [Fact]
        public void CopyAndPasteCarryAChannelToAnother()
        {
            PeqSetup.RunUi(() =>
            {
                using (PeqSetup.Session s = PeqSetup.Scan(PeqSetup.Dspp()))
                {
                    ProductDspp prod = (ProductDspp)s.Found[0];
                    Stubs.Device device = s.Device(prod);
                    FormDSP form = PeqSetup.Open(prod, out Form host);
                    ModePara mode = prod.paraArea.modePara;
                    FormPEQOutPut one = PeqSetup.Jump<FormPEQOutPut>(form, ButtonFuncCode.OutPut, 1);
                    PeqSetup.EditFilterAndGain(one, mode.OutPutPart[0], device);
                    FormPEQOutPut three = PeqSetup.Jump<FormPEQOutPut>(form, ButtonFuncCode.OutPut, 3);
                    Button paste = PeqSetup.Ctl<Button>(three, "btnPast");
                    Assert.False(paste.Enabled);
                    PeqSetup.Click(PeqSetup.Ctl<Button>(one, "btnCopy"));
                    Assert.True(PeqSetup.Pump(() => paste.Enabled, 3000));
                    PeqSetup.Click(paste);
                    ChanPara target = mode.OutPutPart[2];
                    // The paste lays the enabled filters out first.
                    Assert.Equal(mode.OutPutPart[0].FtArry[2].GetBytes(), target.FtArry[0].GetBytes());
                    Assert.Equal(mode.OutPutPart[0].gain.GetBytes(), target.gain.GetBytes());
                    PeqSetup.AssertCache(device, target.FtArry[0].Addr, target.FtArry[0].GetBytes());
                    PeqSetup.AssertCache(device, target.gain.Addr, target.gain.GetBytes());
                    host.Dispose();
                }
            });
        }

        /// <summary>
        /// FIR settings of an output: Apply in FormFirSet sends PEQ_FTRC, and the page writes the
        /// taps to the device.
        /// </summary>
        [Fact]
        public void FirSettingsApplyWritesTheTaps()
        {
            PeqSetup.RunUi(() =>
            {
                using (PeqSetup.Session s = PeqSetup.Scan(PeqSetup.Dspp()))
                {
                    ProductDspp prod = (ProductDspp)s.Found[0];
                    Stubs.Device device = s.Device(prod);
                    FormDSP form = PeqSetup.Open(prod, out Form host);
                    FormPEQOutPut page = PeqSetup.Jump<FormPEQOutPut>(form, ButtonFuncCode.OutPut, 2);
                    Fir fir = prod.paraArea.modePara.OutPutPart[1].fir;
                    PeqSetup.Call(page, "ButtonFilter_Click", fir == null ? -1 : prod.paraArea.modePara.OutPutPart[1].CountFt + 2);
                    PeqSetup.Click(PeqSetup.Ctl<Button>(page, "btnFIRImpt"));
                    FormFirSet set = PeqSetup.Ctl<FormFirSet>(page, "formFirSet");
                    double[] taps = Enumerable.Range(0, fir.Count).Select(i => i == 3 ? 0.5 : i == 4 ? 0.25 : 0.0).ToArray();
                    ((List<Fir>)PeqSetup.Field(set, "Firs"))[0].SetHnDsp(taps);
                    PeqSetup.Call(set, "PanelFir_Click", PeqSetup.Field(set, "panelFir0"), EventArgs.Empty);
                    PeqSetup.Click(PeqSetup.Ctl<Button>(set, "btnApply"));
                    Assert.Equal(taps, fir.HnDsp);
                    PeqSetup.AssertCache(device, fir.Addr + 2, fir.HnGetBytes());
                    set.Close();
                    host.Dispose();
                }
            });
        }

        /// <summary>
        /// View axes set on one page reach every open page (through the main window); a curve
        /// option ticked in FormViewOption changes the page's view of that channel.
        /// </summary>
        [Fact]
        public void ViewAxesReachEveryPageAndOptionsTheirChannel()
        {
            PeqSetup.RunUi(() =>
            {
                using (PeqSetup.Session s = PeqSetup.Scan(PeqSetup.Dspp()))
                {
                    ProductDspp prod = (ProductDspp)s.Found[0];
                    FormDSP form = PeqSetup.Open(prod, out Form host);
                    FormPEQOutPut output = PeqSetup.Jump<FormPEQOutPut>(form, ButtonFuncCode.OutPut, 1);
                    FormPEQIntPut input = PeqSetup.Jump<FormPEQIntPut>(form, ButtonFuncCode.IntMid, 1);
                    PeqSetup.Click(PeqSetup.Ctl<Button>(output, "btnViewSet"));
                    FormViewSet view = PeqSetup.Ctl<FormViewSet>(output, "formViewSet");
                    PeqSetup.Ctl<NumericUpDown>(view, "numGainMax").Value = 12;
                    PeqSetup.Ctl<NumericUpDown>(view, "numGainMin").Value = -24;
                    PeqSetup.Ctl<NumericUpDown>(view, "numFrequMin").Value = 50;
                    PeqSetup.Ctl<NumericUpDown>(view, "numFrequMax").Value = 10000;
                    PeqSetup.Click(PeqSetup.Ctl<Button>(view, "btnOK"));
                    foreach (FormPEQ page in new FormPEQ[] { output, input })
                    {
                        SyveTro.PictureBoxFilter pw = PeqSetup.Ctl<SyveTro.PictureBoxFilter>(page, "pw");
                        Assert.True(PeqSetup.Pump(() => pw.AxisMax == 10000, 3000));
                        Assert.Equal(new float[] { 12, -24, 50 }, new float[] { pw.YLMax, pw.YLMin, pw.AxisMin });
                    }

                    PeqSetup.Click(PeqSetup.Ctl<Button>(output, "btnViewOption"));
                    FormViewOption option = PeqSetup.Ctl<FormViewOption>(output, "formViewOption");
                    CheckBox gain2 = PeqSetup.All<CheckBox>(option).First(c => c.TabIndex == 1 * 6 + 2);
                    bool before = output.eo.everyone[1].AvGain_;
                    gain2.Checked = !gain2.Checked;
                    PeqSetup.Call(option, "checkBox_Click", gain2, EventArgs.Empty);
                    Assert.NotEqual(before, output.eo.everyone[1].AvGain_);
                    host.Dispose();
                }
            });
        }

        /// <summary>Two scanned DSP-PROs on the main window's workspace.</summary>
        static void OnWorkspace(Action<PeqSetup.Session, MainForm, PictureBoxWork, ProductDspp, ProductDspp> body)
        {
            PeqSetup.RunUi(() =>
            {
                using (PeqSetup.Session s = PeqSetup.Scan(PeqSetup.Dspp(3), PeqSetup.Dspp(4)))
                {
                    MainForm main = new MainForm();
                    main.Show();
                    body(s, main, PeqSetup.Work(main), (ProductDspp)s.Found[0], (ProductDspp)s.Found[1]);
                    main.Dispose();
                }
            });
        }

        /// <summary>
        /// An output group on the workspace: the group tile selected, output 1 of one device and
        /// output 2 of another clicked into it, the group window opened; an edit typed there is
        /// made on both devices' channels and reaches both devices.
        /// </summary>
        [Fact]
        public void GroupEditReachesEachLinkedDevice()
        {
            OnWorkspace((s, main, work, a, b) =>
            {
                DeviceEntity tileA = PeqSetup.Tile(main, a);
                DeviceEntity tileB = PeqSetup.Tile(main, b);
                GroupOut group = new GroupOut();
                PeqSetup.Call(main, "AddGroup", group);
                DeviceEntity tileG = work.ListBtn.Last();

                PeqSetup.ClickWork(work, PeqSetup.Middle(tileG));
                Assert.True(work.GroupSelectChan);
                PeqSetup.ClickWork(work, PeqSetup.ChanMark(work, tileA, 0));
                PeqSetup.ClickWork(work, PeqSetup.ChanMark(work, tileB, 1));
                Assert.Equal(new[] { 1u, 2u }, group.link.Select(l => l.chanFlag));
                Assert.Equal(new ProductDspBase[] { a, b }, group.link.Select(l => l.prod));

                PeqSetup.Call(main, "OpenEntity", tileG);
                FormGroupOutPut page = (FormGroupOutPut)group.form;
                PeqSetup.Type(PeqSetup.Ctl<SyveTro.PanelBtnUion>(page, "panelAv__"), "-4");
                PeqSetup.Call(page, "ButtonFilter_Click", 1);
                PeqSetup.Type(PeqSetup.Ctl<SyveTro.PanelBtnUion>(page, "panelFreq"), "250");
                PeqSetup.Type(PeqSetup.Ctl<SyveTro.PanelBtnUion>(page, "panelGain"), "3");
                foreach ((ProductDspp prod, int chan) in new[] { (a, 0), (b, 1) })
                {
                    OutPutPara para = prod.paraArea.modePara.OutPutPart[chan];
                    Assert.Equal(-4f, para.gain.gain);
                    Assert.Equal(new float[] { 250, 3 }, new[] { para.FtArry[1].f0, para.FtArry[1].gain });
                    PeqSetup.AssertCache(s.Device(prod), para.gain.Addr, para.gain.GetBytes());
                    PeqSetup.AssertCache(s.Device(prod), para.FtArry[1].Addr, para.FtArry[1].GetBytes());
                }
                Assert.Equal(0f, a.paraArea.modePara.OutPutPart[1].gain.gain);
                Assert.Equal(0f, b.paraArea.modePara.OutPutPart[0].gain.gain);
            });
        }

        /// <summary>
        /// A controller's mark clicked with another controller selected ties the two; the mark
        /// stays on the tile, and clicked while a group is selected it binds nothing and the group
        /// stays selected.
        /// </summary>
        [Fact]
        public void AControllerMarkClickedWhileAGroupIsSelectedBindsNothing()
        {
            OnWorkspace((s, main, work, a, b) =>
            {
                DeviceEntity tileC1 = PeqSetup.Tile(main, new ProductCCnD { mac = 0x0A01 });
                DeviceEntity tileC2 = PeqSetup.Tile(main, new ProductCCnD { mac = 0x0A02 });
                PeqSetup.Call(main, "AddGroup", new GroupOut());
                DeviceEntity tileG = work.ListBtn.Last();
                PeqSetup.ClickWork(work, PeqSetup.Middle(tileC1));
                PeqSetup.ClickWork(work, PeqSetup.ChanMark(work, tileC2, 0));
                Assert.Equal(1u, tileC2.ChanFlag);
                Assert.Equal(new[] { tileC2.Target }, ((ProductCCnD)tileC1.Target).alisArea.link.Where(l => l.prod != null).Select(l => l.prod));

                PeqSetup.ClickWork(work, PeqSetup.Middle(tileG));
                Assert.True(work.GroupSelectChan);
                Assert.Equal(1u, tileC2.EnabFlag);
                PeqSetup.ClickWork(work, PeqSetup.ChanMark(work, tileC2, 0));
                Assert.Equal(1u, tileC2.ChanFlag);
                Assert.Equal(new[] { tileG }, work.ListBtn.Where(t => t.Select));
                Assert.Empty(((GroupOut)tileG.Target).link);
            });
        }

        /// <summary>
        /// An output pre group's Reset sets the contour of each linked channel back too.
        /// </summary>
        [Fact]
        public void AGroupPreResetReachesTheContourOfEachLinkedDevice()
        {
            OnWorkspace((s, main, work, a, b) =>
            {
                DeviceEntity tileA = PeqSetup.Tile(main, a);
                DeviceEntity tileB = PeqSetup.Tile(main, b);
                GroupPre group = new GroupPre();
                PeqSetup.Call(main, "AddGroup", group);
                DeviceEntity tileG = work.ListBtn.Last();
                PeqSetup.ClickWork(work, PeqSetup.Middle(tileG));
                PeqSetup.ClickWork(work, PeqSetup.ChanMark(work, tileA, 1));
                PeqSetup.ClickWork(work, PeqSetup.ChanMark(work, tileB, 1));
                PeqSetup.Call(main, "OpenEntity", tileG);
                FormGroupOutPre page = (FormGroupOutPre)group.form;
                foreach (ProductDspp prod in new[] { a, b }) prod.paraArea.modePara.OutPrePart[1].Contour.gain = 3;
                group.prePara.Contour.gain = 3;
                PeqSetup.Call(page, "BtnReset_Click", null, EventArgs.Empty);
                Assert.Equal(0f, a.paraArea.modePara.OutPrePart[1].Contour.gain);
                Assert.Equal(0f, b.paraArea.modePara.OutPrePart[1].Contour.gain);
            });
        }

        /// <summary>
        /// A group opened by a double click while a joined device's window is open asks first;
        /// answered Yes, that window goes and makes no more status reads.
        /// </summary>
        [Fact]
        public void OpeningAGroupEndsTheStatusReadsOfTheDeviceWindowsItCloses()
        {
            OnWorkspace((s, main, work, a, b) =>
            {
                DeviceEntity tileA = PeqSetup.Tile(main, a);
                PeqSetup.Call(main, "AddGroup", new GroupOut());
                DeviceEntity tileG = work.ListBtn.Last();
                PeqSetup.ClickWork(work, PeqSetup.Middle(tileG));
                PeqSetup.ClickWork(work, PeqSetup.ChanMark(work, tileA, 0));
                PeqSetup.Call(main, "OpenEntity", tileA);
                FormDSP form = (FormDSP)a.form;
                Assert.True(PeqSetup.Pump(() => PeqSetup.Field(form, "statusPacks") != null, 5000));

                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 2, PeqSetup.Middle(tileG).X, PeqSetup.Middle(tileG).Y, 0);
                using (Modals modals = new Modals())
                {
                    PeqSetup.Call(work, "OnMouseDown", e);
                    PeqSetup.Call(work, "OnMouseDoubleClick", e);
                    Assert.Single(modals.Boxes);
                }
                Assert.True(form.IsDisposed);
                object reads = PeqSetup.Field(form, "statusPacks");
                PeqSetup.Pump(() => false, 2500);
                Assert.Same(reads, PeqSetup.Field(form, "statusPacks"));
            });
        }

        /// <summary>
        /// A preset manager opened after one device was taken offline and the other has gone (its
        /// window's status reads get no answer) lists neither; a scan that finds the offline one
        /// again lists it again, and once the gone one's tile is removed and it answers again, a
        /// scan gives it a new tile that is read and listed.
        /// </summary>
        [Fact]
        public void OnlyOnlineDevicesArePresetManagerTargets()
        {
            OnWorkspace((s, main, work, a, b) =>
            {
                // A scan finds the device of a serial as a new tile, which is then read.
                ProductBase ScanFinds(uint serial, string who)
                {
                    new HelperScan(s.Loop, null);
                    ProductBase found = null;
                    Assert.True(PeqSetup.Pump(() => (found = work.ListBtn.Select(t => t.Target as ProductBase).FirstOrDefault(p => p?.sn == serial)) != null),
                        "the scan did not find " + who + " again");
                    Assert.True(PeqSetup.Pump(() => found.IsInited), who + " was not read again");
                    return found;
                }
                uint sn = a.sn;
                PeqSetup.Call(main, "ToVirtual", PeqSetup.Tile(main, a));
                ProductBase again = ScanFinds(sn, "A");
                DeviceEntity tileB = PeqSetup.Tile(main, b);
                PeqSetup.Call(main, "OpenEntity", tileB);
                s.StandIn.Stop();
                Assert.True(PeqSetup.Pump(() => b.Leave), "B did not leave");
                PeqSetup.Call(main, "MenuPresetManager_Click", null, EventArgs.Empty);
                object manager = PeqSetup.Field(main, "formPresetManger");
                PeqSetup.Ctl<ComboBox>(manager, "cbDevice").SelectedIndex = 7;
                IEnumerable<string> Targets() => PeqSetup.Ctl<DataGridView>(manager, "dataGridViewDevice").Rows
                    .Cast<DataGridViewRow>().Select(r => (string)r.Cells[3].Value);
                Assert.Equal(new[] { again.SID.ToString() },
                    new[] { a, b, again }.Select(p => p.SID.ToString()).Intersect(Targets()));

                PeqSetup.Call(main, "RemoveEntity", tileB);
                s.StandIn.Start();
                Assert.Contains(ScanFinds(b.sn, "the removed B").SID.ToString(), Targets());
            });
        }

        /// <summary>
        /// An input group holding input 1 of device A and two output groups: a click on A's output 1
        /// with the second output group selected moves it there from the first, a further click
        /// takes it out of that group; the input group keeps A's input 1 throughout, and the second
        /// group's next edit reaches B only.
        /// </summary>
        [Fact]
        public void UnbindLeavesTheSelectedGroupOnly()
        {
            OnWorkspace((s, main, work, a, b) =>
            {
                DeviceEntity tileA = PeqSetup.Tile(main, a);
                DeviceEntity tileB = PeqSetup.Tile(main, b);
                GroupBass[] groups = { new GroupInt(), new GroupOut(), new GroupOut() };
                foreach (GroupBass group in groups)
                {
                    PeqSetup.Call(main, "AddGroup", group);
                    PeqSetup.ClickWork(work, PeqSetup.Middle(work.ListBtn.Last()));
                    PeqSetup.ClickWork(work, PeqSetup.ChanMark(work, tileA, 0));
                }
                PeqSetup.ClickWork(work, PeqSetup.ChanMark(work, tileB, 0));
                Assert.Equal(new[] { 1, 0, 2 }, groups.Select(g => g.link.Count));
                PeqSetup.ClickWork(work, PeqSetup.ChanMark(work, tileA, 0));
                Assert.Equal(new ProductDspBase[] { a }, groups[0].link.Select(l => l.prod));
                Assert.Equal(new ProductDspBase[] { b }, groups[2].link.Select(l => l.prod));

                PeqSetup.Call(main, "OpenEntity", work.ListBtn.Last());
                PeqSetup.Type(PeqSetup.Ctl<SyveTro.PanelBtnUion>(groups[2].form, "panelAv__"), "-4");
                Assert.Equal(-4f, b.paraArea.modePara.OutPutPart[0].gain.gain);
                Assert.Equal(0f, a.paraArea.modePara.OutPutPart[0].gain.gain);
            });
        }

        /// <summary>
        /// The coefficient words a DSP-D gets for a peaking filter of 1 kHz, Q 1.41, +6 dB at 48
        /// kHz: the cookbook biquad b0 b1 b2 -a1 -a2 (a0 = 1), each as 5.23 fixed point in 28
        /// bits, at the filter's registers (the unit's address plus 5 per filter).
        /// </summary>
        [Fact]
        public void PeakingFilterGivesItsBiquadWordsAtItsRegisters()
        {
            ProductDspd prod = new ProductDspd();
            prod.paraArea.funcList.list.Add(new FuncRecord(FuncName.OutputGain, 1, (ushort)0x20, (ushort)1));
            prod.paraArea.funcList.list.Add(new FuncRecord(FuncName.OutputPEQ, 1, (ushort)0x40, (ushort)8));
            prod.paraArea.InitFromAddrList();
            Filter ft = prod.paraArea.modePara.OutPutPart[0].FtArry[3];
            ft.enable = 1;
            ft.code = (ushort)PEQcode.Peaking;
            ft.f0 = 1000;
            ft.q = 1.41f;
            ft.gain = 6;
            DspAlgorithm.CalcAB(ft, prod.SampleRate);
            prod.UpdataFilter(DestGrop.OutMid, 0, 0, 3);

            double A = Math.Pow(10, 6 / 40.0), w0 = 2 * Math.PI * 1000 / 48000;
            double alpha = Math.Sin(w0) / (2 * 1.41), a0 = 1 + alpha / A;
            double[] coef = { (1 + alpha * A) / a0, -2 * Math.Cos(w0) / a0, (1 - alpha * A) / a0, 2 * Math.Cos(w0) / a0, -(1 - alpha / A) / a0 };
            for (int i = 0; i < 5; i++)
            {
                int word = prod.paraArea.GetParameterInt(0x40 + 3 * 5 + i);
                int expected = (int)((uint)(coef[i] * (1 << 23)) & 0x0FFFFFFF);
                Assert.InRange(word, expected - 1, expected + 1);
            }
            // b0 = 1.03158 is 0x840ABE in 5.23.
            Assert.InRange(prod.paraArea.GetParameterInt(0x40 + 15), 0x840ABD, 0x840ABF);
        }

        /// <summary>
        /// A DSP-PRO environment channel has no low cut and an output pre channel without FIR no
        /// contour or factor: a paste into them still sets the filters.
        /// </summary>
        [Fact]
        public void PasteIntoChannelsWithoutOptionalPartsSetsTheFilters()
        {
            DsppParaArea a = new DsppParaArea { funcList = new FuncList() };
            a.funcList.list.Add(new FuncRecord(FuncName.IntEnvGain, 1, (ushort)0x10, (ushort)1));
            a.funcList.list.Add(new FuncRecord(FuncName.IntEnvPEQ, 1, (ushort)0x20, (ushort)4));
            a.funcList.list.Add(new FuncRecord(FuncName.IntEnvFIR, 1, (ushort)0x40, (ushort)16));
            a.funcList.list.Add(new FuncRecord(FuncName.OutPreGain, 1, (ushort)0x60, (ushort)1));
            a.funcList.list.Add(new FuncRecord(FuncName.OutPrePEQ, 1, (ushort)0x70, (ushort)4));
            a.funcList.list.Add(new FuncRecord(FuncName.OutputGain, 1, (ushort)0x90, (ushort)1));
            a.InitFromAddrList();
            EnvPara env = a.modePara.IntEnvPart[0];
            EnvPara file = new EnvPara { GainType = GainType.GainBypass, CountFt = 4, FdArry = FirDescribe.Default_x5(), LowCut = new FilterHLC2(0), fir = new Fir(16) };
            file.FtArry[0].f0 = 250;
            env.SetGainAndPEQ(file, out string tips, out string errr);
            Assert.Equal(250f, env.FtArry[0].f0);
            Assert.NotNull(env.Clone());
            OutPrePara pre = a.modePara.OutPrePart[0];
            OutPrePara copy = (OutPrePara)pre.Clone();
            copy.FtArry[0].f0 = 250;
            pre.SetPEQ(copy, out tips, out errr);
            Assert.Equal(250f, pre.FtArry[0].f0);
        }

        /// <summary>
        /// A device taken offline from its tile's menu is a virtual device (no io): its pages
        /// still edit it, and nothing reaches the device.
        /// </summary>
        [Fact]
        public void OfflineDeviceIsEditedWithoutSending()
        {
            PeqSetup.RunUi(() =>
            {
                using (PeqSetup.Session s = PeqSetup.Scan(PeqSetup.Dspp()))
                {
                    ProductDspp prod = (ProductDspp)s.Found[0];
                    Stubs.Device device = s.Device(prod);
                    MainForm main = new MainForm();
                    main.Show();
                    DeviceEntity tile = PeqSetup.Tile(main, prod);
                    PeqSetup.Call(main, "ToVirtual", tile);
                    Assert.Null(prod.io);
                    PeqSetup.Call(main, "OpenEntity", tile);
                    FormPEQOutPut page = PeqSetup.Jump<FormPEQOutPut>((FormDSP)prod.form, ButtonFuncCode.OutPut, 1);
                    OutPutPara para = prod.paraArea.modePara.OutPutPart[0];
                    byte[] before = PeqSetup.Cache(device, para.gain.Addr, para.gain.Length);
                    PeqSetup.Type(PeqSetup.Ctl<SyveTro.PanelBtnUion>(page, "panelAv__"), "-5");
                    PeqSetup.Call(page, "ButtonFilter_Click", 0);
                    PeqSetup.Type(PeqSetup.Ctl<SyveTro.PanelBtnUion>(page, "panelFreq"), "400");
                    PeqSetup.Pump(() => false, 500);
                    Assert.Equal(-5f, para.gain.gain);
                    Assert.Equal(400f, para.FtArry[0].f0);
                    Assert.Equal(before, PeqSetup.Cache(device, para.gain.Addr, para.gain.Length));
                    Assert.NotEqual(para.gain.GetBytes(), before);
                    main.Dispose();
                }
            });
        }

        /// <summary>
        /// Shows a main window with prod's tile and a new environment group tile, joins prod's
        /// first channel to the group by clicks and opens the group's page.
        /// </summary>
        static GroupEnv OpenEnvironmentGroup(ProductDspBase prod, out MainForm main)
        {
            main = new MainForm();
            main.Show();
            PictureBoxWork work = PeqSetup.Work(main);
            DeviceEntity tile = PeqSetup.Tile(main, prod);
            GroupEnv group = new GroupEnv();
            PeqSetup.Call(main, "AddGroup", group);
            DeviceEntity tileG = work.ListBtn.Last();
            PeqSetup.ClickWork(work, PeqSetup.Middle(tileG));
            PeqSetup.ClickWork(work, PeqSetup.ChanMark(work, tile, 0));
            Assert.Equal(new ProductDspBase[] { prod }, group.link.Select(l => l.prod));
            PeqSetup.Call(main, "OpenEntity", tileG);
            return group;
        }

        /// <summary>
        /// An environment group holding input 1 of a DSP-T: the low cut picked on the group page
        /// and a frequency typed for it is made on the input and reaches the device.
        /// </summary>
        [Fact]
        public void AnEnvironmentGroupSetsTheLowCutFrequency()
        {
            PeqSetup.RunUi(() =>
            {
                using (PeqSetup.Session s = PeqSetup.Scan(DeviceSetup.Dspt()))
                {
                    ProductDspt prod = (ProductDspt)s.Found[0];
                    GroupEnv group = OpenEnvironmentGroup(prod, out MainForm main);
                    FormGroupIntEnv page = (FormGroupIntEnv)group.form;
                    EnvPara para = prod.paraArea.modePara.IntEnvPart[0];
                    PeqSetup.Call(page, "ButtonFilter_Click", para.CountFt + para.CountFD);
                    PeqSetup.Type(PeqSetup.Ctl<SyveTro.PanelBtnUion>(page, "panelFreq"), "200");
                    Assert.Equal(200f, group.envPara.LowCut.f0);
                    Assert.Equal(200f, para.LowCut.f0);
                    uint addr = PackDspt.AddrFuncs + ((uint)DestGrop.IntEnv << 16) + ((uint)DestFunc.HLC << 12);
                    byte[] bytes = para.LowCut.GetBytes();
                    Assert.True(PeqSetup.Pump(() => s.Device(prod).Read(addr, bytes.Length).SequenceEqual(bytes), 5000));
                    main.Dispose();
                }
            });
        }

        /// <summary>
        /// A frequency typed on a DSP-T environment page for the low cut goes to the linked pages
        /// with the index of that slot as the other setters give it: past the tone filters, -1 for
        /// the first shaped filter and on, so -1 - CountFD for the low cut.
        /// </summary>
        [Fact]
        public void EnvironmentFrequencyGoesOutWithTheSlotOfItsFilter()
        {
            PeqSetup.RunUi(() =>
            {
                using (PeqSetup.Session s = PeqSetup.Scan(DeviceSetup.Dspt()))
                {
                    ProductDspt prod = (ProductDspt)s.Found[0];
                    FormDSP form = PeqSetup.Open(prod, out Form host);
                    FormPEQIntEnv page = PeqSetup.Jump<FormPEQIntEnv>(form, ButtonFuncCode.IntEnv, 1);
                    EnvPara para = prod.paraArea.modePara.IntEnvPart[0];
                    List<int> slots = new List<int>();
                    UserBaseMsgEvent relay = page.MessageEvent;
                    page.MessageEvent = (p, cmd, msg) =>
                    {
                        if (cmd == MSG_TYPE.PEQ_FTF0)
                        {
                            lock (slots)
                            {
                                slots.Add(((ThreeValueMessage<int, int, float>)msg).value2);
                            }
                        }
                        return relay(p, cmd, msg);
                    };
                    PeqSetup.Call(page, "ButtonFilter_Click", para.CountFt + para.CountFD);
                    PeqSetup.Type(PeqSetup.Ctl<SyveTro.PanelBtnUion>(page, "panelFreq"), "200");
                    Assert.Equal(200f, para.LowCut.f0);
                    Assert.True(PeqSetup.Pump(() => { lock (slots) { return slots.Count == 1; } }, 5000));
                    Assert.Equal(new[] { -1 - para.CountFD }, slots);
                    host.Dispose();
                }
            });
        }

        /// <summary>
        /// DSP-T environment inputs 1 and 2 linked: a frequency typed for a filter on input 1's
        /// page is made on input 2's, and input 2's page shows it.
        /// </summary>
        [Fact]
        public void LinkedEnvironmentPageShowsTheFrequencyOfTheOther()
        {
            PeqSetup.RunUi(() =>
            {
                using (PeqSetup.Session s = PeqSetup.Scan(DeviceSetup.Dspt()))
                {
                    ProductDspt prod = (ProductDspt)s.Found[0];
                    FormDSP form = PeqSetup.Open(prod, out Form host);
                    prod.Link.Change(DestGrop.IntEnv, true, 0, 1);
                    FormPEQIntEnv one = PeqSetup.Jump<FormPEQIntEnv>(form, ButtonFuncCode.IntEnv, 1);
                    PeqSetup.Call(one, "ButtonFilter_Click", 0);
                    PeqSetup.Type(PeqSetup.Ctl<SyveTro.PanelBtnUion>(one, "panelFreq"), "500");
                    Filter linked = prod.paraArea.modePara.IntEnvPart[1].FtArry[0];
                    Assert.True(PeqSetup.Pump(() => linked.f0 == 500, 5000));
                    FormPEQIntEnv two = PeqSetup.All<FormPEQIntEnv>(form).First(f => f != one);
                    Assert.Equal(0, PeqSetup.Field(two, "TimeIndex"));
                    Assert.Equal(500f, PeqSetup.Ctl<SyveTro.PanelBtnUion>(two, "panelFreq").Value);
                    host.Dispose();
                }
            });
        }

        /// <summary>
        /// A DSP-PRO whose scheme has an environment input (no low cut there): its page opens
        /// with a button per filter, takes a Reset, and takes a frequency typed for a filter. A
        /// DSP-PRO preset holds no environment blocks, so no device address is checked.
        /// </summary>
        [Fact]
        public void DsppEnvironmentPageOpensResetsAndEdits()
        {
            PeqSetup.RunUi(() =>
            {
                using (PeqSetup.Session s = PeqSetup.Scan(PeqSetup.DsppWithEnvironment()))
                {
                    ProductDspp prod = (ProductDspp)s.Found[0];
                    FormDSP form = PeqSetup.Open(prod, out Form host);
                    FormPEQIntEnv page = PeqSetup.Jump<FormPEQIntEnv>(form, ButtonFuncCode.IntEnv, 1);
                    EnvPara para = prod.paraArea.modePara.IntEnvPart[0];
                    Assert.Null(para.LowCut);
                    Assert.Equal(para.CountFt + para.CountFD, PeqSetup.Ctl<SyveTro.PanelFilter>(page, "panelFilter").CountBt);
                    para.FtArry[0].f0 = 63;
                    PeqSetup.Click(PeqSetup.Ctl<Button>(page, "btnReset"));
                    Assert.Equal(32f, para.FtArry[0].f0);
                    PeqSetup.Call(page, "ButtonFilter_Click", 1);
                    PeqSetup.Type(PeqSetup.Ctl<SyveTro.PanelBtnUion>(page, "panelFreq"), "400");
                    Assert.Equal(400f, para.FtArry[1].f0);
                    host.Dispose();
                }
            });
        }

        /// <summary>
        /// An environment group holding the environment input of a DSP-PRO (no low cut there):
        /// the group page opens, takes a Reset, and a frequency typed there reaches the member's
        /// parameters (the DSP-PRO preset holds no environment blocks to check on the device).
        /// </summary>
        [Fact]
        public void ADsppEnvironmentGroupOpensResetsAndEdits()
        {
            PeqSetup.RunUi(() =>
            {
                using (PeqSetup.Session s = PeqSetup.Scan(PeqSetup.DsppWithEnvironment()))
                {
                    ProductDspp prod = (ProductDspp)s.Found[0];
                    GroupEnv group = OpenEnvironmentGroup(prod, out MainForm main);
                    FormGroupIntEnv page = (FormGroupIntEnv)group.form;
                    EnvPara para = prod.paraArea.modePara.IntEnvPart[0];
                    Assert.Equal(para.CountFt + para.CountFD, PeqSetup.Ctl<SyveTro.PanelFilter>(page, "panelFilter").CountBt);
                    group.envPara.FtArry[0].f0 = 63;
                    PeqSetup.Call(page, "BtnReset_Click", null, EventArgs.Empty);
                    Assert.Equal(32f, group.envPara.FtArry[0].f0);
                    PeqSetup.Call(page, "ButtonFilter_Click", 1);
                    PeqSetup.Type(PeqSetup.Ctl<SyveTro.PanelBtnUion>(page, "panelFreq"), "400");
                    Assert.Equal(400f, para.FtArry[1].f0);
                    main.Dispose();
                }
            });
        }
    }
}
