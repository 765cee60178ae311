/*
 * Sends window messages to another process's main window, found through Process.MainWindowHandle
 * by process name or id. For string or byte payloads, the bytes are written from offset 0 into a
 * named 1024-byte shared-memory map. A custom message is then sent whose lParam holds the byte
 * count, so the receiver reads that many bytes from the map it opens by name. The map is created
 * on the first payload send and kept in a static field, so every later payload overwrites the same
 * region.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;
using System.Timers;
using System.IO.MemoryMappedFiles;

namespace SOLLATIA
{
    public class MessageUser
    {
        /// <summary>
        /// The receiver must open the map under this exact name; MapSize caps each payload at 1024
        /// bytes.
        /// </summary>
        public const string MapName = "AudioManageUpdateSharedMemory";
        public const long MapSize = 1024;

        public const int WM_CLOSE = 16;

        /// <summary>
        /// 0x0400 is WM_USER, the start of the application-defined range; separate ids tell the
        /// receiver whether to decode the bytes as UTF-8 text or leave them raw.
        /// </summary>
        public const int WM_STRIG = 0x0400;
        public const int WM_BYTES = 0x0400 + 1;

        [DllImport("User32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll", EntryPoint = "ChangeWindowMessageFilter")]
        public static extern bool ChangeWindowMessageFilter(uint msg, int flags);

        [DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern int SendMessage(
            IntPtr hWnd,        // handle to destination window 
            int Msg,            // message 
            IntPtr wParam,      // first message parameter 
            IntPtr lParam       // second message parameter 
        );

        /// <summary>
        /// Passes a CopyDataStruct by reference instead of a plain IntPtr as lParam.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern int SendMessage(
            IntPtr hWnd,        // handle to destination window 
            int Msg,            // message 
            IntPtr wParam,      // first message parameter 
            ref CopyDataStruct lParam       // second message parameter 
        );

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        public static extern bool PostMessage(
            IntPtr hWnd,        //目标窗口的句柄
            int Msg,            // 消息
            IntPtr wParam,        // 第一个消息参数   
            ref CopyDataStruct lParam        // 第二个消息参数
        );

        /// <summary>
        /// With several processes of the same name, only the first in the returned array is used;
        /// IntPtr.Zero comes back if none is running.
        /// </summary>
        public static IntPtr FindMainWindow(string processName)
        {
            IntPtr hTargetWnd = IntPtr.Zero;  //窗口句柄 

            Process[] pTargetWnd = Process.GetProcessesByName(processName);
            if (pTargetWnd.Length != 0)
            {
                hTargetWnd = pTargetWnd[0].MainWindowHandle;
            }

            return hTargetWnd;
        }

        public static IntPtr FindMainWindow(int processId)
        {
            IntPtr hTargetWnd = IntPtr.Zero;  //窗口句柄 

            Process pTargetWnd = Process.GetProcessById(processId);
            if (pTargetWnd != null)
            {
                hTargetWnd = pTargetWnd.MainWindowHandle;
            }

            return hTargetWnd;
        }

        /// <summary>
        /// Carries no data, with both parameters zero, which suits messages such as WM_CLOSE.
        /// </summary>
        public static void SendMessage(string processName, int Msg)
        {
            IntPtr hTargetWnd = FindMainWindow(processName);

            SendMessage(hTargetWnd, Msg, IntPtr.Zero, IntPtr.Zero);
        }


        public static void SendMessage(string processName, string strMsg)
        {
            IntPtr hTargetWnd = FindMainWindow(processName);
            if (strMsg == null)
            {
                return;
            }

            byte[] dataBytes = Encoding.UTF8.GetBytes(strMsg);

            // The limit counts UTF-8 bytes, not characters: 342 CJK characters take 3 bytes each,
            // 1026 in total, so they are dropped, while 1024 ASCII characters fit exactly.
            if (dataBytes.Length > MessageUser.MapSize)
            {
                return;
            }

            // 创建一个内存映射文件
            if (mapFile == null)
            {
                // CreateNew runs only once per process; keeping the map in the static field keeps
                // it alive so the receiver can still open it by name.
                mapFile = MemoryMappedFile.CreateNew(MessageUser.MapName, MessageUser.MapSize);
            }

            // 创建一个视图以进行读写访问
            MemoryMappedViewAccessor accessor = mapFile.CreateViewAccessor();

            // 将字符串数据写入共享内存
            for (int i = 0; i < dataBytes.Length; i++)
            {
                // A shorter payload leaves bytes from an earlier, longer one after it, so the
                // receiver must stop at the length in lParam.
                accessor.Write(i, dataBytes[i]);
            }

            IntPtr length = new IntPtr(dataBytes.Length);

            // SendMessage blocks until the receiver has handled the message, so the data is read
            // while this call waits.
            SendMessage(hTargetWnd, MessageUser.WM_STRIG, IntPtr.Zero, length);
            accessor.Dispose();
        }

        /// <summary>
        /// Same steps as the string overload, but sends the raw bytes under WM_BYTES.
        /// </summary>
        public static void SendMessage(string processName, byte[] dataBytes)
        {
            IntPtr hTargetWnd = FindMainWindow(processName);
            if(dataBytes==null)
            {
                return;
            }

            if (dataBytes.Length > MessageUser.MapSize)
            {
                return;
            }

            // 创建一个内存映射文件
            if (mapFile == null)
            {
                mapFile = MemoryMappedFile.CreateNew(MessageUser.MapName, MessageUser.MapSize);
            }

            // 创建一个视图以进行读写访问
            MemoryMappedViewAccessor accessor = mapFile.CreateViewAccessor();

            // 将数据写入共享内存
            for (int i = 0; i < dataBytes.Length; i++)
            {
                accessor.Write(i, dataBytes[i]);
            }

            IntPtr length = new IntPtr(dataBytes.Length);

            SendMessage(hTargetWnd, MessageUser.WM_BYTES, IntPtr.Zero, length);
            accessor.Dispose();
        }

        /// <summary>
        /// Same layout as the Win32 COPYDATASTRUCT: a caller-defined value, a byte count, and a
        /// pointer to the data.
        /// </summary>
        public struct CopyDataStruct
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        /// <summary>
        /// Shared by both payload overloads; it stays null until the first payload is sent.
        /// </summary>
        protected static MemoryMappedFile mapFile;

        private static void Log(string msg)
        {
        }
    }
}
