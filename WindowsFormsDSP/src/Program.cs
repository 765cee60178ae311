/*
 * Starts the Windows Forms program with only one instance per executable path. If another process
 * with the same name runs from the same file, its main window is restored and brought to the
 * front, and this process exits. Otherwise it loads the settings through PublicVar.Load and checks
 * the preset database in the program directory with two checkers. It then runs the main form that
 * FormStyle selects.
 */
using System;
using System.Windows.Forms;

using IntPtr = System.IntPtr;
using Process = System.Diagnostics.Process;
using Debugger = System.Diagnostics.Debugger;
using DllImport = System.Runtime.InteropServices.DllImportAttribute;

namespace WindowsFormsDSP
{
    static class Program
    {
        [DllImport("User32.dll")]
        static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("User32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        private const int WS_SHOWNORMAL = 1;
        
        /// <summary>
        /// STAThread is required by Windows Forms.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Log("Main");

            // Both calls must come before any window is created, because
            // SetCompatibleTextRenderingDefault throws once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            
            //窗口显示
            Process instance = RunningInstance();
            if (instance != null)
            {
                Log("程序已经打开！");

                HandleRunningInstance(instance);
                return;
            }
            //参数加载
            PublicVar.Load();
            //预设库检查
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            // The two checks come from different PresetFiles classes, and both inspect
            // AudioManage.db; a non-null result is a message for the user.
            string msg = SQLite.PresetFiles.Check(directory, "AudioManage.db");
            string msgSchme = PresetFiles.Check(directory, "AudioManage.db");
            if (msg != null || msgSchme != null)
            {
                // Only one message is shown; if both checks return text, the SQLite one wins.
                MessageBoxEx.Show(msg ?? msgSchme);
            }
            //打开窗口
            if (PublicVar.FormStyle == 0)
            {
                Application.Run(new MainForm());
            }
            // A FormStyle other than 0 or 1 runs no form, so Main returns and the process ends.
            if (PublicVar.FormStyle == 1)
            {
                Application.Run(new MainFormB());
            }
        }

        /// <summary>
        ///  函数：判断插件是否已经打开
        ///  返回值：
        ///  Process 程序已经打开
        /// null 程序没有打开
        /// </summary>
        public static Process RunningInstance()
        {
            Process current = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(current.ProcessName);

            //遍历与当前进程名称相同的进程列表 
            Log("ProcessName:" + current.ProcessName);
            foreach (Process process in processes)
            {
                //如果实例已经存在则忽略当前进程 
                Log(string.Format("Process ID:{0} Name:{1}", process.Id, process.ProcessName));
                // This process is skipped, since the name lookup always includes it.
                if (process.Id != current.Id)
                {
                    string file;
                    try
                    {
                        // Reading MainModule can throw, for example when access is denied; such
                        // processes are skipped instead of failing startup.
                        file = process.MainModule.FileName;
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    // The comparison is exact and case-sensitive, so a same-named copy started
                    // from another folder counts as a separate program.
                    if (System.Reflection.Assembly.GetExecutingAssembly().Location.Replace("/", "\\") ==
                        file
                       )
                    {
                        //返回另一个实例 
                        return process;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 句柄：窗口显示
        /// </summary>
        /// <param name="instance"></param>
        public static void HandleRunningInstance(Process instance)
        {
            // ShowWindowAsync restores a minimized window without waiting on the other process,
            // and SetForegroundWindow then brings it to the front.
            ShowWindowAsync(instance.MainWindowHandle, WS_SHOWNORMAL);
            SetForegroundWindow(instance.MainWindowHandle);
        }

        private static void Log(string msg)
        {
            // Output goes only to an attached debugger; with none attached the call does nothing.
            Debugger.Log(0, null, "AudioManage:::Program:::" + msg);
        }
    }
}
