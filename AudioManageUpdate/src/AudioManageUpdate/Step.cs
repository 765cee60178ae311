namespace AudioManageUpdate
{
    /// <summary>
    /// 更新的步骤: buttonNext 每按一次进入下一步.
    /// </summary>
    public enum Step
    {
        DownLoadLog,
        DownLoadPack,
        Installing
    }
}
