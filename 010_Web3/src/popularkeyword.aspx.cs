/*
 * Backs a popular-keyword query page through AjaxPro calls. The page queues a type-7 task with
 * ProcessTask, reads its id, state and status text through GetTaskId, GetState and ViewStatus, and
 * pages through the keyword counts it produced with DataTable. A separate set of calls searches
 * advertisers and returns a chosen one's name or URL. GetAddadhost stores the chosen advertiser in
 * session, and Page_Load reads it back into adId on the next request. The list methods return HTML
 * rows followed by "$$$" and a total count.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using DB.BU;
using AjaxPro;
using DB.Lib;

public class PopularKeyword : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    private List<DB.Common.JJB201005Account> _myaccountList;
    public List<DB.Common.JJB201005Account> myaccountList
    {
        get { return _myaccountList; }
        set { _myaccountList = value; }
    }

    public string adId = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Reads the advertiser stored by GetAddadhost, or an empty string if none has been
            // chosen.
            adId = Session["adhost"] == null ? "" : Session["adhost"].ToString();
            Utility.RegisterTypeForAjax(typeof(PopularKeyword));

            if (!IsPostBack)
            {
                myaccountList = DB.Common.DBUserInfo.GetMyAccountList();
            }
        }
        catch (Exception ex)
        {
            // Any load failure is logged and the page still renders, possibly without an account
            // list.
            DB.Common.LogInfo.WLlog(ex.ToString());
        }
    }

    [AjaxMethod]
    public string[] GetTask(int tasktype)
    {
        DataSet ds = DBkeyword.GetTaskIdBytasktype(tasktype);
        // The six slots stay null when there are no rows. With several rows, the last row's values
        // win.
        string[] result = new string[6];

        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                result[0] = dr["ID"].ToString();
                result[1] = dr["tasktype"].ToString();
                result[2] = dr["taskcontent"].ToString();
                result[3] = dr["state"].ToString();
                result[4] = dr["statestr"].ToString();
                result[5] = dr["mediaid"].ToString();
            }
        }

        return result;
    }

    [AjaxMethod]
    public string adhost(string strName, int pagesize, int pageindex)
    {
        int acc;
        DataSet ds = KeywordDAL.Getadhost(strName, pagesize, pageindex, out acc);
        // The total count for paging comes from the second table and replaces the out value.
        acc = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
        StringBuilder sb = new StringBuilder();
        int i = 0;

        if (ds.Tables[0].Rows.Count > 0 || ds.Tables[0] != null)
        {
            foreach (DataRow item in ds.Tables[0].Rows)
            {
                bool isEven = i % 2 == 0;
                sb.Append("<tr onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (isEven ? 0 : 1) + ")' ")
                    .Append(isEven ? " class='bgf8'" : "").Append(">");
                // An advertiser with a name is shown as "name(url)". One without a name is shown
                // by its URL alone. Both are HTML-encoded.
                if (item["name"].ToString() != "" && item["name"] != null)
                {
                    sb.Append("<td>").Append("<img src='../images/icon-add1.png'type='add' style='cursor: pointer;width:15px;height:15px' id='img_" + item["ID"] + "' onclick='addadhost(" + item["ID"] + ")' title='添加' alt='添加'/>").Append("&nbsp")
                        .Append("<span id='span_" + item["ID"] + "'>")
                        .Append(System.Web.HttpUtility.HtmlEncode(item["name"].ToString())).Append("(").Append(System.Web.HttpUtility.HtmlEncode(item["url"].ToString())).Append(")").Append("</span>").Append("</td>");
                }
                else
                {
                    sb.Append("<td>").Append("<img src='../images/icon-add1.png' type='add' style='cursor: pointer;width:15px;height:15px' id='img_" + item["ID"] + "' onclick='addadhost(" + item["ID"] + ")' title='添加' alt='添加'/>").Append("&nbsp")
                        .Append("<span id='span_" + item["ID"] + "'>")
                        .Append(System.Web.HttpUtility.HtmlEncode(item["url"].ToString())).Append("</span>").Append("</td>");
                }
                sb.Append("</tr>");
                i++;
            }
        }
        else
        {
            sb.Append("<tr>").Append("<td>").Append("无广告主数据").Append("</td>").Append("</tr>");
        }
        return sb.ToString() + "$$$" + acc;
    }

    [AjaxMethod]
    public string Returnadhost(int Id)
    {
        DataSet ds = KeywordDAL.GetadhostById(Id);
        string url = "";
        if (ds.Tables[0].Rows.Count > 0 || ds!=null)
        {
            foreach (DataRow item in ds.Tables[0].Rows)
            {
                if (item["name"] != null && item["name"].ToString() != "")
                {
                    // Names longer than 32 characters are shortened by cutStr with a limit of 12
                    // and a "..." suffix. Shorter names are used whole.
                    if(item["name"].ToString().Length>32)
                        url = DB.Common.SubStrBeautiful.cutStr(item["name"].ToString() , 12, "...");
                    else
                        url = item["name"].ToString();
                }
                else
                {
                    // If the name is empty, the URL is used. With several rows, the last row
                    // decides.
                    url = item["url"].ToString();
                }
            }
        }
        return url;
    }

    [AjaxMethod]
    public string ReturnadhostUrl(int Id)
    {
        DataSet ds = KeywordDAL.GetadhostById(Id);
        string url = "";
        if (ds.Tables[0].Rows.Count > 0 || ds != null)
        {
            foreach (DataRow item in ds.Tables[0].Rows)
            {
                // Returns the URL of the last row, or an empty string when there are none.
                url = item["url"].ToString();
            }
        }
        return url;
    }

    [AjaxMethod]
    public int ProcessTask(string content, int acId, int searchId)
    {
        // Drops the last character of content, for example a trailing separator in "a,b," giving
        // "a,b". Empty content makes Remove throw.
        content = content.Remove(content.Length - 1, 1);
        // Queues a type-7 task with a waiting message as its initial status text.
        int num = DBkeyword.InsetToTask(7, content, 0, "正在查询您需要的数据，请等待...", searchId);
        int taskidjjb = 0;
        if (num > 0)
        {
            DataSet ds = DBkeyword.GetTaskIdBytasktype(7);

            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                // The id sent back is that of the first type-7 task row. It is 0 if the insert
                // failed or no row was found.
                taskidjjb = Convert.ToInt32(ds.Tables[0].Rows[0]["id"]);
            }
        }
        return taskidjjb;
    }

    [AjaxMethod]
    public string ViewStatus(int tasktype)
    {
        string statestr = "";
        // Returns the status text of the first row for the task type, or an empty string.
        DataSet ds = DBkeyword.GetStateStr(tasktype);
        if (ds.Tables[0].Rows.Count > 0)
        {
            statestr = ds.Tables[0].Rows[0]["statestr"].ToString();
        }
        return statestr;
    }

    [AjaxMethod]
    public int GetState(int taskid)
    {
        DataSet ds = DBkeyword.GetTaskType(taskid, 7);
        // Reads the first row unchecked, so a task with no row throws.
        return Convert.ToInt32(ds.Tables[0].Rows[0]["state"]);
    }

    [AjaxMethod]
    public int GetTaskId()
    {
        DataSet ds = DBkeyword.GetTaskIdBytasktype(7);
        // Same pattern as GetState: the first type-7 row's id, throwing when there is none.
        return Convert.ToInt32(ds.Tables[0].Rows[0]["id"]);
    }

    [AjaxMethod]
    public int DeleteTask(int taskId)
    {
        return DBkeyword.DeleteTask(taskId);
    }

    [AjaxMethod]
    public string DataTable(int taskId, int pageSize, int pageIndex, int count)
    {
        int acc;
        DataSet ds = KeywordDAL.GetKeywordCount(taskId, pageSize, pageIndex, count, out acc);
        acc = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
        StringBuilder sb = new StringBuilder();
        // With no data, a single row spanning all four columns shows the empty message.
        if (acc == 0 || ds == null || ds.Tables[0].Rows.Count <= 0)
        {
            sb.Append("<tr>").Append("<td style='text-align:center' colspan='4'>").Append("无查询数据").Append("</td>").Append("</tr>");
        }
        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            int j = 0;
            int z = 0;
            foreach (DataRow item in ds.Tables[0].Rows)
            {
                bool isEven = j % 2 == 0;
                if (z % 2 == 0)
                {
                    sb.Append("<tr onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (isEven ? 0 : 1) + ")' ")
                       .Append(isEven ? " class='bgf8'" : "").Append(">");
                }
                sb.Append("<td >").Append(System.Web.HttpUtility.HtmlEncode(item["keyword"].ToString())).Append("</td>");
                sb.Append("<td class='alignC'>").Append(item["sum"]).Append("</td>");
                z++;
                if (z % 2 == 0)
                {
                    sb.Append("</tr>");
                    j++;
                }
                // When the row count is odd, the last row is padded with one empty pair and
                // closed. For example, 5 rows produce (1,2), (3,4) and (5, blank).
                if (z == ds.Tables[0].Rows.Count && z % 2 != 0)
                {
                    for (int i = z % 2; i > 0; i--)
                    {
                        sb.Append("<td>").Append("</td>");
                        sb.Append("<td>").Append("</td>");
                    }
                    sb.Append("</tr>");
                    j++;
                }
            }
        }
        return sb.ToString() + "$$$" + acc;
    }

    /// <summary>
    /// ReadWrite session access is declared so this AjaxPro call can write to Session.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public void GetAddadhost(string valueStr)
    {
        Session["adhost"] = valueStr;
    }
}
