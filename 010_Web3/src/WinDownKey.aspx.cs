/*
 * Exposes two AjaxPro methods that a client window calls while account data is synchronized.
 * GetPlanList downloads an account's plan list and renders it as checkboxes, and GetData downloads
 * keyword data for the whole account or for chosen plans. Each reply is a status code, the
 * separator $$$, then a message or HTML: 0 for failure, 1 for done and 2 for still downloading, so
 * the caller repeats the call on 2. GetData resets UserCatch.Instance when a download has finished
 * or failed.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ServerStart;
using DB.Common;
using DB.BU;
/// <summary>
/// 同步关键词数据
/// </summary>
public class WinDownKey : System.Web.UI.Page
{
    protected HtmlForm form1;
    /// <summary>
    /// userMod is read from the cache when the page object is constructed, which happens before
    /// Page_Load.
    /// </summary>
    public HtUserMod userMod = UserCatch.Instance.GetUser();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registering the type lets client script call the AjaxMethod members of this class.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(WinDownKey));
    }
    [AjaxPro.AjaxMethod]
    public string GetData(int ac, int isfirst, int isPlan, long[] myplanids, string costDt)
    {
        downLoadStatusInfo info;
        // When isPlan is 1, only the plans in myplanids are downloaded and costDt is passed on;
        // otherwise the whole account is fetched and both arguments are ignored.
        if (isPlan == 1)
        {
            info = DBUserInfo.DownLatestPlanSubData(ac, myplanids, isfirst==1?true:false, costDt);
        }
        else
        {
            info = DBUserInfo.DownLatestData(ac, isfirst == 1 ? true : false);
        }
        if (info == null)
        {
            return "0$$$出现异常！";
        }
        else if (info.status == downLoadStatus.下载完成)
        {
            // Reset runs only once the download has ended, here and in the failure branch, and not
            // while 2 is returned.
            UserCatch.Instance.Reset();
            return "1$$$" + info.errorInfo;
        }
        else if (info.status == downLoadStatus.下载中)
        {
            return "2$$$" + info.errorInfo;
        }
        else
        {
            UserCatch.Instance.Reset();
            if (string.IsNullOrEmpty(info.errorInfo))
            {
                return "0$$$出现错误！";
            }
            else
            {
                string o = "0$$$" + info.errorInfo + "<br/>请关闭本窗口重新点击同步数据！";
                return o;
            }
        }
    }
    [AjaxPro.AjaxMethod]
    public string GetPlanList(int ac, int isfirst)
    {
        downLoadStatusInfo info = DBUserInfo.DownLatestPlanListData(ac,isfirst);
        if (info.status == downLoadStatus.下载失败)
        {
            return "0$$$下载推广计划出现异常！" + info.errorInfo + " 请关闭本窗口重新点击同步数据！";
        }
        else if (info.status == downLoadStatus.下载中)
        {
            return "2$$$";
        }
        else
        {
            // This point is reached when the plan list download is neither failed nor still in
            // progress, and the list is then read from the database for the account.
            DataSet ds = DBkeyword.GetPlanList(ac);
            if (ds == null || ds.Tables[0].Rows.Count == 0)
            {
                return "1$$$该账户下暂无数据";
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("1$$$");
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Plans with status 暂停推广 get a disabled checkbox marked myd='1'; every other
                    // plan gets a selectable checkbox marked myd='0'. Both use realid as the
                    // value.
                    if(dr["status"].ToString()=="暂停推广")
                    {
                        sb.Append("<input disabled='disabled' myd='1' style='margin:0px;padding-right:5px;' type='checkbox' name='planSelect' value='" + dr["realid"] + "'/>" + dr["aname"] + "（暂停推广）<br/>");  
                    }
                    else
                    {
                        sb.Append("<input  type='checkbox' myd='0' style='margin:0px;padding-right:5px;' name='planSelect' value='" + dr["realid"] + "'/>" + dr["aname"] + "<br/>");
                    }
                }
                return sb.ToString();
            }
        }
    }
}
