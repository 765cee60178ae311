namespace SOLLATIA
{
    /// <summary>
    /// 字节数组工具
    /// </summary>
    public static class ByteArray
    {
        /// <summary>
        /// Sets every byte to value (0xFF: erased flash).
        /// </summary>
        public static void ArraySet(byte[] array, byte value)
        {
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = value;
            }
        }
    }
}
