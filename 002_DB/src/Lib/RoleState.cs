namespace DB.Lib
{
    /// <summary>
    /// 页面提交的排名规则状态:2 停止(删除规则),其它为开启
    /// </summary>
    public enum RoleState : int
    {
        /// <summary>
        /// 开启
        /// </summary>
        开启 = 1,
        状态开始 = 1,
        enabled = 1,
        normal = 1,
        /// <summary>
        /// 暂停(停止规则)
        /// </summary>
        暂停 = 2,
        状态删除 = 2,
        committed = 2,
        invalid = 2,
        RS_INVALID = 2
    }
}
