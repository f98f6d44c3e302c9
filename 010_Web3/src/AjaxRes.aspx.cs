/*
 * Answers AJAX calls from the bidding and competitor-analysis pages. Page_Load checks which query
 * parameters are present and, for each one, runs SQL through DataDB.GetData and writes an HTML
 * fragment or a number to the response. Each branch is a separate if, so one request can trigger
 * several branches and their output is appended in order. The AjaxPro methods manage an account's
 * watched keywords in t_key_compete, up to 20 per account. Every request value spliced into SQL
 * passes through SqlNum or SqlText first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using DataDB;
using SydeRa;
using IxnoFen;


/// <summary>
/// Page class whose Page_Load acts as a parameter-driven dispatcher and whose AjaxMethod members
/// are callable from client script after registration.
/// </summary>
public class AjaxRes : System.Web.UI.Page
{
    /// <summary>
    /// The branches are checked in source order: keywords, isAdList, adid, delid, KeyId,
    /// IsBuyModule. Only the adid branch returns early, and only when the advertiser is already
    /// listed, so it then skips every later branch.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        // Registers the page type with AjaxPro on every load, including loads that go on into the
        // parameter branches, so the AjaxMethod members below stay callable.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(AjaxRes));

        if (Request["keywords"] != null)
        {
            // Five grid rows per page. key and search start empty, so the count query further down
            // still works when no filters are sent.
            string sql, accountid, key, name, search; int pageSize = 5;
            // First page for the account, used when no page parameter is sent. The assignment
            // inside the call keeps the raw accountid for later use. SqlNum turns a missing or
            // non-numeric value into 0.
            sql = "Select t_keyword.aname as 关键词,t_keyword.takeyid,t_campaign.aname as 广告计划,t_group.aname as 广告组,t_jj_downloadname.aname as 地域 From t_keyword inner join t_group on t_keyword.groupid=t_group.id inner join t_campaign on t_keyword.campaignid=t_campaign.id inner join t_jj_downloadname on t_campaign.downareaid=t_jj_downloadname.id where rolestatus=0 and t_keyword.accountid=" + SqlNum(accountid = Request["accountid"]) + " limit 0," + pageSize;
            key = ""; name = ""; search = "";
            if (Request["page"] != null)
            {
                // The page parameter is 1-based and becomes zero-based here. For example, page=3
                // gives offset 2*5=10. A non-numeric value makes Convert.ToInt32 throw
                // FormatException.
                int page = Convert.ToInt32(Request["page"]); page--;
                // Filters and paging apply only when Key, Plan and Group are all present.
                // Otherwise the first-page query from above is kept, even if page was given.
                if (Request["Key"] != null && Request["Plan"] != null && Request["Group"] != null)
                {
                    key = Request["Key"];
                    name = Request["Plan"];
                    string group = Request["Group"];
                    if (!string.IsNullOrEmpty(key))
                    {
                        // SqlText doubles single quotes. Any % or _ in the key still acts as a
                        // LIKE wildcard.
                        search = " and t_keyword.aname like '%" + SqlText(key) + "%'";
                    }
                    // An empty campaign value or "0" means no campaign filter. The group filter
                    // below uses the same rule.
                    if (!string.IsNullOrEmpty(name) && !name.Equals("0"))
                    {
                        search = search + " AND t_keyword.campaignid=" + SqlNum(name);
                    }
                    if (!string.IsNullOrEmpty(group) && !group.Equals("0"))
                    {
                        search = search + " AND t_keyword.groupid =" + SqlNum(group);
                    }
                    // Same joins as the default query, plus the filter text and LIMIT
                    // offset,count. For example, page 2 gives "limit 5,5".
                    sql = "Select t_keyword.aname as 关键词,t_keyword.takeyid,t_campaign.aname as 广告计划,t_group.aname as 广告组,t_jj_downloadname.aname as 地域 From t_keyword inner join t_group on t_keyword.groupid=t_group.id inner join t_campaign on t_keyword.campaignid=t_campaign.id inner join t_jj_downloadname on t_campaign.downareaid=t_jj_downloadname.id  where rolestatus=0 and t_keyword.accountid=" + SqlNum(accountid) + "  " + search + "  limit " + page * pageSize + "," + pageSize;
                }
            }
            DataSet dsJJB = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            DataTable dtJJB = dsJJB.Tables[0];
            string strJJB = "";
            // Hidden tooltip box, created once above the grid and left hidden (display:none).
            strJJB += "<div id='divtishi1'style='border:1px solid #ffcc00; background:#ffffcc; z-index:100001; width:200px; height:80px; padding:10px; display:none;'>    该关键词已经收集到了一定量的竞争数据，可以进行竞争分析，如果希望竞争分析效果更好需要更多的数据准备，三星等级效果最佳。    </div>";
            strJJB += "<table id='tblGridView' class='tbl-Ttop bor-t' cellpadding='1' cellspacing='1' style='width:720px;margin-left:5px;border-left:1px solid #D6D6D6;border-right:1px solid #D6D6D6'>";
            strJJB += "<tr><th style='font-weight:bold:width:130px'>关键词</td> <th style='font-weight:bold;width:265px'>广告计划</td> <th style='font-weight:bold:width:265px'>广告组</td> <th style='font-weight:bold;width:50px'>地域</td></tr>";

            if (dtJJB != null && dtJJB.Rows.Count > 0)
            {
                int i = 0;
                for (int j = 0; j < dtJJB.Rows.Count; j++)
                {
                    // Keywords longer than 13 characters are cut to their first 11 plus an
                    // ellipsis. For example, a 14-character keyword shows as 11 characters
                    // followed by "…". The full text stays in the title attribute.
                    string keyRow = dtJJB.Rows[j]["关键词"].ToString(); if (keyRow.Length > 13) { keyRow = keyRow.Substring(0, 11) + "…"; }
                    string takeyid = dtJJB.Rows[j]["takeyid"].ToString();
                    // groupRow is filled from the campaign column and planRow from the group
                    // column. They are written in that order, which matches the header. Both are
                    // cut at 18 characters to 16 plus an ellipsis.
                    string groupRow = dtJJB.Rows[j]["广告计划"].ToString(); if (groupRow.Length > 18) { groupRow = groupRow.Substring(0, 16) + "…"; }
                    string planRow = dtJJB.Rows[j]["广告组"].ToString(); if (planRow.Length > 18) { planRow = planRow.Substring(0, 16) + "…"; }
                    string areaRow = dtJJB.Rows[j]["地域"].ToString();
                    // i counts rendered rows so that every second row gets the bgf8 class for
                    // striping.
                    bool IsOu = i % 2 == 0;
                    string trClass = "";
                    if (!IsOu) { trClass = "bgf8"; }
                    i++;
                    // The key and takeyid attributes on the tr carry the untruncated keyword and
                    // its id. Visible cells show truncated text, encoded, with the full text in
                    // the title.
                    strJJB += "<tr class='trGridRow " + trClass + "' key='" + HttpUtility.HtmlAttributeEncode(dtJJB.Rows[j]["关键词"].ToString()) + "' takeyid=" + dtJJB.Rows[j]["takeyid"].ToString() + "><td title='" + HttpUtility.HtmlAttributeEncode(dtJJB.Rows[j]["关键词"].ToString()) + "'>" + HttpUtility.HtmlEncode(keyRow) + "</td>  <td title='" + HttpUtility.HtmlAttributeEncode(dtJJB.Rows[j]["广告计划"].ToString()) + "'>" + HttpUtility.HtmlEncode(groupRow) + "</td>  <td title='" + HttpUtility.HtmlAttributeEncode(dtJJB.Rows[j]["广告组"].ToString()) + "'>" + HttpUtility.HtmlEncode(planRow) + "</td>  <td>" + areaRow + "</td></tr>";
                }
            }
            else
            {
                // With no rows, a single spanning cell links to the bidding setup page for this
                // account, with the id URL-encoded.
                strJJB = strJJB + "<tr><td colspan='4' style='text-align:center'>暂无数据<br /><a href='../Setup/updateJjb.aspx?id=" + HttpUtility.UrlEncode(accountid) + "' style='color:blue'>【立即去设置竞价规则】</a></td></tr>";
            }
            strJJB += "</table>";


            // Row count for the pager. With an empty key the LIKE pattern is '%%'. When a key is
            // given, search repeats the same LIKE condition.
            string sqlrow = "Select count(*) From t_keyword inner join t_group on t_keyword.groupid=t_group.id inner join t_campaign on t_keyword.campaignid=t_campaign.id inner join t_jj_downloadname on t_campaign.downareaid=t_jj_downloadname.id  where rolestatus=0 and t_keyword.accountid=" + SqlNum(accountid) + " and t_keyword.aname like '%" + SqlText(key) + "%' " + search;
            DataSet dsrow = DataDB.GetData.GetDataSet(sqlrow, DB.Common.ConnectionStr.GetPath());
            DataTable dtrow = dsrow.Tables[0];
            int rowCount = Convert.ToInt32(dtrow.Rows[0][0]);
            // Ceiling division. For example, 12 rows give 12/5+1=3 pages, 10 rows give 2 pages and
            // 0 rows give 0 pages.
            int pageSum = (rowCount % pageSize) == 0 ? rowCount / pageSize : rowCount / pageSize + 1;
            // The page count travels inside a hidden div in the same response.
            strJJB = strJJB + "<div id='pagerSum' style='display:none;' >" + pageSum + "</div>";

            DataSet ds = getAttentionKeyWord(accountid);
            // "$$$" separates the keyword grid from the watched-keyword panel within one response
            // string.
            strJJB += "$$$";
            strJJB += "<div style='clear:both; margin-top:10px;' class='dlg-con' ><table width='720' border='0'>";
                      strJJB+="<tr>" ;
                    strJJB+="<td colspan='4'><strong style='font-size:14px;'>自定义的关键词</strong></td>";strJJB+= "</tr>";
                      strJJB+="<tr>";
                        strJJB+="<td width='70'>添加关注： </td>";
                        strJJB+="<td width='170'><input type='text' name='txtWordKeyAJAX' class='input-txt-def mltrt5' /></td>" ;
                        // The add button passes the normalized numeric account id to
                        // addAttentionKeyWordJS.
                        strJJB+="<td width='60'><span style='cursor:hand' class='btn-defalut'onclick='addAttentionKeyWordJS("+SqlNum(accountid)+")' ><span>添加</span></span></td>" ;
                       strJJB+=" <td>最多可同时监测20个关键词</td>" ;
                     strJJB+="</tr>" ;
                    strJJB+="</table>" ;
                   strJJB+="<table width='700' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop'>" ;
                    strJJB+=" <tbody id='tbodyKeyWord'>" ;
                   strJJB+="<tr><td colspan='4' style='padding-left:0px;'><div  style='overflow: scroll; overflow-x: hidden; height: 180px;'><table width='700' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop'  style='margin-left:0px'>";
                      strJJB+=" <tr>" ;
                           strJJB+="<th align='center' valign='middle' scope='col'  width=25% >关键词</th>" ;
                         strJJB+=" <th align='center' valign='middle' scope='col' width=25% >竞争数据状态</th>";
                         strJJB+=" <th align='center' valign='middle' scope='col' width=25% >关键词</th>";
                        strJJB+="<th align='center' valign='middle' scope='col'  width=25% >竞争数据状态</th>" ;
                      strJJB+="</tr>" ;

                            // The panel reuses getAttentionKeyWord. If that query fails it returns
                            // a DataSet with no tables, and Tables[0] throws here.
                            if(ds.Tables[0].Rows.Count==0)
                            {
                            strJJB+="<tr><td colspan='4'>暂无数据...</td></tr>";
                            }else
                            {
                                
                                // Two keyword/status pairs share a table row. The tr opens when i
                                // is even and closes after each odd i, so with five entries the
                                // last row holds one pair.
                                for(int i=0;i<ds.Tables[0].Rows.Count;i++)
                                { 


                                if (i % 2 == 0) { strJJB += "<tr>"; }
                                      // Entries with cnt of at least 3 get the trGridRow class,
                                      // like the grid rows above. Hovering shows the delete icon
                                      // through showdelete1. The icon calls deleteKwd with the
                                      // t_key_compete id and the account id. The keyword is
                                      // shortened to 16 characters by cutStr.
                                      strJJB+="<td class='"+(int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) >= 3 ? "trGridRow" : "")+"'  key='" + HttpUtility.HtmlAttributeEncode(ds.Tables[0].Rows[i]["keyword"].ToString()) + "'  takeyid='" + ds.Tables[0].Rows[i]["keyid"].ToString() + "'   style='text-align:left; padding-left:20px' onmouseout='showdelete1(0," + ds.Tables[0].Rows[i]["id"] + ")' onmousemove='showdelete1(1," + ds.Tables[0].Rows[i]["id"] + ")'><div class='fl' style='word-break:break-all;' title='" + HttpUtility.HtmlAttributeEncode(ds.Tables[0].Rows[i]["keyword"].ToString()) + "'>" + HttpUtility.HtmlEncode(DB.Common.SubStrBeautiful.cutStr(ds.Tables[0].Rows[i]["keyword"].ToString(), 16, "...")) + "</div><div class='fr'><img id='img" + ds.Tables[0].Rows[i]["id"] + "' align='absmiddle'   src='../images/delete1.gif' width='18' height='18' style='display:none;cursor:hand;padding-right:10px;' onclick='deleteKwd(" + ds.Tables[0].Rows[i]["id"] + "," + SqlNum(accountid) + ")' /></div></td>";
                                      // cnt chooses the image prefix: below 3 gives "0", 3 to 5
                                      // gives "1", 6 to 8 gives "2", and 9 or more gives "3". For
                                      // example, cnt=7 loads 2star.gif and 2dui.gif. Below 9 an
                                      // extra xuanz.gif icon comes first, and at 9 or more a blank
                                      // spacer takes its place. int.Parse throws if cnt is not
                                      // integer text.
                                      strJJB+="<td>"+(int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) >= 9 ? "<span style='width:20px;'>&nbsp;&nbsp;&nbsp;</span>" : "<img align='absmiddle' src='../images/xuanz.gif' width='20' height='20' />")+"<img align='absmiddle' src='../images/" + (int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) < 3 ? "0" : ((int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) >= 3 && int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) < 6) ? "1" : ((int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) >= 6 && int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) < 9) ? "2" : "3")))+ "star.gif' width='68' height='16' /><img align='absmiddle' src='../images/" + (int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) < 3 ? "0" : ((int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) >= 3 && int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) < 6) ? "1" : ((int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) >= 6 && int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) < 9) ? "2" : "3")))+ "dui.gif' width='20' height='20' style='cursor:hand;'onmouseout= 'tishi(this," + ds.Tables[0].Rows[i]["cnt"].ToString() + ",0)' onmousemove= 'tishi(this," + ds.Tables[0].Rows[i]["cnt"].ToString() + ",1)' /></td>";
                               if ((i + 1) % 2 == 0) { strJJB += "</tr>"; }  
                                }

                            
                            }

                        strJJB+="</table></div></td></tr>" ;
                   strJJB+=" </tbody>" ;
                  strJJB+="</table>";
                  strJJB+="<div style='margin:10px 0; float:right; clear:both'><a href='#'  onclick='divclose()' class='btn-defalut'><span>取消</span></a></div>  </div>  ";
           

            // The grid, the pager count, the separator and the panel are written together as one
            // string.
            Response.Write(strJJB);
          
        }

        //竞争分析广告主数据页面
        if (Request["isAdList"] != null)
        {

            // Advertiser list for competitor analysis, ten rows per page.
            string sql, sqlListRow;
            int pageSize = 10;
            // Excludes advertisers that already have a t_competitor row, so only advertisers not
            // yet followed are listed.
            sqlListRow = " t_adhost_list.id not in(select t_adhost_list.id as id from t_competitor inner join t_adhost_list on t_competitor.adid=t_adhost_list.id)";
            sql = "SELECT * FROM t_adhost_list WHERE " + (sqlListRow) + " limit 0," + pageSize;
            // Paging and the urlkey filter apply only when page is present. The urlkey filter is
            // nested under page.
            if (Request["page"] != null)
            {
                int page = Convert.ToInt32(Request["page"]); page--;
                sql = "SELECT * FROM t_adhost_list WHERE " + (sqlListRow) + " limit " + page * pageSize + "," + pageSize;
                if (Request["urlkey"] != null)
                {
                    string urlKey = Request["urlkey"].ToString().Trim();
                    // The URL filter is trimmed, its quotes are doubled, and it is matched
                    // anywhere in the url column.
                    sql = "SELECT * FROM t_adhost_list WHERE " + sqlListRow + " AND url like '%" + SqlText(urlKey) + "%' limit " + page * pageSize + "," + pageSize;
                }
            }
            DataSet dsAdList = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            DataTable dtAdList = dsAdList.Tables[0];
            string strAdList = "";
            strAdList = "<table id='tblGridView' cellpadding='1' cellspacing='1' class='tbl-Ttop bor-t' style='border-left:1px solid #D6D6D6;border-right:1px solid #D6D6D6;width:93%;'>";
            strAdList += "<tr class='gridHeader'><th>企业名称</td> <th width='180'>URL</td> <th width='60'>操作</td></tr>";
            if (dtAdList != null && dtAdList.Rows.Count > 0)
            {
                int i = 0;

                for (int j = 0; j < dtAdList.Rows.Count; j++)
                {
                    // Names are cut at 50 characters to 48 plus an ellipsis, and URLs at 20
                    // characters to 18 plus an ellipsis.
                    string keyRow = dtAdList.Rows[j]["name"].ToString(); if (keyRow.Length > 50) { keyRow = keyRow.Substring(0, 48) + "…"; }
                    string urlRow = dtAdList.Rows[j]["url"].ToString(); if (urlRow.Length > 20) { urlRow = urlRow.Substring(0, 18) + "…"; }
                    // The tooltip copies drop a single trailing slash. For example, "a.com/" shows
                    // "a.com" in the title.
                    string nameTip = dtAdList.Rows[j]["name"].ToString(); if (nameTip.EndsWith("/")) { nameTip = nameTip.Remove(nameTip.Length - 1, 1); }
                    string urlTip = dtAdList.Rows[j]["url"].ToString(); if (urlTip.EndsWith("/")) { urlTip = urlTip.Remove(urlTip.Length - 1, 1); }

                    bool IsOu = i % 2 == 0;
                    string trClass = "";
                    if (!IsOu) { trClass = "bgf8"; }
                    // Each row exposes the full name, the url and the advertiser id as attributes
                    // for client script.
                    strAdList = strAdList + "<tr class='trGridRow " + trClass + "' key='" + HttpUtility.HtmlAttributeEncode(dtAdList.Rows[j]["name"].ToString()) + "' url='" + HttpUtility.HtmlAttributeEncode(dtAdList.Rows[j]["url"].ToString()) + "' takeyid=" + dtAdList.Rows[j]["id"].ToString() + "><td title='" + HttpUtility.HtmlAttributeEncode(nameTip) + "'>" + HttpUtility.HtmlEncode(keyRow) + "</td>  <td title='" + HttpUtility.HtmlAttributeEncode(urlTip) + "'>" + HttpUtility.HtmlEncode(urlRow) + "</td>  <td>添加</td> </tr>";
                    i++;
                }
            }
            else
            {
                // accountid is read only here, to build the setup link when the list is empty.
                string accountid = Request["accountid"];
                strAdList = strAdList + "<tr><td colspan='3' style='text-align:center'>暂无数据！<a href='../Setup/updateJjb.aspx?id=" + HttpUtility.UrlEncode(accountid) + "' style='color:blue'>【立即去设置竞价规则】</a></td> </tr>";
            }
            strAdList += "</table>";


            // The count query uses the same exclusion. It adds the urlkey filter whenever urlkey
            // is present, even when no page parameter was sent.
            string sqlrow = "Select count(*) From t_adhost_list where " + sqlListRow;

            if (Request["urlkey"] != null)
            {
                string urlKey = Request["urlkey"].ToString().Trim();
                sqlrow = "Select count(*) from t_adhost_list where url like '%" + SqlText(urlKey) + "%' AND " + sqlListRow;
            }


            DataSet dsrow = DataDB.GetData.GetDataSet(sqlrow, DB.Common.ConnectionStr.GetPath());
            DataTable dtrow = dsrow.Tables[0];
            int rowCount = Convert.ToInt32(dtrow.Rows[0][0]);
            // Ceiling division as in the keyword grid. For example, 25 rows give 3 pages.
            int pageSum = (rowCount % pageSize) == 0 ? rowCount / pageSize : rowCount / pageSize + 1;

            strAdList = strAdList + "<div id='pagerSum' style='display:none'>" + pageSum + "</div>";


            Response.Write(strAdList);
        }

        //添加企业到列表
        if (Request["adid"] != null)
        {
            // Adds an advertiser to t_competitor. It writes 0 when the advertiser is already
            // present, otherwise it writes the value ExecNoQ returns.
            string adid = Request["adid"];
            int type = 0;
            string sqltest = "select * from t_competitor where adid =" + SqlNum(adid);
            DataSet dstest = DataDB.GetData.GetDataSet(sqltest, DB.Common.ConnectionStr.GetPath());
            DataTable dttest = dstest.Tables[0];
            if (dttest.Rows.Count != 0)
            {
                Response.Write(type);
                // This return ends Page_Load, so delid, KeyId and IsBuyModule are not processed in
                // the same request.
                return;
            }
            // lastdate is set to the current local time using the SQLite datetime function.
            string sql = "insert into t_competitor(adid,lastdate) values(" + SqlNum(adid) + ",datetime(CURRENT_TIMESTAMP,'localtime'))";
            type = DataDB.GetData.ExecNoQ(sql, DB.Common.ConnectionStr.GetPath());
            Response.Write(type);
        }

        //从列表删除企业
        if (Request["delid"] != null)
        {
            string delid = Request["delid"];
            // Removes every t_competitor row for that advertiser id and writes the value ExecNoQ
            // returns.
            string delsql = "delete from t_competitor where adid=" + SqlNum(delid);
            int delsa = DataDB.GetData.ExecNoQ(delsql, DB.Common.ConnectionStr.GetPath());
            Response.Write(delsa);
        }


        //竞争分析，关键词竞价广告情况---首页----他和竞争对手的分析-----搜索条件
        if (Request["KeyId"] != null)
        {
            // Competitor analysis for one keyword. diffday sets the look-back window in days, and
            // area selects an exposure/rank quadrant from 0 to 4.
            string keyid = Request["KeyId"];
            string diffday = Request["diffday"];
            string area = Request["area"];
            // Groups appearances by advertiser. numtimes counts that advertiser's positions for
            // this keyword within the last diffday days. avgpos comes from a subquery over all of
            // that advertiser's t_adhost_pos rows with no keyword or date filter. Multiplying by
            // 1.0 forces non-integer division. A non-numeric diffday becomes 0.
            string sql = "select count(t_adhost_pos.pos) as numtimes, (Select sum(pos)*1.0 /count(pos) From t_adhost_pos where adid =t_adhost_list.id) as avgpos, t_all_keyword.id,t_all_keyword.keyword,t_adhost_list.name,t_adhost_list.ID as comid,t_adhost_list.url,t_adhost_pos.pos,t_adhost_pos.rdate from t_adhost_pos inner join t_adhost_list on t_adhost_pos.adid=t_adhost_list.id inner join t_all_keyword on t_adhost_pos.keyid=t_all_keyword.id where t_adhost_pos.keyid=" + SqlNum(keyid) + " and t_adhost_pos.rdate>datetime('now','-" + SqlNum(diffday) + " day') group by t_adhost_list.id";

            DataSet ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            DataTable dt = ds.Tables[0];



            string strKey = "";
            strKey = "<table id='tblEntView' cellpadding='0' cellspacing='0'>";
            string strEnt = "";

            strEnt = "<table id='tblKeyGridView' width='100%' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop bor-t'>";
            strEnt += "<tr><th width='110' scope='col'>企业名称</th><th scope='col'>网址</th><th width='80' scope='col' style='cursor:pointer;' sortKey='bgl' onclick='clickSort(this)'><p class='pfl'>曝光率</p><p class='pxo'></p></th><th width='90' scope='col' style='cursor:pointer' sortKey='avgpos' onclick='clickSort(this)'><p class='pfl'>平均排名</p><p class='pxo'></p></th><th width='100' scope='col'>操作</th></tr>";

            // Sorting puts the largest numtimes last. Exposure is measured against that maximum.
            List<int> ls = new List<int>();



            for (int j = 0; j < dt.Rows.Count; j++)
            {
                ls.Add(Convert.ToInt32(dt.Rows[j]["numtimes"]));
            }
            ls.Sort();
            string res = "";
            string[] arr = new string[0];
            string oldRes = "";
            int q = 0;
            // arr holds the account's own site URLs from t_account.Url, separated by ';'. A
            // trailing ';' is removed first so the split does not end in an empty entry.
            if (Request["accountId"] != null)
            {
                string accountid = Request["accountId"];
                DataSet ds_account = DataDB.GetData.GetDataSet("SELECT Url FROM t_account WHERE ID=" + SqlNum(accountid), DB.Common.ConnectionStr.GetPath());
                string accUrl = Convert.ToString(ds_account.Tables[0].Rows[0][0]);
                if (accUrl.EndsWith(";")) { accUrl = accUrl.Remove(accUrl.Length - 1, 1); }
                arr = accUrl.Split(';');
            }
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                bool IsOu = q % 2 == 0;
                string trClass = "";
                bool bol = false;//搜索
                // Exposure is this advertiser's count divided by the maximum, rounded to 3 places.
                // For example, 4 appearances against a maximum of 8 give 0.5. ls is not empty here
                // because this loop runs only when rows exist.
                double bgl = Math.Round(Convert.ToDouble(dt.Rows[j]["numtimes"]) / ls[ls.Count - 1], 3);
                // Average rank is rounded to one decimal and capped at 10 for filtering and for
                // the chart. The table cell shows the uncapped rounded value.
                double avgpos = (Math.Round(Convert.ToDouble(dt.Rows[j]["avgpos"]), 1) > 10 ? 10 : Math.Round(Convert.ToDouble(dt.Rows[j]["avgpos"]), 1));
                // Quadrants: 0 shows every row. 1 means exposure at least 0.5 with rank at most 5.
                // 2 means exposure at most 0.5 with rank at most 5. 3 means exposure at most 0.5
                // with rank at least 5. 4 means exposure at least 0.5 with rank at least 5. The
                // bounds are inclusive, so a row with exactly 0.5 or 5 matches more than one
                // quadrant.
                if (area == "0") { bol = true; } else if (area == "1")
                {
                    if (bgl >= 0.5 && avgpos <= 5) bol = true;
                }
                else if (area == "2")
                {
                    if (bgl <= 0.5 && avgpos <= 5) bol = true;
                }
                else if (area == "3")
                {
                    if (bgl <= 0.5 && avgpos >= 5) bol = true;
                }
                else if (area == "4")
                {
                    if (bgl >= 0.5 && avgpos >= 5) bol = true;
                }
                // Striping uses q, which counts only the rows shown, so alternation stays even
                // after the area filter hides rows.
                if (!IsOu) { trClass = "bgf8"; }

                string strJiaRu = "";

                // Runs one lookup per advertiser to choose between the "add to my follows" link
                // and the already-added label.
                string sqltest = "select * from t_competitor where adid =" + dt.Rows[j]["comid"].ToString();
                DataSet dstest = DataDB.GetData.GetDataSet(sqltest, DB.Common.ConnectionStr.GetPath());
                DataTable dttest = dstest.Tables[0];
                strJiaRu = (dttest.Rows.Count == 0 ? "<a class='blue udline' onclick='addInterestCom(this)' val='" + dt.Rows[j]["comid"].ToString() + "' >添加到我的关注</a>" : "<a class='blue udline' onclick='javascript:void(0)' val='" + dt.Rows[j]["comid"].ToString() + "'>已添加到关注</a>");

                // Only rows that pass the area filter go into the table. The chart data built
                // below includes every row.
                if (bol)
                {
                    // The avgpos and bgl attributes feed clickSort on the header cells.
                    // bgl.ToString("p") formats the ratio as a percentage in the current culture,
                    // so 0.5 shows as 50 percent.
                    strEnt += "<tr isSortRow='true' avgpos='" + Math.Round(Convert.ToDouble(dt.Rows[j]["avgpos"]), 1) + "' rowId='" + dt.Rows[j]["comid"].ToString() + "' rowName='" + HttpUtility.HtmlAttributeEncode(dt.Rows[j]["name"].ToString()) + "' rowUrl='" + HttpUtility.HtmlAttributeEncode(dt.Rows[j]["url"].ToString()) + "' bgl='" + bgl + "' onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (IsOu ? 0 : 1).ToString() + ")' class='" + trClass + "'> <td>" + HttpUtility.HtmlEncode(dt.Rows[j]["name"].ToString()) + "</td>  <td>" + HttpUtility.HtmlEncode(dt.Rows[j]["url"].ToString()) + "</td> <td>" + bgl.ToString("p") + "</td> <td>" + Math.Round(Convert.ToDouble(dt.Rows[j]["avgpos"]), 1) + "</td> <td>" + strJiaRu + "</td> </tr>";
                    q++;
                }


                string iisOurs = "0";
                for (int k = 0; k < arr.Length; k++)
                {
                    string postUrl = Convert.ToString(dt.Rows[j]["url"]).Trim();
                    string posDB = arr[k];
                    if (posDB.Contains("http://")) { posDB = posDB.Substring(7); }
                    if (posDB.Contains("https://")) { posDB = posDB.Substring(8); }
                    if (posDB.Contains("www.")) { posDB = posDB.Substring(posDB.IndexOf(".") + 1); }
                    if (posDB.Contains("/")) { posDB = posDB.Substring(0, posDB.IndexOf("/")); }

                    if (posDB.Equals(postUrl))
                    {
                        iisOurs = "1";
                        break;
                    }
                    else
                    {
                        iisOurs = "0";
                    }
                }
                // oldRes gathers one flag per row, joined with colons, such as "0:1:0".
                if (j == 0) { oldRes += iisOurs; }
                else { oldRes += (":" + iisOurs); }
                // res keeps four '|'-separated fields: names, capped ranks, exposure times 100,
                // and own-site flags. Each field is a colon-joined list that grows by splitting
                // and rebuilding. For example, after two rows it reads "A:B|3.2:6|100:50|0:1".
                if (res.Length == 0) { res += dt.Rows[j]["name"].ToString() + "|" + avgpos + "|" + bgl * 100 + "|" + oldRes; }
                else { res = res.Split('|')[0] + ":" + dt.Rows[j]["name"].ToString() + "|" + res.Split('|')[1] + ":" + avgpos + "|" + res.Split('|')[2] + ":" + bgl * 100 + "|" + oldRes; }
            }
            strKey += "</table>";
            if (!(dt.Rows.Count > 0)) { strEnt += "<tr><td colspan='5' style='text-align:center'>这个关键词暂无数据!</td></tr>"; }

            strEnt += "</table>";

            // The chart is added only when there is data. The extra chart-name and day-range
            // parameters are joined with &amp; because the string ends up inside HTML attributes.
            if (dt.Rows.Count > 0)
            {
                res = res + "&amp;mymdname=关键词企业竞争分析&amp;mydate=近" + diffday.ToString() + "天";
                strKey += GetKeywords("mydata=" + res + "");//折现图
            }
            // Output order is the chart wrapper, then the advertiser grid.
            strKey += strEnt;
            Response.Write(strKey);
        }

        #region 购买模块
        // Grants a module to a user by inserting a t_userpriv row with state 1 and both dates set
        // to now. The response stays empty for this branch.
        if (Request["IsBuyModule"] != null && Request["UserId"] != null && Request["ModuleId"] != null)
        {
            string userid = Request["UserId"].ToString();
            string moduleid = Request["ModuleId"].ToString();
            string sql = "insert into t_userpriv(tpid,userid,state,startdate,rdate) values(" + SqlNum(moduleid) + "," + SqlNum(userid) + ",1,datetime(CURRENT_TIMESTAMP,'localtime'),datetime(CURRENT_TIMESTAMP,'localtime'))";
            int tt = DataDB.GetData.ExecNoQ(sql, DB.Common.ConnectionStr.GetPath());
        }
        #endregion
    }

    /// <summary>
    /// Builds object/embed markup for ../Chart/plot.swf and passes myData unchanged as FlashVars,
    /// both in the param element and in the embed attribute.
    /// </summary>
    private String GetKeywords(string myData)
    {
        string str = "";
        str = "<object width='600' height='400' codebase='http://fpdownload.macromedia.com/get/flashplayer/current/swflash.cab' id='Flash1' classid='clsid:D27CDB6E-AE6D-11cf-96B8-444553540000'>";
        str += "<param value='../Chart/plot.swf' name='movie'><param value='high' name='quality'><param value='#ffffff' name='bgcolor'><param value='Opaque' name='wmode'>";
        str += "<param value='" + myData + "' name='FlashVars'>";
        str += "<embed width='600' align='middle' height='400' pluginspage='http://www.adobe.com/go/getflashplayer' type='application/x-shockwave-flash' loop='false' play='true' flashvars='" + myData + "' name='plot' bgcolor='#ffffff' quality='high' wmode='opaque' src='../Chart/plot.swf'> ";
        str += "</object>";
        return str;
    }

    #region 添加关注词
    /// <summary>
    /// Rebuilds the scroll container of the watched-keyword panel with the same header, two-per-row
    /// layout and star rules as Page_Load. On an exception it logs the message and returns whatever
    /// markup was built up to that point.
    /// </summary>
    [AjaxPro.AjaxMethod()]
    public string GetAttentionKeyWordTostring(string accountid)
    {
        string strJJB = "";
        try
        {
     

            DataSet ds = getAttentionKeyWord(accountid);
            strJJB += "<tr><td colspan='4' style='padding-left:0px;'><div  style='overflow: scroll; overflow-x: hidden; height: 180px;'><table width='700' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop'  style='margin-left:0px'>";
                      strJJB+=" <tr>" ;
                           strJJB+="<th align='center' valign='middle' scope='col'  width=25% >关键词</th>" ;
                         strJJB+=" <th align='center' valign='middle' scope='col' width=25% >竞争数据状态</th>";
                         strJJB+=" <th align='center' valign='middle' scope='col' width=25% >关键词</th>";
                        strJJB+="<th align='center' valign='middle' scope='col'  width=25% >竞争数据状态</th>" ;
                      strJJB+="</tr>" ;

                            if(ds.Tables[0].Rows.Count==0)
                            {
                            strJJB+="<tr><td colspan='4'>暂无数据...</td></tr>";
                            }else
                            {
                                
                                for(int i=0;i<ds.Tables[0].Rows.Count;i++)
                                { 


                                if (i % 2 == 0) { strJJB += "<tr>"; }
                                      strJJB+="<td class='"+(int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) >= 3 ? "trGridRow" : "")+"'  key='" + HttpUtility.HtmlAttributeEncode(ds.Tables[0].Rows[i]["keyword"].ToString()) + "'  takeyid='" + ds.Tables[0].Rows[i]["keyid"].ToString() + "'   style='text-align:left; padding-left:20px' onmouseout='showdelete1(0," + ds.Tables[0].Rows[i]["id"] + ")' onmousemove='showdelete1(1," + ds.Tables[0].Rows[i]["id"] + ")'><div class='fl' style='word-break:break-all;' title='" + HttpUtility.HtmlAttributeEncode(ds.Tables[0].Rows[i]["keyword"].ToString()) + "'>" + HttpUtility.HtmlEncode(DB.Common.SubStrBeautiful.cutStr(ds.Tables[0].Rows[i]["keyword"].ToString(), 16, "...")) + "</div><div class='fr'><img id='img" + ds.Tables[0].Rows[i]["id"] + "' align='absmiddle'   src='../images/delete1.gif' width='18' height='18' style='display:none;cursor:hand;padding-right:10px;' onclick='deleteKwd(" + ds.Tables[0].Rows[i]["id"] + "," + SqlNum(accountid) + ")' /></div></td>";
                                      strJJB+="<td>"+(int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) >= 9 ? "<span style='width:20px;'>&nbsp;&nbsp;&nbsp;</span>" : "<img align='absmiddle' src='../images/xuanz.gif' width='20' height='20' />")+"<img align='absmiddle' src='../images/" + (int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) < 3 ? "0" : ((int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) >= 3 && int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) < 6) ? "1" : ((int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) >= 6 && int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) < 9) ? "2" : "3")))+ "star.gif' width='68' height='16' /><img align='absmiddle' src='../images/" + (int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) < 3 ? "0" : ((int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) >= 3 && int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) < 6) ? "1" : ((int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) >= 6 && int.Parse(ds.Tables[0].Rows[i]["cnt"].ToString()) < 9) ? "2" : "3")))+ "dui.gif' width='20' height='20' style='cursor:hand;'onmouseout= 'tishi(this," + ds.Tables[0].Rows[i]["cnt"].ToString() + ",0)' onmousemove= 'tishi(this," + ds.Tables[0].Rows[i]["cnt"].ToString() + ",1)' /></td>";
                               if ((i + 1) % 2 == 0) { strJJB += "</tr>"; }  
                                }

                            
                            }

                        strJJB+="</table></div></td></tr>" ;

        }
        catch (Exception ex)
        {
            DB.Common.LogInfo.WLlog(ex.Message);
        }
        return strJJB;
    }
    /// <summary>
    /// 获取添加关注词列表
    /// </summary>
    /// <param name="accountid"></param>
    [AjaxPro.AjaxMethod()]
    public DataSet getAttentionKeyWord(string accountid)
    {
        // On failure the empty DataSet is returned with no tables, and the error message is
        // logged.
        DataSet ds = new DataSet();
        try
        {
            // Lists the account's watched keywords: the t_key_compete id used for deletion, the
            // keyword id, the data count cnt and the keyword text.
            string sql = "select a.id, a.keyid,a.cnt,b.keyword from  t_key_compete a,T_All_Keyword b where a.keyid=b.ID  and a.accountid=" + SqlNum(accountid);
            ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
        }
        catch (Exception ex)
        {
            DB.Common.LogInfo.WLlog(ex.Message);
        }
        return ds;
    }
    /// <summary>
    ///   -----------1.当keyword 已经存在 把keywordID带出来
    ///    ---------3，t_key_compete 关联表把keywordID accountID 插进去
    ///    ---------2.当keyword不存在  把keyword插进去------再次执行3
    /// </summary>
    /// <param name="accountid"></param>
    /// <param name="keyword"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod()]
    public string AddAttentionKeyWord(string accountid, string keyword)
    {
        // Follows the summary's steps. It refuses when 20 are already watched or when this account
        // already watches the keyword. Otherwise it reuses or creates the shared keyword row and
        // then links it to the account. An exception is logged and yields an empty string.
        string result = "";
        try
        {
            // Length is checked before Trim, so surrounding spaces count toward the 64-character
            // limit. A null keyword throws here and ends in the catch.
            if (keyword.Length > 64)
            {
                return "输入字符过长";
            }
            DataSet ds = new DataSet();
            keyword = keyword.Trim();
            string sqls;
            // One batch with three statements returns three tables: Tables[0] is this account's
            // existing link to the keyword, Tables[1] is the account's link count, and Tables[2]
            // is the shared keyword row.
            sqls = "select a.id, a.keyid,a.cnt,b.keyword from  t_key_compete a,T_All_Keyword b where a.keyid=b.ID  and a.accountid=" + SqlNum(accountid) + " and b.keyword='" + SqlText(keyword) + "';";//判断关键词是否存在
            sqls += "select count(0) from  t_key_compete a,T_All_Keyword b where a.keyid=b.ID  and a.accountid=" + SqlNum(accountid) + ";";//判断关注关键词是否满20条
            sqls += "select * from T_All_Keyword where keyword='" + SqlText(keyword) + "' ";
            ds = DataDB.GetData.GetDataSet(sqls, DB.Common.ConnectionStr.GetPath());
            // Adding is allowed while the count is below 20, so the 20th keyword is accepted and
            // the 21st is refused.
            if (int.Parse(ds.Tables[1].Rows[0][0].ToString()) < 20)
            {
                if (ds.Tables[0].Rows.Count > 0) { result = "该关键词已经添加，请勿重复添加"; }
                else
                {
                    // "0" marks that no keyword id has been found yet. It stays "0" if the insert
                    // affects no rows.
                    string keywordID = "0";
                    if (ds.Tables[2].Rows.Count > 0)
                    {
                        keywordID = ds.Tables[2].Rows[0]["id"].ToString();
                    }
                    else
                    {
                        // When the keyword is new, it is inserted and then read back by its text
                        // to get the generated id.
                        string sql = "insert into T_All_Keyword(keyword)values('" + SqlText(keyword) + "')"; //精简去重插入
                        int t1 = DataDB.GetData.ExecNoQ(sql, DB.Common.ConnectionStr.GetPath());
                        if (t1 > 0) {
                            string sq4 = "select * from T_All_Keyword where keyword='"+ SqlText(keyword) +"';";
                            keywordID = DataDB.GetData.GetDataSet(sq4, DB.Common.ConnectionStr.GetPath()).Tables[0].Rows[0]["id"].ToString();
                        }
                    }
                    if (keywordID == null || keywordID == "0")
                    {
                        result = "添加异常";
                    }
                    else
                    {
                        // The keyword id is written as quoted text, with its quotes doubled.
                        string sqlA = "insert into t_key_compete(accountid,keyid) values(" + SqlNum(accountid) + ",'" + SqlText(keywordID) + "')";
                        int t2 = DataDB.GetData.ExecNoQ(sqlA, DB.Common.ConnectionStr.GetPath());

                        if (t2 > 0)
                        {
                            result = "添加成功";
                        }
                        else
                        {
                            result = "添加异常";
                        }
                    }
                }
            }
            else { result = "最多可同时监测20个关键词，删除部分关键词后在添加"; }

        }
        catch (Exception ex)
        {
            DB.Common.LogInfo.WLlog(ex.Message);
        }
        return result;
    }
    /// <summary>
    /// 删除关注词
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod()]
    public string deleteAttentionKeyWord(string id)
    {
        try
        {
            string sql = "delete from t_key_compete where id=" + SqlNum(id);
            int result = DataDB.GetData.ExecNoQ(sql, DB.Common.ConnectionStr.GetPath());
            // Deletes one watched-keyword link by its t_key_compete id. It returns "1" when a row
            // was removed. It returns "0" when nothing matched or an exception was logged.
            return result > 0 ? "1" : "0";
        }
        catch (Exception ex) { DB.Common.LogInfo.WLlog(ex.Message); }
        return "0";
    }
    #endregion

    /// <summary>
    /// 数字参数转为安全的SQL数字
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private static string SqlNum(string value)
    {
        long number;
        // Null becomes empty before trimming. Anything long.TryParse rejects becomes "0". For
        // example, " 42 " gives "42", "-7" gives "-7", and "4a" or a value beyond the long range
        // gives "0".
        return long.TryParse((value ?? "").Trim(), out number) ? number.ToString() : "0";
    }

    /// <summary>
    /// 文本参数转为安全的SQL字符串内容
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private static string SqlText(string value)
    {
        // Doubles every single quote so the text stays inside a quoted SQL literal. For example,
        // it's becomes it''s. Null becomes an empty string.
        return value == null ? "" : value.Replace("'", "''");
    }
}
