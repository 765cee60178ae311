using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AudioManageUpdate;
using Newtonsoft.Json;
using Stubs;
using Xunit;

namespace AudioManage.Tests
{
    /// <summary>
    /// The updater against the stand-in stubs/UpdateServer, which serves a made update: folder
    /// AppX with app.log (version 1.0.1.0), AudioManageX.exe and lang/zh.txt.
    /// In-process, the test's own folder plays Update/ and its parent the install folder.
    /// </summary>
    [CollectionDefinition("Updater", DisableParallelization = true)]
    public class UpdaterCollection { }

    /// <summary>
    /// The tests run in a collection with parallel runs off, since they share UpdateHttp's static
    /// settings, the base directory and its parent folder.
    /// </summary>
    [Collection("Updater")]
    public class UpdaterTests : IDisposable
    {
        const string Log101 = "<Config><Version>1.0.1.0</Version><Log>Ver 1.0.1.0</Log><Log>new export</Log>"
            + "<Log>Ver 1.0.0.0</Log><Log>first release</Log></Config>";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test serves its own folder under the
        /// temp path.
        /// </summary>
        readonly string served = Path.Combine(Path.GetTempPath(), "UpdaterTests-" + Guid.NewGuid().ToString("N"));
        readonly string prefix = FreePrefix();
        readonly UpdateServer server;
        FormUpdate form;
        /// <summary>
        /// Captured before Open replaces it, so Dispose can put it back.
        /// </summary>
        readonly SynchronizationContext context = SynchronizationContext.Current;

        public UpdaterTests()
        {
            Directory.CreateDirectory(Path.Combine(served, "AppX", "lang"));
            File.WriteAllText(Path.Combine(served, "AppX", "app.log"), Log101);
            File.WriteAllText(Path.Combine(served, "AppX", "AudioManageX.exe"), "main program 1.0.1.0");
            File.WriteAllText(Path.Combine(served, "AppX", "lang", "zh.txt"), "zh 1.0.1.0");
            server = new UpdateServer(served, prefix);
            // Reset because both are static and an earlier test may have changed them, as
            // NoServerIsReported does with ServerUrl.
            UpdateHttp.ServerUrl = prefix;
            UpdateHttp.EventString = null;
        }

        public void Dispose()
        {
            // Only tests that called Open own a form and have changed the context.
            if (form != null)
            {
                form.Hide();
                form.Dispose();
                SynchronizationContext.SetSynchronizationContext(context);
            }
            server.Stop();
            Directory.Delete(served, true);
            // Downloads land in temp under the base directory, which plays the Update folder in
            // process. Removing it lets the next test start without leftover files.
            string temp = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "temp");
            if (Directory.Exists(temp)) Directory.Delete(temp, true);
        }

