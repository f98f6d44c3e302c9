namespace DB.Lib
{
    /// <summary>
    /// 排名规则优先级(t_tf_role.level):1 优先,2 普通
    /// </summary>
    public enum RolePriority : int
    {
        /// <summary>
        /// 优先
        /// </summary>
        HIGH = 1,
        Hight = 1,
        /// <summary>
        /// 普通
        /// </summary>
        LOW = 2
    }
}
