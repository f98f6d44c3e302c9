namespace IxnoFen
{
    /// <summary>
    /// The pieces of the keyword-grid query (DB.BU.T_CampaignKeyWord.GetKeyList). rolegoalid, maxprice,
    /// minprice, m1, rolemode and posttype hold the t_tf_role column names to read (they differ per
    /// device); RowCount and Page are numbers as text; outsql is set to the query without paging.
    /// </summary>
    public class SMB_BDO_QueSql
    {
        #region 对象属性
        /// <summary>账户ID</summary>
        public string accountid { get; set; }
        /// <summary>条件（以 and 开头）</summary>
        public string sqlWhere { get; set; }
        /// <summary>标签关联（join）</summary>
        public string tagSql { get; set; }
        /// <summary>排序（order by …）</summary>
        public string orderby { get; set; }
        /// <summary>每页行数</summary>
        public string RowCount { get; set; }
        /// <summary>页码（从1开始）</summary>
        public string Page { get; set; }
        /// <summary>不分页的查询语句（由查询写入）</summary>
        public string outsql { get; set; }
        /// <summary>排位类型列名</summary>
        public string posttype { get; set; }
        /// <summary>目标列名</summary>
        public string rolegoalid { get; set; }
        /// <summary>规则模式列名</summary>
        public string rolemode { get; set; }
        /// <summary>跟随URL列名</summary>
        public string m1 { get; set; }
        /// <summary>最高价列名</summary>
        public string maxprice { get; set; }
        /// <summary>最低价列名</summary>
        public string minprice { get; set; }
        #endregion
    }
}
