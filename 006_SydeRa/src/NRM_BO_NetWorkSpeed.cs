/*
 * Holds the data-access methods for network speed tests, their per-area results, paused plans,
 * campaigns by area, area link status and queued tasks. Each method builds a MySQL statement with
 * string.Format, runs it through GetDataMySQL, and either maps rows with ConvertHelper, reshapes
 * them into a new DataTable, or reduces them to a count, flag or scalar. GetSpeedResult is the
 * main composite read: it loads the test-control row first, then for each area calls
 * GetCampaignByArea1 and GetAreaStatus to decide a last status. AddTask writes the area status
 * (AddAreaStatus, which deletes before inserting) before inserting the task row. A delay of 9999
 * in the result tables marks a failed probe and is counted or excluded accordingly.
 */
using DataDB;
using DB.Common;
using ZalvoVex;
using IxnoFen;
using System;
using System.Collections.Generic;
using System.Data;

namespace SydeRa
{
    /// <summary>
    /// 网络访问速度
    /// </summary>
    public class NRM_BO_NetWorkSpeed
    {
        /// <summary>
        /// 转义拼入SQL字符串中的值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // A null input comes back as null, which string.Format renders as an empty string in
            // the callers.
            if (value == null) return null;
            // Backslashes are doubled first, so the backslashes added for quotes are never doubled
            // again; a single quote becomes two, e.g. a'b becomes a''b, keeping the value inside
            // the surrounding quoted literal.
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }
        /// <summary>
        /// 更新网络访问状态
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool UpdateTestSpeedStatus(int accountId, NSM_BDO_TestSpeed info)
        {
            // The numeric and flag fields and the account id are formatted straight into the text,
            // while the start time and cause go in as named parameters.
            string sql = "update t_test_speed set status={0},starttime=@starttime, prompt={1}, isDealwith={2}, webstatus={3}, clientstatus={4}, cause=@cause where accountId={5}";
            // Status is cast to int so the enum's number, not its name, is written to the column.
            sql = string.Format(sql, (int)info.Status, info.Prompt, info.IsDealWith, info.WebStatus, info.ClientStatus, accountId);
            List<ParamInfo> list = new List<ParamInfo>();
            // The fields of p are set without a constructor, which the language allows only for a
            // struct, so each list.Add stores a copy and reusing p for the next parameter does not
            // change the earlier entry.
            ParamInfo p;
            // Null start time and cause are sent as empty strings rather than database nulls.
            p.myname = "@starttime"; p.mytype = DbType.String; p.value = Convert.ToString(info.StartTime) ?? string.Empty; list.Add(p);
            p.myname = "@cause"; p.mytype = DbType.String; p.value = info.Cause ?? string.Empty; list.Add(p);
            // The call only updates, so an account with no t_test_speed row gets no row and the
            // method returns false.
            var count = GetDataMySQL.ExecNoQ(sql, list);
            if (count > 0) return true;
            else return false;

        }
        /// <summary>
        /// 得到测试的结果，返回一个json，可以直接传送到页面渲染
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public string GetSpeedResult(int accountId)
        {
            // The control row supplies the start time of the latest run; when the account has no
            // row a default object comes back instead of null.
            var info = GetTestSpeedByAccountId(accountId);
            // Only a start time that converts to a value later than DateTime.MinValue counts as a
            // run; otherwise the page gets an empty JSON array.
            if (Convert.ToDateTime(info.StartTime) > DateTime.MinValue)
            {
                // failNum counts failed probes (delay 9999) outside station 2, countNum counts
                // probes from the current run's start time only, ee counts pause-plan rows per
                // area and status, and gg averages successful delays; because bb is an inner join,
                // only areas with results from the current run are returned.
                string sql = @"select cc.areaId,dd.aName,realPlanCount,ee.status as planStatus,cc.cha,gg.avgDelay,failNum,countNum from t_speed_result cc 
left join (select areaid,count(id) failNum from t_speed_result where delay=9999 and station!=2 and accountid={0} group by areaid ) aa
	on cc.areaid=aa.areaid 
join	(select areaid,count(id) countNum from  t_speed_result where starttime='{1}' and accountid={2} group by areaid) bb 
	on bb.areaid=cc.areaid 
left join t_jj_downloadname dd
	on cc.areaid=dd.id
left join (select areaid,status,count(realplanid) realPlanCount from t_pause_plan where accountid={3} group by areaid,status) ee
	on cc.areaid=ee.areaid 
left join (select areaid,avg(delay) as avgDelay from t_speed_result where delay!=9999 and accountid={4} group by areaid ) gg 
	on gg.areaid=cc.areaid 
where cc.accountid={5} group by cc.areaid 
";
                // The start time goes in quoted, the account id unquoted, and the same id fills
                // the five other slots.
                sql = string.Format(sql, accountId, info.StartTime, accountId, accountId, accountId, accountId);
                var ret = GetDataMySQL.GetDataSet(sql);
                // The table keeps no columns when the query returns nothing, so the JSON then
                // describes an empty table.
                DataTable dt = new DataTable();
                if (ret.Tables[0].Rows.Count > 0)
                {
                    // The columns are created without a type, so each value is stored as a string
                    // in the output.
                    dt.Columns.AddRange(new DataColumn[] { new DataColumn("areaId"), new DataColumn("aName"), new DataColumn("cha"), new DataColumn("avgDelay"), 
                        new DataColumn("failNum"), new DataColumn("countNum"), new DataColumn("failRate"),new DataColumn("realPlanCount"), 
                        new DataColumn("planStatus"), new DataColumn("closeArea"),new DataColumn("lastStatus")});
                    foreach (DataRow r in ret.Tables[0].Rows)
                    {
                        var newRow = dt.NewRow();
                        newRow["areaId"] = r["areaId"];
                        newRow["aName"] = r["aName"];
                        newRow["cha"] = r["cha"];
                        newRow["avgDelay"] = r["avgDelay"];
                        newRow["failNum"] = r["failNum"];
                        newRow["countNum"] = r["countNum"];
                        newRow["realPlanCount"] = r["realPlanCount"];
                        newRow["planStatus"] = r["planStatus"];
                        // closeArea is 1 whenever the area has at least one pause-plan row, 0 when
                        // the left join found none.
                        newRow["closeArea"] = r["realPlanCount"] != DBNull.Value ? 1 : 0;
                        // Example: failNum 3 and countNum 12 give a failRate of 0.25; an area with
                        // no failed probes has a null failNum and gets 0 instead of a division.
                        newRow["failRate"] = r["failNum"] != DBNull.Value ? Convert.ToDouble(r["failNum"]) / Convert.ToDouble(r["countNum"]) : 0;//查出的都不会是空的 防止异常
                        // lastStatus is -1 when the area has no paused plan, has no campaign left
                        // after the region filter of GetCampaignByArea1, or has no t_area_status
                        // row; otherwise it is the stored LastStatus.
                        if (r["realPlanCount"] == DBNull.Value)
                            newRow["lastStatus"] = -1;
                        else
                        {
                            // One query per area with paused plans, so the number of round trips
                            // grows with the result rows.
                            var planList = GetCampaignByArea1(accountId, Convert.ToInt32(r["areaId"]));
                            if (planList.Rows.Count == 0)
                                newRow["lastStatus"] = -1;
                            else
                            {
                                var areaStatus = GetAreaStatus(accountId, Convert.ToInt32(r["areaId"]));
                                if (areaStatus == null)
                                    newRow["lastStatus"] = -1;
                                else
                                    newRow["lastStatus"] = areaStatus.LastStatus;
                            }
                        }


                        dt.Rows.Add(newRow);
                    }
                }
                // Both branches with a valid start time return the JSON of dt, even if it holds no
                // rows.
                return JsonHelper.ToJson(dt);
            }
            else
                return "[]";
        }
        /// <summary>
        /// 获取自定义测速结果
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public string GetCustomSpeedResult(string taskId)
        {
            // Same shape as the account query but keyed by task id, without the start-time and
            // pause-plan parts, and the average delay here takes every delay of the task, 9999
            // included.
            string sql = @"select cc.areaId,dd.aName,cc.cha, gg.avgDelay,failNum,countNum from t_user_defined_speed_result cc 
left join (select areaid,count(id) failNum from t_user_defined_speed_result where delay=9999 and station!=2 and taskid='{0}' group by areaid ) aa 
	on cc.areaid=aa.areaid 
join	(select areaid,count(id) countNum from t_user_defined_speed_result where taskid='{1}' group by areaid) bb 
	on bb.areaid=cc.areaid 
left join t_jj_downloadname dd
	on cc.areaid=dd.id
left join (select areaid,avg(delay) as avgDelay from t_user_defined_speed_result where  taskid='{2}' group by areaid ) gg 
	on gg.areaid=cc.areaid 
where cc.taskid='{3}' group by cc.areaid";
            // The task id is the only text value in the statement, escaped once and reused for all
            // four quoted slots.
            string safeTaskId = EscapeSql(taskId);
            sql = string.Format(sql, safeTaskId, safeTaskId, safeTaskId, safeTaskId);
            var ret = GetDataMySQL.GetDataSet(sql);
            DataTable dt = new DataTable();
            if (ret.Tables[0].Rows.Count > 0)
            {
                dt.Columns.AddRange(new DataColumn[] { new DataColumn("areaId"), new DataColumn("aName"), new DataColumn("cha"), new DataColumn("avgDelay"), new DataColumn("failNum"), new DataColumn("countNum"), new DataColumn("failRate") });
                foreach (DataRow r in ret.Tables[0].Rows)
                {
                    var newRow = dt.NewRow();
                    newRow["areaId"] = r["areaId"];
                    newRow["aName"] = r["aName"];
                    newRow["cha"] = r["cha"];
                    newRow["avgDelay"] = r["avgDelay"];
                    newRow["failNum"] = r["failNum"];
                    newRow["countNum"] = r["countNum"];
                    // Example: 2 failures out of 8 probes give 0.25; a null failNum yields 0.
                    newRow["failRate"] = r["failNum"] != DBNull.Value ? Convert.ToDouble(r["failNum"]) / Convert.ToDouble(r["countNum"]) : 0;//查出的都不会是空的 防止异常
                    dt.Rows.Add(newRow);
                }
            }
            return JsonHelper.ToJson(dt);
        }
        /// <summary>
        /// 测速结果1
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public DataTable GetAreaSpeedByAccountId(int accountId)
        {
            // The average spans every stored delay for the account, grouped by area, with the area
            // name taken from t_jj_downloadname by a left join.
            string sql = string.Format("select areaid,aname,avg(delay) as avgspeed from t_speed_result r left join t_jj_downloadname d on r.areaid= d.id where accountid={0} group by areaid ", accountId);
            var ret = GetDataMySQL.GetDataSet(sql);
            // With no rows the returned table has no columns at all.
            DataTable newTable = new DataTable();
            if (ret.Tables[0].Rows.Count > 0)
            {
                DataColumn[] col = new DataColumn[] 
                {
                    new DataColumn("areaId"),
                    new DataColumn("aName"),
                    new DataColumn("avgSpeed"),
                    new DataColumn("speed"),
                 };
                newTable.Columns.AddRange(col);
                foreach (DataRow r in ret.Tables[0].Rows)
                {
                    DataRow newrow = newTable.NewRow();
                    newrow["areaId"] = r["areaId"];
                    newrow["aName"] = r["aName"];
                    // The source column is read as avgSpeed although the alias is avgspeed;
                    // DataRow lookup still finds it because column names are matched without
                    // regard to case when there is no exact match.
                    newrow["avgSpeed"] = r["avgSpeed"];
                    // The average is rounded by Convert.ToInt32 before being banded: up to 500 is
                    // 正常, 501 to 1500 is 较差, above 1500 is 异常; e.g. an average of 800.4 becomes
                    // 800 and lands in 较差.
                    if (Convert.ToInt32(r["avgspeed"]) <= 500)
                        newrow["speed"] = "正常";
                    if (Convert.ToInt32(r["avgspeed"]) > 500 && Convert.ToInt32(r["avgspeed"]) <= 1500)
                        newrow["speed"] = "较差";
                    if (Convert.ToInt32(r["avgspeed"]) > 1500)
                        newrow["speed"] = "异常";

                    newTable.Rows.Add(newrow);
                }
            }
            return newTable;


        }
        /// <summary>
        /// Summarises all areas of the account into three fixed rows giving the share of areas in
        /// each delay band.
        /// </summary>
        public DataTable GetSpeedResultByAreaId(int accountId)
        {
            string sql = string.Format("select areaid,avg(delay) as avgspeed from t_speed_result where accountid={0} group by areaid", accountId);
            var ret = GetDataMySQL.GetDataSet(sql);
            var newTable = new DataTable();
            if (ret.Tables[0].Rows.Count > 0)
            {
                DataColumn[] col = new DataColumn[] 
                {
                    new DataColumn("id"),
                    new DataColumn("status"),
                    new DataColumn("percent"),
                 };
                newTable.Columns.AddRange(col);
                // The three counters use the same 500 and 1500 limits as GetAreaSpeedByAccountId,
                // one counter per band.
                int nCount1 = 0;
                int nCount2 = 0;
                int nCount3 = 0;
                foreach (DataRow r in ret.Tables[0].Rows)
                {
                    if (Convert.ToInt32(r["avgspeed"]) <= 500)
                        nCount1 = nCount1 + 1;
                    if (Convert.ToInt32(r["avgspeed"]) > 500 && Convert.ToInt32(r["avgspeed"]) <= 1500)
                        nCount2 = nCount2 + 1;

                    if (Convert.ToInt32(r["avgspeed"]) > 1500)
                        nCount3 = nCount3 + 1;
                }
                DataRow row1 = newTable.NewRow();
                row1["id"] = 1;
                row1["status"] = "正常";
                // Integer division truncates, so with three areas split one per band each percent
                // is 33 and the three rows sum to 99, not 100.
                row1["percent"] = nCount1 * 100 / ret.Tables[0].Rows.Count;
                newTable.Rows.Add(row1);

                DataRow row2 = newTable.NewRow();
                row2["id"] = 2;
                row2["status"] = "有延迟";
                row2["percent"] = nCount2 * 100 / ret.Tables[0].Rows.Count;
                newTable.Rows.Add(row2);

                DataRow row3 = newTable.NewRow();
                row3["id"] = 3;
                row3["status"] = "有故障";
                row3["percent"] = nCount3 * 100 / ret.Tables[0].Rows.Count;
                newTable.Rows.Add(row3);
            }
            // With no result rows the table has no columns or rows.
            return newTable;
        }


