/*
 * Page whose public [AjaxMethod] methods are called from client script through AjaxPro, which
 * Page_Load registers. Several methods return HTML option lists for the province, county and
 * promotion-group dropdowns. The others run two task flows through DBkeyword and KeywordDAL.
 * Processtask creates a type-8 preview task and puts its keywords in t_keyword_state. The client
 * then polls it through GetTask, getstatestr and GetState and pages the results with GetKeywords,
 * and Allwords and E_KeywordsId read keywords back from a task. UpdatePublish creates a type-4
 * task and fills t_publish_keyword. After each insert the new task's id is found again by looking
 * it up by type, not taken from the insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxPro;
using System.Text;
using System.Security.Cryptography;
using DB.BU;
using System.Data;
using DB.Common;
using System.Xml.Serialization;
using System.Data.SqlClient;

public partial class realtimesearch : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // This must run on each load so that AjaxPro emits the client proxy script. Without it the
        // client cannot call the methods below.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(realtimesearch));
    }
    /// <summary>
    /// 获取省份
    /// </summary>
    /// <returns></returns>
    [AjaxMethod]
    public string downarea()
    {
        // Each province row becomes an option with ID as its value and aname as its text. A null
        // result or no rows gives "".
        DataSet ds = DB.BU.DBkeyword.getALlProvince();
        StringBuilder sb = new StringBuilder();
        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                sb.Append("<option value='" + dr["ID"] + "'>").Append(dr["aname"]).Append("</option>");
            }
        }
        return sb.ToString();

    }
    /// <summary>
    /// 获取推广组下拉
    /// </summary>
    /// <param name="planId"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string GetGroupStr(long planId)
    {
        // The groups are fetched before planId is checked.
        DataSet ds = DBkeyword.GetGroupByPlanId(planId);
        StringBuilder sb = new StringBuilder();
        // planId -1 returns only the placeholder option. A positive id returns one option per
        // group, with realid as the value and aname as the text and title. 0 or any other negative
        // id returns "".
        if (planId == -1)
        {
            sb.Append("<option value='").Append(-1).Append("'>").Append("请选择推广单元").Append("</option>");
        }
        if (planId > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                sb.Append("<option value='").Append(dr["realid"]).Append("' title='" + dr["aname"] + "'>").Append(dr["aname"]).Append("</option>");
            }
        }

        return sb.ToString();
    }
    /// <summary>
    /// 执行任务
    /// </summary>
    /// <param name="keywords">关键词数组</param>
    /// <param name="taskcontent">任务内容</param>
    /// <returns></returns>
    [AjaxMethod]
    public int Processtask(string keywords, string taskcontent, int mediaId)
    {
        // Splits on "\n" and drops blank lines. A "\r" from CRLF input stays at the end of a
        // keyword.
        string[] arr_keywords = keywords.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
        string[] str_sql = new string[arr_keywords.Length];
        int rcnt = 0;
        int result = 0;
        // Inserts a type-8 task with state 5 and then finds its id with GetTaskId(8, 5). The
        // method returns 0 unless the insert, the id lookup and the keyword inserts all succeed,
        // in which case it returns UpdateTask's count.
        result = DBkeyword.InsetToTask(8, taskcontent, 5, "", mediaId);//插入一条使用预览关键词任务
        if (result > 0)
        {
            int taskid = DBkeyword.GetTaskId(8, 5);
            if (taskid > 0)
            {
                for (int i = 0; i < arr_keywords.Length; i++)
                {
                    // Single quotes are doubled for the SQL literal, so O'Neil becomes O''Neil.
                    string str_kword = arr_keywords[i].ToString().Replace("'", "''").Replace('\"', '\"');
                    // One statement per keyword, for example insert into
                    // t_keyword_state(keyword,taskid)values('abc',15).
                    str_sql[i] = "insert into t_keyword_state(keyword,taskid)values('" + str_kword + "'," + taskid + ")";

                }
                // All statements go in one call. Only on true is the task set to state 0 with a
                // waiting message.
                bool bl = KeywordDAL.Insertkeywordstate(str_sql);
                if (bl)
                {
                    rcnt = DBkeyword.UpdateTask(taskid, 0, taskcontent, "正在获取数据，请等待...");//更新任务执行状态
                }

            }

        }
        return rcnt;
    }
    /// <summary>
    /// 获取地域
    /// </summary>
    /// <param name="provinceid"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string GetCountyById(string provinceid)
    {
        // "0" returns the nationwide option without querying.
        if (provinceid == "0")
        {
            return "<option value='0'>全国</option>";
        }
        DataSet ds = DBkeyword.getCountryByP(provinceid);
        StringBuilder sb = new StringBuilder();
        // The leading "全部" option uses the province id itself as its value.
        sb.Append("<option value='" + provinceid + "'>全部</option>");
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            sb.Append("<option value='" + dr["id"] + "'>" + dr["aname"] + "</option>");
        }
        return sb.ToString();
    }
    /// <summary>
    /// 获取当前获取数据数目和实际执行次数比
    /// </summary>
    /// <returns></returns>
    [AjaxMethod]
    public string getstatestr()
    {
        string statestr = "";
        DataSet ds = DBkeyword.GetStateStr(8);
        // The status comes from the first type-8 row. No rows gives "".
        if (ds.Tables[0].Rows.Count > 0)
        {
            statestr = ds.Tables[0].Rows[0]["statestr"].ToString();
        }
        return statestr;
    }
    /// <summary>
    /// 获取任务信息
    /// </summary>
    /// <returns></returns>
    [AjaxMethod]
    public string[] GetTask()
    {
        DataSet ds = DBkeyword.GetTaskIdBytasktype(8);
        // Six slots: id, type, content, state, statestr, mediaid. With several rows the last row's
        // values win. With no rows all six stay null.
        string[] str_taskinfo = new string[6];
        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                str_taskinfo[0] = dr["ID"].ToString();
                str_taskinfo[1] = dr["tasktype"].ToString();
                str_taskinfo[2] = dr["taskcontent"].ToString();
                str_taskinfo[3] = dr["state"].ToString();
                str_taskinfo[4] = dr["statestr"].ToString();
                str_taskinfo[5] = dr["mediaid"].ToString();
            }
        }
        return str_taskinfo;
    }
    /// <summary>
    /// 删除临时任务
    /// </summary>
    /// <returns></returns>
    [AjaxMethod]
    public int DeleteTask(int taskid)
    {
        return DBkeyword.DeleteTask(taskid);
    }

    /// <summary>
    /// 获取任务状态
    /// </summary>
    /// <returns></returns>
    [AjaxMethod]
    public int GetState(int taskid, int statetype)
    {
        DataSet ds = DBkeyword.GetTaskType(taskid, statetype);
        // Reads the first row's state. It throws if the task has no row.
        return Convert.ToInt32(ds.Tables[0].Rows[0]["state"]);
    }
    /// <summary>
    /// 获取关键词
    /// </summary>
    /// <returns></returns>
    [AjaxMethod]
    public string GetKeywords(int taskid, int pageSize, int pageIndex)
    {
        int recordCount;
        // recordCount is the total across all pages and is sent after "$$$", for example
        // "<tr>…</tr>$$$42", so the client can split it off.
        DataSet ds = KeywordDAL.GetKeywords(taskid, pageSize, pageIndex,out recordCount);
        StringBuilder sb = new StringBuilder();
        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            int i = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Rows at even positions get the bgf8 class and pass 0 to changecolor on
                // mouse-out. Odd rows pass 1.
                bool isrow = i % 2 == 0;
                sb.Append("<tr onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (isrow ? 0 : 1) + ")' ").Append(isrow ? " class='bgf8'" : "").Append(">");
                sb.Append("<td>").Append("<img src='../images/icon-add1.png' id='img_" + Convert.ToInt32(dr["id"]) + "' style='cursor:pointer;width:15px;height:15px;margin-right:3px' type='add'  title='我要添加' onclick='addkeyword(" + Convert.ToInt32(dr["id"]) + ")' />").Append("<span id='lbl_" + dr["id"].ToString() + "'>").Append(HttpUtility.HtmlEncode(dr["keyword"].ToString())).Append("</span>").Append("</td>");
                if (dr["scnt"].ToString() != "")
                {

                    // scnt is "level-count". For example, "1-37" gives level 1 (中) and a bar 37%
                    // wide. A count above 100 gives a fixed width for each level: 30 for low, 50
                    // for middle and 80 for high, so "2-150" draws 80%.
                    string[] arr = dr["scnt"].ToString().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                    int scnt = Convert.ToInt32(arr[1]);
                    int level = Convert.ToInt32(arr[0]);
                    if (level == 0)//低
                    {
                        sb.Append("<td class='alignC'>").Append("<table cellpadding='0' cellspacing='0' style='border:none;'>")
                                                        .Append("<tr>")
                                                        .Append("<td style='border:none'>").Append("低").Append("</td>")
                                                        .Append("<td style='border:none'>")
                                                        .Append("<div style='width:100px;height:10px; border:1px solid #99CCFF;text-align:left'>")
                                                        .Append("<div style='width:" + (scnt > 100 ? 30 : scnt) + "%;height:100%;background-color:#BDDEFF'>")
                                                        .Append("</div>")
                                                        .Append("</div>")
                                                        .Append("</td>")
                                                        .Append("</tr>")
                                                        .Append("</table>")
                                       .Append("</td>");

                    }
                    if (level == 1)//中
                    {
                        sb.Append("<td class='alignC'>").Append("<table cellpadding='0' cellspacing='0' style='border:none;'>")
                                                        .Append("<tr>")
                                                        .Append("<td style='border:none'>").Append("中").Append("</td>")
                                                        .Append("<td style='border:none'>")
                                                        .Append("<div style='width:100px;height:10px; border:1px solid #99CCFF;text-align:left'>")
                                                        .Append("<div style='width:" + (scnt > 100 ? 50 : scnt) + "%;height:100%;background-color:#BDDEFF'>")
                                                        .Append("</div>")
                                                        .Append("</div>")
                                                        .Append("</td>")
                                                        .Append("</tr>")
                                                        .Append("</table>")
                                       .Append("</td>");
                    }
                    if (level == 2)//高
                    {
                        sb.Append("<td class='alignC'>").Append("<table cellpadding='0' cellspacing='0' style='border:none;'>")
                                                        .Append("<tr>")
                                                        .Append("<td style='border:none'>").Append("高").Append("</td>")
                                                        .Append("<td style='border:none'>")
                                                        .Append("<div style='width:100px;height:10px; border:1px solid #99CCFF;text-align:left'>")
                                                        .Append("<div style='width:" + (scnt > 100 ? 80 : scnt) + "%;height:100%;background-color:#BDDEFF'>")
                                                        .Append("</div>")
                                                        .Append("</div>")
                                                        .Append("</td>")
                                                        .Append("</tr>")
                                                        .Append("</table>")
                                       .Append("</td>");
                    }
                }
                else
                {
                    // An empty scnt shows this text where the bar would be. A level other than 0,
                    // 1 or 2 adds no cell at all.
                    sb.Append("<td class='alignC'>").Append("有效 数据不足,无法预估");
                }
                // Empty click or pos values still emit an empty cell so the columns stay aligned.
                if (dr["click"].ToString() != "")
                {
                    sb.Append("<td class='alignC'>").Append(dr["click"]).Append("</td>");
                }
                else
                {
                    sb.Append("<td class='alignC'>").Append("</td>");
                }
                if (dr["pos"].ToString() != "")
                {
                    sb.Append("<td class='alignC'>").Append(dr["pos"]).Append("</td>");
                }
                else
                {
                    sb.Append("<td class='alignC'>").Append("</td>");
                }

                sb.Append("</tr>");
                i++;
            }
        }
        return sb.ToString() + "$$$" + recordCount;
    }
    /// <summary>
    /// 更新发布任务
    /// </summary>
    /// <param name="keywords"></param>
    /// <returns></returns>

    [AjaxMethod]
    public bool UpdatePublish(string keywords, long planid, long groupid, int acId, int mediaId, int match)
    {
        bool result = false;
        int rcnt = 0;
        //插入一条任务
        rcnt = DBkeyword.InsetToTask(4, "", 5, "准备执行添加关键词，请勿关闭......", mediaId);
        if (rcnt > 0)//插入成功
        {
            DataSet ds = DBkeyword.GetTaskIdBytasktype(4);
            int taskid = Convert.ToInt32(ds.Tables[0].Rows[0]["id"]);
            string[] arr_kword = keywords.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            List<string> list = new List<string>();
            foreach (string str in arr_kword)
            {
                StringBuilder sb = new StringBuilder();
                // FilterSpecial runs first and quotes are doubled after it. match 0 keeps the
                // keyword plain, 1 wraps it in double quotes and 2 in square brackets. For
                // example, abc with match 2 gives '[abc]',acId,planid,groupid,taskid. Any other
                // match leaves sb empty.
                string str_Filter = SafeCode.FilterSpecial(str).Replace("'", "''");
                if (match == 0)
                {
                    sb.Append("'" + str_Filter + "'").Append(",").Append(acId).Append(",").Append(planid).Append(",").Append(groupid).Append(",").Append(taskid);
                }
                if (match == 1)
                {
                    sb.Append("'" + '\"'+ str_Filter+ '\"'+ "'").Append(",").Append(acId).Append(",").Append(planid).Append(",").Append(groupid).Append(",").Append(taskid);
                }
                if (match == 2)
                {
                    sb.Append("'" + '[' + str_Filter+ ']' + "'").Append(",").Append(acId).Append(",").Append(planid).Append(",").Append(groupid).Append(",").Append(taskid);
                }
                
                list.Add("insert into t_publish_keyword(keyword,accountid,realcampaignid,realgroupid,taskid)" +
                                               "values(" + sb.ToString() + ")");
                
            }
           
           
            // The result is true only if every insert call succeeds and UpdateTask then changes at
            // least one row.
            result = KeywordDAL.InsertToPublis(list);
            if (result)
            {
                int cnt = DBkeyword.UpdateTask(taskid, 0, "准备执行关键词，请勿关闭...", "待执行");

                if (cnt > 0)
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
    /// <summary>
    /// 获取任务ID
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
   [AjaxMethod]
    public int TaskId(int type)
    {
        int taskid = 0;
        DataSet ds = DBkeyword.GetTaskIdBytasktype(type);
        // Uses the first row's id and throws if there is none of that type.
        taskid = Convert.ToInt32(ds.Tables[0].Rows[0]["id"]);
        return taskid;
    }
    /// <summary>
    /// 获取任务关键词
    /// </summary>
    /// <param name="taskid"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string Allwords(int taskid)
    {
        DataSet ds = KeywordDAL.GetKeywordForSt(taskid);
        StringBuilder sb = new StringBuilder();
        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                if (ds.Tables[0].Rows[i]["keyword"] != null || ds.Tables[0].Rows[i]["keyword"].ToString() != "")
                {
                    // Keywords are joined with "\n" and nothing follows the last one, so rows a
                    // and b give "a\nb".
                    if (i == ds.Tables[0].Rows.Count - 1)
                    {
                        sb.Append(ds.Tables[0].Rows[i]["keyword"]);
                    }
                    else
                    {
                        sb.Append(ds.Tables[0].Rows[i]["keyword"]).Append("\n");
                    }
                }
            }
        }
        return sb.ToString();
    }
    /// <summary>
    /// 将任务中筛选出来的关键词变成已选关键词
    /// </summary>
    /// <param name="str_keywords"></param>
    /// <param name="taskId"></param>
    /// <returns></returns>
    [AjaxMethod]
    public long[] E_KeywordsId(string str_keywords, int taskId)
    {
        // Builds a quoted list with quotes doubled, for example "a\nb'c" gives 'a','b''c',. The
        // trailing comma is removed before the query. Empty input returns an empty array without
        // querying.
        string[] arr = str_keywords.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
        StringBuilder sb = new StringBuilder();
        foreach (string arr_key in arr)
        {
            sb.Append("'").Append(arr_key.Replace("'", "''")).Append("'").Append(",");
        }
        if (sb.Length == 0)
        {
            return new long[0];
        }
        DataSet ds = KeywordDAL.E_KeywordId(sb.ToString().Remove(sb.ToString().LastIndexOf(","), 1), taskId);
        // One slot per returned row, each filled from that row's first column as a long.
        long[] keywds = new long[ds.Tables[0].Rows.Count];
        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
        {
            keywds[i] = Convert.ToInt64(ds.Tables[0].Rows[i][0]);
        }

        return keywds;
    }

}
