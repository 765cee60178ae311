namespace AudioManageUpdate
{
    /// <summary>
    /// Takes one line of text, e.g. the progress lines of UpdateHttp.EventString.
    /// </summary>
    public delegate void VoidFuncString(string txt);
}
