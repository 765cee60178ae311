/*
 * Runs a step-by-step updater window for another application. The constructor reads the mode,
 * remote folder, app name and current version from the command line, and Load starts a check that
 * downloads a version log into a "temp" folder beside the updater and compares versions. If a
 * newer version exists, successive clicks of buttonNext download the package files, copy the temp
 * folder over the app's install directory, and start the app. The Step field records which stage
 * the next click runs. Download and copy work runs off the UI thread and returns its UI changes
 * through BeginInvoke or ChangeLabel2's own Invoke check.
 */
using SOLLATIA;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

namespace AudioManageUpdate
{
    public class FormUpdate : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the command-line values and the install location. It is created only when args is
        /// non-null, and the Load handler, downloads and copy all read it.
        /// </summary>
        private Msgs Msgs;
        /// <summary>
        /// Stage that the next buttonNext click runs: DownLoadLog, then DownLoadPack, then
        /// Installing. The constructor sets it to DownLoadLog.
        /// </summary>
        private Step Step;
        /// <summary>
        /// WM_GETICON and its two wParam choices, plus the SendMessageTimeout flag that makes the
        /// call return instead of waiting on a hung target window.
        /// </summary>
        private const int WM_GETICON = 0x7F;
        private const int ICON_BIG = 1;
        private const int ICON_SMALL = 0;
        private const int SMTO_ABORTIFHUNG = 2;
        /// <summary>
        /// Used by GetAppxIcon to ask another process's window for its icon, with a timeout so a
        /// frozen app cannot block this form.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessageTimeout(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam, uint fuFlags, uint timeout, out IntPtr result);
        object lockLog = new object();
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonYes;
        private System.Windows.Forms.Button buttonCancel;
        private Label label1;
        private Button buttonNext;
        private Label label2;

        /// <summary>
        /// Missing arguments become "". For example, with two args the name and version are empty,
        /// so the later Version parse throws and the check reports a failure.
        /// </summary>
        public FormUpdate(string[] args)
        {
            InitializeComponent();
            this.Text = "AudioManage Update";
            this.label1.Text = "检查更新...";
            label2.Visible = false;
            buttonNext.Visible= false;
            buttonYes.Visible = false;
            Step = Step.DownLoadLog;
            // Routes UpdateHttp's progress text into label2. ChangeLabel2 marshals itself to the
            // UI thread, so download code may call it from any thread.
            UpdateHttp.EventString = ChangeLabel2;
            if (args != null)
            {
                this.Msgs = new Msgs();
                Msgs.appx_oper = args.Length >= 1 ? args[0] : "";
                Msgs.appx_path = args.Length >= 2 ? args[1] : "";
                Msgs.appx_name = args.Length >= 3 ? args[2] : "";
                Msgs.appx_vers = args.Length >= 4 ? args[3] : "";
                // The install location is the parent of the updater's own folder, unless the base
                // directory contains one fixed path, in which case a fixed folder is used.
                Msgs.appx_loca = AppDomain.CurrentDomain.BaseDirectory.Contains(@"D:\vs test\WindowsFormsDSP\AudioManageUpdate") ?
                    @"D:\2Other\AppM" : new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName;
            }
            // Centres the form on the working area. A shift right by one halves the value, so a
            // 1920-wide area and a 600-wide form give left = 660. The designer sets StartPosition
            // to Manual, so this Location is kept.
            Rectangle scr = Screen.GetWorkingArea(this);
            int left = (scr.Width - this.Width) >>1;
            int top = (scr.Height - this.Height) >>1;
            this.Location = new System.Drawing.Point(left, top);
        }

