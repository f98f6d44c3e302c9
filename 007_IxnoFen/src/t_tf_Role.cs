namespace IxnoFen
{
    /// <summary>
    /// 出价规则（表 t_tf_role）as the rule dialog and the cloud backup send it: every member is text and is
    /// written into SQL as given. The *str members are the goals as "a-b" positions; the last group of
    /// members only comes with a request from the page.
    /// </summary>
    public class t_tf_Role
    {
        #region 对象属性
        public string ID { get; set; }
        public string Accountid { get; set; }
        public string Objtype { get; set; }
        public string Objrealid { get; set; }
        public string Planid { get; set; }
        public string Unitid { get; set; }
        public string Level { get; set; }
        public string State { get; set; }
        public string Cdate { get; set; }
        public string Lastexectime { get; set; }
        public string Fixedstartingtime { get; set; }
        public string Execcnt { get; set; }
        public string Maxpricemode { get; set; }
        public string Machinetype { get; set; }
        public string Roleoldprice { get; set; }
        public string Setnature { get; set; }
        public string Isforce { get; set; }
        public string Isforce1 { get; set; }
        public string Isforce2 { get; set; }
        public string M1 { get; set; }
        public string M2 { get; set; }
        public string M3 { get; set; }
        public string Maxprice { get; set; }
        public string maxprice2 { get; set; }
        public string maxprice3 { get; set; }
        public string Minprice { get; set; }
        public string minprice2 { get; set; }
        public string minprice3 { get; set; }
        public string Backmaxprice { get; set; }
        public string backmaxprice2 { get; set; }
        public string backmaxprice3 { get; set; }
        public string Backminprice { get; set; }
        public string backminprice2 { get; set; }
        public string backminprice3 { get; set; }
        public string Postype { get; set; }
        public string Postype2 { get; set; }
        public string Postype3 { get; set; }
        public string Backpostype { get; set; }
        public string Backpostype2 { get; set; }
        public string Backpostype3 { get; set; }
        public string Rolegoalid { get; set; }
        public string Rolegoalid2 { get; set; }
        public string Rolegoalid3 { get; set; }
        public string Rolegoalidstr { get; set; }
        public string Rolegoalid2str { get; set; }
        public string Rolegoalid3str { get; set; }
        public string Backrolegoalid { get; set; }
        public string Backrolegoalid2 { get; set; }
        public string Backrolegoalid3 { get; set; }
        public string Backrolegoalidstr { get; set; }
        public string Backrolegoalid2str { get; set; }
        public string Backrolegoalid3str { get; set; }
        public string Rolemode { get; set; }
        public string Rolemode2 { get; set; }
        public string Rolemode3 { get; set; }

        /// <summary>"0": one goal for all three devices</summary>
        public string IsGoJi { get; set; }
        /// <summary>"0": keys from the grid query (allsql), "1": keyword realids</summary>
        public string Source { get; set; }
        /// <summary>"1": every row of allsql</summary>
        public string isall { get; set; }
        /// <summary>查询语句（关键词表格）</summary>
        public string allsql { get; set; }
        /// <summary>关键词ID，逗号分隔</summary>
        public string rolekeylist { get; set; }
        /// <summary>规则ID，逗号分隔</summary>
        public string roleidList { get; set; }
        /// <summary>给所选关键词加的标签</summary>
        public string tagname { get; set; }
        #endregion
    }
}
