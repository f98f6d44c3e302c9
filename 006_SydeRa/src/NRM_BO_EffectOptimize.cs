/*
 * Builds effect figures for one account from the daily cost tables: totals compared with an
 * earlier window, a per-day CPC trend, keyword optimization tasks, and a check on report history.
 * Date windows come from GetTimeByToday, which turns a period code into strict bounds for a
 * current window and an equally long contrast window just before it. A planId of 0 selects
 * account-level data; any other value filters the campaign tables by planrealId. Queries are built
 * as text, run through GetDataMySQL, and mapped onto models by DataTableToList or DataRowToClass.
 */
using DB.Common;
using ZalvoVex;
using IxnoFen;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace SydeRa
{
    public class NRM_BO_EffectOptimize
    {
        public List<NRM_BDO_Campaign> GetCampaignByAccountId(int accountId) {
            // A campaign is returned only if at least one t_group row of the same account names
            // its realid as realcampaignid.
            string strSql = string.Format("select * from t_campaign  where accountid={0} and realid in (select distinct realcampaignid from t_group where accountid={1})",accountId,accountId);
            DataSet ds = GetDataMySQL.GetDataSet(strSql);
            return ds.Tables[0].DataTableToList<NRM_BDO_Campaign>(new NRM_BDO_Campaign());
        }

        /// <summary>
        /// Sums the current window (sql1, read from table 0) and the contrast window (sql2, read
        /// from table 1), then derives rates from them. Click rate is clicks per 100 impressions.
        /// The percent fields measure the change relative to the current value: 50 clicks on 1000
        /// impressions (5.00) against 40 on 1000 (4.00) gives ClickRatePercent 20.00, and
        /// ClksPercent (50-40)/50*100 = 20.00. Each ratio falls back to 0 or "0.00" when its
        /// divisor is zero.
        /// </summary>
        public NSM_MO_EffectStatistics GetEffectStatistics(int accountId,int planId,int time) {
          string sql1 ="";
            string sql2 = "";
            if (planId==0)
            {
                sql1 =string.Format( " select sum(imps) as impssum, sum(clks) as clksSum,sum(cost) as costsum from t_account_cost_daily where dt<'{0}' and  dt>'{1}' and accountid={2}", GetTimeByToday(time, true, true), GetTimeByToday(time, false, true),accountId);
                sql2 =string.Format( " select sum(imps) as impssum, sum(clks) as clksSum,sum(cost) as costsum from t_account_cost_daily where dt<'{0}' and  dt>'{1}' and accountid={2} ", GetTimeByToday(time, true, false), GetTimeByToday(time, false, false), accountId);
            }
            else
            {
                sql1 =string.Format( " select sum(imps) as impssum, sum(clks) as clksSum,sum(cost) as costsum from t_campaign_cost_daily where dt<'{0}' and  dt>'{1}' and accountid={2} and planrealId={3}", GetTimeByToday(time, true, true), GetTimeByToday(time, false, true), accountId,planId);
                sql2 = string.Format(" select sum(imps) as impssum, sum(clks) as clksSum,sum(cost) as costsum from t_campaign_cost_daily where dt<'{0}' and  dt>'{1}' and accountid={2} and planrealId={3} ", GetTimeByToday(time, true, false), GetTimeByToday(time, false, false), accountId, planId);
            }

            DataSet ds = GetDataMySQL.GetDataSet(sql1, sql2);
            NSM_MO_EffectStatistics currentDaysEffect = ds.Tables[0].Rows[0].DataRowToClass<NSM_MO_EffectStatistics>(new NSM_MO_EffectStatistics());
            NSM_MO_EffectStatistics contrastDaysEffect = ds.Tables[1].Rows[0].DataRowToClass<NSM_MO_EffectStatistics>(new NSM_MO_EffectStatistics());
            NSM_MO_EffectStatistics result = new NSM_MO_EffectStatistics();
            result.ClksSum = currentDaysEffect.ClksSum;
            result.CostSum = currentDaysEffect.CostSum;
            result.ImpsSum = currentDaysEffect.ImpsSum;
             double clickRate =currentDaysEffect.ImpsSum==0?0: (double)currentDaysEffect.ClksSum / (double)currentDaysEffect.ImpsSum * 100;
             double contrastClickRate = contrastDaysEffect.ImpsSum == 0 ? 0 : (double)contrastDaysEffect.ClksSum / (double)contrastDaysEffect.ImpsSum * 100;
            result.ClickRate = clickRate.ToString("F");//保留2位小数
            string CPC = currentDaysEffect.ClksSum==0?"0.00": ((double)currentDaysEffect.CostSum / currentDaysEffect.ClksSum).ToString("F");
            string contrastCPC = contrastDaysEffect.ClksSum==0?"0.00": ((double)contrastDaysEffect.CostSum / contrastDaysEffect.ClksSum).ToString("F");
            result.ClickRatePercent =clickRate>0 ? ((clickRate - contrastClickRate) / clickRate * 100).ToString("F") : "0.00";
            result.ClksPercent = currentDaysEffect.ClksSum == 0 ? "0.00" : (Convert.ToDouble(currentDaysEffect.ClksSum - contrastDaysEffect.ClksSum) / currentDaysEffect.ClksSum * 100).ToString("F"); 
            result.CPCAverage = currentDaysEffect.ClksSum == 0 ? "0.00" : ((double)currentDaysEffect.CostSum / currentDaysEffect.ClksSum).ToString("F");
            result.ImpsPercent = currentDaysEffect.ImpsSum == 0 ? "0.00" : (Convert.ToDouble(currentDaysEffect.ImpsSum - contrastDaysEffect.ImpsSum) / currentDaysEffect.ImpsSum * 100).ToString("F");
            return result;
        }
        /// <summary>
        /// lastOrEarly picks the bound: true gives the upper date used with dt&lt;, and false gives
        /// the lower date used with dt&gt;. isLast true picks the current window and false the
        /// contrast window. Because both bounds are strict, time 0 covers yesterday against the day
        /// before. Time 1 covers today-7 to today-1 against today-14 to today-8. Time 2 covers the
        /// last 30 days against the 30 before them. Any other code leaves an empty string.
        /// </summary>
        private string GetTimeByToday(int time,bool lastOrEarly,bool isLast) {
            string dtTime=string.Empty;
            switch (time)
            {                
                case 0:
                    if (lastOrEarly&&isLast)
                    {
                      dtTime=DateTime.Now.Date.ToString("yyyy-MM-dd");
                    }else if (lastOrEarly==false&&isLast)
                    {
                      dtTime= DateTime.Now.Date.AddDays(-2).ToString("yyyy-MM-dd");
                    }
                    else if (lastOrEarly==true&&isLast==false)
                    {
                       dtTime= DateTime.Now.Date.AddDays(-1).ToString("yyyy-MM-dd");
                    }
                    else if (lastOrEarly == false && isLast == false)
                    {
                        dtTime = DateTime.Now.Date.AddDays(-3).ToString("yyyy-MM-dd");
                    }
                    break;
                case 1:
                    if (lastOrEarly && isLast)
                    {
                        dtTime = DateTime.Now.Date.ToString("yyyy-MM-dd");
                    }
                    else if (lastOrEarly == false && isLast)
                    {
                        dtTime = DateTime.Now.Date.AddDays(-8).ToString("yyyy-MM-dd");
                    }
                    else if (lastOrEarly == true && isLast == false)
                    {
                        dtTime = DateTime.Now.Date.AddDays(-7).ToString("yyyy-MM-dd");
                    }
                    else if (lastOrEarly == false && isLast == false)
                    {
                        dtTime = DateTime.Now.Date.AddDays(-15).ToString("yyyy-MM-dd");
                    }
                    break;
                case 2:
                    if (lastOrEarly && isLast)
                    {
                        dtTime = DateTime.Now.Date.ToString("yyyy-MM-dd");
                    }
                    else if (lastOrEarly == false && isLast)
                    {
                        dtTime = DateTime.Now.Date.AddDays(-31).ToString("yyyy-MM-dd");
                    }
                    else if (lastOrEarly == true && isLast == false)
                    {
                        dtTime = DateTime.Now.Date.AddDays(-30).ToString("yyyy-MM-dd");
                    }
                    else if (lastOrEarly == false && isLast == false)
                    {
                        dtTime = DateTime.Now.Date.AddDays(-61).ToString("yyyy-MM-dd");
                    }
                    break;
            }

            return dtTime;
        }
        /// <summary>
        /// Returns one point per day of the current window, sorted by dt. At account level, rows
        /// come straight from the daily table; for a plan, the campaign rows of the same day are
        /// summed.
        /// </summary>
        public List<NSM_MO_EffectChart> GetCPCTrendChart(int accountId, int planId, int time) {
            string sql = string.Empty;
            if (planId==0)
            {
                sql = string.Format("select accountid,dt,cost,clks,imps from t_account_cost_daily where dt<'{0}' and  dt>'{1}' and accountid={2} order by dt ", GetTimeByToday(time, true, true), GetTimeByToday(time, false, true),accountId);
            }
            else
            {
                sql =string.Format(  "select accountid,dt,sum(cost) cost , sum(clks) clks ,sum(imps) imps from t_campaign_cost_daily where dt<'{0}' and  dt>'{1}'  and accountid={2} and planrealid={3} group by accountid,dt  order by dt", GetTimeByToday(time, true, true), GetTimeByToday(time, false, true), accountId,planId);
            }           
            DataSet ds=GetDataMySQL.GetDataSet(sql);
            List<NSM_MO_EffectChart> cpcChartData=new List<NSM_MO_EffectChart>();
            if (ds.Tables[0].Rows.Count>0)
            {
            cpcChartData=ds.Tables[0].DataTableToList<NSM_MO_EffectChart>(new NSM_MO_EffectChart());
            }
            for (int i = 0; i < cpcChartData.Count; i++)
            {
                // CPC here uses default double formatting rather than "F", and is "0" on days
                // without clicks; for example, cost 9 over 2 clicks gives 4.5.
                cpcChartData[i].CPCAverage=cpcChartData[i].Clks==0?"0": ((double)cpcChartData[i].Cost / cpcChartData[i].Clks).ToString();
            }
            return cpcChartData;
        }
        /// <summary>
        /// Returns the first t_p1 row whose m2 is the account id and whose m1 holds the fixed key
        /// shown, or null when none exists.
        /// </summary>
        public NSM_BDO_P1 GetP1ByAccountId(int accountId) {
            string sql = string.Format("select * from t_p1 where m2= {0} and m1='xiaoguoyingxiao'",accountId);
            DataSet ds=GetDataMySQL.GetDataSet(sql);
            if (ds.Tables[0].Rows.Count>0)
            {
                return ds.Tables[0].Rows[0].DataRowToClass<NSM_BDO_P1>(new NSM_BDO_P1());
            }
            else
            {
                return null;    
            }
        }
        /// <summary>
        /// True only when the delete removed at least one row, so false also covers an account with
        /// nothing stored.
        /// </summary>
        public bool DelP1ByAccountId(int accountId) {
            string sql = string.Format("delete from t_p1 where m2= {0} and m1='xiaoguoyingxiao'", accountId);
            int result = GetDataMySQL.ExecNoQ(sql);
            if (result>0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Lists keywords that have a role in t_tf_role_temp, with clicks and cost summed over the
        /// 7-day current window of period code 1. Every joined table is filtered by the same
        /// account id. The goal comes from a left join, so keywords without a t_tf_role_goal row
        /// still appear. Returns an empty list rather than null when nothing matches.
        /// </summary>
        public List<NSM_MO_OptimizeList> GetOptimizeTask(int accountId) {
            StringBuilder sb = new StringBuilder();
            sb.Append("select b.aname as camAName , c.aname as groupAName ,a.aname as keywordAName,sum(d.clicks) as clickSum ,sum(d.cost) as costSum , e.postype, e.rolegoalid, e.maxprice, e.minprice, e.newprice, f.goal "); 
            sb.Append("from t_keyword a ");
            sb.Append("join t_campaign b on b.realid=a.realcampaignid  ");
            sb.Append("join t_group c on   c.realid=a.realgroupid ");
            sb.Append(" join t_cost_keyword d on  d.keyid=a.realid ");
            sb.Append(" join t_tf_role_temp e on  e.objrealid=a.realid  ");
            sb.Append("left join t_tf_role_goal f on  f.id=e.rolegoalid  ");
            sb.Append(string.Format("where  d.dt<'{0}'and d.dt>'{1}' and a.accountid={2} and b.accountid={3} and c.accountid={4} and d.accountid={5} and e.accountid={6} group by b.aname, c.aname,a.aname",GetTimeByToday(1,true,true),GetTimeByToday(1,false,true),accountId,accountId,accountId,accountId,accountId));
            DataSet ds=GetDataMySQL.GetDataSet(sb.ToString());
            if (ds.Tables[0].Rows.Count>0)
            {
               return ds.Tables[0].DataTableToList<NSM_MO_OptimizeList>(new NSM_MO_OptimizeList());
            }
            else
            {
                return new List<NSM_MO_OptimizeList>();
            }
        }
        /// <summary>
        /// Removes the account's t_tf_role rows whose objrealId is not in the comma-separated
        /// allRealId, keeping only the listed objects. The result is true whatever row count
        /// ExecNoQ reports.
        /// </summary>
        public bool UpdateOptimizeTask(string allRealId,int accountId) {
            string delSql = "delete from t_tf_role where accountId="+accountId+" and objrealId not in ("+ToSqlInList(allRealId)+")";
            int result=GetDataMySQL.ExecNoQ(delSql);
            return true;        
        }
        /// <summary>
        /// Turns a comma-separated string into the body of an SQL IN list. Whole numbers are
        /// written as numbers, so " 007" becomes 7. Tokens already wrapped in quotes are unwrapped
        /// and unescaped, then all text is quoted with inner quotes doubled. For example, "12, abc,
        /// 'o''k'" becomes 12,'abc','o''k'. Null or empty input gives an empty string.
        /// </summary>
        private static string ToSqlInList(string values) {
            if (string.IsNullOrEmpty(values))
            {
                return string.Empty;
            }
            return string.Join(",", values.Split(',').Select(v => v.Trim()).Select(v =>
            {
                long number;
                if (long.TryParse(v, out number))
                {
                    return number.ToString();
                }
                if (v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'"))
                {
                    v = v.Substring(1, v.Length - 2).Replace("''", "'");
                }
                return "'" + v.Replace("'", "''") + "'";
            }).ToArray());
        }
        /// <summary>
        /// Returns 2 when a state-2 t_report_record row exists for this account exactly 60 days
        /// ago. Failing that, it returns 1 when such a row exists exactly 14 days ago, and 0
        /// otherwise. The dates are computed by the database with date('now', ...).
        /// </summary>
        public int GetDataSection(int accountId) {
            // The outer select with limit 1 only supplies a row to carry the two subquery values,
            // so an empty t_report_record yields no row and a result of 0.
            string sql = string.Format("select  (select dt  from t_report_record where dt =date('now','-14 day') and accountid={0} and state=2 ) as weekdt,(select dt  from t_report_record where dt =date('now','-60 day') and accountid={1} and state=2 )  as monthdt from  t_report_record  limit 1 ",accountId,accountId);
            DataSet ds=GetDataMySQL.GetDataSet(sql);
            if (ds.Tables[0].Rows.Count==0)
            {
                return 0;
            }
            else
            {
                // A subquery with no match gives a database null, whose text form is empty, so it
                // counts as absent.
                if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["monthdt"].ToString()))
                {
                    return 2;
                }
                else if (!string.IsNullOrEmpty(ds.Tables[0].Rows[0]["weekdt"].ToString()))
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

    }
}
