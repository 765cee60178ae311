/*
 * Starts the updater, allowing one running copy per executable file. A second start from the same
 * file brings the existing window forward and exits. When the base folder also holds a matching
 * AudioManage executable, it copies its own executable, config and Json files into an Update
 * subfolder. It then hands that folder and four space-joined arguments to FormUpdate.ProcessFile.
 * Otherwise it runs FormUpdate with the command-line arguments, or with a four-element default
 * when none are given.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using Newtonsoft.Json;

namespace AudioManageUpdate
{
    static class Program
    {
        // SW_SHOWNORMAL
        private const int WS_SHOWNORMAL = 1;

        /// <summary>
        /// 此程序只能打开一个实例，把已经打开的实例激活
        /// </summary>
        [DllImport("User32.dll")]
        static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);
        /// <summary>
        /// SetForegroundWindow follows ShowWindowAsync in HandleRunningInstance, so the window is
        /// restored before it is raised.
        /// </summary>
        [DllImport("User32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Both visual-style calls must come before any form is created, or
            // SetCompatibleTextRenderingDefault throws.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // 不允许启动两个以上实例
            // 如果已有实例运行 显示运行的实例
            Process instance = RunningInstance(Process.GetCurrentProcess().ProcessName);
            // RunningInstance matches only a process started from this same file, so a copy in
            // another folder does not block this start.
            if (instance != null)
            {
                Log("程序已经运行！");
                HandleRunningInstance(instance);
            }
            else
            {
                Log(Process.GetCurrentProcess().ProcessName + " Run as "
                    + AppDomain.CurrentDomain.BaseDirectory);
                string appx_name;
                // This branch is taken only when the base folder holds an AudioManage*.exe whose
                // file name contains neither Update nor Setup.
                if (CheckRunAsAppDir(out appx_name))
                {
                    Log("需要复制部份文件到Update目录下 再启动进程！");
                    try
                    {
                        string trg_path = AppDomain.CurrentDomain.BaseDirectory;
                        string tmp_path = Path.Combine(trg_path, "Update");
                        if (!Directory.Exists(tmp_path))
                        {
                            Directory.CreateDirectory(tmp_path);
                        }
                        // The folder is checked again after creation, so the copy runs only if it
                        // now exists.
                        if (Directory.Exists(tmp_path))
                        {
                            string[] fileNames = new string[] {
                                "AudioManageUpdate.exe",
                                "AudioManageUpdate.exe.config",
                                "Newtonsoft.Json.dll",
                                "Newtonsoft.Json.xml"
                            };
                            foreach (string fileName in fileNames)
                            {
                                string srcFile = Path.Combine(trg_path, fileName);
                                string dstFile = Path.Combine(tmp_path, fileName);
                                // Overwrite is true, so copies left by an earlier run are replaced
                                // instead of making File.Copy throw.
                                File.Copy(srcFile, dstFile, true);
                            }
                            Log("文件复制成功！");
                            // With fewer than four arguments, a default argument string is built
                            // from the found executable name.
                            if (args == null || args.Length < 4)
                            {
                                string oper = "Manual";
                                // For a found AudioManageM, appx_name is AudioManageM and
                                // appx_path becomes AppM.
                                string appx_path = appx_name.Replace("AudioManage", "App");
                                string appx_vers = "1.0.1.2";
                                string tmp_arg = oper + " " + appx_path + " " + appx_name + " " + appx_vers;
                                FormUpdate.ProcessFile(tmp_path, "AudioManageUpdate.exe", true,
                                    tmp_arg);
                            }
                            else
                            {
                                string tmp_arg = args[0] + " " + args[1] + " " + args[2] + " " + args[3];
                                // The third ProcessFile argument is true only when the first
                                // command-line argument is exactly Manual.
                                FormUpdate.ProcessFile(tmp_path, "AudioManageUpdate.exe", args[0] == "Manual",
                                    tmp_arg);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in creating the folder, copying or handing off is logged and
                        // shown, and Main then returns.
                        Log(ex.Message);
                        MessageBox.Show(ex.Message, "Tips");
                    }

                }
                else
                {
                    // An empty argument list is replaced with four defaults, so FormUpdate always
                    // receives at least one argument.
                    if (args == null || args.Length == 0)
                        args = new string[] { "Manaul", "AppM", "AudioManageM", "1.0.1.2" };
                    else
                    {
                        for (int ii = 0; ii < args.Length; ii++)
                        {
                            Log(string.Format("参数{0}: {1}", ii + 1, args[ii]));
                        }
                    }
                    Application.Run(new FormUpdate(args));
                }
            }
        }

        /// <summary>
        /// Finds a main executable beside this one and reports its name without the .exe ending.
        /// </summary>
        private static bool CheckRunAsAppDir(out string appx_name)
        {
            string curr_path = AppDomain.CurrentDomain.BaseDirectory;
            System.Collections.Generic.List<string> listNames = new System.Collections.Generic.List<string>();
            // Only the top folder is searched, and names are matched case-insensitively by the
            // file system pattern.
            listNames.AddRange(Directory.GetFiles(curr_path, "AudioManage*.exe", SearchOption.TopDirectoryOnly));
            // The loop walks backward so RemoveAt does not shift entries still to be visited.
            for (int ii = listNames.Count - 1; ii >= 0; ii--)
            {
                // BaseDirectory ends with a separator, so stripping it leaves the bare file name,
                // for example AudioManageM.exe.
                listNames[ii] = listNames[ii].Replace(curr_path, "");
                if (listNames[ii].Contains("Update"))
                    listNames.RemoveAt(ii);
                else if (listNames[ii].Contains("Setup"))
                    listNames.RemoveAt(ii);
            }
            // With several matches, the first in Directory.GetFiles order wins. With none,
            // appx_name is empty and the method returns false.
            appx_name = listNames.Count > 0 ? listNames[0].Replace(".exe", "") : "";
            return listNames.Count > 0;
        }

        public static Process RunningInstance(string name)
        {
            // 获取当前进程对象
            Process current = Process.GetCurrentProcess();
            // 遍历与当前进程名称相同的进程列表
            foreach (Process process in Process.GetProcessesByName(name))
            {
                //如果实例已经存在则忽略当前进程 
                if (process.Id != current.Id)
                {
                    // The path test compares this assembly with the found process's main module,
                    // so only a process of the same name started from the same file counts. A
                    // process that has just exited or belongs to another user gives no module.
                    string file;
                    try
                    {
                        file = process.MainModule.FileName;
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    // Forward slashes in the assembly path become backslashes, and the comparison
                    // with the module path is exact and case-sensitive.
                    if (System.Reflection.Assembly.GetExecutingAssembly().
                        Location.Replace("/", "\\") == file)
                    {
                        //返回已经存在的进程
                        return process;
                    }
                }
            }
            // Null means no other process from this file is running.
            return null;
        }

        /// <summary>
        /// 显示当前进程
        /// </summary>
        /// <param name="instance"></param>
        public static void HandleRunningInstance(Process instance)
        {
            // Shows the found window in its normal state, restoring it if it is minimized, before
            // bringing it to the foreground.
            ShowWindowAsync(instance.MainWindowHandle, WS_SHOWNORMAL);
            SetForegroundWindow(instance.MainWindowHandle);
        }

        private static void Log(string msg)
        {
        }
    }
}
