namespace SOLLATIA
{
    /// <summary>
    /// Outcome of an import or export; Suc is zero and so the default. The callers name the
    /// three outcomes in several ways; each further name equals one of the first three.
    /// </summary>
    public enum ImExResult
    {
        Suc,//成功
        Cancel,//取消
        Fail,//失败

        Success = Suc,
        Successful = Suc,
        Sucess = Suc,
        SUCCEED = Suc,
        OK = Suc,
        RESULT_OK = Suc,
        Pass = Suc,
        DlgYes = Suc,
        正确 = Suc,

        Canceled = Cancel,
        UserCancel = Cancel,
        RESULT_NOTFILE = Cancel,
        ERR_NULL = Cancel,

        Error = Fail,
        Failed = Fail,
        Err = Fail,
        False = Fail,
        ERR_IO = Fail,
        RESULT_ERROR = Fail,
        类型错误 = Fail,
    }
}
