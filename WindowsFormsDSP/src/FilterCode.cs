namespace WindowsFormsDSP
{
    /// <summary>
    /// 滤波器类型 as FilterName's lists index them (the PEQcode values); NONE_ is the flat
    /// all-pass.
    /// </summary>
    public static class FilterCode
    {
        public const int PEQ__ = (int)PEQcode.Peaking;
        public const int Peaking_ = (int)PEQcode.Peaking;
        public const int NONE_ = (int)PEQcode.All_Pass;
        public const int AllPass_ = (int)PEQcode.All_Pass;
        public const int LoShelve = (int)PEQcode.LowShelving;
        public const int HiShelve = (int)PEQcode.HighShelving;
        public const int Low_____X = (int)PEQcode.Low_Pass;
        public const int High____X = (int)PEQcode.HighPass;
        public const int BandPass = (int)PEQcode.BandPass;
        public const int BandStop = (int)PEQcode.BandStop;
    }

    /// <summary>
    /// 高低切类型 as FilterName's HLC lists index them (the HLCCode values).
    /// </summary>
    public static class FilterHLCCode
    {
        public const int Bworth_X = (int)HLCCode.Butterworth;
        public const int Bessel__ = (int)HLCCode.Bessel;
        public const int Linkwitz = (int)HLCCode.Riley;
    }
}
