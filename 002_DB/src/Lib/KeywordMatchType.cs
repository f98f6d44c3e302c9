namespace DB.Lib
{
    /// <summary>
    /// 关键词匹配模式(t_keyword.matchtype):0 精确 1 短语 2 广泛 3 女装短语;成员名即显示文字,
    /// 同值成员的先后使Mono的ToString给出中文名
    /// </summary>
    public enum KeywordMatchType : int
    {
        /// <summary>
        /// 全部
        /// </summary>
        all = -1,
        Precise = 0,
        精确 = 0,
        短语 = 1,
        广泛 = 2,
        BROAD_TYPE = 2,
        女装短语 = 3
    }
}
