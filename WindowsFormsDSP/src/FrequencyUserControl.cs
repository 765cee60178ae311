/*
 * Plain state holders for display cursors, covering location, type, direction, and moving and
 * enabled flags. CursorMult preallocates a fixed pool of them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    public class Cursor
    {
        public CursorDirection Direction;
        public CursorType Type;
        public Point Location;
        public bool Moving = false;
        public bool Enable;
        /// <summary>
        /// Setting a type and position always enables the cursor, while Set(bool) toggles it
        /// without moving it.
        /// </summary>
        public void Set(CursorType type, int x, int y)
        {
            Type = type;
            Location = new Point(x, y);
            Enable = true;
        }
        public void Set(bool enable)
        {
            Enable = enable;
        }
    }

    public class CursorMult
    {
        public CursorMult()
        {
            list = new List<Cursor>();
            // The list always holds nine cursors. Count starts at 0 and is separate from
            // list.Count.
            for (int i = 0; i < 9; i++)
            {
                Cursor target = new Cursor();
                list.Add(target);
            }
            Count = 0;
        }
        public List<Cursor> list;
        public int Count { get; set; }
    }
}
