/*
 * Tests the preset tooling end to end. The design analysis forms produce scheme and preset byte
 * images, which the tests write to a temporary folder, read back through ImExportBinary and add to
 * a copied SQLite store. Virtual products then load and save those images through their IMPORT and
 * EXPORT messages. Modal windows opened on the test thread are answered by Modals, which polls
 * Application.OpenForms on a WinForms timer and feeds queued paths to file dialogs. Private form
 * members are reached by reflection helpers that search base types. Tests that use the store copy
 * it into the test folder and run both stores' Check before touching it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using SOLLATIA;
using WindowsFormsDSP;
using WindowsFormsDSP.Communication;
using WindowsFormsDSP.SQLite.Dspp;
using WindowsFormsDSP.UserMessage;
using Xunit;
using Xunit.Abstractions;

namespace AudioManage.Tests
{
    /// <summary>
    /// Answers the modal windows that the code opens on the test's thread, as a user would: a
    /// file dialog gets the next queued path typed into its file name box and Open/Save (a null
    /// path cancels it); a message box is answered with its accept button (or its cancel button
    /// while Refuse is set) and its text is kept; any other modal window is closed. Mono fires no
    /// timer while a tick runs, so a window that an answer opens would stay: Mono's file dialog
    /// is pointed at an existing last folder, lest it open a box about a missing one.
    /// </summary>
    internal sealed class Modals : IDisposable
    {
        /// <summary>
        /// Paths handed out in order, one per file dialog; once the queue is empty, each later
        /// dialog gets null and is cancelled.
        /// </summary>
        private readonly Queue<string> files = new Queue<string>();
        /// <summary>
        /// Forms already answered. A form stays in Application.OpenForms until it has really
        /// closed, so without this set a later tick would answer the same window a second time.
        /// </summary>
        private readonly HashSet<Form> seen = new HashSet<Form>();
        /// <summary>
        /// A WinForms timer raises Tick on the thread that created it, through that thread's
        /// message loop, which a modal window's own loop keeps running. A Modals must therefore be
        /// made on the thread that then opens the windows. It checks every 100 ms.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
        /// <summary>
        /// Text of each message box answered, in the order they appeared; tests count it to tell
        /// whether a question or an error was shown.
        /// </summary>
        public readonly List<string> Boxes = new List<string>();
        /// <summary>
        /// Any other modal window is closed; its type is kept.
        /// </summary>
        public readonly List<string> Others = new List<string>();
        /// <summary>
        /// Read at each answer, so it can be switched between boxes while the Modals runs.
        /// </summary>
        public bool Refuse;

        /// <summary>
        /// One path per expected file dialog, in order, where a null entry cancels that dialog.
        /// With no arguments the timer still runs, so message boxes are answered and other windows
        /// closed.
        /// </summary>
        public Modals(params string[] paths)
        {
            foreach (string path in paths) files.Enqueue(path);
            // Only the first path sets the dialog's last folder; later paths are typed in full, so
            // they need no such folder.
            if (paths.Length != 0 && paths[0] != null)
            {
                LastFolder(paths[0]);
            }
            // The timer starts at once, so the object is made just before the call that opens the
            // window and disposed once that call returns.
            timer.Tick += Tick;
            timer.Start();
        }

        /// <summary>
        /// A file dialog is answered once it has listed its folder, as a user would: Mono's can
        /// hang when it closes while the thread that lists the folder still runs.
        /// </summary>
        internal static bool Listed(Form dialog)
        {
            // Looks for Mono's file view among the dialog's direct children by type name. Where no
            // such control exists, view is null and the dialog counts as listed at once.
            Control view = dialog.Controls.Cast<Control>().FirstOrDefault(c => c.GetType().Name == "MWFFileView");
            // A null view or vfs short-circuits the chain to a null worker, which Listed treats as
            // a finished listing.
            object vfs = view?.GetType().GetField("vfs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
            Thread worker = (Thread)vfs?.GetType().GetField("worker", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(vfs);
            // While the worker still runs, Tick skips the dialog and looks again on the next tick,
            // 100 ms later.
            return worker == null || !worker.IsAlive;
        }

        /// <summary>
        /// Points Mono's file dialog at the folder of path, which exists, before it opens.
        /// </summary>
        internal static void LastFolder(string path)
        {
            // MWFConfig exists only in Mono's WinForms assembly; elsewhere the lookup gives null
            // and nothing is set.
            Type config = typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig");
            if (config != null)
            {
                // Only the folder part is stored: for dir + "design.preset", Path.GetDirectoryName
                // gives dir without its trailing separator.
                config.GetMethod("SetValue", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    .Invoke(null, new object[] { "FileDialog", "LastFolder", Path.GetDirectoryName(path) });
            }
        }

        private void Tick(object sender, EventArgs e)
        {
            // The open forms are copied to an array first, because answering a form closes it and
            // changes the collection during the loop.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                // Only visible modal forms are handled. A modeless window such as a test's shown
                // main form is left alone.
                if (!form.Modal || !form.Visible || seen.Contains(form)) continue;
                // The full type name picks the answer by substring: CommonDialog means a file
                // dialog, MessageBox a message box, and anything else is closed.
                string kind = form.GetType().FullName;
                // This check comes before the form is added to seen, so a dialog still listing its
                // folder is looked at again on a later tick.
                if (kind.Contains("CommonDialog") && !Listed(form)) continue;
                seen.Add(form);
                if (kind.Contains("CommonDialog"))
                {
                    // An empty queue and a queued null both lead to Cancel. So new Modals(path,
                    // null) answers one dialog and cancels the next.
                    string path = files.Count == 0 ? null : files.Dequeue();
                    if (path == null)
                    {
                        ((Button)form.CancelButton).PerformClick();
                        continue;
                    }
                    // The file name box is the dialog's editable (DropDown-style) ComboBox; the
                    // full path is typed there before Open or Save is clicked.
                    form.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    ((Button)form.AcceptButton).PerformClick();
                }
                else if (kind.Contains("MessageBox"))
                {
                    // msgbox_text is the private text field of Mono's message box form; where it
                    // is absent, the window title is kept instead.
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    Boxes.Add(text == null ? form.Text : (string)text.GetValue(form));
                    // Refuse only matters when the box has a cancel button; otherwise the accept
                    // button is used. A box with neither button is closed.
                    IButtonControl answer = Refuse && form.CancelButton != null ? form.CancelButton : form.AcceptButton;
                    if (answer != null) answer.PerformClick(); else form.Close();
                }
                else
                {
                    // Only the type name is recorded; the window is closed unanswered.
                    Others.Add(kind);
                    form.Close();
                }
            }
        }

        /// <summary>
        /// Stops the timer so no later window is answered; queued paths that were never used are
        /// dropped.
        /// </summary>
        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }

    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own folder through the
    /// constructor and loses it in Dispose.
    /// </summary>
    public class PresetToolsTests : IDisposable
    {
        private readonly ITestOutputHelper output;
        private readonly string dir;

        public PresetToolsTests(ITestOutputHelper output)
        {
            this.output = output;
            // A GUID in "N" format (32 hex digits, no dashes) keeps the folder name unique. The
            // trailing separator lets the tests build paths by plain concatenation, as dir +
            // "a.preset".
            dir = Path.Combine(Path.GetTempPath(), "i6-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The recursive delete removes the copied store and every file the test exported.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Folder of design XML and parameter header files next to the test assembly; the analyses
        /// read from it.
        /// </summary>
        private static readonly string DataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data") + Path.DirectorySeparatorChar;

        /// <summary>
        /// GetField on a derived type does not return private fields declared on a base type, so
        /// the loop climbs BaseType until one declares the name. Reaching past object throws
        /// MissingFieldException with that name.
        /// </summary>
        private static FieldInfo FieldOf(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return f;
            }
            throw new MissingFieldException(name);
        }
        private static object Field(object o, string name) => FieldOf(o.GetType(), name).GetValue(o);
        private static void SetField(object o, string name, object value) => FieldOf(o.GetType(), name).SetValue(o, value);
        /// <summary>
        /// The method is found by name alone and args go through unchanged, so they must match its
        /// parameters. For example, Call(form, "BtnAnalysis_Click", null, EventArgs.Empty) passes
        /// null as sender and EventArgs.Empty as e.
        /// </summary>
        private static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        /// <summary>
        /// Reads a control held in a private field, such as a log or message box, so its text can
        /// be checked.
        /// </summary>
        private static string Text(object form, string box) => ((Control)Field(form, box)).Text;

        /// <summary>
        /// A fresh copy of the shipped store, opened by both stores' Check as Program.Main does.
        /// </summary>
        private void OpenStore()
        {
            // File.Copy does not overwrite, so calling this twice in one test throws. Tests call
            // it once, either directly or through StoreDspp.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AudioManage.db"), dir + "AudioManage.db");
            // Check gives null when the store opens; otherwise it returns the error text, as
            // MissingStoreIsReported shows for an absent file.
            Assert.Null(WindowsFormsDSP.SQLite.PresetFiles.Check(dir, "AudioManage.db"));
            Assert.Null(WindowsFormsDSP.PresetFiles.Check(dir, "AudioManage.db"));
        }

        /// <summary>
        /// Sets the private path and file name fields that the form's pickers would set, then runs
        /// the analysis handler directly. The form's message text goes to the test output, so a
        /// failed analysis can be read there.
        /// </summary>
        private FormPresetDspp AnalyseDspp()
        {
            FormPresetDspp form = new FormPresetDspp();
            SetField(form, "strFilePath", DataDir);
            SetField(form, "strFileName", "DSP-PRO 2IN-4OUT.xml");
            SetField(form, "ramFileName", "DSP-PRO 2IN-4OUT_IC_1_PARAM.h");
            Call(form, "BtnAnalysis_Click", null, EventArgs.Empty);
            output.WriteLine(Text(form, "richTextBoxMessage"));
            return form;
        }

        [Fact]
        public void DsppDesignExportGivesSchemeAndPresetThatTheStoreFinds()
        {
            FormPresetDspp form = AnalyseDspp();
            DsppSchmeArea schme = (DsppSchmeArea)Field(form, "schmeArea");
            DsppParaArea para = (DsppParaArea)Field(form, "paraArea");
            Assert.Equal(2, para.modePara.CountIntMid);
            Assert.Equal(4, para.modePara.CountOutPut);
            Assert.Equal("DSP-PRO 2IN-4OUTM", schme.name3);
            // The preset carries its scheme's CRC; the store later finds the scheme for a preset
            // by that value, as FindSchme(schme.crcData, …) below shows.
            Assert.Equal(schme.crcData, para.crcSche);
            // The compressed data memory expands back to the design's words.
            DsppSchmeArea back = new DsppSchmeArea { arry = schme.arry };
            // back is built from the compressed array alone; ArryToData returns null when decoding
            // succeeds.
            Assert.Null(back.ArryToData());
            Assert.Equal(schme.DM0L.InvArry, back.DM0L.InvArry);

            // What BtnExportSchmeAndPara writes for the base name chosen in its dialog.
            File.WriteAllBytes(dir + "DSP-PRO 2IN-4OUT.schme", schme.arry);
            File.WriteAllBytes(dir + "DSP-PRO 2IN-4OUT.preset", para.arry);
            // Each import gets its own ImExportBinary, so one result and its message do not mix
            // with the next.
            ImExportBinary io = new ImExportBinary();
            Assert.Equal(ImExResult.Successful, io.ImportSchme(dir, "DSP-PRO 2IN-4OUT.schme"));
            io = new ImExportBinary();
            Assert.Equal(ImExResult.Successful, io.ImportPara(dir, "DSP-PRO 2IN-4OUT.preset"));

            // The store is opened only here; the binary imports above need none.
            OpenStore();
            FormSQLiteDspp sqlite = new FormSQLiteDspp();
            // The log holds only the latest message, which is why it is checked after each
            // AddOneFile.
            Call(sqlite, "AddOneFile", dir, "DSP-PRO 2IN-4OUT.schme");
            Assert.Equal("文件导入成功! DSP-PRO 2IN-4OUT.schme", Text(sqlite, "textBoxLog"));
            Call(sqlite, "AddOneFile", dir, "DSP-PRO 2IN-4OUT.preset");
            Assert.Equal("文件导入成功! DSP-PRO 2IN-4OUT.preset", Text(sqlite, "textBoxLog"));
            // A file of no known length is refused.
            File.WriteAllBytes(dir + "odd.bin", new byte[100]);
            Call(sqlite, "AddOneFile", dir, "odd.bin");
            Assert.Equal("文件解析错误!", Text(sqlite, "textBoxLog"));

            // The lookup by CRC gives back exactly the stored scheme bytes.
            Assert.Equal(schme.arry, PresetOpearDspp.FindSchme(schme.crcData, null));
            byte[] sche = null, pre = null;
            // With a null key, this overload fills both ref arguments from the store; here they
            // come back as the pair just added.
            PresetOpearDspp.FindSchme(null, ref sche, ref pre);
            Assert.Equal(schme.arry, sche);
            Assert.Equal(para.arry, pre);
        }

        [Fact]
        public void DspdDesignExportGivesAPresetThatImportsBack()
        {
            // No Modals runs before the Export call below, so it must return without opening any
            // modal window, or the test would wait forever.
            FormPresetDspd form = new FormPresetDspd();
            // Before an analysis, Export has nothing to write.
            Call(form, "BtnExport_Click", null, EventArgs.Empty);
            SetField(form, "strFilePath", DataDir);
            SetField(form, "strFileName", "DSP-D DM3004PFC4 2IN-3OUT.xml");
            ((ComboBox)Field(form, "cbDSP")).Text = "DSP-D";
            ((ComboBox)Field(form, "cbDevice")).Text = "DigiMod3004PFC4";
            // This form's analysis handler is public, so it is called directly rather than through
            // Call.
            form.BtnAnalysis_Click(null, EventArgs.Empty);
            output.WriteLine(Text(form, "richTextBoxMessage"));
            DspdParaArea area = (DspdParaArea)Field(form, "storageArea");
            Assert.Equal("DSP-D DM3004PFC4 2IN-3OUTM", area.name3);
            Assert.Equal(2, area.modePara.CountIntMid);
            Assert.Equal(3, area.modePara.CountOutPut);

            // What BtnExport writes through ExportPreset.
            File.WriteAllBytes(dir + "a.preset", area.arry);
            ImExportBinary io = new ImExportBinary();
            // ImportPreset leaves the file's bytes in io.tag. The first DspdParaArea.Size bytes
            // are copied into a blank area and decoded there.
            Assert.Equal(ImExResult.Successful, io.ImportPreset(dir, "a.preset"));
            DspdParaArea back = new DspdParaArea();
            Buffer.BlockCopy((byte[])io.tag, 0, back.arry, 0, DspdParaArea.Size);
            Assert.Null(back.ArryToData());
            // Comparing ToString output checks every decoded field at once.
            Assert.Equal(area.ToString(), back.ToString());
        }

        [Fact]
        public void DspxDesignExportGivesSchemeAndPreset()
        {
            FormPresetDspx form = new FormPresetDspx();
            SetField(form, "strFilePath", DataDir);
            SetField(form, "strFileName", "DSP-X 4IN-4OUT.xml");
            Call(form, "BtnAnalysis_Click", null, EventArgs.Empty);
            output.WriteLine(Text(form, "richTextBoxMessage"));
            DspxSchmeArea schme = (DspxSchmeArea)Field(form, "schmeArea");
            DspxParaArea para = (DspxParaArea)Field(form, "paraArea");
            Assert.Equal(4, para.modePara.CountOutPut);
            // The preset's shcrc must equal the scheme's dacrc, which is what ties the two files
            // together.
            Assert.Equal(schme.dacrc, para.shcrc);

            File.WriteAllBytes(dir + "ADSP21489.schme", schme.arry);
            File.WriteAllBytes(dir + "ADSP21489.preset", para.arry);
            ImExportBinary io = new ImExportBinary();
            Assert.Equal(ImExResult.Successful, io.ImportSchme(dir, "ADSP21489.schme"));
            io = new ImExportBinary();
            Assert.Equal(ImExResult.Successful, io.ImportPara(dir, "ADSP21489.preset"));
            DspxSchmeArea back = new DspxSchmeArea();
            // Array.Copy takes exactly DspxSchmeArea.Size bytes, so the written file must be at
            // least that long.
            Array.Copy(File.ReadAllBytes(dir + "ADSP21489.schme"), back.arry, DspxSchmeArea.Size);
            Assert.Null(back.ArryToData());
            Assert.Equal(schme.funcList.ToString(), back.funcList.ToString());
        }

        /// <summary>
        /// Polls every 100 ms, up to 100 times (about 10 s), until the file exists with the given
        /// length, since the export may still be writing when MessageProcess returns. The last 200
        /// ms wait runs either way. A timeout is not reported here; the import that follows fails
        /// instead.
        /// </summary>
        private static void WaitFile(string path, int size)
        {
            for (int i = 0; i < 100 && !(File.Exists(path) && new FileInfo(path).Length == size); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(200);
        }

        /// <summary>
        /// The same analysis as in DspdDesignExportGivesAPresetThatImportsBack, without its checks;
        /// only the preset area is returned.
        /// </summary>
        private DspdParaArea DesignDspd()
        {
            FormPresetDspd form = new FormPresetDspd();
            SetField(form, "strFilePath", DataDir);
            SetField(form, "strFileName", "DSP-D DM3004PFC4 2IN-3OUT.xml");
            ((ComboBox)Field(form, "cbDSP")).Text = "DSP-D";
            ((ComboBox)Field(form, "cbDevice")).Text = "DigiMod3004PFC4";
            form.BtnAnalysis_Click(null, EventArgs.Empty);
            return (DspdParaArea)Field(form, "storageArea");
        }

        private static ProductDspBase Virtual(DspClass type)
        {
            ProductDspBase prod = ProductDspBase.ProductInit(type);
            ((ProductInterface)prod).RemoteToVirtual();
            // Marks the product virtual, as an offline device is, after RemoteToVirtual has
            // switched its state.
            prod.EntityState = EntityState.Virtual;
            return prod;
        }

        [Fact]
        public void DspdPresetExportedThenImportedRestoresTheParameters()
        {
            // The store must be open because the import looks up the preset's scheme there.
            OpenStore();
            File.WriteAllBytes(dir + "design.preset", DesignDspd().arry);
            ProductDspd pd = (ProductDspd)Virtual(DspClass.DSPD);
            // The single queued path answers the import's file dialog; the message box the import
            // raises is answered with its accept button.
            using (Modals modals = new Modals(dir + "design.preset"))
            {
                pd.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.IMPORT, new OneValueMessage<int>(0));
                // The store holds no scheme with the preset's program CRC: the user is asked.
                Assert.Single(modals.Boxes);
            }
            Assert.Equal(3, pd.paraArea.modePara.CountOutPut);
            // OutPutPart[1] is output 2 and FtArry[1] is the second filter of output 3.
            pd.paraArea.modePara.OutPutPart[1].gain.gain = -6.5f;
            pd.paraArea.modePara.OutPutPart[2].FtArry[1].f0 = 250;
            using (new Modals(dir + "edited.preset"))
            {
                pd.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.EXPORT, new OneValueMessage<int>(0));
            }
            WaitFile(dir + "edited.preset", DspdParaArea.Size);

            // A second, fresh product, so the values checked below can only come from the file.
            ProductDspd back = (ProductDspd)Virtual(DspClass.DSPD);
            using (new Modals(dir + "edited.preset"))
            {
                back.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.IMPORT, new OneValueMessage<int>(0));
            }
            Assert.Equal(-6.5f, back.paraArea.modePara.OutPutPart[1].gain.gain);
            Assert.Equal(250f, back.paraArea.modePara.OutPutPart[2].FtArry[1].f0);
            // Comparing the whole array shows that every other value also survived the round trip.
            Assert.Equal(pd.paraArea.arry, back.paraArea.arry);
        }

        /// <summary>
        /// The design's scheme and preset in the store, as FormSQLiteDspp adds them.
        /// </summary>
        private DsppParaArea StoreDspp()
        {
            // The analysis yields the areas; files of both are written and added to a fresh store,
            // so a virtual DSP-PRO made afterwards starts from this pair.
            FormPresetDspp form = AnalyseDspp();
            File.WriteAllBytes(dir + "DSP-PRO 2IN-4OUT.schme", ((DsppSchmeArea)Field(form, "schmeArea")).arry);
            File.WriteAllBytes(dir + "DSP-PRO 2IN-4OUT.preset", ((DsppParaArea)Field(form, "paraArea")).arry);
            OpenStore();
            FormSQLiteDspp sqlite = new FormSQLiteDspp();
            Call(sqlite, "AddOneFile", dir, "DSP-PRO 2IN-4OUT.schme");
            Call(sqlite, "AddOneFile", dir, "DSP-PRO 2IN-4OUT.preset");
            return (DsppParaArea)Field(form, "paraArea");
        }

        [Fact]
        public void DsppPresetExportedThenImportedRestoresTheParameters()
        {
            StoreDspp();
            ProductDspp pd = (ProductDspp)Virtual(DspClass.DSPP);
            // The virtual product starts with 4 outputs only because the store now holds the pair.
            Assert.Equal(4, pd.paraArea.modePara.CountOutPut);
            pd.paraArea.modePara.OutPutPart[3].gain.gain = -3f;
            pd.paraArea.modePara.IntPutPart[1].FtArry[2].gain = 4.5f;
            using (new Modals(dir + "edited.preset"))
            {
                pd.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.EXPORT, new OneValueMessage<int>(0));
            }
            WaitFile(dir + "edited.preset", DsppParaArea.Size);

            ProductDspp back = (ProductDspp)Virtual(DspClass.DSPP);
            // A fresh product starts at 0 gain, so the -3 checked later can only come from the
            // file.
            Assert.Equal(0f, back.paraArea.modePara.OutPutPart[3].gain.gain);
            using (Modals modals = new Modals(dir + "edited.preset"))
            {
                back.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.IMPORT, new OneValueMessage<int>(0));
                // Unlike the DSP-D import above, the store holds the matching scheme, so no
                // question is asked.
                Assert.Empty(modals.Boxes);
            }
            Assert.Equal(-3f, back.paraArea.modePara.OutPutPart[3].gain.gain);
            Assert.Equal(4.5f, back.paraArea.modePara.IntPutPart[1].FtArry[2].gain);
            Assert.Equal(pd.paraArea.arry, back.paraArea.arry);
        }

        [Fact]
        public void ImportOfAWrongFileKindOrACancelledDialogLeavesTheParameters()
        {
            StoreDspp();
            File.WriteAllBytes(dir + "dspd.preset", DesignDspd().arry);
            ProductDspp pd = (ProductDspp)Virtual(DspClass.DSPP);
            // A copy is taken because arry is rebuilt in place before the comparison.
            byte[] before = (byte[])pd.paraArea.arry.Clone();
            // The first dialog gets the DSP-D preset; the second gets null and is cancelled.
            using (Modals modals = new Modals(dir + "dspd.preset", null))
            {
                // A DSP-D preset has another length: the import ends with the code's message.
                pd.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.IMPORT, new OneValueMessage<int>(0));
                // The message gives the length the file has, in hex, which here is the DSP-D
                // preset's size.
                Assert.Equal(new[] { string.Format("{0}:{1} 0x{2:X}\n", Resource.ImportCancel, Resource.FileLength, DspdParaArea.Size) }, modals.Boxes);
                // A cancelled dialog ends it without a word.
                pd.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.IMPORT, new OneValueMessage<int>(0));
                Assert.Single(modals.Boxes);
            }
            // UpDataToArry rebuilds arry from the parameter fields, so the comparison covers any
            // field the imports could have touched.
            pd.paraArea.UpDataToArry();
            Assert.Equal(before, pd.paraArea.arry);

            ImExportBinary io = new ImExportBinary();
            // The DSP-PRO preset has the wrong length for ImportPreset, and the message again
            // shows the file's own length.
            Assert.Equal(ImExResult.Error, io.ImportPreset(dir, "DSP-PRO 2IN-4OUT.preset"));
            Assert.Equal(string.Format("Preset{0}\n{1}=0x{2:X}\n", Resource.ImportCancel, Resource.FileLength, DsppParaArea.Size), io.message);
            byte[] bad = File.ReadAllBytes(dir + "dspd.preset");
            // Inverting all bits of one byte keeps the length right but breaks the CRC, so this
            // time the CRC error is reported.
            bad[100] ^= 0xFF;
            File.WriteAllBytes(dir + "bad.preset", bad);
            io = new ImExportBinary();
            Assert.Equal(ImExResult.Error, io.ImportPreset(dir, "bad.preset"));
            Assert.Equal(string.Format("{0}\n{1}\n", Resource.ImportCancel, Resource.CRCCheckError), io.message);
        }

        [Fact]
        public void DspxPresetExportedThenImportedRestoresTheParameters()
        {
            FormPresetDspx form = new FormPresetDspx();
            SetField(form, "strFilePath", DataDir);
            SetField(form, "strFileName", "DSP-X 4IN-4OUT.xml");
            Call(form, "BtnAnalysis_Click", null, EventArgs.Empty);
            byte[] sch = ((DspxSchmeArea)Field(form, "schmeArea")).arry;
            byte[] para = ((DspxParaArea)Field(form, "paraArea")).arry;
            string error;
            // Create builds the product straight from the analysed bytes, with no store, and
            // reports any problem through error.
            ProductDspx pd = ProductDspx.Create("DSP-X", "LA4X", sch, para, "1.0.0.0", out error);
            // error is passed as the assertion message, so a failure shows why Create refused.
            Assert.True(string.IsNullOrEmpty(error), error);
            pd.EntityState = EntityState.Virtual;
            pd.paraArea.modePara.OutPutPart[2].gain.gain = -12f;
            using (new Modals(dir + "edited.preset"))
            {
                pd.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.EXPORT, new OneValueMessage<int>(0));
            }
            WaitFile(dir + "edited.preset", DspxParaArea.Size);

            // Built from the same analysed bytes, so it starts with the unedited values.
            ProductDspx back = ProductDspx.Create("DSP-X", "LA4X", sch, para, "1.0.0.0", out error);
            back.EntityState = EntityState.Virtual;
            using (new Modals(dir + "edited.preset"))
            {
                back.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.IMPORT, new OneValueMessage<int>(0));
            }
            Assert.Equal(-12f, back.paraArea.modePara.OutPutPart[2].gain.gain);
            Assert.Equal(pd.paraArea.arry, back.paraArea.arry);
        }

        [Fact]
        public void PresetManagerXmlExportThenImportRestoresTheDevice()
        {
            StoreDspp();
            ProductDspp pd = (ProductDspp)Virtual(DspClass.DSPP);
            // The XML export writes these identity strings; the manager takes the device serial
            // from Ident2.
            pd.Ident1 = "DSPP LA4X";
            pd.Ident2 = "|DSPPRO|LA4X DSP-PRO|2002";
            pd.paraArea.modePara.OutPutPart[0].gain.gain = -9f;
            // The gain is written into arry here, so the XML export carries the edited value.
            pd.paraArea.UpDataToArry();
            new ImExportXml().Export(pd, dir + "device.xml");

            FormPresetManger manager = new FormPresetManger();
            // The manager's dialogs use this folder; after the export below it holds dir without
            // the trailing separator.
            WindowsFormsDSP.PublicVar.Path_DeInfo = dir;
            using (new Modals(dir + "device.xml"))
            {
                Call(manager, "btnImport_Click", null, EventArgs.Empty);
            }
            ProductDspp back = Assert.IsType<ProductDspp>(Field(manager, "productSource"));
            // The serial is Ident2 up to its first space: "|DSPPRO|LA4X DSP-PRO|2002" gives
            // "|DSPPRO|LA4X".
            Assert.Equal("|DSPPRO|LA4X", Field(manager, "Serial"));
            Assert.Equal(-9f, back.paraArea.modePara.OutPutPart[0].gain.gain);
            Assert.Equal(pd.paraArea.arry, back.paraArea.arry);
            Assert.Equal(pd.schmeArea.arry, back.schmeArea.arry);

            using (new Modals(dir + "again.xml"))
            {
                Call(manager, "btnExport_Click", null, EventArgs.Empty);
            }
            // Exporting the imported device reproduces the original XML text exactly.
            Assert.Equal(File.ReadAllText(dir + "device.xml"), File.ReadAllText(dir + "again.xml"));
            Assert.Equal(dir.TrimEnd(Path.DirectorySeparatorChar), WindowsFormsDSP.PublicVar.Path_DeInfo);
            // The scheme row's Export writes the imported device's scheme.
            using (new Modals(dir + "device.schme"))
            {
                // Column 6 of the scheme's row, whose index the manager keeps in linSchm, is that
                // row's Export cell.
                Call(manager, "dataGridView_CellClick", null, new DataGridViewCellEventArgs(6, (int)Field(manager, "linSchm")));
            }
            Assert.Equal(pd.schmeArea.arry, File.ReadAllBytes(dir + "device.schme"));

            // A file that is no device file: nothing is taken.
            File.WriteAllText(dir + "other.xml", "<?xml version=\"1.0\"?><AudioManage><Device><DeviceType>Toaster</DeviceType></Device></AudioManage>");
            // One ImExportXml serves both calls; its message is replaced on each.
            ImExportXml io = new ImExportXml();
            // The first Import gets the file, the second gets a cancelled dialog.
            using (new Modals(dir + "other.xml", null))
            {
                Assert.Null(io.Import());
                // A known XML file with an unknown device type is refused with the type message.
                Assert.Equal(string.Format("{0}\n{1}\n", Resource.ImportCancel, Resource.Type), io.message);
                Assert.Null(io.Import());
                // A cancelled dialog leaves only the cancel text.
                Assert.Equal(Resource.ImportCancel, io.message);
            }
        }

        [Fact]
        public void ProtectedPresetIsExportedOnlyWithItsPassword()
        {
            StoreDspp();
            ProductDspp pd = (ProductDspp)Virtual(DspClass.DSPP);
            pd.Ident1 = "DSPP LA4X";
            pd.Ident2 = "|DSPPRO|LA4X DSP-PRO|2002";
            ImExportXml xml = new ImExportXml();
            xml.Export(pd, dir + "device.xml");
            // A successful export reports the full path it wrote.
            Assert.Equal(string.Format("{0}:{1}\n", Resource.FileExported, dir + "device.xml"), xml.message);
            FormPresetManger manager = new FormPresetManger();
            WindowsFormsDSP.PublicVar.Path_DeInfo = dir;
            using (new Modals(dir + "device.xml"))
            {
                Call(manager, "btnImport_Click", null, EventArgs.Empty);
            }
            // The lock of preset slot 0 is set to the CRC of the UTF-8 bytes of "secret", which
            // CheckPassWord below accepts for that password.
            byte[] secret = System.Text.Encoding.UTF8.GetBytes("secret");
            ((ushort[])Field(manager, "paraPcrc"))[0] = SyveTro.CRC.CRC16_1021(0, secret, 0, secret.Length);

            // The password typed into the manager matches the preset's lock: no question, the
            // preset is exported.
            TextBox password = (TextBox)Field(manager, "textBoxPassword");
            password.Text = "secret";
            // The Leave handler is called directly, as if focus had left the box after typing.
            Call(manager, "TextBoxPassword_Leave", password, EventArgs.Empty);
            using (new Modals(dir + "p0.preset"))
            {
                // Exports preset slot 0; the matching password lets it go straight to the file
                // dialog.
                Call(manager, "ParaExport", 0);
            }
            // The file holds exactly the bytes of preset slot 0.
            Assert.Equal((byte[])Field(((Array)Field(manager, "paraArry")).GetValue(0), "arry"), File.ReadAllBytes(dir + "p0.preset"));

            // Any other password leaves it to the password window, which lets only the lock's
            // password through. (Under Mono the window itself cannot open: its Load calls user32
            // GetKeyState.)
            ushort lockCrc = ((ushort[])Field(manager, "paraPcrc"))[0];
            // The window is made but never shown; CheckPassWord is called on it directly.
            FormPassWordVerify verify = new FormPassWordVerify("?", lockCrc);
            ((TextBox)Field(verify, "textBox")).Text = "wrong";
            Call(verify, "CheckPassWord");
            // DialogResult None means the window would stay open and wait for another try.
            Assert.Equal(DialogResult.None, verify.DialogResult);
            ((TextBox)Field(verify, "textBox")).Text = "secret";
            Call(verify, "CheckPassWord");
            Assert.Equal(DialogResult.OK, verify.DialogResult);
        }

        [Fact]
        public void StoreRowsAreFoundRenamedAndDeletedFromTheStoreWindow()
        {
            StoreDspp();
            FormSQLiteDspp sqlite = new FormSQLiteDspp();
            DataGridView grid = (DataGridView)Field(sqlite, "dataGridView1");
            // The query has a space where the names have a dash, yet both rows match, scheme first
            // and then preset.
            Call(sqlite, "Find", "2IN 4OUT");
            Assert.Equal(new[] { "DSP-PRO 2IN-4OUT.schme", "DSP-PRO 2IN-4OUT.preset" },
                grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[0].Value.ToString()));
            Call(sqlite, "Find", "nothing_like_it");
            Assert.Equal(0, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));

            // Scheme mode: the row's name is edited, its extension kept.
            PresetRecordDspp record = PresetFilesDspp.GetPresetData("FileName", "DSP-PRO 2IN-4OUT.schme");
            // The mode form edits the record passed by ref, so the new name is in record after OK.
            FormSchmeModeDspp mode = new FormSchmeModeDspp(ref record);
            ((TextBox)Field(mode, "textBoxName")).Text = "DSP-PRO LA4X 2IN-4OUT";
            Call(mode, "BtnOK_Click", null, EventArgs.Empty);
            Assert.Equal(DialogResult.OK, mode.DialogResult);
            // The ID is unchanged, so the rename updated the existing row rather than adding a new
            // one.
            PresetFilesDspp.SetPresetSchme(record);
            Assert.Equal(record.ID, PresetFilesDspp.GetPresetData("FileName", "DSP-PRO LA4X 2IN-4OUT.schme").ID);

            // Delete the selected row after the question.
            Call(sqlite, "Find", "LA4X");
            // Delete works on the selected cell's row, so one cell of the single found row is
            // selected first.
            grid.Rows[0].Cells[0].Selected = true;
            // With no paths queued, this Modals only answers the confirmation box with its accept
            // button.
            using (Modals modals = new Modals())
            {
                Call(sqlite, "ButtonDelete_Click", null, EventArgs.Empty);
                Assert.Single(modals.Boxes);
            }
            Assert.Null(PresetFilesDspp.GetPresetData("FileName", "DSP-PRO LA4X 2IN-4OUT.schme"));
            // Deleting the scheme row leaves the preset row in place.
            Assert.NotNull(PresetFilesDspp.GetPresetData("FileName", "DSP-PRO 2IN-4OUT.preset"));

            // System.Data.SQLite has no encryption: the password button reports false.
            Assert.False(WindowsFormsDSP.PresetFiles.sql.ChangePassword(null, "CHANGE_ME"));
        }

        [Fact]
        public void MissingStoreIsReported()
        {
            // The test folder exists but holds no store, so both Check calls name the missing
            // file.
            Assert.Equal("缺少文件AudioManage.db", WindowsFormsDSP.SQLite.PresetFiles.Check(dir, "AudioManage.db"));
            Assert.Equal("缺少文件AudioManage.db", WindowsFormsDSP.PresetFiles.Check(dir, "AudioManage.db"));
        }

        /// <summary>
        /// An offline DSP-PRO added as the user adds it (Device > + Offline Device > DSP-P) to a
        /// fresh store whose first DSP-PRO scheme is PeqSetup's (outputs with PEQ and a 64-tap
        /// FIR), its window opened from the tile.
        /// </summary>
        internal static FormDSP OpenOffline(string dir, out MainForm main, out ProductDspp prod)
        {
            // The same steps as OpenStore, with the folder passed in and no instance needed.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AudioManage.db"), dir + "AudioManage.db");
            Assert.Null(WindowsFormsDSP.SQLite.PresetFiles.Check(dir, "AudioManage.db"));
            Assert.Null(WindowsFormsDSP.PresetFiles.Check(dir, "AudioManage.db"));
            DsppSchmeArea schme = PeqSetup.Scheme();
            File.WriteAllBytes(dir + "DSP-PRO LA4X.schme", schme.arry);
            // The preset is made from the scheme, so its CRC matches and the offline device finds
            // both in the store.
            File.WriteAllBytes(dir + "DSP-PRO LA4X.preset", PeqSetup.Preset(schme).arry);
            FormSQLiteDspp sqlite = new FormSQLiteDspp();
            Call(sqlite, "AddOneFile", dir, "DSP-PRO LA4X.schme");
            Call(sqlite, "AddOneFile", dir, "DSP-PRO LA4X.preset");

            // The main form is shown so that the menu click and the tile behave as they do for a
            // user.
            main = new MainForm();
            main.Show();
            ((ToolStripMenuItem)Field(main, "menuAddVirtual")).DropDownItems[1].PerformClick();
            // The device just added is the last tile in the work area.
            DeviceEntity tile = PeqSetup.Work(main).ListBtn.Last();
            prod = Assert.IsType<ProductDspp>(tile.Target);
            Assert.Equal(4, prod.paraArea.modePara.CountOutPut);
            // Double-click on the tile.
            Call(main, "OpenEntity", tile);
            // prod.form is the window that OpenEntity opened for the product.
            return Assert.IsType<FormDSP>(prod.form);
        }

        /// <summary>
        /// Right click on the speaker button of an output, then a menu item; the file dialog it
        /// opens gets path (null cancels it).
        /// </summary>
        private static void SpeakerMenu(FormSchme scheme, ButtonMode speaker, int item, string path)
        {
            // A right button press at (5, 5) inside the button makes the scheme window show its
            // menu, kept in the menu field.
            Call(scheme, "BtnSch_MouseDown", speaker, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            SyveTro.RightMenu menu = (SyveTro.RightMenu)Field(scheme, "menu");
            using (new Modals(path))
            {
                // Only the menu click runs under Modals, so only the dialog it opens receives
                // path.
                menu.Items[item].PerformClick();
            }
            // The menu is closed so the next SpeakerMenu call starts from a fresh right click.
            menu.Close();
        }

        [Fact]
        public void SpeakerChannelFileExportedThenImportedRestoresTheOutput()
        {
            PeqSetup.RunUi(() =>
            {
                FormDSP form = OpenOffline(dir, out MainForm main, out ProductDspp prod);
                FormSchme scheme = PeqSetup.All<FormSchme>(form).First();
                // The speaker button of channel 2 belongs to output 2, whose parameters are
                // OutPutPart[1].
                ButtonMode speaker = PeqSetup.All<ButtonMode>(form).First(b => b.Func == ButtonFuncCode.Speaker && b.Chan == 2);
                OutPutPara para = prod.paraArea.modePara.OutPutPart[1];
                // Bytes of the untouched output, used to check both the reset and the refused
                // imports.
                byte[] blank = para.GetBytes();
                para.gain.gain = -4.5f;
                para.FtArry[1].f0 = 330;
                para.FtArry[1].gain = 3;
                para.FtArry[1].enable = 1;
                para.fir.HnDsp[2] = 0.25;
                byte[] edited = para.GetBytes();
                // Menu item 3 exports the output's channel file; item 2, used below, imports one.
                SpeakerMenu(scheme, speaker, 3, dir + "out2.chan");
                Assert.True(File.Exists(dir + "out2.chan"));
                // The edited fields go back to their blank values; the assertion proves nothing
                // else was changed.
                para.gain.gain = 0;
                para.FtArry[1].f0 = 1000;
                para.FtArry[1].gain = 0;
                para.FtArry[1].enable = 0;
                para.fir.HnDsp[2] = 0;
                Assert.Equal(blank, para.GetBytes());

                // An input's file (exported from input 1's page) and a cancelled dialog leave the
                // output as it is.
                FormPEQIntPut input = PeqSetup.Jump<FormPEQIntPut>(form, ButtonFuncCode.IntMid, 1);
                using (new Modals(dir + "in1.ipeq"))
                {
                    PeqSetup.Click(PeqSetup.Ctl<Button>(input, "btnExpt"));
                }
                Assert.True(File.Exists(dir + "in1.ipeq"));
                // An input's file is offered to the output's import and must be refused.
                SpeakerMenu(scheme, speaker, 2, dir + "in1.ipeq");
                SpeakerMenu(scheme, speaker, 2, null);
                // The condition never holds, so this waits the full second, giving a late import
                // time to change the output before the check.
                PeqSetup.Pump(() => false, 1000);
                Assert.Equal(blank, para.GetBytes());

                SpeakerMenu(scheme, speaker, 2, dir + "out2.chan");
                // The import may apply after the click returns, so this waits up to 5 s for the
                // bytes to match.
                PeqSetup.Pump(() => para.GetBytes().SequenceEqual(edited), 5000);
                Assert.Equal(edited, para.GetBytes());
                // Output 3 stays blank: the import went only to the output whose button was
                // clicked.
                Assert.Equal(blank, prod.paraArea.modePara.OutPutPart[2].GetBytes());
                main.Dispose();
            });
        }

        [Fact]
        public void PeqPageChannelFileExportedThenImportedRestoresTheChannel()
        {
            PeqSetup.RunUi(() =>
            {
                FormDSP form = OpenOffline(dir, out MainForm main, out ProductDspp prod);
                // Output 3's page edits OutPutPart[2].
                FormPEQOutPut page = PeqSetup.Jump<FormPEQOutPut>(form, ButtonFuncCode.OutPut, 3);
                OutPutPara para = prod.paraArea.modePara.OutPutPart[2];
                byte[] blank = para.GetBytes();
                para.gain.gain = -7f;
                para.gain.mute = 1;
                para.FtArry[0].f0 = 2500;
                para.FtArry[0].gain = -4;
                para.FtArry[0].enable = 1;
                byte[] edited = para.GetBytes();
                using (new Modals(dir + "out3.opeq"))
                {
                    PeqSetup.Click(PeqSetup.Ctl<Button>(page, "btnExpt"));
                }
                para.gain.gain = 0;
                para.gain.mute = 0;
                para.FtArry[0].f0 = 1000;
                para.FtArry[0].gain = 0;
                para.FtArry[0].enable = 0;
                Assert.Equal(blank, para.GetBytes());

                // Input 2's page takes no output file.
                FormPEQIntPut input = PeqSetup.Jump<FormPEQIntPut>(form, ButtonFuncCode.IntMid, 2);
                // Input 2's page edits IntPutPart[1].
                byte[] inputBefore = prod.paraArea.modePara.IntPutPart[1].GetBytes();
                using (new Modals(dir + "out3.opeq"))
                {
                    PeqSetup.Click(PeqSetup.Ctl<Button>(input, "btnImpt"));
                }
                // Waits out any late change before checking that the output file was refused.
                PeqSetup.Pump(() => false, 500);
                Assert.Equal(inputBefore, prod.paraArea.modePara.IntPutPart[1].GetBytes());

                using (new Modals(dir + "out3.opeq"))
                {
                    PeqSetup.Click(PeqSetup.Ctl<Button>(page, "btnImpt"));
                }
                PeqSetup.Pump(() => para.GetBytes().SequenceEqual(edited), 5000);
                Assert.Equal(edited, para.GetBytes());
                main.Dispose();
            });
        }

        /// <summary>
        /// The DSP-T scheme, preset and environment as the store holds them under the fixed
        /// names an offline DSP-T reads (PresetOpearDspt.FindSchme): 2 environment inputs with
        /// PEQ and FIR, 4 outputs with PEQ and delay, a 2x4 mixer.
        /// </summary>
        private void StoreDspt()
        {
            // The scheme is built by hand: each function gets an address and a unit count.
            DsppSchmeArea schme = new DsppSchmeArea();
            schme.SetIdent();
            // Addresses start at 0x0100, and each function advances them by its unit count, or by
            // one when the count is 0. Channel 1 gets gain at 0x0100, PEQ at 0x0101 and FIR at
            // 0x0106, so channel 2's gain lands at 0x0126.
            ushort addr = 0x0100;
            void Add(FuncName func, int ch, ushort unit)
            {
                schme.funcList.list.Add(new FuncRecord(func, ch, addr, unit));
                addr += Math.Max(unit, (ushort)1);
            }
            for (int ch = 1; ch <= 2; ch++)
            {
                Add(FuncName.IntEnvGain, ch, 1);
                Add(FuncName.IntEnvPEQ, ch, 5);
                Add(FuncName.IntEnvFIR, ch, 32);
            }
            for (int ch = 1; ch <= 4; ch++)
            {
                Add(FuncName.OutputGain, ch, 1);
                Add(FuncName.OutputPEQ, ch, 8);
                Add(FuncName.OutputDelay, ch, 960);
            }
            Add(FuncName.MixerNxM, 0, 8);
            schme.UpDataToArry();
            DsptParaArea para = new DsptParaArea();
            para.SetIdent();
            // The preset shares the scheme's function list, then builds its addresses and starting
            // values from that list and the scheme's data memory.
            para.funcList = schme.funcList;
            para.InitFromAddrList();
            para.InitFromDM0(schme);
            para.UpDataToArry();
            DsptEnvrArea envr = new DsptEnvrArea();
            // The environment area takes the preset's input environment parts, so all three files
            // describe the same inputs.
            envr.IntEnvPart = para.modePara.IntEnvPart;
            envr.UpDataToArry();
            File.WriteAllBytes(dir + "DSPT 2IN-4OUT 2024.05.21.schme", schme.arry);
            File.WriteAllBytes(dir + "DSPT 2IN-4OUT 2024.05.21.preset", para.arry);
            File.WriteAllBytes(dir + "DSPT 2IN-4OUT 2024.05.21.envr", envr.arry);
            FormSQLiteDspp sqlite = new FormSQLiteDspp();
            // Scheme, preset and environment are added in that order, and each must be accepted.
            foreach (string kind in new[] { "schme", "preset", "envr" })
            {
                Call(sqlite, "AddOneFile", dir, "DSPT 2IN-4OUT 2024.05.21." + kind);
                Assert.Equal("文件导入成功! DSPT 2IN-4OUT 2024.05.21." + kind, Text(sqlite, "textBoxLog"));
            }
        }

        [Fact]
        public void DsptPresetExportedThenImportedRestoresTheParameters()
        {
            OpenStore();
            // Without the rows an offline DSP-T stays blank.
            Assert.Equal(0, ((ProductDspt)Virtual(DspClass.DSPT)).paraArea.modePara.CountOutPut);
            StoreDspt();
            ProductDspt pd = (ProductDspt)Virtual(DspClass.DSPT);
            Assert.Equal(4, pd.paraArea.modePara.CountOutPut);
            // The counts come from the hand-built scheme: 4 outputs and 2 environment inputs.
            Assert.Equal(2, pd.paraArea.modePara.CountIntEnv);
            pd.paraArea.modePara.OutPutPart[3].gain.gain = -7f;
            pd.paraArea.modePara.OutPutPart[0].FtArry[4].f0 = 125;
            using (new Modals(dir + "edited.preset"))
            {
                pd.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.EXPORT, new OneValueMessage<int>(0));
            }
            // Waits for the export to reach the full DSP-T preset length before it is imported.
            WaitFile(dir + "edited.preset", DsptParaArea.Size);

            ProductDspt back = (ProductDspt)Virtual(DspClass.DSPT);
            Assert.Equal(0f, back.paraArea.modePara.OutPutPart[3].gain.gain);
            using (Modals modals = new Modals(dir + "edited.preset"))
            {
                back.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.IMPORT, new OneValueMessage<int>(0));
                // No box appears: the store holds the matching scheme, so the import asks nothing.
                Assert.Empty(modals.Boxes);
            }
            Assert.Equal(-7f, back.paraArea.modePara.OutPutPart[3].gain.gain);
            Assert.Equal(125f, back.paraArea.modePara.OutPutPart[0].FtArry[4].f0);
            // Comparing the whole array confirms that every other parameter survived the round
            // trip too.
            Assert.Equal(pd.paraArea.arry, back.paraArea.arry);
        }
    }
}
