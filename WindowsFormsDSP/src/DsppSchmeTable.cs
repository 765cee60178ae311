/*
 * Fixed TableRecord constants laid out like DsppParaTable up to 0xA8, where encomp takes 4. fulst
 * starts at 256 with 768, reaching 1024 = 128 * 8, where adsiz0 (32) and adsiz1 (64) both begin.
 */
namespace WindowsFormsDSP
{
    public class DsppSchmeTable
    {
        public static readonly TableRecord start = new TableRecord(0, 4);
        public static readonly TableRecord dacrc = new TableRecord(4,2);
        public static readonly TableRecord shcrc = new TableRecord(6, 2);
        public static readonly TableRecord name0 = new TableRecord(8, 30);
        public static readonly TableRecord name1 = new TableRecord(38, 50);
        public static readonly TableRecord name2 = new TableRecord(88, 50);
        public static readonly TableRecord name3 = new TableRecord(138, 30);
        public static readonly TableRecord encomp = new TableRecord(0xA8, 4);
        public static readonly TableRecord fulst = new TableRecord(256, (768));
        public static readonly TableRecord adsiz0 = new TableRecord((128 * 8), 32);
        public static readonly TableRecord adsiz1 = new TableRecord((128 * 8), 64);
    }
}
