/*
 * Builds HTML fragments for the front-end pages from data returned by DB.BU.DBkeyword and, in one
 * case, from the session: option lists for select boxes, a filter table with two filters per row,
 * and tag tree entries. Each method is static and independent. It runs its own query, concatenates
 * markup into a StringBuilder and returns the string, which callers put into a page or hand to
 * script. Most methods check the DataSet for null, no tables and no rows before reading Tables[0],
 * and return a fixed placeholder fragment or an empty string instead. The four tag-list methods
 * share one row layout and differ in the page they link to and in the script calls on their edit
 * and delete links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
namespace Web3._0.Code
{
    /// <summary>
    /// 前台常用函数组装类
    /// </summary>
    public class SetupFun
    {
       /// <summary>
       /// 获取计划列表
       /// </summary>
       /// <param name="accountId">对应帐户</param>
       /// <param name="hasNone">有没有‘选择广告计划’判断</param>
       /// <returns></returns>
        public static string GetPlanListSelect(int accountId, Boolean hasNone)
        {
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            System.Data.DataSet sdt = DB.BU.DBkeyword.GetPlanByAccountId(accountId);
            // An absent or empty result gives a single option with value -1 and no '选择广告计划'
            // prompt, even when hasNone is true. That value -1 differs from the prompt's value 0.
            if (sdt == null || sdt.Tables.Count == 0 || sdt.Tables[0].Rows.Count == 0)
            {
                s.Append("<option value='-1'>无广告计划</option>");
                return s.ToString();
            }
            else
            {
                // The prompt option, with value 0, is placed ahead of the plan rows only when
                // hasNone is true.
                if(hasNone)
                    s.Append("<option value='0'>选择广告计划</option>");
                foreach (System.Data.DataRow DataRow in sdt.Tables[0].Rows)
                {
                    // Each row's id becomes the option value and its aname the visible text, in
                    // the order the DataSet returns the rows.
                    s.Append("<option value='" + DataRow["id"] + "'>" + DataRow["aname"] + "</option>");
                }
                return s.ToString();
            }
        }
       /// <summary>
       /// 根据计划ID获取广告组
       /// </summary>
       /// <param name="planId"></param>
       /// <param name="hasNone"></param>
       /// <returns></returns>
        public static string GetGroupListSelect(int planId, Boolean hasNone)
        {
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            // The prompt is appended before planId is checked. With hasNone true and planId 0 the
            // result is just the prompt; with hasNone false and planId 0 it is an empty string,
            // and no query is made.
            if (hasNone)
                s.Append("<option value='0'>选择广告组</option>");
            if (planId == 0)
            {
                return s.ToString();
            }
            else
            {
                System.Data.DataSet sdt = DB.BU.DBkeyword.GetGroupByPlanId(planId);
                // With no group rows, a placeholder option without a value attribute is appended,
                // after the prompt if there is one.
                if (sdt == null || sdt.Tables.Count == 0 || sdt.Tables[0].Rows.Count == 0)
                {
                    s.Append("<option>无广告组</option>");
                }
                foreach (System.Data.DataRow DataRow in sdt.Tables[0].Rows)
                {
                    s.Append("<option value='" + DataRow["id"] + "'>" + DataRow["aname"] + "</option>");
                }
                return s.ToString();
            }
        }
        /// <summary>
        /// 获取推广日期条件
        /// </summary>
        /// <param name="datetype"></param>
        /// <returns></returns>
        public static string GetStrTfDatetype(int datetype)
        {
            DataSet sdt = DB.BU.DBkeyword.GetTfDatetype();
            if (sdt == null || sdt.Tables.Count == 0 || sdt.Tables[0].Rows.Count == 0)
                return "";
            else
            {
                System.Text.StringBuilder s = new System.Text.StringBuilder();
                foreach (DataRow DataRow in sdt.Tables[0].Rows)
                {
                    // Ids are compared as text, so a datetype of 3 matches a row id of "3" and
                    // that option gets selected='selected'. If no row matches, no option is
                    // preselected.
                    if(datetype.ToString() == DataRow["id"].ToString())
                        s.Append("<option value='" + DataRow["id"] + "' selected='selected'>" + DataRow["name"] + "</option>");
                    else
                        s.Append("<option value='" + DataRow["id"] + "'>" + DataRow["name"] + "</option>");
                }
                return s.ToString();
            }
        }
        /// <summary>
        /// 获取数据筛选项目HTML
        /// </summary>
        /// <returns></returns>
        public static string GetFilterTableHtml()
        {
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            List<DB.Lib.TKFilterType> filterlist = DB.BU.DBkeyword.GetFilterType();
            // Filters are laid out two per table row: row i holds list items 2i and 2i+1, and the
            // loop runs (Count + 1) / 2 times. For example, 4 filters give 5 / 2 = 2 rows,
            // covering items 0-1 and 2-3.
            for (int i = 0; i < (filterlist.Count + 1) / 2; i++)
            {
                s.Append("<tr>");
                // A checkbox named chkFilter carries the filter id both as its id suffix and in
                // its fid attribute. The range boxes txtFirst and txtSecond in the next cell end
                // their ids in the same filter id, which ties a checkbox to its two bounds.
                s.Append("<td width='100px'>")
                    .Append("<input type='checkbox' id='chkFilter")
                    .Append(filterlist[2 * i].id)
                    .Append("' name='chkFilter' fid='")
                    .Append(filterlist[2 * i].id)
                    .Append("' />")
                    .Append(filterlist[2 * i].name).Append("</td>");
                s.Append("<td width='200px'>")
                    .Append("<input type='text' size='6' id='txtFirst")
                    .Append(filterlist[2 * i].id)
                    .Append("' name='txtFirst' />")
                    .Append("&nbsp;至&nbsp;")
                    .Append("<input type='text' size='6' id='txtSecond")
                    .Append(filterlist[2 * i].id)
                    .Append("' name='txtSecond' />")
                    .Append("</td>");

                // Same two cells as above, built for the second filter of the pair.
                s.Append("<td width='100px'>")
                    .Append("<input type='checkbox' id='chkFilter")
                    .Append(filterlist[2 * i + 1].id)
                    .Append("' name='chkFilter' fid='")
                    .Append(filterlist[2 * i + 1].id)
                    .Append("' />")
                    .Append(filterlist[2 * i + 1].name).Append("</td>");
                s.Append("<td width='200px'>")
                    .Append("<input type='text' size='6' id='txtFirst")
                    .Append(filterlist[2 * i + 1].id)
                    .Append("' name='txtFirst' />")
                    .Append("&nbsp;至&nbsp;")
                    .Append("<input type='text' size='6' id='txtSecond")
                    .Append(filterlist[2 * i + 1].id)
                    .Append("' name='txtSecond' />")
                    .Append("</td>");
                s.Append("</tr>");
            }
            return s.ToString();
        }
        /// <summary>
        ///  获取推广组计划树状标签HTML
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static string GetTagListHtml(int accountId,string tagName)
        {
            // The tag list for the account is turned into one dd entry per tag, or into a single
            // 没有标签 placeholder block when there are no tags.
            System.Data.DataSet sdtag = DB.BU.DBkeyword.GetTagList(accountId);
            if (sdtag == null || sdtag.Tables.Count == 0 || sdtag.Tables[0].Rows.Count == 0)
            {
                return "<div class='treechilid'> <div class='floatL PL5'> <img src='../images/icon7.gif' /></div> <div class='floatL PL5'>没有标签</div> <div class='floatR'></div></div>";
            }
            else
            {
                System.Text.StringBuilder s = new System.Text.StringBuilder();
                int j = 1; string sStr; string Str;
                // j starts at 1 and rises by one per row, giving each edit link a distinct id
                // (btnEditTag1, btnEditTag2, ...). That id is also passed to OpenLayerTag as its
                // first argument.
                foreach (System.Data.DataRow Dr in sdtag.Tables[0].Rows)
                {
                    sStr = ""; 
                    // The row whose tagname exactly equals tagName gets the extra class bga6bfdd
                    // next to 'on'. If tagName matches nothing, no row is highlighted.
                    if (tagName == Dr["tagname"].ToString()) sStr = " bga6bfdd";
                    // The visible text is the tag name shortened by SubStrBeautiful.cutStr, with
                    // 12 and ".." as arguments. The full name stays in the title attribute and in
                    // the link.
                    Str = DB.Common.SubStrBeautiful.cutStr(Dr["tagname"].ToString(), 12, "..");

                    // The tag name is URL-encoded for the tag query parameter of updatejjb.aspx.
                    // Inside the edit and delete handlers, double and single quotes are
                    // backslash-escaped, because the name is placed inside a single-quoted script
                    // string.
                    s.Append("<dd  class='on" + sStr + "'> <h4  class='icon-file'><a href=\"updatejjb.aspx?id=" + accountId + "&tag=" + HttpUtility.UrlEncode(Dr["tagname"].ToString()) + "\" title='" + Dr["tagname"].ToString() + "'>" + Str + "</a><a  id ='btnEditTag" + j + "' href='javascript:void()' onclick= OpenLayerTag('btnEditTag" + j + "','divEditTag','" + Dr["tagname"].ToString().Replace("\"", "\\\"").Replace("'", "\\'") + "') > <i class='icon-edit' title='修改标签'   ></i></a><a href='javascript:void()' onclick=DelTag('" + Dr["tagname"].ToString().Replace("\"", "\\\"").Replace("'", "\\'") + "')><img src='../images/edit_D.gif' title='删除标签'  /> </a></h4> </dd>");
                    j++;
                }
                return s.ToString();

            }
        }
        /// <summary>
        /// 获取推广组计划树状标签 HTML for taobao
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static string GetTagListHtml_tb(int accountId,string tagName)
        {
            // This works like GetTagListHtml, except that links go to updateJjbTaoBao.aspx, the
            // empty placeholder puts the icon and text in one div, and the handlers sit in
            // double-quoted onclick attributes.
            System.Data.DataSet sdtag = DB.BU.DBkeyword.GetTagList(accountId);
            if (sdtag == null || sdtag.Tables.Count == 0 || sdtag.Tables[0].Rows.Count == 0)
            {
                return "<div class='treechilid'><div class='floatL PL5'><img src='../images/icon7.gif' />没有标签</div> <div class='floatR'></div></div>";
            }
            else
            {
                System.Text.StringBuilder s = new System.Text.StringBuilder();
                int j =1;string sStr;string Str;
                foreach (System.Data.DataRow Dr in sdtag.Tables[0].Rows)
                {
                    sStr = ""; 
                    if (tagName == Dr["tagname"].ToString()) sStr = " bga6bfdd";
                    Str = DB.Common.SubStrBeautiful.cutStr(Dr["tagname"].ToString(), 12,"..");

                    // Double quotes are removed from the tag name rather than escaped, since the
                    // onclick values are double-quoted. After DelTag, the top window is reloaded.
                    s.Append("<dd  class='on" + sStr + "'> <h4  class='icon-file'><a href='updateJjbTaoBao.aspx?id=" + accountId + "&tag=" + HttpUtility.UrlEncode(Dr["tagname"].ToString()) + "' title='" + Dr["tagname"].ToString() + "'>" + Str + "</a><a  id ='btnEditTag" + j + "'href='javascript:;' onclick=\"javascript:OpenLayerTag('btnEditTag" + j + "', 'divEditTag','" + Dr["tagname"].ToString().Replace("\"", "") + "');\"> <i class='icon-edit' title='修改标签'   ></i></a><a href='#' onclick=\"DelTag('" + Dr["tagname"].ToString().Replace("\"", "") + "');javascript:window.top.location.reload();\"><img src='../images/edit_D.gif' title='删除标签'  /> </a></h4> </dd>");
                    j++;
                }
                return s.ToString();
            }
        }
        /// <summary>
        /// 获取推广组计划树状标签 HTML for ralvilix
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static string GetTagListHtml_ralvilix(int accountId, string tagName)
        {
            // This is the same row layout with links to updatejjbwangxb.aspx.
            System.Data.DataSet sdtag = DB.BU.DBkeyword.GetTagList(accountId);
            if (sdtag == null || sdtag.Tables.Count == 0 || sdtag.Tables[0].Rows.Count == 0)
            {
                return "<div class='treechilid'> <div class='floatL PL5'> <img src='../images/icon7.gif' /></div> <div class='floatL PL5'>没有标签</div> <div class='floatR'></div></div>";
            }
            else
            {
                System.Text.StringBuilder s = new System.Text.StringBuilder();
                int j = 1; string sStr; string Str;
                foreach (System.Data.DataRow Dr in sdtag.Tables[0].Rows)
                {
                    sStr = "";
                    if (tagName == Dr["tagname"].ToString()) sStr = " bga6bfdd";
                    Str = DB.Common.SubStrBeautiful.cutStr(Dr["tagname"].ToString(), 12, "..");

                    // Unlike the other variants, edit is a javascript: href that calls
                    // OpenLayerTag and then reloads the top window. Delete also reloads the top
                    // window after DelTag, and double quotes are stripped from the name.
                    s.Append("<dd  class='on" + sStr + "'> <h4  class='icon-file'><a href='updatejjbwangxb.aspx?id=" + accountId + "&tag=" + HttpUtility.UrlEncode(Dr["tagname"].ToString()) + "' title='" + Dr["tagname"].ToString() + "'>" + Str + "</a><a  id ='btnEditTag" + j + "' href=\"javascript:OpenLayerTag('btnEditTag" + j + "', 'divEditTag','" + Dr["tagname"].ToString().Replace("\"", "") + "');javascript:window.top.location.reload();\"> <i class='icon-edit' title='修改标签'   ></i></a><a href='#' onclick=\"DelTag('" + Dr["tagname"].ToString().Replace("\"", "") + "');javascript:window.top.location.reload();\"><img src='../images/edit_D.gif' title='删除标签'  /> </a></h4> </dd>");
                    j++;
                }
                return s.ToString();
            }
        }
        /// <summary>
        /// 获取推广组计划树状标签 HTML for 360
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static string GetTagListHtml_360(int accountId, string tagName)
        {
            // This is the same row layout with links to updatejjb360.aspx.
            System.Data.DataSet sdtag = DB.BU.DBkeyword.GetTagList(accountId);
            if (sdtag == null || sdtag.Tables.Count == 0 || sdtag.Tables[0].Rows.Count == 0)
            {
                return "<div class='treechilid'> <div class='floatL PL5'> <img src='../images/icon7.gif' /></div> <div class='floatL PL5'>没有标签</div> <div class='floatR'></div></div>";
            }
            else
            {
                System.Text.StringBuilder s = new System.Text.StringBuilder();
                int j = 1; string sStr; string Str;
                foreach (System.Data.DataRow Dr in sdtag.Tables[0].Rows)
                {
                    sStr = "";
                    if (tagName == Dr["tagname"].ToString()) sStr = " bga6bfdd";
                    Str = DB.Common.SubStrBeautiful.cutStr(Dr["tagname"].ToString(), 12, "..");

                    // Edit calls OpenLayerTag from a javascript: href with no reload. Delete
                    // reloads the top window after DelTag.
                    s.Append("<dd  class='on" + sStr + "'> <h4  class='icon-file'><a href='updatejjb360.aspx?id=" + accountId + "&tag=" + HttpUtility.UrlEncode(Dr["tagname"].ToString()) + "' title='" + Dr["tagname"].ToString() + "'>" + Str + "</a><a  id ='btnEditTag" + j + "' href=\"javascript:OpenLayerTag('btnEditTag" + j + "', 'divEditTag','" + Dr["tagname"].ToString().Replace("\"", "") + "');\"> <i class='icon-edit' title='修改标签'   ></i></a><a href='#' onclick=\"DelTag('" + Dr["tagname"].ToString().Replace("\"", "") + "');javascript:window.top.location.reload();\"><img src='../images/edit_D.gif' title='删除标签'  /> </a></h4> </dd>");
                    j++;
                }
                return s.ToString();
            }
        }
        /// <summary>
        /// 获取推广组计划树状标签供移动操作
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static string GetTagListOption(int accountId)
        {
            System.Data.DataSet sdtag = DB.BU.DBkeyword.GetTagList(accountId);
            // With no tags the result is an empty string, not a placeholder option.
            if (sdtag == null || sdtag.Tables.Count == 0 || sdtag.Tables[0].Rows.Count == 0)
            {
                return "";
            }
            else
            {
                System.Text.StringBuilder s = new System.Text.StringBuilder();
                foreach (System.Data.DataRow Dr in sdtag.Tables[0].Rows)
                {
                    // Value and text are both the full tag name, so the selected value is the tag
                    // name itself.
                    s.Append("<option value='").Append(Dr["tagname"]).Append("'>").Append(Dr["tagname"].ToString()).Append("</option>");
                }
                return s.ToString();
            }
        }
        /// <summary>
        /// 根据指定类型ID获取对应的对象名称
        /// </summary>
        /// <param name="upId">对象父ID，类型4:时为帐户ID;类型5:时为计划ID;类型6:时为组ID</param>
        /// <param name="objId">对象标识，类型3:时为账户ID;类型4:时为计划ID;类型5:时为组ID;类型6:时为词ID</param>
        /// <param name="objType"></param>
        /// <returns></returns>
        public static string GetObjNameById(long upId, long objId,DB.Lib.TKObjType objType)
        {
            // This starts as an empty DataSet with no tables. An Account lookup that finds no
            // match, and any objType other than Account, Plan or Group, therefore skip the row
            // scan below and return 无.
            System.Data.DataSet sdtag = new DataSet() ;
            if (objType == DB.Lib.TKObjType.Account)
            {
                // Account names come from the AccountInfo session list rather than the database.
                // The first entry whose accountid equals objId returns its username.
                List<DB.Common.JJB201005Account> AccountNames = (List<DB.Common.JJB201005Account>)HttpContext.Current.Session["AccountInfo"];
                foreach (DB.Common.JJB201005Account AccountName in AccountNames)
                {
                    if (AccountName.accountid == objId)
                    {
                        return AccountName.username;
                    }
                }

            }
            else if (objType == DB.Lib.TKObjType.Plan)
            {
                // For a plan, every plan of account upId (cast to int) is fetched. The scan below
                // then picks the row whose id equals objId.
                sdtag = DB.BU.DBkeyword.GetPlanByAccountId((int)upId);
            }
            else if (objType == DB.Lib.TKObjType.Group)
            {
                // For a group, the query is by objId itself, and the returned row still has to
                // match objId in the scan below.
                sdtag = DB.BU.DBkeyword.GetGroupNameById((int)objId);
            }
            // Ids are compared as text, so objId 42 matches a row id of "42". The first matching
            // row returns its aname.
            if (sdtag != null && sdtag.Tables.Count > 0)
            {
                foreach (DataRow dr in sdtag.Tables[0].Rows)
                {
                    if (dr["id"].ToString() == objId.ToString())
                    {
                        return dr["aname"].ToString();
                    }
                }
            }
            return "无";
        }
        /// <summary>
        /// type 0 gives the up-arrow icon; any other value gives the down-arrow icon.
        /// </summary>
        public static string GetSortMark(int type)
        {
            if (type == 0)
                return "<i class='icon-arrow-ud up'></i>";
            else
                return "<i class='icon-arrow-ud down'></i>";
        }
        /// <summary>
        /// Strings longer than 10 characters are cut to their first 8 characters plus "...". An
        /// 11-character string comes back as 8 + 3 = 11 characters; a 10-character string is
        /// returned unchanged. str must not be null.
        /// </summary>
        public static string Get_Substring(string str)
        {
            if (str.Length > 10)
                return str.Substring(0, 8)+"...";
            else
                return str;
        }
        /// <summary>
        /// This matches Get_Substring except that the limit is inclusive: a 10-character string
        /// already becomes its first 8 characters plus "...".
        /// </summary>
        public static string Get_Substring2(string str)
        {
            if (str.Length >= 10)
                return str.Substring(0, 8)+"...";
            else
                return str;
        }
        /// <summary>
        /// Encodes the keyword through the current request's HttpServerUtility, so it needs a live
        /// HttpContext.
        /// </summary>
        public static string GetSevrt(string strkeyword)
        {
            return System.Web.HttpContext.Current.Server.UrlEncode(strkeyword);
        }
    }
}
