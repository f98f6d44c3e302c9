/*
 * Exports the signed-in user's consumption records as a spreadsheet download, and offers Ajax
 * methods that return those records as table rows, update account URLs and read a bind state.
 * Page_Load runs the export only when the posted form has both out_userID and out; it then writes
 * the file and ends the response. Otherwise it registers the class with AjaxPro so that the page's
 * script can call the methods marked AjaxMethod. The export and getAcountDate build the same four
 * cells per record from ServerInfo.Getxsy5.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DB.BU;
using DB.Common;
using DB.Lib;
using AjaxPro;
using System.Text;

public class ChangePwd : System.Web.UI.Page
{
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            //导出数据
            if (!string.IsNullOrEmpty(Request.Form["out_userID"]) && !string.IsNullOrEmpty(Request["out"]))
            {
                Response.Clear();
                // only the signed-in user's own records are asked for
                AcountDataDetail da = Request.Form["out_userID"] == Web3._0.Code.share.GetUserID().ToString() ? ServerInfo.Getxsy5(Request.Form["out_userID"].ToString(), "0") : new AcountDataDetail();
                // Only a resultValue of "1" leads to a file. Any other value, or an empty list,
                // writes the same no-data text.
                if (da.result.resultValue == "1")
                {
                    if(da.ConsumptionList.Count >0)
                    {
                        StringBuilder oi = new StringBuilder();
                        oi.Append("<table><tr><td>日期</td><td>消费(元)</td><td>账户</td><td>账户类型</td>");
                        int aaa;
                        foreach (ConsumptionDetail ss in da.ConsumptionList)
                        {
                            oi.Append("<tr>");
                            oi.Append("<td>").Append(ss.dt).Append("</td>");
                            oi.Append("<td>").Append(ss.cost).Append("</td>");
                            oi.Append("<td>").Append(ss.account).Append("</td>");
                            // A non-numeric engine id throws here. The catch below takes it, and
                            // the page then loads normally without writing a file.
                            aaa = int.Parse(ss.searchengineid);
                            // For the value 2014, the enum name is shown without its first
                            // character. Every other value shows its enum name unchanged.
                            oi.Append("<td>").Append(aaa == 2014 ? ((SearchEngin)aaa).ToString().Substring(1) : ((SearchEngin)aaa).ToString()).Append("</td>");
                            oi.Append("</tr>");
                        }
                        oi.Append("</tr></table>");

                        // The meta tag comes before the table so that the program opening the file
                        // reads the text as UTF-8.
                        Response.Write("<META http-equiv=Content-Type content='text/html; charset=utf-8'>");
                        // This header and the content type make the browser treat the HTML table
                        // as an .xls file named FileName.xls.
                        Response.AddHeader("content-disposition", "inline;filename=FileName.xls");
                        Response.ContentType = "application/vnd.xls";
                        Response.Charset = "utf-8";
                        Response.Write(oi);
                    }
                    else
                    {
                        Response.Write("没有数据导出");
                    }
                }
                else
                {
                    Response.Write("没有数据导出");
                }
                Response.End();
                return;
            }
        }
        catch (Exception ce)
        {
        }
        Utility.RegisterTypeForAjax(typeof(ChangePwd));
    }

    [AjaxPro.AjaxMethod]
    public bool ChangePassword(int acId, string url, string jturl, int newoldflag)
    {
        // Every space is removed from both URLs before they are passed, with the account id and
        // flag, to DBUserInfo.UpdateUrl, whose result is returned.
        return DBUserInfo.UpdateUrl(acId, url.Replace(" ", ""), jturl.Replace(" ", ""), newoldflag);
    }
    /// <summary>
    /// 获取交易记录
    /// </summary>
    [AjaxPro.AjaxMethod]
    public string getAcountDate(string userid,string dt)
    {
        try
        {
            AcountDataDetail aad = userid == Web3._0.Code.share.GetUserID().ToString() ? ServerInfo.Getxsy5(userid, dt) : new AcountDataDetail();
            if (aad.result.resultValue == "1")
            {
                if(aad.ConsumptionList.Count>0)
                { 
                    StringBuilder sbtr = new StringBuilder();
                    int aaa;
                    foreach(ConsumptionDetail oo in aad.ConsumptionList)
                    {
                        sbtr.Append("<tr>");
                        sbtr.Append("<td>").Append(oo.dt).Append("</td>");
                        sbtr.Append("<td>").Append(oo.cost).Append("</td>");
                        sbtr.Append("<td>").Append(oo.account).Append("</td>");
                        aaa=int.Parse(oo.searchengineid);
                        sbtr.Append("<td>").Append(aaa == 2014 ? ((SearchEngin)aaa).ToString().Substring(1) : ((SearchEngin)aaa).ToString()).Append("</td>");
                        sbtr.Append("</tr>");
                    }
                    // Only the row markup is returned, with no table element, so the caller has to
                    // place the rows inside its own table.
                    return sbtr.ToString();
                }
                else
                {
                    // An empty list becomes a no-data message, which is returned through resultMsg
                    // below.
                    aad.result.resultMsg = "没有查询到数据";
                }
            }
            return aad.result.resultMsg;
        }
        catch (Exception ex)
        {
            LogInfo.WLlog(ex.Message);
            return "读取异常";
        }
    }
    /// <summary>
    /// 获取商桥是否绑定状态
    /// </summary>
    [AjaxPro.AjaxMethod]
    public string GetShangQiaostatus(string acid)
    {
        try
        {
            DataSet ds = DBUserInfo.GetShangQiaoBindStatus(acid);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row's bindstate is read. "-1" means no row was found, and "-2"
                // means an exception was logged.
                return ds.Tables[0].Rows[0]["bindstate"].ToString();
            }
            return "-1";
        }
        catch (Exception ex)
        {
            LogInfo.WLlog(ex.Message);
            return "-2";
        }
    }
}
