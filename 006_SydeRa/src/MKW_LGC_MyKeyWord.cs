/*
 * Sits between callers and MKW_DAL_MyKeyWord for keyword and tag data. Almost every public method
 * passes its arguments unchanged to the DAL method of the same name and returns its result, so the
 * class holds no state. The added logic is in ReadExcel and ImportExcel. ReadExcel loads the first
 * sheet of a workbook into a DataTable of strings. ImportExcel walks that table row by row: it
 * creates each listed tag through MKW_LGC_MyKeyWordTag, then creates the keyword, binds it to the
 * tag and stores its ranking fields. FilterSpecial cleans tag and keyword text before any of those
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;

using IxnoFen;
using DB.BU;
namespace SydeRa
{
    public class MKW_LGC_MyKeyWord
    {
        public static bool ExportToExcel(string filepath, HttpResponse response)
        {
            return MKW_DAL_MyKeyWord.ExportToExcel(filepath, response);
        }

        /// <summary>
        /// Returns null for a null or empty path without touching the file. Exceptions from opening
        /// or reading the workbook reach the caller, which for ImportExcel means its catch blocks.
        /// </summary>
        public static DataTable ReadExcel(string strFileName)
        {
            if (!string.IsNullOrEmpty(strFileName))
            {                
                // MaxDataRow and MaxDataColumn are zero-based indexes of the last filled cell,
                // hence the +1. Data in rows 0 through 3 gives MaxDataRow 3 and a 4-row export.
                // The true flag turns row 0 into column names, which ImportExcel relies on when it
                // reads cells by header text.
                Aspose.Cells.Workbook  workbook = new Aspose.Cells.Workbook();
                workbook.Open(strFileName);

                //取XLS文件的第一个工作表
                Aspose.Cells.Worksheet worksheet = workbook.Worksheets[0];

                //工作表中的单元格
                Aspose.Cells.Cells cells = worksheet.Cells;

                //将整个数据表导入到DataTable中
                return cells.ExportDataTableAsString(0, 0, cells.MaxDataRow + 1, cells.MaxDataColumn + 1, true);
            }
            return null;
        }


        public static IList<MKW_BDO_KeyWord> SearchKeyWord(string key)
        {
            return MKW_DAL_MyKeyWord.SearchKeyWord(key);
        }

        public static List<MKW_BDO_KeyWord> TagPaging(int pageSize, int pageIndex, Dictionary<string, string> condition)
        {
            return MKW_DAL_MyKeyWord.TagPaging(pageSize, pageIndex, condition);
        }

        public static int GetKeyWordCount(Dictionary<string, string> condition)
        {
            return MKW_DAL_MyKeyWord.GetKeyWordCount(condition);
        }


      
        public static DataSet GetKeyWord2(string strWhere)
        {
            return MKW_DAL_MyKeyWord.GetKeyWord2(strWhere);
        }
        public static int BindRelation2(List<MKW_BDO_keywordtag> dic)
        {
            return MKW_DAL_MyKeyWord.BindRelation2(dic);
        }

        public static System.Data.DataSet AddKeywrods2(List<string> list)
        {
            return MKW_DAL_MyKeyWord.AddKeywrods2(list);
        }


        public static DataSet GetKeyTag()
        {
            return MKW_DAL_MyKeyWord.GetKeyTag();
        }

        public static IList<MKW_BDO_KeyWord> GetKeyWordByTagId(string tagId)
        {
            return MKW_DAL_MyKeyWord.GetKeyWordByTagId(tagId);
        }

        /// <summary>
        /// ImportExcel ignores the returned count and reads the keyword back by its text through
        /// GetKeyWordByKey to get its ID.
        /// </summary>
        public static int CreateKeyword(string key)
        {
            return MKW_DAL_MyKeyWord.CreateKeyword(key);
        }

        public static int BindRelation(int kid, int tid)
        {
            return MKW_DAL_MyKeyWord.BindRelation(kid, tid);
        }
        public static MKW_BDO_KeyWord GetKeyWordByKey(string key)
        {
            return MKW_DAL_MyKeyWord.GetKeyWordByKey(key);
        }
        public static List<MKW_BDO_KeyWord> GetAllKeyWord()
        {
            return MKW_DAL_MyKeyWord.GetAllKeyWord();
        }

        #region 获取关键词
        public static IList<MKW_BDO_KeyWord> GetKeyWordByTagName(string tagName)
        {
            return MKW_DAL_MyKeyWord.GetKeyWordByTagName(tagName);
        }

        #endregion

        #region 修改关键词
        public static int ModifyRelation(int kid, int tid)
        {
            return MKW_DAL_MyKeyWord.ModifyRelation(kid, tid);
        }
        #endregion

        #region 移出
        public static int RemoveRelation(int kid, int tid)
        {
            return MKW_DAL_MyKeyWord.RemoveRelation(kid, tid);
        }

        #endregion

        #region 根据TagName获取Count
        public static int GetCountByTagName(string tagName)
        {
            return MKW_DAL_MyKeyWord.GetCountByTagName(tagName);
        }

        #endregion

        #region 批量复制或移动
        public static int BulkCopykeywords(string sTag, string tarTag)
        {
            return MKW_DAL_MyKeyWord.BulkCopykeywords(sTag, tarTag);
        }
        #endregion

        #region 根据Tag删除关键词关系
        public static int DeleteKeywordRelationById(string tagId)
        {
            return MKW_DAL_MyKeyWord.DeleteKeywordRelationById(tagId);
        }
        #endregion

        #region 根据TagID删除关键词
        public static int DeleteKeywordById(string tagId)
        {
            return MKW_DAL_MyKeyWord.DeleteKeywordById(tagId);
        }

        #endregion

        #region 刷新数据库中关键词排名数据
        public static int RefreshData(string keyWord)
        {
            return MKW_DAL_MyKeyWord.RefreshData(keyWord);
        }
        #endregion

        public static int Importkeyword(MKW_BDO_KeyWord k)
        {
            return MKW_DAL_MyKeyWord.Importkeyword(k);
        }

        /// <summary>
        /// Returns null when the path is empty or the sheet has no data rows, and "success" once
        /// every row has been processed. The three caught exception types each produce a message
        /// string, and any other exception propagates to the caller.
        /// </summary>
        public static string ImportExcel(string strFileName)
        {
            string reString=null;
            if (!string.IsNullOrEmpty(strFileName))
            {
                try
                {
                    DataTable dt = ReadExcel(strFileName);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        //取到的数据
                        foreach (DataRow dr in dt.Rows)
                        {
                            // An empty 所属标签 cell splits into a single empty string, so it still
                            // yields one tag name. A cell of "a,b" yields two tags, and the row's
                            // keyword is processed once for each.
                            string[] tags = dr["所属标签"].ToString().Split(',');

                            if (tags.Length > 0)
                            {
                                foreach (var item in tags)
                                {
                                    MKW_BDO_Tag t = new MKW_BDO_Tag()
                                    {
                                        TagName = FilterSpecial(item),
                                        CreateTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                                    };

                                    // The same filtered text goes to both CreateKeyword and the
                                    // GetKeyWordByKey lookup, so the two calls see an identical
                                    // string.
                                    string Key = FilterSpecial(dr["关键词"].ToString());
                                    //若新建标签成功，则添加相应关系
                                    int flag1 = MKW_LGC_MyKeyWordTag.CreateNewTag(t);
                                    // Everything below runs only when CreateNewTag returns a
                                    // positive count. Otherwise this tag and keyword pair is
                                    // skipped, with no binding and no ranking import.
                                    if (flag1 > 0)
                                    {
                                        CreateKeyword(Key);
                                        // The tag is read back by name because the object built
                                        // above sets only TagName and CreateTime, and BindRelation
                                        // needs its ID.
                                        t = MKW_LGC_MyKeyWordTag.GetTagByName(t.TagName);
                                        //添加关键词和标签的关系
                                        MKW_BDO_KeyWord keyword = GetKeyWordByKey(Key);

                                        //添加关系
                                        BindRelation(keyword.ID, t.ID);
                                        // Bcnt falls back to "0" when the 竞争强度 cell is empty, so
                                        // "" becomes "0" while "12" stays "12". The other fields
                                        // are copied as text.
                                        MKW_BDO_KeyWord k = new MKW_BDO_KeyWord()
                                        {
                                            Keyword = Key,
                                            Bcnt =  dr["竞争强度"].ToString()== "" ? "0" : dr["竞争强度"].ToString(),
                                            PosState = dr["广告状态"].ToString(),
                                            Pos1 = dr["当前第一位的URL"].ToString()
                                        };

                                        Importkeyword(k);
                                    }

                                }
                            }
                        }
                        reString = "success";
                    }
                }
                catch (IOException e)
                {
                    // Only an exception whose runtime type is exactly IOException yields the
                    // file-in-use message. Subclasses such as FileNotFoundException get the
                    // content-format message instead.
                    if (e.GetType().Name != "IOException")
                        reString = "文件内容格式错误,请重新选择!";
                    else
                        reString = "文件正在使用中,请重新选择!";
                }
                catch (ArgumentOutOfRangeException)
                {
                    reString = "文件内容格式错误,请重新选择!";
                }
                catch (ArgumentException)
                {
                    reString = "文件内容格式错误,请重新选择!";
                }

            }
            return reString;
        }
        public static int MonitorState()
        {
           return MKW_DAL_MyKeyWord.MonitorState();
        }


        /// <summary>
        /// 过滤字符串中的特殊字符
        /// </summary>
        public static string FilterSpecial(string str)
        {

            return MKW_DAL_MyKeyWord.FilterSpecial(str);
        }

        /// <summary>
        /// Each member carries an explicit value from 0 to 19, so the numbers stay fixed if members
        /// are reordered or new ones are added.
        /// </summary>
        public enum Method
        {
            TotalNumber = 0,
            NewTag = 1,
            BindTag = 2,
            ModifyTag = 3,
            PagingData = 4,
            QueryTag = 5,
            Deletekeywords = 6,
            TagDropList = 7,
            BatchInputKeyword = 8,
            Querykeyword = 9,
            PopularizationLinkage = 10,
            BindPopularization = 11,
            SaveMyKeyWord = 12,
            BatchMoveKeyWord = 13,
            BatchCopyKeyWord = 14,
            KeyWordCountOfTag = 15,
            DeleteTag = 16,
            RefreshCompetition = 17,
            TagMgrCopyKeyWord = 18,
            RefreshData = 19,
        }

        /// <summary>
        /// Slots map to zero-based values, with the first slot as 0 and the fourth as 3.
        /// </summary>
        public enum UrlFlag
        {
            FirstSlot = 0,
            SecondSlot = 1,
            ThirdSlot = 2,
            FourthSlot = 3,
        }
    }
}
