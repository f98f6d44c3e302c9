/*
 * Code-behind for a keyword recommendation page that exposes its server work to client script as
 * AjaxPro methods and returns HTML fragments or separator-joined strings. Page_Load copies the
 * fields of a type-2 task into public fields. The client fills plan and unit dropdowns through
 * GetPlanStr and GetGroupStr. GetTaskId encodes the search request as XML in a new type-2 task,
 * which getstate and ViewStatus poll and GetRecKeyword pages through as table rows. UpdatePublish
 * queues the chosen keywords as insert statements under a new type-4 task, and Content parses the
 * task XML back into two delimited strings.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Xml;
using System.Text;

public partial class KeywordRecommend : System.Web.UI.Page
{
    public int id = 0;
    public string taskcontent = "";
    public string statestr = "";
    public int state = 0;

    protected void Page_Load(object sender, EventArgs e)
    {
        //注册ajax方法
        AjaxPro.Utility.RegisterTypeForAjax(typeof(KeywordRecommend));


        // Loads the type-2 task rows; the page fields keep their defaults (0 or empty) when no row
        // comes back.
        DataSet ds = DB.BU.DBkeyword.GetTaskIdBytasktype(2);
        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            // Each row overwrites the fields, so when several rows come back the last one wins.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                id = Convert.ToInt32(dr["id"]);
                taskcontent = dr["taskcontent"].ToString();
                statestr = dr["statestr"].ToString();
                state = Convert.ToInt32(dr["state"]);

            }
        }
    }
    /// <summary>
    /// 服务器端获取计划字符串
    /// </summary>
    /// <param name="accountId">账户ID</param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string GetPlanStr(int accountId)
    {
        DataSet dsPlan = DB.BU.DBkeyword.GetPlanByAccountIdFor(accountId);

        StringBuilder sbOptions = new StringBuilder();
        // The placeholder option with value -1 always comes first, so the list is never empty even
        // for an account with no plans.
        sbOptions.Append("<option value='").Append(-1).Append("'>").Append("请选择推广计划").Append("</option>");
        foreach (DataRow dr in dsPlan.Tables[0].Rows)
        {
            // Plans whose status equals the paused-promotion text are left out of the dropdown.
            bool bor = dr["status"].ToString() == "暂停推广";
            if (!bor)
            {
                // The unit count is looked up by the plan's "id" column, while the option value
                // below uses "realid"; only plans with at least one unit are listed.
                int count = DB.BU.DBkeyword.GetGroupCountByPlanId(dr["id"].ToString());
                if (count > 0)
                {
                    sbOptions.Append("<option value='").Append(dr["realid"]).Append("' title='" + dr["aname"] + "'>").Append(dr["aname"]).Append("</option>");
                }
            }
        }
        return sbOptions.ToString();
    }

    /// <summary>
    /// 服务器端获取单元字符串
    /// </summary>
    /// <param name="planId">计划Id</param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string GetGroupStr(long planId)
    {
        // The query runs for every planId, but its rows are used only when planId is positive.
        DataSet dsGroup = DB.BU.DBkeyword.GetGroupByPlanId(planId);

        StringBuilder sbOptions = new StringBuilder();
        // With -1 the result is just the placeholder option and has no unit options. With a
        // positive id it is the units with no placeholder, and with 0 or any other negative id it
        // is an empty string.
        if (planId == -1)
        {
            sbOptions.Append("<option value='").Append(-1).Append("'>").Append("请选择推广单元").Append("</option>");
        }

        if (planId > 0)
        {
            foreach (DataRow dr in dsGroup.Tables[0].Rows)
            {
                sbOptions.Append("<option value='").Append(dr["realid"]).Append("' title='" + dr["aname"] + "'>").Append(dr["aname"]).Append("</option>");
            }
        }
        return sbOptions.ToString();
    }
    /// <summary>
    /// 服务器端获取任务编号、任务类型
    /// </summary>
    /// <param name="tasktype"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string[] GetTask(int tasktype)
    {
        DataSet ds = DB.BU.DBkeyword.GetTaskIdBytasktype(tasktype);
        // The six slots are, in order, ID, tasktype, taskcontent, state, statestr and mediaid; all
        // stay null when no task row is found.
        string[] tasktypestr = new string[6];



        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            // When several rows match, the last row's values are returned.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                tasktypestr[0] = dr["ID"].ToString();
                tasktypestr[1] = dr["tasktype"].ToString();
                tasktypestr[2] = dr["taskcontent"].ToString();
                tasktypestr[3] = dr["state"].ToString();
                tasktypestr[4] = dr["statestr"].ToString();
                tasktypestr[5] = dr["mediaid"].ToString();
                // Also stores the task ID in the page field, which other code here does not read
                // back.
                id = Convert.ToInt32(dr["ID"]);
            }
        }
        return tasktypestr;
    }

    /// <summary>
    /// 根据任务ID获取任务内容
    /// </summary>
    /// <param name="content"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string[] Content(string content)
    {
        // Slot 0 receives the ';'-separated search terms and set values and slot 1 the
        // ','-separated bhkey items; both stay null for empty input.
        string[] contentarray = new string[2];
        if (content != "")
        {
            StringBuilder strSearch = new StringBuilder();
            StringBuilder strNoSearch = new StringBuilder();

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(content);
            // Every child of each src element adds its text and a ';'. For example, src holding
            // items a and b gives "a;b;".
            XmlNodeList nodeList = doc.GetElementsByTagName("src");
            foreach (XmlNode item in nodeList)
            {
                if (item.HasChildNodes)
                {
                    XmlNodeList nodelisrerc = item.ChildNodes;
                    foreach (XmlNode xn in nodelisrerc)
                    {
                        strSearch.Append(xn.InnerText).Append(";");
                    }
                }
            }


            // For each child of set, a child that is plain text (as in size, ispc, isbh,
            // machinetype, accountid) adds the parent's whole text plus ';' to the search string,
            // while element children (the items under bhkey) add their text plus ',' to the other
            // string.
            XmlNodeList nodeList1 = doc.GetElementsByTagName("set");
            foreach (XmlNode setitme in nodeList1)
            {
                XmlNodeList nodesetitme = setitme.ChildNodes;
                foreach (XmlNode xnset in nodesetitme)
                {
                    if (xnset.HasChildNodes)
                    {
                        XmlNodeList xnsetchild = xnset.ChildNodes;
                        foreach (XmlNode xn in xnsetchild)
                        {
                            if (xn.HasChildNodes)
                            {
                                // Runs once per child node of the item, so an item holding only
                                // text is appended once. For example, bhkey items x and y give
                                // "x,y,".
                                foreach (XmlNode key in xn)
                                {
                                    strNoSearch.Append(xn.InnerText).Append(",");
                                }
                            }
                            else
                            {
                                strSearch.Append(xnset.InnerText).Append(";");
                            }
                        }
                    }
                }
            }
            // Drops the final separator. For example, "a;b;10;0;1;pc;7;" becomes
            // "a;b;10;0;1;pc;7"; an empty machinetype element adds nothing because it has no child
            // nodes.
            contentarray[0] = strSearch.ToString().Remove(strSearch.ToString().Length - 1, 1);
            if (strNoSearch.ToString() != string.Empty)
            {
                contentarray[1] = strNoSearch.ToString().Remove(strNoSearch.ToString().Length - 1, 1);
            }
        }
        return contentarray;

    }

    /// <summary>
    /// 获取任务ID
    /// </summary>
    /// <param name="accountId"></param>
    /// <param name="searchKeyword"></param>
    /// <param name="keycount"></param>
    /// <param name="isExceptSame"></param>
    /// <param name="isContain"></param>
    /// <param name="Cigen"></param>
    /// <param name="equipment"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public int GetTaskId(int accountId, string searchKeyword,
                int keycount, int isExceptSame, int isContain, string Cigen, string equipment)
    {
        // The request has one keyword per line; blank lines are dropped.
        string[] strarr = searchKeyword.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
        // The word-root list is split only on the full-width comma '，', so an ASCII comma stays
        // inside an item.
        string[] strNationality = Cigen.Split(new string[] { "，" }, StringSplitOptions.RemoveEmptyEntries);
        int taskid = 0;
        StringBuilder strContent = new StringBuilder();
        strContent.Append("<tj>").Append("<src>");
        for (int i = 0; i <= strarr.Length - 1; i++)
        {
            // SecurityElement.Escape replaces XML special characters so each keyword stays plain
            // element text in the XML that Content later parses.
            strContent.Append("<item>").Append(System.Security.SecurityElement.Escape(strarr[i])).Append("</item>");
        }
        strContent.Append("</src>").Append("<set>");
        // These set values are written unescaped, and their order fixes the order in which Content
        // emits them.
        strContent.Append("<size>").Append(keycount).Append("</size>")
            .Append("<ispc>").Append(isExceptSame).Append("</ispc>")
            .Append("<isbh>").Append(isContain).Append("</isbh>")
            .Append("<machinetype>").Append(equipment).Append("</machinetype>");

        // The bhkey element is written only when a word-root string was supplied.
        if (Cigen != "")
        {
            strContent.Append("<bhkey>");
            for (int i = 0; i <= strNationality.Length - 1; i++)
            {
                strContent.Append("<item>").Append(System.Security.SecurityElement.Escape(strNationality[i])).Append("</item>");
            }
            strContent.Append("</bhkey>");
        }
        strContent.Append("<accountid>").Append(accountId).Append("</accountid>")
            .Append("</set>").Append("</tj>");

        int medid = DB.BU.DBkeyword.GetMediaId(accountId);

        // Creates an empty type-2 task first, then looks up its id by type and the value 5, and
        // only then writes the XML content. This order is needed because the insert returns a row
        // count, not the new id.
        bool result = DB.BU.DBkeyword.InsetToTask(2, "", 5, "", medid) > 0;

        if (result)
        {
            int taskId = DB.BU.DBkeyword.GetTaskId(2, 5);
            if (taskId > 0)
            {
                // State 0 and a please-wait status mark the task as ready to process; the method
                // returns 0 if any of the three steps fails.
                int iresult = DB.BU.DBkeyword.UpdateTask(taskId, 0, strContent.ToString(), "正在获取，请等待...");
                if (iresult > 0)
                {
                    taskid = taskId;
                }
            }
        }
        return taskid;
    }

    /// <summary>
    /// 获取任务进度条
    /// </summary>
    /// <param name="taskid"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public int getstate(int taskid)
    {
        // Reads the state of the first returned row; an empty result makes Rows[0] throw.
        DataSet ds = DB.BU.DBkeyword.GetTaskType(taskid, 2);
        return Convert.ToInt32(ds.Tables[0].Rows[0]["state"]);
    }
    /// <summary>
    /// 获取任务进度条信息
    /// </summary>
    /// <param name="tasktype"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string ViewStatus(int tasktype)
    {
        string strstate = "";
        DataSet ds = DB.BU.DBkeyword.GetStateStr(tasktype);
        // Returns the first row's status text, or an empty string when no row exists.
        if (ds.Tables[0].Rows.Count > 0)
        {
            strstate = ds.Tables[0].Rows[0]["statestr"].ToString();
        }
        return strstate;
    }

    /// <summary>
    /// 获取推荐关键词
    /// </summary>
    /// <param name="taskid"></param>
    /// <param name="pageIndex"></param>
    /// <param name="pagesize"></param>
    /// <param name="searchId"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string GetRecKeyword(int taskid, int pageIndex, int pagesize, int searchId)
    {

        StringBuilder sb = new StringBuilder();
        int totaRow;
        // The out total is immediately replaced by the first cell of the second result table,
        // which holds the row count used for paging.
        DataSet ds = DB.BU.DBkeyword.GetRecKeyword(taskid, pageIndex, pagesize, 0, out totaRow);
        totaRow = Convert.ToInt32(ds.Tables[1].Rows[0][0]);

        int liIndex = 0;
        if (totaRow == 0 || ds == null || ds.Tables[0].Rows.Count <= 0)
        {
            // The reply format is "rows$$$$total", so the client splits on four dollar signs even
            // when there are no rows.
            return sb.ToString() + "$$$$" + totaRow;
        }

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // Rows alternate by index. Even rows get class bgf8 and pass 0 to changecolor, odd
            // rows pass 1, so mouse-out restores the matching shade.
            bool isDouble = liIndex % 2 == 0;
            sb.Append("<tr onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (isDouble ? 0 : 1) + ")' ")
                .Append(isDouble ? " class='bgf8'" : "")
                .Append(">");

            if (dr["keyword"].ToString() != "" || dr["keyword"] != null)
            {
                // The img_ and lbl_ element ids carry the database id so that addkeyword on the
                // client can find the icon and the keyword text; the keyword itself is
                // HTML-encoded.
                sb.Append("<td>").Append("<img src='../images/icon-add1.png' id='img_" + Convert.ToInt32(dr["id"]) + "' onclick='addkeyword(" + Convert.ToInt32(dr["id"]) + ")'"
                         + "style='cursor:pointer;width:15px;height:15px' type='add'  title='我要添加' />"
                         + "&nbsp")
                         .Append("<span id='lbl_" + dr["id"].ToString() + "'>")
                         .Append(System.Web.HttpUtility.HtmlEncode(dr["keyword"].ToString())).Append("</span>")
                         .Append("</td>");

                // State 0 shows the analysed columns (bcnt, posstate, pos1), and state 1 shows
                // pending placeholders instead. Any other state leaves the row with only the
                // keyword cell.
                int state = Convert.ToInt32(dr["state"]);
                if (state == 0)
                {
                    sb.Append("<td class='alignC'>").Append(dr["bcnt"]).Append("</td>");
                    sb.Append("<td class='alignC'>").Append(dr["posstate"]).Append("</td>");
                    sb.Append("<td class='alignC'>").Append(dr["pos1"]).Append("</td>");
                    // The engine icon file name is built by prefixing the row's enginetype value.
                    sb.Append("<td class='alignC'>").Append("<img src='../images/" + dr["enginetype"] + "SearchEngin.png'>").Append("</td>");
                    // The extra index-lookup column is added only for this searchId, with the
                    // keyword passed through UtfConvertToGb2312 before it goes into the link.
                    if (searchId == 132)
                    {


                        sb.Append("<td class='alignC'>").Append("<a href='http://index.baidu.com/main/word.php?word=" + DB.BU.DBkeyword.UtfConvertToGb2312(dr["keyword"].ToString()) + " 'target='_blank'>").Append("点击查看").Append("</a>").Append("</td>");
                    }
                }
                else if (state == 1)
                {
                    sb.Append("<td class='alignC'>").Append("待分析...").Append("</td>");
                    sb.Append("<td class='alignC'>").Append("待分析...").Append("</td>");
                    sb.Append("<td class='alignC'>").Append("待分析...").Append("</td>");
                    sb.Append("<td class='alignC'>").Append("<img src='../images/" + dr["enginetype"] + "SearchEngin.png'>").Append("</td>");
                    if (searchId == 132)
                    {
                        sb.Append("<td class='alignC'>").Append("<a href='http://index.baidu.com/main/word.php?word=" + DB.BU.DBkeyword.UtfConvertToGb2312(dr["keyword"].ToString()) + "' target='_blank'>").Append("点击查看").Append("</a>").Append("</td>");
                    }
                }

                sb.Append("</tr>");
                liIndex++;
            }
        }
        return sb.ToString() + "$$$$" + totaRow;
    }

    /// <summary>
    /// 获取推荐关键词ID
    /// </summary>
    /// <param name="str_keywords"></param>
    /// <param name="taskid"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public int[] GetReckeywordID(string str_keywords, int taskid)
    {
        string[] str_arr;
        str_arr = str_keywords.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
        StringBuilder sb = new StringBuilder();
        foreach (string str in str_arr)
        {
            // Each line becomes a quoted literal with embedded single quotes doubled. For example,
            // lines a and b'c give "'a','b''c',".
            sb.Append("'").Append(str.Replace("'", "''")).Append("'").Append(",");

        }

        // The last comma is removed before the list is passed to the lookup.
        DataSet DS = DB.BU.DBkeyword.GetReckeywordID(sb.ToString().Remove(sb.ToString().LastIndexOf(","), 1), taskid);
        // One id per returned row, taken from the first column, so the array can be shorter than
        // the input when some keywords have no match.
        int[] id = new int[DS.Tables[0].Rows.Count];
        for (int i = 0; i < DS.Tables[0].Rows.Count; i++)
        {
            id[i] = Convert.ToInt32(DS.Tables[0].Rows[i][0]);

        }
        return id;
    }

    /// <summary>
    /// 删除任务
    /// </summary>
    /// <param name="taskid"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public int DeleteTask(int taskid)
    {
        return DB.BU.DBkeyword.DeleteTask(taskid);
    }


    /// <summary>
    /// 关键词推荐 页面中的 取消任务
    /// </summary>
    /// <param name="taskid"></param>
    /// <param name="content"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public int Cancel(int taskid, string content)
    {
        // Writes state 2 with a pausing status and the given content back to the task.
        return DB.BU.DBkeyword.UpdateTask(taskid, 2, content, "正在暂停任务......");
    }
    [AjaxPro.AjaxMethod]
    public int TaskId()
    {
        int taskid = 0;
        DataSet DS = DB.BU.DBkeyword.GetTaskIdBytasktype(4);
        // Returns the id of the first type-4 task; an empty result makes Rows[0] throw.
        taskid = Convert.ToInt32(DS.Tables[0].Rows[0]["id"]);
        return taskid;

    }

    /// <summary>
    /// 提交 创建关键词
    /// </summary>
    /// <param name="keywords">关键词</param>
    /// <param name="planid"></param>
    /// <param name="groupid"></param>
    /// <param name="acId"></param>
    /// <param name="match"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod()]
    public bool UpdatePublish(string keywords, long planid, long groupid, int acId, int match)
    {
        try
        {
            bool result = false;

            int medid = DB.BU.DBkeyword.GetMediaId(acId);

            // Creates a type-4 task whose status asks the user to keep the page open, then looks
            // up its id by type and the value 5 in the same way GetTaskId does.
            bool bol = DB.BU.DBkeyword.InsetToTask(4, "", 5, "准备执行添加关键词，请勿关闭......", medid) > 0;

            if (bol)
            {
                int taskId = DB.BU.DBkeyword.GetTaskId(4, 5);

                string[] strKey = keywords.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

                List<string> strlist = new List<string>();
                foreach (string key in strKey)
                {
                    // Each line is passed through FilterSpecial, then single quotes are doubled so
                    // the value fits inside a quoted SQL literal.
                    string strResult = DB.Common.SafeCode.FilterSpecial(key);
                    if (strResult != null)
                    {
                        strResult = strResult.Replace("'", "''");
                    }

                    StringBuilder sb = new StringBuilder();
                    // The match mode sets the wrapping: 0 is plain, 1 adds double quotes and 2
                    // adds square brackets. For example, key ab with match 2, account 7, plan 11,
                    // unit 22 and task 33 gives values('[ab]',7,11,22,33).
                    if (match == 0)
                    {
                        sb.Append("'" + strResult + "'").Append(",")
                             .Append(acId).Append(",")
                             .Append(planid).Append(",")
                             .Append(groupid).Append(",")
                             .Append(taskId);
                    }
                    if (match == 1)
                    {
                        sb.Append("'\"" + strResult + "\"'").Append(",")
                                 .Append(acId).Append(",")
                                 .Append(planid).Append(",")
                                 .Append(groupid).Append(",")
                                 .Append(taskId);
                    }
                    if (match == 2)
                    {
                        sb.Append("'[" + strResult + "]'").Append(",")
                                 .Append(acId).Append(",")
                                 .Append(planid).Append(",")
                                 .Append(groupid).Append(",")
                                 .Append(taskId);
                    }
                    strlist.Add("insert into t_publish_keyword(keyword,accountid,realcampaignid,realgroupid,taskid)" +
                                      "values(" + sb.ToString() + ")");
                }
                // All statements are handed over as one list; result reflects that call's boolean
                // outcome.
                result = DB.BU.KeywordDAL.InsertToPublis(strlist);
                
                if (result)
                {
                    // Moves the task to state 0 with the "待执行" status, passing the page's
                    // taskcontent field as content; the method returns true only if this update
                    // touches a row.
                    int info = DB.BU.DBkeyword.UpdateTask(taskId, 0, taskcontent, "待执行");
                    if (info > 0)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            return result;
        }
        catch (Exception ex)
        {
            // Callers receive a new Exception that carries only the original message.
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// 一键创建
    /// </summary>
    /// <param name="before"></param>
    /// <param name="after"></param>
    /// <param name="keywords"></param>
    /// <returns></returns>

    [AjaxPro.AjaxMethod]
    public string NewKeyword(string before, string after, string keywords)
    {
        string[] strKey = keywords.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
        StringBuilder keyword = new StringBuilder();
        int nRow = strKey.Length;//总行数
        int liIndex = 0, tdCount = 0;
        foreach (string key in strKey)
        {
            bool isDouble = liIndex % 2 == 0;
            if (tdCount % 4 == 0)
            {//换行
                // A row opens on every fourth cell. Here even rows have no class and odd rows get
                // bgf8, which is the reverse of the shading in GetRecKeyword.
                keyword.Append("<tr" + (isDouble ? "" : " class='bgf8'") + " onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (isDouble ? 0 : 1) + ")'>");
            }
            //加载行元素
            keyword.Append("<td>").Append(before.Trim() + key.Trim() + after.Trim()).Append("</td>");
            tdCount++;
            // On the last keyword of an incomplete row, empty cells pad it to four. For example,
            // five keywords give a full first row, then a second row with one cell and three
            // padding cells.
            if (tdCount == nRow && tdCount != 0 && tdCount % 4 != 0)
            {
                //不足四列的补全
                for (int i = 1; i <= 4 - nRow % 4; i++)
                {
                    keyword.Append("<td>").Append("</td>");
                }
                keyword.Append("</tr>");
                liIndex++;
            }
            // A row that reaches four cells is closed here, so the padding branch and this branch
            // never both close the same row.
            if (tdCount % 4 == 0)
            {//一行结束
                keyword.Append("</tr>");
                liIndex++;
            }

        }
        return keyword.ToString();


    }

    /// <summary>
    /// 全选推荐关键词
    /// </summary>
    /// <param name="label"></param>
    /// <param name="before"></param>
    /// <param name="after"></param>
    /// <param name="keywords"></param>
    /// <param name="taskid"></param>
    /// <param name="pageIndex"></param>
    /// <param name="pageSize"></param>
    /// <param name="dataRow"></param>
    /// <returns></returns>

    [AjaxPro.AjaxMethod]
    public string AllReckeyword(int label, string before, string after, string keywords, int taskid, int pageIndex, int pageSize, int dataRow)
    {
        StringBuilder sequence = new StringBuilder();
        StringBuilder strid = new StringBuilder();
        int dataCount;
        // The page of recommended keywords is fetched whatever the label is, because the total in
        // the second table is part of every reply.
        DataSet ds = DB.BU.DBkeyword.GetRecKeyword_Add(taskid, pageIndex, pageSize, out  dataCount, dataRow);
        if (label == 0)
        {
            // Label 0 joins the fetched keywords with newlines and no trailing newline, and
            // collects their ids, each followed by ';'.
            if (ds != null && (ds.Tables[0].Rows.Count > 0 || dataCount > 0))
            {
                for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                {

                    if (ds.Tables[0].Rows[j]["keyword"] != null || ds.Tables[0].Rows[j]["keyword"].ToString() != "")
                    {
                        if (j == ds.Tables[0].Rows.Count - 1)
                        {
                            sequence.Append(ds.Tables[0].Rows[j]["keyword"]);
                        }
                        else
                        {
                            sequence.Append(ds.Tables[0].Rows[j]["keyword"]).Append("\n");
                        }
                        strid.Append(ds.Tables[0].Rows[j]["id"]).Append(";");

                    }

                }
            }


        }

        // Label 1 ignores the fetched rows and rebuilds the list from the supplied lines, wrapping
        // each trimmed line with the trimmed before and after text; the id part stays empty.
        if (label == 1)
        {
            if (keywords != "" || keywords.Length > 0)
            {
                string[] key_arr = keywords.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                int num = 0;
                foreach (string key in key_arr)
                {
                    if (num == 0)
                    {
                        sequence.Append(before.Trim()).Append(key.Trim()).Append(after.Trim());
                    }
                    else
                    {
                        sequence.Append("\n").Append(before.Trim()).Append(key.Trim()).Append(after.Trim());
                    }
                    num++;
                }
            }
        }
        // The reply format is "keywords$$$ids$$$total", with three dollar signs here rather than
        // the four used by GetRecKeyword.
        return sequence.ToString() + "$$$" + strid.ToString() + "$$$" + ds.Tables[1].Rows[0][0].ToString();

    }
}
