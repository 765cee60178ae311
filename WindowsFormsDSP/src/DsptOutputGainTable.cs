namespace WindowsFormsDSP
{
    /// <summary>
    /// The blocks of a DSP-T edit cache that are checked one by one: the gain block of each of
    /// the four outputs and the calibration block; last is their count.
    /// </summary>
    public enum DsptOutputGainTable
    {
        out0 = 0,
        out1 = 1,
        out2 = 2,
        out3 = 3,
        cali = 4,
        last = 5,
    }
}
