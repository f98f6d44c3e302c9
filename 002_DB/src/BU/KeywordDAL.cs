/*
 * Builds MySQL statements for the keyword task tables by joining strings, and runs them through
 * GetDataMySQL. Each paged or export reader sends two statements together: the row query first,
 * then a count over the same filter. It takes the total from the single cell of the second table.
 * The compare and hot-keyword queries get their advertiser list from AdhostIds, which reads the
 * task's taskcontent. Writers hand already built statement lists to EXECtrance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using DB.Common;

namespace DB.BU
{
    /// <summary>
    /// 关键词情报任务(t_task 4/6/7/8)的输入与结果:
    /// 实时情报 t_keyword_state(taskid,keyword,scnt,click,pos);广告主 t_adhost_list/t_adhost_pos/t_all_keyword;
    /// 投放 t_publish_keyword
    /// </summary>
    public static class KeywordDAL
    {
        /// <summary>
        /// 写入待投放的关键词(一个事务)
        /// </summary>
        public static bool InsertToPublis(List<string> sqls)
        {
            return GetDataMySQL.EXECtrance(sqls);
        }

        /// <summary>
        /// 写入实时情报要查询的关键词(一个事务)
        /// </summary>
        public static bool Insertkeywordstate(string[] sqls)
        {
            return GetDataMySQL.EXECtrance(sqls);
        }

        /// <summary>
        /// 投放任务中没有投放成功(t_keyword中没有)的关键词
        /// </summary>
        public static DataSet GetNoPublishKeyword(int taskid)
        {
            // The publish keyword is matched only after removing double quotes and square
            // brackets, so a published "[abc]" counts as present when t_keyword holds abc for the
            // same accountid and realgroupid.
            return GetDataMySQL.GetDataSet("select p.keyword from t_publish_keyword p where p.taskid=" + taskid +
                " and not exists(select 0 from t_keyword k where k.accountid=p.accountid and k.realgroupid=p.realgroupid and k.aname=replace(replace(replace(p.keyword,'\"',''),'[',''),']',''))");
        }

        /// <summary>
        /// 按名称或网址查广告主,表1为(ID,name,url),表2为总数
        /// </summary>
        public static DataSet Getadhost(string name, int pagesize, int pageindex, out int total)
        {
            // EscapeLike doubles single quotes and prefixes !, % and _ with !, the declared escape
            // character, so a typed % matches literally. A null name becomes empty, giving '%%',
            // which matches every row.
            string where = " where name like '%" + EscapeLike(name ?? "") + "%' escape '!' or url like '%" + EscapeLike(name ?? "") + "%' escape '!'";
            if (pageindex < 1) pageindex = 1;
            // The offset is (pageindex - 1) * pagesize, so pagesize 20 with pageindex 3 skips 40
            // rows.
            DataSet ds = GetDataMySQL.GetDataSet("select id as ID,name,url from t_adhost_list" + where + " order by id limit " + pagesize + " offset " + (pageindex - 1) * pagesize,
                "select count(*) from t_adhost_list" + where);
            // Tables[1] is the result of the count statement, whose one cell is the total before
            // paging.
            total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds;
        }

        /// <summary>
        /// 广告主(name,url)
        /// </summary>
        public static DataSet GetadhostById(int id)
        {
            return GetDataMySQL.GetDataSet("select name,url from t_adhost_list where id=" + id);
        }

        /// <summary>
        /// 关键词对比任务的结果:type 1 只有第一个广告主投放的词,2 只有第二个的,3 两个都投放的;表1为keyword,表2为总数
        /// </summary>
        public static DataSet GetKeywordByTaskId(int taskid, int type, int pageSize, int pageIndex, out int total)
        {
            string from = CompareSql(taskid, type);
            if (pageIndex < 1) pageIndex = 1;
            // The set query from CompareSql is wrapped as a derived table so that ordering and
            // paging apply to its combined result.
            DataSet ds = GetDataMySQL.GetDataSet("select keyword from(" + from + ") order by keyword limit " + pageSize + " offset " + (pageIndex - 1) * pageSize,
                "select count(*) from(" + from + ")");
            total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds;
        }

        /// <summary>
        /// 导出关键词对比任务的结果,表1为keyword,表2为总数
        /// </summary>
        public static DataSet OutData_Compare(int taskId, int type, out int total)
        {
            string from = CompareSql(taskId, type);
            DataSet ds = GetDataMySQL.GetDataSet("select keyword from(" + from + ") order by keyword", "select count(*) from(" + from + ")");
            total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds;
        }

        /// <summary>
        /// 对比任务没有数据的原因:任务状态(-100 数据受保护)
        /// </summary>
        public static DataSet t_a_vs_b(string taskid)
        {
            // taskid is parsed as a long before it is placed in the SQL, so a non-numeric string
            // throws a FormatException and no query runs.
            return GetDataMySQL.GetDataSet("select state from t_task where id=" + long.Parse(taskid));
        }

        /// <summary>
        /// 热门关键词任务的结果:所选广告主投放的关键词及投放它的广告主数(sum),sum不少于count;表1为(keyword,sum),表2为总数
        /// </summary>
        public static DataSet GetKeywordCount(int taskId, int pageSize, int pageIndex, int count, out int total)
        {
            // Distinct adid counts an advertiser once however many positions it holds for a
            // keyword. The having clause drops keywords with fewer advertisers than count, so
            // count 2 keeps only words bought by at least two selected advertisers.
            string from = "select w.keyword,count(distinct p.adid) as sum from t_adhost_pos p inner join t_all_keyword w on w.id=p.keyid where p.adid in(" +
                AdhostIds(taskId) + ") group by w.keyword having count(distinct p.adid)>=" + count;
            if (pageIndex < 1) pageIndex = 1;
            // Ties in sum are ordered by keyword, so every page has a fixed order.
            DataSet ds = GetDataMySQL.GetDataSet("select keyword,sum from(" + from + ") order by sum desc,keyword limit " + pageSize + " offset " + (pageIndex - 1) * pageSize,
                "select count(*) from(" + from + ")");
            total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds;
        }

        /// <summary>
        /// 实时情报任务的结果(id,keyword,scnt "竞争程度-搜索量",click,pos)
        /// </summary>
        public static DataSet GetKeywords(int taskid, int pageSize, int pageIndex, out int recordCount)
        {
            if (pageIndex < 1) pageIndex = 1;
            DataSet ds = GetDataMySQL.GetDataSet("select id,keyword,scnt,click,pos from t_keyword_state where taskid=" + taskid + " order by id limit " + pageSize + " offset " + (pageIndex - 1) * pageSize,
                "select count(*) from t_keyword_state where taskid=" + taskid);
            recordCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds;
        }

        /// <summary>
        /// 导出实时情报任务的结果
        /// </summary>
        public static DataSet OutData_real(int taskId, out int total)
        {
            DataSet ds = GetDataMySQL.GetDataSet("select id,keyword,scnt,click,pos from t_keyword_state where taskid=" + taskId + " order by id",
                "select count(*) from t_keyword_state where taskid=" + taskId);
            total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds;
        }

        /// <summary>
        /// 实时情报任务查询的关键词
        /// </summary>
        public static DataSet GetKeywordForSt(int taskid)
        {
            return GetDataMySQL.GetDataSet("select keyword from t_keyword_state where taskid=" + taskid + " order by id");
        }

        /// <summary>
        /// 实时情报任务中这些关键词的id
        /// </summary>
        /// <param name="keywords">加引号的关键词列表,如 'a','b'</param>
        public static DataSet E_KeywordId(string keywords, int taskId)
        {
            // keywords goes into in(...) unchanged, so the caller supplies the quoting and
            // escaping.
            return GetDataMySQL.GetDataSet("select id from t_keyword_state where taskid=" + taskId + " and keyword in(" + keywords + ")");
        }

        /// <summary>
        /// 任务内容(逗号分隔的广告主ID或网址)对应的广告主ID列表
        /// </summary>
        private static string AdhostIds(int taskid)
        {
            // Only the first row's taskcontent is read.
            DataSet ds = GetDataMySQL.GetDataSet("select taskcontent from t_task where id=" + taskid);
            List<string> ids = new List<string>();
            if (ds.Tables[0].Rows.Count > 0)
            {
                foreach (string item in ds.Tables[0].Rows[0][0].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    long id;
                    // Numeric entries become literal IDs and other entries become url lookups, so
                    // "12,abc" turns into 12,(select id from t_adhost_list where url='abc').
                    if (long.TryParse(item.Trim(), out id))
                        ids.Add(id.ToString());
                    else
                        ids.Add("(select id from t_adhost_list where url='" + EscapeSql(item.Trim()) + "')");
                }
            }
            // An empty or missing task yields "null", so in(null) and adid=null match no rows and
            // the SQL is still valid.
            return ids.Count == 0 ? "null" : string.Join(",", ids.ToArray());
        }

        private static string CompareSql(int taskid, int type)
        {
            // Splits at the first comma only: ids[0] is the first advertiser and ids[1] is the
            // rest of the list.
            string[] ids = AdhostIds(taskid).Split(new char[] { ',' }, 2);
            string a = "select distinct w.keyword from t_adhost_pos p inner join t_all_keyword w on w.id=p.keyid where p.adid=" + ids[0];
            // With no second advertiser, b compares with null and returns nothing. Type 1 then
            // gives all of a, and types 2 and 3 give nothing.
            string b = "select distinct w.keyword from t_adhost_pos p inner join t_all_keyword w on w.id=p.keyid where p.adid=" + (ids.Length > 1 ? ids[1] : "null");
            // Types 1 and 2 use except. Any other type value falls through to intersect.
            switch (type)
            {
                case 1: return a + " except " + b;
                case 2: return b + " except " + a;
                default: return a + " intersect " + b;
            }
        }

        private static string EscapeSql(string value)
        {
            // Null is returned as is, and doubling single quotes keeps the value inside its quoted
            // literal.
            return value == null ? null : value.Replace("'", "''");
        }

        private static string EscapeLike(string value)
        {
            // ! is doubled before the escapes for % and _ are added, so those escapes are not
            // doubled again: "50%_a!" becomes "50!%!_a!!".
            return EscapeSql(value).Replace("!", "!!").Replace("%", "!%").Replace("_", "!_");
        }
    }
}
