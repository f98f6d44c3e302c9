/*
 * Serves 30-day, two-metric line charts for an account or a plan through AjaxPro calls made by the
 * page's script. GetLineAccount and GetLinePlan each fix the 30 days ending yesterday, load rows
 * from DBkeyword and pass them to GetLineFromDataset. That method zero-fills missing days, adds
 * derived ctr and cpc columns when the data lacks them, and sorts by date. Getxmlone then turns
 * the sorted view into the chart definition returned as an XML string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxPro;
using System.Text;
using DB.Lib;
using DB.BU;
using Newtonsoft.Json;

namespace Web3._0.Control
{
    public class cpc : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without this registration the AjaxMethod members below cannot be called from this
            // page's client script.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Web3._0.Control.cpc));
        }

        #region 账号底部折线图

        /// <summary>
        /// 获取账户底部折线图数据
        /// </summary>
        /// <param name="accountid"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetLineAccount(int accountid, int[] condition)
        {
            DateTime edate = System.DateTime.Now.AddDays(-1);
            // sdate is 29 days before yesterday, so sdate through edate covers exactly 30 days,
            // matching the 30 iterations in GetLineFromDataset.
            DateTime sdate = edate.AddDays(-29);  //取得数据的第1天

            DataSet ds = DB.BU.DBkeyword.GetAccountLine(sdate, edate, accountid);

            return GetLineFromDataset(ds, sdate, condition);
        }


        #endregion

        #region 计划底部折线图

        /// <summary>
        /// 取得计划底部折线数据
        /// </summary>
        /// <param name="planRealid"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetLinePlan(int accountid, int[] condition, long planRealid)
        {
            DateTime edate = System.DateTime.Now.AddDays(-1);
            DateTime sdate = edate.AddDays(-29);  //取得数据的第1天

            DataSet ds = DB.BU.DBkeyword.GetPlanLine(sdate, edate, planRealid, accountid);
            return GetLineFromDataset(ds, sdate, condition);
        }

        #endregion


        #region 从dataset里取数据，生成底部折线图

        /// <summary>
        /// 根据传入的数据集，生成折线代码
        /// </summary>
        /// <param name="condition">底部折线格式</param>
        /// <returns></returns>
        public string GetLineFromDataset(DataSet ds, DateTime dt1, int[] condition)
        {
            // A cpc column in the loaded table is taken to mean that ctr and cpc arrive already
            // computed. Otherwise both columns are added here and filled day by day below.
            bool hasOldCol = false;
            if (ds.Tables[0].Columns.Contains("cpc"))
            {
                hasOldCol = true;
            }

            if (!hasOldCol)
            {
                ds.Tables[0].Columns.Add("ctr", typeof(double));
                ds.Tables[0].Columns.Add("cpc", typeof(double));
                ds.AcceptChanges();
            }


            //把数据补全 

            for (int i = 0; i < 30; i++)
            {
                string dt = dt1.AddDays(i).ToString("yyyy-MM-dd");
                // Rows are matched on the dt column as a yyyy-MM-dd string, and only the first
                // match for a day is updated.
                DataRow[] drs = ds.Tables[0].Select("dt='" + dt + "'");

                if (drs.Length > 0)
                {
                    //表明存在
                    if (!hasOldCol)
                    {
                        double imps = Convert.ToDouble(drs[0]["imps"]);
                        double cost = Convert.ToDouble(drs[0]["cost"]);
                        double clicks = Convert.ToDouble(drs[0]["clicks"]);
                        // ctr is a percentage and cpc is cost per click, with zero impressions or
                        // clicks giving 0 instead of a division by zero. For example, 2000
                        // impressions, 50 clicks and cost 100 give ctr 2.5 and cpc 2.
                        drs[0]["ctr"] = imps > 0 ? clicks * 100.0 / imps : 0;
                        drs[0]["cpc"] = clicks > 0 ? cost / clicks : 0;
                    }

                }
                else
                {
                    //表明没有该条数据，需要补齐数据
                    DataRow dr = ds.Tables[0].NewRow();
                    // A day missing from the query result gets an all-zero row, so the chart has
                    // one point for each day of the window.
                    dr["dt"] = dt;
                    dr["clicks"] = 0;
                    dr["imps"] = 0;
                    dr["cost"] = 0;
                    dr["ctr"] = 0;
                    dr["cpc"] = 0;
                    ds.Tables[0].Rows.Add(dr);
                }
            }
            // Added rows land at the end of the table, so the view is sorted by dt to put the
            // points in date order.
            ds.Tables[0].DefaultView.Sort = "dt";
            //获取更直观的折线
            return Getxmlone(ds.Tables[0].DefaultView, condition, "日");

        }



        #region 画数据折线图

        //画数据折线图
        private string Getxmlone(DataView ds, int[] condition, string flag)
        {
            // condition must hold at least two values, which pick the left-axis and right-axis
            // metrics and are mapped to column names by GetColFieldFromName. The maxima are used
            // only to detect an all-zero series.
            double max1 = Convert.ToDouble(ds.Table.Compute("max(" + DB.Lib.commonFun.GetColFieldFromName((SEMComReportField)condition[0]) + ")", ""));
            double max2 = Convert.ToDouble(ds.Table.Compute("max(" + DB.Lib.commonFun.GetColFieldFromName((SEMComReportField)condition[1]) + ")", ""));

            System.Text.StringBuilder xml = new System.Text.StringBuilder();

            xml.Append("<graph caption='' PYAxisName='' SYAxisName='' showvalues='0' anchorSides='10' anchorRadius='3' anchorBorderColor='009900' baseFontSize='12' animation='1' showColumnShadow='0' showShadow='0' canvasBorderThickness='1' formatNumber='0' formatNumberScale='2' chartTopMargin='30'  divLineColor='0e90ce' divLineAlpha='30' alternateHGridAlpha='5' canvasBorderColor='cccccc'");
            SEMComReportField val1 = ((SEMComReportField)condition[0]);
            SEMComReportField val2 = ((SEMComReportField)condition[1]);

            // An all-zero series would leave its axis with no range, so that axis maximum is
            // pinned to 5.
            if (max1 == 0) { xml.Append(" PYAxisMaxValue='5' "); }
            if (max2 == 0) xml.Append("SYAxisMaxValue='5'");

            xml.Append(" decimalPrecision='2' divLineDecimalPrecision='2' limitsDecimalPrecision='2' >");
            xml.Append("<categories>");
            var lft = "";
            var rgt = "";


            for (int i = 0; i < ds.Count; i++)
            {
                string content = "";

                // Tables with a keyid column are labelled by keyid plus the flag suffix, with a
                // start-to-end date hover. Daily tables are labelled by day of month, with the
                // full date on hover.
                if (ds.Table.Columns.Contains("keyid"))
                {
                    xml.AppendFormat("<category name='{0}{3}' hoverText='{1}至{2}'/>", ds[i]["keyid"].ToString(), Convert.ToDateTime(ds[i]["sdate"]).ToShortDateString(), Convert.ToDateTime(ds[i]["edate"]).ToShortDateString(), flag);
                }
                else
                {
                    xml.AppendFormat("<category name='{0}' hoverText='{1}'/>",
    Convert.ToDateTime(ds[i]["dt"]).ToString("dd"), Convert.ToDateTime(ds[i]["dt"]).ToString("yyyy-MM-dd"));
                }

                lft = lft + "<set value='" + Convert.ToDouble(ds[i][DB.Lib.commonFun.GetColFieldFromName(val1)]) + "'/>";
                // Right-axis values are written rounded to two decimals, while left-axis values
                // are written unformatted.
                rgt = rgt + "<set value='" + Convert.ToDouble(ds[i][DB.Lib.commonFun.GetColFieldFromName(val2)]).ToString("f2") + "' hoverText='" + content + "'/>";
            }

            xml.Append("</categories>");

            xml.AppendFormat("<dataset seriesName='{0}' color='0d53cf' showValues='0'>", "左轴：" + val1.ToString());
            xml.Append(lft).Append("</dataset>");

            // parentYAxis='S' binds this series to the secondary axis, so the two metrics keep
            // separate scales.
            xml.AppendFormat("<dataset seriesName='{0}' color='8BBA00' showValues='0' parentYAxis='S'>", "右轴：" + val2.ToString());
            xml.Append(rgt).Append("</dataset>");

            xml.Append("</graph>");
            return xml.ToString();
        }
        #endregion
        #endregion

    }
}
