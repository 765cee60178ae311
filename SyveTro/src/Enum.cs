using System;

namespace SyveTro
{
    /// <summary>
    /// Mouse state of a hand-drawn control. The value indexes the rows of its colour tables, so
    /// it stays within 0..3; Hover is the pointer resting on it again after a drag.
    /// </summary>
    public enum MouseState
    {
        None = 0,
        Enter = 1,
        Down = 2,
        Move = 3,
        Hover = Enter,
    }

    /// <summary>
    /// Rounded corners of a button, one bit per corner.
    /// </summary>
    [Flags]
    public enum RoundStyle
    {
        None = 0,
        LeftUp = 1,
        RightUp = 2,
        RightDown = 4,
        LeftDown = 8,
        LeftTop = LeftUp,
        RightTop = RightUp,
        Left = LeftUp | LeftDown,
        Right = RightUp | RightDown,
        RD_UP = LeftUp | RightUp,           // 列表首项: 上边两角
        RD_DW = LeftDown | RightDown,       // 列表末项: 下边两角
        RD_LF = LeftDown,                   // 一行按钮的左端
        RD_RT = RightDown,                  // 一行按钮的右端
    }

    /// <summary>
    /// Rotation in quarter turns: LabelAngle turns by (int)value * 90 degrees.
    /// </summary>
    public enum RotateAngle
    {
        Angle000 = 0,
        Angle090 = 1,
        Angle180 = 2,
        Angle270 = 3,
    }

    /// <summary>
    /// The operation a value control applies: steps down or up (normal, ten times, a tenth), the
    /// typed text, and the mixer's keys and buttons.
    /// </summary>
    public enum Change
    {
        NumNotChange,
        NumDec,
        NumAdd,
        NumDec10,
        NumAdd10,
        NumDec01,
        NumAdd01,
        NumEnter,
        N,
        DecBtn,
        IncBtn,
        Ctrl,
        CtrlUp,
        Shift,
        ShiftUp,
    }

    public delegate void UionValueChange(int code, float value);
    public delegate void CheckHandler(object sender, CheckArgs e);
    public delegate void ButtonFilterClick(int index);
    public delegate void ButtonFilterMoved(int index, bool en);
}
