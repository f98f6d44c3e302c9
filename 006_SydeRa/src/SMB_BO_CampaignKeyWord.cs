/*
 * Builds the HTML fragments and SQL filter text for a keyword bidding page: a campaign and group
 * tree, a tag list, a summary line of keyword counts, and a paged keyword table with sortable
 * headers. GetCampaign and GetGroup look in the UserCatch cache first, fall back to
 * T_CampaignKeyWord on a miss, and store only non-empty results. GetKeyTable and GetKeyTableEdu
 * first turn the client's short sort code into a column expression in que.orderZD, then call
 * GetKeyList. GetKeyList turns the query object into ORDER BY and WHERE text plus time-window
 * column names, runs it, and copies the generated SQL back into que.outsql before any markup is
 * written. Both table methods return the markup and the total row count joined by "$$$$". Three
 * private helpers escape text and strip number lists before those values are spliced into SQL.
 */
using System;
using System.Data;
using ServerStart;
using DB.Lib;
using DB.Common;
using DB.BU;
using System.Text.RegularExpressions;
using IxnoFen;

namespace SydeRa
{
    /// <summary>
    /// Only static members and no fields of its own. The state it touches lives in the UserCatch
    /// cache, the HTTP session and the query objects passed in, which GetKeyTable, GetKeyTableEdu
    /// and GetKeyList change in place.
    /// </summary>
    public class SMB_BO_CampaignKeyWord
    {
        /// <summary>
        /// 添加账户页面，推广计划、推广组、关键词数据
        /// </summary>
        /// <returns></returns>
        public static string GetMenuTree(string accountid)
        {
            // Any exception thrown while reading campaigns, groups or row columns is logged and
            // turned into an empty string. That is the same result as an account with no
            // campaigns, so a caller cannot tell a failure from an empty tree.
            try
            {
                // The campaign rows must provide id, aname, mprice_factor, cnt and realid. Each
                // row becomes one dd node, and its element ids (dd_, img_, imgs_, span_plan_) all
                // carry the campaign id that leftshow and leftshowWJ receive on the client.
                DataSet dsCampaign =GetCampaign(accountid);
                string strResult = "";
                if (dsCampaign != null && dsCampaign.Tables != null && dsCampaign.Tables.Count > 0 && dsCampaign.Tables[0].Rows != null && dsCampaign.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in dsCampaign.Tables[0].Rows)
                    {
                        // The campaign id is written unquoted into the onclick calls, so it has to
                        // be numeric for the generated script to be valid. The visible name goes
                        // through COM_App_Class.cutStr with a limit of 16 and a ".." suffix.
                        strResult += "<dd id='dd_" + dr["id"].ToString() + "'><h5   id='img_" + dr["id"].ToString() + "' style='height:10px'><span><img id='imgs_"
                            + dr["id"].ToString() + "' onclick='leftshowWJ(" + dr["id"].ToString() + ")' src='../images/zhankai1.png' style='float:left;margin-right:5px;' >"
                            + "<a   href='javascript:;' onclick='leftshow(" + dr["id"].ToString() + ")' style='float:left;'>" + COM_App_Class.cutStr(dr["aname"].ToString(), 16, "..") + "</a>";

                        // The settings icon passes the campaign id together with that campaign's
                        // raw mprice_factor value to showdownarea, so the client receives the
                        // factor without a second request.
                        strResult += "<a   style='float:left'  class='icon-operate'  id='imgs_" + dr["id"].ToString() + "' onclick='showdownarea(" + dr["id"].ToString() + "," + dr["mprice_factor"] + ")'   title='设置'></a>";

                        // cnt is compared as text, so only the exact value "1" adds the
                        // lower-average-CPC marker icon. Both branches close the span opened for
                        // the name, which keeps the h5 markup balanced whichever branch runs.
                        bool bl = (dr["cnt"].ToString() == "1");
                        if (bl == true)
                        {
                            strResult += "<i  class='icon-op'   style='float:right'  title='设置了降低平均cpc'></i></span>";
                        }
                        else
                        {
                            strResult += "</span>";
                        }

                        strResult += "</h5>";

                        // GetGroup is called again for every campaign row with the same accountid.
                        // It asks UserCatch first, so after one non-empty load the later calls can
                        // be answered from the cache. If the group set is empty, each campaign
                        // gets the "no valid data" placeholder instead of a list.
                        DataSet dsGroup = GetGroup(accountid);
                        if (dsGroup != null && dsGroup.Tables != null && dsGroup.Tables.Count > 0 && dsGroup.Tables[0].Rows != null && dsGroup.Tables[0].Rows.Count > 0)
                        {
                            bool display = false;
                            // Groups are matched on realcampaignid against the campaign's realid,
                            // not its id. The realid is inserted unquoted into the
                            // DataTable.Select expression, so it must be numeric for the
                            // expression to parse; a parse error lands in the catch below.
                            DataRow[] drGroups = dsGroup.Tables[0].Select("realcampaignid=" + dr["realid"].ToString() + "");
                            // display is false at this point, so the ul is written with no inline
                            // style. Its id span_plan_<campaign id> is the handle the client uses
                            // to find the list under a campaign.
                            strResult += "<ul  " + (display == true ? "style='display:block'" : "") + " id='span_plan_" + dr["id"] + "'>";
                            foreach (DataRow drg in drGroups)
                            {
                                string strName = drg["aname"].ToString();
                                string strShort = COM_App_Class.cutStr(strName, 14, "..");
                                // The full group name goes into the title attribute while the link
                                // text is cut to 14 characters. get_coloc receives both the
                                // campaign id and the group id, and the li value carries the group
                                // id.
                                strResult += "<li value='" + drg["id"] + "'><a onclick='get_coloc(" + dr["id"].ToString() + "," + drg["id"] + ")' id='group" + drg["id"] + "' href='javascript:;' title='" + strName + "'>" + strShort + "</a></li>";
                            }
                            strResult += "</ul>";

                        }
                        else
                        {
                            strResult += "<div class='treechilid paddingL15'> <div class='floatL PL5'>无有效数据</div></div>";
                        }

                        strResult += "</dd>";

                    }

                    // Campaigns appear in the order the cached or queried DataSet lists them. No
                    // sorting happens here.
                    return strResult;
                }
                else
                {
                    return "";
                }

            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.ToString());
                return "";
            }

        }


        /// <summary>
        /// 根据账户ID获取所有标签以list显示
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static string GetTagList(string accountid)
        {
            // accountid is parsed outside any try block, so a non-numeric value throws out of this
            // method. A null DataSet, no tables or no rows all produce the fixed "no tags"
            // placeholder block.
            DataSet ds = DBkeyword.GetTagList(int.Parse(accountid));
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return "<div class='treechilid'> <div class='floatL PL5'> <img src='../images/icon7.gif' /></div> <div class='floatL PL5'>没有标签</div> <div class='floatR'></div></div>";
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // index starts at 1 and numbers the edit buttons btnEditTag1, btnEditTag2, and so on.
            // That gives each button a distinct id, and OpenLayerTag receives that id together
            // with the layer name divEditTag and the tag name.
            int index = 1;
            string tagname;
            foreach (DataRow item in ds.Tables[0].Rows)
            {
                // Only the visible link text is shortened to 12 characters. The ids, the title and
                // the JavaScript arguments below use the full raw tag name.
                tagname = COM_App_Class.cutStr(item["tagname"].ToString(), 12, "..");
                // Before the raw tag name goes into the id attribute and the single-quoted script
                // arguments, backslashes are doubled and then each double quote gets a backslash
                // in front. For example, a"b becomes a\"b. Doubling backslashes first matters:
                // done the other way round, the backslashes added for quotes would be doubled
                // again.
                sb.Append("<dd id=\"ddtag_" + item["tagname"].ToString().Replace(@"\", @"\\").Replace(@"""", @"\""") + "\" class=\"on\"> <h4  class=\"icon-file\"><a href=\"javascript:;\" onclick=\"queTag('" + item["tagname"].ToString().Replace(@"\", @"\\").Replace(@"""", @"\""") + "')\"").Append(" title=\"" + item["tagname"].ToString().Replace(@"\", @"\\").Replace(@"""", @"\""") + "\">").Append(tagname).Append("</a><a  id =\"btnEditTag" + index + "\" href=\"javascript:;\" onclick=\"OpenLayerTag('btnEditTag" + index + "','divEditTag','" + item["tagname"].ToString().Replace(@"\", @"\\").Replace(@"""", @"\""") + "')\" > <i class=\"icon-edit\" title=\"修改标签\"></i></a><a href=\"javascript:;\" onclick=\"DelTag('" + item["tagname"].ToString().Replace(@"\", @"\\").Replace(@"""", @"\""") + "')\" ><img src=\"../images/edit_D.gif\"  title=\"删除标签\"  /> </a></h4> </dd>");
                index++;
            }
            return sb.ToString();
        }


        /// <summary>
        /// 获取当前账户下所有推广计划
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static DataSet GetCampaign(string accountid)
        {
            try
            {
                // A null from UserCatch.Instance.Campaign counts as a cache miss and triggers a
                // database read. Any non-null DataSet, even an empty one, is returned as it is.
                DataSet ds = UserCatch.Instance.Campaign(accountid);
                if (ds == null)
                {
                    // accountid is parsed to int here, so a non-numeric id throws. The catch below
                    // logs it and returns null.
                    ds = T_CampaignKeyWord.GetPlanByAccountId(int.Parse(accountid));
                    // Only a DataSet with at least one row is written back to the cache. An
                    // account without campaigns is therefore read from the database again on every
                    // call.
                    if (ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        UserCatch.Instance.WriteCampaign(accountid, ds);
                    }
                }

                return ds;
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.ToString());
                // Callers such as GetMenuTree must accept null, because every exception on the
                // cache or database path ends here.
                return null;
            }

        }

        /// <summary>
        /// 获取当前账户下所有广告组
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        public static DataSet GetGroup(string accountid)
        {
            try
            {
                // A null from UserCatch.Instance.Group counts as a miss. Unlike GetCampaign, the
                // accountid string is passed on unparsed, so no FormatException can come from this
                // method itself.
                DataSet ds = UserCatch.Instance.Group(accountid);
                if (ds == null)
                {
                    ds = T_CampaignKeyWord.GetGroup(accountid);
                    // As with campaigns, an empty group result is not cached. Only a DataSet with
                    // rows is stored, under the account id.
                    if (ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        UserCatch.Instance.WriteGroup(accountid, ds);
                    }
                }

                return ds;
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.ToString());
                return null;
            }

        }

        /// <summary>
        /// 获取排序标示
        /// </summary>
        /// <param name="type">0升序，1降序</param>
        /// <returns></returns>
        public static string GetSortMark(int type)
        {
            // 0 gives the "up" arrow class. Every other value, not just 1, gives the "down" arrow,
            // so the table methods can pass orderTy directly.
            if (type == 0)
                return "<i class='icon-arrow-ud up'></i>";
            else
                return "<i class='icon-arrow-ud down'></i>";
        }

        /// <summary>
        /// 根据优化类型ID获取优化类型名称
        /// </summary>
        /// <param name="rolegoalId"></param>
        /// <returns></returns>
        public static string GetGoalNameByidGetList(long rolegoalId)
        {
            // The CPC goal id returns its fixed name without touching the database or the session.
            // This lets the table methods call the lookup freely for that goal.
            if (rolegoalId == SEMRuleType.CPC_TYPE)
                return "降低平均CPC";

            DataSet dsRolegoalname = new DataSet();
            // The whole goal list is loaded with argument 0 on every call that gets past the CPC
            // check. The table methods call this once per row that has a goal id, so a page can
            // trigger as many loads as it has rows.
            dsRolegoalname = DBkeyword.GetRolegoalName(0);
            // The list is stored in Session["rolegoalname"] on each call, so this method needs a
            // live HttpContext.Current with session state. Outside a web request the property
            // access throws.
            System.Web.HttpContext.Current.Session["rolegoalname"] = dsRolegoalname;
            foreach (DataRow item in dsRolegoalname.Tables[0].Rows)
            {
                // Ids are compared as strings and the first matching row wins. An id missing from
                // the list yields an empty name, which the table code then treats like "no goal".
                if (item["id"].ToString() == rolegoalId.ToString())
                    return item["aname"].ToString();
            }
            return "";
        }



        /// <summary>
        /// 获取关键词table方法
        /// </summary>
        /// <param name="que"></param>
        /// <returns></returns>
        public static string GetKeyTable(SMB_BDO_QueKeyWord que)
        {
            // The three constant defaults are replaced at once by values derived from
            // que.screenWidth. For example, 1440 gives a row width of 1240px (1440 - 200) and a
            // scrolling area of 1001px (1440 - 200 - 239). A non-numeric screenWidth throws.
            string screenWidth = Convert.ToInt32("1440").ToString();
            string set_divHeader = Convert.ToInt32("1071").ToString() + "px";
            string set_dataTable = Convert.ToInt32("832").ToString() + "px";
            screenWidth = que.screenWidth;
            set_divHeader = (Convert.ToInt32(screenWidth) - 200).ToString() + "px";
            set_dataTable = (Convert.ToInt32(screenWidth) - 200 - 239).ToString() + "px";
            // ordernameC keeps the client's short code, such as "kw" or "pr". The header loop
            // compares against that code, while que.orderZD receives the column expression. An
            // empty code becomes "st", so the state column is the default sort.
            string ordernameC = que.orderZD;
            int orderTy = 0;
            if (ordernameC == "")
            {
                ordernameC = "st";
            }
            string orderName;
            // Maps each short code to the SQL sort expression GetKeyList will use. "le" is
            // bracketed, "lp" expands to two columns, "yj" sorts by price times mprice_factor, and
            // any unknown code falls back to state.
            switch (ordernameC)
            {
                case "qs": orderName = "qscore"; break;
                case "st": orderName = "state"; break;
                case "pl": orderName = "planname"; break;
                case "gr": orderName = "groupname"; break;
                case "kw": orderName = "keyword"; break;
                case "le": orderName = "[level]"; break;
                case "go": orderName = "rolegoalid"; break;
                case "pr": orderName = "price"; break;
                case "mth": orderName = "matchtype"; break;
                case "ma": orderName = "maxprice"; break;
                case "ar": orderName = "areaid"; break;
                case "clicks": orderName = "clicks"; break;
                case "cpc": orderName = "cpc"; break;
                case "mo": orderName = "Maxpricemode"; break;
                case "lp": orderName = "kpostype,lastpos"; break;
                case "machinetype": orderName = "machinetype"; break;
                case "yj": orderName = "price*mprice_factor"; break;           //79使用出价因子*单价
                case "ycb": orderName = "mprice_factor"; break;           //80出价因子
                case "exelasttime": orderName = "exelasttime"; break;
                case "zixunliang": orderName = "consultation"; break;           //52咨询量
                case "zhuanhualv": orderName = "cvr"; break;                    //66转化率
                case "zhuanhuachengben": orderName = "cpcv"; break;                    //67平均转化成本
                default: orderName = "state"; break;
            }
            // que.orderZD must hold the column expression before GetKeyList runs at 287, because
            // GetKeyList builds its ORDER BY from this field. Sort direction is added there from
            // que.orderType, not here.
            que.orderZD = orderName;
            // orderType "0" means ascending and sets orderTy to 0. Any other value is handled as
            // descending, with orderTy 1. orderTy only decides which arrow GetSortMark draws on
            // the active header.
            if (que.orderType == "0")
            {
                orderTy = 0;
                if (orderName == "state")
                {
                    orderName = "rolestate desc,state asc";
                }
                else
                {
                    orderName += " asc";
                }
            }
            else
            {
                orderTy = 1;
                // The position sort "lp" is the one code whose descending form names both kpostype
                // and lastpos with explicit directions.
                if (ordernameC == "lp")
                {
                    orderName = " kpostype desc,lastpos desc ";
                }
                else
                {
                    if (orderName == "state")
                    {

                        orderName = "rolestate desc,state desc";
                    }
                    else
                    {
                        orderName += " desc ";
                    }
                }
            }

            // GetKeyList both runs the query and writes the generated SQL into que.outsql. The
            // header below reads that field, so this call has to come before the header is built.
            DataSet list = GetKeyList(que);
            // With no rows, the method returns a single placeholder row whose script disables the
            // #Downloads control, followed by "$$$$0". Callers that split on "$$$$" still find a
            // count in that case.
            if (list == null || list.Tables.Count < 1 || list.Tables[0].Rows.Count < 1)
            {
                string info = "暂无数据！";
                return "<tr><td colspan='8' align=\"center\"><span id='mie' onclick='Get_count(0);'><script type=\"text/javascript\">$(\"#Downloads\").attr(\"disabled\", \"disabled\"); </script>" + info + "</td></tr>" + "$$$$" + "" + (0).ToString() + "";
            }
            // The second table of the result carries the total match count across all pages in its
            // first cell. Only the first table holds the current page's rows.
            int rowCount = int.Parse(list.Tables[1].Rows[0][0].ToString());

            System.Text.StringBuilder strHeader = new System.Text.StringBuilder();

            int rolegoID = 0;
            bool hasHeader = false;
            // Pages of 100 rows or fewer get the hover editors, pen icons and the NotFollow
            // bid-limit link. Larger pages get plain cells. For example, RowCount "50" enables
            // them and "200" does not. A non-numeric RowCount throws.
            if (int.Parse(que.RowCount) <= 100)
            {
                hasHeader = true;
            }
            //有限宽度
            strHeader.Append("<div id='trfixed' style='width:" + set_divHeader + "; height:33px;'>");
            #region 固定表头
            // The fixed left block is 200 wide and holds the checkbox, state and keyword columns.
            // Every data row repeats the same 200-wide block, so the columns line up.
            strHeader.Append("<div class='fl' style='width:200;height:33px' >");
            strHeader.Append("<table width='100%' height='33px' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop-border'>");
            strHeader.Append("<tr>");
            // The first header cell re-enables #Downloads, the counterpart of the empty-result
            // script. It also stores que.outsql and the first row's mediaid in hidden inputs for
            // client script.
            strHeader.Append("<th width='20' scope='col' > <script type=\"text/javascript\">$(\"#Downloads\").attr(\"disabled\", \"\"); </script><input type='hidden'  id='htdtableid' value=\"" + que.outsql + "\" /> <input type='hidden'  id='mediaidtype' value=\"" + list.Tables[0].Rows[0]["mediaid"].ToString() + "\" /></th>");
            // Each sortable header calls orderbyData(1, code) with its own short code. Only the
            // header whose code equals ordernameC gets the GetSortMark arrow; the others show the
            // neutral icon.
            strHeader.Append("<th width='40' scope='col' ><a href='#' style='text-decoration:none;' onclick=\"orderbyData(1,'st');\">状态" + (ordernameC == "st" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "</a></th>");
            strHeader.Append("<th width='140' scope='col'> <a href='#' style='text-decoration:none;' onclick=\"orderbyData(1,'kw');\">关键词" + (ordernameC == "kw" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a></th>");
            strHeader.Append("</tr></table>");
            strHeader.Append("</div>");
            #endregion

            #region fr右边滚动
            // The right block hides horizontal overflow and is named frScrollLeft, the same name
            // every row's right block gets. Client code can find all of these blocks by that one
            // name.
            strHeader.Append("<div class='fr' style='width:" + set_dataTable + ";overflow-x:hidden;height:33px' name='frScrollLeft'>");
            strHeader.Append("<table width='100%'  height='33px' border='1' cellspacing='0' cellpadding='0px' style='padding:0px;' class='tbl-Ttop-border' id='dataTableHeader'>  ");
            strHeader.Append("<tr>");
            // Each right-hand header carries a small handle span wired to MouseDownToResize,
            // MouseMoveToResize and MouseUpToResize, which lets the client adjust column widths.
            strHeader.Append("<th width='140' scope='col' cellpadding='0' padding='0'> <a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'gr');\">广告组" + (ordernameC == "gr" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='110' scope='col'><a href='#'  style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'pl');\">广告计划" + (ordernameC == "pl" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span> </th>");
            // The price column is labelled "PC price" only when sechiid is "132". Otherwise it
            // reads "current price".
            string priceName = "当前价格";
            if (que.sechiid == "132")
            {
                priceName = "PC价格";
            }
            // When iscpc is "1", the priority header is plain text with no sort link. This matches
            // the rows, where the priority content is blanked in CPC mode.
            if (que.iscpc != "1")
                strHeader.Append("<th width='70' scope='col'><a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'le');\">优先级" + (ordernameC == "le" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></th>");
            else
                strHeader.Append("<th width='70' scope='col'><span style='float:left;'>优先级</span>" + "<span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='180'><a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'go');\">竞价策略" + (ordernameC == "go" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='80' scope='col'><a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'pr');\">" + priceName + (ordernameC == "pr" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            // The mobile-ratio and mobile-price headers appear only when sechiid is "132". The row
            // loop adds the matching cells at 634 under the same test, so header and data column
            // counts agree.
            if (que.sechiid == "132")
            {
                strHeader.Append("<th width='100' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'ycb');\">移动出价比例" + (ordernameC == "ycb" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
                strHeader.Append("<th width='100' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'yj');\">移动价格" + (ordernameC == "yj" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            }

            strHeader.Append("<th width='130' scope='col'> <a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'ma');\">出价上下限" + (ordernameC == "ma" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='90'scope='col'> <a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'qs');\">质量度" + (ordernameC == "qs" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='90' scope='col'><a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'mo');\">调价上限" + (ordernameC == "mo" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='70' scope='col'> <a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' style='text-decoration:none;' onclick=\"orderbyData(1,'clicks');\">点击量" + (ordernameC == "clicks" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='60' scope='col'> <a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'cpc');\">CPC" + (ordernameC == "cpc" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='90' scope='col'> <a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'mth');\">匹配模式" + (ordernameC == "mth" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='100'scope='col'><a href='#' style='text-decoration:none;float: left; height: 23px; overflow: hidden;'  onclick=\"orderbyData(1,'ar');\">推广地域" + (ordernameC == "ar" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='100' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'lp');\">历史排位" + (ordernameC == "lp" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='150' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'exelasttime');\">执行时间" + (ordernameC == "exelasttime" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            // These three statistic headers (consultations, conversion rate, average conversion
            // cost) pair with the cells written at 835. Both sides test the same sechiid value.
            if (que.sechiid == "132")
            {
                strHeader.Append("<th width='100' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'zixunliang');\">咨询量" + (ordernameC == "zixunliang" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
                strHeader.Append("<th width='100' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'zhuanhualv');\">转化率" + (ordernameC == "zhuanhualv" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
                strHeader.Append("<th width='100' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'zhuanhuachengben');\">平均转化成本" + (ordernameC == "zhuanhuachengben" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            }
            strHeader.Append("</tr></table>");

            strHeader.Append("</div>");
            #endregion

            strHeader.Append("</div>");
            // cn counts the rows written so far. Only its parity is used, to stripe every second
            // row.
            int cn = 0;

            // The separator array is built once and reused for every row's areaid split.
            string[] noArr = new string[] { "," };

            foreach (DataRow dr in list.Tables[0].Rows)
            {
                // flg becomes true only when planid and groupid are both present and state is "0".
                // It gates the goal lookup, the priority text, the edit links and the full set of
                // role attributes on the checkbox.
                bool flg = false;
                string stateImg = "stopicon.png";
                string stateName = "";
                // State trace. A missing plan or group id gives the stop icon with "no bidding
                // rule". State "0" with rolestate "7" gives the paused icon. State "0" with
                // rolestate "-1" keeps the stop icon with an empty title. State "0" with any other
                // rolestate gives the running icon. Any other state gives the stop icon with "no
                // bidding rule".
                if (dr["planid"].ToString() == "" || dr["groupid"].ToString() == "")
                {
                    stateName = "尚未设置竞价规则";
                }
                else
                {
                    if (dr["state"].ToString() == "0")
                    {
                        if (dr["rolestate"].ToString() == "7")
                        {
                            stateImg = "zanicon.png";
                            stateName = "已暂停智能竞价";
                        }
                        else if (dr["rolestate"].ToString() != "-1")
                        {
                            stateImg = "onicon.png";
                            stateName = "已开启智能竞价";
                        }
                        flg = true;
                    }
                    else
                    {
                        stateImg = "stopicon.png";
                        stateName = "尚未设置竞价规则";
                    }
                }
                //获取竞价策略
                string goalname = "";
                // The goal name is lowercased so the later Contains("cpc") check also matches a
                // name written with capital "CPC". The rolegoalid text must be numeric here,
                // because Convert.ToInt32 parses it.
                if (flg == true && dr["rolegoalid"].ToString() != "")
                {
                    goalname = GetGoalNameByidGetList(Convert.ToInt32(dr["rolegoalid"].ToString())).ToLower();
                }

                string level = "";
                // Priority text is only produced for rows with flg set and a level value. The CPC
                // goal blanks it, level "1" shows as priority, and any other level shows as
                // normal.
                if (flg == true && dr["level"].ToString() != "")
                {
                    if (Convert.ToInt32(dr["rolegoalid"]) == SEMRuleType.CPC_TYPE)
                        level = "";
                    else
                        level = dr["level"].ToString() == "1" ? "优先" : "普通";
                }

                string show_L = "";
                string add_L = "";

                string roleId = "0";
                bool jingJiaStatus = true;
                string NotFollow = "";
                string followZhanList = "";
                // The edit-link fragments are built only for rows with flg set, a real roleid (not
                // empty, not "0") and a goal id. Each fragment opens an anchor but does not close
                // it; the cell that uses the fragment supplies the text and the closing tag.
                if (flg == true && dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                {
                    roleId = dr["roleid"].ToString();
                    if (dr["rolegoalid"].ToString() != "")
                    {
                        add_L = "<a  class='PL5'  style='text-decoration: none;'  id='aEditLevel" + roleId + "' onclick=\"OpenLayer('no" + dr["keyid"] + "', 'divEditOneLevel', " + roleId + ", " + dr["level"] + "); return false;\">";
                        show_L = "<a  class='PL5'  style='text-decoration: none;'  id='aEditRolegoal" + roleId + "' onclick=\"ShowRoleControl('0','" + dr["keyid"] + "','aEditRolegoal" + roleId + "')\">";
                        if (hasHeader)
                        {
                            // NotFollow stays empty unless hasHeader is true. That empty value
                            // sends the bid-limit cell into its plain branch at 645. When built,
                            // the maximum and minimum prices reach OpenLayer as one "max$min"
                            // string.
                            NotFollow = "<a  class='PL5' style='text-decoration: none;' id='aEditMaxPrice" + roleId + "' onclick=\"OpenLayer('aEditMaxPrice" + roleId + "', 'divEditOnePrice', " + roleId + ", '" + dr["maxprice"] + "$" + dr["minprice"] + "');return false;\">";
                        }
                    }
                }

                // CPC mode for the whole request (iscpc "1"), or a CPC plan marker on the row
                // (cntplancpc "1"), overrides the goal text, icon and title. It also clears show_L
                // and sets jingJiaStatus to false, which turns off the strategy hover editor. This
                // runs after the state logic so that it takes precedence.
                if (que.iscpc == "1")
                {
                    goalname = "降低平均cpc";
                    show_L = "";
                    stateImg = "icon-status.gif";
                    stateName = "已开启智能竞价";
                    jingJiaStatus = false;
                }
                else
                {
                    if (dr["cntplancpc"].ToString() == "1")
                    {
                        goalname = "降低平均cpc";
                        show_L = "";
                        stateImg = "icon-status.gif";
                        stateName = "已开启智能竞价";
                        jingJiaStatus = false;
                    }
                }

                // Match type 0 is the value displayed when the row's matchtype is empty. The
                // mapping at 733 only replaces it when a value is present.
                KeywordMatchType keyPip = (KeywordMatchType)0;

                // Even rows (cn = 0, 2, ...) get no extra class and odd rows get bgf8. changecolor
                // receives 0 or 1 as its third argument so that mouseout can tell which of the two
                // row styles applies.
                bool bo = cn % 2 == 0;

                strHeader.Append("<div style='width:" + set_divHeader + ";height:33px;' " + (bo ? "" : " class='bgf8'") + " onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (bo ? 0 : 1) + ")'>");
                #region 固定表头
                strHeader.Append("<div class='fl'  style='width:200;height:33px;' >");
                strHeader.Append("<table width='100%' height='33px' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop-border'>");
                strHeader.Append("<tr>");
                // For rows with flg set, the checkbox carries the real role id, priority and goal
                // for client-side batch actions. Other rows carry zeros and all get id cbkey0,
                // because rolegoID stays 0. The price attribute is unquoted and formatted with two
                // decimals, or left empty.
                if (flg)
                {
                    strHeader.Append("<td  width='20' ><input type='checkbox' id='cbkey" + roleId + "' name='cbKeywords'" + " roleid='");
                    strHeader.Append(roleId + "' planid='" + dr["planid"] + "' groupid='" + dr["groupid"] + "' keyid='");
                    strHeader.Append(dr["keyid"] + "' keyword='" + dr["keyword"] + "' level='" + dr["level"]);
                    strHeader.Append("' rolegoalid='" + dr["rolegoalid"] + "' qscore='" + dr["qscore"] + "'");
                    strHeader.Append("  price=" + ((dr["price"].ToString() == "") ? "" : Convert.ToDouble(dr["price"]).ToString("f2")) + "");
                    strHeader.Append(" machinetype='" + dr["machinetype"] + "'");
                    strHeader.Append(" /></td>");
                }
                else
                {
                    strHeader.Append("<td width='20' ><input type='checkbox' id='cbkey" + rolegoID + "' name='cbKeywords' roleid='0' planid='");
                    strHeader.Append(dr["planid"] + "' groupid='" + dr["groupid"] + "' keyid='" + dr["keyid"] + "' keyword='");
                    strHeader.Append(dr["keyword"] + "' level='0' rolegoalid='0'  qscore='" + dr["qscore"] + "'");
                    strHeader.Append(" price=" + ((dr["price"].ToString() == "") ? "" : Convert.ToDouble(dr["price"]).ToString("f2")) + "");
                    strHeader.Append(" machinetype='" + dr["machinetype"] + "'");
                    strHeader.Append("  /></td>");
                }
                // The icon file and title chosen by the state logic above are the only contents of
                // the state column.
                strHeader.Append("<td   width='40' class='alignC' ><img src='../images/" + stateImg + "' title='" + stateName + "' /></td>");


                string hrefUrl = ""; string funa = ""; string funb = "";
                // When sechiid is "132", hovering the keyword cell reveals the imgToBaidu icon
                // that calls KeyWordToBaiDu. Single quotes in the keyword are escaped with a
                // backslash because the keyword sits inside a single-quoted script argument. For
                // other values, funa and funb stay empty and the cell shows only the label.
                if (que.sechiid == "132")
                {
                    hrefUrl = " onclick=\"KeyWordToBaiDu('" + que.Accountid + "','" + dr["planid"] + "','" + dr["keyid"] + "','" + dr["keyword"].ToString().Replace("'", @"\'") + "')\""; funa = " onmouseover='MouseToBaidu(" + dr["keyid"].ToString() + ")' onmouseout='MouseOutToBaidu(" + dr["keyid"].ToString() + ")'";
                    funb = "&nbsp;<img style='display:none;cursor:pointer;height:10px;width:20px;vertical-align:middle;' id='imgToBaidu" + dr["keyid"].ToString() + "' src='../images/keytobaidu.gif' " + hrefUrl + " />";

                    strHeader.Append("<td  width='140' title='" + dr["keyword"] + "'  " + funa + "><label id='labtubaidu" + dr["keyid"].ToString() + "' >" + COM_App_Class.Get_Substring(dr["keyword"].ToString()) + "</label><p id='pgotubaidu" + dr["keyid"].ToString() + "' style='display:none;'  class='form-edit'>" + COM_App_Class.Get_Substring(dr["keyword"].ToString()) + "</label>" + funb + "</p></td>");

                }
                else
                {
                    strHeader.Append("<td  width='140' " + funa + " title='" + dr["keyword"] + "' ><label>" + COM_App_Class.Get_Substring(dr["keyword"].ToString()) + "</label>" + funb + "</td>");
                }
                strHeader.Append("</tr></table></div>");
                #endregion

                // The right part of each row is wrapped in its own frScrollLeft block, matching
                // the header block of the same width.
                strHeader.Append("<div class='fr' style='width:" + set_dataTable + ";overflow-x:hidden;height:33px;' name='frScrollLeft' >");
                strHeader.Append("<table width='100%' border='0'  height='33px' cellspacing='0' cellpadding='0' class='tbl-Ttop-border'><tr >");
                // Group and plan names are shortened through COM_App_Class.Get_Substring for
                // display, while the full names go into the title tooltips.
                strHeader.Append("<td width='140'><label title='" + dr["groupname"] + "'>" + COM_App_Class.Get_Substring(dr["groupname"].ToString()) + "</label></td>");
                strHeader.Append("<td width='110'><label title='" + dr["planname"] + "'>" + COM_App_Class.Get_Substring(dr["planname"].ToString()) + "</label></td>");

                // When the row has priority text and hasHeader is set, the cell holds two spans.
                // One is the hidden editor no<keyid>, with the edit link and pen icon; the other
                // is the plain text nono<keyid>. MouseOver and MouseOut switch between them. An
                // empty priority gives an empty cell.
                if (level != "")
                {
                    if (hasHeader)
                    {
                        strHeader.Append("<td width='70' class='alignC'   onmouseover='MouseOver(" + dr["keyid"] + ")' onmouseout='MouseOut(" + dr["keyid"] + ")'>" + ((que.iscpc == "1") ? "" : "<span id='no" + dr["keyid"] + "' style='display:none;'  class='form-edit' >" + level + add_L + "<i  class='icon-pen' ></i></span> <span id='nono" + dr["keyid"] + "'>" + level + add_L + "</span>") + "</td>");
                    }
                    else
                    {
                        strHeader.Append("<td width='70' >" + ((que.iscpc == "1") ? "" : level + "</td>"));
                    }
                }
                else
                {
                    strHeader.Append("<td width='70'   >" + level + "</td>");
                }

                #region
                //取出二级竞价策略参数
                string wlugl = dr["postype"].ToString() == "" ? default(TFdesPosType).ToString() : ((TFdesPosType)Convert.ToInt32(dr["postype"])).ToString();
                // wlugl starts as the TFdesPosType name for postype, or the enum default name when
                // postype is empty. For machinetypetf "2", any position type other than 目标首页 is
                // relabelled "移动". postype is parsed again here, so it must be numeric for such
                // rows.
                string machinetype = dr["machinetypetf"].ToString();
                if (machinetype == "2")
                {
                    if (Convert.ToInt32(dr["postype"]) != (int)TFdesPosType.目标首页)
                    {
                        wlugl = "移动";
                    }
                }

                // For CPC goals, or when no goal name exists, the position prefix is dropped
                // unless it is exactly the 目标首页 name.
                if (goalname.Contains("cpc") == true || goalname == "")
                {
                    if (wlugl != TFdesPosType.目标首页.ToString())
                    {
                        wlugl = "";
                    }
                }

                //拼接字符串
                string tutu = "";
                if (dr["postype"].ToString() == "100" || dr["postype"].ToString() == "101") //域名和手机域名
                {
                    if (dr["follwurl"].ToString() != "")
                    {
                        string follwur = dr["follwurl"].ToString();
                        follwur = follwur.Replace("http://", "");

                        tutu = goalname + "：" + follwur + "";
                        followZhanList = DB.Common.SubStrBeautiful.cutStr((goalname + "：" + follwur + ""), 15, "...");
                    }
                    else
                    {
                        tutu = goalname + "：";
                        followZhanList = goalname + "：";
                    }
                }
                else
                {
                    // The goal 首页最低展现价格 is shown without any position prefix. Every other goal is
                    // the prefix followed by the goal, for example "移动" followed by the goal name.
                    if (goalname == "首页最低展现价格")
                    {
                        tutu = goalname;
                        followZhanList = goalname;
                    }
                    else
                    {
                        tutu = wlugl + goalname;
                        followZhanList = wlugl + goalname;
                    }
                }

                #endregion
                // An empty strategy text gives a plain, empty cell. Otherwise execcnt "0" shows
                // the refresh icon titled as a looping run, and any other execcnt shows the arrow
                // icon titled as a single run. The hover editor with show_L and the pen icon is
                // added only when both hasHeader and jingJiaStatus are true.
                if (followZhanList != "")
                {
                    if (dr["execcnt"].ToString() == "0")
                    {
                        if (hasHeader)
                        {
                            if (jingJiaStatus)
                                strHeader.Append("<td width='180'  class='alignC'  onmouseover='MouseOverjj(" + dr["keyid"] + ")' onmouseout='MouseOutjj(" + dr["keyid"] + ")' title='" + tutu + "'><p id='jj" + dr["keyid"] + "' style='display:none;'  class='form-edit'>" +
                                "<img src='../images/refresh.png' width='24px' height='24px' title='循环运行'/>" +
                                followZhanList + show_L + "<i  class='icon-pen' ></i></a></p><p id='jjno" + dr["keyid"] + "' >" +
                                "<img src='../images/refresh.png' width='24px' height='24px' title='循环运行'/>" +
                                followZhanList + "</p></td>");
                            else
                                strHeader.Append("<td  width='180' class='alignC'   title='" + tutu + "'>" +
                                "<img src='../images/refresh.png' width='24px' height='24px' title='循环运行'/>" +
                                followZhanList + "</td>");
                        }
                        else
                            strHeader.Append("<td  width='180' class='alignC'   title='" + tutu + "'>" +
                             "<img src='../images/refresh.png' width='24px' height='24px' title='循环运行'/>" +
                             followZhanList + "</td>");
                    }
                    else
                    {
                        // The single-run hover version wraps its editor and plain text in spans
                        // with ids jj<keyid> and jjno<keyid>. Unlike the looping version, it also
                        // appends show_L to the always-visible span.
                        if (hasHeader)
                        {
                            if (jingJiaStatus)
                                strHeader.Append("<td width='180' class='alignC'  onmouseover='MouseOverjj(" + dr["keyid"] + ")' onmouseout='MouseOutjj(" + dr["keyid"] + ")' title='" + tutu + "'><span id='jj" + dr["keyid"] + "' style='display:none;'><p class='form-edit'>" +
                                   "<img src='../images/arrow_right_16.png'   title='单次运行'/>" +
                                   followZhanList + show_L + "<i  class='icon-pen' ></i></a></p></span>" +
                               "<span id='jjno" + dr["keyid"] + "' ><img src='../images/arrow_right_16.png'  title='单次运行'/>" +
                                   followZhanList + show_L + "</span></td>");
                            else
                                strHeader.Append("<td width='180' class='alignC'  title='" + tutu + "'>" +
                                "<img src='../images/arrow_right_16.png'  title='单次运行'/>" +
                                followZhanList + "</td>");
                        }
                        else
                            strHeader.Append("<td width='180' class='alignC'  title='" + tutu + "'>" +
                                "<img src='../images/arrow_right_16.png'  title='单次运行'/>" +
                                followZhanList + "</td>");

                    }
                }
                else
                {
                    strHeader.Append("<td width='180' class='alignC' title='" + tutu + "'>" + followZhanList + "</td>");
                }

                // Prices are shown with a currency sign and two decimals, or left blank when the
                // value is empty. With hasHeader, a hidden editor p price<keyid> holds an eye icon
                // that calls get_table and opens the pricedqit layer; the visible p is
                // priceto<keyid>.
                if (hasHeader)
                    strHeader.Append("<td width='80' class='alignC' onmouseover='MouseOverprice(" + dr["keyid"] + ")' onmouseout='MouseOutprice(" + dr["keyid"] + ")' ><p id='price" + dr["keyid"] + "' style='display:none;'  class='form-edit'>" +
                        ((dr["price"].ToString() == "") ? "" : "￥" + Convert.ToDouble(dr["price"]).ToString("f2")) +
                        "<i  class='icon-see' onclick=\"get_table('" + dr["keyid"] + "');OpenLayer('price" + dr["keyid"] + "','pricedqit')\"></i></p><p  id='priceto" + dr["keyid"] + "'>" +
                        ((dr["price"].ToString() == "") ? "" : "￥" + Convert.ToDouble(dr["price"]).ToString("f2")) + "</p></td>");
                else
                    strHeader.Append("<td width='80' class='alignC'><p id='priceto" + dr["keyid"] + "'>" +
                        ((dr["price"].ToString() == "") ? "" : "￥" + Convert.ToDouble(dr["price"]).ToString("f2")) + "</p></td>");

                // This refresh icon is hidden until MouseRefreshRf shows it on hover. It calls
                // RefreshKeyID with the keyword id and account id. Every history-position cell
                // below that is written appends it.
                string img_Rf = "<img src='../images/refreshshu.png' width='24px' height='24px' title='刷新排位' id='rhis" + dr["keyid"] + "' style='display:none;cursor:pointer;' onclick='RefreshKeyID(" + dr["keyid"] + "," + que.Accountid + ")'  />";
                string fun_Rf = " onmouseover='MouseRefreshRf(" + dr["keyid"] + ")' onmouseout='MouseOutRefreshRf(" + dr["keyid"] + ")'";

                // The ratio cell shows mprice_factor as stored. The mobile price is the factor
                // times the price, with an empty price treated as 0, and capped at 999.99.
                // Example: a factor of 1.5 and a price of 10 show ￥15.00; a factor of 3 and a
                // price of 400 give 1200, shown as ￥999.99.
                if (que.sechiid == "132")
                {
                    strHeader.Append("<td width='100' class='alignC' >" + dr["mprice_factor"].ToString() + "</td>");
                    double mobilePrice = double.Parse(dr["mprice_factor"].ToString()) * double.Parse(string.IsNullOrEmpty(dr["price"].ToString()) ? "0" : dr["price"].ToString());
                    if (mobilePrice > 999.99)
                    {
                        mobilePrice = 999.99;
                    }
                    strHeader.Append("<td width='100' class='alignC' >" + "￥" + mobilePrice.ToString("f2") + "</td>");
                }

                // In CPC mode (iscpc "1" or cntplancpc "1"), the bid-limit cell is blank on every
                // branch below. Otherwise the maximum and then the minimum price are shown, each
                // only when flg is set and the value is present.
                if (NotFollow == "")
                {
                    if (que.iscpc == "1")
                    {
                        strHeader.Append("<td width='130' class='alignC'>" + "");
                        strHeader.Append("</td>");
                    }
                    else
                    {
                        if (dr["cntplancpc"].ToString() == "1")
                        {
                            strHeader.Append("<td width='130' class='alignC'>" + "");
                            strHeader.Append("</td>");
                        }
                        else
                        {
                            // On this branch NotFollow is empty, so the NotFollow terms add
                            // nothing and the cell holds only the two formatted prices side by
                            // side.
                            strHeader.Append("<td width='130' class='alignC'>" +
                            ((flg && dr["maxprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["maxprice"]).ToString("f2") : "") +
                            ((que.iscpc == "1") ? "" : NotFollow) +
                            ((flg && dr["minprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["minprice"]).ToString("f2") : "") + ((que.iscpc == "1") ? "" : NotFollow));
                            strHeader.Append("</td>");
                        }
                    }
                }
                else
                {
                    // With a NotFollow link and hasHeader, the cell has a hidden editor tj<keyid>
                    // ending in a pen icon and a visible copy tjno<keyid>. MouseOvertj and
                    // MouseOuttj switch between them, and the hidden NotFollow anchors are closed
                    // by the "</a>" pieces.
                    if (hasHeader)
                    {
                        if (que.iscpc == "1")
                        {
                            strHeader.Append("<td width='130' class='alignC'>" + "");
                            strHeader.Append("</td>");
                        }
                        else
                        {
                            if (dr["cntplancpc"].ToString() == "1")
                            {
                                strHeader.Append("<td width='130' class='alignC'>" + "");
                                strHeader.Append("</td>");
                            }
                            else
                            {
                                strHeader.Append("<td width='130' class='alignC' onmouseover='MouseOvertj(" + dr["keyid"] + ")' onmouseout='MouseOuttj(" + dr["keyid"] + ")' ><p id='tj" + dr["keyid"] + "' style='display:none;'  class='form-edit'>" + ((flg && dr["maxprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["maxprice"]).ToString("f2") : "") + ((que.iscpc == "1") ? "" : NotFollow) + ((flg && dr["minprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["minprice"]).ToString("f2") : "") + ((que.iscpc == "1") ? "" : NotFollow) + "<i  class='icon-pen' ></i></a></p><p  id='tjno" + dr["keyid"] + "'>" + ((flg && dr["maxprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["maxprice"]).ToString("f2") : "") + ((que.iscpc == "1") ? "" : NotFollow) + ((flg && dr["minprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["minprice"]).ToString("f2") : "") + ((que.iscpc == "1") ? "" : NotFollow + "</a>") + "</p></td>");
                            }
                        }
                    }
                    else
                    {
                        // Without hasHeader, NotFollow is empty by construction at 427, so this
                        // branch prints the plain prices.
                        if (que.iscpc == "1")
                        {
                            strHeader.Append("<td width='130' class='alignC'>" + "");
                            strHeader.Append("</td>");
                        }
                        else
                        {
                            if (dr["cntplancpc"].ToString() == "1")
                            {
                                strHeader.Append("<td width='130' class='alignC'>" + "");
                                strHeader.Append("</td>");
                            }
                            else
                            {
                                strHeader.Append("<td width='130'  >" + ((flg && dr["maxprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["maxprice"]).ToString("f2") : "") + ((que.iscpc == "1") ? "" : NotFollow) + ((flg && dr["minprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["minprice"]).ToString("f2") : "") + "</td>");
                            }
                        }
                    }
                }

                // An empty quality score counts as 0. The score and the numeric sechiid go to
                // COM_App_Class.Get_DataNew_String, whose result fills the cell; the raw score is
                // also kept in a hidden input.
                int s = dr["qscore"].ToString() == "" ? 0 : Convert.ToInt32(dr["qscore"].ToString());
                string dd = COM_App_Class.Get_DataNew_String(s, Convert.ToInt32(que.sechiid));

                strHeader.Append("<td  width='90' align='right'><input type='hidden'  id='zhildu' value=\"" + dr["qscore"].ToString() + "\" />" + dd + "</td>");
                // maxpricemode values 0, 1, 3 and 4 each get a shortened label with the full
                // wording in the title. Any other value, including 2 or empty, gives an empty
                // cell.
                if (dr["maxpricemode"].ToString() == "0")
                    strHeader.Append("<td width='90' align='right'  title='设置为调价上限'>" + "设置为调..." + "</td>");
                else if (dr["maxpricemode"].ToString() == "1")
                    strHeader.Append("<td width='90' align='right' title='恢复原价'>" + "恢复原价" + "</td>");
                else if (dr["maxpricemode"].ToString() == "3")
                    strHeader.Append("<td width='90' align='right'  title='质量度高的(3星)保持调价上限，低的恢复原价'>" + "质量度高的.." + "</td>");
                else if (dr["maxpricemode"].ToString() == "4")
                    strHeader.Append("<td width='90' align='right'  title='达到调价上限，竞争当前排位最低价格'>" + "达到调价上.." + "</td>");
                else
                    strHeader.Append("<td width='90' align='right'>" + "" + "</td>");


                strHeader.Append("<td width='70' class='alignC'>" + dr["clicks"] + "</td>");
                // cpc is converted without an empty check, so this column must hold a number on
                // every row.
                strHeader.Append("<td width='60' class='alignC'>" + Convert.ToDouble(dr["cpc"]).ToString("f2") + "</td>");


                // When sechiid is "132", the stored match type is cast directly. For other sechiid
                // values, a stored 1 is shown as match type 4 and every other value is cast
                // directly. An empty matchtype keeps type 0.
                if (dr["matchtype"].ToString() != "")
                {
                    if (que.sechiid == "132")
                    {
                        keyPip = (KeywordMatchType)Convert.ToInt32(dr["matchtype"]);
                    }
                    else
                    {
                        if (dr["matchtype"].ToString() == "1")
                        {
                            keyPip = (KeywordMatchType)4;
                        }
                        else
                        {
                            keyPip = (KeywordMatchType)Convert.ToInt32(dr["matchtype"]);
                        }
                    }
                }
                // Enum formatting prints the member name, or the plain number when the value has
                // no named member.
                strHeader.Append("<td width='90' class='alignC'>" + keyPip + "</td>");

                string diyutype = dr["areaid"].ToString();
                string regionsp = "";
                string regionTle = "";

                // An empty areaid, "0" or "0," means the nationwide label. Anything else is
                // treated as a comma-separated list of region ids.
                if (diyutype != "" && diyutype != "0" && diyutype != "0,")
                {
                    string[] diyuListRu = diyutype.Split(noArr, StringSplitOptions.RemoveEmptyEntries);
                    diyutype = "";
                    int indexTa = 0;
                    int vs = 0;
                    // Only an id equal to the one just before it is skipped, and vs starts at 0,
                    // so a leading 0 id is skipped too. Example: "3,3,5" gives two names and
                    // "3,5,3" gives three. Ids must be integers, or Convert.ToInt32 throws.
                    foreach (string item in diyuListRu)
                    {
                        int reTy = Convert.ToInt32(item);
                        if (reTy == vs)
                        {
                            continue;
                        }
                        else vs = reTy;
                        if (indexTa > 0)
                        {
                            diyutype += "、";
                        }
                        // Each id is shown as its downRegion enum name, and names after the first
                        // are joined with 、.
                        diyutype += ((downRegion)(reTy)).ToString();
                        indexTa++;
                    }
                    regionTle = diyutype;
                    // The full list goes into the tooltip while the cell shows it cut to 18 with
                    // "...".
                    regionsp = DB.Common.SubStrBeautiful.cutStr(diyutype, 18, "...");
                }
                else
                {
                    regionTle = "全国";
                    regionsp = "全国";
                }
                strHeader.Append("<td width='100' class='alignC' name='regiontd' >");
                strHeader.Append("<span title='" + regionTle + "'>" + regionsp + "</span>");
                strHeader.Append("</td>");
                #region 历史排位
                // lastpos "0" means "not checked", "-1" means "network unstable, try later" and
                // "9999" means "not found on the first page". Other values are shown with a side
                // prefix chosen by kpostype.
                if (dr["lastpos"].ToString() != "0")
                {
                    if (dr["lastpos"].ToString() == "-1")
                    {
                        strHeader.Append("<td  width='100' class='alignC' " + fun_Rf + " title='网络不稳，稍后再试' id='spanLastPos" + dr["keyid"] + "' >" +
                            "<span>网络不稳</span>" + img_Rf + "</td>");
                    }
                    else if (dr["lastpos"].ToString() == "9999")
                    {
                        strHeader.Append("<td  width='100' class='alignC' " + fun_Rf + ">" +
                            "<span id='spanLastPos" + dr["keyid"] + "'>首页未发现</span>" + img_Rf + "</td>");
                    }
                    else
                    {
                        // kpostype 0, 1 and 2 show 左 followed by the position, and 3 shows 右
                        // followed by it. Any other kpostype appends no cell for this column.
                        switch (dr["kpostype"].ToString())
                        {
                            case "0":
                                strHeader.Append("<td width='100' class='alignC' " + fun_Rf + " ><span id='spanLastPos" + dr["keyid"] + "'>" +
                                    "左" + dr["lastpos"] + "</span>" + img_Rf + "</td>");
                                break;
                            case "3":
                                strHeader.Append("<td  width='100'class='alignC' " + fun_Rf + " ><span id='spanLastPos" + dr["keyid"] + "'>" +
                                    "右" + dr["lastpos"] + "</span>" + img_Rf + "</td>");
                                break;
                            case "1":
                            case "2":
                                strHeader.Append("<td width='100' class='alignC' " + fun_Rf + " ><span id='spanLastPos" + dr["keyid"] + "'>" +
                                    "左" + dr["lastpos"] + "</span>" + img_Rf + "</td>");
                                break;
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    strHeader.Append("<td width='100' class='alignC' " + fun_Rf + " >" +
                        "<span id='spanLastPos" + dr["keyid"] + "'>未检测</span>" + img_Rf + "</td>");
                }
                #endregion

                // The last execution time is written exactly as the DataRow formats it, with no
                // date formatting applied.
                strHeader.Append("<td width='150' class='alignC'   >" +
                    "<span >" + dr["exelasttime"] + "</span>" +
                    "</td>");

                // These three statistic cells pair with the headers added at 348 under the same
                // sechiid test.
                if (que.sechiid == "132")
                {
                    strHeader.Append("<td width='100' class='alignC'   >" +
                    "<span >" + dr["consultation"] + "</span>" +
                    "</td>");
                    strHeader.Append("<td width='100' class='alignC'   >" +
                    "<span >" + dr["cvr"] + "</span>" +
                    "</td>");
                    strHeader.Append("<td width='100' class='alignC'   >" +
                    "<span >" + dr["cpcv"] + "</span>" +
                    "</td>");
                }


                strHeader.Append("</tr>");
                strHeader.Append("</table></div></div>");
                // cn is incremented once per row, after all its markup is written, so the stripe
                // parity at 454 follows the row order.
                cn++;
            }

            // The caller receives the header and row markup, then "$$$$", then the total match
            // count read from Tables[1].
            return strHeader.ToString() + "$$$$" + rowCount;
        }

        /// <summary>
        /// Follows the same pipeline as GetKeyTable, with these differences: four more sort codes,
        /// the group header labelled 课程名, and sechiid "2019" instead of "132" for the price label
        /// and the keyword jump icon. It also has no mobile price or quality score columns, adds
        /// URL and conversion columns for "2019", and shows history positions without a side
        /// prefix.
        /// </summary>
        public static string GetKeyTableEdu(SMB_BDO_QueKeyWord que)
        {
            // The widths are derived from que.screenWidth with the same arithmetic as GetKeyTable,
            // so 1440 again gives 1240px and 1001px.
            string screenWidth = Convert.ToInt32("1440").ToString();
            string set_divHeader = Convert.ToInt32("1071").ToString() + "px";
            string set_dataTable = Convert.ToInt32("832").ToString() + "px";
            screenWidth = que.screenWidth;
            set_divHeader = (Convert.ToInt32(screenWidth) - 200).ToString() + "px";
            set_dataTable = (Convert.ToInt32(screenWidth) - 200 - 239).ToString() + "px";
            string ordernameC = que.orderZD;
            int orderTy = 0;
            if (ordernameC == "")
            {
                ordernameC = "st";
            }
            string orderName;
            switch (ordernameC)
            {
                case "qs": orderName = "qscore"; break;
                case "st": orderName = "state"; break;
                case "pl": orderName = "planname"; break;
                case "gr": orderName = "groupname"; break;
                case "kw": orderName = "keyword"; break;
                case "le": orderName = "[level]"; break;
                case "go": orderName = "rolegoalid"; break;
                case "pr": orderName = "price"; break;
                case "mth": orderName = "matchtype"; break;
                case "ma": orderName = "maxprice"; break;
                case "ar": orderName = "areaid"; break;
                case "clicks": orderName = "clicks"; break;
                case "cpc": orderName = "cpc"; break;
                case "mo": orderName = "Maxpricemode"; break;
                case "lp": orderName = "kpostype,lastpos"; break;
                case "machinetype": orderName = "machinetype"; break;
                case "yj": orderName = "price*mprice_factor"; break;           //79使用出价因子*单价
                case "ycb": orderName = "mprice_factor"; break;           //80出价因子
                case "exelasttime": orderName = "exelasttime"; break;
                case "zixunliang": orderName = "consultation"; break;           //52咨询量
                case "zhuanhualv": orderName = "cvr"; break;                    //66转化率
                case "zhuanhuachengben": orderName = "cpcv"; break;                    //67平均转化成本
                // These four codes exist only in this method and sort by columns that GetKeyList
                // must be able to select for this variant.
                case "ordertrans": orderName = "ordertrans"; break;             //69预约转化
                case "bridgetrans": orderName = "bridgetrans"; break;           //70商桥转化
                case "pcurl": orderName = "pcurl"; break;                       //61PC访问url
                case "mobileurl": orderName = "mobileurl"; break;               //62移动访问url
                default: orderName = "state"; break;
            }
            // As in GetKeyTable, the column expression must be stored in que.orderZD before
            // GetKeyList is called at 936.
            que.orderZD = orderName;
            if (que.orderType == "0")
            {
                orderTy = 0;
                if (orderName == "state")
                {
                    orderName = "rolestate desc,state asc";
                }
                else
                {
                    orderName += " asc";
                }
            }
            else
            {
                orderTy = 1;
                if (ordernameC == "lp")
                {
                    orderName = " kpostype desc,lastpos desc ";
                }
                else
                {
                    if (orderName == "state")
                    {

                        orderName = "rolestate desc,state desc";
                    }
                    else
                    {
                        orderName += " desc ";
                    }
                }
            }

            // GetKeyList runs the same way as for GetKeyTable and fills que.outsql before the
            // hidden input at 958 reads it.
            DataSet list = GetKeyList(que);
            if (list == null || list.Tables.Count < 1 || list.Tables[0].Rows.Count < 1)
            {
                string info = "暂无数据！";
                return "<tr><td colspan='8' align=\"center\"><span id='mie' onclick='Get_count(0);'><script type=\"text/javascript\">$(\"#Downloads\").attr(\"disabled\", \"disabled\"); </script>" + info + "</td></tr>" + "$$$$" + "" + (0).ToString() + "";
            }
            int rowCount = int.Parse(list.Tables[1].Rows[0][0].ToString());

            System.Text.StringBuilder strHeader = new System.Text.StringBuilder();

            int rolegoID = 0;
            bool hasHeader = false;
            // The same 100-row limit decides whether hover editors are written.
            if (int.Parse(que.RowCount) <= 100)
            {
                hasHeader = true;
            }
            //有限宽度
            strHeader.Append("<div id='trfixed' style='width:" + set_divHeader + "; height:33px;'>");
            #region 固定表头
            strHeader.Append("<div class='fl' style='width:200;height:33px' >");
            strHeader.Append("<table width='100%' height='33px' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop-border'>");
            strHeader.Append("<tr>");
            strHeader.Append("<th width='20' scope='col' > <script type=\"text/javascript\">$(\"#Downloads\").attr(\"disabled\", \"\"); </script><input type='hidden'  id='htdtableid' value=\"" + que.outsql + "\" /> <input type='hidden'  id='mediaidtype' value=\"" + list.Tables[0].Rows[0]["mediaid"].ToString() + "\" /></th>");
            strHeader.Append("<th width='40' scope='col' ><a href='#' style='text-decoration:none;' onclick=\"orderbyData(1,'st');\">状态" + (ordernameC == "st" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "</a></th>");
            strHeader.Append("<th width='140' scope='col'> <a href='#' style='text-decoration:none;' onclick=\"orderbyData(1,'kw');\">关键词" + (ordernameC == "kw" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a></th>");
            strHeader.Append("</tr></table>");
            strHeader.Append("</div>");
            #endregion

            #region fr右边滚动
            strHeader.Append("<div class='fr' style='width:" + set_dataTable + ";overflow-x:hidden;height:33px' name='frScrollLeft'>");
            strHeader.Append("<table width='100%'  height='33px' border='1' cellspacing='0' cellpadding='0px' style='padding:0px;' class='tbl-Ttop-border' id='dataTableHeader'>  ");
            strHeader.Append("<tr>");
            // The group column keeps the sort code "gr" but is labelled 课程名.
            strHeader.Append("<th width='140' scope='col' cellpadding='0' padding='0'> <a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'gr');\">课程名" + (ordernameC == "gr" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='110' scope='col'><a href='#'  style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'pl');\">广告计划" + (ordernameC == "pl" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span> </th>");
            string priceName = "当前价格";
            // Only sechiid "2019" switches the price label here, not "132".
            if (que.sechiid == "2019")
            {
                priceName = "PC价格";
            }
            if (que.iscpc != "1")
                strHeader.Append("<th width='70' scope='col'><a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'le');\">优先级" + (ordernameC == "le" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></th>");
            else
                strHeader.Append("<th width='70' scope='col'><span style='float:left;'>优先级</span>" + "<span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='180'><a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'go');\">竞价策略" + (ordernameC == "go" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='80' scope='col'><a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'pr');\">" + priceName + (ordernameC == "pr" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            // No mobile ratio, mobile price or quality score headers appear in this variant, and
            // the row loop omits the matching cells, so the column counts agree.
            strHeader.Append("<th width='130' scope='col'> <a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'ma');\">出价上下限" + (ordernameC == "ma" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='90' scope='col'><a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'mo');\">调价上限" + (ordernameC == "mo" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='70' scope='col'> <a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' style='text-decoration:none;' onclick=\"orderbyData(1,'clicks');\">点击量" + (ordernameC == "clicks" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='60' scope='col'> <a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'cpc');\">CPC" + (ordernameC == "cpc" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='90' scope='col'> <a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'mth');\">匹配模式" + (ordernameC == "mth" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='100'scope='col'><a href='#' style='text-decoration:none;float: left; height: 23px; overflow: hidden;'  onclick=\"orderbyData(1,'ar');\">推广地域" + (ordernameC == "ar" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='100' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'lp');\">历史排位" + (ordernameC == "lp" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            strHeader.Append("<th width='150' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'exelasttime');\">执行时间" + (ordernameC == "exelasttime" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            // The three statistic headers are still tied to sechiid "132" in this variant, paired
            // with the cells at 1456.
            if (que.sechiid == "132")
            {
                strHeader.Append("<th width='100' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'zixunliang');\">咨询量" + (ordernameC == "zixunliang" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
                strHeader.Append("<th width='100' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'zhuanhualv');\">转化率" + (ordernameC == "zhuanhualv" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
                strHeader.Append("<th width='100' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'zhuanhuachengben');\">平均转化成本" + (ordernameC == "zhuanhuachengben" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            }
            // For sechiid "2019", four headers are added (default URL, mobile URL, booking
            // conversions, chat conversions). They pair with the cells at 1468.
            if (que.sechiid == "2019")
            {
                strHeader.Append("<th width='100' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'pcurl');\">默认URL" + (ordernameC == "pcurl" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
                strHeader.Append("<th width='100' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'mobileurl');\">移动访问URL" + (ordernameC == "mobileurl" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
                strHeader.Append("<th width='100' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'ordertrans');\">预约转化" + (ordernameC == "ordertrans" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
                strHeader.Append("<th width='100' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"orderbyData(1,'bridgetrans');\">商桥转化" + (ordernameC == "bridgetrans" ? GetSortMark(orderTy) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
            }
            strHeader.Append("</tr></table>");

            strHeader.Append("</div>");
            #endregion

            strHeader.Append("</div>");
            int cn = 0;

            string[] noArr = new string[] { "," };

            foreach (DataRow dr in list.Tables[0].Rows)
            {
                // Row state, goal, priority, edit links and the CPC override follow the same rules
                // as in GetKeyTable.
                bool flg = false;
                string stateImg = "stopicon.png";
                string stateName = "";
                if (dr["planid"].ToString() == "" || dr["groupid"].ToString() == "")
                {
                    stateName = "尚未设置竞价规则";
                }
                else
                {
                    if (dr["state"].ToString() == "0")
                    {
                        if (dr["rolestate"].ToString() == "7")
                        {
                            stateImg = "zanicon.png";
                            stateName = "已暂停智能竞价";
                        }
                        else if (dr["rolestate"].ToString() != "-1")
                        {
                            stateImg = "onicon.png";
                            stateName = "已开启智能竞价";
                        }
                        flg = true;
                    }
                    else
                    {
                        stateImg = "stopicon.png";
                        stateName = "尚未设置竞价规则";
                    }
                }
                //获取竞价策略
                string goalname = "";
                if (flg == true && dr["rolegoalid"].ToString() != "")
                {
                    goalname = GetGoalNameByidGetList(Convert.ToInt32(dr["rolegoalid"].ToString())).ToLower();
                }

                string level = "";
                if (flg == true && dr["level"].ToString() != "")
                {
                    if (Convert.ToInt32(dr["rolegoalid"]) == SEMRuleType.CPC_TYPE)
                        level = "";
                    else
                        level = dr["level"].ToString() == "1" ? "优先" : "普通";
                }

                string show_L = "";
                string add_L = "";

                string roleId = "0";
                bool jingJiaStatus = true;
                string NotFollow = "";
                string followZhanList = "";
                if (flg == true && dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                {
                    roleId = dr["roleid"].ToString();
                    if (dr["rolegoalid"].ToString() != "")
                    {
                        add_L = "<a  class='PL5'  style='text-decoration: none;'  id='aEditLevel" + roleId + "' onclick=\"OpenLayer('no" + dr["keyid"] + "', 'divEditOneLevel', " + roleId + ", " + dr["level"] + "); return false;\">";
                        show_L = "<a  class='PL5'  style='text-decoration: none;'  id='aEditRolegoal" + roleId + "' onclick=\"ShowRoleControl('0','" + dr["keyid"] + "','aEditRolegoal" + roleId + "')\">";
                        if (hasHeader)
                        {
                            NotFollow = "<a  class='PL5' style='text-decoration: none;' id='aEditMaxPrice" + roleId + "' onclick=\"OpenLayer('aEditMaxPrice" + roleId + "', 'divEditOnePrice', " + roleId + ", '" + dr["maxprice"] + "$" + dr["minprice"] + "');return false;\">";
                        }
                    }
                }

                if (que.iscpc == "1")
                {
                    goalname = "降低平均cpc";
                    show_L = "";
                    stateImg = "icon-status.gif";
                    stateName = "已开启智能竞价";
                    jingJiaStatus = false;
                }
                else
                {
                    if (dr["cntplancpc"].ToString() == "1")
                    {
                        goalname = "降低平均cpc";
                        show_L = "";
                        stateImg = "icon-status.gif";
                        stateName = "已开启智能竞价";
                        jingJiaStatus = false;
                    }
                }

                KeywordMatchType keyPip = (KeywordMatchType)0;

                bool bo = cn % 2 == 0;

                strHeader.Append("<div style='width:" + set_divHeader + ";height:33px;' " + (bo ? "" : " class='bgf8'") + " onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (bo ? 0 : 1) + ")'>");
                #region 固定表头
                strHeader.Append("<div class='fl'  style='width:200;height:33px;' >");
                strHeader.Append("<table width='100%' height='33px' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop-border'>");
                strHeader.Append("<tr>");
                if (flg)
                {
                    strHeader.Append("<td  width='20' ><input type='checkbox' id='cbkey" + roleId + "' name='cbKeywords'" + " roleid='");
                    strHeader.Append(roleId + "' planid='" + dr["planid"] + "' groupid='" + dr["groupid"] + "' keyid='");
                    strHeader.Append(dr["keyid"] + "' keyword='" + dr["keyword"] + "' level='" + dr["level"]);
                    strHeader.Append("' rolegoalid='" + dr["rolegoalid"] + "' qscore='" + dr["qscore"] + "'");
                    strHeader.Append("  price=" + ((dr["price"].ToString() == "") ? "" : Convert.ToDouble(dr["price"]).ToString("f2")) + "");
                    strHeader.Append(" machinetype='" + dr["machinetype"] + "'");
                    strHeader.Append(" /></td>");
                }
                else
                {
                    strHeader.Append("<td width='20' ><input type='checkbox' id='cbkey" + rolegoID + "' name='cbKeywords' roleid='0' planid='");
                    strHeader.Append(dr["planid"] + "' groupid='" + dr["groupid"] + "' keyid='" + dr["keyid"] + "' keyword='");
                    strHeader.Append(dr["keyword"] + "' level='0' rolegoalid='0'  qscore='" + dr["qscore"] + "'");
                    strHeader.Append(" price=" + ((dr["price"].ToString() == "") ? "" : Convert.ToDouble(dr["price"]).ToString("f2")) + "");
                    strHeader.Append(" machinetype='" + dr["machinetype"] + "'");
                    strHeader.Append("  /></td>");
                }
                strHeader.Append("<td   width='40' class='alignC' ><img src='../images/" + stateImg + "' title='" + stateName + "' /></td>");


                string hrefUrl = ""; string funa = ""; string funb = "";
                // The keyword jump icon and its hover handlers are keyed on sechiid "2019" here.
                if (que.sechiid == "2019")
                {
                    hrefUrl = " onclick=\"KeyWordToBaiDu('" + que.Accountid + "','" + dr["planid"] + "','" + dr["keyid"] + "','" + dr["keyword"].ToString().Replace("'", @"\'") + "')\""; funa = " onmouseover='MouseToBaidu(" + dr["keyid"].ToString() + ")' onmouseout='MouseOutToBaidu(" + dr["keyid"].ToString() + ")'";
                    funb = "&nbsp;<img style='display:none;cursor:pointer;height:10px;width:20px;vertical-align:middle;' id='imgToBaidu" + dr["keyid"].ToString() + "' src='../images/keytobaidu.gif' " + hrefUrl + " />";

                    strHeader.Append("<td  width='140' title='" + dr["keyword"] + "'  " + funa + "><label id='labtubaidu" + dr["keyid"].ToString() + "' >" + COM_App_Class.Get_Substring(dr["keyword"].ToString()) + "</label><p id='pgotubaidu" + dr["keyid"].ToString() + "' style='display:none;'  class='form-edit'>" + COM_App_Class.Get_Substring(dr["keyword"].ToString()) + "</label>" + funb + "</p></td>");

                }
                else
                {
                    strHeader.Append("<td  width='140' " + funa + " title='" + dr["keyword"] + "' ><label>" + COM_App_Class.Get_Substring(dr["keyword"].ToString()) + "</label>" + funb + "</td>");
                }
                strHeader.Append("</tr></table></div>");
                #endregion

                strHeader.Append("<div class='fr' style='width:" + set_dataTable + ";overflow-x:hidden;height:33px;' name='frScrollLeft' >");
                strHeader.Append("<table width='100%' border='0'  height='33px' cellspacing='0' cellpadding='0' class='tbl-Ttop-border'><tr >");
                strHeader.Append("<td width='140'><label title='" + dr["groupname"] + "'>" + COM_App_Class.Get_Substring(dr["groupname"].ToString()) + "</label></td>");
                strHeader.Append("<td width='110'><label title='" + dr["planname"] + "'>" + COM_App_Class.Get_Substring(dr["planname"].ToString()) + "</label></td>");

                if (level != "")
                {
                    if (hasHeader)
                    {
                        strHeader.Append("<td width='70' class='alignC'   onmouseover='MouseOver(" + dr["keyid"] + ")' onmouseout='MouseOut(" + dr["keyid"] + ")'>" + ((que.iscpc == "1") ? "" : "<span id='no" + dr["keyid"] + "' style='display:none;'  class='form-edit' >" + level + add_L + "<i  class='icon-pen' ></i></span> <span id='nono" + dr["keyid"] + "'>" + level + add_L + "</span>") + "</td>");
                    }
                    else
                    {
                        strHeader.Append("<td width='70' >" + ((que.iscpc == "1") ? "" : level + "</td>"));
                    }
                }
                else
                {
                    strHeader.Append("<td width='70'   >" + level + "</td>");
                }

                #region
                //取出二级竞价策略参数
                string wlugl = dr["postype"].ToString() == "" ? default(TFdesPosType).ToString() : ((TFdesPosType)Convert.ToInt32(dr["postype"])).ToString();
                string machinetype = dr["machinetypetf"].ToString();
                if (machinetype == "2")
                {
                    if (Convert.ToInt32(dr["postype"]) != (int)TFdesPosType.目标首页)
                    {
                        wlugl = "移动";
                    }
                }

                if (goalname.Contains("cpc") == true || goalname == "")
                {
                    if (wlugl != TFdesPosType.目标首页.ToString())
                    {
                        wlugl = "";
                    }
                }

                // For sechiid "2019", the position prefix is always removed, so the strategy cell
                // shows only the goal text or the follow-URL form.
                if (que.sechiid == "2019")
                {
                    wlugl = "";
                }

                //拼接字符串
                string tutu = "";
                if (dr["postype"].ToString() == "100" || dr["postype"].ToString() == "101") //域名和手机域名
                {
                    if (dr["follwurl"].ToString() != "")
                    {
                        string follwur = dr["follwurl"].ToString();
                        follwur = follwur.Replace("http://", "");

                        tutu = goalname + "：" + follwur + "";
                        followZhanList = DB.Common.SubStrBeautiful.cutStr((goalname + "：" + follwur + ""), 15, "...");
                    }
                    else
                    {
                        tutu = goalname + "：";
                        followZhanList = goalname + "：";
                    }
                }
                else
                {
                    if (goalname == "首页最低展现价格")
                    {
                        tutu = goalname;
                        followZhanList = goalname;
                    }
                    else
                    {
                        tutu = wlugl + goalname;
                        followZhanList = wlugl + goalname;
                    }
                }

                #endregion
                if (followZhanList != "")
                {
                    if (dr["execcnt"].ToString() == "0")
                    {
                        if (hasHeader)
                        {
                            if (jingJiaStatus)
                                strHeader.Append("<td width='180'  class='alignC'  onmouseover='MouseOverjj(" + dr["keyid"] + ")' onmouseout='MouseOutjj(" + dr["keyid"] + ")' title='" + tutu + "'><p id='jj" + dr["keyid"] + "' style='display:none;'  class='form-edit'>" +
                                "<img src='../images/refresh.png' width='24px' height='24px' title='循环运行'/>" +
                                followZhanList + show_L + "<i  class='icon-pen' ></i></a></p><p id='jjno" + dr["keyid"] + "' >" +
                                "<img src='../images/refresh.png' width='24px' height='24px' title='循环运行'/>" +
                                followZhanList + "</p></td>");
                            else
                                strHeader.Append("<td  width='180' class='alignC'   title='" + tutu + "'>" +
                                "<img src='../images/refresh.png' width='24px' height='24px' title='循环运行'/>" +
                                followZhanList + "</td>");
                        }
                        else
                            strHeader.Append("<td  width='180' class='alignC'   title='" + tutu + "'>" +
                             "<img src='../images/refresh.png' width='24px' height='24px' title='循环运行'/>" +
                             followZhanList + "</td>");
                    }
                    else
                    {
                        if (hasHeader)
                        {
                            if (jingJiaStatus)
                                strHeader.Append("<td width='180' class='alignC'  onmouseover='MouseOverjj(" + dr["keyid"] + ")' onmouseout='MouseOutjj(" + dr["keyid"] + ")' title='" + tutu + "'><span id='jj" + dr["keyid"] + "' style='display:none;'><p class='form-edit'>" +
                                   "<img src='../images/arrow_right_16.png'   title='单次运行'/>" +
                                   followZhanList + show_L + "<i  class='icon-pen' ></i></a></p></span>" +
                               "<span id='jjno" + dr["keyid"] + "' ><img src='../images/arrow_right_16.png'  title='单次运行'/>" +
                                   followZhanList + show_L + "</span></td>");
                            else
                                strHeader.Append("<td width='180' class='alignC'  title='" + tutu + "'>" +
                                "<img src='../images/arrow_right_16.png'  title='单次运行'/>" +
                                followZhanList + "</td>");
                        }
                        else
                            strHeader.Append("<td width='180' class='alignC'  title='" + tutu + "'>" +
                                "<img src='../images/arrow_right_16.png'  title='单次运行'/>" +
                                followZhanList + "</td>");

                    }
                }
                else
                {
                    strHeader.Append("<td width='180' class='alignC' title='" + tutu + "'>" + followZhanList + "</td>");
                }

                if (hasHeader)
                    strHeader.Append("<td width='80' class='alignC' onmouseover='MouseOverprice(" + dr["keyid"] + ")' onmouseout='MouseOutprice(" + dr["keyid"] + ")' ><p id='price" + dr["keyid"] + "' style='display:none;'  class='form-edit'>" +
                    ((dr["price"].ToString() == "") ? "" : "￥" + Convert.ToDouble(dr["price"]).ToString("f2")) +
                    "<i  class='icon-see' onclick=\"get_table('" + dr["keyid"] + "');OpenLayer('price" + dr["keyid"] + "','pricedqit')\"></i></p><p  id='priceto" + dr["keyid"] + "'>" +
                    ((dr["price"].ToString() == "") ? "" : "￥" + Convert.ToDouble(dr["price"]).ToString("f2")) + "</p></td>");
                else
                    strHeader.Append("<td width='80' class='alignC'><p id='priceto" + dr["keyid"] + "'>" +
                        ((dr["price"].ToString() == "") ? "" : "￥" + Convert.ToDouble(dr["price"]).ToString("f2")) + "</p></td>");

                string img_Rf = "<img src='../images/refreshshu.png' width='24px' height='24px' title='刷新排位' id='rhis" + dr["keyid"] + "' style='display:none;cursor:pointer;' onclick='RefreshKeyID(" + dr["keyid"] + "," + que.Accountid + ")'  />";
                string fun_Rf = " onmouseover='MouseRefreshRf(" + dr["keyid"] + ")' onmouseout='MouseOutRefreshRf(" + dr["keyid"] + ")'";

                // The bid-limit cell follows directly after the price. No mobile cells are written
                // in between in this variant.
                if (NotFollow == "")
                {
                    if (que.iscpc == "1")
                    {
                        strHeader.Append("<td width='130' class='alignC'>" + "");
                        strHeader.Append("</td>");
                    }
                    else
                    {
                        if (dr["cntplancpc"].ToString() == "1")
                        {
                            strHeader.Append("<td width='130' class='alignC'>" + "");
                            strHeader.Append("</td>");
                        }
                        else
                        {
                            strHeader.Append("<td width='130' class='alignC'>" +
                            ((flg && dr["maxprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["maxprice"]).ToString("f2") : "") +
                            ((que.iscpc == "1") ? "" : NotFollow) +
                            ((flg && dr["minprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["minprice"]).ToString("f2") : "") + ((que.iscpc == "1") ? "" : NotFollow));
                            strHeader.Append("</td>");
                        }
                    }
                }
                else
                {
                    if (hasHeader)
                    {
                        if (que.iscpc == "1")
                        {
                            strHeader.Append("<td width='130' class='alignC'>" + "");
                            strHeader.Append("</td>");
                        }
                        else
                        {
                            if (dr["cntplancpc"].ToString() == "1")
                            {
                                strHeader.Append("<td width='130' class='alignC'>" + "");
                                strHeader.Append("</td>");
                            }
                            else
                            {
                                strHeader.Append("<td width='130' class='alignC' onmouseover='MouseOvertj(" + dr["keyid"] + ")' onmouseout='MouseOuttj(" + dr["keyid"] + ")' ><p id='tj" + dr["keyid"] + "' style='display:none;'  class='form-edit'>" + ((flg && dr["maxprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["maxprice"]).ToString("f2") : "") + ((que.iscpc == "1") ? "" : NotFollow) + ((flg && dr["minprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["minprice"]).ToString("f2") : "") + ((que.iscpc == "1") ? "" : NotFollow) + "<i  class='icon-pen' ></i></a></p><p  id='tjno" + dr["keyid"] + "'>" + ((flg && dr["maxprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["maxprice"]).ToString("f2") : "") + ((que.iscpc == "1") ? "" : NotFollow) + ((flg && dr["minprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["minprice"]).ToString("f2") : "") + ((que.iscpc == "1") ? "" : NotFollow + "</a>") + "</p></td>");
                            }
                        }
                    }
                    else
                    {
                        if (que.iscpc == "1")
                        {
                            strHeader.Append("<td width='130' class='alignC'>" + "");
                            strHeader.Append("</td>");
                        }
                        else
                        {
                            if (dr["cntplancpc"].ToString() == "1")
                            {
                                strHeader.Append("<td width='130' class='alignC'>" + "");
                                strHeader.Append("</td>");
                            }
                            else
                            {
                                strHeader.Append("<td width='130'  >" + ((flg && dr["maxprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["maxprice"]).ToString("f2") : "") + ((que.iscpc == "1") ? "" : NotFollow) + ((flg && dr["minprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["minprice"]).ToString("f2") : "") + "</td>");
                            }
                        }
                    }
                }
                // The adjustment-limit label comes straight after the bid limits, because this
                // variant has no quality score column.
                if (dr["maxpricemode"].ToString() == "0")
                    strHeader.Append("<td width='90' align='right'  title='设置为调价上限'>" + "设置为调..." + "</td>");
                else if (dr["maxpricemode"].ToString() == "1")
                    strHeader.Append("<td width='90' align='right' title='恢复原价'>" + "恢复原价" + "</td>");
                else if (dr["maxpricemode"].ToString() == "3")
                    strHeader.Append("<td width='90' align='right'  title='质量度高的(3星)保持调价上限，低的恢复原价'>" + "质量度高的.." + "</td>");
                else if (dr["maxpricemode"].ToString() == "4")
                    strHeader.Append("<td width='90' align='right'  title='达到调价上限，竞争当前排位最低价格'>" + "达到调价上.." + "</td>");
                else
                    strHeader.Append("<td width='90' align='right'>" + "" + "</td>");

                strHeader.Append("<td width='70' class='alignC'>" + dr["clicks"] + "</td>");
                strHeader.Append("<td width='60' class='alignC'>" + Convert.ToDouble(dr["cpc"]).ToString("f2") + "</td>");


                if (dr["matchtype"].ToString() != "")
                {
                    // Both "132" and "2019" use the stored match type as it is. Only other sechiid
                    // values remap a stored 1 to 4.
                    if (que.sechiid == "132" || que.sechiid == "2019")
                    {
                        keyPip = (KeywordMatchType)Convert.ToInt32(dr["matchtype"]);
                    }
                    else
                    {
                        if (dr["matchtype"].ToString() == "1")
                        {
                            keyPip = (KeywordMatchType)4;
                        }
                        else
                        {
                            keyPip = (KeywordMatchType)Convert.ToInt32(dr["matchtype"]);
                        }
                    }
                }
                strHeader.Append("<td width='90' class='alignC'>" + keyPip + "</td>");

                // Regions are shown with the same nationwide default and consecutive-duplicate
                // skipping as in GetKeyTable.
                string diyutype = dr["areaid"].ToString();
                string regionsp = "";
                string regionTle = "";

                if (diyutype != "" && diyutype != "0" && diyutype != "0,")
                {
                    string[] diyuListRu = diyutype.Split(noArr, StringSplitOptions.RemoveEmptyEntries);
                    diyutype = "";
                    int indexTa = 0;
                    int vs = 0;
                    foreach (string item in diyuListRu)
                    {
                        int reTy = Convert.ToInt32(item);
                        if (reTy == vs)
                        {
                            continue;
                        }
                        else vs = reTy;
                        if (indexTa > 0)
                        {
                            diyutype += "、";
                        }
                        diyutype += ((downRegion)(reTy)).ToString();
                        indexTa++;
                    }
                    regionTle = diyutype;
                    regionsp = DB.Common.SubStrBeautiful.cutStr(diyutype, 18, "...");
                }
                else
                {
                    regionTle = "全国";
                    regionsp = "全国";
                }
                strHeader.Append("<td width='100' class='alignC' name='regiontd' >");
                strHeader.Append("<span title='" + regionTle + "'>" + regionsp + "</span>");
                strHeader.Append("</td>");
                #region 历史排位
                if (dr["lastpos"].ToString() != "0")
                {
                    if (dr["lastpos"].ToString() == "-1")
                    {
                        strHeader.Append("<td  width='100' class='alignC' " + fun_Rf + " title='网络不稳，稍后再试' id='spanLastPos" + dr["keyid"] + "' >" +
                            "<span>网络不稳</span>" + img_Rf + "</td>");
                    }
                    else if (dr["lastpos"].ToString() == "9999")
                    {
                        strHeader.Append("<td  width='100' class='alignC' " + fun_Rf + ">" +
                            "<span id='spanLastPos" + dr["keyid"] + "'>首页未发现</span>" + img_Rf + "</td>");
                    }
                    else
                    {
                        // Positions other than 0, -1 and 9999 are shown as the bare number, with
                        // no left or right prefix and whatever the kpostype. This branch therefore
                        // always writes a cell.
                        strHeader.Append("<td width='100' class='alignC' " + fun_Rf + " ><span id='spanLastPos" + dr["keyid"] + "'>" +
                            dr["lastpos"] + "</span>" + img_Rf + "</td>");
                    }
                }
                else
                {
                    strHeader.Append("<td width='100' class='alignC' " + fun_Rf + " >" +
                        "<span id='spanLastPos" + dr["keyid"] + "'>未检测</span>" + img_Rf + "</td>");
                }
                #endregion

                strHeader.Append("<td width='150' class='alignC'   >" +
                    "<span >" + dr["exelasttime"] + "</span>" +
                    "</td>");

                if (que.sechiid == "132")
                {
                    strHeader.Append("<td width='100' class='alignC'   >" +
                    "<span >" + dr["consultation"] + "</span>" +
                    "</td>");
                    strHeader.Append("<td width='100' class='alignC'   >" +
                    "<span >" + dr["cvr"] + "</span>" +
                    "</td>");
                    strHeader.Append("<td width='100' class='alignC'   >" +
                    "<span >" + dr["cpcv"] + "</span>" +
                    "</td>");
                }
                if (que.sechiid == "2019")
                {
                    // Both URLs are written raw into the tooltip and the visible text, with no
                    // shortening.
                    strHeader.Append("<td width='100' class='alignC'   >" +
                    "<span title='" + dr["pcurl"] + "'>" + dr["pcurl"] + "</span>" +
                    "</td>");
                    strHeader.Append("<td width='100' class='alignC'   >" +
                    "<span title='" + dr["mobileurl"] + "'>" + dr["mobileurl"] + "</span>" +
                    "</td>");
                    strHeader.Append("<td width='100' class='alignC'   >" +
                    "<span >" + dr["ordertrans"] + "</span>" +
                    "</td>");
                    strHeader.Append("<td width='100' class='alignC'   >" +
                    "<span >" + dr["bridgetrans"] + "</span>" +
                    "</td>");
                }

                strHeader.Append("</tr>");
                strHeader.Append("</table></div></div>");
                cn++;
            }

            // The result has the same markup, "$$$$" and total count format as GetKeyTable.
            return strHeader.ToString() + "$$$$" + rowCount;
        }

        /// <summary>
        /// 获取关键词列表
        /// </summary>
        /// <param name="que"></param>
        /// <returns></returns>
        public static DataSet GetKeyList(SMB_BDO_QueKeyWord que)
        {
            // Paging comes straight from the request: RowCount is the page size and PageIndex the
            // page number.
            SMB_BDO_QueSql q = new SMB_BDO_QueSql();
            q.RowCount = que.RowCount;
            q.Page = que.PageIndex;

            // que.orderZD already holds the column expression set by the table method. For
            // example, "price" with orderType "1" becomes " order by price desc". State sorts are
            // rewritten to include rolestate, and que.orderZD itself is changed for them.
            q.orderby = " order by " + que.orderZD;
            if (que.orderType == "1")
            {
                if (que.orderZD == "state")
                {
                    que.orderZD = " state desc ,rolestate desc";
                    q.orderby = " order by " + que.orderZD;
                }
                else
                {
                    q.orderby = q.orderby + " desc";
                }
            }
            else
            {
                if (que.orderZD == "state")
                {
                    que.orderZD = "state asc,rolestate asc";
                    q.orderby = " order by " + que.orderZD;
                }
                else
                {
                    q.orderby = q.orderby + " asc";
                }
            }

            // Both hour values start as the current server hour. Each may be shifted by 24 below
            // to compare against a bidding window that runs past midnight.
            int nRole_Check_HourNow = DateTime.Now.Hour;
            int nRole_Check_HourBeyond = DateTime.Now.Hour;
            // These defaults name the first time window's columns. They stay in force when no time
            // configuration is returned.
            string rolegoalidTime = "rolegoalid";
            string rolemodeTime = "rolemode";
            string m1costTime = "m1";
            string posttypeTime = "postype";
            string maxpriceTime = "maxprice";
            string minpriceTime = "minprice";

            // The configuration row supplies the two window bounds, fs to fe and ss to se. Only
            // Rows[0] is read, so the configuration needs at least one row when a table is
            // returned.
            DataSet dsTimeCrl = DB.BU.DBkeyword.Get_t_p1_SetTime();

            int forEndNoon;
            int stBegNoon;
            if (dsTimeCrl != null)
            {
                if (dsTimeCrl.Tables != null)
                {
                    if (dsTimeCrl.Tables[0].Rows != null)
                    {
                        // A window whose start is later than its end wraps past midnight, so 24 is
                        // added to the end, and to the current hour when it is before the start.
                        // Example: fs 22 and fe 6 give an end of 30. At hour 2 the hour becomes 26
                        // and 22 <= 26 < 30 selects the first window; at hour 10 it becomes 34 and
                        // falls outside.
                        forEndNoon = int.Parse(dsTimeCrl.Tables[0].Rows[0]["fe"].ToString());
                        if (int.Parse(dsTimeCrl.Tables[0].Rows[0]["fs"].ToString()) > forEndNoon)
                        {
                            forEndNoon += 24;
                            if (nRole_Check_HourNow < int.Parse(dsTimeCrl.Tables[0].Rows[0]["fs"].ToString()))
                            {
                                nRole_Check_HourNow += 24;
                            }
                        }

                        // The second window is normalised in the same way, using its own copy of
                        // the hour, so a shift made for the first window does not affect this
                        // test.
                        stBegNoon = int.Parse(dsTimeCrl.Tables[0].Rows[0]["se"].ToString());
                        if (int.Parse(dsTimeCrl.Tables[0].Rows[0]["ss"].ToString()) > stBegNoon)
                        {
                            stBegNoon += 24;
                            if (nRole_Check_HourBeyond < int.Parse(dsTimeCrl.Tables[0].Rows[0]["ss"].ToString()))
                            {
                                nRole_Check_HourBeyond += 24;
                            }
                        }

                        // 一级时间段
                        if ((int.Parse(dsTimeCrl.Tables[0].Rows[0]["fs"].ToString()) <= nRole_Check_HourNow)
                            && (nRole_Check_HourNow < forEndNoon))
                        {
                            // The current hour lies in the first window, so the base role columns
                            // are used.
                            rolegoalidTime = "rolegoalid";
                            rolemodeTime = "rolemode";
                            m1costTime = "m1";
                            posttypeTime = "postype";
                            maxpriceTime = "maxprice";
                            minpriceTime = "minprice";
                        }
                        else if ((int.Parse(dsTimeCrl.Tables[0].Rows[0]["ss"].ToString()) <= nRole_Check_HourBeyond)
                            && (nRole_Check_HourBeyond < stBegNoon))
                        {
                            // The current hour lies in the second window, so the columns with
                            // suffix 2 (m2 for the cost column) are used.
                            rolegoalidTime = "rolegoalid2";
                            rolemodeTime = "rolemode2";
                            m1costTime = "m2";
                            posttypeTime = "postype2";
                            maxpriceTime = "maxprice2";
                            minpriceTime = "minprice2";
                        }
                        else
                        {
                            // Any hour in neither window selects the third set of columns.
                            rolegoalidTime = "rolegoalid3";
                            rolemodeTime = "rolemode3";
                            m1costTime = "m3";
                            posttypeTime = "postype3";
                            maxpriceTime = "maxprice3";
                            minpriceTime = "minprice3";
                        }
                    }
                }
            }

            #region 组织SqlWhere条件语句

            // The chosen column names go into the query object, and the position and goal filters
            // at 1687 and 1691 also reuse them, so those filters follow the current time window.
            q.posttype = posttypeTime;
            q.rolegoalid = rolegoalidTime;
            q.rolemode = rolemodeTime;
            q.m1 = m1costTime;
            q.maxprice = maxpriceTime;
            q.minprice = minpriceTime;
            q.accountid = que.Accountid;

            // With tags selected, the plan and group lists are applied together as one clause, and
            // the keyword rows are joined to t_tf_usertag on the tag names.
            if (que.TagNameList != "")
            {
                if (que.PlanList != "")
                {
                    q.sqlWhere += " and ( campaignid in(" + SqlNumberList(que.PlanList) + ") and  groupid in(" + SqlNumberList(que.GroupList) + "))";
                }
                q.tagSql = "  join  t_tf_usertag tag   on    tag.keyid=p.realid  and tag.accountid=p.accountid   and tag.tagname in(" + SqlTextList(que.TagNameList) + ") ";
            }
            else
            {
                // Without tags, there is no join, and the plan and group lists are each added only
                // when non-empty.
                q.tagSql = "";

                if (que.PlanList != "")
                {
                    q.sqlWhere += " and  campaignid in(" + SqlNumberList(que.PlanList) + ")";
                }
                if (que.GroupList != "")
                {
                    q.sqlWhere += " and  groupid in(" + SqlNumberList(que.GroupList) + ")";
                }
            }

            // A multi-keyword request (IsDuo "1") matches names exactly against the list.
            // Otherwise IsJingQue "0" does a substring LIKE and "1" an exact comparison, and an
            // empty keyword adds no filter.
            if (que.IsDuo == "1" && que.KeyList != "")
            {
                q.sqlWhere += " and p.aname in (" + SqlTextList(que.KeyList) + ")";
            }
            else
            {
                if (que.IsJingQue == "0" && que.KeyWord != "")
                {
                    q.sqlWhere += " and p.aname like'%" + EscapeSqlText(que.KeyWord) + "%'";
                }
                else if (que.IsJingQue == "1" && que.KeyWord != "")
                {
                    q.sqlWhere += " and p.aname ='" + EscapeSqlText(que.KeyWord) + "'";
                }
            }

            // AllKeyType "1" selects keywords not in bidding. In CPC mode this is roleid -100.
            // Otherwise it is roleid 0, and the keyword's campaign must not be targeted by a
            // campaign-level role in state 0, 1 or 3.
            if (que.AllKeyType == "1")//未参与推广
            {
                if (que.iscpc == "1")//只有是平均cpc的时候，才执行这段代码
                {
                    q.sqlWhere += " and roleid=-100";
                }
                else
                {
                    q.sqlWhere += " and roleid=0";
                    q.sqlWhere += " and not exists(select 0 from t_campaign where id=p.campaignid and accountid=p.accountid and realid in(select objrealid from t_tf_role where accountid=p.accountid and objtype=4  and state in(0,1,3)))";
                }

            }
            else if (que.AllKeyType == "3")
            {
                // Type "3" keeps keywords whose price has reached their role's maximum price, and
                // type "4" at 1669 keeps those at or below the minimum.
                q.sqlWhere += " and exists (select 0 from t_tf_role where  accountid=p.accountid and p.roleid=id and  p.price>=maxprice )";
            }
            else if (que.AllKeyType == "4")
            {
                q.sqlWhere += " and exists (select 0 from t_tf_role where  accountid=p.accountid and p.roleid=id and  p.price<=minprice )";
            }
            else if (que.AllKeyType == "2")//自动排位全部
            {
                if (que.iscpc != "1")
                {
                    // Type "2" (all automatic) keeps keywords that either have their own
                    // keyword-level role in rolestate 0, 1, 3 or 5, or belong to a campaign under
                    // an active campaign-level role. CPC mode adds no filter.
                    q.sqlWhere += " and (rolestate in(0,1,3,5) and  roleid>0 and exists(select 0 from t_tf_role where id=p.roleid and objtype=6) or exists(select 0 from t_campaign where id=p.campaignid and accountid=p.accountid and realid in(select objrealid from t_tf_role where accountid=p.accountid and objtype=4  and state in(0,1,3))))";
                }

            }
            else if (que.AllKeyType == "5")//暂停智能竞价
            {
                if (que.iscpc != "1")
                {
                    // Type "5" uses the same structure as type "2" but requires rolestate 7 on the
                    // keyword's own role.
                    q.sqlWhere += " and (rolestate =7 and  roleid>0 and exists(select 0 from t_tf_role where id=p.roleid and objtype=6) or exists(select 0 from t_campaign where id=p.campaignid and accountid=p.accountid and realid in(select objrealid from t_tf_role where accountid=p.accountid and objtype=4  and state in(0,1,3))))";
                }
            }

            // "-1" means no filter. Otherwise the role's position column for the current time
            // window must equal the value, and roles with goal 100 are excluded.
            if (que.rolepos != "-1")
            {
                q.sqlWhere += " and (exists(select 0 from t_tf_role where id=p.roleid and  rolegoalid  !=100 and (" + posttypeTime + "=" + SqlNumberList(que.rolepos) + ")))";
            }
            // The goal filter uses the time-window goal column in the same way, with "-1" again
            // meaning no filter.
            if (que.roleGoID != "-1")
            {
                q.sqlWhere += " and (exists(select 0 from t_tf_role where id=p.roleid and (" + rolegoalidTime + "=" + SqlNumberList(que.roleGoID) + ")))";
            }
            if (que.pipei != "-1")
            {
                q.sqlWhere += " and   matchtype=" + SqlNumberList(que.pipei) + "";
            }
            // A price range given as PriceStart and PriceEnd is inclusive at both ends. Both
            // values pass through SqlNumberList, so only their digits, commas and dots reach the
            // SQL.
            if (que.isPrice == "1")
            {
                q.sqlWhere += " and price >=" + SqlNumberList(que.PriceStart) + " and price<=" + SqlNumberList(que.PriceEnd);
            }
            string[] ss;
            // A group name containing "+" is split into parts that are joined by OR. The clause
            // starts from 1>2, which is false, so each part can simply add "OR ...". Example:
            // "a+b" matches groups whose name contains a or b. Empty parts are skipped, and if
            // every part is empty, no group matches.
            if (!string.IsNullOrEmpty(que.GroupName))
            {
                string PlanPNameZH = que.GroupName;
                if (PlanPNameZH.Contains("+"))
                {
                    ss = PlanPNameZH.Split('+');
                    q.sqlWhere += "  and   groupid IN (SELECT id FROM t_group  WHERE 1>2 ";
                    for (int i = 0; i < ss.Length; i++)
                    {
                        if (string.IsNullOrEmpty(ss[i].ToString()))
                        {
                            continue;
                        }
                        q.sqlWhere += "OR aname LIKE  '%" + EscapeSqlText(ss[i].ToString().Trim()) + "%' ";
                    }
                    q.sqlWhere += ")";
                }
                else
                {
                    // Without "+", a single substring match on the group name is applied.
                    q.sqlWhere += "  and   groupid in (select id from t_group where aname like ('%" + EscapeSqlText(que.GroupName) + "%'))";
                }
            }
            // Plan names use the same "+" splitting and the same false 1>2 start, against
            // t_campaign.
            if (!string.IsNullOrEmpty(que.PlanName))
            {
                string PlanPNameZH = que.PlanName;
                if (PlanPNameZH.Contains("+"))
                {
                    ss = PlanPNameZH.Split('+');
                    q.sqlWhere += "  and  campaignid in (select id from t_campaign where 1>2 ";
                    for (int i = 0; i < ss.Length; i++)
                    {
                        if (string.IsNullOrEmpty(ss[i].ToString()))
                        {
                            continue;
                        }
                        q.sqlWhere += "OR aname LIKE  '%" + EscapeSqlText(ss[i].ToString().Trim()) + "%' ";
                    }
                    q.sqlWhere += ")";
                }
                else
                {
                    q.sqlWhere += "  and  campaignid in (select id from t_campaign where aname like ('%" + EscapeSqlText(que.PlanName) + "%'))";
                }
            }
            // Youxianji "1" keeps roles with level 1 and "2" keeps roles with a level above 1.
            // "-1" and any other value add no filter.
            if (que.Youxianji != "-1")
            {
                if (que.Youxianji == "1")
                {
                    q.sqlWhere += " and roleid in (select id from t_tf_role where level=1)  ";
                }
                else if (que.Youxianji == "2")
                {
                    q.sqlWhere += " and roleid in (select id from t_tf_role where level>1)  ";
                }
            }

            // Click range bounds are inclusive and stripped to digits, commas and dots.
            if (que.isclick == "1")
            {
                q.sqlWhere += " and clicks>=" + SqlNumberList(que.clickStart) + "  and clicks<=" + SqlNumberList(que.clickEnd) + "";
            }
            // isCPC with a capital C is the average-CPC range filter, a different field from the
            // iscpc mode flag used elsewhere.
            if (que.isCPC == "1")
            {
                q.sqlWhere += " and cpc>=" + SqlNumberList(que.cpcStart) + "  and cpc<=" + SqlNumberList(que.cpcEnd) + "";
            }
            if (que.isPrice == "1")
            {
                q.sqlWhere += " and price>=" + SqlNumberList(que.PriceStart) + "  and price<=" + SqlNumberList(que.PriceEnd) + "";
            }
            // When sechiid is "132", Zhiliangdu is read as "min,max" and needs both parts. For
            // other values, it is a "$"-separated list trimmed of outer "$". Example: "$1$2$"
            // becomes qscore in(1,2).
            if (que.isZhiliangdu == "1")
            {
                if (que.sechiid == "132")
                {
                    string[] arr = que.Zhiliangdu.Split(new char[] { ',' });
                    q.sqlWhere += " and qscore>=" + SqlNumberList(arr[0]) + " and qscore<=" + SqlNumberList(arr[1]) + "";
                }
                else
                {

                    q.sqlWhere += " and qscore in(" + SqlNumberList(que.Zhiliangdu.Trim(new char[] { '$' }).Replace("$", ",")) + ")";
                }
            }

            // DiYu is read as "province|codes", and the second part is read without a check, so
            // the value must contain "|".
            if (!string.IsNullOrEmpty(que.DiYu))
            {
                string[] areaList = que.DiYu.Split(new char[] { '|' });
                string str_p = EscapeSqlText(areaList[0]);
                string str_codes = EscapeSqlText(areaList[1]);
                if (string.IsNullOrEmpty(str_p))
                {
                    // A code matches a campaign's comma-separated region field in four forms: in
                    // the middle, at the start, at the end, or as the whole value. Example: region
                    // "3,5,7" matches code 5 through the '%,5,%' pattern.
                    q.sqlWhere += " and  (campaignid in (select id from t_campaign  where region like '%," + str_codes + ",%' or region like '" + str_codes + ",%' or region like '%," + str_codes + "' or region='" + str_codes + "' ) ) ";
                }
                else
                {
                    // For a province other than "0" with child rows from getCountryByP, the filter
                    // ORs the four-pattern test over every child id and the province itself,
                    // starting from the false 1!=1. Otherwise only the province is tested.
                    DataSet ds1 = DB.BU.DBkeyword.getCountryByP(str_p);
                    if (ds1.Tables[0].Rows.Count > 0 && str_p != "0")
                    {
                        //包含全国
                        q.sqlWhere += "  and (  1!=1   ";
                        foreach (DataRow dr1 in ds1.Tables[0].Rows)
                        {
                            string str_q = dr1["id"].ToString();
                            q.sqlWhere += "  or  (campaignid in (select id from t_campaign  where region like '%," + str_q + ",%' or region like '" + str_q + ",%' or region like '%," + str_q + "' or region='" + str_q + "' ) ) ";
                        }
                        q.sqlWhere += "  or  (campaignid in (select id from t_campaign  where region like '%," + str_p + ",%' or region like '" + str_p + ",%' or region like '%," + str_p + "' or region='" + str_p + "' ) ) ";
                        q.sqlWhere += " )";

                    }
                    else
                    {
                        q.sqlWhere += " and  (campaignid in (select id from t_campaign  where region like '%," + str_p + ",%' or region like '" + str_p + ",%' or region like '%," + str_p + "' or region='" + str_p + "' ) ) ";
                    }
                }
            }

            #endregion 组织SqlWhere条件语句

            // The assembled query object goes to T_CampaignKeyWord.GetKeyList, which returns the
            // page rows and the count table.
            DataSet ds = T_CampaignKeyWord.GetKeyList(q);

            // The SQL text produced during the query is copied back onto que. The table methods
            // write it into the htdtableid hidden input.
            que.outsql = q.outsql;
            return ds;
        }

        /// <summary>
        /// 使AccountId下的所有推广创建对应的缓存
        /// </summary>
        /// <param name="accountid"></param>
        public static void WriteCampaign(string accountid)
        {
            try
            {
                // The cache is filled from the database without checking it first. Unlike
                // GetCampaign, this forces a refresh of the campaign entry.
                DataSet ds = T_CampaignKeyWord.GetPlanByAccountId(int.Parse(accountid));
                // An empty result is not written, so whatever the cache held before stays in place
                // for an account that now has no campaigns.
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    UserCatch.Instance.WriteCampaign(accountid, ds);
                }
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.ToString());
            }
        }

        /// <summary>
        /// 使AccountId下的所有推广创建对应的缓存
        /// </summary>
        /// <param name="accountid"></param>
        public static void WriteGroup(string accountid)
        {
            try
            {
                // Forces a database read of the groups and stores the result only when it has
                // rows. Errors are logged and swallowed, so the caller gets no signal.
                DataSet ds = T_CampaignKeyWord.GetGroup(accountid);
                if (ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    UserCatch.Instance.WriteGroup(accountid, ds);
                }
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.ToString());
            }
        }

        /// <summary>
        /// 获取关键词查询结果
        /// </summary>
        /// <returns></returns>
        public static string GetAccountDataInfo(SMB_BDO_QueKeyWord que)
        {
            // Each list has surrounding commas trimmed before it is split, so an empty list
            // becomes one empty element. Example: a plan list "12," gives ["12"], and a group list
            // "3,4," gives two elements.
            string plan = que.PlanList;
            string[] planArr = plan.Trim(new char[] { ',' }).Split(new char[] { ',' });
            string group = que.GroupList;
            string[] groupArr = group.Trim(new char[] { ',' }).Split(new char[] { ',' });
            string tag = que.TagNameList;
            string[] tagArr = tag.Trim(new char[] { ',' }).Split(new char[] { ',' });
            // The id lists are reduced to digits, commas and dots, and the account name and tag
            // names are escaped, before they are spliced into the counting SQL below.
            string accountId = SqlNumberList(que.Accountid);
            string planId = SqlNumberList(que.PlanList);
            string groupId = SqlNumberList(que.GroupList);
            string accountName = EscapeSqlText(que.AccountName);
            string tagNames = SqlTextList(que.TagNameList);
            string sql = "";
            string textname = "";
            // Only tags given, with no plan or group: counts are limited to keywords carrying that
            // tag, and the tag text itself is returned as the label.
            if (que.Accountid != ""
                && tagArr.Length == 1
                && groupArr.Length == 1
                && planArr.Length == 1
                && planArr[0] == ""
                && groupArr[0] == ""
                && tagArr[0] != "")
            {
                sql = "select  " +
                                " (select count(0) from t_keyword where accountid=" + accountId + " and rolestatus=1   and realid in(select keyid  from t_tf_usertag  where accountid=" + accountId + "  and tagname=" + tagNames + ") ) as wcy " +
                                ",(select count(0) from t_tf_role a,t_keyword b where a.id=b.roleid and a.objrealid=b.realid and a.accountid=" + accountId + " and a.state!=7   and a.objrealid in(select keyid  from t_tf_usertag  where accountid=" + accountId + "  and tagname=" + tagNames + ")) as cy " +
                                " , (select count(0) from t_tf_role a,t_keyword b where a.id=b.roleid and a.objrealid=b.realid and a.accountid=" + accountId + " and a.state=7   and a.objrealid in(select keyid  from t_tf_usertag  where accountid=" + accountId + "  and tagname=" + tagNames + ")) as zt " +
                                " , " + tagNames + " as tag " +
                                " from t_login  limit 1";
                textname = "标签";
            }
            else if (que.Accountid != ""
                && tagArr.Length == 1
                && groupArr.Length > 1
                && planArr.Length == 1
                && tagArr[0] == ""
                && groupArr[0] != ""
                && planArr[0] != "")
            {
                // One plan with several groups: counts are taken at the plan level, and the plan
                // name is the label.
                sql = "select  " +
                                " (select count(0) from t_keyword where accountid=" + accountId + " and rolestatus=1 and campaignid=" + planId + ") as wcy " +
                                ",(select count(0) from t_tf_role a,t_keyword b  where a.id=b.roleid and a.objrealid=b.realid and a.accountid=" + accountId + " and a.state!=7  and a.planid =(select realid from t_campaign where id =" + planId + ") ) as cy " +
                                " , (select count(0) from t_tf_role a,t_keyword b  where  a.id=b.roleid and a.objrealid=b.realid and a.accountid=" + accountId + " and a.state=7 and a.planid =(select realid from t_campaign where id =" + planId + ")) as zt " +
                                " , (select aname from t_campaign where id =" + planId + ") as tag " +
                                " from t_login  limit 1";
                textname = "推广计划";
            }
            else if (que.Accountid != ""
               && tagArr.Length == 1
               && groupArr.Length == 1
               && planArr.Length == 1
               && tagArr[0] == ""
               && groupArr[0] != ""
               && planArr[0] != "")
            {
                // Exactly one plan and one group: counts are taken at the group level, and the
                // group name is the label. The label prefix reads 课程名 when sechiid is "2019".
                sql = "select  " +
                                " (select count(0) from t_keyword where accountid=" + accountId + " and rolestatus=1 and campaignid=" + planId + "  and groupid =" + groupId + ") as wcy " +
                                ",(select count(0) from t_tf_role a,t_keyword b where a.id=b.roleid and a.objrealid=b.realid and a.accountid=" + accountId + " and a.state!=7 and a.unitid =   (select realid from t_group where id=" + groupId + " ) ) as cy " +
                                " , (select count(0) from t_tf_role a,t_keyword b where a.id=b.roleid and a.objrealid=b.realid and a.accountid=" + accountId + " and a.state=7 and a.unitid =   (select realid from t_group where id=" + groupId + " ) ) as zt" +
                                " ,(select aname from t_group where id=" + groupId + " ) as tag " +
                                " from t_login  limit 1";
                textname = "推广组";
                if (que.sechiid == "2019")
                {
                    textname = "课程名";
                }
            }
            else
            {
                // Every other combination counts the whole account and uses the escaped account
                // name as the label.
                sql = "select  " +
                      " (select count(0) from t_keyword where accountid=" + accountId + " and rolestatus=1) as wcy " +
                      ",(select count(0) from t_tf_role a,t_keyword b where a.id=b.roleid and a.objrealid=b.realid and a.accountid=" + accountId + " and a.state!=7) as cy " +
                      " , (select count(0) from t_tf_role a,t_keyword b where a.id=b.roleid and a.objrealid=b.realid and a.accountid=" + accountId + " and a.state=7) as zt" +
                      ",'" + accountName + "' as tag " +
                      " from t_login  limit 1";
                textname = "账户";
            }
            DataSet ds = new DataSet();
            try
            {
                // If the chosen query throws, the error is logged and the account-level query is
                // run instead. An exception from that second query is not caught here.
                ds = T_CampaignKeyWord.GetAccountDataInfo(sql);
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.ToString());
                string sql1 = "select  " +
                        " (select count(0) from t_keyword where accountid=" + accountId + " and rolestatus=1) as wcy " +
                        ",(select count(0) from t_tf_role a,t_keyword b where a.id=b.roleid and a.objrealid=b.realid and a.accountid=" + accountId + " and a.state!=7) as cy " +
                        " , (select count(0) from t_tf_role a,t_keyword b where a.id=b.roleid and a.objrealid=b.realid and a.accountid=" + accountId + " and a.state=7) as zt" +
                        ",'" + accountName + "' as tag " +
                        " from t_login  limit 1";
                textname = "账户";
                ds = T_CampaignKeyWord.GetAccountDataInfo(sql1);
            }

            // wcy counts keywords not in bidding, cy active role keywords and zt paused ones.
            // Example: wcy 5, cy 3 and zt 2 report 10 keywords in total, 5 in automatic bidding
            // and 5 not taking part.
            int wcysum = int.Parse(ds.Tables[0].Rows[0]["wcy"].ToString()) + int.Parse(ds.Tables[0].Rows[0]["cy"].ToString()) + int.Parse(ds.Tables[0].Rows[0]["zt"].ToString());
            int cy_zt = int.Parse(ds.Tables[0].Rows[0]["cy"].ToString()) + int.Parse(ds.Tables[0].Rows[0]["zt"].ToString());

            // The summary reads as label, colon, tag or name, then three counts wrapped in red
            // labels. It assumes the count query returned one row with numeric wcy, cy and zt.
            return textname + ":" + ds.Tables[0].Rows[0]["tag"] + "共有<label style='color: Red'>" + wcysum.ToString() + "</label>个关键词，自动排位竞价<label style='color:Red' >" + cy_zt + "</label>个关键词，未参与<label style='color:Red' >" + ds.Tables[0].Rows[0]["wcy"].ToString() + "</label>个";
        }

        /// <summary>
        /// 转义SQL字符串中的特殊字符
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlText(string value)
        {
            // Null is returned unchanged, so callers still have to cope with null.
            if (value == null)
                return value;
            // Backslashes are doubled and then single quotes are doubled, so the value can sit
            // inside a single-quoted SQL literal. Example: a'b becomes a''b, and a\b becomes a\\b.
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// 将单引号包围、逗号分隔的文本列表重新转义并加引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlTextList(string value)
        {
            // Null and empty input come back unchanged, without quotes, so whatever SQL uses the
            // result gets an empty list.
            if (string.IsNullOrEmpty(value))
                return value;
            string s = value.Trim();
            // One pair of outer single quotes is removed when present, so both 'a','b' and a','b
            // reach the split below in the same form.
            if (s.Length >= 2 && s[0] == '\'' && s[s.Length - 1] == '\'')
                s = s.Substring(1, s.Length - 2);
            // Items are split on a quote, a comma and a quote, with any spacing in between.
            // Example: "'a', 'b'" gives a and b. A plain input without quotes, such as abc, stays
            // one item.
            string[] items = Regex.Split(s, @"'\s*,\s*'");
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < items.Length; i++)
            {
                if (i > 0)
                    sb.Append(",");
                // Each item is escaped and wrapped in single quotes again, with commas between.
                // Example: a and b give 'a','b'.
                sb.Append("'").Append(EscapeSqlText(items[i])).Append("'");
            }
            return sb.ToString();
        }

        /// <summary>
        /// 数字或数字列表只保留数字、小数点和逗号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlNumberList(string value)
        {
            // Null is returned unchanged, and an empty string gives an empty result.
            if (value == null)
                return value;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in value)
            {
                // Only digits, commas and dots are kept, in their original order. Example: "12,
                // 34a" becomes "12,34" and "-5" becomes "5", because the minus sign is dropped.
                if ((c >= '0' && c <= '9') || c == ',' || c == '.')
                    sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