        /// <summary>
        /// 得到搜索详情
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public List<NSM_BDO_EffectResultEx> GetSearchDetail(int accountId, int pageSize, int pageIndex, out int cntAll)
        {
            // Only status 1 results are listed, newest first; the offset is (pageIndex - 1) *
            // pageSize, so pageIndex 3 with pageSize 10 skips 20 rows, and pageIndex 1 starts at
            // offset 0.
            string sql = String.Format( "select r.*,d.aname downloadname_aname,c.aname campaign_aname " +
                                        " from t_effect_result r join t_jj_downloadname d on r.areaid=d.id " +
                                        " join t_campaign c on r.realplanid=c.realid " +
                                        "  where r.status=1 and r.accountId={0} order by r.starttime desc limit {1} offset {2} "
                                       , accountId, pageSize, (pageIndex - 1) * pageSize);
            var ret = GetDataMySQL.GetDataSet(sql);
            // The count repeats the joins and filters of the page query without ordering or limit,
            // so cntAll is the total across all pages.
            string countSql = String.Format("select count(*) " +
                                        " from t_effect_result r join t_jj_downloadname d on r.areaid=d.id " +
                                        " join t_campaign c on r.realplanid=c.realid " +
                                        "  where r.status=1 and r.accountId={0} "
                                       , accountId);
            var countRet = GetDataMySQL.GetDataSet(countSql);
            // count(*) always yields one row, so reading the first cell needs no row check.
            cntAll = Convert.ToInt32(countRet.Tables[0].Rows[0][0]);
            return ConvertHelper.DataTableToList<NSM_BDO_EffectResultEx>(ret.Tables[0], new NSM_BDO_EffectResultEx());
        }
        /// <summary>
        /// 得到搜索详情
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public int GetSearchDetailCount(int accountId)
        {
            // Unlike GetSearchDetail there is no status filter, and the count is taken by loading
            // every joined row and counting them in memory.
            string sql = String.Format("select r.*,d.aname downloadname_aname,c.aname campaign_aname " +
                                        " from t_effect_result r join t_jj_downloadname d on r.areaid=d.id " +
                                        " join t_campaign c on r.realplanid=c.realid " +
                                        "  where r.accountId={0} order by r.realplanid "
                                       , accountId);
            var ret = GetDataMySQL.GetDataSet(sql);
            if (ret.Tables[0].Rows.Count > 0)
            {
                return ret.Tables[0].Rows.Count;
            }
            return 0;
        }
        /// <summary>
        /// 得到调整次数
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public int GetAdjustCount(int accountId)
        {
            // The inner query groups status 1 results by taskid, so the outer count is the number
            // of distinct tasks, not of result rows.
            string sql = String.Format(" select count(*) from (select taskid from  t_effect_result where accountid = {0} and status=1 group by taskid ) aa", accountId);
            var ret = GetDataMySQL.GetDataSet(sql);
            if (ret.Tables[0].Rows.Count > 0)
                return Convert.ToInt32(ret.Tables[0].Rows[0][0]);
            return 0;
        }
        /// <summary>
        /// 得到没有浪费的费用
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public double GetLessenWasteCount(int accountId)
        {
            // sum() returns null when the account has no rows, which the next line turns into 0.
            string sql = String.Format("select sum(economies) from t_effect_result where accountid = {0}", accountId);
            var ret = GetDataMySQL.GetDataSet(sql);
            return ret.Tables[0].Rows[0][0] != DBNull.Value ? (double)ret.Tables[0].Rows[0][0] : 0;
        }

