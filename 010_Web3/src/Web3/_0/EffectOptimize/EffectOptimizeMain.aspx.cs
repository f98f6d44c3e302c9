/*
 * Serves an optimization-results page whose methods, marked AjaxMethod, are called from client
 * script through AjaxPro and each return a string. Page_Load registers the master type and this
 * page type so their AjaxMethods can be called from the browser. Each method creates a new
 * NRM_BO_EffectOptimize, asks it for one account's data, and turns the result into plain status
 * codes, JSON, chart XML or HTML table rows. No state is kept between calls. Several methods read
 * the same P1 record and answer "-1" when the account has none.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SydeRa;
using ZalvoVex;
using IxnoFen;
using System.Reflection;
using System.ComponentModel;

namespace Web3._0.EffectOptimize
{
    public class EffectOptimizeMain : System.Web.UI.Page
    {
        /// <summary>
        /// Casts the master page to JJBM, so this throws if the page runs under a master of any
        /// other type.
        /// </summary>
        public int AccountID { get { return ((JJBM)this.Master).accountId; } }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Both registrations run on each load, so the AjaxPro client proxy offers the master's
            // methods as well as this page's.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(JJBM));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(EffectOptimizeMain));
        }
        /// <summary>
        /// 获取优化时间
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetOptimizeDateByAccountId(int accountId)
        {
            NRM_BO_EffectOptimize bo = new NRM_BO_EffectOptimize();
            NSM_BDO_P1 p1 = bo.GetP1ByAccountId(accountId);
            // Without a P1 record the client gets a dashed placeholder. Otherwise M6 is printed as
            // year, month and day with no zero padding, so month 3 day 2 gives "3月2日". The time
            // follows, in the current culture's short time format.
            if (p1 == null || string.IsNullOrEmpty(p1.M6.ToString()))
            {
                return "——年——月——日";
            }
            else
                return p1.M6.Year.ToString() + "年" + p1.M6.Month.ToString() + "月" + p1.M6.Day.ToString() + "日" + p1.M6.ToShortTimeString();
        }
        /// <summary>
        /// 获取优化状况
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetP1State(int accountId)
        {
            NRM_BO_EffectOptimize bo = new NRM_BO_EffectOptimize();
            NSM_BDO_P1 p1 = bo.GetP1ByAccountId(accountId);
            if (p1 == null)
            {
                // "-1" means the account has no P1 record; otherwise M3 is returned exactly as
                // stored.
                return "-1";
            }
            else
                return p1.M3;
        }
        /// <summary>
        /// 删除优化状态
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string DelP1State(int accountId)
        {
            NRM_BO_EffectOptimize bo = new NRM_BO_EffectOptimize();
            // The boolean result of the delete is turned into "1" for true and "0" for false.
            return bo.DelP1ByAccountId(accountId) ? "1" : "0"; ;
        }
        /// <summary>
        /// 获取推广计划
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetCampaignByAccountId(int accountId)
        {
            NRM_BO_EffectOptimize bo = new NRM_BO_EffectOptimize();
            List<NRM_BDO_Campaign> list = bo.GetCampaignByAccountId(accountId);
            // JsonHelper turns the whole campaign list into JSON, so the client gets the records'
            // properties without further shaping.
            return JsonHelper.ToJson(list);
        }
        /// <summary>
        /// 获取效果统计数据
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="planId"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetEffectStatistics(int accountId, int planId, int time)
        {
            NRM_BO_EffectOptimize bo = new NRM_BO_EffectOptimize();
            NSM_MO_EffectStatistics es = bo.GetEffectStatistics(accountId, planId, time);
            // When clicks, impressions and cost all come back as -1, the statistics are reset to
            // zeros, and CPC and click rate to "0.00". The JSON then shows zeros instead of the -1
            // values.
            if (es.ClksSum == -1 && es.ImpsSum == -1 && Convert.ToInt32(es.CostSum) == -1)
            {
                es.ClksSum = 0;
                es.ImpsSum = 0;
                es.CostSum = 0;
                es.CPCAverage = "0.00";
                es.ClickRate = "0.00";
            }
            return JsonHelper.ToJson(es);
        }
        /// <summary>
        /// 获取CPC趋势图
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="planId"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetEffectMSLine(int accountId, int planId, int time)
        {
            NRM_BO_EffectOptimize bo = new NRM_BO_EffectOptimize();
            List<NSM_MO_EffectChart> list = bo.GetCPCTrendChart(accountId, planId, time);

            StringBuilder sb = new StringBuilder();
            // Root element of the chart XML. One dataset below is tied to axis P and the other to
            // axis S, so daily cost and CPC get separate scales.
            sb.Append("<graph   showNames='1' decimalPrecision='0' formatNumberScale='0' decimals='2'>");
            //构建类目分类    
            sb.Append("<categories>");
            // For time 0 or 1 the seven category labels are the fixed list Mon to Sun. For time 2
            // there are 30 day-of-month labels. Any other value writes no categories, yet the
            // dataset loops below still emit 30 points.
            if (time == 0 || time == 1)
                sb.Append("<category name='Mon' />" +
                    "<category name='Tue' />" +
                    "<category name='Wed' />" +
                    "<category name='Thu' />" +
                    "<category name='Fri' />" +
                    "<category name='Sat' />" +
                    "<category name='Sun' />");
            else if (time == 2)
            {
                for (int days = 30; days > 0; days--)
                {
                    // Labels run from 30 days before today up to yesterday, so today never
                    // appears. Each label is the day number followed by 号.
                    sb.Append("<category name='" + DateTime.Now.Date.AddDays(-days).Day.ToString() + "号' />");
                }
            }
            sb.Append("</categories>");
            //折线1
            sb.Append("<dataset seriesName='日均消费' parentYAxis='P' renderAs='Line' color='c4e3f7'>");
            // Emits one point per day, oldest first, in the same order as the categories. Seven
            // days are used for time 0 or 1 and thirty for anything else.
            for (int days = (time == 0 || time == 1) ? 7 : 30; days > 0; days--)
            {
                // Dt is compared for exact equality with a midnight value, so only rows whose Dt
                // has no time part ever match.
                NSM_MO_EffectChart item = list.Find(a => a.Dt == System.DateTime.Now.Date.AddDays(-days));
                if (item == null)
                {
                    // A day with no row is plotted as 0.0, so the number of points still matches
                    // the number of categories.
                    sb.Append(string.Format("<set value='{0}' />", "0.0"));
                }
                else
                {
                    sb.Append(string.Format("<set value='{0}' />", item.Cost.ToString()));
                }
            }
            sb.Append("</dataset>");
            //折线2
            sb.Append("<dataset seriesName='CPC' parentYAxis='S' renderAs='Line' color='8BBA00'>");
            for (int days = (time == 0 || time == 1) ? 7 : 30; days > 0; days--)
            {
                NSM_MO_EffectChart item = list.Find(a => a.Dt == System.DateTime.Now.Date.AddDays(-days));
                if (item == null)
                {
                    sb.Append(string.Format("<set value='{0}' />", "0.0"));
                }
                else
                {
                    sb.Append(string.Format("<set value='{0}' />", item.CPCAverage.ToString()));
                }
            }
            sb.Append("</dataset>");
            sb.Append("</graph>");
            return sb.ToString();
        }
        /// <summary>
        /// 获取点击量柱状图
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="planId"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetEffectStackedColumn(int accountId, int planId, int time)
        {
            NRM_BO_EffectOptimize bo = new NRM_BO_EffectOptimize();
            // Reads the same daily trend rows as the line chart, but plots only click counts as
            // columns, with "0" for missing days.
            List<NSM_MO_EffectChart> list = bo.GetCPCTrendChart(accountId, planId, time);
            StringBuilder sb = new StringBuilder();
            sb.Append("<graph  showNames='1' decimalPrecision='0' formatNumberScale='0'>");
            //构建类目分类    
            sb.Append("<categories>");
            if (time == 0 || time == 1)
                sb.Append("<category name='Mon' />" +
                    "<category name='Tue' />" +
                    "<category name='Wed' />" +
                    "<category name='Thu' />" +
                    "<category name='Fri' />" +
                    "<category name='Sat' />" +
                    "<category name='Sun' />");
            else if (time == 2)
            {
                for (int days = 30; days > 0; days--)
                {
                    sb.Append("<category name='" + DateTime.Now.Date.AddDays(-days).Day.ToString() + "号' />");
                }
            }
            sb.Append("</categories>");
            sb.Append("<dataset seriesName='点击量'  color='c4e3f7'>");
            for (int days = (time == 0 || time == 1) ? 7 : 30; days > 0; days--)
            {
                NSM_MO_EffectChart item = list.Find(a => a.Dt == System.DateTime.Now.Date.AddDays(-days));
                if (item == null)
                {
                    sb.Append(string.Format("<set value='{0}' />", "0"));
                }
                else
                {
                    sb.Append(string.Format("<set value='{0}' />", item.Clks.ToString()));
                }
            }
            sb.Append("</dataset>");
            sb.Append("</graph>");
            return sb.ToString();
        }
        /// <summary>
        /// 获取优化任务
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetOptimizeTask(int accountId)
        {
            NRM_BO_EffectOptimize bo = new NRM_BO_EffectOptimize();
            // Each task becomes one HTML table row, so an empty list gives an empty string. The
            // row's cells are keyword, campaign, group, clicks, cost per click, daily cost and the
            // goal description.
            List<NSM_MO_OptimizeList> list = bo.GetOptimizeTask(accountId);
            StringBuilder sb = new StringBuilder();
            foreach (var item in list)
            {
                sb.Append("<tr>");
                sb.Append("<td>" + item.KeywordAName + "</td>");
                sb.Append("<td>" + item.CamAName + "</td>");
                sb.Append("<td>" + item.GroupAName + "</td>");
                sb.Append("<td>" + item.ClickSum.ToString() + "</td>");
                // Cost per click is CostSum divided by ClickSum; for example, 12.5 over 5 clicks
                // shows "2.50". With zero clicks the total cost is shown instead, which avoids
                // dividing by zero.
                if (item.ClickSum == 0)
                    sb.Append("<td>" + item.CostSum.ToString("F") + "</td>");
                else
                    sb.Append("<td>" + (item.CostSum / Convert.ToDouble(item.ClickSum)).ToString("F") + "</td>");
                // Daily cost always divides by a fixed 7 days, whatever period the charts use; for
                // example, a CostSum of 14 shows "2.00".
                sb.Append("<td>" + (item.CostSum / Convert.ToDouble(7)).ToString("F") + "</td>");
                //3级优化目标是 404="出价价格"
                if (item.RolegoalId == 404)
                {
                    // NewPrice is a fraction shown as a percentage: 0.15 gives "上升15%" and -0.1
                    // gives "下降10%" once the minus sign is removed. A value of exactly 0 falls
                    // into the 下降 branch.
                    string Price = item.NewPrice > 0 ? "<td>上升" + (item.NewPrice * 100).ToString() + "%</td>" : "<td>下降" + (item.NewPrice * 100).ToString().Replace("-", "") + "%</td>";
                    sb.Append(Price);
                }
                else
                {
                    string pos = string.Empty;
                    // PosType 3 adds the right-side label and anything below 3 adds the left-side
                    // label. Values above 3 leave the prefix empty, so only the goal is shown. The
                    // price range prints MaxPrice first, then MinPrice.
                    if (item.PosType == 3)
                        pos = "右侧";
                    if (item.PosType < 3)
                        pos = "左侧";
                    sb.Append("<td>" + pos + item.Goal + "&nbsp 限价 &nbsp ￥" + item.MaxPrice + "—￥" + item.MinPrice + "</td>");
                }
                sb.Append("</tr>");
            }
            return sb.ToString();
        }
        /// <summary>
        /// 优化类型
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string CheckOptimizeType(int accountId)
        {
            // Returns M5 as text, or "-1" when there is no record.
            NRM_BO_EffectOptimize bo = new NRM_BO_EffectOptimize();
            NSM_BDO_P1 p1 = bo.GetP1ByAccountId(accountId);
            if (p1 != null)
                return p1.M5.ToString();
            else
                return "-1";
        }
        /// <summary>
        /// 当天是否执行了优化操作 或者 优化是否成功
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string TodayOkOrNoOptimize(int accountId)
        {
            NRM_BO_EffectOptimize bo = new NRM_BO_EffectOptimize();
            NSM_BDO_P1 p1 = bo.GetP1ByAccountId(accountId);
            if (p1 == null)
                return "-1";
            // Gives "1" when the last optimization ran today and M5 is Succeed, and "2" when it
            // ran today and M5 is Failed. A record from an earlier day, or one in any other state,
            // gives "0". No record gives "-1".
            if (p1.M6.Date == System.DateTime.Now.Date && p1.M5 == (int)IxnoFen.OptimizeState.Succeed)
                return "1"; //当天 优化成功
            else if (p1.M6.Date == System.DateTime.Now.Date && p1.M5 == (int)IxnoFen.OptimizeState.Failed)
                return "2"; //当天 优化失败
            return "0";
        }
        /// <summary>
        /// 当天是否执行了优化操作
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string TodayOkOrNo(int accountId)
        {
            NRM_BO_EffectOptimize bo = new NRM_BO_EffectOptimize();
            NSM_BDO_P1 p1 = bo.GetP1ByAccountId(accountId);
            if (p1 == null)
                return "-1";
            // M3 is returned only when M6 falls on today; an older record gives "0".
            if (p1.M6.Date == System.DateTime.Now.Date)
                return p1.M3;
            return "0";
        }
        /// <summary>
        /// 优化类型 如 黑名单屏蔽
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetOptimizeType(int type)
        {
            // Builds a map from each OptimizeState member name to the text of its
            // DescriptionAttribute. Fields without that attribute are left out.
            NameValueCollection nvc = new NameValueCollection();
            Type t = typeof(DescriptionAttribute);
            // 获取所有字段
            FieldInfo[] fis = typeof(IxnoFen.OptimizeState).GetFields();
            foreach (FieldInfo fi in fis)
            {
                object[] objs = fi.GetCustomAttributes(t, true);
                if (objs.Length > 0)
                    nvc.Add(fi.Name, ((DescriptionAttribute)objs[0]).Description);
            }
            //获取枚举类型具体项    
            IxnoFen.OptimizeState state = (IxnoFen.OptimizeState)type;
            // The enum value's name is looked up in the map. A number that matches no member turns
            // into digits that match no key, and so does a member without a description; either
            // way the result is an empty string.
            foreach (string type2 in nvc.AllKeys)
            {
                if (type2 == state.ToString())
                {
                    return nvc[type2];
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// 获取账户数据
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod]
        public string GetDataSection(int accountId)
        {
            NRM_BO_EffectOptimize bo = new NRM_BO_EffectOptimize();
            // Returns whatever GetDataSection produces, converted to a string with ToString.
            return bo.GetDataSection(accountId).ToString();
        }
    }
}
