namespace DB.Lib
{
    /// <summary>
    /// 推广对象层级(t_tf_role.objtype)
    /// </summary>
    public enum TKObjType : int
    {
        /// <summary>
        /// 账户
        /// </summary>
        Account = 3,
        E_ACCOUNT = 3,
        /// <summary>
        /// 推广计划
        /// </summary>
        Plan = 4,
        /// <summary>
        /// 推广单元
        /// </summary>
        Unit = 5,
        Group = 5,
        /// <summary>
        /// 关键词
        /// </summary>
        Keyword = 6,
        关键词 = 6,
        keyword = 6,
        kw = 6,
        E_KEYWORD = 6,
        KEY_OBJ = 6,
        TK_KEYWORD = 6,
        /// <summary>
        /// 标签
        /// </summary>
        Tag = 7,
        /// <summary>
        /// 创意
        /// </summary>
        Idea = 8
    }
}
