using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WindowsFormsDSP;
using WindowsFormsDSP.Communication;
using PublicVar = WindowsFormsDSP.PublicVar;

namespace AudioManage.Tests
{
    /// <summary>
    /// How a test gets a device to edit, as the program gets it: the main window on its own UI
    /// thread, a device stand-in on 127.0.0.1 and a loopback adapter that scans it (the scan sees
    /// the device, MainForm adds its tile and reads it with PROD_INIT), or a virtual device made
    /// as the menu makes one from the preset store (Store). Open then opens the device window as a
    /// double-click on the tile does. A stand-in device only holds its identity, so Dspp, Dspd and
    /// Dspt below also put a scheme and preset 0 into its store, and DsptRows makes the store rows of
    /// an offline DSP-T: the images are built by the program's own area classes (a function list
    /// naming the input and output cells, serialised by UpDataToArry), with the device state the
    /// read needs (additional parameters, the edit cache holding the running preset; the status
    /// with the slot counts is the stand-in's own).
    /// </summary>
    public sealed class DeviceSetup : IDisposable
    {
        private static int nextSn = 20000;

        public readonly Stubs.Device Device;
        public MainForm Main { get; private set; }
        private readonly Stubs.StandIn standIn;
        private readonly StreamWriter log;
        private readonly HelperUdp loop;
        private readonly Thread ui;
        private Control keeper;
        private readonly string xml = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AudioManage.xml");
        private readonly bool xmlThere;
        private string storeDir;

        /// <summary>
        /// Starts the main window and, for a device, the stand-in playing it (waiting while another
        /// process holds the ports).
        /// </summary>
        public DeviceSetup(Stubs.Device device = null)
        {
            Device = device;
            xmlThere = File.Exists(xml);
            PublicVar.ScanAddress = "127.0.0.1";
            // Mono's file dialogs open in the desktop folder, which they list on a thread of their
            // own, and refuse to work where it is missing: they get a small folder.
            string desktop = Path.Combine(Path.GetTempPath(), "AudioManage.Tests.Desktop");
            Directory.CreateDirectory(desktop);
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            // As Program.Main: the preset store beside the exe is opened before the window.
            WindowsFormsDSP.SQLite.PresetFiles.Check(AppDomain.CurrentDomain.BaseDirectory, "AudioManage.db");
            PresetFiles.Check(AppDomain.CurrentDomain.BaseDirectory, "AudioManage.db");
            using (ManualResetEventSlim ready = new ManualResetEventSlim())
            {
                ui = new Thread(() =>
                {
                    Main = new MainForm();
                    // A handle of this thread's own outlives the window: Dispose ends the loop through it.
                    keeper = new Control();
                    IntPtr handle = keeper.Handle;
                    ready.Set();
                    Application.Run(Main);
                });
                ui.SetApartmentState(ApartmentState.STA);
                ui.IsBackground = true;
                ui.Start();
                ready.Wait();
            }
            if (device == null)
            {
                return;
            }
            // STANDIN_LOG names a file that gets the stand-in's line per request.
            string file = Environment.GetEnvironmentVariable("STANDIN_LOG");
            log = file == null ? null : new StreamWriter(file, true) { AutoFlush = true };
            standIn = new Stubs.StandIn(new[] { device }, log);
            for (int i = 0; ; i++)
            {
                try
                {
                    standIn.Start();
                    break;
                }
                catch (SocketException) when (i < 120)
                {
                    standIn.Stop();
                    Thread.Sleep(1000);
                }
            }
            loop = new HelperUdp(HardwareEnum.Win32_NetworkAdapter, "loopback", "127.0.0.1", "255.0.0.0");
            loop.Start();
            PublicVar.devices.list.Insert(0, loop);
        }

        public void Dispose()
        {
            try
            {
                OnUi(() => Main.Close());
            }
            catch (Exception)
            {
                // The window was already gone.
            }
            // The products finish what they send before the adapter goes.
            foreach (ProductBase prod in PublicVar.products.GetSerial(Device?.Sn.ToString() ?? "-"))
            {
                WaitFor(() => (PublicVar.devices.FindPack(prod.io, prod as ProductDspBase)?.Count ?? 0) == 0, 10000);
            }
            // A window that stays open would keep its UI thread reading the display, which the
            // next test's windows share: its loop is ended.
            if (!ui.Join(10000))
            {
                // Mono posts a loop's quit message to its window, and drops it once that window is
                // gone (as after a dialog shown from a posted call): it is posted to the keeper.
                Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
                typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI")
                    .GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null)
                    .Invoke(null, new object[] { keeper.Handle, Enum.ToObject(msg, 0x12), IntPtr.Zero, IntPtr.Zero });
                ui.Join(10000);
            }
            if (loop != null)
            {
                loop.Stop();
                PublicVar.devices.list.Remove(loop);
            }
            standIn?.Stop();
            log?.Dispose();
            if (storeDir != null)
            {
                WindowsFormsDSP.SQLite.PresetFiles.Check(AppDomain.CurrentDomain.BaseDirectory, "AudioManage.db");
                PresetFiles.Check(AppDomain.CurrentDomain.BaseDirectory, "AudioManage.db");
                Directory.Delete(storeDir, true);
            }
            if (!xmlThere)
            {
                File.Delete(xml);
            }
        }

