/*
 * Reads, counts, pages and deletes tags in the t_MyKeyWord_Tag table through GetDataMySQL. Each
 * row becomes an MKW_BDO_Tag, with CreateTime reformatted as a "yyyy-MM-dd HH:mm:ss" string. The
 * lookups by name and by ID also fill KeyWord through MKW_DAL_MyKeyWord.GetKeyWordByTagId.
 * GetTagByKId first reads the keyword-to-tag link table, then resolves each tid through
 * GetTagById. Most methods catch every exception and return null or 0, so callers cannot tell a
 * failure from "nothing found".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DB.Common;
using IxnoFen;


namespace DB.BU
{
   /// <summary>
   /// Holds only static methods and no fields, so its calls share no state and can run in any
   /// order.
   /// </summary>
   public  class MKW_DAL_MyKeyWordTag
    {
        /// <summary>
        /// 获取所有标签
        /// </summary>
        public static List<MKW_BDO_Tag> GetAllTag()
        {
            List<MKW_BDO_Tag> lTag = new List<MKW_BDO_Tag>();
            DataSet ds = GetDataMySQL.GetDataSet("select * from  t_MyKeyWord_Tag");
            // Only a null first table gives null; a table with no rows gives an empty list.
            if (ds.Tables[0] == null)
            { return null; }
            else 
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // This method has no try block, so a non-numeric ID or an unparsable
                    // CreateTime throws out to the caller.
                    MKW_BDO_Tag tag = new MKW_BDO_Tag
                    {
                        ID = int.Parse(ds.Tables[0].Rows[i]["ID"].ToString()),
                        TagName = ds.Tables[0].Rows[i]["tagName"].ToString(),
                        CreateTime = DateTime.Parse(ds.Tables[0].Rows[i]["CreateTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss")
                    };
                    lTag.Add(tag);
                }
                return lTag;
            }
        }

        /// <summary>
        /// 新建标签
        /// </summary>
        /// <param name="sqlStr"></param>
        public static int CreateNewTag(string sqlStr)
        {
            // The text goes unchanged to ExecNoQ, and its result is returned as is, so the caller
            // must build the complete statement.
            int num = GetDataMySQL.ExecNoQ(sqlStr);
            return num;
        }
        /// <summary>
        /// 修改标签
        /// </summary>
        /// <param name="sqlStr"></param>
        public static int ModifyTag(string sqlStr)
        {
           int num= GetDataMySQL.ExecNoQ(sqlStr);
           return num;
        }
        /// <summary>
        /// Returns one page of tags, or null if any step throws, which is distinct from the empty
        /// list given for a page with no rows.
        /// </summary>
        public static List<MKW_BDO_Tag> TagPaging(int pageSize, int pageIndex, string condition)
        {
            try
            {
                List<MKW_BDO_Tag> lTag = new List<MKW_BDO_Tag>();
                int FirstNum = 0;//分页起始位置
                string sql;
                // Runs a separate count query; its value is used only in the FirstNum > scount
                // test.
                int scount = GetTagCount();//取回总数

                //分页
                if (pageIndex <= 1)
                {
                    // A pageIndex of 1, 0 or any negative value yields the first page with no
                    // offset. The condition text goes verbatim between the table name and "order
                    // by", so it must be a complete clause such as a where clause.
                    if (!string.IsNullOrEmpty(condition))
                    {
                        sql = string.Format("select * from t_MyKeyWord_Tag   {0}  order by id  limit  {1}", condition, pageSize);

                    }
                    else
                    {
                        sql = string.Format("select * from t_MyKeyWord_Tag    order by id  limit  {0}", pageSize);

                    }
                }
                else
                {
                    if (FirstNum > scount)
                    {
                        FirstNum = (scount / pageSize) * pageSize;
                    }
                    else
                    {
                        // Rows are skipped by page number, for example pageIndex 3 and pageSize 10
                        // give offset 20 and return rows 21 to 30 in id order.
                        FirstNum = (pageIndex - 1) * pageSize;
                    }
                    if (!string.IsNullOrEmpty(condition))
                    {
                        sql = string.Format("select * from t_MyKeyWord_Tag   {0}  order by id   limit  {1}  offset {2}", condition, pageSize, FirstNum);
                    }
                    else
                    {
                        sql = string.Format("select * from t_MyKeyWord_Tag   order by id   limit  {0}  offset {1}", pageSize, FirstNum);
                    }
                }
                DataSet ds = GetDataMySQL.GetDataSet(sql);
                if (ds.Tables[0] != null)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        MKW_BDO_Tag tag = new MKW_BDO_Tag
                        {
                            ID = int.Parse(ds.Tables[0].Rows[i]["ID"].ToString()),
                            TagName = ds.Tables[0].Rows[i]["tagName"].ToString(),
                            CreateTime = DateTime.Parse(ds.Tables[0].Rows[i]["CreateTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss")
                        };
                        lTag.Add(tag);
                    }
                }
                //按拼音排序
                lTag.Sort(new NameComparer());

                return lTag;
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// 得到标签数量
        /// </summary>
        public static int GetTagCount()
        {
            try
            {
                // Returns the single scalar from count(id). A null DataSet or any exception,
                // including a parse failure, gives 0.
                DataSet ds = GetDataMySQL.GetDataSet("select count(id) from t_MyKeyWord_Tag");
                if (ds != null)
                {
                    return int.Parse(ds.Tables[0].Rows[0][0].ToString());
                }
            }
            catch (Exception)
            {
                return 0;
            }
            return 0;
        }
        /// <summary>
        /// 通过标签名字获取标签
        /// </summary>
        /// <param name="tagName"></param>
        public static MKW_BDO_Tag GetTagByName(string tagName)
        {
            MKW_BDO_Tag tag = null;
            
            // EscapeSql keeps the name inside the quoted literal.
            string sqlStr = string.Format("select * from t_MyKeyWord_Tag where  tagName= '{0}'", EscapeSql(tagName));
            try
            {
                DataSet ds = GetDataMySQL.GetDataSet(sqlStr);
                // If no row matches, Rows[0] throws and the catch returns null, so a missing name
                // yields null rather than an empty tag.
                if (ds != null && ds.Tables.Count > 0)
                {
                    tag = new MKW_BDO_Tag
                    {
                        ID = int.Parse(ds.Tables[0].Rows[0]["ID"].ToString()),
                        TagName = ds.Tables[0].Rows[0]["tagName"].ToString(),
                        CreateTime = DateTime.Parse(ds.Tables[0].Rows[0]["CreateTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"),
                        KeyWord=MKW_DAL_MyKeyWord.GetKeyWordByTagId(ds.Tables[0].Rows[0]["ID"].ToString())
                    };
                }

            }
            catch (Exception)
            {
                return null;
            }
            return tag;
        }
        /// <summary>
        /// 通过标签ID获取标签
        /// </summary>
        /// <param name="tagID"></param>
        public static MKW_BDO_Tag GetTagById(string tagID)
        {
            MKW_BDO_Tag tag = null;

            // Built the same way as GetTagByName, but the match is on id, with the value written
            // as a quoted string.
            string sqlStr = string.Format("select * from t_MyKeyWord_Tag where  id='{0}'", EscapeSql(tagID));
            try
            {
                DataSet ds = GetDataMySQL.GetDataSet(sqlStr);
                if (ds != null && ds.Tables.Count > 0)
                {
                    tag = new MKW_BDO_Tag
                    {
                        ID = int.Parse(ds.Tables[0].Rows[0]["ID"].ToString()),
                        TagName = ds.Tables[0].Rows[0]["tagName"].ToString(),
                        CreateTime = DateTime.Parse(ds.Tables[0].Rows[0]["CreateTime"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"),
                        KeyWord = MKW_DAL_MyKeyWord.GetKeyWordByTagId(ds.Tables[0].Rows[0]["ID"].ToString())
                    };
                }

            }
            catch (Exception)
            {
                return null;
            }
            return tag;
        }
        /// <summary>
        /// 删除标签
        /// </summary>
        /// <param name="tagID"></param>
        public static int  DeleteTagByID(string tagID)
        {
            int i;
            // Returns ExecNoQ's result, or 0 on an exception, so 0 may mean either no row matched
            // or the call failed.
            string sqlStr = string.Format(" delete  from       t_mykeyword_tag  where id='{0}'", EscapeSql(tagID));
            try
            {
                 i = GetDataMySQL.ExecNoQ(sqlStr);
            }
            catch (Exception)
            {
                return 0;
            }
            return i;
        }
        /// <summary>
        /// 通过标签名删除标签
        /// </summary>
        /// <param name="tagName"></param>
        public static int DeleteTagByName(string tagName)
        {
            int i;
            // Removes every row whose tagName equals the given name, so duplicates with the same
            // name are all deleted.
            string sqlStr = string.Format(" delete  from    t_mykeyword_tag  where tagName='{0}'", EscapeSql(tagName));
            try
            {
                  i = GetDataMySQL.ExecNoQ(sqlStr);
            }
            catch (Exception)
            {
                return 0;
            }
            return i;
        }
        /// <summary>
        /// 通过关键字的KID验证它所对应的标签
        /// </summary>
        /// <param name="kId"></param>
        public static MKW_BDO_Tag GetTagByKId(string kId)
        {
            string strTag = "";
            // Each row of the link table pairs a keyword kid with a tag tid.
            string sqlStr = string.Format(" select * from t_MyKeyWord_KeyWordTag    where kid='{0}'", EscapeSql(kId));
            MKW_BDO_Tag tag = null;
            List<string> lResult = new List<string>();
            try
            {
                DataSet ds = GetDataMySQL.GetDataSet(sqlStr);
                if (ds != null && ds.Tables[0] != null)
                {
                    //如果有多个标签
                    if (ds.Tables[0].Rows.Count > 1)
                    {
                        foreach (DataRow dw in ds.Tables[0].Rows)
                        {
                            // GetTagById also loads that tag's keywords, which this method does
                            // not use. A tid with no tag returns null and is skipped.
                            tag = GetTagById(dw["tid"].ToString());
                            if (tag != null)
                            {
                                if (!lResult.Contains(tag.TagName))//避免相同标签反复传到前台
                                {
                                    lResult.Add(tag.TagName);
                                }
                            }
                        }
                        //tag.TagName "1,2,3"连接成字符串给前台
                        if (lResult.Count > 0)
                        {
                            // Names are de-duplicated, sorted with the default string comparison
                            // and joined with commas. For tags "b" and "a", strTag grows to
                            // ",a,b", and Substring(1) removes the leading comma, giving "a,b".
                            lResult.Sort();
                            foreach (string s in lResult)
                            {
                                strTag = strTag + "," + s;
                            }
                            if (strTag.Length > 0)
                            {
                                strTag = strTag.Substring(1);
                            }
                        }
                        // If none of the tids resolved, TagName is the empty string, not null.
                        tag = new MKW_BDO_Tag
                        {
                            TagName = strTag

                        };

                    }
                    else //单个标签
                    {
                        // Runs for exactly one link row. With zero rows the loop body never runs
                        // and tag stays null.
                        foreach (DataRow dw in ds.Tables[0].Rows)
                        {
                            // The tid is written into the SQL unquoted and without EscapeSql. If
                            // no tag row exists, Rows[0] throws and the catch returns null.
                            sqlStr = string.Format("select * from t_MyKeyWord_Tag where  id={0}", dw["tid"]);
                            DataSet ds1 = GetDataMySQL.GetDataSet(sqlStr);
                            if (ds1 != null && ds1.Tables[0] != null)
                            {
                                tag = new MKW_BDO_Tag
                                {
                                    TagName = ds1.Tables[0].Rows[0]["tagName"].ToString()
                                };
                            }
                        }


                    }


                }

            }
            catch (Exception)
            {
                return null;
            }
            return tag;
        }

        /// <summary>
        /// 转义字符串字面量中的特殊字符
        /// </summary>
        private static string EscapeSql(string value)
        {
            // A null value stays null, and string.Format writes a null argument as empty text.
            if (value == null)
            {
                return null;
            }
            // Doubles each backslash and each single quote, so it's becomes it''s. The value then
            // stays within its quoted literal.
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }

    }
}
