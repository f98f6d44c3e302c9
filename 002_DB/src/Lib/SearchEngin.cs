/*
 * Enum values are engine ids; 360 has a leading underscore because C# names cannot start with a
 * digit.
 */
namespace DB.Lib
{
    /// <summary>
    /// 搜索引擎(t_account.searchengineid),成员名即显示文字(360以"_"开头,显示时去掉)
    /// </summary>
    public enum SearchEngin : int
    {
        谷歌 = 131,
        百度 = 132,
        搜搜 = 1681,
        搜狗 = 1901,
        淘宝 = 2012,
        网销宝 = 2013,
        _360 = 2014
    }
}
