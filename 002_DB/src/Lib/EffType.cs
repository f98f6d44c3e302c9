namespace DB.Lib
{
    /// <summary>
    /// 趋势走势/地域统计效果类型
    /// </summary>
    public enum EffType : int
    {
        /// <summary>
        /// 展示量
        /// </summary>
        展示量 = 1,
        /// <summary>
        /// 点击量
        /// </summary>
        点击量 = 2,
        /// <summary>
        /// CPC
        /// </summary>
        CPC = 3,
        /// <summary>
        /// CTR
        /// </summary>
        CTR = 4,
        /// <summary>
        /// 质量度
        /// </summary>
        质量度 = 5
    }
}
