namespace DB.Lib
{
    /// <summary>
    /// 规则目标类型(t_tf_role.rolegoalid / t_historyprice_*.goalid)
    /// </summary>
    public static class SEMRuleType
    {
        /// <summary>
        /// CPC(计费价)规则
        /// </summary>
        public const int CPC_TYPE = 10;
    }
}
