/*
 * Exports click details or answers AjaxPro calls, depending on the request. When a POST carries
 * all four out_ form fields, it fetches click detail JSON from pmcSystem, turns it into
 * PmcDataList and builds an HTML table. That table is sent with a spreadsheet content type and
 * filename, so the browser treats it as an Excel download, and the response then ends. Otherwise
 * it registers the class with AjaxPro, so client script can call the AjaxMethod members. Each of
 * those members passes the cached user's id and token plus the posted string to pmcSystem and
 * returns its text.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using ServerStart;
using System.Data.SqlClient;
using DB;
using System.IO;
using IxnoFen;
using Newtonsoft.Json;

namespace Web3._0.PreventMaliciousclicks
{
    public class pmcClickDetail : System.Web.UI.Page
    {
        protected Top top;
        /// <summary>
        /// Read from UserCatch when the page instance is built, so every Ajax method in one request
        /// uses the same Userid and ToKen.
        /// </summary>
        public HtUserMod userMod = UserCatch.Instance.GetUser();
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // All four fields must be non-empty to export; if any is missing the page falls
                // through to the Ajax registration instead.
                if (!string.IsNullOrEmpty(Request.Form["out_token"])
                    && !string.IsNullOrEmpty(Request.Form["out_userID"])
                    && !string.IsNullOrEmpty(Request.Form["out_un"])
                    && !string.IsNullOrEmpty(Request.Form["out_se"]))
                {
                    string un = Request.Form["out_un"].ToString();
                    string se = Request.Form["out_se"].ToString();
                    string token = Request.Form["out_token"].ToString();
                    // The export takes its user id and token from the form fields, not from
                    // userMod.
                    string userid = Request.Form["out_userID"].ToString();
                    PmcDataList outpmc = null;
                    // Only se equal to "6" selects the custom query; every other value, known or
                    // not, uses the standard one.
                    if (se == "6")
                    {
                        outpmc = CustomOutPmc(un, token, userid);
                    }
                    else
                    {
                        outpmc = GetOutPmc(un, token, userid);
                    }

                    // Clearing the buffer keeps earlier page output out of the downloaded file.
                    Response.Clear();

                    // A null result, a state other than "0", a null list and an empty list each
                    // end in the same plain no-data message.
                    if (outpmc != null)
                    {
                        if (outpmc.state == "0")
                        {
                            if (outpmc.list != null)
                            {
                                if (outpmc.list.Count > 0)
                                {
                                    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                                    stringBuilder.Append("<table width='100%' border='0' cellspacing='0'");
                                    stringBuilder.Append("cellpadding='0' class='new-tbl-b'><tr><th width='15%'>关键词</th>");
                                    stringBuilder.Append("<th width='10%'>访问页</th><th width='9%'>访客</th><th width='5%'>IP</th><th>地域</th><th>设备分析</th><th width='10%'>点击时间</th><th width='4%'>搜索来源</th><th width='8%'>级别</th><th width='10%'  align='center'>状态</th></tr>");
                                    foreach (PmcDataInfo pcmdata in outpmc.list)
                                    {
                                        stringBuilder.Append("<tr>");
                                        stringBuilder.Append("<td>" + pcmdata.keyword + "</td>");
                                        stringBuilder.Append("<td>" + pcmdata.pageurl + "</td>");
                                        stringBuilder.Append("<td>" + pcmdata.visitor + "</td><td width='9%'>" + pcmdata.ip + "</td>");
                                        // ismobile "1" gives the mobile label; any other value,
                                        // including null, gives the computer label.
                                        stringBuilder.Append("<td>" + pcmdata.loc + "</td><td width='9%'>" + (pcmdata.ismobile == "1" ? "移动设备" : "计算机") + "</td>");//移动设备(1) 计算机(0)
                                        stringBuilder.Append("<td>" + pcmdata.dt + "</td>");

                                        // doresult "-1" replaces the source cell with the
                                        // whitelist-filtered label; for example a row with
                                        // doresult "-1" and src "baidu" shows the label, not
                                        // "baidu".
                                        if (pcmdata.doresult == "-1")
                                        {
                                            stringBuilder.Append("<td>被白名单过滤</td>"); //被白名单过滤
                                        }
                                        else
                                        {
                                            stringBuilder.Append("<td>" + pcmdata.src + "</td>");
                                        }

                                        // levels "1" to "4" map to low, medium, high and cloud
                                        // protection; anything else, such as "0" or null, shows
                                        // the no-anomaly label.
                                        stringBuilder.Append("<td>" + (pcmdata.levels == "1" ? "低级" : (pcmdata.levels == "2" ? "中级" : (pcmdata.levels == "3" ? "高级" : (pcmdata.levels == "4" ? "云防护" : "无异常")))) + "</td>");
                                        // iptype "0" means whitelisted and "1" blacklisted; other
                                        // values show no anomaly.
                                        stringBuilder.Append("<td>" + (pcmdata.iptype == "0" ? "已加白名单" : (pcmdata.iptype == "1" ? "已加黑名单" : "无异常")) + "</td>");
                                        stringBuilder.Append("</tr>");
                                    }
                                    stringBuilder.Append("</table>");

                                    // The meta tag and utf-8 charset keep the Chinese labels
                                    // readable when the spreadsheet program opens the HTML.
                                    Response.Write("<META http-equiv=Content-Type content='text/html; charset=utf-8'>");
                                    Response.AddHeader("content-disposition", "inline;filename=FileName.xls");
                                    Response.ContentType = "application/vnd.ms-excel";
                                    Response.Charset = "utf-8";

                                    Response.Write(stringBuilder);
                                }
                                else
                                {
                                    Response.Write("没有数据可以导出!");
                                }
                            }
                            else
                            {
                                Response.Write("没有数据可以导出!");
                            }
                        }
                        else
                        {
                            Response.Write("没有数据可以导出!");
                        }

                    }
                    else
                    {
                        Response.Write("没有数据可以导出!");
                    }

                    // Ending here means the Ajax registration below runs only when the export
                    // fields are absent.
                    Response.End();
                    return;
                }
            }
            catch
            {
                // Any exception, such as malformed JSON from the service, ends the request
                // silently without registering Ajax.
                return;
            }

            // Registration must happen on normal page loads so the client-side proxies for the
            // AjaxMethod members exist.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(pmcClickDetail));
        }

        [AjaxPro.AjaxMethod]
        public string GetPmcDetailInfo(string strpost)
        {
            // Angle brackets are escaped so the client receives the service text as text, not
            // markup.
            return DB.BU.pmcSystem.GetClickDetailInfo(userMod.Userid, userMod.ToKen, strpost).Replace("<", "&lt;").Replace(">", "&gt;");
        }


        [AjaxPro.AjaxMethod]
        public string AddIPToWhiteList(string strpost)
        {
            // Returned unescaped, unlike the detail lookups.
            return DB.BU.pmcSystem.AddIPToWhiteList(userMod.Userid, userMod.ToKen, strpost);
        }

        [AjaxPro.AjaxMethod]
        public string NewGetPmcDetailInfo(string strpost)
        {
            // Newlines and carriage returns are also stripped, so the result is one line.
            return DB.BU.pmcSystem.NewGetClickDetailInfo(userMod.Userid, userMod.ToKen, strpost).Replace("<", "&lt;").Replace(">", "&gt;").Replace("\n", "").Replace("\r", "");
        }
        [AjaxPro.AjaxMethod]
        public string CustomPmcDetailInfo(string strpost)
        {
            return DB.BU.pmcSystem.CustomGetClickDetailInfo(userMod.Userid, userMod.ToKen, strpost).Replace("<", "&lt;").Replace(">", "&gt;").Replace("\n", "").Replace("\r", "");
        }

        /// <summary>
        /// The caller passes out_un as strpost. Escaping runs before parsing, so brackets inside
        /// JSON string values arrive as entities in PmcDataList.
        /// </summary>
        public PmcDataList GetOutPmc(string strpost, string token, string userid)
        {
            string pmcdata = DB.BU.pmcSystem.GetOutClickDetailInfo(userid, token, strpost).Replace("<", "&lt;").Replace(">", "&gt;");
            JsonReader reader = new JsonTextReader(new StringReader(pmcdata));
            PmcDataList pmc = (PmcDataList)new JsonSerializer().Deserialize(reader, typeof(PmcDataList));
            return pmc;
        }

        public PmcDataList CustomOutPmc(string strpost, string token, string userid)
        {
            // Same as GetOutPmc but calls the custom export query used when se is "6".
            string pmcdata = DB.BU.pmcSystem.CustomGetOutClickDetailInfo(userid, token, strpost).Replace("<", "&lt;").Replace(">", "&gt;");
            JsonReader reader = new JsonTextReader(new StringReader(pmcdata));
            PmcDataList pmc = (PmcDataList)new JsonSerializer().Deserialize(reader, typeof(PmcDataList));
            return pmc;
        }

        [AjaxPro.AjaxMethod]
        public string GetDetailsStatistical(string strpost)
        {
            // The statistics text is passed through without escaping.
            return DB.BU.pmcSystem.GetDetailsStatistical(userMod.Userid, userMod.ToKen, strpost);
        }
    }
}
