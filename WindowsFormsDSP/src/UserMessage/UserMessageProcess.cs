namespace WindowsFormsDSP.UserMessage
{
    /// <summary>
    /// 无参
    /// </summary>
    public delegate void VoidFuncVoidEvent();

}
