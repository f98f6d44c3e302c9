namespace DB.Lib.Task
{
    /// <summary>
    /// 任务类型(t_task.tasktype)
    /// </summary>
    public enum TaskType : int
    {
        /// <summary>
        /// 根据点击均价调整关键词
        /// </summary>
        根据点击均价调整关键词 = 5,
        /// <summary>
        /// 关键词价格回滚
        /// </summary>
        tasktype1 = 14
    }

    /// <summary>
    /// 任务状态(t_task.state)
    /// </summary>
    public enum TaskState : int
    {
        /// <summary>
        /// 新任务
        /// </summary>
        taskState0 = 0,
        /// <summary>
        /// 已完成
        /// </summary>
        taskState3 = 3
    }
}
