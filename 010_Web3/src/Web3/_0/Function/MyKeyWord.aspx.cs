/*
 * Serves a keyword library over HTTP. Each request does one of two things: it reads query-string
 * values into fields and runs one operation chosen by a numeric method code, or it runs a bulk
 * add, delete or bind posted as form fields. It writes a short text, JSON or HTML-option reply and
 * ends the response. Page_Load fills the shared instance fields, and DisplayPage then reads them.
 * Because DisplayPage and every form branch call Response.End, later branches never run once an
 * earlier one has matched. Two AjaxPro methods queue a keyword-publish task, build its insert
 * statements and move the task to a pending state.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using AjaxPro;
using DB.BU;
using SydeRa;
using IxnoFen;
using Newtonsoft.Json;

#endregion

namespace Web3._0.Function
{
    /// <summary>
    /// ASP.NET creates a new instance for each request, so the fields below start fresh every time.
    /// Counters such as _count begin at 0 unless a branch sets them.
    /// </summary>
    public class MyKeyWord : Page
    {
        /// <summary>
        /// Fixed page size for tag paging in the GetAllTagList case. Only the page index comes from
        /// the request.
        /// </summary>
        private const int TagSize = 10;
        protected HtmlForm form1;
        private int _accountId;
        /// <summary>
        /// Optional keyword filter. It stays empty when the query string omits it, and the count
        /// and paging cases then add no keyword condition.
        /// </summary>
        private string _keyword = "";
        private Dictionary<string, string> _condition;
        /// <summary>
        /// Reply value for most operations. Some branches assign it and others add to it with +=,
        /// so it starts at 0. A branch that never touches it writes 0.
        /// </summary>
        private int _count;
        private DataSet _ds;
        /// <summary>
        /// Mode switch whose meaning depends on the branch. In the create-tag branches, 0 means
        /// "create a new tag named _tagName" and any other value means "_tagName already holds a
        /// tag id".
        /// </summary>
        private int _flag;
        private string _keyList;
        private MKW_BDO_KeyWord _keyWord;
        private IList<MKW_BDO_Tag> _lstTag = new List<MKW_BDO_Tag>();
        private IList<MKW_BDO_KeyWord> _lstWord = new List<MKW_BDO_KeyWord>();
        private string _keysName;
        private string _newName = string.Empty;
        private string _oldName = string.Empty;
        private int _method;

        /// <summary>
        /// Paging inputs stay 0 when absent from the query string. They are passed unchanged to the
        /// paging call.
        /// </summary>
        private int _pageIndex;
        private int _pageSize;
        private long _planId;
        private string _result = string.Empty;
        private StringBuilder _sb;

        private MKW_BDO_Tag _tag;
        private string _tagId;
        private int _tagIndex;
        /// <summary>
        /// Holds a tag name, a comma-separated list of tag names, or a numeric tag id, depending on
        /// the branch and on _flag.
        /// </summary>
        private string _tagName;

        /// <summary>
        /// Task text copied into the publish task when UpdatePublish marks it pending. It stays
        /// empty if no task of type 2 exists.
        /// </summary>
        private string _taskcontent = "";

        /// <summary>
        /// 发布任务的内容取自 tasktype 2 的任务
        /// </summary>
        private void LoadTaskContent()
        {
            // The result also goes into the shared _ds field, which the plan and group cases
            // overwrite later in the same request.
            _ds = DBkeyword.GetTaskIdBytasktype(2);
            if (_ds != null && _ds.Tables[0].Rows.Count > 0)
            {
                // Every row overwrites _taskcontent, so the last row returned wins. With zero rows
                // the previous value, initially "", is kept.
                foreach (DataRow dr in _ds.Tables[0].Rows)
                {
                    _taskcontent = dr["taskcontent"].ToString();
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration runs on every request, including postbacks, so the AjaxPro proxy for
            // this class is always emitted.
            AjaxPro.Utility.RegisterTypeForAjax(typeof (MyKeyWord));
            // Runs before any branch, so _taskcontent is set even for requests that never publish.
            LoadTaskContent();
            if (!IsPostBack)
            {
                if (!string.IsNullOrEmpty(Request.QueryString["method"]))
                {
                    // int.Parse throws on a non-numeric value. No handler surrounds this block, so
                    // such a request fails before DisplayPage runs.
                    _method = int.Parse(Request.QueryString["method"]);
                    if (!string.IsNullOrEmpty(Request.QueryString["TagIndex"]))
                    {
                        _tagIndex = int.Parse(Request.QueryString["TagIndex"]);
                    }
                    if (!string.IsNullOrEmpty(Request.QueryString["pageIndex"]))
                    {
                        _pageIndex = int.Parse(Request.QueryString["pageIndex"]);
                    }
                    if (!string.IsNullOrEmpty(Request.QueryString["pageSize"]))
                    {
                        _pageSize = int.Parse(Request.QueryString["pageSize"]);
                    }
                    if (!string.IsNullOrEmpty(Request.QueryString["tagName"]))
                    {
                        _tagName = Request.QueryString["tagName"];
                    }
                    if (!string.IsNullOrEmpty(Request.QueryString["NewName"]))
                    {
                        _newName = Request.QueryString["NewName"];
                    }
                    if (!string.IsNullOrEmpty(Request.QueryString["oldName"]))
                    {
                        _oldName = Request.QueryString["oldName"];
                    }
                    if (!string.IsNullOrEmpty(Request.QueryString["keyList"]))
                    {
                        _keyList = Request.QueryString["keyList"];
                    }
                    if (!string.IsNullOrEmpty(Request.QueryString["tagName"]))
                    {
                        _tagName = Request.QueryString["tagName"];
                    }
                    if (!string.IsNullOrEmpty(Request.QueryString["TagId"]))
                    {
                        _tagId = Request.QueryString["TagId"];
                    }
                    if (!string.IsNullOrEmpty(Request.QueryString["keysName"]))
                    {
                        _keysName = Request.QueryString["keysName"];
                    }
                    if (!string.IsNullOrEmpty(Request.QueryString["flag"]))
                    {
                        _flag = int.Parse(Request.QueryString["flag"]);
                    }
                    if (!string.IsNullOrEmpty(Request.QueryString["planId"]))
                    {
                        _planId = long.Parse(Request.QueryString["planId"]);
                    }
                    if (!string.IsNullOrEmpty(Request.QueryString["accountId"]))
                    {
                        _accountId = int.Parse(Request.QueryString["accountId"]);
                    }
                    if (!string.IsNullOrEmpty(Request.QueryString["keyword"]))
                    {
                        _keyword = Request.QueryString["keyword"];
                    }
                    // DisplayPage always ends the response, so a request with both method and
                    // excelFile never reaches the import below.
                    DisplayPage(_method);
                }
                if (!string.IsNullOrEmpty(Request.QueryString["excelFile"]))
                {
                    string fileName = Request.QueryString["excelFile"];
                    // Writes the import result text as the whole reply and ends the response, so
                    // none of the form branches below run.
                    _result = MKW_LGC_MyKeyWord.ImportExcel(fileName);
                    Response.Write(_result);
                    Response.End();
                }
            }
            // Checked on both first loads and postbacks. The download name is URL-encoded as UTF-8
            // so that its non-ASCII characters survive in the header.
            if (!string.IsNullOrEmpty(Request.Params["excelHid"]))
            {
               MKW_LGC_MyKeyWord.ExportToExcel(HttpUtility.UrlEncode("我的词库.xls", Encoding.UTF8), Response);
            }
            //批量新增
            if (!string.IsNullOrEmpty(Request.Form["keyList"]))
            {
                try
                {
                    // The posted list is URL-decoded once more here, on top of ASP.NET's form
                    // decoding.
                    _keyList = Server.UrlDecode(Request.Form["keyList"]);
                    _flag = int.Parse(Request.Form["flag"]);
                    _tagName = Server.UrlDecode(Request.Form["tagName"]);

                    // Splits on '\n' and trims each piece, which also strips a trailing '\r'. It
                    // keeps only the first copy of each non-blank keyword. For example, "a\r\n
                    // a\n\nb" becomes ["a", "b"].
                    var arrlist = _keyList.Split('\n');
                    var keylist = new List<string>();

                    foreach (var s in arrlist)
                    {
                        var trimmed = s.Trim();
                        if (!keylist.Contains(trimmed) && !string.IsNullOrEmpty(trimmed)) keylist.Add(trimmed);
                    }
                    int groupid;
                    // Flag 0 creates a new tag and uses the id CreateNewTag2 returns. Any other
                    // flag expects tagName to be the numeric id of an existing tag, and
                    // Convert.ToInt32 throws otherwise.
                    switch (_flag)
                    {
                        case 0:
                            _tag = new MKW_BDO_Tag() {TagName = _tagName, CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")};
                            groupid = MKW_LGC_MyKeyWordTag.CreateNewTag2(_tag);
                            break;
                        default:
                            groupid = Convert.ToInt32(_tagName);
                            break;
                    }

                    // Loads every existing keyword–tag pair once, so each keyword returned by the
                    // batch insert can be checked for an existing binding before a new pair is
                    // queued.
                    var dsKeyTag = MKW_LGC_MyKeyWord.GetKeyTag();//获取t_keywordtag全部信息
                    //关键词与推广组绑定的全部信息
                    var listreId = new List<MKW_BDO_keywordtag>();
                    //需要新增的关键词与推广组的绑定信息
                    var listbindId = new List<MKW_BDO_keywordtag>();
                    if (dsKeyTag != null && dsKeyTag.Tables.Count > 0)
                    {
                        // Each row's kid and tid are parsed with int.Parse. A non-numeric value
                        // throws into the catch, and the reply is 0.
                        for (int i = 0; i < dsKeyTag.Tables[0].Rows.Count; i++)
                        {
                            MKW_BDO_keywordtag reId = new MKW_BDO_keywordtag();
                            reId.kid = int.Parse(dsKeyTag.Tables[0].Rows[i]["kid"].ToString());
                            reId.tid = int.Parse(dsKeyTag.Tables[0].Rows[i]["tid"].ToString());
                            listreId.Add(reId);
                        }
                    }

                    //把要新增的关键词存入table
                    var dt = new List<string>();
                    var tempstr = new StringBuilder();
                    DataSet gettable = new DataSet();
                    // Keywords collect in dt and are flushed when j is a positive multiple of 500
                    // or is the last index. With 1201 keywords the flushes happen at j = 500 (501
                    // words), 1000 (500 words) and 1200 (200 words). One keyword flushes at j = 0.
                    // An empty list never flushes and leaves the reply at 0.
                    for (int j = 0; j < keylist.Count; j++)
                    {
                        tempstr.AppendFormat("'{0}',", keylist[j].Replace("'", "''"));
                        dt.Add(keylist[j]);

                        if ((j > 0 && j%500 == 0) || j == keylist.Count - 1)
                        {

                            // The returned table's "id" column is read as the keyword ids that are
                            // then bound to groupid.
                            gettable = MKW_LGC_MyKeyWord.AddKeywrods2(dt);
                            if (gettable != null && gettable.Tables.Count > 0 && gettable.Tables[0].Rows.Count > 0)
                            {
                                for (int a = 0; a < gettable.Tables[0].Rows.Count; a++)
                                {
                                    int kId = int.Parse(gettable.Tables[0].Rows[a]["id"].ToString());
                                    int tagId = int.Parse(groupid.ToString());
                                    int num = 0;

                                    // Linear scan of all existing pairs for every returned row.
                                    // num becomes 1 when this keyword is already bound to this
                                    // tag, and such keywords are skipped.
                                    foreach (MKW_BDO_keywordtag _bDO_keywordtag in listreId)
                                    {
                                        if (_bDO_keywordtag.kid == kId && _bDO_keywordtag.tid == tagId)
                                        {
                                            num = 1;
                                        }
                                    }
                                    if (num == 0)
                                    {
                                        MKW_BDO_keywordtag bindId = new MKW_BDO_keywordtag();
                                        bindId.kid = kId;
                                        bindId.tid = groupid;
                                        listbindId.Add(bindId);
                                    }
                                }
                            }
                            else
                            {
                                // When the first call returns no rows, the same list is submitted
                                // a second time. Every id returned from that call is queued for
                                // binding without the existing-pair check.
                                DataSet table = MKW_LGC_MyKeyWord.AddKeywrods2(dt);
                                if (table != null && table.Tables.Count > 0 && table.Tables[0].Rows.Count > 0)
                                {
                                    for (int a = 0; a < table.Tables[0].Rows.Count; a++)
                                    {
                                        MKW_BDO_keywordtag bindId = new MKW_BDO_keywordtag();
                                        bindId.kid = int.Parse(table.Tables[0].Rows[a]["id"].ToString());
                                        bindId.tid = groupid;
                                        listbindId.Add(bindId);
                                    }
                                }
                            }
                            // _count is overwritten on each flush, so the reply reflects only the
                            // last batch. It is 1 if that batch bound anything new and 2 if every
                            // pair already existed.
                            if (listbindId.Count > 0)
                            {
                                MKW_LGC_MyKeyWord.BindRelation2(listbindId);
                                _count = 1;
                            }
                            else
                            {
                                _count = 2;
                            }
                            // Clears the per-batch buffers so that the next 500 keywords start
                            // empty. listbindId must be cleared, or pairs would be bound again
                            // with the next batch.
                            tempstr.Remove(0, tempstr.Length);
                            listbindId.Clear();
                            dt.Clear();
                        }
                    }
                    tempstr.Remove(0, tempstr.Length);
                    listbindId.Clear();
                    dt.Clear();
                }
                catch (Exception)
                {
                    // Any failure, whether in parsing, tag creation or a batch call, turns the
                    // reply into 0. Batches flushed before the failure have already been passed
                    // on.
                    _count = 0;
                }
                // Reply codes for the batch add: 1 means new bindings were made in the last batch,
                // 2 means nothing new was bound, and 0 means failure or an empty list.
                Response.Write(_count);
                Response.End();
            }
            //批量删除
            if (!string.IsNullOrEmpty(Request.Form["keys"]))
            {
                // This branch is reached only when no keyList was posted, because the batch-add
                // branch ends the response.
                try
                {
                    _flag = int.Parse(Request.Form["flag"]);
                    if (_flag == 1)
                    {
                        // Flag 1 passes -1 for both ids, and the reply is whatever count
                        // RemoveRelation returns. The posted keys value is ignored in this case.
                        _count += MKW_LGC_MyKeyWord.RemoveRelation(-1, -1);
                    }
                    else
                    {
                        var keys = Server.UrlDecode(Request.Form["keys"]);
                        if (keys != null)
                        {
                            // Surrounding whitespace and commas are stripped, so " 3,5, " becomes
                            // "3,5". The whole comma list goes to DeleteKeywordById in one call.
                            keys = keys.Trim().Trim(',');
                            if (keys != "")
                            {
                                MKW_LGC_MyKeyWord.DeleteKeywordById(keys);
                            }
                        }
                        // Set to 1 even when keys was empty after trimming and nothing was
                        // deleted.
                        _count = 1;
                    }
                }
                catch (Exception)
                {
                    _count = 0;
                }
                Response.Write(_count);
                Response.End();
            }
            //批量绑定
            if (!string.IsNullOrEmpty(Request.Form["tagId"]) && !string.IsNullOrEmpty(Request.Form["flag"]))
            {
                // Requires both tagId and flag. Requests that posted keyList or keys never get
                // here, because those branches end the response first.
                try
                {
                    _flag = int.Parse(Request.Form["flag"]);
                    _tagId = Request.Form["tagId"];
                    switch (_flag)
                    {
                        case 0: //解除全部
                            // An empty search string is used here to fetch every keyword. Each
                            // keyword is then passed to ModifyRelation with the posted tag id, and
                            // the returned counts are summed.
                            _lstWord = MKW_LGC_MyKeyWord.SearchKeyWord("");
                            if (_lstWord.Count > 0)
                            {
                                foreach (MKW_BDO_KeyWord word in _lstWord)
                                {
                                    _keyWord = word;
                                    _count += MKW_LGC_MyKeyWord.ModifyRelation(_keyWord.ID, int.Parse(_tagId));
                                }
                            }
                            break;
                        case 1: //解除绑定
                            if (!string.IsNullOrEmpty(Request.Form["keylst"]))
                            {
                                _keyList = Server.UrlDecode(Request.Form["keylst"]);
                                // Comma-separated keyword texts are each looked up one by one. An
                                // exception on any key stops the loop and replies 0, although
                                // calls made for earlier keys have already happened.
                                string[] keys = _keyList.Split(',');
                                foreach (var key in keys)
                                {
                                    _keyWord = MKW_LGC_MyKeyWord.GetKeyWordByKey(key);
                                    _count += MKW_LGC_MyKeyWord.ModifyRelation(_keyWord.ID, int.Parse(_tagId));
                                }
                            }
                            break;
                        case 2: //全绑定
                            _lstWord = MKW_LGC_MyKeyWord.SearchKeyWord("");
                            if (_lstWord.Count > 0)
                            {
                                foreach (MKW_BDO_KeyWord t in _lstWord)
                                {
                                    _keyWord = t;
                                    // Same full keyword set as case 0, but each keyword goes to
                                    // BindRelation and the returned counts are summed.
                                    _count += MKW_LGC_MyKeyWord.BindRelation(_keyWord.ID, int.Parse(_tagId));
                                }
                            }
                            break;
                        case 3: //绑定选中
                            if (!string.IsNullOrEmpty(Request.Form["keylst"]))
                            {
                                _keyList = Server.UrlDecode(Request.Form["keylst"]);
                                string[] keys = _keyList.Split(',');
                                foreach (var key in keys)
                                {
                                    _keyWord = MKW_LGC_MyKeyWord.GetKeyWordByKey(key);
                                    _count += MKW_LGC_MyKeyWord.BindRelation(_keyWord.ID, int.Parse(_tagId));
                                }
                            }
                            break;
                    }
                }
                catch (Exception)
                {
                    _count = 0;
                }
                // Writes the summed count, 0 on failure, or 0 when the flag matched no case.
                Response.Write(_count);
                Response.End();
            }
        }
        #region (ajax)重新执行 按定时发布预设时间执行

        [AjaxMethod]
        public int DeleteTask(int taskid)
        {
            // Passes the id straight through and returns the count from DBkeyword.
            return DBkeyword.DeleteTask(taskid);
        }

        [AjaxMethod]
        public int TaskId()
        {
            // Reads the id in the first row for task type 4. With no such task, the row index
            // throws back to the Ajax caller.
            var ds = DBkeyword.GetTaskIdBytasktype(4);
            var taskid = Convert.ToInt32((ds.Tables[0].Rows[0]["id"]));
            return taskid;
        }

        #endregion (ajax)重新执行 按定时发布预设时间执行

        #region ajax函数

        /// <summary>
        /// 执行账户关键词
        /// </summary>
        /// <param name="keywords">关键词集合</param>
        /// <param name="planid">推广计划ID</param>
        /// <param name="groupid">推广组ID</param>
        /// <param name="acId">账户ID</param>
        /// <param name="match">匹配方式</param>
        [AjaxMethod]
        public bool UpdatePublish(string keywords, long planid, long groupid, int acId, int match)
        {
            // Needs the keywords, their target plan, group and account, and a match mode. It
            // returns true only when the task row is created, every insert succeeds and the task
            // update changes at least one row.
            try
            {
                //添加到任务列表  taskname
                bool falg = false;
                // The media id is looked up from the account so that the new task row is tied to
                // it.
                int mediaid = DBkeyword.GetMediaId(acId);
                // Creates a task of type 4 with status 5. The id of that task is read back right
                // after with the same pair of values, because the insert returns only a count.
                int a = DBkeyword.InsetToTask(4, "", 5, "准备执行添加关键词，请勿关闭......", mediaid); //insert  to t_RealTask
                if (a > 0)
                {
                    int taskid = DBkeyword.GetTaskId(4, 5);
                    // Empty entries are removed, but entries are not trimmed. A line ending in
                    // "\r" reaches FilterSpecial with the '\r' still attached.
                    var arrlist = keywords.Split(new[] {"\n"}, StringSplitOptions.RemoveEmptyEntries); //按换行符拆分关键词列表
                    var sqllist = new List<string>();
                    foreach (var s in arrlist)
                    {
                        // Special characters are filtered first, then quotes and backslashes are
                        // escaped, so the text can sit inside a single-quoted SQL literal.
                        var keyword = EscapeSqlLiteral(DB.Common.SafeCode.FilterSpecial(s));
                        var insertvalues = new StringBuilder();
                        // The match mode decides how the keyword is wrapped: 0 leaves it bare, 1
                        // wraps it in double quotes, and 2 wraps it in square brackets. For
                        // example, keyword abc with match 2, account 7, plan 8, group 9 and task
                        // 10 gives values('[abc]',7,8,9,10).
                        if (match == 0)
                        {
                            insertvalues.Append("'" + keyword + "'").Append(",").Append(acId).Append(",").Append(planid).Append(",").Append(groupid).Append(",").Append(taskid);
                        }
                        if (match == 1)
                        {
                            insertvalues.Append("'\"" + keyword + "\"'").Append(",").Append(acId).Append(",").Append(planid).Append(",").Append(groupid).Append(",").Append(taskid);
                        }
                        if (match == 2)
                        {
                            insertvalues.Append("'[" + keyword + "]'").Append(",").Append(acId).Append(",").Append(planid).Append(",").Append(groupid).Append(",").Append(taskid);
                        }
                            sqllist.Add("insert into t_publish_keyword(keyword,accountid,realcampaignid,realgroupid,taskid)values(" + insertvalues + ")"); 
                    }
                    // All statements are handed over in one call. A false result skips the task
                    // update and returns false.
                    falg = KeywordDAL.InsertToPublis(sqllist);
                    if (falg)
                    {
                        // Refreshes _taskcontent, because Ajax calls create a fresh page instance
                        // without the normal page lifecycle.
                        LoadTaskContent(); // an Ajax call does not run Page_Load
                        // Moves the task to status 0 with the pending label, copying in the type-2
                        // task content.
                        var countnum = DBkeyword.UpdateTask(taskid, 0, _taskcontent, "待执行"); //update  t_RealTask
                        falg = countnum > 0;
                    }
                }
                return falg;
            }
            catch (Exception ex)
            {
                // Any failure reaches the Ajax caller as a plain Exception carrying only the
                // original message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Escapes text for a single-quoted SQL literal by doubling backslashes and single quotes.
        /// For example, O'Re\ becomes O''Re\\. Null is returned unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }

        #endregion

        /// <summary>
        /// Runs one operation chosen by the method code, using the fields filled in Page_Load. Each
        /// case writes its own reply, and every path ends the response. An unknown code writes
        /// nothing.
        /// </summary>
        public void DisplayPage(int method)
        {
            switch (method)
            {
                    #region 获取关键词总数

                case (int) EnumKeyword.KeywAmount: //统计关键词数量
                    // Flag 0 counts keywords, optionally filtered by tag name and keyword text.
                    // Flag 1 counts tags. Any other flag writes the initial empty _result.
                    switch (_flag)
                    {
                        case 0:
                            _condition = new Dictionary<string, string>();

                            if (!string.IsNullOrEmpty(_tagName))
                            {
                                _condition.Add("tagname", _tagName);
                            }
                            if (!string.IsNullOrEmpty(_keyword))
                            {
                                _condition.Add("keyword", _keyword);
                            }
                            _result =
                                MKW_LGC_MyKeyWord.GetKeyWordCount(_condition).
                                    ToString(CultureInfo.InvariantCulture);
                            break;
                        case 1:
                            _result = MKW_LGC_MyKeyWordTag.GetTagCount().ToString(CultureInfo.InvariantCulture);
                            break;
                    }
                    Response.Write(_result);
                    break;

                    #endregion

                    #region 创建分组 返回自动id

                case (int) EnumKeyword.AddNewTag:
                    // Writes the value CreateNewTag returns. An empty tag name writes nothing.
                    if (!string.IsNullOrEmpty(_tagName))
                    {
                        _tag = new MKW_BDO_Tag()
                                   {TagName = _tagName, CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")};
                        _count = MKW_LGC_MyKeyWordTag.CreateNewTag(_tag);
                        Response.Write(_count);
                    }
                    break;

                    #endregion

                    #region 获取全部分组名称 返回Tag对象列表

                case (int) EnumKeyword.GetAllTagList:
                    // Fetches TagSize tags for the page given by TagIndex, which defaults to 0.
                    // The null is cast to string so the call binds to the overload that takes a
                    // string argument.
                    _lstTag = MKW_LGC_MyKeyWordTag.TagPaging(TagSize, _tagIndex, (string) null);
                    if (_lstTag != null)
                    {
                        Response.Write(JsonConvert.SerializeObject(_lstTag));
                    }
                    break;

                    #endregion

                    #region 修改分组名

                case (int) EnumKeyword.ModifyTag: //修改Tag
                    // If either name is missing, _count stays 0 and 0 is written.
                    if (!string.IsNullOrEmpty(_newName) && !string.IsNullOrEmpty(_oldName))
                    {
                        _count = MKW_LGC_MyKeyWordTag.ModifyTag(_oldName, _newName);
                    }
                    Response.Write(_count);
                    break;

                    #endregion

                    #region 分页返回Keyword对象列表(字典对象)

                case (int) EnumKeyword.PagingKeywordByTag: //分页
                    // The condition keys differ from the count case ("t.tagname" here, "tagname"
                    // there). They are passed as-is to the paging method. A missing pageSize or
                    // pageIndex is sent as 0.
                    _condition = new Dictionary<string, string>();

                    if (!string.IsNullOrEmpty(_tagName))
                    {
                        _condition.Add("t.tagname", _tagName);
                    }
                    if (!string.IsNullOrEmpty(_keyword))
                    {
                        _condition.Add("keyword", _keyword);
                    }

                    _lstWord = MKW_LGC_MyKeyWord.TagPaging(_pageSize, _pageIndex, _condition);
                    if (_lstWord != null)
                    {
                        Response.Write(JsonConvert.SerializeObject(_lstWord));
                    }
                    break;

                    #endregion

                    #region 获取全部KeyWord对象

                case (int) EnumKeyword.GetAllKeyword:
                    _lstWord = MKW_LGC_MyKeyWord.GetAllKeyWord();
                    // A null list is answered with a JSON string message rather than an array, so
                    // callers must handle both shapes.
                    Response.Write(_lstWord == null
                                       ? JsonConvert.SerializeObject("未查询到关键词!")
                                       : JsonConvert.SerializeObject(_lstWord));
                    break;

                    #endregion

                case (int) EnumKeyword.UnbindKeys:
                    if (!string.IsNullOrEmpty(_keyList) && !string.IsNullOrEmpty(_tagName))
                    {
                        try
                        {
                            // Every keyword is unbound from every tag. For keys "a,b" and tags
                            // "x,y" that makes four RemoveRelation calls, and both lookups repeat
                            // inside the inner loop.
                            string[] keys = _keyList.Split(','); //[关键词]Split","
                            string[] tags = _tagName.Split(','); //[分组]Split","
                            foreach (var key in keys)
                            {
                                var keyTemp = key;
                                foreach (var tag in tags)
                                {
                                    _tag = MKW_LGC_MyKeyWordTag.GetTagByName(tag);
                                    _keyWord = MKW_LGC_MyKeyWord.GetKeyWordByKey(keyTemp);
                                    MKW_LGC_MyKeyWord.RemoveRelation(_keyWord.ID, _tag.ID);
                                }
                            }
                            // Reaching this line means no lookup or removal threw. The result of
                            // each RemoveRelation call is not checked.
                            _count = 1;
                        }
                        catch (Exception)
                        {
                            _count = 0;
                        }
                        // Nothing is written when the key list or tag list is empty. The response
                        // still ends in DisplayPage.
                        Response.Write(_count);
                    }
                    break;

                    #region 获取全部Tag

                case (int) EnumKeyword.AllTags:
                    _lstTag = MKW_LGC_MyKeyWordTag.GetAllTag();
                    if (_lstTag != null)
                    {
                        Response.Write(JsonConvert.SerializeObject(_lstTag));
                    }
                    break;

                    #endregion

                    #region 新建Keywd绑定TAG

                case (int) EnumKeyword.CreatNewAndBindKeywordTag:
                    try
                    {
                        // Keys are separated by '@' here rather than commas. They are deduplicated
                        // and blanks are dropped, but they are not trimmed. A missing keyList
                        // throws on Split, and the reply becomes 0.
                        var arrKey = _keyList.Split('@');
                        var keylist = new List<string>();

                        foreach (var s in arrKey)
                        {
                            if (!keylist.Contains(s) && !string.IsNullOrEmpty(s)) keylist.Add(s);
                        }
                        switch (_flag)
                        {
                            case 0:
                                _tag = new MKW_BDO_Tag()
                                    {
                                        TagName = _tagName,
                                        CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                                    };
                                // The new tag is read back by name to get its ID, because the
                                // return value of CreateNewTag is not used here.
                                MKW_LGC_MyKeyWordTag.CreateNewTag(_tag);
                                _tag = MKW_LGC_MyKeyWordTag.GetTagByName(_tagName);
                                break;
                            default:
                                // With a nonzero flag, _tagName is treated as a tag id string.
                                _tag = MKW_LGC_MyKeyWordTag.GetTagById(_tagName);
                                break;
                        }

                        foreach (string key in keylist)
                        {
                            // Each keyword is created, fetched by its text to get its ID, then
                            // bound to the tag. This order matters because binding needs the
                            // stored ID.
                            MKW_LGC_MyKeyWord.CreateKeyword(key);
                            //所有关键词的id
                            _keyWord = MKW_LGC_MyKeyWord.GetKeyWordByKey(key);
                            //创建的关键词与推广组的绑定
                            MKW_LGC_MyKeyWord.BindRelation(_keyWord.ID, _tag.ID);
                        }
                        _count = 1;
                    }
                    catch (Exception)
                    {
                        _count = 0;
                    }
                    Response.Write(_count);
                    break;

                    #endregion

                    #region 搜索关键词

                case (int) EnumKeyword.SearchKeywords:
                    if (!string.IsNullOrEmpty(_keysName))
                    {
                        // "*" is turned into the empty filter, the same value the form binding
                        // branch uses to fetch every keyword.
                        if (_keysName.Equals("*"))
                        {
                            _keysName = "";
                        }
                        _lstWord = MKW_LGC_MyKeyWord.SearchKeyWord(_keysName);
                        if (_lstWord == null)
                        {
                            // A null result is answered as a one-element JSON array holding the
                            // message, unlike the plain string used in GetAllKeyword.
                            var json = new object[] {"未查询到关键词!"};
                            Response.Write(JsonConvert.SerializeObject(json));
                        }
                        else
                        {
                            Response.Write(JsonConvert.SerializeObject(_lstWord));
                        }
                    }
                    break;

                    #endregion

                    #region 投放 查推广组

                case (int) EnumKeyword.GetGroupByPlan:
                    // The query runs for any plan id. Only -1 writes the placeholder option, only
                    // positive ids list groups, and 0 (planId absent) writes an empty reply.
                    _ds = DBkeyword.GetGroupByPlanId(_planId);
                    _sb = new StringBuilder();
                    if (_planId == -1)
                    {
                        _sb.Append("<option value='").Append(-1).Append("'>").Append("请选择推广单元").Append("</option>");
                    }
                    if (_planId > 0)
                    {
                        foreach (DataRow dr in _ds.Tables[0].Rows)
                        {
                            // Each group becomes an option whose value is realid and whose title
                            // and text are aname.
                            _sb.Append("<option value='").Append(dr["realid"]).Append("' title='").Append(dr["aname"] + "'>").Append(dr["aname"]).
                                Append("</option>");
                        }
                    }
                    Response.Write(_sb.ToString());
                    break;

                    #endregion

                    #region 投放 查推广计划

                case (int) EnumKeyword.GetPlanByAccountId:
                    _ds = DBkeyword.GetPlanByAccountIdFor(_accountId);
                    _sb = new StringBuilder();
                    // The placeholder option with value -1 always comes first. The group case
                    // above uses the same -1 value to recognise the placeholder.
                    _sb.Append("<option value='").Append(-1).Append("'>").Append("请选择推广计划").Append("</option>");
                    /////////////过滤'暂停推广'和 推广组数量为0的计划/////////////////
                    foreach (DataRow dr in _ds.Tables[0].Rows)
                    {
                        // Plans whose status equals the paused label are skipped. So are plans
                        // with no groups, which costs one extra count query per remaining plan.
                        bool groupStatus2 = dr["status"].ToString() == "暂停推广";
                        if (groupStatus2 == false)
                        {
                            int groupCount = DBkeyword.GetGroupCountByPlanId(dr["id"].ToString());
                            if (groupCount > 0)
                            {
                                _sb.Append("<option value='").Append(dr["realid"]).Append("' title='").Append(dr["aname"] + "'>").Append(dr["aname"]).
                                    Append("</option>");
                            }
                        }
                    }
                    Response.Write(_sb.ToString());
                    break;

                    #endregion

                    #region 投放 批量投放

                case (int) EnumKeyword.BatchPut:
                    try
                    {
                        // Keys are split on commas without deduplication, so a repeated keyword
                        // goes through create and bind more than once.
                        string[] keys = _keyList.Split(','); //[关键词]Split","
                        // The tag name, already decoded from the query string by ASP.NET, is
                        // decoded a second time here.
                        _tagName = Server.UrlDecode(_tagName);
                        switch (_flag)
                        {
                            case 0:
                                _tag = new MKW_BDO_Tag()
                                    {
                                        TagName = _tagName,
                                        CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                                    };
                                MKW_LGC_MyKeyWordTag.CreateNewTag(_tag);
                                _tag = MKW_LGC_MyKeyWordTag.GetTagByName(_tagName);
                                break;
                            default:
                                _tag = MKW_LGC_MyKeyWordTag.GetTagById(_tagName);
                                break;
                        }

                        foreach (string key in keys)
                        {
                            var keyTemp = key;
                            MKW_LGC_MyKeyWord.CreateKeyword(keyTemp);
                            //所有关键词的id
                            _keyWord = MKW_LGC_MyKeyWord.GetKeyWordByKey(keyTemp);
                            //创建的关键词与推广组的绑定
                            MKW_LGC_MyKeyWord.BindRelation(_keyWord.ID, _tag.ID);
                        }
                        _count = 1;
                    }
                    catch (Exception)
                    {
                        _count = 0;
                    }
                    Response.Write(_count);
                    break;

                    #endregion

                    #region 绑定关键词

                case (int) EnumKeyword.BindKeyword:
                    try
                    {
                        if (!string.IsNullOrEmpty(_keyList))
                        {
                            // Each key is looked up by text and passed to ModifyRelation with the
                            // parsed tagId. An empty key list skips the loop and writes 0.
                            string[] keys = _keyList.Split(',');
                            foreach (var key in keys)
                            {
                                _keyWord = MKW_LGC_MyKeyWord.GetKeyWordByKey(key);
                                MKW_LGC_MyKeyWord.ModifyRelation(_keyWord.ID, int.Parse(_tagId));
                            }
                            _count = 1;
                        }
                    }
                    catch (Exception)
                    {
                        _count = 0;
                    }
                    Response.Write(_count);
                    break;

                    #endregion

                    #region 批量绑定

                case (int) EnumKeyword.BindKwordsTag:
                    try
                    {
                        if (!string.IsNullOrEmpty(_keyList))
                        {
                            string[] keys = _keyList.Split(',');
                            var keylst = new List<string>();
                            // Removes duplicate keys before binding, keeping first-seen order.
                            foreach (string s in keys)
                            {
                                if (!keylst.Contains(s))
                                    keylst.Add(s);
                            }
                            foreach (string key in keylst)
                            {
                                _keyWord = MKW_LGC_MyKeyWord.GetKeyWordByKey(key);
                                // tagId is parsed on every iteration. A non-numeric value throws
                                // on the first key, and the reply becomes 0.
                                MKW_LGC_MyKeyWord.BindRelation(_keyWord.ID, int.Parse(_tagId));
                            }
                            _count = 1;
                        }
                    }
                    catch (Exception)
                    {
                        _count = 0;
                    }
                    Response.Write(_count);
                    break;

                    #endregion

                    #region 获取分组统计个数

                case (int) EnumKeyword.GetTagCount:
                    if (!string.IsNullOrEmpty(_tagName))
                    {
                        // Writes the keyword count for the named tag. An empty name writes
                        // nothing.
                        _count = MKW_LGC_MyKeyWord.GetCountByTagName(_tagName);
                        Response.Write(_count);
                    }
                    break;

                    #endregion

                    #region 复制分组

                case (int) EnumKeyword.CopyWords:
                    if (!string.IsNullOrEmpty(_newName) && !string.IsNullOrEmpty(_oldName))
                    {
                        // Flag 1 passes the old tag's name and the new name to BulkCopykeywords,
                        // then deletes the old tag. Flag 2 deletes the old tag's relations by its
                        // ID, then deletes the tag. The reply sums the returned counts, and other
                        // flags write 0.
                        switch (_flag)
                        {
                            case 1:
                                _tag = MKW_LGC_MyKeyWordTag.GetTagByName(_oldName);
                                _count += MKW_LGC_MyKeyWord.BulkCopykeywords(_tag.TagName, _newName);
                                _count += MKW_LGC_MyKeyWordTag.DeleteTagByName(_oldName);
                                break;
                            case 2:
                                _tag = MKW_LGC_MyKeyWordTag.GetTagByName(_oldName);
                                _count += MKW_LGC_MyKeyWord.DeleteKeywordRelationById(
                                    _tag.ID.ToString(CultureInfo.InvariantCulture));
                                _count += MKW_LGC_MyKeyWordTag.DeleteTagByName(_oldName);
                                break;
                        }
                    }
                    Response.Write(_count);
                    break;

                    #endregion

                    #region 刷新关键词数据
                case (int) EnumKeyword.Monitor:
                    if (!string.IsNullOrEmpty(_keyList))
                    {
                        // The key list is passed as received. The reply is RefreshData's return
                        // value, or 0 when keyList is empty.
                        _count = MKW_LGC_MyKeyWord.RefreshData(_keyList);
                    }
                    Response.Write(_count);
                    break;
                    #endregion

                    #region 移动关键词
                case (int) EnumKeyword.MoveWords:
                    if (!string.IsNullOrEmpty(_newName) && !string.IsNullOrEmpty(_oldName))
                    {
                        // The old tag is found by name, but the target is found by the id held in
                        // _newName. Its numeric ID, not a name, is passed as the second argument
                        // to BulkCopykeywords.
                        _tag = MKW_LGC_MyKeyWordTag.GetTagByName(_oldName);
                        _tagName = MKW_LGC_MyKeyWordTag.GetTagById(_newName).ID.ToString(CultureInfo.InvariantCulture);
                        _count += MKW_LGC_MyKeyWord.BulkCopykeywords(_tag.TagName, _tagName);
                    }
                    Response.Write(_count);
                    break;
                    #endregion

                    #region 系统设置
                case (int) EnumKeyword.Monitorss:
                    // Needs no request input and writes the value MonitorState returns.
                    _count = MKW_LGC_MyKeyWord.MonitorState();
                    Response.Write(_count);
                    break;
                    #endregion
            }
            // Ends the response after every case, so nothing in Page_Load after DisplayPage runs
            // for a method request.
            Response.End();
        }
    }
}
