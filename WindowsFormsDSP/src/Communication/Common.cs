/*
 * Defines the shared codes of the device communication layer: a UInt32 bit-mask of parameter
 * operations, protocol op codes, status and error codes, baud-rate choices, and delegate types
 * that pass a received Pack or a text string to a handler. None of the enums carry [Flags], so
 * ToString on an unnamed combination gives the number rather than member names.
 */
using System;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP.Communication
{
    /// <summary>
    /// 参数操作码
    /// </summary>
    public enum ParaOpCode : System.UInt32 {
        Null = 0x00000000,              ///无含义
        /// <summary>
        /// From PaCalD to FlagRst each member is a distinct power of two, so a request is built by
        /// OR-ing members and tested by AND-ing it with one bit.
        /// </summary>
        PaCalD = 0x00000001,            ///数据API
        PaSavD = 0x00000002,
        CaSave = 0x00000004,            ///程序操作API
        PCRead = 0x00000008,
        First = 0x00000010,             ///初始数据
        PaName = 0x00000020,            ///读取名称
        PaCall = 0x00000040,            ///读取数据
        PaExpt = 0x00000080,            ///输出数据
        ScSave = 0x00000100,            ///保存场景
        ScRead = 0x00000200,            ///读取场景
        PaSave = 0x00000400,            ///保存预设
        PaRead = 0x00000800,            ///读取预设
        EvSave = 0x00001000,
        EvRead = 0x00002000,
        EvCall = 0x00004000,
        EvCalD = 0x00008000,
        EvSavD = 0x00010000,
        EvExpt = 0x00020000,
        FlagMcu = 0x00080000,
        EnWrite = 0x00100000,
        EnRead_ = 0x00200000,
        FlagPeq = 0x00400000,           ///CCnD 各参数区
        FlagPhy = 0x00800000,
        FlagV3r = 0x01000000,
        FlagScp = 0x02000000,
        FlagTxt = 0x04000000,
        FlagBin = 0x08000000,
        FlagLnk = 0x10000000,
        FlagRsv = 0x20000000,
        FlagRst = 0x40000000,

        ///常用参数
        InitDevice = PCRead | First | PaName | ScRead | PaRead | EvRead,  ///初始化设备
        ImptPreset = PaName | PaCall | PaSave | PaRead,          ///导入预设
        SavePreset = PaSavD | PaSave,                     ///保存预设
        SaCaPreset = PaSavD | PaName | PaCall | PaSave | PaRead,            ///保存并应用参数
        /// <summary>
        /// Clears only the PaSavD bit: SaCaPreset is 0x2|0x20|0x40|0x400|0x800 = 0xC62, and 0xC62
        /// &amp; ~0x2 = 0xC60, the same value as ImptPreset, so a comparison cannot tell the two
        /// apart.
        /// </summary>
        SaCaPresetnD = SaCaPreset & (~PaSavD),            ///保存预设，但不发送数据
        CallPreset = PaCalD | PaName | PaCall | PaRead,                       ///调用预设
        ImptEnvr = EvSave | EvRead | EvCall,             ///导入系统参数
        SaveEnvr = PaName | EvSave | EvRead | EvCall | EvSavD,  ///保存系统参数
        CallEnvr = EvRead | EvCall | EvCalD,    ///调用系统参数
        PSSave = PaSave | ScSave,               ///保存预设与场景
        PsMcu = FlagMcu,                        ///写MCU
        Schm = ScSave,                          ///写场景
        /// <summary>
        /// PaStor and PaStorAll are aliases of SavePreset (0x402), and the three PEQ variants below
        /// all equal 0x400402; with equal values, Enum.ToString may report any one of the names.
        /// </summary>
        PaStor = SavePreset,                    ///存储整个预设
        PaStorAll = SavePreset,
        PeqStor = SavePreset | FlagPeq,         ///存储预设(来自分组PEQ)
        PaStorPeqs = SavePreset | FlagPeq,
        SavePreset1K = SavePreset | FlagPeq,
    }
    /// <summary>
    /// 协议操作码
    /// </summary>
    public enum OpCode : int
    {
        HEAD = 0x02,
        END = 0x03,
        RCRC = 0x43,
        Read = 0x52,
        Writ = 0x57,
    }
    /// <summary>
    /// 临时状态
    /// </summary>
    public enum TemaState : int 
    { 
        None = 0x00000000,
        Star = 0x00000002,
        Repl = 0x0000001B,
    }

    /// <summary>
    /// 波特率定义
    /// </summary>
    public enum BuadRateDefine 
    { 
        /// <summary>
        /// Members are numbered implicitly from 0, so None is also the default value of an
        /// uninitialised field.
        /// </summary>
        None,
        Rate19200,
        Rate115200,
        Rate1500000,
    }
    /// <summary>
    /// Delegate
    /// </summary>
    /// <param name="pack"></param>
    public delegate void ParaUpdata(Pack pack);
    /// <summary>
    /// ParaUpdata and PackMonitor share a signature but are distinct delegate types, so an instance
    /// of one can't be assigned to a variable of the other without wrapping it.
    /// </summary>
    public delegate void PackMonitor(Pack pack);
    public delegate void AppendText(string str);
    /// <summary>
    /// 产品通讯响应集
    /// </summary>
    public enum PackAdd
    {
        RelpData,               ///响应指令
        DelePack,               ///删除指令
    }
    /// <summary>
    /// 通讯成功响应
    /// </summary>
    public enum PackStatus
    {
        None = 0,
        Busy = 1,               ///回应BUSY
        EndResponse = 2,        ///回应成功
    }
    /// <summary>
    ///  通讯允许响应
    /// </summary>
    public enum PackError
    {
        /// <summary>
        /// 0x01 to 0x07 are sequential codes, while 0x10 to 0x80 are single bits above them, so the
        /// two groups never share a bit.
        /// </summary>
        None = 0x00,       ///无错误
        ErrorNoRes = 0x01,      ///无响应
        ErrorTimeOver = 0x02,      ///超时响应
        ErrorLength = 0x03,      ///长度错误
        ErrorFixed = 0x04,      ///校验错误
        ErrorEor = 0x05,      ///结束帧错误
        ErrorStop = 0x06,      ///返回BUSY状态
        ErrorOrder = 0x07,      ///原始数据表错误
        ErrorCode = 0x10,      ///操作码错误
        ErrorAddr = 0x20,      ///地址码错误
        ErrorNum = 0x40,      ///数据个数错误
        ErrorDataLength = 0x80,      ///数据长度错误
    }
}
