namespace DB.Lib_References
{
    /// <summary>
    /// 规则对象类型(t_tf_role.objtype)
    /// </summary>
    public enum Rule_SubType : int
    {
        计划 = 4,
        关键词 = 6
    }

    /// <summary>
    /// 对象状态(t_tf_role.rolegoalid中的暂停目标)
    /// </summary>
    public enum ObjStatus : int
    {
        暂停 = 100
    }
}
