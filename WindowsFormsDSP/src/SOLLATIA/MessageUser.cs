/*
 * Sends Windows messages to the main window of another process that it finds by process name.
 * Plain messages go directly through SendMessage. Strings (as UTF-8) and byte arrays are first
 * copied to the start of a 1024-byte named memory-mapped file. Then WM_STRIG or WM_BYTES is sent,
 * with the payload length in lParam. That map is created on the first payload send and kept in a
 * static field for all later sends.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO.MemoryMappedFiles;

namespace SOLLATIA
{
    public class MessageUser
    {
        /// <summary>
        /// The receiver must use this name and size to find the payload; bytes beyond the current
        /// length may still hold data from earlier sends.
        /// </summary>
        public const string MapName = "AudioManageUpdateSharedMemory";
        public const long MapSize = 1024;

        /// <summary>
        /// Sequential layout keeps the fields in COPYDATASTRUCT order, so the struct can be
        /// marshalled by reference to SendMessage or PostMessage.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CopyDataStruct
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }
        public const int WM_CLOSE = 0x0010;     //退出

        /// <summary>
        /// WM_USER (0x0400) starts the range of private message numbers, so these two ids are
        /// 0x0400 and 0x0401.
        /// </summary>
        public const int WM_STRIG = 0x0400 + 0; //字符串,不超过MapSize
        public const int WM_BYTES = 0x0400 + 1; //字节_不超过MapSize
        /// <summary>
        /// Created on first use by either payload overload and shared by both; it is never disposed
        /// here, so it lives as long as the process.
        /// </summary>
        protected static MemoryMappedFile mapFile;
        /// <summary>
        /// 根据窗口(Form)标题或窗口类名查找进程
        /// </summary>
        /// <param name="lpClassName">窗体类名</param>
        /// <param name="lpWindowName">窗体标题</param>
        /// <returns>暂未判断,一般情况下返回不为0</returns>
        [DllImport("User32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        /// <summary>
        /// 用于 windows message 传递信息
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="flags"></param>
        /// <returns></returns>
        [DllImport("User32.dll", EntryPoint = "ChangeWindowMessageFilter")]
        public static extern bool ChangeWindowMessageFilter(uint msg, int flags);
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="hWnd">窗体进程号</param>
        /// <param name="Msg">消息</param>
        /// <param name="wParam">附加参数</param>
        /// <param name="lParam">附加参数</param>
        /// <returns>暂不知道</returns>
        [DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// 发送消息(结构体参数)
        /// </summary>
        /// <param name="hWnd">窗体进程句柄</param>
        /// <param name="Msg">消息</param>
        /// <param name="wParam">附加参数</param>
        /// <param name="lParam">附加参数</param>
        /// <returns>暂不知道</returns>
        [DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref CopyDataStruct lParam);
        /// <summary>
        /// PostMessage queues the message and returns at once, without waiting for the receiver as
        /// SendMessage does.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        public extern static bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref CopyDataStruct lParam);

        //主窗体进程句柄，通过进程名获得句柄。
        public static IntPtr FindMainWindow(string processName)
        {
            IntPtr hwnd = IntPtr.Zero;
            Process[] process;
            process = Process.GetProcessesByName(processName);
            if (process.Length != 0)
            {
                // If several processes match, the first array element is used. The handle stays
                // IntPtr.Zero when none match or the process has no main window.
                hwnd = process[0].MainWindowHandle;
            }
            return hwnd;
        }
        public static IntPtr FindMainWindow(int processId)
        {
            IntPtr hwnd = IntPtr.Zero;
            Process process;
            // GetProcessById throws ArgumentException when no such process is running.
            process = Process.GetProcessById(processId);
            if(process != null)
            {
                hwnd = process.MainWindowHandle;
            }
            return hwnd;
        }
        /// <summary>
        /// 消息发送(无参数)
        /// </summary>
        /// <param name="processName">进程名字</param>
        /// <param name="Msg">消息ID</param>
        public static void SendMessage(string processName, int Msg)
        {
            IntPtr hwnd = FindMainWindow(processName);
            SendMessage(hwnd, Msg, IntPtr.Zero, IntPtr.Zero);
        }
        /// <summary>
        /// 消息发送(发送字符串)
        /// </summary>
        /// <param name="processName">进程名,通常为程序的名称</param>
        /// <param name="strMsg">要传递的字符串</param>
        public static void SendMessage(string processName, string strMsg)
        {
            IntPtr hwnd = FindMainWindow(processName);
            // The window is looked up before the null check, so even a null string costs a process
            // scan.
            if (strMsg == null)
            {
                return;
            }
            byte[] dataBytes = Encoding.UTF8.GetBytes(strMsg);
            // Payloads longer than the map are dropped without sending anything. Example: 1025
            // UTF-8 bytes exceed MapSize = 1024.
            if (dataBytes.Length > MapSize)  //超过数据大小时，返回。
            {
                return;
            }
            if (mapFile == null)
            {
                // CreateNew throws if a map with this name already exists, for example one made by
                // another process.
                mapFile = MemoryMappedFile.CreateNew(MapName, MapSize);
            }
            MemoryMappedViewAccessor acc = mapFile.CreateViewAccessor();
            // Writes the payload byte by byte from offset 0; no terminator or header is added.
            for (int i = 0; i < dataBytes.Length; i++)
            {
                acc.Write(i, dataBytes[i]);
            }
            IntPtr wParam = new IntPtr(dataBytes.Length);
            // The local named wParam is passed as lParam, so the receiver finds the byte count in
            // lParam; wParam is zero.
            SendMessage(hwnd, WM_STRIG, IntPtr.Zero, wParam);
            // SendMessage waits until the target has handled the message, so the data stays in the
            // map while the receiver reads it. The accessor is released only after that.
            acc.Dispose();
        }
        /// <summary>
        /// 消息发送(发送字节数组)
        /// </summary>
        /// <param name="processName">进程名,通常为程序的名称</param>
        /// <param name="dataBytes">要传递的字节数组</param>
        public static void SendMessage(string processName, byte[] dataBytes)
        {
            IntPtr hwnd = FindMainWindow(processName);
            if (dataBytes == null)
            {
                return;
            }
            if (dataBytes.Length > MapSize)  //超过数据大小时，返回。
            {
                return;
            }
            if (mapFile == null)
            {
                mapFile = MemoryMappedFile.CreateNew(MapName, MapSize);
            }
            MemoryMappedViewAccessor acc = mapFile.CreateViewAccessor();
            for (int i = 0; i < dataBytes.Length; i++)
            {
                acc.Write(i, dataBytes[i]);
            }
            IntPtr wParam = new IntPtr(dataBytes.Length);
            // Same shared-memory handshake as the string overload, but the message is WM_BYTES and
            // the raw bytes are copied unchanged.
            SendMessage(hwnd, WM_BYTES, IntPtr.Zero, wParam);
            acc.Dispose();
        }

        private static void Log(string msg)
        {
        }
    }
}
