/*
 * Declares shared value types: an interop struct for passing a string, fault bit sets, callback
 * delegate signatures, and numeric codes for device families, processing blocks, filter types and
 * DSP registers. It also holds the ProductInterface contract and a packed device status record.
 * Many members carry explicit values, so editing a value changes the number any cast or comparison
 * sees.
 */
using System;
namespace WindowsFormsDSP {
    /// <summary>
    /// Struct layout is sequential by default; the fields follow the Win32 COPYDATASTRUCT order
    /// (pointer-sized tag, byte count, data pointer), and lpData is marshaled as a NUL-terminated
    /// ANSI string.
    /// </summary>
    public struct SENDDATASTRUCT {
        public IntPtr dwData;
        /// <summary>
        /// Set by the caller; marshaling does not compute it from lpData.
        /// </summary>
        public int DataLength;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string lpData;
    }
    /// <summary>
    /// Bit values meant for OR-combining, with 4 and 8 unassigned. Without a [Flags] attribute a
    /// combination prints as a number: PAUX | NAUX is 3 and ToString returns "3".
    /// </summary>
    public enum DspxFault
    {
        PAUX = 1,
        NAUX = 2,
        CH1 = 16,
        CH2 = 32,
        CH3 = 64,
        CH4 = 128,
        Dante = 256,
        Level = 512,
    }
    /// <summary>
    /// Same bit layout as DspxFault but a separate type, so a value of one must be cast before
    /// comparing with the other.
    /// </summary>
    public enum DsppFault
    {
        PAUX = 1,
        NAUX = 2,
        CH1 = 16,
        CH2 = 32,
        CH3 = 64,
        CH4 = 128,
        Dante = 256,
        Level = 512,
    }
    /// <summary>
    /// ushort-backed, so it fits a 16-bit fault word; bit 512 is QSC here instead of Level.
    /// </summary>
    public enum DsptFault : ushort
    {
        PAUX = 1,
        NAUX = 2,
        CH1 = 16,
        CH2 = 32,
        CH3 = 64,
        CH4 = 128,
        Dante = 256,
        QSC = 512,
    }
    /// <summary>
    /// Callback signatures; the EventSource argument lets one handler tell which of several sources
    /// raised it.
    /// </summary>
    public delegate void DelegateHelperScan(HelperScan scan);
    public delegate void DelegateFloat(EventSource es, float val);
    public delegate void DelegateNone(EventSource es);
    public delegate void DelegateOperStop(int sid);
    public delegate void DelegateProgress(int sid, string progress);
    /// <summary>
    /// Takes a 16-bit key, so values above 65535 cannot be passed without truncation.
    /// </summary>
    public delegate void DelSetKey(UInt16 key);
    public delegate void DelViewSet(ViewSetPara para);
    public delegate void CallBackBool(bool en);
    public delegate void CallBackArry(EventSource es, object val);
    public delegate void ChangeFormMute(int ch, int source);
    public delegate void ClickPara(int no);
    public delegate void ClickVoid();
    public delegate void ClickFunc(int ch);
    
    public delegate void ShowMsg(string msg);
    public delegate void JumpPage(PageClass page);
    /// <summary>
    /// ref lets the callee replace the caller's product reference, not only change its fields.
    /// </summary>
    public delegate void AddProd(ref ProductDspBase prod);
    public delegate void ShowProdForm(ref ProductDspBase prod);

