/*
 * Manages keyword tags stored in t_mykeyword_tag. Most reads and deletes pass straight to
 * MKW_DAL_MyKeyWordTag, while the create and rename methods build their own SQL and run it through
 * GetDataMySQL. Both create methods first clean the name with MKW_DAL_MyKeyWord.FilterSpecial,
 * then look the name up, and insert only when no row has it, so these paths store a name once.
 * Renaming escapes quotes itself and refuses a new name that is already taken.
 */
using System;
using System.Collections.Generic;
using IxnoFen;
using DB.BU;
using System.Data;
using DB.Common;

namespace SydeRa
{
    public class MKW_LGC_MyKeyWordTag
    {
        public static IList<MKW_BDO_Tag> GetAllTag()
        {
            return MKW_DAL_MyKeyWordTag.GetAllTag();
        }

        /// <summary>
        /// Returns the tag's id, not a row count. For an existing row with the same name it returns
        /// that row's id; otherwise it returns the new id, read back by last_insert_rowid() in the
        /// same batch as the insert. It returns 0 when the tag is null, its name is empty, or the
        /// insert batch gives back no table. The cleaned name is written back into tag.TagName, so
        /// the caller's object changes too.
        /// </summary>
        public static int CreateNewTag2(MKW_BDO_Tag tag)
        {
            if (tag!=null&&!string.IsNullOrEmpty(tag.TagName))
            {
                tag.TagName = MKW_DAL_MyKeyWord.FilterSpecial(tag.TagName);

                string sql = string.Format("select * from t_mykeyword_tag where tagname='{0}'", tag.TagName);
                DataSet ds = GetDataMySQL.GetDataSet(sql);
                // A missing data set, no table, or no matching row all count as "not found" and
                // lead to an insert.
                if (ds==null||ds.Tables.Count==0||ds.Tables[0].Rows.Count==0)
                {
                    sql = string.Format("Insert Into t_MyKeyWord_Tag(TagName,CreateTime) values('{0}','{1}');select last_insert_rowid()  from  t_MyKeyWord_Tag limit 1 ",tag.TagName,System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    DataSet dsResult = GetDataMySQL.GetDataSet(sql);
                    if (dsResult!=null&&dsResult.Tables.Count>0)
                    {
                        return Convert.ToInt32(dsResult.Tables[0].Rows[0][0].ToString());
                    }
                }
                else
                {
                    return Convert.ToInt32(ds.Tables[0].Rows[0]["id"].ToString());
                }
            }
           
            return 0;
        }


        /// <summary>
        /// Unlike CreateNewTag2, the result is a status, not an id. It is 1 when the name already
        /// exists, otherwise whatever ExecNoQ reports for the insert, and 0 for a null tag or an
        /// empty name.
        /// </summary>
        public static int CreateNewTag(MKW_BDO_Tag tag)
        {
            int result = 0;
            if (tag != null&&!string.IsNullOrEmpty(tag.TagName))
            {
                tag.TagName = MKW_DAL_MyKeyWord.FilterSpecial(tag.TagName);

                string sql = string.Format("select * from t_mykeyword_tag where tagname='{0}'", tag.TagName);
                DataSet ds = GetDataMySQL.GetDataSet(sql);
                // With no data set or no table, the lookup is taken as empty, so the insert runs
                // without checking rows.
                if (ds == null || ds.Tables.Count == 0)
                {
                    sql = string.Format("Insert Into t_MyKeyWord_Tag(TagName,CreateTime) values('{0}','{1}') ", tag.TagName,System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    result = GetDataMySQL.ExecNoQ(sql);
                    return result;
                }
                else
                {
                    int count = ds.Tables[0].Rows.Count;
                    if (count>0)
                    {
                        return 1;
                    }
                    else
                    {
                        sql = string.Format("Insert Into t_MyKeyWord_Tag(TagName,CreateTime) values('{0}','{1}') ", tag.TagName,System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        result = GetDataMySQL.ExecNoQ(sql);
                        return result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns -1 when newTagName is already used by some row; otherwise it returns the ExecNoQ
        /// result of renaming every row named oldTagName. Unlike the create methods, names here are
        /// only quote-escaped, not passed through FilterSpecial.
        /// </summary>
        public static int ModifyTag(string oldTagName,string newTagName)
        {
            int result = 0;
            string safeOldTagName = EscapeSqlText(oldTagName);
            string safeNewTagName = EscapeSqlText(newTagName);
            string sql = string.Format("select * from t_mykeyword_tag where tagname='{0}'", safeNewTagName);
            DataSet ds = GetDataMySQL.GetDataSet(sql);
            if (ds == null || ds.Tables[0] == null)
            {
                sql = string.Format("update t_mykeyword_tag set tagname='{0}'   where tagname='{1}'  ", safeNewTagName,safeOldTagName);
                result = GetDataMySQL.ExecNoQ(sql);
                return result;
            }
            else
            {
                int count = ds.Tables[0].Rows.Count;
                if (count>0)
                {
                    return -1;
                }else
                {
                    sql = string.Format("update t_mykeyword_tag set tagname='{0}'   where tagname='{1}'  ", safeNewTagName, safeOldTagName);
                    result = GetDataMySQL.ExecNoQ(sql);
                    return result;

                }
            }

        }

        /// <summary>
        /// Doubles each single quote so the text can sit inside a '...' literal, for example O'Neil
        /// becomes O''Neil; null stays null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public static List<MKW_BDO_Tag> TagPaging(int pageSize,int pageIndex,string condition)
        { 
            return MKW_DAL_MyKeyWordTag.TagPaging(pageSize, pageIndex, condition);
        }
        public static  int GetTagCount()
        {
            return MKW_DAL_MyKeyWordTag.GetTagCount();
        }

        public static MKW_BDO_Tag GetTagByName(string tagName)
        {
            return MKW_DAL_MyKeyWordTag.GetTagByName(tagName);
        }

        public static MKW_BDO_Tag GetTagById(string id)
        {
            return MKW_DAL_MyKeyWordTag.GetTagById(id);
        }

   
        public static int DeleteTagById(string tagId)
        {
            return MKW_DAL_MyKeyWordTag.DeleteTagByID(tagId);
        }


        
        public static int DeleteTagByName(string tagName)
        {
            return MKW_DAL_MyKeyWordTag.DeleteTagByName(tagName);
        }



    }
}
