namespace SOLLATIA
{
    /// <summary>
    /// Which controller an MCU image is for (McuUpdata.Flag); the name is shown when an image
    /// does not fit the device.
    /// </summary>
    public enum McuFlag
    {
        DSP_D,
        DSPD_1,
        DSP_LITE,
        DSP_PRO,
        DSP_M,
        Dspt,
        CCnD,
        STM32F103,
        STM32F413,
    }
}
