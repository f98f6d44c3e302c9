namespace DB.Lib
{
    /// <summary>
    /// 竞价设置的限制
    /// </summary>
    public static class Configs
    {
        /// <summary>
        /// 一个账户最多可设的优先词个数
        /// </summary>
        public const int MAX_PRIOR = 100;
    }
}
