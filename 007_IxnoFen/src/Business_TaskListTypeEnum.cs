namespace IxnoFen
{
    /// <summary>
    /// t_task.tasktype of the network-speed monitor's tasks. Both are read back by
    /// SydeRa.NRM_BO_NetWorkSpeed.CheckTaskUrl/CheckTaskChangePlan with tasktype=13 (content = the
    /// account id, or the accountid=..;areaid=..;type=.. text), so both are 13.
    /// </summary>
    public enum Business_TaskListTypeEnum
    {
        /// <summary>获取ini地址</summary>
        GetIniUrl = 13,
        /// <summary>开启/关闭地域的计划</summary>
        OpenPlan = 13,
    }
}
