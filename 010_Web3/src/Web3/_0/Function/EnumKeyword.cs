/*
 * The values run from 0 to 19 with no gaps or repeats, so each method number in that range names
 * exactly one member. Casting any other int yields a value with no name.
 */
namespace Web3._0.Function
{
    /// <summary>
    /// 我的词库页面的请求类型（MyKeyWord.aspx?method=N）
    /// </summary>
    public enum EnumKeyword
    {
        KeywAmount = 0,
        AddNewTag = 1,
        GetAllTagList = 2,
        ModifyTag = 3,
        PagingKeywordByTag = 4,
        GetAllKeyword = 5,
        UnbindKeys = 6,
        AllTags = 7,
        CreatNewAndBindKeywordTag = 8,
        SearchKeywords = 9,
        GetGroupByPlan = 10,
        GetPlanByAccountId = 11,
        BatchPut = 12,
        BindKeyword = 13,
        BindKwordsTag = 14,
        GetTagCount = 15,
        CopyWords = 16,
        Monitor = 17,
        MoveWords = 18,
        Monitorss = 19
    }
}
