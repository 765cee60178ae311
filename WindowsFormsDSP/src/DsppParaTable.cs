/*
 * Fixed TableRecord constants; each first argument equals the previous one's first plus second.
 * For example, name3 at 138 with 30 reaches 168 = 0xA8, where look begins, and mode at 0xBF with 1
 * reaches 0xC0 before para at 0x100.
 */
namespace WindowsFormsDSP
{
    public class DsppParaTable
    {
        public static readonly TableRecord start = new TableRecord(0, 4);
        public static readonly TableRecord dacrc = new TableRecord(4, 2);
        public static readonly TableRecord shcrc = new TableRecord(6, 2);
        public static readonly TableRecord name0 = new TableRecord(8, 30);
        public static readonly TableRecord name1 = new TableRecord(38, 50);
        public static readonly TableRecord name2 = new TableRecord(88, 50);
        public static readonly TableRecord name3 = new TableRecord(138, 30);
        public static readonly TableRecord look = new TableRecord(0xA8, 3+4);
        public static readonly TableRecord link = new TableRecord(0xAF, 16);
        public static readonly TableRecord mode = new TableRecord(0xBF, 1);
        public static readonly TableRecord para = new TableRecord(0x100, 0);
    }
}