        #region 设备
        private static uint NewSn()
        {
            return (uint)Interlocked.Increment(ref nextSn);
        }

        /// <summary>
        /// A function list record: unit count of a block at a DSP word address.
        /// </summary>
        private static FuncRecord Rec(FuncName func, int chan, int addr, int unit)
        {
            return new FuncRecord(func, chan, (ushort)addr, (ushort)unit);
        }

        private static void Write(Stubs.Device device, uint addr, byte[] data)
        {
            device.Write(addr, data);
        }

        /// <summary>
        /// A DSP-PRO (LA4X unless model names another, firmware 1.0.0 unless version does; blank,
        /// with its identity and state alone, unless scheme) with a 4-in 4-out scheme: input select and noise threshold, input
        /// calibration, four inputs (5 PEQ, delay), an NxM router, four outputs (8 PEQ, delay,
        /// RMS limiter with its two filters, peak limiter, damping); preset 0 made on it is the
        /// running preset (the stand-in's default two presets usable).
        /// </summary>
        public static Stubs.Device Dspp(bool scheme = true, string model = "LA4X", string version = "1.0.0")
        {
            uint sn = NewSn();
            Stubs.Device device = new Stubs.Device("Dspp", 3, "DSPP " + model, "|DSPPRO|" + model + " DSP-PRO|" + sn, sn,
                version + "|0123456789ABCDEF2468ABCD|||HAL version: 1.1.3.0|20200717 19:00:00|target: ARM-F413");
            if (scheme)
            {
                DsppParaArea para = DsppPreset(DsppScheme());
                Write(device, PackDspp.AddrSchme, DsppScheme().arry);
                Write(device, PackDspp.AddrPara_, para.arry);
                Write(device, PackDspp.AddrCache, para.arry.Skip(DsppParaTable.para.addres).ToArray());
            }
            AdditionalParameters additional = new AdditionalParameters();
            additional.UpDataToArry();
            Write(device, PackDspp.AddrAddit, additional.array);
            return device;
        }

        /// <summary>
        /// Preset 0 of the DSP-PRO scheme: the parameter area laid out on its function list.
        /// </summary>
        public static DsppParaArea DsppPreset(DsppSchmeArea sch)
        {
            DsppParaArea para = new DsppParaArea();
            para.SetIdent();
            para.funcList = sch.funcList;
            para.InitFromAddrList();
            para.InitFromDM0(sch);
            para.UpDataToArry();
            return para;
        }

        /// <summary>
        /// The three store rows of a DSP-T design as FormSQLiteDspp takes them (name.schme,
        /// name.preset, name.envr): inputs environment inputs (gain, 5 PEQ, 32-tap FIR), four
        /// outputs (gain, 8 PEQ, delay, RMS and peak limiters), the input mixer and the output
        /// router that carries the output mode.
        /// </summary>
        public static KeyValuePair<string, byte[]>[] DsptRows(string name, int inputs)
        {
            DsppSchmeArea sch = new DsppSchmeArea();
            sch.SetIdent();
            List<FuncRecord> list = sch.funcList.list;
            for (int i = 1; i <= inputs; i++)
            {
                list.Add(Rec(FuncName.IntEnvGain, i, 10 * i, 1));
                list.Add(Rec(FuncName.IntEnvPEQ, i, 100 + 10 * i, 5));
                list.Add(Rec(FuncName.IntEnvFIR, i, 200 + 40 * i, 32));
            }
            for (int i = 1; i <= 4; i++)
            {
                int b = 400 + 100 * i;
                list.Add(Rec(FuncName.OutputGain, i, b, 1));
                list.Add(Rec(FuncName.OutputPEQ, i, b + 1, 8));
                list.Add(Rec(FuncName.OutputDelay, i, b + 50, 960));
                list.Add(Rec(FuncName.RmsCompress0C, i, b + 60, 1));
                list.Add(Rec(FuncName.PeakCompress, i, b + 70, 1));
            }
            list.Add(Rec(FuncName.MixerNxM, 0, 1000, 4 * inputs));
            list.Add(Rec(FuncName.MixerNxM, 1, 1100, 16));
            sch.UpDataToArry();
            DsptParaArea para = new DsptParaArea();
            para.SetIdent();
            para.funcList = sch.funcList;
            para.InitFromAddrList();
            para.InitFromDM0(sch);
            para.UpDataToArry();
            DsptEnvrArea envr = new DsptEnvrArea();
            envr.IntEnvPart = para.modePara.IntEnvPart;
            envr.UpDataToArry();
            return new[]
            {
                new KeyValuePair<string, byte[]>(name + ".schme", sch.arry),
                new KeyValuePair<string, byte[]>(name + ".preset", para.arry),
                new KeyValuePair<string, byte[]>(name + ".envr", envr.arry)
            };
        }

