using System.Collections.Generic;

namespace DB.Lib
{
    /// <summary>
    /// 关键词列表的过滤条件
    /// </summary>
    public class KeywordFilter
    {
        /// <summary>
        /// 所选对象编号(计划/单元),大于0时生效
        /// </summary>
        public int selectid;
        /// <summary>
        /// 所选对象层级
        /// </summary>
        public TKObjType selectType;
        /// <summary>
        /// 规则显示:1 有规则 3 超过最高价 4 低于最低价 ...
        /// </summary>
        public int ruleShow;
        /// <summary>
        /// 关键词,多个用||分隔
        /// </summary>
        public string keyword;
        /// <summary>
        /// 1 精确 2 模糊
        /// </summary>
        public int keywordIsExact;
        /// <summary>
        /// 效果数据的天数
        /// </summary>
        public int EffDays;
        /// <summary>
        /// 效果数据过滤
        /// </summary>
        public List<EffFilter> effFilter;
    }

    /// <summary>
    /// 效果数据过滤:efftype在[min,max]之间,小于0表示不限
    /// </summary>
    public class EffFilter
    {
        public EffType efftype;
        public double min;
        public double max;
    }
}
