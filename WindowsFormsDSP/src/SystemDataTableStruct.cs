/*
 * Two plain data classes with no behaviour. TabEntity groups a key, a tag, several text fields and
 * a data length. DeviceEntity groups a target object, its text, status and selection, three flag
 * words, a channel count, and a grid position with its rectangle.
 */
using System;
using System.Data.SQLite;

namespace WindowsFormsDSP {
    public class TabEntity {
        public String Key = "";//linear_piecewise, int_time_u32_ptr
        public UInt16 Tag = 0;//line_comb
        public String Comb = "";
        public String Info = "";   
        public String e0 = "";
        public String e1 = "";
        public String e2 = "";
        public UInt16 length = 0;//数据长度       
    }

    public class DeviceEntity {
        public object Target;
        public String Text;
        public DeviceEntityStatus Status;
        public Boolean Select;
        public UInt32 ChanFlag;
        public UInt32 EnabFlag;
        public UInt32 OccupyFlag;
        public Int32 ChanCnt = 0;
        public Boolean Moved = false;
        public Int32 Row;
        public Int32 Col;
        public System.Drawing.Rectangle Rect;

    }

}
