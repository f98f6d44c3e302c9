namespace DB.Lib
{
    /// <summary> 
    /// 审批状态 
    /// </summary> 
    public enum AccountSpstate {
        /// <summary>
        /// 待审批
        /// </summary>
        待审批 = 0,
        /// <summary>
        /// 已审批
        /// </summary>
        已审批 = 2
    }
}
