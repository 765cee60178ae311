namespace WindowsFormsDSP
{
    /// <summary>
    /// 协议常量
    /// </summary>
    public static class Protocol
    {
        /// <summary>
        /// 设备类型 of a controller's link slot (CCnDLinkDevice.type): the family's Fixed byte;
        /// 0 is an empty slot.
        /// </summary>
        public static class DEVTYPE
        {
            public const byte DSPD = Communication.PackDspd.Fixed;
            public const byte DSPP = Communication.PackDspp.Fixed;
            public const byte DSPT = Communication.PackDspt.Fixed;
            public const byte CCND = Communication.PackCCnD.Fixed;
        }
    }
}
