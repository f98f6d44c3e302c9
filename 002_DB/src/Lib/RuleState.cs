namespace DB.Lib
{
    /// <summary>
    /// 排名规则执行状态(t_tf_role.state):0 新建、1 运行、3 执行中为有效规则;7 暂停
    /// </summary>
    public enum RuleState : int
    {
        /// <summary>
        /// 运行
        /// </summary>
        RUNNING = 1,
        /// <summary>
        /// 关闭
        /// </summary>
        CLOSE = 2,
        /// <summary>
        /// 执行中
        /// </summary>
        EXEING = 3,
        /// <summary>
        /// 即将执行
        /// </summary>
        COMING = 5
    }
}
