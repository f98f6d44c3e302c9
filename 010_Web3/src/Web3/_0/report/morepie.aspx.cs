/*
 * Builds a report page that lets the user pick accounts and plans, then returns chart XML
 * comparing account groups. On first load onloadName renders an account and plan checkbox tree
 * into accountConditions and stores the account list in session. getAccountGroupxml reads that
 * session list, so it only works after the page has loaded. It sums clicks, impressions and cost
 * per group, either from selected plans or from whole accounts. It then writes one primary-axis
 * series and one secondary-axis series, with getTargetName supplying the series labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using DB.Common;
using DB.BU;
using DB.BU.Report;
using System.Data;
using Newtonsoft.Json;


namespace Web3._0.report
{
    public class morepie : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected dt dt1;
        protected nav reportNav1;
        //当前客户名称
        protected string customerName = "";
        public int ucount = 0;
        public string jsonstr = "";
        /// <summary>
        /// Holds the checkbox tree HTML built by onloadName for the page markup to output.
        /// </summary>
        protected string accountConditions = "";
        protected string grouplist = "";
        protected int customerid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(morepie));
            JJBM master = (JJBM)Master;
            long uid = master.userid;
            int accid = master.accountId;
            reportNav1.UserId = accid; //导航
            // The tree and the session account list are built only on the first request, not on
            // postbacks.
            if (!IsPostBack)
            {
                onloadName();
            }

        }


        //加载账户名称
        private void onloadName()
        {
            string startdt = string.Empty, enddt = string.Empty;

            HttpCookie st1 = new HttpCookie("sdt1"), st2 = new HttpCookie("sdt2");
            try
            {
                // A missing cookie makes Get return null, so reading Value throws, and the catch
                // falls back to the eight days ago through yesterday window.
                st1 = Request.Cookies.Get("alreno_sd_str");
                st2 = Request.Cookies.Get("alreno_ed_str");
                startdt = st1.Value;
                enddt = st2.Value;

            }
            catch (Exception)
            {
                DateTime dt = DateTime.Now;
                dt = dt.AddDays(-8);
                startdt = dt.ToString("yyyy-MM-dd");
                dt = DateTime.Now;
                dt = dt.AddDays(-1);
                enddt = dt.ToString("yyyy-MM-dd");
            }

            // This list is both rendered and saved to session, so getAccountGroupxml sees the same
            // accounts in the same order.
            List<KeyValuePair<int, string>> pairs = DBuser.GetUserAccountOfCustomer();
            StringBuilder sb = new StringBuilder();
            int countnumber = 0;
            int forendnumer = 0;
            sb.Append("<ul >");
            foreach (KeyValuePair<int, string> item in pairs)
            {
                countnumber++;
                List<KeyValuePair<long, string>> plans = DbAccount.GetPlan(item.Key, startdt, enddt);
                // An account with plans in the date window gets a named checkbox "pch" and a
                // hidden child list with id equal to the account key. That list holds plan
                // checkboxes "plchk" whose dis attribute links them back to the account.
                if (plans.Count != 0)
                {
                    sb.Append("<li><span style='float: left; padding-top: 4px; margin-right: 5px;'>");
                    sb.Append("<img src='../images/news-icon-jia.gif' /></span><span style=' margin-right: 5px;'>");
                    sb.Append("<input name='pch' type='checkbox' value='"+item.Key+"' /></span><span style=' line-height: 22px;cursor:pointer;' onclick='switchFun(this)'>"+HttpUtility.HtmlEncode(item.Value)+"</span></li>");
                    sb.Append("<li id='"+item.Key+"'  style='display:none;padding-left:15px;'><ul>");
                    foreach (KeyValuePair<long, string> plan in plans)
                    {
                        sb.Append("<li><span style='float: left; padding-left: 25px;'>");
                        sb.Append("<input name='plchk' type='checkbox' value='" + plan.Key + "' dis='" + item.Key + "'/></span><span style=' line-height: 22px;'>" + HttpUtility.HtmlEncode(plan.Value) + "</span></li>");
                    }
                    sb.Append("</ul></li>");
                }
                else {
                    // An account with no plans in the window gets a plain checkbox with no name
                    // and no child list.
                    sb.Append("<li style='cursor:pointer'><span style='float: left; padding-top: 4px; margin-right: 5px;'>");
                    sb.Append("<img src='../images/news-icon-jian.gif' /></span><span style=' margin-right: 5px;'>");
                    sb.Append("<input  type='checkbox' value='" + item.Key + "' /></span><span style=' line-height: 22px;'>" + HttpUtility.HtmlEncode(item.Value) + "</span></li>");
                }
                if (countnumber == 5)
                    forendnumer++;
            }
            sb.Append("</ul>");
            accountConditions = sb.ToString();
            Session["accountArray"] = pairs;
        }
        /// <summary>
        /// Session access is requested as ReadWrite because the method reads the account list
        /// stored by onloadName.
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string getAccountGroupxml(string ksTime, string jsTime, string conditionStr, string groupName, string groupList, string planids)
        {
            DateTime stime = Convert.ToDateTime(ksTime);
            DateTime etime = Convert.ToDateTime(jsTime);
            // conditionStr must hold at least two comma-separated metric names: the first for the
            // primary axis and the second for the secondary axis.
            string[] targetTemp = conditionStr.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
  
             StringBuilder sb = new StringBuilder();
             sb.Append("<graph caption='' PYAxisName='' SYAxisName='' showvalues='0' anchorSides='10' anchorRadius='3' anchorBorderColor='009900' baseFontSize='12' animation='1' showColumnShadow='0' showShadow='0' canvasBorderThickness='1' formatNumber='1' chartTopMargin='30'  divLineColor='0e90ce' divLineAlpha='30' alternateHGridAlpha='5' canvasBorderColor='cccccc' formatNumberScale='1'");
             // Two decimals are used when money or a ratio is plotted; counts use zero decimals.
             if (targetTemp[0] == "cost" || targetTemp[1] == "cpc" || targetTemp[1] == "pos")
                 sb.Append(" decimalPrecision='2' divLineDecimalPrecision='2' limitsDecimalPrecision='2' ");
             else
                 sb.Append(" decimalPrecision='0' divLineDecimalPrecision='0' limitsDecimalPrecision='0' ");
        
                // Without a prior page load the session entry is missing, and the cast yields
                // null, which fails at accountList.Count.
                List<KeyValuePair<int, string>> accountList = (List<KeyValuePair<int, string>>)Session["accountArray"];     
             string[] groupaccountids = new string[accountList.Count];
             string[] groupaccountname = new string[accountList.Count];
             ucount = accountList.Count;
             string[] perplanid = new string[accountList.Count];
             int j = 0;
                //客户组键值对字典
               Dictionary<string, int[]> dd = new Dictionary<string, int[]>();

            // By default each account forms its own group; its key gets a trailing comma so it
            // splits the same way as a client-supplied group.
            foreach (KeyValuePair<int, string> listitem in accountList)
            {
                groupaccountids[j] = listitem.Key.ToString() + ",";
                groupaccountname[j] = listitem.Value.ToString();
                j++;
            }
            if (groupList != "")
            {
                // groupList and groupName are parallel "$"-separated lists; each group is a
                // comma-separated list of account ids, and the groups replace the defaults.
                groupaccountids = groupList.Split("$".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                groupaccountname = groupName.Split("$".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < groupaccountids.Length; i++)
                {
                    string[] targetTemp2 = groupaccountids[i].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    int[] intArray = IntArrayToStringArray.ConvertToIntFromStrArr(targetTemp2);
                    // A repeated group name makes Dictionary.Add throw.
                    dd.Add(groupaccountname[i], intArray);
                }
            }

            if (planids != "")
            {
                // planids is "|"-separated with one entry per group, matched by position through
                // m, so it needs at least as many entries as groups.
                perplanid = planids.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            }
            string xmlset1 = string.Empty;
            string xmlset2 = string.Empty;
            double max1 = 0, max2 = 0;
            int m = 0;
            foreach (string item in groupaccountids)
            {
                DataSet dsSummary = new DataSet(), aceSummary = new DataSet();
                double costsum = 0;
                double costsum2 = 0;
                long clickssum = 0, clickssum2 = 0, impsum = 0, impsum2 = 0;
                string[] planidarr = new string[accountList.Count];
                string id = string.Empty;
                string[] targetTemp2 = item.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (planids != "")
                {
                    // Each group entry is "$"-separated into plan selections that are queried and
                    // summed one by one.
                    string[] targetTemp3 = perplanid[m].Split("$".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    foreach (string itemplanid in targetTemp3)
                    {
                        id = string.Empty;
                        // Split treats each '#' as a separator and drops empty pieces, so "##" and
                        // "#" split alike.
                        string[] msg = itemplanid.Split("##".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        // Pieces are joined and the final character removed; for example,
                        // "101,##102," gives "101,102", and a single "101," gives "101".
                        if (msg.Length > 1)
                        {
                            try
                            {
                                for (int length = 0; length < msg.Length; length++)
                                {
                                    id += msg[length];
                                }
                            }
                            catch (Exception) { }
                            id = id.Substring(0, id.Length - 1);
                            dsSummary = DBReport.GetCudataPlans(id, stime, etime);
                        }
                        else
                        {
                            planidarr[0] = msg[0].ToString();
                            planidarr[0] = planidarr[0].Substring(0, planidarr[0].Length - 1);
                            dsSummary = DBReport.GetCudataPlans(planidarr[0], stime, etime);
                        }
                        try
                        {
                            // A plan selection with no rows, or one whose query fails, is skipped
                            // and adds nothing to the group totals.
                            if (dsSummary == null || dsSummary.Tables[0].Rows.Count == 0)
                            {
                                continue;
                            }
                        }
                        catch (Exception) { continue; }
                        clickssum2 = Convert.ToInt64(dsSummary.Tables[0].Compute("sum(clicks)", ""));
                        impsum2 = Convert.ToInt64(dsSummary.Tables[0].Compute("sum(imps)", ""));
                        costsum2 = Convert.ToDouble(dsSummary.Tables[0].Compute("sum(cost)", ""));
                        clickssum += clickssum2;
                        impsum += impsum2;
                        costsum += costsum2;
                    }
                }
                // Without plan selections, each group is summed over all of its accounts' data.
                if (planids == "")
                {
                    dsSummary = DBReport.GetCudataSummary(IntArrayToStringArray.ConvertToIntFromStrArr(targetTemp2), stime, etime);
                    if (dsSummary != null && dsSummary.Tables[0].Rows.Count > 0)
                    {
                        clickssum = Convert.ToInt64(dsSummary.Tables[0].Compute("sum(clicks)", ""));
                        impsum = Convert.ToInt64(dsSummary.Tables[0].Compute("sum(imps)", ""));
                        costsum = Convert.ToDouble(dsSummary.Tables[0].Compute("sum(cost)", ""));
                    }
                }
                
                double costValue = 0, ctrValue = 0;
                // The primary value follows the first metric (cost, clicks or imps); any other
                // name leaves it 0. max1 tracks the largest value for the axis.
                if (targetTemp[0] == "cost")
                {
                    costValue = costsum;
                    max1 = max1 < costValue ? costValue : max1;
                    
                }
                if (targetTemp[0] == "clicks")
                {
                    costValue = clickssum;
                    max1 = max1 < costValue ? costValue : max1;
                }
                if (targetTemp[0] == "imps")
                {
                    costValue = impsum;
                    max1 = max1 < costValue ? costValue : max1;
                }
                if (targetTemp[1] == "cpc")
                {
                    // cpc is total cost over total clicks, and 0 when there were no clicks; for
                    // example, 250 over 100 gives 2.5. For any other secondary metric the value
                    // stays 0.
                    ctrValue = (clickssum == 0 ? 0 : costsum / clickssum);
                    max2 = max2 < ctrValue ? ctrValue : max2;
                }
                // Each group adds one set element to each series, in group order, matching the
                // category order below.
                xmlset1 = xmlset1 + "<set value='" + costValue + "'/>";
                xmlset2 = xmlset2 + "<set value='" + ctrValue + "'/>";

                m++;
            }
            // A zero primary maximum gets a fixed axis top of 5; otherwise the maximum is raised
            // by 20%. The secondary axis is fixed at 1 only when its maximum is zero and is
            // otherwise left unset.
            if (max1 == 0)
                sb.Append(" PYAxisMaxValue='5'");
            else
            {
                max1 *= 1.2;
                sb.Append(" PYAxisMaxValue='" + max1 + "'");
            } if (max2 == 0)
                sb.Append(" SYAxisMaxValue='1'");
                


            sb.Append(">");
            sb.Append("<categories>");
            // Categories come from groupaccountname, so their count and order must match the set
            // elements built from groupaccountids.
            foreach (string sitem in groupaccountname)
            {
                sb.AppendFormat("<category name='{0}' hoverText='{1}'/>", sitem,sitem);
            }
            sb.Append("</categories>");
            sb.AppendFormat("<dataset seriesName='{0}' color='0d53cf' showValues='0' >", getTargetName(targetTemp[0]));
            sb.Append(xmlset1).Append("</dataset>");
            sb.AppendFormat("<dataset seriesName='{0}' color='8BBA00' showValues='0' parentYAxis='S'>", getTargetName(targetTemp[1]));
            sb.Append(xmlset2).Append("</dataset>");
            sb.Append("</graph>");

            return sb.ToString();
        }
        /// <summary>
        /// 获得目标的中文名称
        /// </summary>
        /// <param name="en_name"></param>
        /// <returns></returns>
        private string getTargetName(string en_name)
        {
            // Any unrecognised metric name is labelled as clicks.
            switch (en_name)
            {
                case "cost": return "总花费(元)";
                case "clicks": return "点击量";
                case "imps": return "展示量";
                case "cpc": return "平均每次点击费用(元)";
                case "pos": return "平均排名";
                default: return "点击量";
            }

        }
    }
}
