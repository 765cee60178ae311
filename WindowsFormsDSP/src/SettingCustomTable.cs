/*
 * Byte layouts of two user areas. Both start with a 15-byte alias1 and a 5-byte storeg. Each ends
 * with a 15-byte alias2 and a 1-byte keydir.
 */
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    public class UserAreaDspdTable
    {
        public UserAreaDspdTable()
        {
        }

        public static readonly TableRecord alias1 = new TableRecord(0, 15);
        public static readonly TableRecord storeg = new TableRecord(15, 5);
        /// <summary>
        /// The last two fields fill bytes 3056 to 3071, so this area is 3072 bytes long.
        /// </summary>
        public static readonly TableRecord alias2 = new TableRecord(3056, 15);
        public static readonly TableRecord keydir = new TableRecord(3071, 1);
    }

    public class UserAreaDsppTable
    {
        public UserAreaDsppTable()
        {
        }

        public static readonly TableRecord alias1 = new TableRecord(0, 15);
        public static readonly TableRecord storeg = new TableRecord(15, 5);
        /// <summary>
        /// The last two fields fill bytes 240 to 255, so this area is 256 bytes long.
        /// </summary>
        public static readonly TableRecord alias2 = new TableRecord(240, 15);
        public static readonly TableRecord keydir = new TableRecord(255, 1);
    }
}