        /// <summary>
        /// Takes the target app's icon first, then starts the update check without awaiting it. The
        /// check finishes after Load returns and reports back through BeginInvoke; its own catch
        /// handles failures.
        /// </summary>
        private void MainForm_Load(object sender, System.EventArgs e)
        {
            GetAppxIcon();
            foreach (Control ctrl in this.Controls)
            {
                MdiClient client = ctrl as MdiClient;
                if (client != null) client.BackColor = this.BackColor;
            }

            ThreadDownloadAppLogAsync();

            // In Auto mode the window stays minimized until the check decides to show results or
            // close.
            if (Msgs.appx_oper == "Auto")
            {
                this.WindowState = FormWindowState.Minimized;
            }
        }
        /// <summary>
        /// label1 auto-sizes, so it is recentred after every text change. There is no Invoke check,
        /// so callers must already be on the UI thread, as every call here is.
        /// </summary>
        private void ChangeLabel1(string txt)
        {
            label1.Text = txt;
            label1.Left = (ClientSize.Width - label1.Width) / 2;
        }
        /// <summary>
        /// When called from a worker thread, re-enters itself through Invoke. That call is
        /// synchronous, so the worker waits until the label has changed.
        /// </summary>
        private void ChangeLabel2(string txt)
        {
            if (this.InvokeRequired)
            {
                VoidFuncString d = new VoidFuncString(ChangeLabel2);
                this.Invoke(d, txt);
                return;
            }
            label2.Text = txt;
            label2.Visible = true;
        }
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // LParam carries a byte count. That many bytes are read one by one from the named
                // shared-memory mapping, decoded as UTF-8 and shown. For example, LParam 12 reads
                // bytes 0 to 11.
                case 0x400://调取内存字符
                    long ssize = (long)(m.LParam.ToInt32());
                    var view = System.IO.MemoryMappedFiles.MemoryMappedFile.OpenExisting("AudioManageUpdateSharedMemory").CreateViewAccessor();
                    byte[] data = new byte[ssize];
                    for (int i = 0; i < ssize; i++)
                    {
                        data[i] = view.ReadByte(i);
                    }
                    MessageBox.Show(Encoding.UTF8.GetString(data));
                    break;
                case 0x401:
                    // Mono's WinForms uses 0x401 itself (its mouse-enter message, lParam the pointer position): under Mono it goes on to the base.
                    if (Type.GetType("Mono.Runtime") != null) goto default;
                    // Unpacks the structure that LParam points to and reads its byte count.
                    MessageUser.CopyDataStruct cpst = (MessageUser.CopyDataStruct)m.GetLParam(typeof(MessageUser.CopyDataStruct));
                    int str_len = cpst.cbData;
                    break;
                // Every other message goes to the base class, so normal window behaviour is kept.
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
        private void MainForm_Click(object sender, System.EventArgs e)
        {
        }

        private void MainForm_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void MainForm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void MainForm_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void MainForm_Move(object sender, System.EventArgs e)
        {

        }

        private void MainForm_Resize(object sender, System.EventArgs e)
        {
        }

