/*
 * Tests for the options window and the settings file, all sharing the static PublicVar settings
 * and one file beside the program. Each test sets those settings, then either drives a real window
 * or calls Load and Save directly, and checks the result. xUnit makes a new instance for every
 * test, so Dispose runs after each one: it puts the settings back to their defaults and deletes
 * the file, so nothing carries over to the next test. The window tests run on their own STA thread
 * through OnMainForm. Private form members are reached by reflection through Field and Call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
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
    /// The options (FormOptionDef) as the main window opens them, and the settings file
    /// AudioManage.xml beside the program (PublicVar.Load / Save).
    /// </summary>
    public class OptionsTests : IDisposable
    {
        /// <summary>
        /// BrokenSettingsFileKeepsTheDefaults writes this path and then calls Load, so it is the
        /// file the settings tests read. Dispose deletes it so one test's saved settings never
        /// reach another test.
        /// </summary>
        readonly string xml = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AudioManage.xml");

        public void Dispose()
        {
            // Defaults runs before the delete, so any port a test started is stopped first.
            Defaults();
            File.Delete(xml);
        }

        static void Defaults()
        {
            // Each helper in the device list is stopped, so a port one test opened is not still
            // open in the next.
            foreach (HelperBase helper in PublicVar.devices.list)
            {
                helper.Stop();
            }
            PublicVar.Language = "";
            PublicVar.LoadPreset = true;
            PublicVar.CheckUpdateCycle = 0;
            PublicVar.CheckUpdateLast = null;
            PublicVar.FormStyle = 0;
            PublicVar.Path_DspXml = PublicVar.Path_DeInfo = PublicVar.Path_McuHex = PublicVar.Path_Schme_ = "";
            PublicVar.ScanAddress = "";
            // Factory mode is kept in two PublicVar classes, the aliased one and the Communication
            // one, and FactoryCodeTypedInTheOptionsTurnsFactoryModeOn checks both, so both are
            // reset here.
            PublicVar.Debug = PublicVar.FactoryMode = WindowsFormsDSP.Communication.PublicVar.FactoryMode = false;
            // Refresh runs last, after ScanAddress has been cleared.
            PublicVar.devices.Refresh();
        }

        static T Field<T>(object owner, string name)
        {
            // Only fields declared on the runtime type itself are searched, and base types are
            // not. GetField gives null for any other name, and GetValue then throws.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        static void Call(object owner, string name, params object[] args)
        {
            // A method's own exception comes back wrapped in TargetInvocationException; OnMainForm
            // unwraps it.
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }

        /// <summary>
        /// Runs body on the UI thread of a shown main window, then closes it (which saves the
        /// settings, as closing the program does).
        /// </summary>
        static void OnMainForm(Action<MainForm> body)
        {
            // The UI thread writes this and the test thread reads it only after Join, so no lock
            // is needed.
            Exception failed = null;
            Thread ui = new Thread(() =>
            {
                try
                {
                    MainForm main = new MainForm();
                    // Body is queued from Shown, so it runs once the window is up and
                    // Application.Run is pumping. Close follows even when body throws, which ends
                    // Run and lets the thread exit.
                    main.Shown += (s, e) => main.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            body(main);
                        }
                        catch (Exception ex)
                        {
                            failed = ex;
                        }
                        main.Close();
                    }));
                    Application.Run(main);
                }
                catch (Exception ex)
                {
                    // A failure from body is kept in preference to a later one from Run or from
                    // closing.
                    failed = failed ?? ex;
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Waits at most 60 s, so a hung window fails the test instead of blocking it.
            Assert.True(ui.Join(60000));
            if (failed is TargetInvocationException && failed.InnerException != null) failed = failed.InnerException;
            // Rethrows on the test thread and keeps the original stack trace.
            if (failed != null) ExceptionDispatchInfo.Capture(failed).Throw();
        }

        static FormOptionDef OpenOptions(MainForm main)
        {
            // Single fails if the click left no options window, or more than one, in the main
            // window's tools list.
            Field<ToolStripMenuItem>(main, "menuOption").PerformClick();
            return Field<List<Form>>(main, "tools").OfType<FormOptionDef>().Single();
        }

        [Fact]
        public void LanguageChosenInTheOptionsRetextsTheOpenWindows()
        {
            // The strings are read for fixed cultures, so the expectations do not depend on the
            // machine's culture. NotEqual makes sure a change of language would actually show in
            // the text.
            string zh = Resource.ResourceManager.GetString("Option", new CultureInfo("zh-CN"));
            string en = Resource.ResourceManager.GetString("Option", new CultureInfo("en-US"));
            string presetEn = Resource.ResourceManager.GetString("PresetManager", new CultureInfo("en-US"));
            Assert.NotEqual(zh, en);
            // This is set before MainForm exists, so the windows first open in Chinese.
            PublicVar.Language = "zh-CN";
            OnMainForm(main =>
            {
                Field<ToolStripMenuItem>(main, "menuPresetManager").PerformClick();
                FormOptionDef option = OpenOptions(main);
                Assert.Equal(zh, option.Text);

                // Selecting this index must switch the program to en-US. The options window, the
                // main menu, the preset manager opened earlier and its tab page are all expected
                // to take the new text.
                Field<ComboBox>(option, "comboBoxLanguage").SelectedIndex = 1;

                Assert.Equal("en-US", PublicVar.Language);
                Assert.Equal("en-US", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal(en, option.Text);
                Assert.Equal(en, Field<ToolStripMenuItem>(main, "menuOption").Text);
                FormPresetManger presets = Field<FormPresetManger>(main, "formPresetManger");
                Assert.Equal(presetEn, presets.Text);
                Assert.Equal(presetEn, ((TabPage)presets.Parent).Text);
            });
        }

        [Fact]
        public void FactoryCodeTypedInTheOptionsTurnsFactoryModeOn()
        {
            OnMainForm(main =>
            {
                FormOptionDef option = OpenOptions(main);
                Action<string> type = keys =>
                {
                    // Each character goes to the form's own KeyPress handler, and the carriage
                    // return ends an entry.
                    foreach (char c in keys) Call(option, "FormOptionDef_KeyPress", option, new KeyPressEventArgs(c));
                };
                // An entry with one digit too many leaves factory mode off; the exact code then
                // turns it on in both PublicVar classes.
                type("2701567\r");
                Assert.False(PublicVar.FactoryMode);
                type("270156\r");
                Assert.True(PublicVar.FactoryMode);
                Assert.True(WindowsFormsDSP.Communication.PublicVar.FactoryMode);
            });
        }

        [Fact]
        public void SaveThenLoadRestoresEverySetting()
        {
            // The loopback helper is started so that Save records a port that is open.
            PublicVar.ScanAddress = "127.0.0.1";
            PublicVar.devices.Refresh();
            Assert.True(PublicVar.devices.Find("127.0.0.1").Start());
            PublicVar.Language = "en-US";
            PublicVar.LoadPreset = false;
            PublicVar.CheckUpdateCycle = 7;
            PublicVar.CheckUpdateLast = "2024-05-06";
            PublicVar.FormStyle = 1;
            PublicVar.Path_DspXml = "/tmp/dsp xml";
            PublicVar.Path_DeInfo = "/tmp/deinfo";
            PublicVar.Path_McuHex = "/tmp/mcu";
            PublicVar.Path_Schme_ = "/tmp/schme";
            PublicVar.Save();

            // Defaults stops that port and clears every field, so each value asserted below can
            // only have come from the file.
            Defaults();
            PublicVar.Load();

            Assert.Equal("en-US", PublicVar.Language);
            Assert.False(PublicVar.LoadPreset);
            Assert.Equal(7, PublicVar.CheckUpdateCycle);
            Assert.Equal("2024-05-06", PublicVar.CheckUpdateLast);
            Assert.Equal(1, PublicVar.FormStyle);
            Assert.Equal("/tmp/dsp xml", PublicVar.Path_DspXml);
            Assert.Equal("/tmp/deinfo", PublicVar.Path_DeInfo);
            Assert.Equal("/tmp/mcu", PublicVar.Path_McuHex);
            Assert.Equal("/tmp/schme", PublicVar.Path_Schme_);
            Assert.Equal("127.0.0.1", PublicVar.ScanAddress);
            // The port open at saving is open again, and only that one.
            Assert.Equal(new[] { "127.0.0.1" }, PublicVar.devices.GetOPen());
        }

        [Fact]
        public void BrokenSettingsFileKeepsTheDefaults()
        {
            // The document is cut short: Config and set are never closed. Load must then leave
            // every value at its default, even the ones the fragment holds.
            File.WriteAllText(xml, "<?xml version=\"1.0\" encoding=\"utf-8\" ?><set><Config><Language>en-US</Language>"
                + "<LoadPreset>False</LoadPreset><FormStyle>1</FormStyle><Path_McuHex>/tmp/mcu</Path_McuHex>");
            PublicVar.Load();
            Assert.Equal("", PublicVar.Language);
            Assert.True(PublicVar.LoadPreset);
            Assert.Equal(0, PublicVar.FormStyle);
            Assert.Equal("", PublicVar.Path_McuHex);
        }

        [Fact]
        public void PortStoppedInTheOptionsIsClosedAndReopens()
        {
            PublicVar.ScanAddress = "127.0.0.1";
            PublicVar.devices.Refresh();
            HelperBase loop = PublicVar.devices.Find("127.0.0.1");
            List<string> stopped = new List<string>();
            FormOptionDef option = new FormOptionDef();
            option.MessageEvent = (p, cmd, msg) =>
            {
                if (cmd == MSG_TYPE.SOCKET_STOP) stopped.Add(((OneValueMessage<string>)msg).value);
                return 0;
            };
            DataGridView grid = Field<DataGridView>(option, "dataGridView1");
            // row is the grid row whose column 1 holds the loopback address. Clicks reach the
            // grid's CellContentClick handler by column index.
            int row = grid.Rows.Cast<DataGridViewRow>().Single(r => "127.0.0.1".Equals(r.Cells[1].Value)).Index;
            Action<int> click = column => Call(option, "dataGridView1_CellContentClick", grid, new DataGridViewCellEventArgs(column, row));
            byte[] probe = { 0x02 };

            // Column 3 starts the port, column 4 stops it, and column 2 shows the state text.
            click(3);
            Assert.True(loop.IsOpened());
            // A one-byte probe to loopback port 9 returns 1 while the port is open and -1 once it
            // is stopped.
            Assert.Equal(1, loop.Send(probe, "127.0.0.1:9"));
            click(4);
            Assert.False(loop.IsOpened());
            Assert.Equal(-1, loop.Send(probe, "127.0.0.1:9"));
            // The stop also raises SOCKET_STOP with the address, exactly once.
            Assert.Equal(new[] { "127.0.0.1" }, stopped);
            Assert.Equal(Resource.Stopped, grid.Rows[row].Cells[2].Value);
            click(3);
            Assert.True(loop.IsOpened());
            Assert.Equal(1, loop.Send(probe, "127.0.0.1:9"));
            Assert.Equal(Resource.Enabled, grid.Rows[row].Cells[2].Value);
            option.Dispose();
        }
    }
}