    /// <summary>
    /// Mixed decimal and hex: Speaker = 50 is 0x32, the value right after Damp (0x31), and 5 to 0xF
    /// are unused.
    /// </summary>
    public enum ButtonFuncCode {
        None = 0,
        IntSignal = 1,
        MixAB = 2,
        MixNM = 3,
        IntEnv = 4,
        IntPre = 0x10,
        IntMid = 0x11,
        IntPst = 0x12,
        OutPre = 0x1F,
        OutPut = 0x20,
        Limiter = 0x30,
        Damp =0x31,
        Speaker = 50,
    }
    public enum CursorDirection {
        All = 0,
        Vertical = 1,
        Horizontal=2,
    }
    public enum CursorType {
        Middle=0,
        Up = 1,
        /// <summary>
        /// Down, Left, Right and Small continue implicitly from Up = 1, giving 2, 3, 4 and 5.
        /// </summary>
        Down,
        Left,
        Right,
        Small,
    }
    /// <summary>
    /// DspClass and DspCode number the same families differently (DSPP is 2 here and 4 in DspCode,
    /// CCnD 5 against 6), so converting between them needs a mapping, not a cast.
    /// </summary>
    public enum DspClass {
        None = 0,
        DSPD = 1,
        DSPP = 2,
        DSPT = 3,
        DSPX = 4,
        CCnD =5,
    }
    public enum DspCode {
        /// <summary>
        /// UnKnown = 0 is also the default value of any unassigned DspCode field.
        /// </summary>
        UnKnown = 0,
        DSPD = 1,
        DSPL = 2,
        DSPMini = 3,
        DSPP = 4,
        DSPT = 5,
        CCnD = 6,
    }
    public enum DestFunc {
        Mixer = 0,
        Gain = 1,
        IIR = 2,
        HLC = 3,
        FirEn = 4,
        FirHn = 5,
        Rmsl = 6,
        Peak = 7,
        Damp = 8,
        Ident = 9,
    }
    public enum DestGrop {
        Router = 0,
        IntEnv = 1,
        IntPre = 2,
        IntMid = 3,
        IntPst = 4,
        OutPre = 5,
        OutMid = 6,
        OutPst = 7,
        Limitr = 8,
    }
    public enum DeviceEntityStatus {
        None = 0,
        Leave = 1,
        Busy = 2,
        Inited = 3,
        Virtual = 4,
    }
    /// <summary>
    /// Names compare as exact strings; LiteModLV holds "LiteMod", and several values contain a
    /// space, such as "LiteMod HV".
    /// </summary>
    public static class DeviceName {
        public const string DA4300 = "DA4300";
        public const string DA4600 = "DA4600";
        public const string DA4800 = "DA4800";
        public const string DA5 = "DA5";
        public const string DigiMod3004PFC2 = "DigiMod3004PFC2";
        public const string DigiMod3004PFC4 = "DigiMod3004PFC4";
        public const string LA4X = "LA4X";
        public const string LiteModLV = "LiteMod";
        public const string LiteModHV = "LiteMod HV";
        public const string LiteModSV = "LiteMod SV";
        public const string LiteMod4HC = "LiteMod 4HC";
        public const string LiteMod4HV = "LiteMod 4HV";
        public const string LiteMod4HS = "LiteMod 4HS";
        public const string MiniMod = "MiniMod";
        public const string M50QH = "M50QH";
        public const string CCnD = "CCnD";
        public const string M68QH = "M68QH";
        public const string UnKnown = "UnKnown";
        public const string All = "All";
    }
    /// <summary>编辑状态
    /// </summary>
    public enum EntityState {
        None = 0,
        Remote = 1,
        RemoteToVirtual = 2,
        VirtualToRemote = 3,
        Virtual = 4,
    }
    public enum EventSource {
        Msg = 0,
        First_ = 1,
        /// <summary>
        /// Second, Three and Four continue implicitly from First_ = 1, giving 2, 3 and 4.
        /// </summary>
        Second,
        Three,
        Four,
    }
    /// <summary>
    /// These numbers differ from PEQcode: LowPass is 3 here, while Low_Pass is 0xD there.
    /// </summary>
    public enum FIRcode {
        BandPass = 0,
        BandStop = 1,
        HighPass = 2,
        LowPass = 3,
    }
    /// <summary>模块编号及公共功能
    /// </summary>
    public enum FuncCell : ushort
    {
        Gain = 0,
        GainByPass = 1,
        Filter = 2,
        FilterHLC1 = 3,
        FilterFIR = 4,
        LimiterRmsl = 5,
        LimiterFilter = 6,
        LimiterPeak = 7,
        Damp = 8,
        FilterHLC2 = 9,
        FilterFIRDesc = 0xA,
    }    
    /// <summary>
    /// Values come in ranges: 24 to 29 IntEnv, 32 to 36 IntPre, 40 to 44 IntPst, 48 to 53 OutPre,
    /// 64 to 65, 80 to 94 and 96 to 99. An unlisted number such as 30 or 95 casts to a value with
    /// no name.
    /// </summary>
    public enum FuncName {
        None=0,
        IntputPEQ = 1,
        OutputPEQ = 2,
        IntputDelay = 3,
        FRmsLimiterAPEQ = 4,
        FRmsLimiterPowerR = 5,
        FRmsLimiterPower = 6,
        FRmsLimiterBPEQ = 7,
        FRmsCompress08 = 8,
        Unknown09 = 9,
        RmsLimiterPowerR = 10,
        RmsLimiterPower = 11,
        RmsCompress0C = 12,
        PeakLimiterPowerR = 13,
        PeakCompress = 14,
        PeakLimiterPower = 15,
        OutputDelay = 16,
        IntputGain = 17,
        IntputPhase = 18,
        OutputPhase = 19,
        OutputPEQCut = 20,
        MixerA = 21,
        MixerB = 22,
        OutputGain = 23,
        IntEnvPEQ = 24,
        IntEnvGain = 25,
        IntEnvDelay = 26,
        IntEnvBypass = 27,
        IntEnvPEQCut = 28,
        IntEnvFIR = 29,

