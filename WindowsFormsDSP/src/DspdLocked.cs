namespace WindowsFormsDSP
{
    /// <summary>
    /// DSPD的锁定数据: the same bits as DsppLocked (the 2 inputs and 4 outputs fit its 4-bit
    /// groups).
    /// </summary>
    public class DspdLocked : DsppLocked
    {
        public DspdLocked()
        {
        }
        public DspdLocked(Locked source) : base(source)
        {
        }
        public override Locked Clone()
        {
            return new DspdLocked(this);
        }
    }
}
