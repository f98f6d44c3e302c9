/*
 * Holds the keyword grid's filter, paging and sort settings as plain settable strings, with no
 * logic of its own. Every property starts as null until it is set, so code reading it must handle
 * null as well as empty or unparsable text.
 */
namespace IxnoFen
{
    /// <summary>
    /// 关键词表格的查询条件, as the page sends them: all text (numbers are parsed where used). iscpc and
    /// isCPC are two different switches; orderZD and outsql are also written by the query.
    /// </summary>
    public class SMB_BDO_QueKeyWord
    {
        #region 对象属性
        public string Accountid { get; set; }
        public string AccountName { get; set; }
        public string AllKeyType { get; set; }
        /// <summary>
        /// The click, cpc and price limits arrive as separate Start and End strings. Nothing here
        /// parses them or checks that a start is not above its end.
        /// </summary>
        public string clickStart { get; set; }
        public string clickEnd { get; set; }
        public string cpcStart { get; set; }
        public string cpcEnd { get; set; }
        public string DiYu { get; set; }
        public string GroupList { get; set; }
        public string GroupName { get; set; }
        public string isclick { get; set; }
        public string iscpc { get; set; }
        /// <summary>
        /// Both members are strings whose names differ only in case, so using the wrong one still
        /// compiles.
        /// </summary>
        public string isCPC { get; set; }
        public string IsDuo { get; set; }
        public string IsJingQue { get; set; }
        public string isPrice { get; set; }
        public string isZhiliangdu { get; set; }
        public string KeyList { get; set; }
        public string KeyWord { get; set; }
        public string orderType { get; set; }
        public string orderZD { get; set; }
        /// <summary>
        /// Nothing here sets outsql or orderZD, so they stay null until the query writes them.
        /// </summary>
        public string outsql { get; set; }
        public string PageIndex { get; set; }
        public string pipei { get; set; }
        public string PlanList { get; set; }
        public string PlanName { get; set; }
        public string PriceStart { get; set; }
        public string PriceEnd { get; set; }
        public string roleGoID { get; set; }
        public string rolepos { get; set; }
        public string RowCount { get; set; }
        public string screenWidth { get; set; }
        public string sechiid { get; set; }
        public string TagNameList { get; set; }
        public string Youxianji { get; set; }
        public string Zhiliangdu { get; set; }
        #endregion
    }
}