        IntPrePEQ = 32,
        IntPreGain = 33,
        IntPreDelay = 34,
        IntPreBypass = 35,
        IntPrFIR = 36,

        IntPstPEQ = 40,
        IntPstGain = 41,
        IntPstDelay = 42,
        IntPstBypass = 43,
        IntPstFIR = 44,

        OutPrePEQ = 48,
        OutPrePEQCut = 49,
        OutPreFIR = 50,
        OutPreGain = 51,
        OutPreDelay = 52,
        OutPreBypass = 53,

        SourceGain = 64,
        SourceTone = 65,

        Damp = 80,
        Unknown51 = 81,
        Unknown52 = 82,
        MixerNxM = 83,
        SafeLoad = 84,
        OutputFIR = 85,
        ReadBackEQOut = 86,
        OutputMute = 87,
        AllGain = 88,
        ReadBackEQInt = 89,
        ReadBackCompGain = 90,
        CalibrationLevel = 91,
        CalibrationDelay = 92,
        IntputBypass = 93,
        OutputBypass = 94,

        SignalSelect = 96,
        NoiseLimit = 97,
        AnalogSelect = 98,
        AnalogLimit = 99,
    }
    public enum GainOp {
        OpAll__ = 0,
        OpGain_ = 1,
        OpDelay = 2,
        OpPhase = 3,
        OpMute_ = 4,
        OpBypass = 5,
    }
    public enum GainType {
        Gain = 0,
        GainBypass = 1,
    }
    public enum HLCCode {
        Butterworth = 0,
        Bessel = 1,
        Riley = 2,
    }
    public enum HLCut {
        LoCut = 0,
        HiCut = 1,
    }
    public enum MoveStatus {
        None = 0,
        MoveEntity = 1,
        MoveFrame = 2,
    }
    /// <summary>模块指定的功能
    /// </summary>
    public enum PEQOPerator {
        None=0,
        Av__ = 100,
        AvFd = 101,
        DyFd = 102,
        Dy_S = 103,
        Dy_M = 104,
        Mute = 105,
        Pola = 106,
        Freq = 200,
        QSlp = 201,
        Gain = 202,
        Fr_b = 203,
        QS_b = 204,
        Nois = 300,
        Lelv = 301,
        Dely = 302,
        Power = 401,
        Ratck = 402,
        Rhold = 403,
        Rrels = 404,
        Volte = 411,
        Phold = 412,
        Prels = 413,
        Dampv = 414,
    }
    /// <summary>FIR,HLCut PEQ类型
    /// </summary>
    public enum PEQcode
    {
        Peaking = 0,
        Mesa = 1,
        RaisedCosine = 2,
        All_Pass1st = 3,
        BaseBoost,
        BaseCut,//5
        TrebleBoost,
        TrebleCut,//7
        LowShelving = 0xB,
        HighShelving = 0xC,
        Low_Pass = 0xD,
        HighPass = 0xE,
        BandPass = 0xF,
        BandStop = 0x10,
        All_Pass = 0x11,
        LowShelvingML = 0xFFFC,
        LowShelvingMH = 0xFFFD,
        Low_Pass1st = 0xFFFE,
        HighPass1st = 0xFFFF
    }
    /// <summary>
    /// Four members address a target by DestGrop, module id and channel; the rest take a module id,
    /// a channel, an index or nothing. ImportMcu reports success as a bool.
    /// </summary>
    public interface ProductInterface {
        float GetDelayMax(DestGrop dest, int mod_id, int chan);

