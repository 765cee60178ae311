using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WindowsFormsDSP.Communication
{
    /// <summary>
    /// 帧校验
    /// </summary>
    public static class Cacl
    {
        /// <summary>
        /// XOR of the first count bytes, the head included.
        /// </summary>
        public static byte Eor(List<byte> list, int count)
        {
            byte eor = 0;
            for (int i = 0; i < count; i++)
            {
                eor ^= list[i];
            }
            return eor;
        }
    }

    /// <summary>
    /// 毫秒计时: the ticks every pack's send and timeout times are counted in.
    /// </summary>
    public static class TimeMs
    {
        public static int Get()
        {
            return Environment.TickCount;
        }
    }
}

namespace WindowsFormsDSP
{
    /// <summary>
    /// 结构体与字节数组互转 (sequential, packed structs such as the device states).
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// Reads a struct of the given type from the first size bytes; a shorter array leaves the
        /// rest zero.
        /// </summary>
        public static object BytesToStruct(byte[] bytes, int size, Type type)
        {
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                byte[] zero = new byte[size];
                Array.Copy(bytes, zero, Math.Min(size, bytes.Length));
                Marshal.Copy(zero, 0, buffer, size);
                return Marshal.PtrToStructure(buffer, type);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        public static byte[] StructToBytes(object structure)
        {
            int size = Marshal.SizeOf(structure);
            byte[] bytes = new byte[size];
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(structure, buffer, false);
                Marshal.Copy(buffer, bytes, 0, size);
                return bytes;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