        /// <summary>
        /// 得到暂停计划(连表查询)
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="areaId"></param>
        /// <returns></returns>
        public List<NSM_BDO_PausePlanEx> GetPausePlanEx(int accountId, int areaId)
        {
            // The join with t_campaign adds the campaign name and drops pause plans whose
            // realplanid matches no campaign.
            string sql = String.Format("select p.*,aname from t_pause_plan p join t_campaign c on c.realid=p.realplanid" +
                                        " where p.accountid={0} and areaid={1}", accountId, areaId);
            var ret = GetDataMySQL.GetDataSet(sql);
            return ConvertHelper.DataTableToList<NSM_BDO_PausePlanEx>(ret.Tables[0], new NSM_BDO_PausePlanEx());
        }
        /// <summary>
        /// 得到暂停计划
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="areaId"></param>
        /// <returns></returns>
        public List<NSM_BDO_PausePlan> GetPausePlan(int accountId, int areaId)
        {
            // Plain read of the pause plans for one account and area, without the campaign name.
            string sql = String.Format("select * from t_pause_plan " +
                                        " where accountid={0} and areaid={1}", accountId, areaId);
            var ret = GetDataMySQL.GetDataSet(sql);
            return ConvertHelper.DataTableToList<NSM_BDO_PausePlan>(ret.Tables[0], new NSM_BDO_PausePlan());
        }
        /// <summary>
        /// 得到同地域下的计划（连表查询）
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="areaId"></param>
        /// <returns></returns>
        public List<NRM_BDO_Campaign> GetSomeCampaignByArea(int accountId, int areaId)
        {
            return null;
        }
        /// <summary>
        /// 得到同地域下的计划
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="areaId"></param>
        /// <returns></returns>
        public List<NRM_BDO_Campaign> GetCampaignByArea(int accountId, int areaId)
        {
            // The LIKE '%id%' test is a coarse prefilter, e.g. area 1 also matches region 11,12;
            // the second branch adds campaigns with an empty region whose account region contains
            // the id, and the loop below keeps only exact matches.
            string sql = "select * from t_campaign where accountid={0} and region like '%{1}%' " +
                         " union select c.* from t_campaign c join t_account a on c.accountid=a.id where accountid={2} and c.region ='' and a.region like '%{3}%'";
            // The account id fills slots 0 and 2 and the area id slots 1 and 3.
            sql = string.Format(sql, accountId, areaId, accountId, areaId);
            var ret = GetDataMySQL.GetDataSet(sql);
            // The table is built with string columns whose names match NRM_BDO_Campaign so
            // DataTableToList can map them back.
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add("Id");
            dt.Columns.Add("RealId");
            dt.Columns.Add("AccountId");
            dt.Columns.Add("Aname");
            dt.Columns.Add("StartDate");
            dt.Columns.Add("HasendDate");
            dt.Columns.Add("EndDate");
            dt.Columns.Add("Region");
            dt.Columns.Add("HasnetWork");
            dt.Columns.Add("NetworkSearch");
            dt.Columns.Add("NetworkCop");
            dt.Columns.Add("NetworkContent");
            dt.Columns.Add("HasBudget");
            dt.Columns.Add("Budget");
            dt.Columns.Add("AutoPrice");
            dt.Columns.Add("AutoPriceMax");
            dt.Columns.Add("Expectation");
            dt.Columns.Add("SpeedUp");
            dt.Columns.Add("ShowTime");
            dt.Columns.Add("ShowTurn");
            dt.Columns.Add("ShowType");
            dt.Columns.Add("ExcludeUrls");
            dt.Columns.Add("ExcludeKeyword");
            dt.Columns.Add("Pause");
            dt.Columns.Add("Status");
            dt.Columns.Add("Mark");
            dt.Columns.Add("Publish");
            dt.Columns.Add("ReqFlag");
            dt.Columns.Add("ReqStr");
            dt.Columns.Add("Clicks");
            dt.Columns.Add("Cost");
            dt.Columns.Add("Cpc");
            dt.Columns.Add("DownAreaId");
            dt.Columns.Add("ReqTime");
            dt.Columns.Add("M1");
            dt.Columns.Add("M2");
            dt.Columns.Add("M3");
            dt.Columns.Add("MachineType");
            foreach (DataRow r in ret.Tables[0].Rows)
            {
                bool hasCampaign = false;
                // A comma-separated region is matched token by token and the pause flag is not
                // checked; e.g. region 3,15 with area 15 splits into 3 and 15 and is kept.
                if (r["Region"].ToString().Contains(","))
                {
                    string[] areaidArr = r["Region"].ToString().Split(',');
                    foreach (string s in areaidArr)
                    {
                        if (s == areaId.ToString())
                        {
                            hasCampaign = true;
                            break;
                        }
                    }
                }
                else
                {
                    // A single region must equal the area id exactly and the campaign must not
                    // have pause 2, so region 115 for area 15, pulled in by LIKE, is dropped here.
                    if (r["Region"].ToString() == areaId.ToString() && r["Pause"].ToString() != "2") hasCampaign = true;
                    // An empty region, which comes from the account-region branch of the union, is
                    // kept when pause is not 2.
                    if (r["Region"].ToString() == "" && r["Pause"].ToString() != "2") hasCampaign = true;
                }
                // Every column is copied before the decision, but the row is added to the table
                // only when it matched.
                DataRow row = dt.NewRow();
                row["Id"] = r["Id"];
                row["RealId"] = r["RealId"];
                row["AccountId"] = r["AccountId"];
                row["Aname"] = r["Aname"];
                row["StartDate"] = r["StartDate"];
                row["HasendDate"] = r["HasendDate"];
                row["EndDate"] = r["EndDate"];
                row["HasnetWork"] = r["HasnetWork"];
                row["NetworkSearch"] = r["NetworkSearch"];
                row["NetworkCop"] = r["NetworkCop"];
                row["NetworkContent"] = r["NetworkContent"];
                row["HasBudget"] = r["HasBudget"];
                row["Budget"] = r["Budget"];
                row["AutoPrice"] = r["AutoPrice"];
                row["AutoPriceMax"] = r["AutoPriceMax"];
                row["Expectation"] = r["Expectation"];
                row["SpeedUp"] = r["SpeedUp"];
                row["ShowTime"] = r["ShowTime"];
                row["ShowTurn"] = r["ShowTurn"];
                row["ShowType"] = r["ShowType"];
                row["ExcludeUrls"] = r["ExcludeUrls"];
                row["ExcludeKeyword"] = r["ExcludeKeyword"];
                row["Pause"] = r["Pause"];
                row["Status"] = r["Status"];
                row["Mark"] = r["Mark"];
                row["Publish"] = r["Publish"];
                row["ReqFlag"] = r["ReqFlag"];
                row["ReqStr"] = r["ReqStr"];
                row["Clicks"] = r["Clicks"];
                row["Cost"] = r["Cost"];
                row["Cpc"] = r["Cpc"];
                row["DownAreaId"] = r["DownAreaId"];
                row["ReqTime"] = r["ReqTime"];
                row["M1"] = r["M1"];
                row["M2"] = r["M2"];
                row["M3"] = r["M3"];
                row["MachineType"] = r["MachineType"];
                if (hasCampaign)
                {
                    // Region is filled only for kept rows, since rejected rows are never added.
                    row["Region"] = r["Region"];
                    dt.Rows.Add(row);
                }

            }
            return ConvertHelper.DataTableToList<NRM_BDO_Campaign>(dt, new NRM_BDO_Campaign());
        }
        /// <summary>
        /// Same query and region filter as GetCampaignByArea but returns a small typed DataTable;
        /// GetSpeedResult uses its row count to decide whether an area has any live campaign.
        /// </summary>
        public DataTable GetCampaignByArea1(int accountId, int areaId)
        {
            string sql = "select id,realid,accountid,aname,region,pause from t_campaign where accountid={0} and region like '%{1}%' " +
                         " union select c.id,c.realid,c.accountid,c.aname,c.region,c.pause from t_campaign c join t_account a on c.accountid=a.id where accountid={2} and c.region ='' and a.region like '%{3}%'";
            sql = string.Format(sql, accountId, areaId, accountId, areaId);
            var ret = GetDataMySQL.GetDataSet(sql);
            System.Data.DataTable dt = new System.Data.DataTable();
            // Columns are typed, so id, realid, accountid and pause must convert to Int32 when
            // assigned from the source row.
            dt.Columns.Add("id", System.Type.GetType("System.Int32"));
            dt.Columns.Add("realid", System.Type.GetType("System.Int32"));
            dt.Columns.Add("accountid", System.Type.GetType("System.Int32"));
            dt.Columns.Add("aname", System.Type.GetType("System.String"));
            dt.Columns.Add("region", System.Type.GetType("System.String"));
            dt.Columns.Add("pause", System.Type.GetType("System.Int32"));
            foreach (DataRow r in ret.Tables[0].Rows)
            {
                DataRow aa = dt.NewRow();
                aa["id"] = r["id"];
                aa["realid"] = r["realid"];
                aa["accountid"] = r["accountid"];
                aa["aname"] = r["aname"];

                bool hasCampaign = false;
                // Comma-separated regions need an exact token equal to areaId and ignore pause; a
                // single region must equal areaId or be empty, and then pause must not be 2.
                if (r["region"].ToString().Contains(","))
                {
                    string[] areaidArr = r["region"].ToString().Split(',');
                    foreach (string s in areaidArr)
                    {
                        if (s == areaId.ToString())
                        {
                            hasCampaign = true;
                            break;
                        }
                    }
                }
                else
                {
                    if (r["region"].ToString() == areaId.ToString() && r["pause"].ToString() != "2") hasCampaign = true;
                    if (r["region"].ToString() == "" && r["pause"].ToString() != "2") hasCampaign = true;
                }

                if (hasCampaign)
                {
                    aa["region"] = r["region"];
                    dt.Rows.Add(aa);
                }
            }
            return dt;
        }
        /// <summary>
        /// 得到同地域下的账户（连表查询）
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="areaId"></param>
        /// <returns></returns>
        public List<NSM_BDO_Account> GetAccountByArea(int accountId, int areaId)
        {
            // Returns the account with this id only if its region text contains the area id as a
            // substring, so area 1 also matches a region such as 12.
            string sql = String.Format("select * from t_account where id={0} and region like '%{1}%'", accountId, areaId);
            var ret = GetDataMySQL.GetDataSet(sql);
            return ConvertHelper.DataTableToList<NSM_BDO_Account>(ret.Tables[0], new NSM_BDO_Account());
        }
        /// <summary>
        /// 得到调整记录
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public List<NSM_BDO_CampaignLog> GetCampaignLog(int accountId)
        {
            // Adjustment log entries for the account, newest stime first.
            string sql = string.Format("select * from t_ajust_campaign_log where accountId={0} order by stime desc ", accountId);
            var ret = GetDataMySQL.GetDataSet(sql);
            return ConvertHelper.DataTableToList<NSM_BDO_CampaignLog>(ret.Tables[0], new NSM_BDO_CampaignLog());
        }
        /// <summary>
        /// 得到是否任务已建立
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public bool JudgeTaskByContent(string taskId)
        {
            // True when any task content contains the given id as a substring, so a shorter id can
            // match a task written for a longer one.
            string sql = string.Format("select * from t_task where taskcontent like '%{0}%'", EscapeSql(taskId));
            var ret = GetDataMySQL.GetDataSet(sql);
            if (ret.Tables[0].Rows.Count > 0) return true;
            return false;
        }
        /// <summary>
        /// 添加任务
        /// </summary>
        /// <param name="info"></param>
        public bool AddTask(NSM_BDO_Task info)
        {
            NRM_BDO_AreaStatus areaStatus = new NRM_BDO_AreaStatus();
            // TaskContent is read as key=value pairs separated by semicolons; e.g.
            // accountId=5;areaId=12;type=0 yields AccountId 5, AreaId 12 and LastStatus 1.
            string[] argvs = info.TaskContent.Split(';');
            for (int i = 0; i < argvs.Length; i++)
            {
                // The key test is a case-insensitive substring check, and any matching part must
                // contain an equals sign or the index 1 lookup throws.
                if (argvs[i].ToLower().Contains("accountid")) areaStatus.AccountId = Convert.ToInt32(argvs[i].Split('=')[1]);
                if (argvs[i].ToLower().Contains("areaid")) areaStatus.AreaId = Convert.ToInt32(argvs[i].Split('=')[1]);
                // Only a part whose key is exactly type sets LastStatus: value 0 maps to 1 and any
                // other value to 0; without such a part LastStatus keeps the object's default.
                if (argvs[i].ToLower().Split('=')[0] == "type") areaStatus.LastStatus = argvs[i].Split('=')[1] == "0" ? 1 : 0;
            }
            // The area status is replaced before the task is inserted, and its result is ignored,
            // so a failed status write does not stop the task insert.
            AddAreaStatus(areaStatus);

            // string.Format only places the parameter names into the statement; the values are
            // bound by ParamInfo entries with the same names.
            string sql = string.Format("insert into t_task(tasktype,taskcontent,state,statestr,mediaid) values({0},{1},{2},{3},{4})", "@tasktype", "@taskcontent", "@state", "@statestr", "@mediaid");
            List<ParamInfo> list = new List<ParamInfo>();
            ParamInfo p;
            p.myname = "@tasktype"; p.mytype = DbType.Int32; p.value = info.TaskType; list.Add(p);
            p.myname = "@taskcontent"; p.mytype = DbType.String; p.value = info.TaskContent; list.Add(p);
            p.myname = "@state"; p.mytype = DbType.Int32; p.value = info.State; list.Add(p);
            p.myname = "@statestr"; p.mytype = DbType.String; p.value = info.StateStr; list.Add(p);
            p.myname = "@mediaid"; p.mytype = DbType.Int32; p.value = info.MediaId; list.Add(p);
            List<ParamInfo> paramInfoList = list;

            var count = DB.Common.GetDataMySQL.ExecNoQ(sql, paramInfoList);

            if (count > 0) return true;
            else return false;
        }
        /// <summary>
        /// 添加链接状态
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool AddAreaStatus(NRM_BDO_AreaStatus info)
        {
            // Deleting first keeps this insert from adding a second row for the same account and
            // area; the return value reflects only the insert.
            DelAreaStatus(info.AccountId, info.AreaId);
            string sql = string.Format("insert into t_area_status(areaId,lastStatus,accountId) values({0},{1},{2})", "@areaId", "@lastStatus", "@accountId");
            List<ParamInfo> list = new List<ParamInfo>();
            ParamInfo p;
            p.myname = "@areaId"; p.mytype = DbType.Int32; p.value = info.AreaId; list.Add(p);
            p.myname = "@lastStatus"; p.mytype = DbType.Int32; p.value = info.LastStatus; list.Add(p);
            p.myname = "@accountId"; p.mytype = DbType.Int32; p.value = info.AccountId; list.Add(p);
            List<ParamInfo> paramInfoList = list;

            var count = DB.Common.GetDataMySQL.ExecNoQ(sql, paramInfoList);

            if (count > 0) return true;
            else return false;
        }
        public bool DelAreaStatus(int accountId, int areaId)
        {
            // Returns true only when at least one row was removed, so a missing status row gives
            // false.
            string sql = string.Format("delete from t_area_status where areaid={0} and accountid={1}", areaId, accountId);
            var count = DB.Common.GetDataMySQL.ExecNoQ(sql);
            if (count > 0) return true;
            else return false;
        }
        /// <summary>
        /// 取得链接状态
        /// </summary>
        /// <returns></returns>
        public NRM_BDO_AreaStatus GetAreaStatus(int accountId, int areaId)
        {
            // When several rows exist for the pair, only the first returned is converted; null
            // means no status has been recorded.
            string sql = String.Format("select * from t_area_status where areaid={0} and accountid={1}", areaId, accountId);
            var ret = GetDataMySQL.GetDataSet(sql);
            if (ret.Tables[0].Rows.Count > 0) return ConvertHelper.DataRowToClass<NRM_BDO_AreaStatus>(ret.Tables[0].Rows[0], new NRM_BDO_AreaStatus());
            else return null;
        }
        /// <summary>
        /// 根据任务编号取得任务
        /// </summary>
        /// <param name="taskType"></param>
        /// <returns></returns>
        public NSM_BDO_Task GetTask(int taskType)
        {
            // Looks tasks up by type, not by id, and returns the first match or null.
            string sql = String.Format("select * from t_task where taskType={0}", taskType);
            var ret = GetDataMySQL.GetDataSet(sql);
            if (ret.Tables[0].Rows.Count > 0) return ConvertHelper.DataRowToClass<NSM_BDO_Task>(ret.Tables[0].Rows[0], new NSM_BDO_Task());
            else return null;
        }
        /// <summary>
        /// 根据任务编号删除任务
        /// </summary>
        /// <param name="taskType"></param>
        /// <returns></returns>
        public bool DelTaskByTaskType(int taskType)
        {
            // Deletes every task of the given type and returns true when at least one was removed.
            string sql = string.Format("delete from t_task where taskType={0}", taskType);
            var count = GetDataMySQL.ExecNoQ(sql);
            if (count > 0) return true;
            else return false;
        }
        /// <summary>
        /// 取得网速测试控制表
        /// </summary>
        /// <returns></returns>
        public NSM_BDO_TestSpeed GetTestSpeedByAccountId(int accountId)
        {
            // Starting from a new object means callers get a default instance, not null, when the
            // account has no control row.
            NSM_BDO_TestSpeed testSpeed = new NSM_BDO_TestSpeed();
            string sql = String.Format("select * from t_test_speed  where accountId={0}", accountId);
            var ret = GetDataMySQL.GetDataSet(sql);
            if (ret.Tables[0].Rows.Count > 0)
            {
                DataRow r = ret.Tables[0].Rows[0];
                testSpeed = ConvertHelper.DataRowToClass<NSM_BDO_TestSpeed>(r, new NSM_BDO_TestSpeed());
            }
            return testSpeed;
        }
        /// <summary>
        /// 得到网络平均延迟
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public string GetAllCountryDelay(int accountId)
        {
            // Failed probes (9999) are excluded; the average is rounded by Convert.ToInt32 and an
            // account with no successful probes gets an empty string.
            string sql = string.Format("  select avg(delay) as avgDelay from t_speed_result where accountId={0} and delay!=9999", accountId);
            var ret = GetDataMySQL.GetDataSet(sql);
            if (ret.Tables[0].Rows.Count > 0 && ret.Tables[0].Rows[0][0] != DBNull.Value)
                return Convert.ToInt32(ret.Tables[0].Rows[0][0]).ToString();
            else return string.Empty;
        }
        /// <summary>
        /// 得到网络平均故障率
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public string GetAllCountryFallRate(int accountId)
        {
            // UNION ALL returns two rows in order: first the failed-probe count, then the total
            // count for the account.
            string sql = string.Format("select count(id) delayCount  from  t_speed_result where delay=9999 and accountId={0} " +
                                                 "union all select count(id) delayCount from t_speed_result where accountId={1}"
                                                    , accountId, accountId);
            var ret = GetDataMySQL.GetDataSet(sql);
            if (ret.Tables[0].Rows.Count > 0)
            {
                double failNum = Convert.ToDouble(ret.Tables[0].Rows[0][0]);
                double allNum = Convert.ToDouble(ret.Tables[0].Rows[1][0]);
                if (allNum == 0) return "0";
                // Example: 3 failures in 40 probes give 7.5, which Convert.ToInt32 rounds to the
                // even integer 8; a total of 0 returns 0 before the division.
                return Convert.ToInt32(failNum / allNum * 100).ToString();
            }
            else return string.Empty;
        }
        /// <summary>
        /// 得到任务表
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public int GetTaskByTaskId(string taskId)
        {
            // Returns the state of the first task whose content contains the id, or -1 when none
            // matches.
            string sql = string.Format("select * from t_task where taskContent like '%{0}%'", EscapeSql(taskId));
            var ret = GetDataMySQL.GetDataSet(sql);
            if (ret.Tables[0].Rows.Count > 0) return Convert.ToInt32(ret.Tables[0].Rows[0]["state"]);
            return -1;
        }

