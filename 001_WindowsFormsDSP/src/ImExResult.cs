namespace WindowsFormsDSP
{
    /// <summary>
    /// Outcome of an import or export; Suc is zero and so the default.
    /// </summary>
    public enum ImExResult
    {
        Suc,//成功
        Cancel,//取消
        Fail,//失败
    }
}
