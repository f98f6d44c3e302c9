/*
 * Serves a keyword-comparison page whose work happens in AjaxPro calls from client script. The
 * client picks an advertiser through the paged adhost list and Returnadhost, then queues a type-6
 * task with ProcessTask. It polls GetState and ViewStatus while the task runs, then fetches the
 * resulting keywords, split into three categories, through GetKeywordT1 to GetKeywordT3. The list
 * methods return HTML table rows followed by "$$$" and a total count, so one string carries both
 * rows and paging data. When a task yields no keywords, t_a_vs_b supplies the message shown in
 * their place.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using DB.Common;
using System.Text;
using DB.BU;

public class Comparekeyword : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    public string adid = string.Empty;


    public List<DB.Common.JJB201005Account> myaccountList { get; set; }
    protected void Page_Load(object sender, EventArgs e)
    {

        // Registers the page type so that every method marked AjaxMethod can be called from client
        // script.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(Comparekeyword));
        if (!IsPostBack)
        {
            // The account list is loaded only on the first request; on postbacks myaccountList
            // stays null.
            myaccountList = DBUserInfo.GetMyAccountList();
        }
        //广告主id
        if (!string.IsNullOrEmpty(Request.QueryString["adid"]))
        {
            // adid is replaced only when the query value is present and nonempty; otherwise it
            // stays an empty string.
            adid = Request.QueryString["adid"];
        }        
    }

    #region 此方法为获取

    /// <summary>
    /// 根据任务类型获取任务信息
    /// </summary>
    /// <param name="tasktype"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod()]
    public string[] GetTask(int tasktype)
    {
        DataSet ds = DBkeyword.GetTaskIdBytasktype(tasktype);
        // Six slots in column order: id, type, content, state, state text and media id. If no row
        // matches, every slot stays null; with several rows, the last one overwrites the earlier
        // ones.
        string[] arrResult = new string[6];
        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                arrResult[0] = dr["ID"].ToString();
                arrResult[1] = dr["tasktype"].ToString();
                arrResult[2] = dr["taskcontent"].ToString();
                arrResult[3] = dr["state"].ToString();
                arrResult[4] = dr["statestr"].ToString();
                arrResult[5] = dr["mediaid"].ToString();
            }
        }
        return arrResult;
    }

    /// <summary>
    /// 获取相关广告主数据
    /// </summary>
    /// <param name="strName">广告主名称或网址关键字</param>
    /// <param name="pagesize">每页显示行数</param>
    /// <param name="pageindex">页码</param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod()]
    public string adhost(string strName, int pagesize, int pageindex)
    {
        int total;
        DataSet ds = KeywordDAL.Getadhost(strName, pagesize, pageindex, out total);
        // The total is taken from the first cell of the second table the query returns, and it is
        // what the result carries after $$$.
        total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
        StringBuilder strBuilder = new StringBuilder();

        int num = 0;
        if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Rows 0, 2, 4 and so on get the bgf8 class, and the same flag tells changecolor
                // which background to restore on mouse-out.
                bool isOdd = (num % 2 == 0);
                strBuilder.Append("<tr onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (isOdd ? 0 : 1) + ")' ")
                         .Append(isOdd ? " class='bgf8'" : "")
                         .Append(">");
                //td中显示数据
                if (dr["name"].ToString() != "" && dr["name"] != null)
                {
                    // A named advertiser shows as name(url), both HTML-encoded; the icon and span
                    // ids and the addadhost call all carry the row ID.
                    strBuilder.Append("<td>")
                         .Append("<img src='../images/icon-add1.png' type='add' style='cursor: pointer;width:15px;height:15px' id='img_" + dr["ID"] + "' onclick='addadhost(" + dr["ID"] + ")' title='添加' alt='添加'/>").Append("&nbsp")
                         .Append("<span id='span_" + dr["ID"] + "'>").Append(HttpUtility.HtmlEncode(dr["name"].ToString()))
                         .Append("(").Append(HttpUtility.HtmlEncode(dr["url"].ToString())).Append(")").Append("</span>")
                         .Append("</td>");
                }
                else
                {
                    // Without a name, only the encoded url is shown.
                    strBuilder.Append("<td>")
                         .Append("<img src='../images/icon-add1.png' type='add' style='cursor: pointer;width:15px;height:15px' id='img_" + dr["ID"] + "' onclick='addadhost(" + dr["ID"] + ")' title='添加' alt='添加'/>").Append("&nbsp")
                         .Append("<span id='span_" + dr["ID"] + "'>").Append(HttpUtility.HtmlEncode(dr["url"].ToString()))
                         .Append("</span>")
                         .Append("</td>");
                }
                strBuilder.Append("</tr>");
                num++;
            }
        }
        else
        {
            // An empty page yields one message row, still followed by $$$ and the total.
            strBuilder.Append("<tr>")
                      .Append("<td>")
                      .Append("无广告主数据")
                      .Append("</td>")
                      .Append("</tr>");
        }
        // Rows and total are joined by $$$ into one string.
        return strBuilder.ToString() + "$$$" + total;
    }

    /// <summary>
    /// 返回相应广告主
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod()]
    public string Returnadhost(int Id)
    {
        DataSet dts = KeywordDAL.GetadhostById(Id);
        string adValue = "";
        if (dts.Tables[0].Rows.Count > 0 || dts != null)
        {
            foreach (DataRow dr in dts.Tables[0].Rows)
            {
                if (dr["name"] != null && dr["name"].ToString() != "")
                {
                    if (dr["name"].ToString().Length > 64)
                    {
                        // Names longer than 64 characters are passed through cutStr with "..." as
                        // the suffix, and the url goes through cutStr as well.
                        adValue =  DB.Common.SubStrBeautiful.cutStr(dr["name"].ToString(), dr["name"].ToString().Length - 1, "...") + "(" + DB.Common.SubStrBeautiful.cutStr(dr["url"].ToString(), dr["url"].ToString().Length, "...") + ")";
                    }
                    else
                    {
                        adValue = dr["name"].ToString() + "(" + dr["url"].ToString() + ")";
                    }
                }
                else
                {
                    // Rows without a name return the url alone. With several rows the last one
                    // wins, and no rows give an empty string.
                    adValue = dr["url"].ToString();
                }
            }
        }
        return adValue;
    }
    /// <summary>
    /// 添加任务
    /// </summary>
    /// <param name="taskcontent">任务内容--待处理的网址</param>
    /// <param name="accountId">账户ID</param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod()]
    public int ProcessTask(string taskcontent,int accountId)
    {
        // The task is tied to the media id looked up for the given account.
        int mediaId = DBkeyword.GetMediaId(accountId);
        // Inserts a type-6 task with state 0 and a waiting message; a positive result counts as
        // success.
        int intResult = DBkeyword.InsetToTask(6, taskcontent, 0, "正在查询您需要的数据，请等待...",mediaId);
        int taskId = 0;
        if (intResult > 0)
        {
            // The new task's id is taken from the first row returned for type 6, and 0 is returned
            // when the insert fails or no row comes back.
            DataSet ds = DBkeyword.GetTaskIdBytasktype(6);
            if (ds!=null&&ds.Tables[0].Rows.Count>0)
            {
                taskId = Convert.ToInt32(ds.Tables[0].Rows[0]["id"]);
            }  
        }
        return taskId;
    }

    [AjaxPro.AjaxMethod()]
    public int GetState(int taskid)
    {
        DataSet ds = DBkeyword.GetTaskType(taskid, 6);
        // Reads the state of the first row for this task id and type 6, so the query must return
        // at least one row.
        return Convert.ToInt32(ds.Tables[0].Rows[0]["state"]);
    }

    /// <summary>
    /// 显示进行到哪一步了
    /// </summary>
    /// <param name="tasktype"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod()]
    public string ViewStatus(int tasktype)
    {
        string strStateStr = "";
        DataSet ds = DBkeyword.GetStateStr(tasktype);
        // When no row is returned, the status text is empty.
        if (ds.Tables[0].Rows.Count > 0)
        {
            strStateStr = ds.Tables[0].Rows[0]["statestr"].ToString();
        }
        return strStateStr;
    }

    /// <summary>
    /// 删除任务
    /// </summary>
    /// <param name="taskId"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod()]
    public int DeleteTask(int taskId)
    {
        return DBkeyword.DeleteTask(taskId);
    }

    /// <summary>
    /// 获取任务ID
    /// </summary>
    /// <returns></returns>
    [AjaxPro.AjaxMethod()]
    public int GetTaskId()
    {
        DataSet ds = DBkeyword.GetTaskIdBytasktype(6);
        // Same lookup as in ProcessTask, the id of the first type-6 row, and it needs at least one
        // row.
        return Convert.ToInt32(ds.Tables[0].Rows[0]["id"]);        
    }
    #endregion

    /// <summary>
    /// 根据任务ID taskId,类型-t1,分页pageSize,页码pageIndex 查询相关keyword
    /// </summary>
    /// <param name="taskid"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod()]
    public string GetKeywordT1(int taskid, int pageSize, int pageIndex)
    {
        int total;
        // Type 1 selects the first keyword category; GetKeywordT2 and GetKeywordT3 differ only by
        // passing 2 and 3.
        DataSet ds = KeywordDAL.GetKeywordByTaskId(taskid, 1, pageSize, pageIndex, out total);
        total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);

        StringBuilder strBuilder = new StringBuilder();

        // With no keywords, one row spanning all four columns shows the reason given by t_a_vs_b.
        if (total == 0 || ds == null || ds.Tables[0].Rows.Count <= 0)
        {
            string a_vs_b4 = t_a_vs_b(taskid.ToString());

            strBuilder.Append("<tr>")
                      .Append("<td style='text-align:center' colspan='4'>")
                      .Append(a_vs_b4).Append("</td>")
                      .Append("</tr>");
        }

        if (ds!=null||ds.Tables[0].Rows.Count>0)
        {
            int num = 0;
            int cnt = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // num counts finished table rows, so stripes alternate per four-keyword row, not
                // per keyword.
                bool isOdd = (num % 2 == 0);
                // A new row opens before keywords 0, 4, 8 and so on, and it closes after every
                // fourth keyword.
                if (cnt%4==0)
                {
                    strBuilder.Append("<tr onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (isOdd ? 0 : 1) + ")' ")
                         .Append(isOdd ? " class='bgf8'" : "")
                         .Append(">");
                }
                strBuilder.Append("<td>").Append(HttpUtility.HtmlEncode(dr["keyword"].ToString())).Append("</td>");
                cnt++;
                if (cnt%4==0)
                {
                    strBuilder.Append("</tr>");
                    num++;
                }
                // The last partial row is padded with empty cells: 10 keywords give rows of 4, 4
                // and 2, and the third row gets 2 blank cells.
                if (cnt==ds.Tables[0].Rows.Count&&cnt%4!=0)
                {
                    for (int i=1;i<=(4-cnt%4);i++)
                    strBuilder.Append("<td>").Append("</td>");
                    strBuilder.Append("</tr>");
                    num++;
                }
            }
        }
        // Same rows-$$$-total format as adhost.
        return strBuilder.ToString()+"$$$"+total;
    }

    [AjaxPro.AjaxMethod()]
    public string GetKeywordT2(int taskid, int pageSize, int pageIndex)
    {
        int total;
        // Same four-column layout as GetKeywordT1, with keyword type 2.
        DataSet ds = KeywordDAL.GetKeywordByTaskId(taskid, 2, pageSize, pageIndex, out total);
        total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);

        StringBuilder strBuilder = new StringBuilder();

        if (total == 0 || ds == null || ds.Tables[0].Rows.Count <= 0)
        {
            string a_vs_b4 = t_a_vs_b(taskid.ToString());

            strBuilder.Append("<tr>")
                      .Append("<td style='text-align:center' colspan='4'>")
                      .Append(a_vs_b4).Append("</td>")
                      .Append("</tr>");
        }

        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            int num = 0;
            int cnt = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                bool isOdd = (num % 2 == 0);
                if (cnt % 4 == 0)
                {
                    strBuilder.Append("<tr onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (isOdd ? 0 : 1) + ")' ")
                         .Append(isOdd ? " class='bgf8'" : "")
                         .Append(">");
                }
                strBuilder.Append("<td>").Append(HttpUtility.HtmlEncode(dr["keyword"].ToString())).Append("</td>");
                cnt++;
                if (cnt % 4 == 0)
                {
                    strBuilder.Append("</tr>");
                    num++;
                }
                if (cnt == ds.Tables[0].Rows.Count&&cnt % 4 != 0)
                {
                    for (int i = 1; i <= (4 - cnt % 4); i++)
                        strBuilder.Append("<td>").Append("</td>");
                    strBuilder.Append("</tr>");
                    num++;
                }
            }
        }
        return strBuilder.ToString() + "$$$" + total;
    }

    [AjaxPro.AjaxMethod()]
    public string GetKeywordT3(int taskid, int pageSize, int pageIndex)
    {
        int total;
        // Same four-column layout as GetKeywordT1, with keyword type 3.
        DataSet ds = KeywordDAL.GetKeywordByTaskId(taskid, 3, pageSize, pageIndex, out total);
        total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);

        StringBuilder strBuilder = new StringBuilder();

        if (total == 0 || ds == null || ds.Tables[0].Rows.Count <= 0)
        {
            string a_vs_b4 = t_a_vs_b(taskid.ToString());

            strBuilder.Append("<tr>")
                      .Append("<td style='text-align:center' colspan='4'>")
                      .Append(a_vs_b4).Append("</td>")
                      .Append("</tr>");
        }

        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            int num = 0;
            int cnt = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                bool isOdd = (num % 2 == 0);
                if (cnt % 4 == 0)
                {
                    strBuilder.Append("<tr onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (isOdd ? 0 : 1) + ")' ")
                         .Append(isOdd ? " class='bgf8'" : "")
                         .Append(">");
                }
                strBuilder.Append("<td>").Append(HttpUtility.HtmlEncode(dr["keyword"].ToString())).Append("</td>");
                cnt++;
                if (cnt % 4 == 0)
                {
                    strBuilder.Append("</tr>");
                    num++;
                }
                if (cnt == ds.Tables[0].Rows.Count&&cnt % 4 != 0)
                {
                    for (int i = 1; i <= (4 - cnt % 4); i++)
                        strBuilder.Append("<td>").Append("</td>");
                    strBuilder.Append("</tr>");
                    num++;
                }
            }
        }
        return strBuilder.ToString() + "$$$" + total;
    }

    /// <summary>
    /// Gives the reason for an empty keyword result: the default no-data text, unless the first
    /// cell of the first row returned for the task equals -100, which selects the protected-data
    /// message.
    /// </summary>
    public string t_a_vs_b(string taskid) //查询无数据原因
    {
        string strMessage = "无查询数据";
        try
        {
            DataSet dt_avb = KeywordDAL.t_a_vs_b(taskid);
            if (dt_avb != null)
            {
                if (dt_avb.Tables[0].Rows.Count > 0)
                {
                    if (int.Parse(dt_avb.Tables[0].Rows[0][0].ToString()) == (-100))
                    {
                        strMessage = "该客户已购买本公司产品，数据受到保护";
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure in the lookup or the parse is logged, and the default message is
            // returned.
            LogInfo.WLlog(ex.Message);
            strMessage = "无查询数据";
        }
        return strMessage;

    }

}
