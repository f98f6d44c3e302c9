/*
 * Serves AJAX calls for a keyword price-change history page. GetDataTable returns table rows as
 * HTML, UpdateRule and delRule edit or delete the rule behind a row, and getLineChart returns
 * chart XML for one keyword's price trend. Page_Load registers the class with AjaxPro so browser
 * script can call the AjaxMethod members directly. The read methods turn DBkeyword DataSets into
 * markup with StringBuilder, and the write methods report "success" or "failed". No state is kept
 * between calls.
 */
using System;
using System.Data;
using DB.BU;
using AjaxPro;

namespace Web3._0.Control
{
    public class cpchis : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without this registration the client-side proxies for the AjaxMethod members below
            // are not emitted, and script calls to them fail.
            Utility.RegisterTypeForAjax(typeof(cpchis));
        }

        /// <summary>
        /// Returns one page of history rows as "&lt;tr&gt;" markup followed by "$$$" and a row
        /// count, which the caller splits on "$$$".
        /// </summary>
        [AjaxMethod]
        public string GetDataTable(string accountUsername, int searchId, long planRealid, int pageIndex, int pageSize, int year, int month)
        {
            // DateTime.DaysInMonth supplies the last day of the requested month, for example 29
            // for February 2024. It throws ArgumentOutOfRangeException when month is outside 1–12.
            DataSet ds = DBkeyword.GetPriceChangeHistory(accountUsername, "", -1, searchId, planRealid, pageIndex, pageSize, year, month, true, 1, 0, DateTime.DaysInMonth(year, month), 23, 0, -1, -1, "0", "", "");
            // An empty result still keeps the "markup$$$count" shape, with no markup and a count
            // of 0.
            if (ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
            {
                return "$$$0";
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int i = 0;
            // The total count comes from the second table. It is then reduced for each row dropped
            // below, so the count sent back matches what can be shown.
            int cnt = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            string[] split = new string[] { "-" };

            foreach (DataRow item in ds.Tables[0].Rows)
            {
                long rolegoalid;

                // Rows whose rolegoalid is missing, non-numeric or not positive are dropped and
                // also taken off the count.
                if (!long.TryParse(item["rolegoalid"].ToString(), out rolegoalid) || rolegoalid <= 0)
                {
                    cnt--;
                    continue;
                }

                string keyword = item["keyword"].ToString();

                // Rows with an empty keyword are skipped, but unlike the case above they are not
                // taken off the count.
                if (string.IsNullOrEmpty(keyword))
                {
                    continue;
                }

                // Plan, unit and keyword ids joined by "|" go into a hidden input so client script
                // can find the keyword this row belongs to.
                string addInfo = item["planid"] + "|" + item["unitid"] + "|" + item["keyid"];
                // i counts only the rows actually emitted, so the zebra shading stays alternate
                // even when rows are skipped.
                bool isEven = i % 2 == 0;
                sb.Append("<tr onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (isEven ? 0 : 1) + ")' ")
                    .Append(isEven ? " class='bgf8'" : "").Append(">");
                // Shows the day of month and time only, for example "7日9:5:3" for 09:05:03 on the
                // 7th, because the page is already limited to one month.
                sb.Append("<td>").
                    Append(Convert.ToDateTime(item["sdate"]).ToString("d日H:m:s")).
                    Append("<input type='hidden' id='hid_plan_" + item["id"] + "' value='" + addInfo + "' ruleid='" + item["roleid"].ToString() + "'/></td>");
                sb.Append("<td>").Append(System.Web.HttpUtility.HtmlEncode(keyword)).Append("</td>");

                string areaid_DB = "";

                if (item["areaid"].ToString() != "")
                {
                    // areaid holds region numbers joined by "-". For example "1-3-x" yields two
                    // numeric entries; "x" fails int.TryParse and is ignored.
                    string[] areaids = item["areaid"].ToString().Split(split, StringSplitOptions.RemoveEmptyEntries);

                    if (areaids != null && areaids.Length > 0)
                    {
                        int sbCnt = 0;

                        for (int choose = 0; choose < areaids.Length; choose++)
                        {
                            int chooseid;

                            if (int.TryParse(areaids[choose], out chooseid))
                            {
                                if (sbCnt > 0)
                                {
                                    areaid_DB += ",";
                                }

                                // Each number is cast to the downRegion enum and printed by name.
                                // A number with no defined member prints as its digits.
                                areaid_DB += ((DB.Lib.downRegion)chooseid).ToString();
                                sbCnt++;
                            }
                        }
                    }
                }

                // The visible cell is shortened by cutStr with a limit of 4 and a "..." suffix,
                // while the title attribute keeps the full comma-joined list.
                string region = DB.Common.SubStrBeautiful.cutStr(areaid_DB, 4, "...");
                sb.Append("<td class='alignC' title='" + areaid_DB + "'>").Append(region).Append("</td>");

                if (rolegoalid > 0)
                {
                    sb.Append("<td class='alignC'>￥").Append(item["oldprc"]).Append("</td>");
                }
                else
                {
                    sb.Append("<td class='alignC'></td>");
                }

                if (rolegoalid > 0)
                {
                    // The change is the new price minus the old one. For example 1.50 − 1.20 =
                    // 0.30 is shown as "+0.30" in red, and 1.20 − 1.50 shows "-0.30" in green.
                    double chenkVal = Convert.ToDouble(item["price"]) - Convert.ToDouble(item["oldprc"]);
                    string chenkStr = "--";
                    string cssStyle = "";

                    string finish = 999.ToString();
                    string nothing = 0.ToString();

                    // A change is shown only when it is non-zero and the state is "999" or "0",
                    // the two states treated as finished below. Otherwise the cell shows "--".
                    if (chenkVal != 0 && (item["state"].ToString() == finish || item["state"].ToString() == nothing))
                    {
                        chenkStr = chenkVal.ToString("f2");
                        cssStyle = " style='color:Green'";
                        if (chenkVal > 0)
                        {
                            cssStyle = " style='color:Red'";
                            chenkStr = "+" + chenkStr;
                        }
                    }

                    sb.Append("<td class='alignR' " + cssStyle + ">").Append(chenkStr).Append("</td>");
                }
                else
                {
                    sb.Append("<td></td>");
                }

                string rolestate = item["rolestate"].ToString();
                // The default status is "not adjusted" with an icon. Hovering the icon shows the
                // reason, which is stored HTML-encoded in a hidden input keyed by row id.
                string statueInfo = "未调价&nbsp;<img src='../images/speek.gif' alt='查看原因' id='sear_" + item["id"] + "' style=' cursor:pointer' onmouseover='searchReason(" + item["id"] + ")' onmouseout='closeErr()'/><input type='hidden' id='hid_" + item["id"] + "' value='" + System.Web.HttpUtility.HtmlEncode(item["reason"].ToString()) + "'>";

                // State "999" replaces the default with "完成", and state "0" below replaces it with
                // "已达标".
                if (item["state"].ToString() == 999.ToString())
                {
                    statueInfo = "完成";
                }

                if (item["state"].ToString() == 0.ToString())
                {
                    statueInfo = "已达标";
                }

                sb.Append("<td style='padding-left:15px'>").Append(statueInfo).Append("</td>");

                if (rolegoalid > 0)
                {
                    sb.Append("<td class='alignC'> <a href='javascript:void(0)' title='查看价格变化趋势' onclick=\"OpenLayer('info'," + item["id"] + ")\" id=\"btnInfo_" + item["id"] + "\"> <img src='../images/edit_V.gif' /></a> </td>");
                }
                else
                {
                    sb.Append("<td class='alignC'></td>");
                }

                sb.Append("</tr>");
                i++;
            }

            // The result is the markup, then "$$$", then the adjusted count.
            return sb.ToString() + "$$$" + cnt;
        }

        /// <summary>
        /// When isstart is true, the rule is updated with the parsed price and the start state.
        /// When it is false, the rule is deleted and the other arguments are ignored.
        /// </summary>
        [AjaxMethod]
        public string UpdateRule(int accountid, long ruleid, string price, int goal, bool isstart, int maxpricemode, int execcnt)
        {
            DB.Lib.RoleState state = DB.Lib.RoleState.状态删除;

            if (isstart)
            {
                state = DB.Lib.RoleState.状态开始;
            }

            bool oper = false;

            if (isstart)
            {
                // UpdateRule takes an array of rule ids, so the single id is wrapped.
                long[] roleids = new long[]{ruleid};
                // double.Parse throws FormatException on non-numeric price text, so such input
                // surfaces as an error rather than as "failed".
                oper = DBkeyword.UpdateRule("", accountid, roleids, double.Parse(price.Trim()), 0, "", goal, DB.Lib.TFdesPosType.All, state, true, 1, maxpricemode, execcnt);
            }
            else
            {
                // Same delete path as delRule.
                oper = DB.BU.DBkeyword.DELrule(accountid, ruleid, true);
            }

            return oper ? "success" : "failed";
        }

        /// <summary>
        /// Deletes one rule for the account and maps the boolean result to "success" or "failed".
        /// </summary>
        [AjaxMethod]
        public string delRule(int accountid, long roleid)
        {
            return DB.BU.DBkeyword.DELrule(accountid, roleid, true) ? "success" : "failed";
        }

        /// <summary>
        /// Builds the XML graph definition the chart component reads. The caption carries the
        /// month, and there is one set element per price sample.
        /// </summary>
        [AjaxMethod]
        public string getLineChart(int year, int month, long planid, long unitid, long keyid)
        {
            DataSet ds = DBkeyword.GetPriceChangeLine(year, month, planid, unitid, keyid);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("<graph caption='价格变化趋势(" + month + "月)' PYAxisName='' SYAxisName='' showvalues='0' anchorSides='10' anchorRadius='3' anchorBorderColor='009900' baseFontSize='12' animation='1' showColumnShadow='0' showShadow='0' canvasBorderThickness='1' formatNumber='0' formatNumberScale='2' chartTopMargin='30'  divLineColor='0e90ce' divLineAlpha='30' alternateHGridAlpha='5' canvasBgColor='a6bfdd' bgColor='a6bfdd' decimalPrecision='2' divLineDecimalPrecision='2' limitsDecimalPrecision='2' chartTopMargin='0' chartBottomMargin='0' showAnchors='0'>");
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Each row becomes one point, with its price as the value and its sample date as
                // hover text.
                sb.Append("<set name=\"\" value=\"" + row["price"] + "\" hoverText='" + row["sdate"] + "'/> ");
            }
            sb.Append("</graph>");
            return sb.ToString();
        }
    }
}
