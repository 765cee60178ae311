/*
 * Drives the program's device windows the way a user would and then checks the device memory for
 * the result. Helpers find controls by type in the window tree and read private fields and
 * protected On* handlers through reflection. Every call that touches a control runs on the UI
 * thread through s.OnUi, and every check on device memory polls through DeviceSetup.WaitFor,
 * because writes reach the device after the click returns. Each test builds its own DeviceSetup in
 * a using block. Tests that change a static PublicVar flag save it first and restore it in
 * finally, so the flag does not carry over into later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WindowsFormsDSP;
using WindowsFormsDSP.Communication;
using SyveTro;
using Xunit;
using PublicVar = WindowsFormsDSP.PublicVar;

namespace AudioManage.Tests
{
    /// <summary>
    /// The device pages of the scheme, mixer, limiter, outputs and information, and the product's
    /// own jobs, on a stand-in device scanned and opened as the program does (DeviceSetup): each
    /// edit made on a page must show in the device's store at the address the program computes.
    /// A DSP-PRO keeps the running preset in its edit cache, so after an edit the cache must hold
    /// the parameter area's mode bytes as the program lays them out.
    /// </summary>
    public class DevicePagesTests
    {
        #region 界面
        /// <summary>
        /// Walks the control tree depth first and lazily. A match is yielded before its own
        /// children are searched, so First() returns the outermost match, or the earliest one in
        /// Controls order.
        /// </summary>
        private static IEnumerable<T> Find<T>(Control root) where T : Control
        {
            // Only Controls is walked, so items in menus and context strips are never reached;
            // those are fetched through Field instead.
            foreach (Control c in root.Controls)
            {
                if (c is T t)
                {
                    yield return t;
                }
                foreach (T d in Find<T>(c))
                {
                    yield return d;
                }
            }
        }

        /// <summary>
        /// The page in view in a device window.
        /// </summary>
        private static Form Shown(FormDSP win)
        {
            // The device window is taken to have one TabControl that holds its pages, so the first
            // one found is used.
            TabControl tabs = Find<TabControl>(win).First();
            // Each page is a Form hosted inside a TabPage. Only the selected tab is searched,
            // which is why this gives the page that is currently in view.
            return tabs.SelectedTab.Controls.OfType<Form>().First();
        }

        /// <summary>
        /// The page of a kind open in a device window.
        /// </summary>
        private static T Page<T>(FormDSP win) where T : Form
        {
            // Searches every tab, selected or not, and returns null when no page of type T is
            // open. The rebuild checks later rely on that null.
            return Find<TabControl>(win).First().TabPages.Cast<TabPage>().SelectMany(t => t.Controls.OfType<T>()).FirstOrDefault();
        }

        /// <summary>
        /// Clicks a block button of the scheme page, with its tab brought up first as the user
        /// does.
        /// </summary>
        private static void Jump(FormDSP win, ButtonFuncCode func, int chan)
        {
            // The scheme page is on tab 0. Its buttons are selected there first, so the click
            // happens from the same place a user would click it.
            Find<TabControl>(win).First().SelectedIndex = 0;
            // A block button is matched on both its function and its channel. A limiter or speaker
            // Chan of 1 drives array index 0, while MixNM uses 0. Each test passes the Chan that
            // matches its own assertions.
            Find<ButtonMode>(win).First(b => b.Func == func && b.Chan == chan).PerformClick();
        }

        /// <summary>
        /// Picks a preset in the device window and presses Load or Store once the user can: the
        /// window is hidden while the product still works.
        /// </summary>
        private static void Preset(DeviceSetup s, FormDSP win, string button, int preset)
        {
            // The button is read once on the UI thread and then polled. CanSelect is false while
            // the window is hidden or disabled, so polling it waits until the product's work has
            // finished.
            Button b = s.OnUi(() => (Button)Field(win, button));
            Assert.True(DeviceSetup.WaitFor(() => s.OnUi(() => b.CanSelect)));
            // The preset is picked and the button clicked in one UI call, so the click always sees
            // the index that was just set.
            s.OnUi(() =>
            {
                ((ComboBox)Field(win, "cbPreset")).SelectedIndex = preset;
                b.PerformClick();
            });
        }

        /// <summary>
        /// Raises a control's own event handler as the user's click, key or mouse does.
        /// </summary>
        private static void Raise(Control c, string on, EventArgs e)
        {
            // Looks up the protected handler whose parameter type is exactly the runtime type of
            // e. For example, a KeyEventArgs finds OnKeyDown(KeyEventArgs), and that handler
            // raises the control's event with all its subscribed handlers.
            c.GetType().GetMethod(on, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        }

        /// <summary>
        /// Raises the click handler directly rather than calling PerformClick, so it also works on
        /// controls that have no PerformClick, such as ButtonCheck.
        /// </summary>
        private static void Click(Control c)
        {
            Raise(c, "OnClick", EventArgs.Empty);
        }

        /// <summary>
        /// Types text into a value box and presses Enter.
        /// </summary>
        private static void Type(TextBox box, string text)
        {
            // The text is set first and Enter is raised afterwards, because the box commits its
            // value in its KeyDown handling.
            box.Text = text;
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        }

        /// <summary>
        /// A PanelBtnUion holds its own TextBox. Text is typed into the first TextBox found inside
        /// it.
        /// </summary>
        private static void Type(PanelBtnUion box, string text)
        {
            Type(Find<TextBox>(box).First(), text);
        }

        private static object Field(object o, string name)
        {
            // GetField searches the runtime type of the object only. A private field that is
            // declared on a base class would not be found here, and a null FieldInfo would then
            // throw.
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// Starts what opens a modal dialog on the UI thread and returns the dialog once it shows.
        /// </summary>
        private static T Dialog<T>(DeviceSetup s, Action open) where T : Form
        {
            // Set on the UI thread if open throws. It is polled from the test thread so the error
            // can be reported instead of the wait just timing out.
            Exception failed = null;
            // BeginInvoke posts open to the UI thread and returns at once. A ShowDialog inside
            // open blocks that call until the dialog closes, so waiting on it here would deadlock
            // the test.
            s.Main.BeginInvoke(new Action(() =>
            {
                try
                {
                    open();
                }
                catch (Exception e)
                {
                    failed = e;
                }
            }));
            T dialog = null;
            // Polls until open has failed or a visible form of type T is open. The assignment
            // inside the lambda keeps the dialog that was found.
            Assert.True(DeviceSetup.WaitFor(() => failed != null || (dialog = s.OnUi(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible))) != null));
            // Reports the exception thrown by open, if any, before the dialog is used.
            Assert.Null(failed);
            return dialog;
        }

        /// <summary>
        /// The value box of a page with its code (PEQOPerator), as the page set it up.
        /// </summary>
        private static PanelBtnUion Box(Control page, PEQOPerator code)
        {
            // Matches the Code the page gave each box to its PEQOPerator value. First() throws
            // when the page built no box with that code.
            return Find<PanelBtnUion>(page).First(p => p.Code == (int)code);
        }
        /// <summary>
        /// An Intel HEX record with its checksum.
        /// </summary>
        private static string HexRecord(int type, int addr, byte[] data)
        {
            // Builds the record's byte count, its 16-bit address high byte first, and its type,
            // then adds the data bytes.
            List<byte> rec = new List<byte> { (byte)data.Length, (byte)(addr >> 8), (byte)addr, (byte)type };
            rec.AddRange(data);
            // The checksum is the two's complement of the low byte of the sum. For example, type 4
            // with data 08 00 sums 2+0+0+4+8+0 = 14, and -14 & 0xFF gives 0xF2, so the record is
            // ":020000040800F2". The end record, type 1 with no data, sums to 1 and comes out as
            // ":00000001FF".
            rec.Add((byte)(-rec.Sum(b => b) & 0xFF));
            // BitConverter writes upper-case hex with dashes between bytes. Removing the dashes
            // leaves the record text.
            return ":" + BitConverter.ToString(rec.ToArray()).Replace("-", "");
        }

        /// <summary>
        /// Opens the preset manager as its menu does, on a series (the DSP-PRO LA4X unless another
        /// is named), with only prod chosen among the devices.
        /// </summary>
        private static FormPresetManger Manager(DeviceSetup s, ProductDspBase prod, int series = 7)
        {
            // Runs the menu handler through reflection with a null sender, then reads the form it
            // stored in the main window's formPresetManger field.
            FormPresetManger manager = s.OnUi(() =>
            {
                typeof(MainForm).GetMethod("MenuPresetManager_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(s.Main, new object[] { null, EventArgs.Empty });
                return (FormPresetManger)Field(s.Main, "formPresetManger");
            });
            // The device grid is fetched before the series changes. Only its rows are read
            // afterwards, and that happens on the UI thread.
            DataGridView devices = (DataGridView)Field(manager, "dataGridViewDevice");
            // Callers pass 7 for the DSP-PRO LA4X series and 9 for DSP-T All Series. Changing the
            // index repopulates the device rows.
            s.OnUi(() => ((ComboBox)Field(manager, "cbDevice")).SelectedIndex = series);
            // Other devices of the series may be listed too: only this one is selected.
            Assert.Equal(1, s.OnUi(() =>
            {
                // Column 0 is the selection box and column 3 holds a device's SID as text. Any
                // other device of the series is unticked here.
                foreach (DataGridViewRow row in devices.Rows)
                {
                    row.Cells[0].Value = (string)row.Cells[3].Value == prod.SID.ToString();
                }
                // The count must be 1. Zero means prod was never listed for this series.
                return devices.Rows.Cast<DataGridViewRow>().Count(r => (bool)r.Cells[0].Value);
            }));
            return manager;
        }

        /// <summary>
        /// Clicks the import button of a row of the preset manager and picks file.
        /// </summary>
        private static void ManagerImport(DeviceSetup s, FormPresetManger manager, int row, string file)
        {
            // The rows grid is read outside OnUi; only the field value is taken there.
            DataGridView grid = (DataGridView)Field(manager, "dataGridView");
            // Column 5 is the import cell. s.FileDialog answers the file dialog that this click
            // opens with file.
            s.FileDialog(() => Raise(grid, "OnCellClick", new DataGridViewCellEventArgs(5, row)), file);
        }

        #endregion

        #region 设备
        /// <summary>
        /// True once the DSP-PRO's edit cache holds the mode bytes of the product's parameter area.
        /// </summary>
        private static bool CacheHolds(DeviceSetup s, ProductDspp prod)
        {
            // The mode bytes are taken again on every poll, so the comparison uses the model as it
            // stands once the edit has settled.
            return DeviceSetup.WaitFor(() =>
            {
                byte[] mode = prod.paraArea.modePara.GetBytes();
                // The cache begins where the mode area of the parameter layout begins, so the same
                // number of bytes is compared from AddrCache on.
                return s.Device.Read(PackDspp.AddrCache, mode.Length).SequenceEqual(mode);
            });
        }

        /// <summary>
        /// True once the DSP-D's edit cache holds the mode bytes of the product's parameter area.
        /// </summary>
        private static bool CacheHolds(DeviceSetup s, ProductDspd prod)
        {
            // Same check as the DSP-PRO overload, but against the DSP-D cache at
            // PackDspd.AddrCache.
            return DeviceSetup.WaitFor(() =>
            {
                byte[] mode = prod.paraArea.modePara.GetBytes();
                return s.Device.Read(PackDspd.AddrCache, mode.Length).SequenceEqual(mode);
            });
        }

        /// <summary>
        /// A DSP-D scanned and read; the program warns that the preset store does not know its
        /// DSP program, and the user goes on.
        /// </summary>
        private static ProductDspd ScanDspd(DeviceSetup s)
        {
            // The scan stops on a message box. Answering it with OK lets the scan finish, and the
            // text returned must contain Resource.PresetNotSuitable.
            ProductDspd prod = s.Scan<ProductDspd>();
            Assert.Contains(Resource.PresetNotSuitable, s.Answer(DialogResult.OK));
            return prod;
        }

        /// <summary>
        /// The parameter write (safeload) last sent to a DSP-D: the word address and the 5.23 word.
        /// </summary>
        private static bool SafeLoadHolds(DeviceSetup s, ProductDspd prod, int addr)
        {
            // Six bytes: a two-byte address, little endian as BitConverter writes it on Windows,
            // then the four bytes GetParameter returns for that one word. For example, address 201
            // is sent as C9 00 followed by the word.
            return DeviceSetup.WaitFor(() => s.Device.Read(PackDspd.AddrSafeL, 6)
                .SequenceEqual(BitConverter.GetBytes((ushort)addr).Concat(prod.paraArea.GetParameter(addr, 1))));
        }

        /// <summary>
        /// Turns an address in the parameter area into a cache address. The cache holds the area
        /// from DsppParaTable.para.addres on, so that base is subtracted and AddrCache is added.
        /// </summary>
        private static byte[] CacheAt(DeviceSetup s, int addr, int count)
        {
            return s.Device.Read((uint)(PackDspp.AddrCache + addr - DsppParaTable.para.addres), count);
        }
        #endregion

        /// <summary>
        /// Each Jump must replace the page in view with the page for that block, starting from the
        /// scheme page that opens first.
        /// </summary>
        [Fact]
        public void SchemeButtonsOpenTheirPages()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp()))
            {
                ProductDspp prod = s.Scan<ProductDspp>();
                FormDSP win = s.Open(prod);
                Assert.IsType<FormSchme>(s.OnUi(() => Shown(win)));
                s.OnUi(() => Jump(win, ButtonFuncCode.OutPut, 2));
                Assert.IsType<FormPEQOutPut>(s.OnUi(() => Shown(win)));
                s.OnUi(() => Jump(win, ButtonFuncCode.Limiter, 3));
                Assert.IsType<FormLimit>(s.OnUi(() => Shown(win)));
                s.OnUi(() => Jump(win, ButtonFuncCode.MixNM, 0));
                Assert.IsType<FormMixer>(s.OnUi(() => Shown(win)));
            }
        }

        /// <summary>
        /// Edits one mixer cell in the concise view and then in the detailed view, checks the model
        /// and the cache after each, then follows a channel button to its page.
        /// </summary>
        [Fact]
        public void MixerCellsReachTheCacheAndItsButtonsJump()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp()))
            {
                ProductDspp prod = s.Scan<ProductDspp>();
                FormDSP win = s.Open(prod);
                s.OnUi(() => Jump(win, ButtonFuncCode.MixNM, 0));
                FormMixer mixer = s.OnUi(() => Page<FormMixer>(win));
                MixerIn cell = prod.paraArea.modePara.mixerNM.mixer[5];
                // The preset that DeviceSetup loads has this cell muted, so the click below has
                // something to change.
                Assert.Equal(1, cell.mute);
                // Concise view: the cell's switch unmutes it.
                s.OnUi(() => Click(Find<ButtonCheck>(mixer).First(b => b.TabIndex == 205)));
                // The ButtonCheck whose TabIndex is 205 is the one asserted to drive mixer cell 5.
                Assert.Equal(0, cell.mute);
                Assert.True(CacheHolds(s, prod));
                // Detailed view: gain typed, phase turned.
                s.OnUi(() => Find<Button>(mixer).First(b => b.Text == Resource.Concise).PerformClick());
                // The gain panel for cell 5 is found by TabIndexStart plus 5 steps. Its Visible
                // state shows that the view really changed.
                PanelGain panel = s.OnUi(() => Find<PanelGain>(mixer).First(p => p.TabIndex == PanelGain.TabIndexStart + 5 * PanelGain.TabIndexStep));
                Assert.True(s.OnUi(() => panel.Visible));
                s.OnUi(() => Type(panel.textbx, "-12.5"));
                s.OnUi(() => Click(panel.phase));
                Assert.Equal(-12.5f, cell.gain);
                Assert.Equal(1, cell.phase);
                Assert.True(CacheHolds(s, prod));
                // The mixer block is read with one byte skipped after Addr and then 6 bytes per
                // cell, so cell 5 starts at Addr + 1 + 30 = Addr + 31.
                Assert.Equal(cell.GetBytes(), CacheAt(s, prod.paraArea.modePara.mixerNM.Addr + 1 + 5 * 6, 6));
                // The mixer's input button labelled "IN 2" must bring up the input PEQ page.
                s.OnUi(() => Find<Button>(mixer).First(b => b.Text == "IN 2").PerformClick());
                Assert.IsType<FormPEQIntPut>(s.OnUi(() => Shown(win)));
            }
        }

        /// <summary>
        /// Limiter button 2 edits output index 1: prod.limits[1] and OutPutPart[1] are the same
        /// channel.
        /// </summary>
        [Fact]
        public void LimiterValuesAndItsFilterReachTheCache()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp()))
            {
                ProductDspp prod = s.Scan<ProductDspp>();
                FormDSP win = s.Open(prod);
                s.OnUi(() => Jump(win, ButtonFuncCode.Limiter, 2));
                FormLimit limit = s.OnUi(() => Page<FormLimit>(win));
                OutPutPara outp = prod.paraArea.modePara.OutPutPart[1];
                ChannelLimit lim = prod.limits[1];
                s.OnUi(() => Type(Box(limit, PEQOPerator.Power), "123"));
                s.OnUi(() => Type(Box(limit, PEQOPerator.Volte), "45"));
                s.OnUi(() => Type(Box(limit, PEQOPerator.Dampv), "0.5"));
                // Each typed box maps to one field: power to rmsl.powr, voltage to peak.volt and
                // damping to damp.rstc.
                Assert.Equal(123f, outp.rmsl.powr);
                Assert.Equal(45f, outp.peak.volt);
                Assert.Equal(0.5f, outp.damp.rstc);
                Assert.True(CacheHolds(s, prod));
                // Only the RMS block is compared at its own address. CacheHolds already covers the
                // whole mode area, so this checks the offset in particular.
                Assert.Equal(outp.rmsl.GetBytes(), CacheAt(s, outp.rmsl.Addr, outp.rmsl.GetBytes().Length));
                // The RMS side-chain filters: shown, the first picked, its frequency typed.
                s.OnUi(() => Click((Control)Field(limit, "btnFreq")));
                // After btnFreq shows the filter panel, its first button picks side-chain filter
                // 0, and the Freq box then writes FtArryRmsl[0].
                s.OnUi(() => Click(Find<Button>((Control)Field(limit, "panelFilter")).First()));
                s.OnUi(() => Type(Box(limit, PEQOPerator.Freq), "150"));
                Assert.Equal(150f, outp.FtArryRmsl[0].f0);
                Assert.True(CacheHolds(s, prod));
            }
        }

        /// <summary>
        /// Typed values outside the amplifier's range are not rejected; they are held at the limits
        /// in prod.limits[0].
        /// </summary>
        [Fact]
        public void LimiterValuesStopAtTheLimitsOfTheAmplifier()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp()))
            {
                ProductDspp prod = s.Scan<ProductDspp>();
                FormDSP win = s.Open(prod);
                s.OnUi(() => Jump(win, ButtonFuncCode.Limiter, 1));
                FormLimit limit = s.OnUi(() => Page<FormLimit>(win));
                OutPutPara outp = prod.paraArea.modePara.OutPutPart[0];
                ChannelLimit lim = prod.limits[0];
                s.OnUi(() => Type(Box(limit, PEQOPerator.Power), "100000"));
                s.OnUi(() => Type(Box(limit, PEQOPerator.Volte), "-5"));
                // 100000 is above the largest RMS power and is stored as lim.MaxRmslPowr. -5 is
                // below the lowest peak voltage and is stored as MinPeakVolt.
                Assert.Equal(lim.MaxRmslPowr, outp.rmsl.powr);
                Assert.Equal(lim.MinPeakVolt, outp.peak.volt);
                Assert.True(CacheHolds(s, prod));
            }
        }

        [Fact]
        public void OutputMutesReachTheCache()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp()))
            {
                ProductDspp prod = s.Scan<ProductDspp>();
                FormDSP win = s.Open(prod);
                // The general page is open from the start, so no Jump is needed.
                FormGeneral general = s.OnUi(() => Page<FormGeneral>(win));
                // MuteAV.Chan is the output index itself: Chan 2 is OutPutPart[2].
                MuteAV third = s.OnUi(() => Find<MuteAV>(general).First(m => m.Chan == 2));
                s.OnUi(() => Click(Find<ButtonCheck>(third).First()));
                // The mute is polled rather than asserted at once, because it reaches the model
                // after the click has returned.
                Assert.True(DeviceSetup.WaitFor(() => prod.paraArea.modePara.OutPutPart[2].gain.mute == 1));
                Assert.True(CacheHolds(s, prod));
                // The control must show the new state too, not only the model.
                Assert.True(s.OnUi(() => third.Mute));
            }
        }

        /// <summary>
        /// The signal source and the noise threshold are written to the device's additional block,
        /// not to the edit cache.
        /// </summary>
        [Fact]
        public void SchemeSignalSourceAndNoiseThresholdReachTheDevice()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp()))
            {
                ProductDspp prod = s.Scan<ProductDspp>();
                FormDSP win = s.Open(prod);
                FormSchme schme = s.OnUi(() => Page<FormSchme>(win));
                ComboBox signal = (ComboBox)Field(schme, "cbSignal");
                // cbSignal is checked for visibility first, so the page must really be offering
                // the source choice.
                Assert.True(s.OnUi(() => signal.Visible));
                s.OnUi(() => signal.SelectedIndex = (int)SignalSelect.MasterAnalog);
                // Byte 0 of AddrAddit holds the SignalSelect value.
                Assert.True(DeviceSetup.WaitFor(() => s.Device.Read(PackDspp.AddrAddit, 1)[0] == (byte)SignalSelect.MasterAnalog));
                s.OnUi(() => Type((PanelBtnUion)Field(schme, "pbuNoise"), "-100"));
                Assert.Equal(-100, prod.additional.noise);
                // Byte 1 holds the threshold as a signed byte: -100 is stored as 0x9C, which is
                // 156.
                Assert.True(DeviceSetup.WaitFor(() => s.Device.Read(PackDspp.AddrAddit + 1, 1)[0] == unchecked((byte)-100)));
            }
        }

        [Fact]
        public void InputCalibrationReachesTheCache()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp()))
            {
                ProductDspp prod = s.Scan<ProductDspp>();
                FormDSP win = s.Open(prod);
                // The input block opens a modal dialog, so Dialog posts the jump and waits for
                // FormInput to show.
                FormInput input = Dialog<FormInput>(s, () => Jump(win, ButtonFuncCode.IntSignal, 0));
                // The box with Code 2 edits calichan[1], the second channel's calibration level.
                s.OnUi(() => Type(Find<PanelBtnUion>(input).First(p => p.Code == 2), "12"));
                Assert.Equal(12f, prod.paraArea.modePara.calibration.calichan[1].caliLevel.value);
                Assert.True(CacheHolds(s, prod));
                // Closing the dialog ends the modal loop that Dialog started, before the setup is
                // disposed.
                s.OnUi(() => input.Close());
            }
        }

        [Fact]
        public void SpeakerCopyPastesAWholeOutputChannel()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp()))
            {
                ProductDspp prod = s.Scan<ProductDspp>();
                FormDSP win = s.Open(prod);
                s.OnUi(() => Jump(win, ButtonFuncCode.Limiter, 1));
                // Output index 0 gets a power of 77 first, so a paste onto another channel can be
                // seen.
                s.OnUi(() => Type(Box(Page<FormLimit>(win), PEQOPerator.Power), "77"));
                FormSchme schme = s.OnUi(() => Page<FormSchme>(win));
                // A right mouse-down on a speaker button opens the scheme's context menu. Item 0
                // copies the channel and item 1 pastes onto it.
                void Menu(int chan, int item)
                {
                    s.OnUi(() =>
                    {
                        Find<TabControl>(win).First().SelectedIndex = 0;
                        ButtonMode spk = Find<ButtonMode>(schme).First(b => b.Func == ButtonFuncCode.Speaker && b.Chan == chan);
                        Raise(spk, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                        ((ContextMenuStrip)Field(schme, "menu")).Items[item].PerformClick();
                    });
                }
                // Copies speaker channel 1, which holds the power typed above.
                Menu(1, 0);
                // The copy reaches the main window's clip before paste is offered.
                Assert.True(DeviceSetup.WaitFor(() => s.OnUi(() =>
                {
                    Find<TabControl>(win).First().SelectedIndex = 0;
                    ButtonMode spk = Find<ButtonMode>(schme).First(b => b.Func == ButtonFuncCode.Speaker && b.Chan == 4);
                    Raise(spk, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                    ContextMenuStrip menu = (ContextMenuStrip)Field(schme, "menu");
                    menu.Close();
                    return menu.Items[1].Enabled;
                })));
                // Pasting onto speaker channel 4 must copy the whole channel, so output index 3
                // gets the 77.
                Menu(4, 1);
                OutPutPara[] outs = prod.paraArea.modePara.OutPutPart;
                Assert.True(DeviceSetup.WaitFor(() => outs[3].rmsl.powr == 77f));
                Assert.True(CacheHolds(s, prod));
            }
        }

        /// <summary>
        /// Link groups and the route lock must be saved with a preset, and loading another preset
        /// must bring back that preset's state.
        /// </summary>
        [Fact]
        public void LinkAndLockAreStoredWithThePresetAndLoadCallsIt()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp()))
            {
                ProductDspp prod = s.Scan<ProductDspp>();
                FormDSP win = s.Open(prod);
                FormSchme schme = s.OnUi(() => Page<FormSchme>(win));
                // Outputs 1 and 2 linked in group A (the designer keeps the link button hidden, so
                // its handler is run as its click would run it).
                FormLink link = Dialog<FormLink>(s, () => Click((Button)Field(schme, "btnLink")));
                s.OnUi(() =>
                {
                    // listOut holds one ComboBox per output. Index 1 puts the first two outputs in
                    // group A, which GetGroup reads back as group 0.
                    List<ComboBox> outs = (List<ComboBox>)Field(link, "listOut");
                    outs[0].SelectedIndex = 1;
                    outs[1].SelectedIndex = 1;
                    ((Button)Field(link, "btnOK")).PerformClick();
                });
                Assert.True(DeviceSetup.WaitFor(() => prod.Link.GetGroup(DestGrop.OutMid, 0).SequenceEqual(new[] { 0, 1 })));
                // The signal route locked.
                FormLocked lockForm = Dialog<FormLocked>(s, () => ((Button)Field(schme, "btnLock")).PerformClick());
                s.OnUi(() =>
                {
                    ((CheckBox)Field(lockForm, "cbRoute")).Checked = true;
                    ((Button)Field(lockForm, "btnOK")).PerformClick();
                });
                // The lock form sets the model directly, so no wait is needed.
                Assert.True(prod.paraArea.locked.Route);
                // Stored as preset 2: the device's slot 2 holds them.
                Preset(s, win, "btnStore", 1);
                // Store index 1 is preset 2, and the message shown after storing must name 2.
                Assert.Contains("2", s.Answer(DialogResult.OK));
                DsppParaArea stored = new DsppParaArea();
                Assert.True(DeviceSetup.WaitFor(() =>
                {
                    // The slot is polled until its bytes pass CheckArry, which returns null when
                    // the area is valid.
                    stored.arry = s.Device.Read(PackDspp.AddrPara_ + 0x5000, DsppParaArea.Size);
                    return DsppParaArea.CheckArry(stored.arry) == null;
                }));
                // The parsed area needs the scheme's function list before InitFromAddrList can lay
                // out its addresses.
                stored.funcList = prod.schmeArea.funcList;
                stored.InitFromAddrList();
                // ArryToData returns null when parsing succeeds.
                Assert.Null(stored.ArryToData());
                Assert.Equal(new[] { 0, 1 }, stored.Link.GetGroup(DestGrop.OutMid, 1));
                Assert.True(stored.locked.Route);
                // Loading preset 1 calls it on the device and reads it back.
                Preset(s, win, "btnLoad", 0);
                Assert.Contains("1", s.Answer(DialogResult.OK));
                // Loading index 0 must write two zero bytes at AddrCall_ and then read the device
                // again; IsInited shows that the read has finished.
                Assert.True(DeviceSetup.WaitFor(() => s.Device.Read(PackDspp.AddrCall_, 2).SequenceEqual(new byte[] { 0, 0 }) && prod.IsInited));
                // Preset 1 has no lock and no link, so both settings return to their defaults.
                Assert.True(DeviceSetup.WaitFor(() => !prod.paraArea.locked.Route && prod.Link.GetGroup(DestGrop.OutMid, 0).Length == 1));
            }
        }

        [Fact]
        public void DspdAbMixerSwitchesToInputB()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspd()))
            {
                ProductDspd prod = ScanDspd(s);
                FormDSP win = s.Open(prod);
                // The device's preset starts with the A/B mixer switched off.
                Assert.Equal(0, prod.paraArea.modePara.mixerAB.enable);
                s.OnUi(() => Jump(win, ButtonFuncCode.MixAB, 0));
                // Jumping to the MixAB block switches the mixer over rather than opening a page.
                Assert.Equal(1, prod.paraArea.modePara.mixerAB.enable);
                // Mixer A takes input B: its two words are 0 and 1.
                Assert.Equal(0f, prod.paraArea.GetParameter(40));
                Assert.Equal(1f, prod.paraArea.GetParameter(41));
                Assert.True(CacheHolds(s, prod));
                // Word 40 is the last one written by safeload, so that is the write the device
                // shows.
                Assert.True(DeviceSetup.WaitFor(() => s.Device.Read(PackDspd.AddrSafeL, 6).SequenceEqual(
                    BitConverter.GetBytes((ushort)40).Concat(prod.paraArea.GetParameter(40, 1)))));
            }
        }

        [Fact]
        public void MiniParameterSetWritesTheDsp()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspd()))
            {
                ProductDspd prod = ScanDspd(s);
                FormDSP win = s.Open(prod);
                FormSchme schme = s.OnUi(() => Page<FormSchme>(win));
                // A double-click on the scheme picture opens the parameter form. It opens without
                // a modal loop, so it is found in OpenForms in the next call.
                s.OnUi(() => Raise((Control)Field(schme, "pictureBoxScheme"), "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 3, 3, 0)));
                FormParaSet set = s.OnUi(() => Application.OpenForms.OfType<FormParaSet>().First());
                s.OnUi(() =>
                {
                    DataGridView grid = Find<DataGridView>(set).First();
                    // Each row's Tag holds its word address as a ushort. Column 3 is the value
                    // that ends the edit.
                    DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => (ushort)r.Tag == 201);
                    row.Cells[3].Value = "0.25";
                    Raise(grid, "OnCellEndEdit", new DataGridViewCellEventArgs(3, row.Index));
                    set.Close();
                });
                // The value is set in the model before the call returns, and the safeload follows
                // afterwards.
                Assert.Equal(0.25f, prod.paraArea.GetParameter(201));
                Assert.True(SafeLoadHolds(s, prod, 201));
            }
        }

        [Fact]
        public void DspdLimiterPageWritesADspRegister()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspd()))
            {
                ProductDspd prod = ScanDspd(s);
                FormDSP win = s.Open(prod);
                // EnDevInfo is held true only during the jump, after which the register boxes are
                // used. finally restores it even if the jump throws, so the static flag does not
                // carry over into other tests.
                bool info = PublicVar.EnDevInfo;
                PublicVar.EnDevInfo = true;
                try
                {
                    s.OnUi(() => Jump(win, ButtonFuncCode.Limiter, 2));
                }
                finally
                {
                    PublicVar.EnDevInfo = info;
                }
                FormLimit limit = s.OnUi(() => Page<FormLimit>(win));
                s.OnUi(() =>
                {
                    ((TextBox)Field(limit, "textBoxAddess")).Text = "260";
                    Type((TextBox)Field(limit, "textBoxValue"), "-0.5");
                });
                Assert.Equal(-0.5f, prod.paraArea.GetParameter(260));
                Assert.True(SafeLoadHolds(s, prod, 260));
            }
        }

        [Fact]
        public void PresetManagerWritesASchemeAndPresetIntoABlankDevice()
        {
            // Files are written where the preset manager can import them from. The scheme and
            // preset are built by DeviceSetup for the LA4X layout.
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "DevicePagesTests");
            System.IO.Directory.CreateDirectory(dir);
            DsppSchmeArea sch = DeviceSetup.DsppScheme();
            DsppParaArea para = DeviceSetup.DsppPreset(sch);
            string schFile = System.IO.Path.Combine(dir, "LA4X 4IN-4OUT.schme");
            string paraFile = System.IO.Path.Combine(dir, "LA4X 4IN-4OUT.preset");
            System.IO.File.WriteAllBytes(schFile, sch.arry);
            System.IO.File.WriteAllBytes(paraFile, para.arry);
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp(false)))
            {
                // Dspp(false) gives a device with no scheme, so Found is used instead of Scan and
                // the scan's message box is answered separately.
                ProductDspp prod = s.Found<ProductDspp>();
                // A blank device: its read stops at the scheme, and so does the one its window opens with.
                Assert.Contains("方案存储区起始标识错误", s.Answer(DialogResult.OK));
                FormDSP win = s.Open(prod);
                // Opening the window reads the device again and stops at the same message.
                Assert.Contains("方案存储区起始标识错误", s.Answer(DialogResult.OK));
                FormPresetManger manager = Manager(s, prod);
                DataGridView grid = (DataGridView)Field(manager, "dataGridView");
                // Row 1 takes the scheme file and row 2 takes preset 1.
                ManagerImport(s, manager, 1, schFile);
                ManagerImport(s, manager, 2, paraFile);
                // Column 3 of row 2 shows the imported file name once the import has finished.
                Assert.True(DeviceSetup.WaitFor(() => s.OnUi(() => (string)grid.Rows[2].Cells[3].Value) == "LA4X 4IN-4OUT.preset"));
                s.OnUi(() => ((Button)Field(manager, "btnApplySelected")).PerformClick());
                // PresetManagerState is set by the product's background work, so it is polled
                // until it reports success.
                Assert.True(DeviceSetup.WaitFor(() => prod.PresetManagerState == Resource.WriteSuccess));
                // The whole scheme area and preset slot 1 must match the files byte for byte.
                Assert.Equal(sch.arry, s.Device.Read(PackDspp.AddrSchme, DsppSchmeArea.Size));
                Assert.Equal(para.arry, s.Device.Read(PackDspp.AddrPara_, DsppParaArea.Size));
                // Read in the open window (its tab brought up again): the device has its scheme, the
                // window the pages a new one has.
                Assert.Same(win, s.Open(prod));
                Button read = s.OnUi(() => (Button)Field(win, "btnRead"));
                Assert.True(DeviceSetup.WaitFor(() => s.OnUi(() => read.CanSelect)));
                s.OnUi(() => read.PerformClick());
                Assert.True(DeviceSetup.WaitFor(() => prod.IsInited));
                // The re-read picks up the written scheme, which has 4 outputs.
                Assert.Equal(4, prod.paraArea.modePara.CountOutPut);
                // The window rebuilds its pages after the read, so the pages are polled until both
                // exist again.
                Assert.True(DeviceSetup.WaitFor(() => s.OnUi(() => Page<FormSchme>(win) != null && Page<FormGeneral>(win) != null)));
            }
            System.IO.Directory.Delete(dir, true);
        }

        [Fact]
        public void PresetManagerWritesASchemePresetAndEnvironmentIntoABlankDspt()
        {
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "DevicePagesTests.Dspt");
            System.IO.Directory.CreateDirectory(dir);
            // DsptRows gives three rows in order: the scheme, the preset and the environment, each
            // as a file name with its bytes.
            KeyValuePair<string, byte[]>[] rows = DeviceSetup.DsptRows("DSPT 2IN-4OUT", 2);
            foreach (KeyValuePair<string, byte[]> row in rows)
            {
                System.IO.File.WriteAllBytes(System.IO.Path.Combine(dir, row.Key), row.Value);
            }
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspt(false)))
            {
                ProductDspt prod = s.Found<ProductDspt>();
                Assert.Contains("方案存储区起始标识错误", s.Answer(DialogResult.OK));
                // DSP-T All Series: scheme, preset 1 and environment 1 (the row after the 32 presets).
                FormPresetManger manager = Manager(s, prod, 9);
                DataGridView grid = (DataGridView)Field(manager, "dataGridView");
                ManagerImport(s, manager, 1, System.IO.Path.Combine(dir, rows[0].Key));
                ManagerImport(s, manager, 2, System.IO.Path.Combine(dir, rows[1].Key));
                // Row 34 is the environment row: rows 2 to 33 are the 32 presets.
                ManagerImport(s, manager, 34, System.IO.Path.Combine(dir, rows[2].Key));
                Assert.True(DeviceSetup.WaitFor(() => s.OnUi(() => (string)grid.Rows[34].Cells[3].Value) == rows[2].Key));
                s.OnUi(() => ((Button)Field(manager, "btnApplySelected")).PerformClick());
                // The write can take up to 120000 on the wait. The state text is shown if it
                // fails.
                Assert.True(DeviceSetup.WaitFor(() => prod.PresetManagerState == Resource.WriteSuccess, 120000), prod.PresetManagerState);
                // Saved into slot 0 of each, and called: preset 0's body in the edit cache, environment 0 running.
                StateDspt state = DeviceSetup.DsptState(s.Device);
                Assert.Equal(rows[1].Value, s.Device.Read(PackDspt.AddrPara_, DsptParaArea.Size));
                Assert.Equal(rows[2].Value, s.Device.Read(PackDspt.AddrEnvr_, DsptEnvrArea.Size));
                // The running preset holds the file's bytes from DsppParaTable.para.addres on; the
                // leading bytes before that offset are not compared.
                Assert.Equal(rows[1].Value.Skip(DsppParaTable.para.addres), s.Device.Read(PackDspt.AddrPara_ + (uint)DsptParaArea.Size * (state.can_use_para_num + 1u), DsptParaArea.Size - DsppParaTable.para.addres));
                Assert.Equal(rows[2].Value, s.Device.Read(PackDspt.AddrEnvr_ + (uint)DsptEnvrArea.Size * (state.can_use_envr_num + 1u), DsptEnvrArea.Size));

                // Read back, the device's slots pass their checks; a preset changed on the device
                // fails its CRC.
                string Read()
                {
                    // Cleared first, so the wait sees the result of this read and not the previous
                    // one.
                    prod.PresetManagerState = null;
                    s.OnUi(() =>
                    {
                        ((RadioButton)Field(manager, "rbRead")).Checked = true;
                        ((Label)Field(manager, "labelFolder")).Text = dir;
                        ((Button)Field(manager, "btnApplySelected")).PerformClick();
                    });
                    // Waits for either success or a state that contains the failure text, so a
                    // failing read ends the wait instead of timing out.
                    Assert.True(DeviceSetup.WaitFor(() => prod.PresetManagerState == Resource.ReadSuccess || (prod.PresetManagerState ?? "").Contains("错误"), 120000), prod.PresetManagerState);
                    return prod.PresetManagerState;
                }
                Assert.Equal(Resource.ReadSuccess, Read());
                byte[] changed = s.Device.Read(PackDspt.AddrPara_ + 1000, 1);
                // XOR with 0xFF always changes the byte. For example, 0x12 becomes 0xED, so preset
                // 1's CRC can no longer match.
                changed[0] ^= 0xFF;
                s.Device.Write(PackDspt.AddrPara_ + 1000, changed);
                Assert.Contains("CRC校验错误", Read());
            }
            System.IO.Directory.Delete(dir, true);
        }

        [Fact]
        public void McuFirmwareIsImportedAndWrittenToTheDevice()
        {
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "DevicePagesTests");
            System.IO.Directory.CreateDirectory(dir);
            string hexFile = System.IO.Path.Combine(dir, "DSPPRO.hex");
            // 32 known bytes, 0xA0 to 0xBF, so the image can be found again on the device.
            byte[] code = Enumerable.Range(0, 32).Select(i => (byte)(0xA0 + i)).ToArray();
            System.IO.File.WriteAllLines(hexFile, new[]
            {
                HexRecord(4, 0, new byte[] { 0x08, 0x00 }),
                HexRecord(0, 0x4000, code.Take(16).ToArray()),
                HexRecord(0, 0x4010, code.Skip(16).ToArray()),
                HexRecord(1, 0, new byte[0])
            });
            // EnMcu_Hex is switched on so the manager accepts the hex row, and finally restores
            // it.
            bool mcuEn = PublicVar.EnMcu_Hex;
            PublicVar.EnMcu_Hex = true;
            try
            {
                using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp()))
                {
                    ProductDspp prod = s.Scan<ProductDspp>();
                    FormPresetManger manager = Manager(s, prod);
                    // Row 0 is the MCU image row.
                    ManagerImport(s, manager, 0, hexFile);
                    DataGridView grid = (DataGridView)Field(manager, "dataGridView");
                    Assert.True(DeviceSetup.WaitFor(() => s.OnUi(() => (string)grid.Rows[0].Cells[3].Value) == "DSPPRO.hex"));
                    s.OnUi(() => ((Button)Field(manager, "btnApplySelected")).PerformClick());
                    Assert.True(DeviceSetup.WaitFor(() => prod.PresetManagerState == Resource.WriteSuccess, 120000));
                    // The image from 0x08004000 on, with the device's UID in its last page.
                    Assert.Equal(code, s.Device.Read(PackDspp.AddrMcu__, code.Length));
                    // 0x1C000 - 1024 + 32 is offset 0x1BC20 from AddrMcu__. The four bytes there
                    // must be the device's UID.
                    Assert.Equal(new byte[] { 0x01, 0x23, 0x45, 0x67 }, s.Device.Read(PackDspp.AddrMcu__ + 0x1C000 - 1024 + 32, 4));
                }
            }
            finally
            {
                PublicVar.EnMcu_Hex = mcuEn;
                System.IO.Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void OfflineDeviceShowsItsEditsAndSendsNothing()
        {
            // A DeviceSetup with no device: the product comes only from the files put in its
            // store.
            using (DeviceSetup s = new DeviceSetup())
            {
                DsppSchmeArea sch = DeviceSetup.DsppScheme();
                s.Store(new KeyValuePair<string, byte[]>("DSP-PRO LA4X.schme", sch.arry),
                    new KeyValuePair<string, byte[]>("DSP-PRO LA4X.preset", DeviceSetup.DsppPreset(sch).arry));
                // Virtual builds the product from the store. Its io is null because no device is
                // behind it.
                ProductDspp prod = Assert.IsType<ProductDspp>(s.Virtual(DspClass.DSPP));
                Assert.Null(prod.io);
                FormDSP win = s.Open(prod);
                s.OnUi(() => Jump(win, ButtonFuncCode.MixNM, 0));
                // The switch with TabIndex 203 drives mixer cell 3, which starts muted in the
                // stored preset.
                ButtonCheck cell = s.OnUi(() => Find<ButtonCheck>(Page<FormMixer>(win)).First(b => b.TabIndex == 203));
                s.OnUi(() => Click(cell));
                Assert.Equal(0, prod.paraArea.modePara.mixerNM.mixer[3].mute);
                Assert.True(s.OnUi(() => cell.Checked));
                s.OnUi(() => Jump(win, ButtonFuncCode.Limiter, 1));
                PanelBtnUion power = s.OnUi(() => Box(Page<FormLimit>(win), PEQOPerator.Power));
                s.OnUi(() => Type(power, "99"));
                Assert.Equal(99f, prod.paraArea.modePara.OutPutPart[0].rmsl.powr);
                // The box keeps the value it was given, as well as the model.
                Assert.Equal(99f, s.OnUi(() => power.Value));
                // Nothing was queued for a device: there is none behind it.
                Assert.Empty(PublicVar.devices.list.Where(h => h.IsOpened()).SelectMany(h => h.FindAll(prod)));
            }
        }

        /// <summary>
        /// Preset 2's lock field, read from the device before its export (preset 1 is the running
        /// one): unlocked, the export goes on; once the device stops answering, the read gets no
        /// reply and the export stops with a message.
        /// </summary>
        private static void ExportLock(DeviceSetup s, ProductDspBase prod, PresetOpearBase opear)
        {
            // ParaLockedDialog is called through reflection. true means the export must stop.
            Func<bool> locked = () => (bool)opear.GetType().GetMethod("ParaLockedDialog").Invoke(opear, null);
            // Init with index 1 sets up preset 2, while preset 1 stays running, so the lock has to
            // be read from the device.
            opear.Init(prod, 1, ParaOpCode.PaExpt);
            Assert.False(locked());
            ((Stubs.StandIn)Field(s, "standIn")).Stop();
            opear.Init(prod, 1, ParaOpCode.PaExpt);
            Assert.True(locked());
            // The error names preset 2.
            Assert.Equal("预设【2】锁定读失败", opear.error);
        }

        [Fact]
        public void ExportOfAnotherPresetStopsWhenItsLockCannotBeRead()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp()))
            {
                // Runs for each device kind in turn, each with its own DeviceSetup and its own
                // preset operation class.
                ExportLock(s, s.Scan<ProductDspp>(), new PresetOpearDspp());
            }
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspd()))
            {
                ExportLock(s, ScanDspd(s), new PresetOpearDspd());
            }
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspt()))
            {
                ExportLock(s, s.Scan<ProductDspt>(), new PresetOpearDspt());
            }
        }

        [Fact]
        public void ControllerVolumeAndSourceReachTheBoundAmplifier()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp(model: "DA4800", version: "4.2.3")))
            {
                ProductDspp amp = s.Scan<ProductDspp>();
                ProductCCnD ccnd = Assert.IsType<ProductCCnD>(s.Virtual(DspClass.CCnD));
                // Its first output bound to the controller, as the workspace binds them.
                CCnDLinkDevice slot = ccnd.alisArea.FindAsOrNull(amp);
                slot.prod = amp;
                slot.mac = amp.mac;
                slot.chanFlag = 0x01;
                FormCCnD form = s.Open(ccnd);
                s.OnUi(() => Type((PanelBtnUion)Field(form, "panelAv__"), "5"));
                Assert.Equal(5, ccnd.Option.Volume);
                // Two bytes at AddrAlias + 0x210: ProductCCnD.TypeB indexed by the volume, here 5,
                // and then the source index.
                Assert.True(DeviceSetup.WaitFor(() => s.Device.Read(PackDspp.AddrAlias + 0x210, 2).SequenceEqual(new byte[] { ProductCCnD.TypeB[5], 0 })));
                s.OnUi(() => ((ComboBox)Field(form, "cbSignal_")).SelectedIndex = 2);
                // Source index 2 changes only the second byte; the volume byte stays as before.
                Assert.True(DeviceSetup.WaitFor(() => s.Device.Read(PackDspp.AddrAlias + 0x210, 2).SequenceEqual(new byte[] { ProductCCnD.TypeB[5], 2 })));
            }
        }

        [Fact]
        public void DsptInputModeComesFromTheStoreAndOutputModeNarrowsThePages()
        {
            using (DeviceSetup s = new DeviceSetup())
            {
                // The store holds rows for two schemes, 2-input and 1-input. The product starts on
                // the 2-input rows.
                s.Store(DeviceSetup.DsptRows("DSPT 2IN-4OUT 2024.05.21", 2).Concat(DeviceSetup.DsptRows("DSPT 1IN-4OUT 2025.03.12", 1)).ToArray());
                ProductDspt prod = Assert.IsType<ProductDspt>(s.Virtual(DspClass.DSPT));
                Assert.Equal(2, prod.paraArea.modePara.CountIntEnv);
                FormDSP win = s.Open(prod);
                FormSchme schme = s.OnUi(() => Page<FormSchme>(win));
                ComboBox modeInt = (ComboBox)Field(schme, "comboBoxModeInt");
                Assert.True(s.OnUi(() => modeInt.Visible));
                // 1-IN: the scheme, preset and environment of the 1-input rows.
                s.OnUi(() => modeInt.SelectedIndex = 0);
                // Switching to 1-IN rebuilds the scheme page, so its IntEnv buttons are counted on
                // a freshly found page.
                Assert.True(DeviceSetup.WaitFor(() => prod.paraArea.modePara.CountIntEnv == 1
                    && s.OnUi(() => Find<ButtonMode>(Page<FormSchme>(win)).Count(b => b.Func == ButtonFuncCode.IntEnv)) == 1));
                // 2xBTL: two outputs left on the output page.
                ComboBox modeOut = (ComboBox)Field(s.OnUi(() => Page<FormSchme>(win)), "comboBoxModeOut");
                s.OnUi(() => modeOut.SelectedIndex = (int)OutMode.Code.Schme_2xBTL__);
                Assert.Equal(OutMode.Code.Schme_2xBTL__, prod.paraArea.modePara.outMode.Code);
                Assert.True(DeviceSetup.WaitFor(() => s.OnUi(() =>
                {
                    // Visible is false for controls on an unselected tab, so the general page's
                    // tab is brought up before its MuteAV controls are counted.
                    Find<TabControl>(win).First().SelectedTab = (TabPage)Page<FormGeneral>(win).Parent;
                    return Find<MuteAV>(Page<FormGeneral>(win)).Count(m => m.Visible);
                }) == 2));
            }
        }

        [Fact]
        public void DsptEnvironmentPageEditsTheScannedDevice()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspt()))
            {
                ProductDspt prod = s.Scan<ProductDspt>();
                FormDSP win = s.Open(prod);
                FormPEQIntEnv page = s.OnUi(() =>
                {
                    // Jumping and fetching in one UI call returns the page that this jump opened.
                    // IntEnv button 2 maps to IntEnvPart[1].
                    Jump(win, ButtonFuncCode.IntEnv, 2);
                    return Page<FormPEQIntEnv>(win);
                });
                EnvPara para = (EnvPara)Field(page, "chanPara");
                // The page edits the model's own EnvPara, not a copy, so a change on the page is
                // visible in the model.
                Assert.Same(para, prod.paraArea.modePara.IntEnvPart[1]);
                s.OnUi(() => Type((PanelBtnUion)Field(page, "panelAv__"), "-5"));
                Assert.Equal(-5f, para.gain.gain);
                // The gain of input 2 in the environment cell of the device's function space.
                uint addr = PackDspt.AddrFuncs + (1u << 20) + ((uint)DestGrop.IntEnv << 16) + ((uint)DestFunc.Gain << 12);
                byte[] gain = para.gain.GetBytes();
                Assert.True(DeviceSetup.WaitFor(() => s.Device.Read(addr, gain.Length).SequenceEqual(gain)));
            }
        }

        [Fact]
        public void MixerGainStopsAtItsLimits()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp()))
            {
                ProductDspp prod = s.Scan<ProductDspp>();
                FormDSP win = s.Open(prod);
                s.OnUi(() => Jump(win, ButtonFuncCode.MixNM, 0));
                FormMixer mixer = s.OnUi(() => Page<FormMixer>(win));
                s.OnUi(() => Find<Button>(mixer).First(b => b.Text == Resource.Concise).PerformClick());
                // TabIndexStart with no steps is the panel for mixer cell 0.
                PanelGain panel = s.OnUi(() => Find<PanelGain>(mixer).First(p => p.TabIndex == PanelGain.TabIndexStart));
                MixerIn cell = prod.paraArea.modePara.mixerNM.mixer[0];
                s.OnUi(() => Type(panel.textbx, "20"));
                // 20 dB is above the top limit and is stored as 6.
                Assert.Equal(6f, cell.gain);
                Assert.True(CacheHolds(s, prod));
                s.OnUi(() => Type(panel.textbx, "-100"));
                // -100 dB is below the bottom limit and is stored as -40.
                Assert.Equal(-40f, cell.gain);
                Assert.True(CacheHolds(s, prod));
                // Text that is no number counts as 0 dB.
                s.OnUi(() => Type(panel.textbx, "x"));
                Assert.Equal(0f, cell.gain);
                Assert.True(CacheHolds(s, prod));
                // Leaving the box after an arrow-key step shows the stored gain; a typed gain
                // left in the box keeps to the limits too.
                s.OnUi(() => Type(panel.textbx, "1"));
                // The Up arrow steps 1 dB to 1.1 dB, so the step is 0.1 dB.
                s.OnUi(() => Raise(panel.textbx, "OnKeyDown", new KeyEventArgs(Keys.Up)));
                s.OnUi(() => Raise(panel.textbx, "OnLeave", EventArgs.Empty));
                // On leaving, the box shows the stored gain with its "dB" unit.
                Assert.Equal("1.1dB", s.OnUi(() => panel.textbx.Text));
                // Leaving the box with 20 in it commits the text and clamps it, as Enter does.
                s.OnUi(() => { panel.textbx.Text = "20"; Raise(panel.textbx, "OnLeave", EventArgs.Empty); });
                Assert.Equal(6f, cell.gain);
            }
        }

        [Fact]
        public void DelayLimitsFollowTheDelayUnitsOfTheScheme()
        {
            // Delay limits come from the delay units that the scheme's function list holds.
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspd()))
            {
                ProductDspd prod = ScanDspd(s);
                // An output delay unit of 4801 samples at 48 kHz holds 0.1 s; an input without one
                // has the two external slots, 0.34 s for a single input.
                Assert.Equal(0.1f, prod.GetDelayMax(DestGrop.OutMid, 0, 0), 4);
                Assert.Equal(0.34f, prod.GetDelayMax(DestGrop.IntMid, 0, 0));
                // A ProductDspp with only a DSP-PRO function list gives 0.1 s for an input,
                // accurate to 4 decimal places.
                Assert.Equal(0.1f, new ProductDspp { paraArea = { funcList = DeviceSetup.DsppScheme().funcList } }.GetDelayMax(DestGrop.IntMid, 0, 0), 4);
                // 0.3 s is 14400 samples: the first slot takes 8191, the second the rest.
                prod.paraArea.modePara.IntPutPart[0].gain.delay = 0.3f;
                // UpdataGain with OpDelay sends the input delay that was just set in the model.
                prod.UpdataGain(DestGrop.IntMid, 0, 0, GainOp.OpDelay);
                // The split is sent as two little-endian ushorts: 8191 (0x1FFF) and 14400 - 8191 =
                // 6209.
                Assert.True(DeviceSetup.WaitFor(() => s.Device.Read(PackDspd.AddrDelay, 4)
                    .SequenceEqual(BitConverter.GetBytes((ushort)8191).Concat(BitConverter.GetBytes((ushort)(14400 - 8191))))));
            }
        }

        [Fact]
        public void FactoryGridWritesAPresetIntoItsSlotAndItsTickedRowsIntoTheDevice()
        {
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "DevicePagesTests");
            System.IO.Directory.CreateDirectory(dir);
            DsppSchmeArea sch = DeviceSetup.DsppScheme();
            DsppParaArea para = DeviceSetup.DsppPreset(sch);
            // The preset is given a name and an unmuted mixer cell, so the import can be traced in
            // both the name and the data.
            para.name3 = "GRID";
            para.modePara.mixerNM.mixer[0].mute = 0;
            // UpDataToArry writes those edits into arry, which becomes the file.
            para.UpDataToArry();
            string paraFile = System.IO.Path.Combine(dir, "GRID.preset");
            System.IO.File.WriteAllBytes(paraFile, para.arry);
            // FactoryMode is switched on so the window opens the information grid, and finally
            // restores it.
            bool factory = PublicVar.FactoryMode;
            PublicVar.FactoryMode = true;
            try
            {
                using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp()))
                {
                    ProductDspp prod = s.Scan<ProductDspp>();
                    FormDSP win = s.Open(prod);
                    FormInformationGrid grid = s.OnUi(() => Page<FormInformationGrid>(win));
                    DataGridView rows = (DataGridView)Field(grid, "dataGridView");
                    // Labels and names in their own cells, the presets named as the device holds them.
                    Assert.Equal(new object[] { "标识1", prod.Ident1, "预设1", prod.paraName[0] },
                        s.OnUi(() => new[] { rows.Rows[1].Cells[1].Value, rows.Rows[1].Cells[2].Value, rows.Rows[7].Cells[1].Value, rows.Rows[7].Cells[2].Value }));
                    // Preset 2's import: the file goes into the device's slot 2, which then runs.
                    s.FileDialog(() => Raise(rows, "OnCellContentClick", new DataGridViewCellEventArgs(3, 7 + 1)), paraFile);
                    Assert.True(DeviceSetup.WaitFor(() => s.Device.Read(PackDspp.AddrPara_ + 0x5000, DsppParaArea.Size).SequenceEqual(para.arry)));
                    // state.preset counts from 0, so 1 is preset 2 running, with the imported name
                    // read back.
                    Assert.True(DeviceSetup.WaitFor(() => prod.state.preset == 1 && prod.paraArea.name3 == "GRID"));
                    // The import's end rebuilds the page (posted to the window) before the edit.
                    Assert.True(DeviceSetup.WaitFor(() => !((System.Threading.Thread)Field(prod, "thread")).IsAlive));
                    s.OnUi(() => { });
                    // The serial and the calibration (FormCalcEdit) are edited, the identity and
                    // calibration rows ticked, and Import on the page writes them.
                    s.OnUi(() => ((NumericUpDown)Field(grid, "numSn")).Value = 4242);
                    // Clicking column 3 of row 4 opens the calibration editor. Its grid is keyed
                    // by name in column 0, with the value in column 1.
                    s.OnUi(() => Raise(rows, "OnCellContentClick", new DataGridViewCellEventArgs(3, 4)));
                    DataGridView cells = s.OnUi(() => Find<DataGridView>(Application.OpenForms.OfType<FormCalcEdit>().First()).First());
                    Func<string, DataGridViewRow> calc = name => cells.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == name);
                    Action<string, string> edit = (name, value) => s.OnUi(() =>
                    {
                        calc(name).Cells[1].Value = value;
                        Raise(cells, "OnCellEndEdit", new DataGridViewCellEventArgs(1, calc(name).Index));
                    });
                    edit("vpeak_b", "2000");
                    edit("z_b", "80");
                    s.OnUi(() =>
                    {
                        // Rows 0 and 4 are ticked, and Import writes only the ticked rows.
                        rows.Rows[0].Cells[0].Value = true;
                        rows.Rows[4].Cells[0].Value = true;
                        Find<TabControl>(win).First().SelectedTab = (TabPage)grid.Parent;
                        Click((Button)Field(win, "btnImport"));
                    });
                    // The calibration block on the device is the product's calcPara bytes after
                    // the first 6. The serial is a little-endian uint at AddrSerial + 5.
                    Assert.True(DeviceSetup.WaitFor(() => s.Device.Read(PackDspBase.AddrCalc__, 64).SequenceEqual(prod.calcPara.arry.Skip(6))
                        && BitConverter.ToUInt32(s.Device.Read(PackDspBase.AddrSerial + 5, 4), 0) == 4242));
                    // vpeak_b is the short at offset 2 of the block and z_b is the short at offset
                    // 22.
                    Assert.Equal(new short[] { 2000, 80 }, new[] { BitConverter.ToInt16(s.Device.Read(PackDspBase.AddrCalc__ + 2, 2), 0), BitConverter.ToInt16(s.Device.Read(PackDspBase.AddrCalc__ + 22, 2), 0) });
                    // An edit not written is undone by Read, which shows the device's block.
                    edit("vpeak_b", "1");
                    s.OnUi(() => Click((Button)Field(win, "btnRead")));
                    // Read replaces the unwritten 1 with the device's 2000, and the cell then
                    // holds it as a short.
                    Assert.True(DeviceSetup.WaitFor(() => s.OnUi(() => calc("vpeak_b").Cells[1].Value.Equals((short)2000))));
                }
            }
            finally
            {
                // Restored even when an assertion fails. The temporary folder is removed here as
                // well.
                PublicVar.FactoryMode = factory;
                System.IO.Directory.Delete(dir, true);
            }
        }
    }
}
