enum ScreenModel
{
    /// <summary>
    /// 还原窗口
    /// </summary>
    SW_SHOWRESTORE = 1,

    /// <summary>
    /// 最小化
    /// </summary>
    SW_SHOWMINIMIZED = 2,

    /// <summary>
    /// 全屏
    /// </summary>
    SW_SHOWMAXIMIZED = 3
}
