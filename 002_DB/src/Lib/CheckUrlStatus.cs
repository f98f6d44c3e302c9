namespace DB.Lib
{
    /// <summary>
    /// Url检测状态
    /// </summary>
    public enum CheckUrlStatus
    {
        /// <summary>
        /// 未检测
        /// </summary>
        未检测 = 0,
        /// <summary>
        /// 成功
        /// </summary>
        成功 = 1,
        /// <summary>
        /// 失败
        /// </summary>
        失败 = 2,
        /// <summary>
        /// 待检测
        /// </summary>
        待检测 = 3 ,
        /// <summary>
        /// 未检测到代码
        /// </summary>
        未检测到代码 = 4
    }
}
