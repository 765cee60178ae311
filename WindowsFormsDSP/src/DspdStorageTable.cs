namespace WindowsFormsDSP
{
    /// <summary>
    /// Byte offset and length of each field in a DSP-D storage area (DspdParaArea.Size = 11872
    /// bytes). The fields follow each other without gaps: the names, lock, link, fallback delays
    /// and IC code, then the DSP program, its parameter RAM and control registers, the function
    /// list, the mode parameters (also the size of the device's edit cache), and the CRC over all
    /// bytes before it in the last two.
    /// </summary>
    public class DspdStorageTable
    {
        public static readonly TableRecord name0 = new TableRecord(0, 30);
        public static readonly TableRecord name1 = new TableRecord(30, 50);
        public static readonly TableRecord name2 = new TableRecord(80, 50);
        public static readonly TableRecord name3 = new TableRecord(130, 30);
        /// <summary>
        /// Straight after name3, so name3 and the lock's password CRC are read together.
        /// </summary>
        public static readonly TableRecord look = new TableRecord(160, 7);
        public static readonly TableRecord link = new TableRecord(167, 16);
        public static readonly TableRecord dely = new TableRecord(183, 4);
        public static readonly TableRecord type = new TableRecord(187, 2);
        public static readonly TableRecord prog = new TableRecord(189, 5120);
        public static readonly TableRecord sram = new TableRecord(5309, 4096);
        public static readonly TableRecord regt = new TableRecord(9405, 19);
        public static readonly TableRecord list = new TableRecord(9424, 512);
        public static readonly TableRecord para = new TableRecord(9936, 1934);
        public static readonly TableRecord crcs = new TableRecord(11870, 2);
    }
}
