/*
 * Data access for a keyword library kept in three tables: keywords, tags, and a kid/tid table
 * linking them. Each static method builds one SQL statement, or a short batch, and hands it to
 * GetDataMySQL; row sets are mapped to MKW_BDO_KeyWord objects by ToList. Text is put into SQL
 * either as a parameter or through EscapeSql/EscapeLike, and ids through SqlNumber. Steps that
 * must succeed or fail together, such as moving a keyword or deleting keywords with their links,
 * go to EXECtrance as one batch. The class holds no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using DataDB;
using DB.Common;
using IxnoFen;

namespace DB.BU
{
    /// <summary>
    /// 我的词库:关键词(t_MyKeyWord_KeyWord)及其与标签(t_MyKeyWord_Tag)的关系(t_MyKeyWord_KeyWordTag)
    /// </summary>
    public class MKW_DAL_MyKeyWord
    {
        /// <summary>
        /// 导出词库为Excel(html表格),列同导入:关键词,所属标签,竞争强度,广告状态,当前第一位的URL
        /// </summary>
        /// <param name="filepath">下载文件名(已编码)</param>
        public static bool ExportToExcel(string filepath, HttpResponse response)
        {
            // The correlated group_concat collects each keyword's tag names into one comma-joined
            // cell; a keyword with no tags gets NULL, which DataRow ToString turns into an empty
            // cell.
            DataSet ds = GetDataMySQL.GetDataSet("select k.ID,k.Keyword,k.Bcnt,k.PosState,k.Pos1,(select group_concat(t.tagName) from t_MyKeyWord_KeyWordTag r inner join t_MyKeyWord_Tag t on t.ID=r.tid where r.kid=k.ID) as tags from t_MyKeyWord_KeyWord k order by k.ID");
            if (ds == null || ds.Tables.Count == 0) return false;
            StringBuilder strB = new StringBuilder();
            // The meta tag declares GB2312 to match the response encoding set below, so
            // spreadsheet programs read the Chinese headers and values correctly.
            strB.AppendLine("<META http-equiv=Content-Type content='text/html; charset=gb2312'>");
            strB.AppendLine("<table cellspacing=\"0\" cellpadding=\"5\" rules=\"all\" border=\"1\">");
            strB.AppendLine("<tr><td>关键词</td><td>所属标签</td><td>竞争强度</td><td>广告状态</td><td>当前第一位的URL</td></tr>");
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                strB.Append("<tr><td>").Append(HttpUtility.HtmlEncode(dr["Keyword"].ToString()))
                    .Append("</td><td>").Append(HttpUtility.HtmlEncode(dr["tags"].ToString()))
                    .Append("</td><td>").Append(HttpUtility.HtmlEncode(dr["Bcnt"].ToString()))
                    .Append("</td><td>").Append(HttpUtility.HtmlEncode(dr["PosState"].ToString()))
                    .Append("</td><td>").Append(HttpUtility.HtmlEncode(dr["Pos1"].ToString()))
                    .AppendLine("</td></tr>");
            }
            strB.AppendLine("</table>");
            // Response.End stops the request once the table has been written, so code after this
            // call in the request pipeline does not run.
            response.Clear();
            response.Buffer = true;
            response.Charset = "GB2312";
            response.AppendHeader("Content-Disposition", "attachment;filename=" + filepath);
            response.ContentEncoding = Encoding.GetEncoding("GB2312");
            response.ContentType = "application/vnd.ms-excel;Charset='gb2312'";
            response.Write(strB.ToString());
            response.End();
            return true;
        }

        /// <summary>
        /// 搜索关键词(包含key,空为全部)
        /// </summary>
        public static IList<MKW_BDO_KeyWord> SearchKeyWord(string key)
        {
            // A null key becomes "", giving the pattern '%%', which matches every non-null
            // keyword; for example "50%_a" is sent as '%50!%!_a%' so that % and _ are matched
            // literally.
            return ToList(GetDataMySQL.GetDataSet("select * from t_MyKeyWord_KeyWord where Keyword like '%" + EscapeLike(key ?? "") + "%' escape '!' order by ID"));
        }

        /// <summary>
        /// 分页取关键词,条件:"t.tagname"/"tagname" 所属标签名,"keyword" 关键词包含
        /// </summary>
        public static List<MKW_BDO_KeyWord> TagPaging(int pageSize, int pageIndex, Dictionary<string, string> condition)
        {
            // A page index below 1 is treated as page 1; for example pageSize 20 with pageIndex 3
            // gives limit 20 offset 40.
            if (pageIndex < 1) pageIndex = 1;
            string sql = "select k.* from t_MyKeyWord_KeyWord k" + GetWhere(condition) + " order by k.ID limit " + pageSize + " offset " + (pageIndex - 1) * pageSize;
            return ToList(GetDataMySQL.GetDataSet(sql));
        }

        /// <summary>
        /// 关键词数量,条件同TagPaging
        /// </summary>
        public static int GetKeyWordCount(Dictionary<string, string> condition)
        {
            // Uses the same GetWhere filter and the same alias k as TagPaging, so the count
            // matches the pages that TagPaging returns.
            DataSet ds = GetDataMySQL.GetDataSet("select count(*) from t_MyKeyWord_KeyWord k" + GetWhere(condition));
            if (ds == null || ds.Tables.Count == 0) return 0;
            return Convert.ToInt32(ds.Tables[0].Rows[0][0]);
        }

        /// <summary>
        /// 取已有的关键词(id,keyword)
        /// </summary>
        /// <param name="strWhere">加引号的关键词列表,如 'a','b'</param>
        public static DataSet GetKeyWord2(string strWhere)
        {
            // strWhere is inserted into the SQL unchanged, so it must already be quoted and
            // escaped; AddKeywrods2 builds it that way.
            return GetDataMySQL.GetDataSet("select ID as id,Keyword as keyword from t_MyKeyWord_KeyWord where Keyword in(" + strWhere + ")");
        }

        /// <summary>
        /// 批量绑定关键词与标签
        /// </summary>
        public static int BindRelation2(List<MKW_BDO_keywordtag> dic)
        {
            List<string> sqls = new List<string>();
            foreach (MKW_BDO_keywordtag item in dic)
            {
                // The insert-select with not exists skips pairs that are already linked, so
                // binding the same pair twice adds no second row.
                sqls.Add("insert into t_MyKeyWord_KeyWordTag(kid,tid) select " + item.kid + "," + item.tid + " where not exists(select 0 from t_MyKeyWord_KeyWordTag where kid=" + item.kid + " and tid=" + item.tid + ")");
            }
            if (sqls.Count == 0) return 0;
            // Returns the number of statements queued, not the number of rows inserted; for
            // example 3 pairs of which 2 were already bound still return 3. It returns 0 when the
            // batch fails.
            return GetDataMySQL.EXECtrance(sqls) ? sqls.Count : 0;
        }

        /// <summary>
        /// 批量新增关键词,返回它们的(id,keyword)
        /// </summary>
        public static DataSet AddKeywrods2(List<string> list)
        {
            List<SqlAndPrarams> sqls = new List<SqlAndPrarams>();
            StringBuilder inList = new StringBuilder();
            foreach (string key in list)
            {
                // Every key uses the shared guarded insert, so keywords that already exist are
                // skipped. The lookup afterwards then returns both the new and the existing
                // keywords, with their ids.
                sqls.Add(new SqlAndPrarams { sql = InsertKeyword, myparas = KeywordParams(key) });
                if (inList.Length > 0) inList.Append(",");
                inList.Append("'").Append(EscapeSql(key)).Append("'");
            }
            // An empty list returns null rather than an empty DataSet.
            if (sqls.Count == 0) return null;
            // The result of the batch is not checked; the returned set always comes from the
            // lookup that follows.
            GetDataMySQL.EXECtrance(sqls);
            return GetKeyWord2(inList.ToString());
        }

        /// <summary>
        /// 全部关键词与标签的关系(kid,tid)
        /// </summary>
        public static DataSet GetKeyTag()
        {
            return GetDataMySQL.GetDataSet("select kid,tid from t_MyKeyWord_KeyWordTag");
        }

        /// <summary>
        /// 标签下的关键词
        /// </summary>
        public static IList<MKW_BDO_KeyWord> GetKeyWordByTagId(string tagId)
        {
            // SqlNumber throws on a non-numeric tagId before any query is run.
            return ToList(GetDataMySQL.GetDataSet("select k.* from t_MyKeyWord_KeyWord k inner join t_MyKeyWord_KeyWordTag r on r.kid=k.ID where r.tid=" + SqlNumber(tagId) + " order by k.ID"));
        }

        /// <summary>
        /// 新建关键词(已有则不建),返回新建的条数
        /// </summary>
        public static int CreateKeyword(string key)
        {
            return GetDataMySQL.ExecNoQ(InsertKeyword, KeywordParams(key));
        }

        private const string InsertKeyword = "insert into t_MyKeyWord_KeyWord(Keyword,Bcnt,PosState,Pos1,CreateTime) select @key,'0','','',@time where not exists(select 0 from t_MyKeyWord_KeyWord where Keyword=@key)";

        private static List<ParamInfo> KeywordParams(string key)
        {
            return new List<ParamInfo> {
                new ParamInfo { myname = "@key", mytype = DbType.String, value = key },
                new ParamInfo { myname = "@time", mytype = DbType.String, value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") } };
        }

        /// <summary>
        /// 绑定关键词与标签(已绑定则不重复)
        /// </summary>
        public static int BindRelation(int kid, int tid)
        {
            // Uses the same not exists guard as BindRelation2, here for a single pair.
            return GetDataMySQL.ExecNoQ("insert into t_MyKeyWord_KeyWordTag(kid,tid) select " + kid + "," + tid + " where not exists(select 0 from t_MyKeyWord_KeyWordTag where kid=" + kid + " and tid=" + tid + ")");
        }

        /// <summary>
        /// 按关键词取,没有时为null
        /// </summary>
        public static MKW_BDO_KeyWord GetKeyWordByKey(string key)
        {
            // Exact match after doubling single quotes; if several rows match, the one listed
            // first is returned.
            List<MKW_BDO_KeyWord> list = ToList(GetDataMySQL.GetDataSet("select * from t_MyKeyWord_KeyWord where Keyword='" + EscapeSql(key) + "'"));
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// 全部关键词
        /// </summary>
        public static List<MKW_BDO_KeyWord> GetAllKeyWord()
        {
            return ToList(GetDataMySQL.GetDataSet("select * from t_MyKeyWord_KeyWord order by ID"));
        }

        /// <summary>
        /// 按标签名取关键词
        /// </summary>
        public static IList<MKW_BDO_KeyWord> GetKeyWordByTagName(string tagName)
        {
            return ToList(GetDataMySQL.GetDataSet("select k.* from t_MyKeyWord_KeyWord k inner join t_MyKeyWord_KeyWordTag r on r.kid=k.ID inner join t_MyKeyWord_Tag t on t.ID=r.tid where t.tagName='" + EscapeSql(tagName) + "' order by k.ID"));
        }

        /// <summary>
        /// 把关键词移到标签tid下(去掉它原有的标签)
        /// </summary>
        public static int ModifyRelation(int kid, int tid)
        {
            // The order of the two statements matters: the delete removes every link of kid,
            // including one to tid. If the insert ran first, the delete would also remove the new
            // link.
            return GetDataMySQL.EXECtrance(new string[] {
                "delete from t_MyKeyWord_KeyWordTag where kid=" + kid,
                "insert into t_MyKeyWord_KeyWordTag(kid,tid) values(" + kid + "," + tid + ")" }) ? 1 : 0;
        }

        /// <summary>
        /// 解除关键词与标签的关系,kid与tid都为-1时解除全部
        /// </summary>
        public static int RemoveRelation(int kid, int tid)
        {
            // Only -1 for both ids clears the whole table; any other pair deletes that exact pair
            // only.
            if (kid == -1 && tid == -1)
                return GetDataMySQL.ExecNoQ("delete from t_MyKeyWord_KeyWordTag");
            return GetDataMySQL.ExecNoQ("delete from t_MyKeyWord_KeyWordTag where kid=" + kid + " and tid=" + tid);
        }

        /// <summary>
        /// 标签下的关键词数
        /// </summary>
        public static int GetCountByTagName(string tagName)
        {
            // Counts link rows whose tag has this name, so when several tags share a name, their
            // links are all counted.
            DataSet ds = GetDataMySQL.GetDataSet("select count(*) from t_MyKeyWord_KeyWordTag r inner join t_MyKeyWord_Tag t on t.ID=r.tid where t.tagName='" + EscapeSql(tagName) + "'");
            if (ds == null || ds.Tables.Count == 0) return 0;
            return Convert.ToInt32(ds.Tables[0].Rows[0][0]);
        }

        /// <summary>
        /// 把标签sTag(名称)下的关键词复制到标签tarTag(名称或ID,没有时按名称新建)
        /// </summary>
        public static int BulkCopykeywords(string sTag, string tarTag)
        {
            // The target is looked up by name first. If none is found and tarTag is numeric, it is
            // looked up by ID; otherwise a tag with that name is created. For example, "12" finds
            // a tag named "12", then a tag with ID 12, and if neither exists creates a tag named
            // "12".
            MKW_BDO_Tag target = MKW_DAL_MyKeyWordTag.GetTagByName(tarTag);
            int targetId;
            if (target == null && int.TryParse(tarTag, out targetId))
                target = MKW_DAL_MyKeyWordTag.GetTagById(tarTag);
            if (target == null)
            {
                MKW_DAL_MyKeyWordTag.CreateNewTag("insert into t_MyKeyWord_Tag(tagName,CreateTime) values('" + EscapeSql(tarTag) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
                // Reads the new tag back to get its ID; the method returns 0 if it still can't be
                // found.
                target = MKW_DAL_MyKeyWordTag.GetTagByName(tarTag);
                if (target == null) return 0;
            }
            // Copies each distinct keyword of the source tag name to the target ID and skips
            // keywords already linked to it. When sTag names the target itself, every row is
            // skipped.
            return GetDataMySQL.ExecNoQ("insert into t_MyKeyWord_KeyWordTag(kid,tid) select distinct r.kid," + target.ID + " from t_MyKeyWord_KeyWordTag r inner join t_MyKeyWord_Tag t on t.ID=r.tid where t.tagName=@tag and not exists(select 0 from t_MyKeyWord_KeyWordTag x where x.kid=r.kid and x.tid=" + target.ID + ")",
                new List<ParamInfo> { new ParamInfo { myname = "@tag", mytype = DbType.String, value = sTag } });
        }

        /// <summary>
        /// 删除标签下全部关键词的关系
        /// </summary>
        public static int DeleteKeywordRelationById(string tagId)
        {
            return GetDataMySQL.ExecNoQ("delete from t_MyKeyWord_KeyWordTag where tid=" + SqlNumber(tagId));
        }

        /// <summary>
        /// 删除关键词(逗号分隔的ID)及其关系
        /// </summary>
        public static int DeleteKeywordById(string tagId)
        {
            // The links are deleted before the keywords, in one batch, so no link is left pointing
            // at a removed keyword.
            string ids = SqlNumberList(tagId);
            return GetDataMySQL.EXECtrance(new string[] {
                "delete from t_MyKeyWord_KeyWordTag where kid in(" + ids + ")",
                "delete from t_MyKeyWord_KeyWord where ID in(" + ids + ")" }) ? 1 : 0;
        }

        /// <summary>
        /// 用查询任务保存的竞争强度(t_tj_keylist.bcnt)刷新关键词(逗号分隔)的数据
        /// </summary>
        public static int RefreshData(string keyWord)
        {
            StringBuilder inList = new StringBuilder();
            List<ParamInfo> param = new List<ParamInfo>();
            // Blank entries are skipped, and each kept key gets a numbered parameter. The name is
            // appended before param.Add, so the indices line up: "a, b,,c" gives @k0,@k1,@k2.
            foreach (string key in keyWord.Split(','))
            {
                if (key.Trim().Length == 0) continue;
                if (inList.Length > 0) inList.Append(",");
                inList.Append("@k").Append(param.Count);
                param.Add(new ParamInfo { myname = "@k" + param.Count, mytype = DbType.String, value = key.Trim() });
            }
            if (inList.Length == 0) return 0;
            // For each keyword, the row in t_tj_keylist with the highest id supplies Bcnt;
            // coalesce keeps the current Bcnt when there is no such row.
            return GetDataMySQL.ExecNoQ("update t_MyKeyWord_KeyWord set Bcnt=coalesce((select bcnt from t_tj_keylist where keyword=t_MyKeyWord_KeyWord.Keyword order by id desc limit 1),Bcnt) where Keyword in(" + inList + ")", param);
        }

        /// <summary>
        /// 导入关键词的竞争强度、广告状态、第一位URL
        /// </summary>
        public static int Importkeyword(MKW_BDO_KeyWord k)
        {
            List<DataDB.ParamInfo> ps = new List<DataDB.ParamInfo>();
            // Null fields are written as empty strings. This only updates existing rows, so a
            // keyword not in the library is not added.
            ps.Add(new DataDB.ParamInfo() { myname = "@Bcnt", mytype = DbType.String, value = k.Bcnt ?? "" });
            ps.Add(new DataDB.ParamInfo() { myname = "@PosState", mytype = DbType.String, value = k.PosState ?? "" });
            ps.Add(new DataDB.ParamInfo() { myname = "@Pos1", mytype = DbType.String, value = k.Pos1 ?? "" });
            ps.Add(new DataDB.ParamInfo() { myname = "@Keyword", mytype = DbType.String, value = k.Keyword });
            return GetDataMySQL.ExecNoQ("update t_MyKeyWord_KeyWord set Bcnt=@Bcnt,PosState=@PosState,Pos1=@Pos1 where Keyword=@Keyword", ps);
        }

        /// <summary>
        /// 词库中的关键词数
        /// </summary>
        public static int MonitorState()
        {
            DataSet ds = GetDataMySQL.GetDataSet("select count(*) from t_MyKeyWord_KeyWord");
            if (ds == null || ds.Tables.Count == 0) return 0;
            return Convert.ToInt32(ds.Tables[0].Rows[0][0]);
        }

        /// <summary>
        /// 过滤字符串中的特殊字符
        /// </summary>
        public static string FilterSpecial(string str)
        {
            return SafeCode.FilterSpecial(str);
        }

        private static string GetWhere(Dictionary<string, string> condition)
        {
            // Starting with "where 1=1" lets every condition begin with " and"; a null or empty
            // condition gives no filter.
            StringBuilder where = new StringBuilder(" where 1=1");
            if (condition == null) return where.ToString();
            foreach (KeyValuePair<string, string> item in condition)
            {
                // Keys are matched case-insensitively and unknown keys are ignored. For example,
                // "TagName" and "tagname" can both be in the dictionary, and both filters are then
                // applied.
                switch (item.Key.ToLower())
                {
                    case "t.tagname":
                    case "tagname":
                        where.Append(" and exists(select 0 from t_MyKeyWord_KeyWordTag r inner join t_MyKeyWord_Tag t on t.ID=r.tid where r.kid=k.ID and t.tagName='" + EscapeSql(item.Value) + "')");
                        break;
                    case "keyword":
                        where.Append(" and k.Keyword like '%" + EscapeLike(item.Value) + "%' escape '!'");
                        break;
                }
            }
            return where.ToString();
        }

        private static List<MKW_BDO_KeyWord> ToList(DataSet ds)
        {
            List<MKW_BDO_KeyWord> list = new List<MKW_BDO_KeyWord>();
            // A null DataSet, or one without tables, gives an empty list, so callers can test
            // Count without a null check.
            if (ds == null || ds.Tables.Count == 0) return list;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                list.Add(new MKW_BDO_KeyWord
                {
                    ID = Convert.ToInt32(dr["ID"]),
                    Keyword = dr["Keyword"].ToString(),
                    Bcnt = dr["Bcnt"].ToString(),
                    PosState = dr["PosState"].ToString(),
                    Pos1 = dr["Pos1"].ToString()
                });
            }
            return list;
        }

        private static string EscapeSql(string value)
        {
            // Doubling the quote keeps a value inside a single-quoted SQL literal. Null stays
            // null, so EscapeLike, which calls Replace on the result, needs a non-null value;
            // SearchKeyWord passes "" for null.
            return value == null ? null : value.Replace("'", "''");
        }

        private static string EscapeLike(string value)
        {
            // '!' is doubled first so that the escapes added afterwards are not doubled again:
            // "a!%" becomes "a!!!%", matching the escape '!' clause in the queries.
            return EscapeSql(value).Replace("!", "!!").Replace("%", "!%").Replace("_", "!_");
        }

        private static string SqlNumber(string value)
        {
            // Parsing and printing back keeps only digits and a sign: " 007 " becomes "7".
            // Non-numeric text throws FormatException, and values beyond the range of long throw
            // OverflowException.
            return long.Parse(value.Trim()).ToString();
        }

        private static string SqlNumberList(string values)
        {
            List<string> list = new List<string>();
            foreach (string v in values.Split(','))
            {
                // Blank entries are dropped: "3,,5 " becomes "3,5".
                if (v.Trim().Length > 0) list.Add(SqlNumber(v));
            }
            return string.Join(",", list.ToArray());
        }
    }
}