        void UpdataGain(DestGrop dest, int mod_id, int chan, GainOp op);

        void UpdataFilter(DestGrop dest, int mod_id, int chan, int FtIndex);
        void UpdataFir(DestGrop dest, int mod_id, int chan, int op);
        void UpdataRmsl(int mod_id, int chan);
        void UpdataPeak(int mod_id, int chan);
        void UpdataDamp(int mod_id, int chan);
        void UpdataMixAB(int mod_id);
        void UpdataMixNM(int mod_id,int no);
        void UpdataCali(int mod_id, int no);
        void UpdataSleep();
        void UpdataStandby();
        void UpdataEnvIdent();
        void RemoteToVirtual();
        void Identify();
        bool ImportMcu();

        ParaAreaBass ParaArea();
    }
    /// <summary>
    /// Two ranges, 0 to 5 and 0xF000 upward. SERIAL_BYTE entries step by 4 per index, with the _1
    /// variant one above the _0: SERIAL_BYTE_1_0 is 0xF204 and SERIAL_BYTE_1_1 is 0xF205.
    /// </summary>
    public enum RegisterName {
        Delay = 0,
        Program_Data = 1,
        DM0_Data = 2,
        DM1_Data = 3,
        DM0_Upper = 4,
        DM1_Upper = 5,

