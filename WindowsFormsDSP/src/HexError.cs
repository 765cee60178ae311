/*
 * Result codes for parsing one hex record; None, zero, means success.
 */
namespace WindowsFormsDSP
{
    public enum HexError
    {
        None= 0x00,
        ErrorStart = 1,
        ErrorRecord,
        ErrorCheckSum,
        ErrorNumChar,
        ErrorLength,

    }
}
