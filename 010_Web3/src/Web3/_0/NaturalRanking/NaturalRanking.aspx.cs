/*
 * Serves the natural-ranking page. Page_Load registers the class with AjaxPro so client script can
 * call its AjaxMethod members, and most members pass their arguments straight to
 * NRM_BO_NaturalRanking. Get_NaturalRanking_Infor is the only one with logic of its own: it maps
 * the requested sort to fixed SQL fragments, fetches one page of keyword rows, and renders them as
 * an HTML table followed by "$$$" and the count. Each row carries the keyword's realid in a
 * checkbox and in an AddToWhite call.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using DB.Common;
using Web3._0.Code;
using SydeRa;
namespace Web3._0.NaturalRanking
{
    public partial class NaturalRanking : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {          
            // Without this registration the AjaxMethod members below are not exposed to the page's
            // client script.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(NaturalRanking));
        }

        public static string Getcampaign(int userid)
        {
            return NRM_BO_NaturalRanking.Get_campaign(userid);
        }

        [AjaxPro.AjaxMethod]
        public static string Get_group(int userid)
        {
            return NRM_BO_NaturalRanking.Get_group(userid);
        }
        [AjaxPro.AjaxMethod]
        public static String Get_NaturalRanking_Infor(int userid, string stor, int sortType, int stra, int atra, string keyword, int pagesize, int pageindex)
        {
            // Only stor "nat" sorts by naturepos; any other value falls back to p.id, so the sort
            // column is always one of these two fixed fragments.
            string sortField = " p.id ";
            if (stor == "nat")
                sortField = " naturepos ";

            string sortByType = "";
            // sortType 0 means ascending; every other value, negative ones included, means
            // descending.
            if (sortType == 0)
            {
                sortByType = " asc ";
            }
            else
            {
                sortByType = " desc ";
            }
            int count;
            string strlist;

            StringBuilder sb = new StringBuilder();
            sb.Append("<table class='new-tbl-b' border='0' cellpadding='0' cellspacing='0' width='100%'> <tbody>");
            // count is appended after "$$$" at the end of the response; strlist goes into the
            // hidden listtable input after its outer commas are trimmed.
            DataSet keywordinfo = NRM_BO_NaturalRanking.Get_NaturalRanking_Infor( userid, sortByType, sortField, stra, atra, keyword, pagesize, pageindex, out count, out strlist);

            // A missing or empty result still ends with "$$$0", so the caller can split every
            // response the same way; the cell text says there is no data yet.
            if (keywordinfo == null || keywordinfo.Tables.Count < 1 || keywordinfo.Tables[0].Rows.Count < 1)
            {
                string notfound = "<table class='new-tbl-b' border='0' cellpadding='0' cellspacing='0' width='100%'>"
                    + "<tr><td>暂无数据！</td></tr></table>$$$0";
                return notfound;
            }

            sb.Append("<tr><th width='10%'>&nbsp;&nbsp;<input type='hidden' id='listtable'  value='").Append(strlist.Trim(',')).Append("'/></th>");
            sb.Append("<th width='10%' ><span style='color:#000000'>关键词</span></th>");
            sb.Append("<th width='10%' style='color:#000000'>计划</th>");
            sb.Append("<th width='10%'style='color:#000000'>单元</th>");
            // Only the natural-ranking header is clickable; it shows the direction mark from
            // GetSortMark while that column is the sort field, otherwise a neutral up-down icon.
            sb.Append("<th width='10%'><a href='#' style='text-decoration:none;' onclick=\"GetDataNew(1,'nat');\">自然排名")
                .Append(stor == "nat" ? Web3._0.Code.SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                .Append("</a>")
                .Append("</th>");
            sb.Append("<th width='10%' style='color:#000000'>竞价排名</th>");
            sb.Append("<th width='20%' style='color:#000000'>检查时间</th>");
            sb.Append("<th width='10%' style='color:#000000'>查看快照</th>");            
            sb.Append("<th width='10%' style='color:#000000'>优先模式</th></tr>");
            bool isurlactive;
            string naturepos;
            foreach (DataRow r in keywordinfo.Tables[0].Rows)
            {
                isurlactive = false;
                sb.Append("<tr><td><input name='cbKeywords' value='").Append(r["realid"].ToString()).Append("' type='checkbox'></td>");
                sb.Append("<td><span title='").Append(HttpUtility.HtmlEncode(r["keyword"].ToString())).Append("'> ").Append(HttpUtility.HtmlEncode(Web3._0.Code.SetupFun.Get_Substring(r["keyword"].ToString()))).Append("</span></td>");
                sb.Append("<td>").Append(HttpUtility.HtmlEncode(r["planname"].ToString())).Append("</td>");
                sb.Append("<td>").Append(HttpUtility.HtmlEncode(r["groupname"].ToString())).Append("</td>");
                // A stored 0 shows as not checked and 9999 as not found in search; any other value
                // is printed as the position number.
                naturepos = r["naturepos"].ToString();
                if (naturepos == "0")
                    naturepos = "未检测";
                if (naturepos == "9999")
                    naturepos = "搜索未发现";
                sb.Append("<td>").Append(naturepos).Append("</td>");
                // lastpos 0 shows not checked, -1 a retry-later network message, 9999 not found on
                // the first page; other values get a left prefix for kpostype 0, 1 or 2 and a
                // right prefix for kpostype 3, e.g. lastpos 2 with kpostype 3 renders 右2.
                if (r["lastpos"].ToString() != "0")
                {
                    if (r["lastpos"].ToString() == "-1")
                    {
                        sb.Append("<td   class='alignC'>").Append("网络不稳，稍后再试").Append("</td>");
                    }
                    else if (r["lastpos"].ToString() == "9999")
                    {
                        sb.Append("<td  class='alignC'>").Append("首页未发现").Append("</td>");
                    }
                    else
                    {
                        if (r["kpostype"].ToString() == "0" || r["kpostype"].ToString() == "1" || r["kpostype"].ToString() == "2")
                        {
                            sb.Append("<td class='alignC'>").Append("左").Append(r["lastpos"]).Append("</td>");
                        }
                        if (r["kpostype"].ToString() == "3")
                        {
                            sb.Append("<td  class='alignC'>").Append("右").Append(r["lastpos"]).Append("</td>");
                        
                        }
                    }
                }
                else
                {
                    sb.Append("<td width='100' class='alignC'>").Append("未检测").Append("</td>");
                }

                // The snapshot link appears only when checktime is under 30 minutes old: checked
                // at 10:00, a request at 10:20 gets the link to ../kz/ plus the row's url, one at
                // 10:40 gets the expired text.
                if (r["checktime"].ToString() != "")
                {
                    if (DateTime.Now.AddMinutes(-30) < DateTime.Parse(r["checktime"].ToString()))
                    {
                        isurlactive = true;
                    }
                }
               
                sb.Append("<td>").Append(r["checktime"].ToString()).Append("</td>");
                sb.Append("<td>").Append(isurlactive ? "<a  target='_blank' href='../kz/" + r["url"].ToString() + "'>查看</a>" : "快照已过期").Append("</td>");
                // AddToWhite gets the opposite of the current state (1 when state is "0",
                // otherwise 0), then 1 and the realid; the image shows open only for state "1".
                sb.Append("<td><a   href='javascript:void(0)' onclick='AddToWhite(").Append(r["state"].ToString() == "0" ? 1 : 0).Append(",").Append("1,").Append(r["realid"].ToString()).Append(")'> ");
                if (r["state"].ToString() == "1")
                    sb.Append(" <img src='../images/open.png' width='71' height='23' />");
                else
                    sb.Append("<img src='../images/close1.png' width='71' height='23' />");                
                sb.Append("</a></td></tr>");
            }
            sb.Append("</tbody></table>");            
            return sb.Append("$$$").Append(count).ToString();
        }
        [AjaxPro.AjaxMethod]
        public static String Updaterolegoalid(string objrealid,int state,int userid)
        {
            // Leading and trailing commas are stripped first, so ",12,34," reaches the business
            // layer as "12,34".
            return NRM_BO_NaturalRanking.Updaterolegoalid(objrealid.Trim(','),state,userid);
        }
 
        //百度数据感知接口，向军团底层添加竞价关键词位置
        [AjaxPro.AjaxMethod]
        public static String addBaiduIPOutInterf(int m1, int m2, int m3, string mone1, string mone2, string mone3)
        { 
            // The three amounts arrive as strings and are parsed with double.Parse under the
            // server's current culture; text that does not parse throws before the business call.
            return NRM_BO_NaturalRanking.addBaiduIPOutInterf(m1, m2, m3, double.Parse(mone1), double.Parse(mone2), double.Parse(mone3));
        }

        public static string Gettp1List()
        {
            return NRM_BO_NaturalRanking.Gettp1List();
        }
    }
}