        PLL_CTRL0 = 0xF000,
        PLL_CTRL1 = 0xF001,
        PLL_CLK_SRC = 0xF002,
        PLL_ENABLE = 0xF003,
        MCLK_OUT = 0xF005,
        PLL_WATCHDOG = 0xF006,
        CLK_GEN1_M = 0xF020,
        CLK_GEN1_N = 0xF021,
        CLK_GEN2_M = 0xF022,
        CLK_GEN2_N = 0xF023,
        CLK_GEN3_M = 0xF024,
        CLK_GEN3_N = 0xF025,
        CLK_GEN3_SRC = 0xF026,
        CLK_GEN3_LOCK = 0xF027,
        POWER_ENABLE0 = 0xF050,
        POWER_ENABLE1 = 0xF051,
        ASRC_INPUT0 = 0xF100,
        ASRC_INPUT1 = 0xF101,
        ASRC_INPUT2 = 0xF102,
        ASRC_INPUT3 = 0xF103,
        ASRC_INPUT4 = 0xF104,
        ASRC_INPUT5 = 0xF105,
        ASRC_INPUT6 = 0xF106,
        ASRC_INPUT7 = 0xF107,
        ASRC_OUT_RATE0 = 0xF140,
        ASRC_OUT_RATE1 = 0xF141,
        ASRC_OUT_RATE2 = 0xF142,
        ASRC_OUT_RATE3 = 0xF143,
        ASRC_OUT_RATE4 = 0xF144,
        ASRC_OUT_RATE5 = 0xF145,
        ASRC_OUT_RATE6 = 0xF146,
        ASRC_OUT_RATE7 = 0xF147,
        SOUT_SOURCE0 = 0xF180,
        SOUT_SOURCE1 = 0xF181,
        SOUT_SOURCE2 = 0xF182,
        SOUT_SOURCE3 = 0xF183,
        SOUT_SOURCE4 = 0xF184,
        SOUT_SOURCE5 = 0xF185,
        SOUT_SOURCE6 = 0xF186,
        SOUT_SOURCE7 = 0xF187,
        SOUT_SOURCE8 = 0xF188,
        SOUT_SOURCE9 = 0xF189,
        SOUT_SOURCE10 = 0xF18A,
        SOUT_SOURCE11 = 0xF18B,
        SOUT_SOURCE12 = 0xF18C,
        SOUT_SOURCE13 = 0xF18D,
        SOUT_SOURCE14 = 0xF18E,
        SOUT_SOURCE15 = 0xF18F,
        SOUT_SOURCE16 = 0xF190,
        SOUT_SOURCE17 = 0xF191,
        SOUT_SOURCE18 = 0xF192,
        SOUT_SOURCE19 = 0xF193,
        SOUT_SOURCE20 = 0xF194,
        SOUT_SOURCE21 = 0xF195,
        SOUT_SOURCE22 = 0xF196,
        SOUT_SOURCE23 = 0xF197,
        SPDIFTX_INPUT = 0xF1C0,
        SERIAL_BYTE_0_0 = 0xF200,
        SERIAL_BYTE_1_0 = 0xF204,
        SERIAL_BYTE_2_0 = 0xF208,
        SERIAL_BYTE_3_0 = 0xF20C,
        SERIAL_BYTE_4_0 = 0xF210,
        SERIAL_BYTE_5_0 = 0xF214,
        SERIAL_BYTE_6_0 = 0xF218,
        SERIAL_BYTE_7_0 = 0xF21C,
        SERIAL_BYTE_0_1 = 0xF201,
        SERIAL_BYTE_1_1 = 0xF205,
        SERIAL_BYTE_2_1 = 0xF209,
        SERIAL_BYTE_3_1 = 0xF20D,
        SERIAL_BYTE_4_1 = 0xF211,
        SERIAL_BYTE_5_1 = 0xF215,
        SERIAL_BYTE_6_1 = 0xF219,
        SERIAL_BYTE_7_1 = 0xF21D,
        HIBERNATE = 0xF400,
        START_PULSE = 0xF401,
        START_CORE = 0xF402,
        KILL_CORE = 0xF403,
        START_ADDRESS = 0xF404,
        MP0_MODE = 0xF510,
        MP1_MODE = 0xF511,
        MP2_MODE = 0xF512,
        MP3_MODE = 0xF513,
        MP4_MODE = 0xF514,
        MP5_MODE = 0xF515,
        MP6_MODE = 0xF516,
        MP7_MODE = 0xF517,
        MP8_MODE = 0xF518,
        MP9_MODE = 0xF519,
        MP10_MODE = 0xF51A,
        MP11_MODE = 0xF51B,
        MP12_MODE = 0xF51C,
        MP13_MODE = 0xF51D,
        MP0_WRITE = 0xF520,
        MP0_READ = 0xF530,
        SOFT_RESET = 0xF890,
        SECONDPAGE_ENABLE = 0xF899

    }
    public enum SignalSelect {
        OnlyAnalog = 0,
        OnlyDigital = 1,
        MasterAnalog=2,
        MasterDigital=3,
    }
    public enum SpeakType {
        PA = 0,
        SB = 1,
        LF = 2,
        MF = 3,
        HF = 4,
    }
    /// <summary>电流电压等信息
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct StateDspd {
        public short iout1;
        public short vout1;
        public short iout2;
        public short vout2;
        public short temperature;
        public short ioutrms1;
        public short ioutrms2;
        public short rLoad1;
        public short rLoad2;
        /// <summary>
        /// Unsigned, unlike its neighbours, so bit 15 reads as 32768 rather than a sign.
        /// </summary>
        public UInt16 fault;
        public short p12v;
        public short n12v;
        /// <summary>
        /// The single-byte fields start at offset 24 and end the record at 27.
        /// </summary>
        public byte npc5;
        public byte ready;
        public byte extpower;
        public byte preset;
    }
}
