namespace DB.Lib
{
    /// <summary>
    /// 关键词匹配方式(t_keyword.matchtype),同 KeywordMatchType:0 精确、1 短语、2 广泛
    /// </summary>
    public enum MatchType : int
    {
        EXACT = 0,
        PHRASE = 1,
        WISE = 2
    }
}
