/*
 * Drives the Machine Online window, MainFormB, on its own STA thread, reaching private fields,
 * properties and handlers by reflection (Call, Get) and standing in for the mouse and keyboard by
 * invoking the controls' On* methods directly. After each input, Pump runs the message loop, and
 * only then are effects asserted. WithMain creates and shows the window, runs one body, closes the
 * window and rethrows any failure on the calling thread. MakeDspx writes a scheme and preset pair;
 * tests that add amps point the static PublicVar.Path_Dspx__ at it first. Grouped presses tiles
 * and channel boxes to join channels into a group, then opens that group in Tuning.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SyveTro;
using WindowsFormsDSP;
using PublicVar = WindowsFormsDSP.PublicVar;
using Xunit;

namespace AudioManage.Tests
{
    /// <summary>
    /// The Machine Online window (FormStyle 1), driven through its own controls and handlers.
    /// </summary>
    public class MainFormBTests
    {
        /// <summary>
        /// Instance members of every visibility; static members are never found. The walks below
        /// add DeclaredOnly so that each type in the hierarchy is searched on its own, most derived
        /// first.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Finds a method by name and arguments, not by signature. A candidate needs the same
        /// parameter count, and each non-null argument must be an instance of its parameter type; a
        /// null argument matches any parameter. Example: OnClick with a MouseEventArgs matches
        /// OnClick(EventArgs), since MouseEventArgs derives from EventArgs.
        /// </summary>
        static object Call(object target, string name, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                // If two overloads in one type both accept the arguments, whichever GetMethods
                // lists first is invoked.
                MethodInfo m = t.GetMethods(Any | BindingFlags.DeclaredOnly).FirstOrDefault(a => a.Name == name && a.GetParameters().Length == args.Length
                    && a.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(b => b));
                if (m != null)
                {
                    try
                    {
                        return m.Invoke(target, args);
                    }
                    catch (TargetInvocationException ex)
                    {
                        // Unwraps the reflection wrapper, so the caller sees the handler's own
                        // exception type, such as an assertion failing inside it.
                        throw ex.InnerException;
                    }
                }
            }
            // Reached only when no type from the runtime type up to object declares a match.
            throw new MissingMethodException(target.GetType().Name, name);
        }

        /// <summary>
        /// At each level a field is tried before a property of the same name, and the walk goes
        /// from the runtime type to its bases. The result is cast to T, so a wrong T throws
        /// InvalidCastException; a value-type T such as Rectangle is unboxed.
        /// </summary>
        static T Get<T>(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(target);
                PropertyInfo p = t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
                if (p != null) return (T)p.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>
        /// About 100 ms of message handling, ten DoEvents calls with 10 ms sleeps between them.
        /// This lets queued window messages and Windows Forms timer ticks run before the next
        /// check.
        /// </summary>
        static void Pump()
        {
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Pumps messages until done holds, at most two seconds.</summary>
        static bool Until(Func<bool> done)
        {
            // At most 20 pumps, about two seconds plus handler time. done is checked once more
            // after the loop, so a condition met during the last pump still counts. A false result
            // is left to the caller to assert.
            for (int i = 0; i < 20 && !done(); i++)
            {
                Pump();
            }
            return done();
        }

        /// <summary>A press and release on a control, as the mouse gives it.</summary>
        static void Click(Control c, int x = 5, int y = 5)
        {
            // Calls down, click, mouse-click and up in sequence on the control itself, with no hit
            // testing. The default point (5,5) lies inside the control's top-left corner.
            var e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            Call(c, "OnMouseDown", e);
            Call(c, "OnClick", e);
            Call(c, "OnMouseClick", e);
            Call(c, "OnMouseUp", e);
            Pump();
        }

        /// <summary>
        /// what names the event without its "On", e.g. "MouseDown" calls OnMouseDown, always with
        /// the left button and a click count of one.
        /// </summary>
        static void Mouse(Control c, string what, int x, int y) => Call(c, "On" + what, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));

        static void Type(TextBox box, string text)
        {
            // Only the Text is set; the Return key-down raised next lets handlers that act on
            // Enter take the new value.
            box.Text = text;
            Call(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
            Pump();
        }

        /// <summary>Runs body on a UI thread with a shown MainFormB, then closes it.</summary>
        static void WithMain(Action<MainFormB> body)
        {
            // Set on the UI thread and read here only after Join, so no lock is needed.
            Exception failed = null;
            Thread ui = new Thread(() =>
            {
                MainFormB main = null;
                try
                {
                    main = new MainFormB();
                    main.Show();
                    Pump();
                    body(main);
                }
                catch (Exception ex)
                {
                    failed = ex;
                }
                finally
                {
                    // The body may already have closed the window, e.g. through its close button,
                    // so only a live window is closed here.
                    if (main != null && !main.IsDisposed) main.Close();
                    Pump();
                }
            });
            // Windows Forms controls need a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Waits two minutes at most; a hung message loop fails here instead of blocking the
            // run.
            Assert.True(ui.Join(120000));
            // The inner exception's ToString, stack trace included, goes into the message, so the
            // UI-thread location of the failure is not lost.
            if (failed != null) throw new Exception(failed.ToString());
        }

        /// <summary>
        /// A 4-output DSP-X scheme and its parameter set, written as FormPresetDspx exports them
        /// (base.schme, base.preset): the scheme's function list as an ADSP design gives it (10 PEQ
        /// filters a channel, as in the README's design DSP-X 4IN-4OUT.xml), the parameter area
        /// laid out from it and tied to the scheme by its CRC.
        /// </summary>
        static string MakeDspx(string dir)
        {
            Directory.CreateDirectory(dir);
            var schme = new DspxSchmeArea();
            // Eight records per channel, each with the next address: channel 1 takes 16 to 23 and
            // channel 4 takes 40 to 47, 32 records in all.
            ushort addr = 16;
            for (int ch = 1; ch <= 4; ch++)
            {
                schme.funcList.list.Add(new FuncRecord(FuncName.OutPreGain, ch, addr++));
                schme.funcList.list.Add(new FuncRecord(FuncName.OutPreDelay, ch, addr++, 4800));
                schme.funcList.list.Add(new FuncRecord(FuncName.OutPrePEQ, ch, addr++, 10));
                schme.funcList.list.Add(new FuncRecord(FuncName.OutPreFIR, ch, addr++, 512));
                schme.funcList.list.Add(new FuncRecord(FuncName.OutputGain, ch, addr++));
                schme.funcList.list.Add(new FuncRecord(FuncName.OutputDelay, ch, addr++, 4800));
                schme.funcList.list.Add(new FuncRecord(FuncName.OutputPEQ, ch, addr++, 10));
                schme.funcList.list.Add(new FuncRecord(FuncName.OutputPEQCut, ch, addr++, 2));
            }
            schme.SetIdent();
            var para = new DspxParaArea();
            para.SetIdent();
            // The parameter area shares the scheme's function list and is laid out from it by
            // InitFromAddrList.
            para.funcList = schme.funcList;
            para.InitFromAddrList();
            // The scheme's bytes are built before its dacrc is read, and shcrc is set before the
            // parameter area builds its own bytes.
            schme.UpDataToArry();
            para.shcrc = schme.dacrc;
            para.UpDataToArry();
            // The path is returned without an extension; ".schme" and ".preset" are appended to
            // the same base.
            string path = Path.Combine(dir, "ADSP21489");
            File.WriteAllBytes(path + ".schme", schme.arry);
            File.WriteAllBytes(path + ".preset", para.arry);
            return path;
        }

        /// <summary>
        /// The work area whose ListBtn holds one DeviceEntity tile per added device or group.
        /// </summary>
        static PictureBoxWorkB Work(MainFormB main) => Get<PictureBoxWorkB>(main, "pictureBox");

        /// <summary>
        /// Expects the add-amp tool to append exactly one tile. The last tile's target is cast to
        /// ProductDspx, which throws if it is anything else.
        /// </summary>
        static ProductDspx AddAmp(MainFormB main)
        {
            int before = Work(main).ListBtn.Count;
            Click(Get<Control>(main, "toolAddAmp"));
            Assert.Equal(before + 1, Work(main).ListBtn.Count);
            return (ProductDspx)Work(main).ListBtn.Last().Target;
        }

        /// <summary>
        /// Named by process id so separate test processes use separate folders.
        /// </summary>
        static string scratch = Path.Combine(Path.GetTempPath(), "MainFormBTests-" + System.Diagnostics.Process.GetCurrentProcess().Id);

        [Fact]
        public void TheBorderlessWindowMovesResizesMaximisesAndCloses()
        {
            WithMain(main =>
            {
                Assert.Equal(main.Height - 88 - 5 - 45, Get<Control>(main, "toolMaster").Top);
                Control title = Get<Control>(main, "panelTitle");
                Point at = main.Location;
                // A 30 by 40 pixel drag of the title bar, from (800,10) to (830,50), moves the
                // window by the same amount.
                Mouse(title, "MouseDown", 800, 10);
                Mouse(title, "MouseMove", 830, 50);
                Mouse(title, "MouseUp", 830, 50);
                Assert.Equal(new Point(at.X + 30, at.Y + 40), main.Location);

                // The left edge: the window grows leftwards and its right edge stays.
                at = main.Location;
                int right = main.Right;
                // Cursor.Position follows each event's point in screen terms, so handlers reading
                // either the event or the cursor see the same 20-pixel move left, from x=2 to
                // x=-18.
                Mouse(main, "MouseMove", 2, 300);
                System.Windows.Forms.Cursor.Position = new Point(at.X + 2, at.Y + 300);
                Mouse(main, "MouseDown", 2, 300);
                System.Windows.Forms.Cursor.Position = new Point(at.X - 18, at.Y + 300);
                Mouse(main, "MouseMove", -18, 300);
                Mouse(main, "MouseUp", -18, 300);
                Pump();
                // The left edge moves 20 pixels left while the right edge stays. The width
                // therefore grows by 20 to 1044, and the bottom panel follows at 20 pixels
                // narrower.
                Assert.Equal(at.X - 20, main.Left);
                Assert.Equal(right, main.Right);
                Assert.Equal(1044, main.Width);
                Control bottom = Get<Control>(main, "panelBottom");
                Assert.Equal(main.Width - 20, bottom.Width);

                Click(Get<Control>(main, "btnMax__"));
                // After the click the maximise button is not checked, and MaximizedBounds matches
                // the size of the screen's working area.
                Assert.False(Get<PanelBtnImage>(main, "btnMax__").Checked);
                Assert.Equal(Screen.FromControl(main).WorkingArea.Size, Get<Rectangle>(main, "MaximizedBounds").Size);

                Click(Get<Control>(main, "btnClose"));
                // Either outcome of the close button is accepted: disposed or hidden.
                Assert.True(main.IsDisposed || !main.Visible);
            });
        }

        static FormLoader OpenLoader(MainFormB main, string item, string handler)
        {
            // The handler is given a fresh menu item, and the loader's title is expected to equal
            // that item's text. While the loader shows, the split container is hidden.
            Call(main, handler, new ToolStripMenuItem(item), EventArgs.Empty);
            Pump();
            var loader = Get<FormLoader>(main, "formLoader");
            Assert.Equal(item, loader.Text);
            Assert.False(Get<Control>(main, "splitContainer").Visible);
            return loader;
        }

        /// <summary>
        /// Drags a preset button and releases it at a point of the loader, with the events in
        /// Mono's order: a release raises Click before MouseUp, wherever it is.
        /// </summary>
        static void Drag(FormLoader loader, PanelBtn btn, Point drop)
        {
            // The first 15-pixel move must already have created the FormPresetBtn that follows the
            // drag.
            Mouse(btn, "MouseDown", 5, 5);
            Mouse(btn, "MouseMove", 20, 5);
            Assert.IsType<FormPresetBtn>(Get<Form>(loader, "form"));
            Mouse(btn, "MouseMove", 40, 5);
            Point e = drop;
            // Converts the drop point from loader coordinates to the button's own, by subtracting
            // the button's and its parent's offsets. Example: a button at (10,30) in a panel at
            // (0,100) gets (190,170) for a drop at (200,300).
            e.Offset(-btn.Left - btn.Parent.Left, -btn.Top - btn.Parent.Top);
            // A click comes before the release, as the summary gives the order. The drag form must
            // be gone afterwards.
            Call(btn, "OnClick", new MouseEventArgs(MouseButtons.Left, 1, e.X, e.Y, 0));
            Mouse(btn, "MouseUp", e.X, e.Y);
            Pump();
            Assert.Null(Get<Form>(loader, "form"));
        }

        /// <summary>
        /// First throws if no factory row carries that text, which fails the caller.
        /// </summary>
        static void Drag(FormLoader loader, string preset, Point drop) => Drag(loader, Get<List<PanelBtn>>(loader, "FactPresetBtns").First(b => b.Text == preset), drop);

        /// <summary>
        /// The centre of c in loader coordinates, for a control c placed directly in panel.
        /// </summary>
        static Point Centre(Control c, Control panel) => new Point(panel.Left + c.Left + c.Width / 2, panel.Top + c.Top + c.Height / 2);

        [Fact]
        public void APresetLoaderChoiceRelabelsThePresetButton()
        {
            WithMain(main =>
            {
                FormLoader loader = OpenLoader(main, "Preset Loader", "Menu_Loader_Click");
                List<PanelBtn> slots = Get<List<PanelBtn>>(loader, "UnitPresetBtns");
                // Dropped on slot 3, the preset appears on bottom button 3 with the prefix "002:";
                // the slot shows the bare name and slot 1 stays empty.
                Drag(loader, "SB18_100_C", Centre(slots[3], Get<Control>(loader, "UnitPresetPanel")));
                Assert.Equal("002:SB18_100_C", Get<List<PanelBtn>>(main, "PanelCheckS")[3].Text);
                Assert.Equal("SB18_100_C", slots[3].Text);
                Assert.Equal("", slots[1].Text);

                // A user file, listed as the folder button lists it, into slot 3; then slot 3 to 5.
                string dir = Path.Combine(scratch, "lpst");
                Directory.CreateDirectory(dir);
                File.WriteAllText(Path.Combine(dir, "MySub.lpst"), "");
                // Lists the folder's .lpst files as user preset buttons; the size change then lays
                // them out, so the drag can take positions from them.
                Call(loader, "UserPresetBtnCreate", dir, "*.lpst");
                Call(loader, "OnSizeChanged", EventArgs.Empty);
                PanelBtn file = Get<List<PanelBtn>>(loader, "UserPresetBtns").Single();
                Assert.Equal("MySub.lpst", file.Text);
                // Slot 5 gives "003:" and slot 9 gives "005:", as slot 3 gave "002:": the prefix
                // is (slot+1)/2, and the .lpst extension is dropped. Moving the preset from slot 5
                // to slot 9 empties slot 5.
                Drag(loader, file, Centre(slots[5], Get<Control>(loader, "UnitPresetPanel")));
                Assert.Equal("003:MySub", Get<List<PanelBtn>>(main, "PanelCheckS")[3].Text);
                Drag(loader, slots[5], Centre(slots[9], Get<Control>(loader, "UnitPresetPanel")));
                Assert.Equal("005:MySub", Get<List<PanelBtn>>(main, "PanelCheckS")[3].Text);
                Assert.Equal("", slots[5].Text);

                // Closing the loader brings the split container back.
                Click(Get<Control>(loader, "BtnClose"));
                Assert.True(Get<Control>(main, "splitContainer").Visible);
            });
        }

        /// <summary>
        /// The loader opens the factory list at the preset button's preset: its group and speaker
        /// rows are checked and its presets listed under that speaker, also when an earlier
        /// speaker of the group holds the name (115XTHiQ before 115XT).
        /// </summary>
        [Fact]
        public void ThePresetLoaderOpensTheFactoryListAtTheSpeakerOfThePreset()
        {
            WithMain(main =>
            {
                // The loader reads this label when it opens, so the label is set before the loader
                // exists.
                Get<List<PanelBtn>>(main, "PanelCheckS")[3].Text = "001:115XT_Fi";
                FormLoader loader = OpenLoader(main, "Preset Loader", "Menu_Loader_Click");
                List<PanelBtn> rows = Get<List<PanelBtn>>(loader, "FactPresetBtns");
                // Groups start with "+ " and speakers with "  + "; only the group and the one
                // speaker of the preset are checked.
                Assert.Equal(new[] { "+ COAXIAL", "  + 115XT" }, rows.Where(b => b.Checked).Select(b => b.Text));
                int speaker = rows.FindIndex(b => b.Text == "  + 115XT");
                // The six 115XT presets come right after their speaker row and are followed by the
                // next speaker, 112XT.
                Assert.Equal(new[] { "115XT_Fi", "115XT_Fi_100", "115XT_FR", "115XT_FR_100", "115XT_MO", "115XT_MO_100", "  + 112XT" },
                    rows.Skip(speaker + 1).Take(7).Select(b => b.Text));
                // The next row after 115XTHiQ is another speaker row, so 115XTHiQ was not
                // expanded, although its name begins with 115XT.
                Assert.Equal("  + 12XTA", rows[rows.FindIndex(b => b.Text == "  + 115XTHiQ") + 1].Text);
                // Slot 1 holds the bare preset name, without the "001:" prefix.
                Assert.Equal("115XT_Fi", Get<List<PanelBtn>>(loader, "UnitPresetBtns")[1].Text);
                // Set again while another group is open: that group closes and no row is doubled.
                List<string> shown = rows.Select(b => b.Text).ToList();
                // Expanding SUB before SetUnitPreset checks that the second call collapses it: the
                // rows must equal the snapshot exactly.
                Call(rows.First(b => b.Text == "+ SUB"), "OnClick", EventArgs.Empty);
                loader.SetUnitPreset(0, "115XT_Fi");
                Assert.Equal(shown, rows.Select(b => b.Text));
                Assert.Equal(new[] { "+ COAXIAL", "  + 115XT" }, rows.Where(b => b.Checked).Select(b => b.Text));
            });
        }

        [Fact]
        public void TheCustomPresetBuilderTakesADroppedPresetWithoutSlots()
        {
            WithMain(main =>
            {
                FormLoader loader = OpenLoader(main, "Custom Preset Builder", "Menu_Custom_Click");
                // The SUB group and then its SB18 speaker are opened, so that the SB18 presets are
                // listed for the drag.
                Call(Get<List<PanelBtn>>(loader, "FactPresetBtns").First(b => b.Text == "+ SUB"), "OnClick", EventArgs.Empty);
                Call(Get<List<PanelBtn>>(loader, "FactPresetBtns").First(b => b.Text == "  + SB18"), "OnClick", EventArgs.Empty);
                var custom = Get<List<PanelPresetCustom>>(loader, "CustPresetBtns");
                Assert.Equal(4, custom.Count);
                // The custom panels' own Left and Top are used as the drop point, 20 pixels inside
                // the second panel. The bottom button still gets a "001:" label.
                Drag(loader, "SB18_60", new Point(custom[1].Left + 20, custom[1].Top + 20));
                Assert.Equal("001:SB18_60", Get<List<PanelBtn>>(main, "PanelCheckS")[3].Text);
            });
        }

        [Fact]
        public void ThePresetBankBuilderFillsASlotAndClearsIt()
        {
            WithMain(main =>
            {
                FormLoader loader = OpenLoader(main, "Preset Bank Builder", "Menu_Bank_Click");
                Call(Get<List<PanelBtn>>(loader, "FactPresetBtns").First(b => b.Text == "+ SUB"), "OnClick", EventArgs.Empty);
                Call(Get<List<PanelBtn>>(loader, "FactPresetBtns").First(b => b.Text == "  + SB18"), "OnClick", EventArgs.Empty);
                var bank = Get<List<PanelPresetBank>>(loader, "BankPresetBtns");
                Drag(loader, "SB18_60_Cx", Centre(bank[4], Get<Control>(loader, "UnitPresetPanel")));
                Assert.Equal("SB18_60_Cx", bank[4].Text);
                // Only bank slot 4 gets the preset; every other slot stays empty.
                Assert.All(bank.Where((b, i) => i != 4), b => Assert.Equal("", b.Text));
                // A click near the left keeps the entry. A click 28 pixels in from the right edge,
                // halfway down, clears it.
                Click(bank[4]);
                Assert.Equal("SB18_60_Cx", bank[4].Text);
                Click(bank[4], bank[4].Width - 28, bank[4].Height / 2);
                Assert.Equal("", bank[4].Text);
            });
        }

        /// <summary>Opens the selector of a bottom button and clicks its entry.</summary>
        static void Choose(MainFormB main, int button, string entry)
        {
            Click(Get<List<PanelBtn>>(main, "PanelCheckS")[button]);
            var selector = Get<FormSelector>(main, "formSelector");
            // The selector's Chan is one-based, so button 0 opens channel 1.
            Assert.Equal(button + 1, selector.Chan);
            // Searches the selector's controls and their direct children, one level deep, for the
            // entry button.
            IEnumerable<Control> all = selector.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>()));
            Click(all.OfType<PanelBtn>().First(b => b.Text == entry));
        }

        [Fact]
        public void TheBottomSelectorsRelabelTheirButtons()
        {
            WithMain(main =>
            {
                List<PanelBtn> buttons = Get<List<PanelBtn>>(main, "PanelCheckS");
                Choose(main, 0, "LA4X");
                Assert.Equal("LA4X", buttons[0].Text);
                Choose(main, 2, "77");
                Assert.Equal("77", buttons[2].Text);
                Choose(main, 3, "SB18_100");
                // Button 3 gets a "001:" prefix on the preset name, and button 6 shows "SB_A+" for
                // the entry "A + B", not the entry text.
                Assert.Equal("001:SB18_100", buttons[3].Text);
                Choose(main, 6, "A + B");
                Assert.Equal("SB_A+", buttons[6].Text);
                // Pressing the open selector's button again closes it.
                Click(buttons[6]);
                Assert.Null(Get<FormSelector>(main, "formSelector"));
                Assert.False(buttons[6].Checked);
            });
        }

        [Fact]
        public void SetupTuningAndLiveSwapTheLabelsToolsAndButtons()
        {
            WithMain(main =>
            {
                var bottom = Get<SyveTro.PanelBottom>(main, "panelBottom");
                List<PanelBtn> buttons = Get<List<PanelBtn>>(main, "PanelCheckS");
                Assert.True(Get<Control>(main, "toolAddAmp").Visible);
                // In Setup the bottom buttons are parented on the bottom panel.
                Assert.All(buttons, b => Assert.Same(bottom, b.Parent));

                Click(Get<Control>(main, "toolTuning"));
                // Tuning swaps in eight labels and detaches every bottom button, giving them a
                // null parent. It hides the add-amp tool and shows the copy tool.
                Assert.Equal(new[] { "Preset/CFG", "Input", "Mute", "Polarity", "Autofilter", "Contour EQ", "Resources", "Status" }, bottom.Text);
                Assert.False(Get<Control>(main, "toolAddAmp").Visible);
                Assert.True(Get<Control>(main, "toolCopy__").Visible);
                Assert.All(buttons, b => Assert.Null(b.Parent));

                Click(Get<Control>(main, "toolLive__"));
                // Live changes the sixth label and the tools again. Returning to Setup restores
                // the first label and the buttons' parent.
                Assert.Equal("Mains Voltage", bottom.Text[5]);
                Assert.True(Get<Control>(main, "toolRTA___").Visible);
                Assert.False(Get<Control>(main, "toolCopy__").Visible);

                Click(Get<Control>(main, "toolSetup_"));
                Assert.Equal("Type", bottom.Text[0]);
                Assert.All(buttons, b => Assert.Same(bottom, b.Parent));
            });
        }

        [Fact]
        public void AddAmpBuildsAVirtualDspxFromTheFilesTheSettingNames()
        {
            // The setting file is written next to the test assembly, where PublicVar.Load reads
            // it.
            string xml = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AudioManage.xml");
            string path = MakeDspx(Path.Combine(scratch, "amp"));
            string kept = PublicVar.Path_Dspx__;
            // Only Config/Path_Dspx__ is set, to the base path MakeDspx returns.
            File.WriteAllText(xml, $"<?xml version=\"1.0\" encoding=\"utf-8\" ?><set><Config><Path_Dspx__>{path}</Path_Dspx__></Config></set>");
            try
            {
                PublicVar.Load();
                // Checks that the setting was read before any amp is built from it.
                Assert.Equal(path, PublicVar.Path_Dspx__);
                WithMain(main =>
                {
                    ProductDspx amp = AddAmp(main);
                    DeviceEntity tile = Work(main).ListBtn.Last();
                    Assert.Equal(DeviceEntityStatus.Virtual, tile.Status);
                    Assert.Equal(amp.TextTwo, tile.Text);
                    Assert.Equal(EntityState.Virtual, amp.EntityState);
                    // The four channels of the written scheme give four outputs and four
                    // pre-outputs.
                    Assert.Equal(4, amp.paraArea.modePara.CountOutPut);
                    Assert.Equal(4, amp.paraArea.modePara.CountOutPre);
                });
            }
            finally
            {
                // PublicVar is static and shared by the tests, so the setting file is removed and
                // the old path put back even after a failure.
                File.Delete(xml);
                PublicVar.Path_Dspx__ = kept;
            }
        }

        [Fact]
        public void ATileInTuningOpensTheDspxEditorWhoseGainEditChangesTheDevice()
        {
            PublicVar.Path_Dspx__ = MakeDspx(Path.Combine(scratch, "tuning"));
            WithMain(main =>
            {
                ProductDspx amp = AddAmp(main);
                // The tile's rectangle is taken before the switch to Tuning and used to press
                // inside that tile.
                Rectangle rect = Work(main).ListBtn.Last().Rect;
                Click(Get<Control>(main, "toolTuning"));
                Press(Work(main), new Point(rect.X + 10, rect.Y + 10));
                FormDSPX dspx = Get<FormDSPX>(main, "form");
                Assert.NotNull(dspx);
                Form[] pages = Get<Form[]>(dspx, "pages");
                // Fader 1 of the gain page edits OutPrePart[1], the same index.
                var gain = Get<SignalDisplayXandFader[]>(Assert.IsType<FormOnlyGain>(pages[0]), "Fader")[1];
                Type(gain.Controls.OfType<TextBoxX>().First(), "-6");
                Assert.Equal(-6f, amp.paraArea.modePara.OutPrePart[1].gain.gain);
                Click(gain.Controls.OfType<PanelBtn>().First(c => c.Text == "M"));
                Assert.Equal(1, amp.paraArea.modePara.OutPrePart[1].gain.mute);

                List<PanelBtn> buttons = Get<List<PanelBtn>>(dspx, "buttons");
                Click(buttons[1]);
                var dely = Get<SignalDisplayXandFader[]>(Assert.IsType<FormOnlyDely>(pages[1]), "Fader")[1];
                // The delay page's fader for the same channel already shows the mute set on the
                // gain page.
                Assert.True(dely.Mute);
                Click(dely.Controls.OfType<PanelBtn>().First(c => c.Text == "+"));
                Assert.Equal(1, amp.paraArea.modePara.OutPrePart[1].gain.phase);
                // The polarity change reaches the gain page's fader later, so the check waits on
                // it with Until.
                Assert.True(Until(() => gain.Pola));

                Click(buttons[2]);
                Click(buttons[3]);
                // Pages 2 and 3 are checked only after their buttons are clicked. After the last
                // click page 3 shows and page 0 is hidden.
                Assert.IsType<FormOutPutPEQ>(pages[2]);
                Assert.IsType<FormContourEQ>(pages[3]);
                Assert.True(pages[3].Visible && !pages[0].Visible);
            });
        }

        /// <summary>A DSP-X amp that keeps the gain updates its pages ask it to write.</summary>
        class GainOps : ProductDspx
        {
            public List<GainOp> Ops = new List<GainOp>();
            /// <summary>
            /// Records each requested operation instead of passing it on, so the order of writes
            /// can be compared.
            /// </summary>
            public override void UpdataGain(DestGrop dest, int mod_id, int chan, GainOp op) => Ops.Add(op);
        }

        [Fact]
        public void TheGainPageWritesAMuteAsAMuteAndAPolarityAsAPhase()
        {
            WithMain(main =>
            {
                var amp = new GainOps();
                var schme = new DspxSchmeArea();
                ushort addr = 16;
                for (int ch = 1; ch <= 4; ch++)
                {
                    // A smaller scheme with gain and PEQ only: channel 1 takes 16 and 17 and
                    // channel 4 takes 22 and 23.
                    schme.funcList.list.Add(new FuncRecord(FuncName.OutPreGain, ch, addr++));
                    schme.funcList.list.Add(new FuncRecord(FuncName.OutPrePEQ, ch, addr++, 10));
                }
                amp.paraArea.funcList = schme.funcList;
                amp.paraArea.InitFromAddrList();
                // A host panel 914 by 400 pixels, placed on the shown window, for the gain page to
                // build in.
                var host = new Panel { Size = new Size(914, 400) };
                main.Controls.Add(host);
                // The page takes the product by ref as ProductDspBase, so it is passed through a
                // variable of that type.
                ProductDspBase prod = amp;
                var fader = Get<SignalDisplayXandFader[]>(new FormOnlyGain(ref prod, host), "Fader")[2];
                Click(fader.Controls.OfType<PanelBtn>().First(c => c.Text == "M"));
                Assert.Equal(1, amp.paraArea.modePara.OutPrePart[2].gain.mute);
                // The mute button leads to exactly one OpMute_ write. The polarity button then
                // adds one OpPhase and sets phase, not mute.
                Assert.Equal(new[] { GainOp.OpMute_ }, amp.Ops.ToArray());
                Click(fader.Controls.OfType<PanelBtn>().First(c => c.Text == "+"));
                Assert.Equal(1, amp.paraArea.modePara.OutPrePart[2].gain.phase);
                Assert.Equal(new[] { GainOp.OpMute_, GainOp.OpPhase }, amp.Ops.ToArray());
            });
        }

        [Fact]
        public void TheOutputPeqPageBuildsOnItsDefaultsWithoutAnAmp()
        {
            WithMain(main =>
            {
                using (var page = new FormOutPutPEQ())
                {
                    // Built without an amp, the page is visible right after construction and holds
                    // four channel parameter sets.
                    Assert.True(page.Visible);
                    Assert.Equal(4, Get<OutPutPara[]>(page, "chanPara").Length);
                }
            });
        }

        static void Press(PictureBoxWorkB work, Point p)
        {
            // A press and release at the same point on the work area, with no click event between
            // them.
            Mouse(work, "MouseDown", p.X, p.Y);
            Mouse(work, "MouseUp", p.X, p.Y);
            Pump();
        }

        /// <summary>The centre of channel box chan (0-3) on a tile, as DrawEntity places them.</summary>
        static Point ChanBox(DeviceEntity tile, int chan) => new Point(tile.Rect.X + 6 + 28 * chan + 10, tile.Rect.Bottom - 10);

        /// <summary>
        /// Two amps and a group that joins channels 1 and 2 of the first and 1 and 3 of the second,
        /// opened in Tuning.
        /// </summary>
        static FormDSPX Grouped(MainFormB main, out ProductDspx a, out ProductDspx b, out GroupPre_and_Out group)
        {
            PictureBoxWorkB work = Work(main);
            // The first amp is tile 0, the second tile 1 and the group tile 2.
            a = AddAmp(main);
            b = AddAmp(main);
            Click(Get<Control>(main, "toolAddGrp"));
            DeviceEntity[] tiles = work.ListBtn.ToArray();
            group = Assert.IsType<GroupPre_and_Out>(tiles[2].Target);
            // Pressing 60 pixels in and 5 pixels down on the group tile selects the group. The
            // channel boxes pressed after it are then bound to that group.
            Press(work, new Point(tiles[2].Rect.X + 60, tiles[2].Rect.Y + 5));
            Press(work, ChanBox(tiles[0], 0));
            Press(work, ChanBox(tiles[0], 1));
            Press(work, ChanBox(tiles[1], 0));
            Press(work, ChanBox(tiles[1], 2));
            // Each member's chanFlag has one bit per joined channel. Channels 0 and 1 of the first
            // amp give 1|2 = 3, and channels 0 and 2 of the second give 1|4 = 5.
            Assert.Equal(new uint[] { 3, 5 }, group.link.Select(l => l.chanFlag));

            Click(Get<Control>(main, "toolTuning"));
            // In Tuning, the same press on the group tile opens its editor in the main window's
            // form field.
            Press(work, new Point(tiles[2].Rect.X + 60, tiles[2].Rect.Y + 5));
            return Get<FormDSPX>(main, "form");
        }

        [Fact]
        public void AGroupEqEditReachesEachJoinedChannelOfEachMember()
        {
            PublicVar.Path_Dspx__ = MakeDspx(Path.Combine(scratch, "group"));
            WithMain(main =>
            {
                FormDSPX dspx = Grouped(main, out ProductDspx a, out ProductDspx b, out GroupPre_and_Out group);
                Click(Get<List<PanelBtn>>(dspx, "buttons")[1]);
                var morphing = Assert.IsType<FormGroup_Morphing>(Get<Form[]>(dspx, "pages")[1]);
                DataGridView contour = Get<DataGridView>(morphing, "dgvFilter");
                // The cell is clicked before its value is set, as a user selects a cell before
                // typing.
                Call(contour, "OnCellClick", new DataGridViewCellEventArgs(1, 2));
                contour.Rows[2].Cells[1].Value = "3";
                Pump();
                Assert.Equal(3f, group.prePara.Contour.gain);

                Click(Get<List<PanelBtn>>(dspx, "buttons")[2]);
                var eq = Assert.IsType<FormGroup_EQ>(Get<Form[]>(dspx, "pages")[2]);
                DataGridView grid = Get<DataGridView>(eq, "dgvFilter");
                Call(grid, "OnCellClick", new DataGridViewCellEventArgs(1, 2));
                grid.Rows[2].Cells[1].Value = "6";
                Pump();

                // The edit lands on the group and on every joined channel. Channel 1 of the second
                // amp, not joined, keeps gain 0.
                Assert.Equal(6f, group.prePara.FtArry[0].gain);
                Assert.Equal(6f, a.paraArea.modePara.OutPrePart[0].FtArry[0].gain);
                Assert.Equal(6f, b.paraArea.modePara.OutPrePart[0].FtArry[0].gain);
                Assert.Equal(6f, b.paraArea.modePara.OutPrePart[2].FtArry[0].gain);
                Assert.Equal(0f, b.paraArea.modePara.OutPrePart[1].FtArry[0].gain);

                // Reset (R) runs through all 10 bands of the design and reaches the joined channels
                Click(Get<PanelBtn>(eq, "btnReset"));
                Assert.Equal(0f, a.paraArea.modePara.OutPrePart[0].FtArry[0].gain);

                // A PEQ paste reaches the joined channels as well.
                var clip = (OutPrePara)group.prePara.Clone();
                clip.FtArry[0].enable = 1;
                clip.FtArry[0].gain = 5;
                // The paste is handed straight to the page's message handler as a PAST_PEQ message
                // from the main source.
                eq.MessageProcess(new WindowsFormsDSP.UserMessage.P2P(WindowsFormsDSP.UserMessage.MsgSource.Main),
                    WindowsFormsDSP.UserMessage.MSG_TYPE.PAST_PEQ, new WindowsFormsDSP.UserMessage.OneValueMessage<object>(clip));
                Assert.Equal(5f, a.paraArea.modePara.OutPrePart[0].FtArry[0].gain);
                Assert.Equal(5f, b.paraArea.modePara.OutPrePart[2].FtArry[0].gain);
            });
        }

        [Fact]
        public void UnbindingAChannelTakesItOutOfTheSelectedGroup()
        {
            PublicVar.Path_Dspx__ = MakeDspx(Path.Combine(scratch, "unbind"));
            WithMain(main =>
            {
                PictureBoxWorkB work = Work(main);
                AddAmp(main);
                Click(Get<Control>(main, "toolAddGrp"));
                Click(Get<Control>(main, "toolAddGrp"));
                DeviceEntity[] tiles = work.ListBtn.ToArray();
                var second = Assert.IsType<GroupPre_and_Out>(tiles[2].Target);
                // The first group takes channel 0. The second group takes channel 1 and then loses
                // it on a second press, which leaves its link list empty while the first group
                // keeps flag 1.
                Press(work, new Point(tiles[1].Rect.X + 60, tiles[1].Rect.Y + 5));
                Press(work, ChanBox(tiles[0], 0));
                Press(work, new Point(tiles[2].Rect.X + 60, tiles[2].Rect.Y + 5));
                Press(work, ChanBox(tiles[0], 1));
                Press(work, ChanBox(tiles[0], 1));
                Assert.Empty(second.link);
                Assert.Equal(new uint[] { 1 }, ((GroupPre_and_Out)tiles[1].Target).link.Select(l => l.chanFlag));
            });
        }

        [Fact]
        public void AGroupGainEditReachesTheJoinedChannelsOnly()
        {
            PublicVar.Path_Dspx__ = MakeDspx(Path.Combine(scratch, "groupgain"));
            WithMain(main =>
            {
                FormDSPX dspx = Grouped(main, out ProductDspx a, out ProductDspx b, out GroupPre_and_Out group);
                var page = Assert.IsType<FormGroup_GainDelay>(Get<Form[]>(dspx, "pages")[0]);
                Type(Get<TextBoxX>(page, "TextBoxGain_"), "-4");
                Assert.Equal(-4f, group.prePara.gain.gain);
                // The gains run over amp a's four pre-outputs and then amp b's. Flags 3 and 5 give
                // -4 at channels 0 and 1 of a and at channels 0 and 2 of b.
                Assert.Equal(new[] { -4f, -4f, 0f, 0f, -4f, 0f, -4f, 0f },
                    new[] { a, b }.SelectMany(amp => amp.paraArea.modePara.OutPrePart.Select(p => p.gain.gain)));
            });
        }
    }
}