        /// <summary>
        /// A DSP-T DigiMod3004 (blank, with its identity and state alone, unless scheme) holding the
        /// 2-input design of DsptRows where PackDspt reads it: the scheme, preset 0 (the running one,
        /// its body in the edit cache, slot can_use_para_num + 1, from offset 0) and the environment
        /// in slot 0 and in the running slot can_use_envr_num + 1, by the slot counts of the
        /// stand-in's status block.
        /// </summary>
        public static Stubs.Device Dspt(bool scheme = true)
        {
            uint sn = NewSn();
            Stubs.Device device = new Stubs.Device("Dspt", 2, "DSPT DigiMod3004", "|DSPT|DigiMod3004PFC4 DSP-T|" + sn, sn,
                "1.0.0|0123456789ABCDEF2468ABCD|||HAL version: 1.1.3.0|20200717 19:00:00|target: ARM-F413");
            if (scheme)
            {
                KeyValuePair<string, byte[]>[] rows = DsptRows("DSPT 2IN-4OUT", 2);
                byte[] para = rows[1].Value;
                byte[] envr = rows[2].Value;
                StateDspt state = DsptState(device);
                Write(device, PackDspt.AddrSchme, rows[0].Value);
                Write(device, PackDspt.AddrPara_, para);
                Write(device, PackDspt.AddrPara_ + (uint)DsptParaArea.Size * (state.can_use_para_num + 1u), para.Skip(DsppParaTable.para.addres).ToArray());
                Write(device, PackDspt.AddrEnvr_, envr);
                Write(device, PackDspt.AddrEnvr_ + (uint)DsptEnvrArea.Size * (state.can_use_envr_num + 1u), envr);
            }
            AdditionalParameters additional = new AdditionalParameters();
            additional.UpDataToArry();
            Write(device, PackDspt.AddrAddit, additional.array);
            return device;
        }