        private void MainForm_ResizeEnd(object sender, System.EventArgs e)
        {
        }
        private void StartProcess()
        {
            MessageBox.Show("具备条件，可以正常运行了！");
        }
        private void ChangeFormSize()
        {
            int tsh = 1;
            Size msi = new System.Drawing.Size(this.Size.Width - 10 - 10, this.Size.Height - 30 - 30 - 30 - tsh - 2);
        }
        /// <summary>
        /// Toggles the menu item's check mark and shows a gold background while it is checked.
        /// </summary>
        private void MenuChangColor(ToolStripMenuItem menu)
        {
            menu.Checked = !menu.Checked;
            menu.BackColor = menu.Checked ? Color.Gold : Color.Transparent;
        }
        private void MenuFormDisposed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Environment.Exit ends the whole process at once, including any download or copy still
        /// running on another thread.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Environment.Exit(0);
        }

        private void MainForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            this.Dispose();
            this.Close();
            Application.ExitThread();
            Application.Exit();
            Environment.Exit(0);
        }

        /// <summary>
        /// Each click runs the current stage and moves Step on. First click: download the package
        /// files. Second click: close the app and copy the files. Third click: start the app and
        /// close. The button is disabled while work runs, and only a successful stage re-enables it
        /// with new text.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            switch (Step)
            {
                case Step.DownLoadLog:
                    this.buttonNext.Enabled = false;
                    // Step moves on before the download starts. If the download fails, buttonNext
                    // stays disabled and only buttonYes is offered, so the stage cannot be retried
                    // from this window.
                    Step = Step.DownLoadPack;
                    ChangeLabel1("安装包下载...");
                    ThreadDownloadOtherAsync();
                    break;
                case Step.DownLoadPack:
                    this.buttonNext.Enabled = false;
                    Step = Step.Installing;
                    ThreadCopyToAppDir();
                    this.buttonNext.Enabled = false;
                    Step = Step.Installing;
                    break;
                case Step.Installing:
                    // Starts "<name>.exe" from the top level of the install directory. Closing
                    // afterwards ends the process through FormClosing.
                    ProcessFile(Msgs.appx_loca, Msgs.appx_name + ".exe");
                    this.Close();
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// Closing from either button ends the process through the FormClosing handler.
        /// </summary>
        private void buttonYes_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Reads a JSON description from a fixed folder and Base64-decodes its content field into
        /// setup.rar in the same folder. Invalid Base64 makes Convert.FromBase64String throw, and
        /// nothing catches it here.
        /// </summary>
        private void JsonToFile()
        {
            string path = @"D:\vs test\WindowsFormsDSP\AudioManageUpdate\bin\Debug\";
            string jsonPath = Path.Combine(path, "setup.json");
            string exePath = Path.Combine(path, "setup.rar");

            using (var fs = new FileStream(jsonPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                JsonReader reader = new JsonTextReader(new StreamReader(fs));
                JsonSerializer serializer = new JsonSerializer();
                GiteeFileJson json = (GiteeFileJson)serializer.Deserialize(reader, typeof(GiteeFileJson));
                byte[] btArr = Convert.FromBase64String(json.content);
                System.IO.File.WriteAllBytes(exePath, btArr);
                Log(exePath + " write end");
            }
        }
        /// <summary>
        /// Proves write access by creating a randomly named file with DeleteOnClose, so the file
        /// disappears when the stream closes. Any failure, including a missing directory, returns
        /// false or rethrows when throwIfFails is set.
        /// </summary>
        public bool IsDirectoryWritable(string dirPath, bool throwIfFails = false)
        {
            try
            {
                using (var fs = File.Create(
                    Path.Combine(
                        dirPath,
                        Path.GetRandomFileName()
                    ),
                    1,
                    FileOptions.DeleteOnClose)
                )
                { }
                return true;
            }
            catch
            {
                if (throwIfFails)
                    throw;
                else
                    return false;
            }
        }
        /// <summary>
        /// Downloads app.log from the remote folder and reads its XML. The current version is
        /// compared with the log's Version. The UI then says the app is up to date, offers the
        /// newer version with its change notes, or reports the failure.
        /// </summary>
        private async Task ThreadDownloadAppLogAsync()
        {
            string dirGitee = Msgs.appx_path;
            string paths = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "temp");
            string dltxt = "app.log";
            string logPath = Path.Combine(paths, dltxt);
            string res = null;
            try
            {
                if (!IsDirectoryWritable(AppDomain.CurrentDomain.BaseDirectory))
                    throw new Exception("目标文件夹没有写入权限");
                if (!Directory.Exists(paths)) Directory.CreateDirectory(paths);
                // CreateDirectory can return without the folder existing as a usable directory, so
                // existence is checked again before downloading.
                if (!Directory.Exists(paths)) throw new Exception($"新建文件夹\\temp失败");
                // Removing the old log means a stale copy cannot pass the existence check after
                // the download.
                if (File.Exists(logPath)) File.Delete(logPath);

                res = await UpdateHttp.DownloadOneFileAsync(dirGitee, paths, dltxt);
                // The download call returns null or empty on success and an error text otherwise,
                // which becomes the failure message.
                if (!string.IsNullOrEmpty(res))
                    throw new Exception(res);
                if (!File.Exists(logPath))
                    throw new Exception(@"文件" + dltxt + "下载确失败");

                XmlDocument xDoc = new XmlDocument();
                // With no resolver, external DTDs and entities in the downloaded XML are not
                // fetched.
                xDoc.XmlResolver = null;
                xDoc.Load(logPath);
                XmlNode xNode = xDoc.DocumentElement.SelectSingleNode(@"//Config");

                // A path starting with "//" searches the whole document, not just below xNode, so
                // the first Version element anywhere is used.
                XmlNode xVers = xNode.SelectSingleNode(@"//Version");
                if (xVers == null || string.IsNullOrEmpty(xVers.InnerText)) throw new Exception("版本错误");
                string str_ver = xVers.InnerText;
                // Version ordering counts a missing component as lower: "1.2" is less than
                // "1.2.0". A malformed string throws and is reported as a failed check.
                Version cv = new Version(Msgs.appx_vers), nv = new Version(str_ver);
                Log($"Version:{cv} => {nv}");

                // Up to date: Auto mode closes silently; otherwise the window shows the version
                // and offers only the confirm button.
                if (cv >= nv)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        if (Msgs.appx_oper == "Auto")
                            this.Close();
                        else
                        {
                            WindowState = FormWindowState.Normal;
                            ChangeLabel1(str_ver ?? "");
                            ChangeLabel2("当前已是最新的版本");
                            this.buttonCancel.Visible = false;
                            this.buttonYes.Visible = true;
                            this.buttonYes.Text = "确定";
                        }

                    }));
                    return;
                }
                // Collects change notes from the first Log entry until the first entry that
                // contains "Ver" and names a version at or below the current one. Entries must
                // therefore be newest first. For example, with entries "Ver 1.0.5", "fix A", "Ver
                // 1.0.4" and current version 1.0.4, the collected text is "Ver 1.0.5\nfix A\n".
                StringBuilder stu = new StringBuilder();
                XmlNodeList xLogs = xNode.SelectNodes(@"//Log");
                for (int i = 0; i < xLogs.Count; i++)
                {
                    string txt = xLogs.Item(i).InnerText;
                    // Substring(4) expects a four-character prefix such as "Ver " before the
                    // version number. A shorter or unparsable entry throws and lands in the catch
                    // below.
                    if (txt.Contains("Ver") && new Version(txt.Substring(4)) <= cv) break;
                    stu.Append(xLogs.Item(i).InnerText);
                    stu.Append("\n");
                }

                this.BeginInvoke(new Action<string, string>((ver, log) =>
                {
                    this.WindowState = FormWindowState.Normal;
                    ChangeLabel1("发现新版本 " + ver);
                    ChangeLabel2(log);
                    this.buttonNext.Text = "下载文件";
                    this.buttonNext.Visible = true;
                    this.buttonNext.Enabled = true;
                    this.buttonYes.Visible = false;
                    this.Visible = true;
                }), str_ver, stu.ToString());
            }
            catch (Exception ex)
            {
                Log(ex.Message);
                this.BeginInvoke(new Action<string>((log) =>
                {
                    if (Msgs.appx_oper == "Auto")
                        this.Close();
                    else
                    {
                        WindowState = FormWindowState.Normal;
                        ChangeLabel1("检查更新失败");
                        ChangeLabel2(log);
                        this.buttonCancel.Visible = false;
                        this.buttonYes.Visible = true;
                        this.buttonYes.Text = "确定";
                    }
                }), ex.Message);
            }
        }

        /// <summary>
        /// Deletes any old setup.rar in temp and downloads a new one. Success is judged only by
        /// whether the file exists afterwards; the download's returned text is not inspected. If
        /// the delete fails, the error is shown and no download starts.
        /// </summary>
        private async Task ThreadDownloadSetupAsync()
        {
            string paths = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "temp");
            string dltxt = "setup.rar";
            string exe = Path.Combine(paths, dltxt);
            try
            {
                if (File.Exists(exe))
                {
                    File.Delete(exe);
                    Log(@"文件" + exe + "删除成功。");
                }
                else
                {
                    Log(@"文件" + exe + "不存在。");
                }
            }
            catch (Exception ex)
            {
                string str = @"文件" + exe + "删除时发生错误：" + ex.Message;
                Log(str);
                Action<string> dh = (log) =>
                {
                    this.label2.Text = log;
                    this.buttonCancel.Visible = false;
                    this.buttonYes.Visible = true;
                    this.buttonYes.Text = "确定";
                };
                this.BeginInvoke(dh, str);
                return;
            }

            string dirGitee = Msgs.appx_path;
            await UpdateHttp.DownloadOneFileAsync(dirGitee, paths, dltxt);
            if (File.Exists(exe))
            {
                Log(@"文件" + exe + "已下载。");
                this.BeginInvoke(new Action(() =>
                {
                    this.ChangeLabel1("安装包成下载成功");
                    this.buttonNext.Text = "安装";
                    this.buttonNext.Visible = true;
                    this.buttonNext.Enabled = true;
                    this.buttonYes.Visible = false;
                }));
            }
            else
            {
                string str = @"文件" + exe + "已下载确未找到。";
                Log(str);
                Action<string> dh = (log) =>
                {
                    this.label2.Text = log;
                    this.buttonCancel.Visible = false;
                    this.buttonYes.Visible = true;
                    this.buttonYes.Text = "确定";
                };
                this.BeginInvoke(dh, str);
            }
        }
        /// <summary>
        /// Downloads the remote folder's files into temp. An empty result means success and
        /// re-enables buttonNext as the install step. A non-empty result is shown as the error, and
        /// buttonNext stays disabled.
        /// </summary>
        private async Task ThreadDownloadOtherAsync()
        {
            string dirGitee = Msgs.appx_path;
            string paths = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "temp");
            string res = null;
            res = await UpdateHttp.DownloadMultFileAsync(null, dirGitee, paths);
            if (string.IsNullOrEmpty(res))
            {
                this.BeginInvoke(new Action(() =>
                {
                    this.ChangeLabel1("安装包成下载成功");
                    ChangeLabel2("");
                    this.buttonNext.Text = "安装";
                    this.buttonNext.Visible = true;
                    this.buttonNext.Enabled = true;
                    this.buttonYes.Visible = false;
                }));
            }
            else
            {
                Log(res);
                Action<string> dh = (log) =>
                {
                    this.label2.Text = log;
                    this.buttonCancel.Visible = false;
                    this.buttonYes.Visible = true;
                    this.buttonYes.Text = "确定";
                };
                this.BeginInvoke(dh, res);
            }
        }
        /// <summary>
        /// Runs the install on its own thread so the form stays responsive. Label updates from this
        /// thread go through ChangeLabel2's Invoke or through BeginInvoke.
        /// </summary>
        private void ThreadCopyToAppDir()
        {
            Thread thcp = new Thread(() =>
            {
                try
                {
                    ChangeLabel2("Close " + Msgs.appx_name);
                    // Passes WM_CLOSE (0x0010) with the app name to MessageUser.SendMessage, then
                    // pauses 500 ms before copying.
                    MessageUser.SendMessage(Msgs.appx_name, 0x0010);
                    Thread.Sleep(500);
                    string paths = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "temp");
                    // Copies everything under temp, including the downloaded app.log, over the
                    // install location.
                    CopyFolderContents(paths, Msgs.appx_loca);
                    this.BeginInvoke(new Action(() =>
                    {
                        this.ChangeLabel1("更新已完成");
                        this.label2.Text = "";
                        this.buttonNext.Text = "启动";
                        this.buttonNext.Visible = true;
                        this.buttonNext.Enabled = true;
                        this.buttonYes.Visible = false;
                    }));
                }
                catch (Exception ex)
                {
                    Log(ex.Message);
                    this.BeginInvoke(new Action<string>((log) =>
                    {
                        this.label2.Text = log;
                        this.buttonCancel.Visible = false;
                        this.buttonYes.Visible = true;
                        this.buttonYes.Text = "确定";
                    }), ex.Message);
                }
            });
            thcp.Start();
        }
        /// <summary>
        /// Recursive copy that mirrors the folder tree. For example, temp\a.dll and temp\sub\b.dat
        /// become dest\a.dll and dest\sub\b.dat. CreateDirectory does nothing when the folder
        /// exists, and existing files are overwritten. Any IO error propagates to
        /// ThreadCopyToAppDir's catch.
        /// </summary>
        void CopyFolderContents(string sourceFolder, string destinationFolder)
        {
            // 创建目标文件夹
            Directory.CreateDirectory(destinationFolder);

            // 复制文件
            foreach (string file in Directory.GetFiles(sourceFolder))
            {
                string fileName = Path.GetFileName(file);
                string destinationFile = Path.Combine(destinationFolder, fileName);
                ChangeLabel2("Copy file:" + fileName);
                File.Copy(file, destinationFile, true); // 覆盖已存在的文件
                // The 10 ms pause per file lets each "Copy file" label update show before the next
                // copy.
                Thread.Sleep(10);
            }
            // 复制子文件夹及其内容
            foreach (string subfolder in Directory.GetDirectories(sourceFolder))
            {
                string subfolderName = Path.GetFileName(subfolder);
                string destinationSubfolder = Path.Combine(destinationFolder, subfolderName);
                CopyFolderContents(subfolder, destinationSubfolder);
            }
        }
        /// <summary>
        /// The name is used as a search pattern in the top directory only, and the first match is
        /// started. A missing file or a start failure is shown in a message box instead of being
        /// thrown.
        /// </summary>
        public static void ProcessFile(string path, string name, bool show = true, string args = null)
        {
            try
            {
                string[] file = Directory.GetFiles(path, name, System.IO.SearchOption.TopDirectoryOnly);
                if (file == null || file.Length == 0)
                {
                    throw new Exception("系统找不到指定的文件");
                }
                Process.Start(file[0], args);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show($"{ex.Message}.\n{path}\n{name}", "Tips");
            }
        }

        /// <summary>
        /// Uses the icon of the first running process with the app's name. It asks for the big icon
        /// first and falls back to the small one. If the process has no main window, or neither
        /// request returns a handle, the form keeps its own icon.
        /// </summary>
        private void GetAppxIcon()
        {
            Process[] ps = Process.GetProcessesByName(Msgs.appx_name);
            if (ps.Length == 0) return;
            IntPtr result = IntPtr.Zero;
            IntPtr hWnd = ps[0].MainWindowHandle;
            if (hWnd == IntPtr.Zero) return;
            try
            {
                // SMTO_ABORTIFHUNG with 1000 ms means a hung or slow window yields a zero result
                // instead of blocking the load.
                if (result == IntPtr.Zero) SendMessageTimeout(hWnd, WM_GETICON, new IntPtr(ICON_BIG), IntPtr.Zero, SMTO_ABORTIFHUNG, 1000, out result);
                if (result == IntPtr.Zero) SendMessageTimeout(hWnd, WM_GETICON, new IntPtr(ICON_SMALL), IntPtr.Zero, SMTO_ABORTIFHUNG, 1000, out result);
            }
            catch (Exception ex)
            {
                Log(ex.Message);
            }
            if (result == IntPtr.Zero) return;
            Icon icon = Icon.FromHandle(result);
            this.Icon = icon;

        }
        static void Log(string msg)
        {
        }
        //--UI
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container before the base form releases its own
            // resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region 窗体设计器生成的代码

        ///<summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        ///</summary>
        private void InitializeComponent()
        {
            this.buttonYes = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonNext = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonYes
            // 
            this.buttonYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonYes.BackColor = System.Drawing.Color.Gray;
            this.buttonYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonYes.ForeColor = System.Drawing.Color.LightGray;
            this.buttonYes.Location = new System.Drawing.Point(367, 316);
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.Size = new System.Drawing.Size(75, 25);
            this.buttonYes.TabIndex = 1;
            this.buttonYes.Text = "确定";
            this.buttonYes.UseVisualStyleBackColor = false;
            this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.BackColor = System.Drawing.Color.Gray;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.ForeColor = System.Drawing.Color.LightGray;
            this.buttonCancel.Location = new System.Drawing.Point(474, 316);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("黑体", 10.5F);
            this.label1.ForeColor = System.Drawing.Color.LightGray;
            this.label1.Location = new System.Drawing.Point(275, 47);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 14);
            this.label1.TabIndex = 3;
            this.label1.Text = "label1";
            // 
            // buttonNext
            // 
            this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNext.BackColor = System.Drawing.Color.Gray;
            this.buttonNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonNext.ForeColor = System.Drawing.Color.LightGray;
            this.buttonNext.Location = new System.Drawing.Point(262, 316);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(75, 25);
            this.buttonNext.TabIndex = 4;
            this.buttonNext.Text = "下一步";
            this.buttonNext.UseVisualStyleBackColor = false;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("黑体", 10.5F);
            this.label2.ForeColor = System.Drawing.Color.LightGray;
            this.label2.Location = new System.Drawing.Point(31, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 14);
            this.label2.TabIndex = 5;
            this.label2.Text = "label2";
            // 
            // FormUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.ClientSize = new System.Drawing.Size(584, 362);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonYes);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Name = "FormUpdate";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResizeEnd += new System.EventHandler(this.MainForm_ResizeEnd);
            this.Click += new System.EventHandler(this.MainForm_Click);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseClick);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseMove);
            this.Move += new System.EventHandler(this.MainForm_Move);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
