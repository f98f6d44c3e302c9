namespace IxnoFen
{
    /// <summary>
    /// 网速监控状态（t_test_speed.status）：the page switches it with a flag, 1 turning monitoring on.
    /// </summary>
    public enum TestSpeedStatus
    {
        /// <summary>关闭监控</summary>
        Stop = 0,
        /// <summary>开启监控</summary>
        Start = 1,
    }
}