        /// <summary>
        /// A DSP-T's status block in its store, as the program reads it.
        /// </summary>
        public static StateDspt DsptState(Stubs.Device device)
        {
            int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(StateDspt));
            return (StateDspt)Converter.BytesToStruct(device.Read(PackDspBase.AddrStatus, size), size, typeof(StateDspt));
        }

        /// <summary>
        /// A DSP-D DigiMod3004 whose preset 0 (the running one, in its edit cache too) is a LiteMod
        /// Mini preset of the version that has a parameter set: one input (5 PEQ, delay), the AB
        /// mixer, three outputs (8 PEQ, delay, RMS and peak limiters, damping).
        /// </summary>
        public static Stubs.Device Dspd()
        {
            uint sn = NewSn();
            Stubs.Device device = new Stubs.Device("Dspd", 1, "DSPD DigiMod3004", "|DSPD|DigiMod 3004 PFC4 DSP-D|" + sn, sn,
                "1.0.0|0123456789ABCDEF2468ABCD|||HAL version: 1.1.3.0|20200717 19:00:00|target: ARM-F413");
            DspdParaArea para = DspdPreset();
            Write(device, PackDspd.AddrPara_, para.arry);
            Write(device, PackDspd.AddrCache, para.arry.Skip(DspdStorageTable.para.addres).Take(DspdStorageTable.para.length).ToArray());
            return device;
        }

        public static DspdParaArea DspdPreset()
        {
            DspdParaArea para = new DspdParaArea();
            para.SetIdent();
            para.name0 = "AP v1.0.0.3";
            para.name1 = "Garsalin|LiteMod-SeriesMini|";
            List<FuncRecord> list = para.funcList.list;
            list.Add(Rec(FuncName.IntputGain, 1, 10, 1));
            list.Add(Rec(FuncName.IntputPEQ, 1, 11, 5));
            list.Add(Rec(FuncName.MixerA, 0, 40, 2));
            list.Add(Rec(FuncName.MixerB, 0, 42, 2));
            for (int i = 1; i <= 3; i++)
            {
                int b = 100 + 100 * i;
                list.Add(Rec(FuncName.OutputGain, i, b, 1));
                list.Add(Rec(FuncName.OutputPEQ, i, b + 1, 8));
                list.Add(Rec(FuncName.OutputDelay, i, b + 50, 4801));
                list.Add(Rec(FuncName.RmsCompress0C, i, b + 60, 1));
                list.Add(Rec(FuncName.PeakCompress, i, b + 70, 1));
                list.Add(Rec(FuncName.Damp, i, b + 90, 1));
            }
            para.InitFromAddrList();
            para.UpDataToArry();
            return para;
        }

        /// <summary>
        /// The DSP-PRO scheme of Dspp(): its function list (DSP addresses in steps the cells fit
        /// in) and no DSP images.
        /// </summary>
        public static DsppSchmeArea DsppScheme()
        {
            DsppSchmeArea sch = new DsppSchmeArea();
            sch.SetIdent();
            List<FuncRecord> list = sch.funcList.list;
            list.Add(Rec(FuncName.SignalSelect, 0, 10, 1));
            list.Add(Rec(FuncName.NoiseLimit, 0, 11, 1));
            for (int i = 1; i <= 4; i++)
            {
                list.Add(Rec(FuncName.CalibrationLevel, i, 20 + i, 1));
                list.Add(Rec(FuncName.IntputGain, i, 100 + i, 1));
                list.Add(Rec(FuncName.IntputPEQ, i, 200 + 50 * i, 5));
                list.Add(Rec(FuncName.IntputDelay, i, 500 + i, 9600));
            }
            list.Add(Rec(FuncName.MixerNxM, 0, 600, 16));
            for (int i = 1; i <= 4; i++)
            {
                int b = 1000 + 200 * i;
                list.Add(Rec(FuncName.OutputGain, i, b, 1));
                list.Add(Rec(FuncName.OutputPEQ, i, b + 10, 8));
                list.Add(Rec(FuncName.OutputDelay, i, b + 100, 9600));
                list.Add(Rec(FuncName.FRmsLimiterAPEQ, i, b + 110, 2));
                list.Add(Rec(FuncName.RmsCompress0C, i, b + 130, 1));
                list.Add(Rec(FuncName.PeakCompress, i, b + 150, 1));
                list.Add(Rec(FuncName.Damp, i, b + 190, 1));
            }
            sch.UpDataToArry();
            return sch;
        }
        #endregion

        #region 程序
        /// <summary>
        /// Runs f on the UI thread of the main window and returns its result; a UI thread that
        /// does not get to it within a minute fails the test.
        /// </summary>
        public T OnUi<T>(Func<T> f)
        {
            IAsyncResult call = Main.BeginInvoke(f);
            Assert(call.AsyncWaitHandle.WaitOne(60000), "the UI thread is stuck");
            return (T)Main.EndInvoke(call);
        }

        public void OnUi(Action a)
        {
            OnUi(() =>
            {
                a();
                return 0;
            });
        }

        /// <summary>
        /// Polls until done holds, at most ms milliseconds; true when it held.
        /// </summary>
        public static bool WaitFor(Func<bool> done, int ms = 60000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>
        /// Scans the loopback adapter and waits until the stand-in device is found (the main
        /// window then reads it).
        /// </summary>
        public T Found<T>() where T : ProductDspBase
        {
            new HelperScan(loop, null);
            T prod = null;
            Assert(WaitFor(() => (prod = PublicVar.products.GetSerial(Device.Sn.ToString()).OfType<T>().FirstOrDefault()) != null),
                "the device was not found");
            return prod;
        }

        /// <summary>
        /// Scans the loopback adapter and waits until the stand-in device is found and read.
        /// </summary>
        public T Scan<T>() where T : ProductDspBase
        {
            T prod = Found<T>();
            Assert(WaitFor(() => prod.IsInited && (PublicVar.devices.FindPack(prod.io, prod)?.Count ?? 0) == 0), "the device was not read");
            return prod;
        }

        /// <summary>
        /// The tiles of the workspace.
        /// </summary>
        public List<DeviceEntity> Tiles
        {
            get { return ((PictureBoxWork)typeof(MainForm).GetField("pictureBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Main)).ListBtn; }
        }

        private DeviceEntity Tile(object target)
        {
            return Tiles.Find(t => t.Target == target);
        }

        /// <summary>
        /// Opens the window of a device as a double-click on its tile does.
        /// </summary>
        public FormDSP Open(ProductDspBase prod)
        {
            return OnUi(() =>
            {
                typeof(MainForm).GetMethod("OpenEntity", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Main, new[] { Tile(prod) });
                return prod.form as FormDSP;
            });
        }

        /// <summary>
        /// Opens the window of a controller as a double-click on its tile does.
        /// </summary>
        public FormCCnD Open(ProductCCnD prod)
        {
            return OnUi(() =>
            {
                typeof(MainForm).GetMethod("OpenEntity", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Main, new[] { Tile(prod) });
                return (FormCCnD)prod.form;
            });
        }

        /// <summary>
        /// A fresh copy of the shipped preset store that holds files, added as FormSQLiteDspp adds
        /// them (Tools > SQLite); the shipped store is opened again on Dispose.
        /// </summary>
        public void Store(params KeyValuePair<string, byte[]>[] files)
        {
            string dir = Path.Combine(Path.GetTempPath(), "DeviceSetup.Store." + Device?.Sn) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AudioManage.db"), dir + "AudioManage.db", true);
            WindowsFormsDSP.SQLite.PresetFiles.Check(dir, "AudioManage.db");
            PresetFiles.Check(dir, "AudioManage.db");
            storeDir = dir;
            OnUi(() =>
            {
                FormSQLiteDspp sqlite = new FormSQLiteDspp();
                foreach (KeyValuePair<string, byte[]> file in files)
                {
                    File.WriteAllBytes(dir + file.Key, file.Value);
                    typeof(FormSQLiteDspp).GetMethod("AddOneFile", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sqlite, new object[] { dir, file.Key });
                }
                sqlite.Dispose();
            });
        }

        /// <summary>
        /// An offline device of a kind, as the menu makes one.
        /// </summary>
        public ProductDspBase Virtual(DspClass type)
        {
            return OnUi(() =>
            {
                ProductDspBase before = LastTile();
                typeof(MainForm).GetMethod("AddVirtual", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Main, new object[] { type });
                ProductDspBase prod = LastTile();
                return prod == before ? null : prod;
            });
        }

        private ProductDspBase LastTile()
        {
            return Tiles.LastOrDefault()?.Target as ProductDspBase;
        }

        /// <summary>
        /// Waits for a message box (a product shows them on its own thread), answers it and
        /// returns its text.
        /// </summary>
        public string Answer(DialogResult result, int ms = 60000)
        {
            Form box = null;
            Assert(WaitFor(() => (box = OnUi(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().DeclaringType == typeof(MessageBox)))) != null, ms),
                "no message box: " + OnUi(() => string.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().FullName + "/" + f.Text))));
            string text = box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)).FirstOrDefault(t => !string.IsNullOrEmpty(t) && t != box.Text);
            box.Invoke(new Action(() =>
            {
                IButtonControl button = result == DialogResult.OK || result == DialogResult.Yes ? box.AcceptButton : box.CancelButton;
                if (button != null)
                {
                    button.PerformClick();
                }
                else
                {
                    box.DialogResult = result;
                }
            }));
            Assert(WaitFor(() => OnUi(() => !Application.OpenForms.Cast<Form>().Contains(box))), "the message box stays");
            return text;
        }

        /// <summary>
        /// Runs open on the UI thread, waits for the file dialog it opens in the folder of path
        /// and types path into it, as the user picks a file.
        /// </summary>
        public void FileDialog(Action open, string path)
        {
            Form dialog = null;
            Modals.LastFolder(path);
            Main.BeginInvoke(open);
            Assert(WaitFor(() => (dialog = OnUi(() => Application.OpenForms.Cast<Form>()
                .FirstOrDefault(f => f.Visible && f.GetType().FullName.Contains("CommonDialog")))) != null), "no file dialog");
            Assert(WaitFor(() => OnUi(() => Modals.Listed(dialog))), "the file dialog lists its folder");
            Main.BeginInvoke(new Action(() =>
            {
                // The dialog is in the file's folder: its name alone is typed, which fits the box
                // (a longer text scrolls it, and Mono's scroll waits for an X event that another
                // UI thread of the tests may take).
                dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = Path.GetFileName(path);
                ((Button)dialog.AcceptButton).PerformClick();
            }));
            Assert(WaitFor(() => OnUi(() => !Application.OpenForms.Cast<Form>().Contains(dialog))), "the file dialog stays");
        }

        private static void Assert(bool ok, string what)
        {
            if (!ok)
            {
                throw new Xunit.Sdk.XunitException(what);
            }
        }
        #endregion
    }
}
