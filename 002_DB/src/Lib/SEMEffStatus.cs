namespace DB.Lib
{
    /// <summary>
    /// GA数据下载时段的状态(t_ga_period.status)
    /// </summary>
    public enum SEMEffStatus : int
    {
        /// <summary>
        /// 没有该时段(等待下载)
        /// </summary>
        hasNot = 0,
        WAITING = 0,
        /// <summary>
        /// 下载中
        /// </summary>
        isGoingOn = 1,
        PROCESSING = 1,
        /// <summary>
        /// 下载完成
        /// </summary>
        isok = 2,
        END_NO = 2,
        /// <summary>
        /// 下载失败
        /// </summary>
        failed = 3,
        END_ERROR = 3
    }
}