        /// <summary>
        /// Binding port 0 lets the system pick a free loopback port, which is released at once and
        /// used in the prefix.
        /// </summary>
        static string FreePrefix()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return "http://127.0.0.1:" + port + "/contents/";
        }

        /// <summary>
        /// Looks the control up by its Name; an unknown name throws instead of returning text.
        /// </summary>
        static string Text(Form f, string name) => f.Controls[name].Text;

        /// <summary>
        /// Pumps this thread's messages so callbacks posted through FormContext run. It polls every
        /// 10 ms and fails the test after 20 s.
        /// </summary>
        static void Until(Func<bool> done)
        {
            var sw = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(sw.Elapsed < TimeSpan.FromSeconds(20), "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        // off this thread, whose synchronization context may be a form's without a message loop
        static string Run(Func<Task<string>> download) => Task.Run(download).Result;

        // FormUpdate's awaits come back through the context of its thread, as under Application.Run.
        // Mono's WindowsFormsSynchronizationContext posts to the thread that first made a control,
        // which may be another test's.
        class FormContext : SynchronizationContext
        {
            readonly Control owner;
            public FormContext(Control owner) { this.owner = owner; }
            /// <summary>
            /// Post queues the continuation on the form's thread through BeginInvoke, where Until's
            /// DoEvents runs it. Send is left to the base class.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => owner.BeginInvoke(d, state);
        }

        FormUpdate Open(string version, string oper = "Manual")
        {
            // Arguments in order: operation, folder on the server, program name and installed
            // version.
            form = new FormUpdate(new[] { oper, "AppX", "AudioManageX", version });
            // Set before Show so that awaits started while the form appears resume on this thread.
            SynchronizationContext.SetSynchronizationContext(new FormContext(form));
            form.Show();
            return form;
        }

        [Fact]
        public void RunFromAppFolderCopiesItselfIntoUpdateAndRelaunches()
        {
            // A separate install folder holds a copy of the updater, its Json library and a config
            // whose UpdateServer setting is this test's prefix. This way the external process
            // talks to the same server.
            string inst = Path.Combine(served, "install");
            Directory.CreateDirectory(inst);
            File.WriteAllText(Path.Combine(inst, "AudioManageX.exe"), "main program 1.0.1.0");
            File.Copy(typeof(FormUpdate).Assembly.Location, Path.Combine(inst, "AudioManageUpdate.exe"));
            File.Copy(typeof(JsonConvert).Assembly.Location, Path.Combine(inst, "Newtonsoft.Json.dll"));
            // the package's doc file, which the updater copies too; its content does not matter
            File.WriteAllText(Path.Combine(inst, "Newtonsoft.Json.xml"), "<doc />");
            File.WriteAllText(Path.Combine(inst, "AudioManageUpdate.exe.config"),
                "<configuration><appSettings><add key=\"UpdateServer\" value=\"" + prefix + "\" /></appSettings></configuration>");

            // Auto with the served version: the relaunched copy downloads app.log, finds no newer
            // version and closes itself.
            using (var p = Process.Start(new ProcessStartInfo("mono",
                "\"" + Path.Combine(inst, "AudioManageUpdate.exe") + "\" Auto AppX AudioManageX 1.0.1.0") { UseShellExecute = false }))
                Assert.True(p.WaitForExit(30000));

            // The first run from the install folder must have copied these four files into Update
            // before relaunching.
            string upd = Path.Combine(inst, "Update");
            foreach (string name in new[] { "AudioManageUpdate.exe", "AudioManageUpdate.exe.config", "Newtonsoft.Json.dll", "Newtonsoft.Json.xml" })
                Assert.True(File.Exists(Path.Combine(upd, name)), name);
            string log = Path.Combine(upd, "temp", "app.log");
            Until(() => File.Exists(log) && new FileInfo(log).Length == Log101.Length);
            Assert.Equal(Log101, File.ReadAllText(log));
        }

        [Fact]
        public void ShowsTheLogOfTheNewerVersion()
        {
            var f = Open("1.0.0.0");
            // Checking is over once label1 leaves its starting text.
            Until(() => Text(f, "label1") != "检查更新...");
            Assert.Equal("发现新版本 1.0.1.0", Text(f, "label1"));
            Assert.Equal("Ver 1.0.1.0\nnew export\n", Text(f, "label2"));
            Assert.Equal("下载文件", Text(f, "buttonNext"));
        }

        [Fact]
        public void AutoShowsTheNewerVersionWhenThePointerEntersTheWindow()
        {
            var f = Open("1.0.0.0", "Auto");
            // Mono's own 0x401, its mouse-enter message, carries the pointer position as lParam
            var enter = Message.Create(f.Handle, 0x401, IntPtr.Zero, (IntPtr)((300 << 16) | 200));
            // WndProc is not public, so reflection hands the message to the form without a real
            // pointer.
            typeof(FormUpdate).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { enter });
            Until(() => Text(f, "label1") != "检查更新...");
            Assert.Equal("发现新版本 1.0.1.0", Text(f, "label1"));
        }

        [Fact]
        public void EqualVersionSaysItIsTheNewest()
        {
            var f = Open("1.0.1.0");
            Until(() => Text(f, "label1") != "检查更新...");
            Assert.Equal("当前已是最新的版本", Text(f, "label2"));
            // With nothing to download, the confirm button is shown and the next button hidden.
            Assert.True(f.Controls["buttonYes"].Visible);
            Assert.False(f.Controls["buttonNext"].Visible);
        }

        [Fact]
        public void NextDownloadsTheFilesAndCopiesThemOverTheInstallFolder()
        {
            // The install folder is the test folder's parent. The finally block removes the three
            // copied items so later runs start without them.
            string inst = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName;
            try
            {
                var f = Open("1.0.0.0");
                var next = (Button)f.Controls["buttonNext"];
                Until(() => next.Visible);
                // The first press downloads into temp, ending with the success text; the second
                // press copies over the install folder.
                next.PerformClick();
                Until(() => Text(f, "label1") == "安装包成下载成功");
                next.PerformClick();
                // No second press while the files are copied.
                Assert.False(next.Enabled);
                Until(() => Text(f, "label1") == "更新已完成");
                // The button is enabled again once copying ends, now showing the start text.
                Assert.True(next.Enabled);
                Assert.Equal("启动", next.Text);
                // Each served file, including the one in the nested lang folder, arrives with its
                // content unchanged.
                Assert.Equal(Log101, File.ReadAllText(Path.Combine(inst, "app.log")));
                Assert.Equal("main program 1.0.1.0", File.ReadAllText(Path.Combine(inst, "AudioManageX.exe")));
                Assert.Equal("zh 1.0.1.0", File.ReadAllText(Path.Combine(inst, "lang", "zh.txt")));
            }
            finally
            {
                File.Delete(Path.Combine(inst, "app.log"));
                File.Delete(Path.Combine(inst, "AudioManageX.exe"));
                if (Directory.Exists(Path.Combine(inst, "lang"))) Directory.Delete(Path.Combine(inst, "lang"), true);
            }
        }

        [Fact]
        public void NoServerIsReported()
        {
            // This second free port has nothing listening, so fetching app.log fails and label2
            // starts with the message naming that file.
            UpdateHttp.ServerUrl = FreePrefix();
            var f = Open("1.0.0.0");
            Until(() => Text(f, "label1") != "检查更新...");
            Assert.Equal("检查更新失败", Text(f, "label1"));
            Assert.StartsWith("文件app.log下载失败", Text(f, "label2"));
        }

        [Fact]
        public void MissingFileIsReported()
        {
            string local = Path.Combine(served, "local");
            Directory.CreateDirectory(local);
            // setup.rar is not in the served AppX, so the server answers 404. The returned text
            // carries the status, and no partial file is left behind.
            string res = Run(() => UpdateHttp.DownloadOneFileAsync("AppX", local, "setup.rar"));
            Assert.Contains("404", res);
            Assert.Empty(Directory.GetFiles(local));
        }

        [Fact]
        public void ReadOnlyFolderIsReported()
        {
            string local = Path.Combine(served, "local");
            Directory.CreateDirectory(local);
            // root writes through missing write bits: the immutable flag stops it too
            string flag = Environment.UserName == "root" ? "chattr" : "chmod";
            Process.Start(flag, (flag == "chattr" ? "+i " : "a-w ") + local).WaitForExit();
            try
            {
                // A form without arguments is built only to call IsDirectoryWritable.
                using (var f = new FormUpdate(null))
                    Assert.False(f.IsDirectoryWritable(local));
                UpdateHttp.EventString = null;
                // The multi-file download returns a non-empty message for the unwritable folder
                // and creates nothing in it.
                Assert.NotEmpty(Run(() => UpdateHttp.DownloadMultFileAsync(null, "AppX", local)));
                Assert.Empty(Directory.GetFileSystemEntries(local));
            }
            finally
            {
                // Clearing the flag or restoring the write bit lets Dispose delete the served
                // folder.
                Process.Start(flag, (flag == "chattr" ? "-i " : "u+w ") + local).WaitForExit();
            }
        }
    }
}