        /// <summary>
        /// Average successful delay for one area of the account, or -1 when every probe failed or
        /// none exists.
        /// </summary>
        public double GetSpeedResultByAreaid(int accountId, int areaid)
        {
            // The aggregate without GROUP BY always returns one row, with a null average when
            // nothing matches, which the null check turns into -1.
            string sql = string.Format(" select areaid,avg(delay) as avgDelay from  t_speed_result   where accountId={0} and areaid={1} and delay!=9999", accountId, areaid);
            var ret = GetDataMySQL.GetDataSet(sql);
            if (ret.Tables[0].Rows.Count > 0 && ret.Tables[0].Rows[0]["avgDelay"] != DBNull.Value) return Convert.ToDouble(ret.Tables[0].Rows[0]["avgDelay"]);
            return -1;
        }
        /// <summary>
        /// 判断最新的调整帐户的链接是否成功
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public NSM_BDO_Task CheckTaskUrl(int accountId)
        {
            // Matches type 13 tasks whose content equals the account id; id desc makes the first
            // row the newest task.
            string sql = string.Format("select * from t_task where tasktype=13 and taskcontent={0} order by id desc", accountId);
            var ret = GetDataMySQL.GetDataSet(sql);
            if (ret.Tables[0].Rows.Count > 0)
            {
                DataRow r = ret.Tables[0].Rows[0];
                return ConvertHelper.DataRowToClass<NSM_BDO_Task>(r, new NSM_BDO_Task());
            }
            return null;
        }
        /// <summary>
        /// 判断任务是否完成
        /// </summary>
        /// <param name="taskcontent"></param>
        /// <returns></returns>
        public NSM_BDO_Task CheckTaskChangePlan(string taskcontent)
        {
            // Same lookup as CheckTaskUrl but the content is compared as an escaped, quoted string
            // instead of a number.
            string sql = string.Format("select * from t_task where tasktype=13 and taskcontent='{0}' order by id desc", EscapeSql(taskcontent));
            var ret = GetDataMySQL.GetDataSet(sql);
            if (ret.Tables[0].Rows.Count > 0)
            {
                DataRow r = ret.Tables[0].Rows[0];
                return ConvertHelper.DataRowToClass<NSM_BDO_Task>(r, new NSM_BDO_Task());
            }
            return null;
        }
    }
}
