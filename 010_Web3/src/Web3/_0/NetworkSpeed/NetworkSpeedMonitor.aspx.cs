/*
 * Serves a page that shows network speed optimization results for one account, and answers AjaxPro
 * calls from the page's script. On the first, non-postback load it reads the account's test-speed
 * record and keeps its status and URL in properties. If the record has no URL, it queues a
 * GetIniUrl task instead. Each Ajax method creates its own NRM_BO_NetWorkSpeed, queries it with
 * ids passed from the browser, and returns one of three things: a plain value, a chart XML string,
 * or HTML built by string concatenation. Tasks added through AddTask are later read back by
 * CheckTaskUrl, which reports their State.
 */
using AjaxPro;
using SydeRa;
using IxnoFen;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Text;
namespace Web3._0.NetworkSpeed
{
    public partial class NetworkSpeedMonitor : System.Web.UI.Page
    {
        #region //属性
        /// <summary>
        /// Precondition: the page's master must be a SiteMaster. Otherwise the as-cast yields null
        /// and reading accountId throws a NullReferenceException. Page_Load does not use this
        /// property; it takes the id from the query string.
        /// </summary>
        public int AccountID
        {
            get { SiteMaster b = Master as SiteMaster; return b.accountId; }
        }

        /// <summary>
        /// Holds the integer form of the record's Status, set only in Page_Load on a first load. As
        /// an ordinary field on the page instance it is not kept across postbacks and stays 0 on
        /// them.
        /// </summary>
        private int _testSpeedStatus;
        public int TestSpeedStatus
        {
            get
            {
                return _testSpeedStatus;
            }
            set
            {
                _testSpeedStatus = value;
            }
        }

        private string _url;
        /// <summary>
        /// Set only when the record has a non-empty URL; otherwise it stays null for the request.
        /// </summary>
        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
            }
        }
        #endregion

        #region 页面加载
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, so the client script proxies for the
            // [AjaxMethod] members are always emitted with the page.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(NetworkSpeedMonitor));//注册AJAX类
            if (!IsPostBack)
            {
                // Convert.ToInt32 turns a missing id (null) into 0 and throws FormatException for
                // non-numeric text. The raw string itself goes into the task below.
                string accountId = Request.QueryString["id"];
                NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
                //查询账户的优化状态
                NSM_BDO_TestSpeed bdo = nrmbo.GetTestSpeedByAccountId(Convert.ToInt32(accountId));

                // Assumes the business call returns a record. If it returned null, this line would
                // throw.
                TestSpeedStatus = (int)bdo.Status;
                if (!string.IsNullOrEmpty(bdo.Url))
                    Url = bdo.Url;
                else
                {
                    // With no URL yet, a GetIniUrl task is queued with State 0, described as
                    // waiting for the PC side to download. Nothing here looks for an earlier task,
                    // so each first load that still finds no URL calls AddTask again. CheckTaskUrl
                    // reports the state of such a task.
                    NSM_BDO_Task task = new NSM_BDO_Task();
                    task.MediaId = 132;
                    task.State = 0; //等待PC端下载
                    task.StateStr = string.Empty;
                    task.TaskContent = accountId;
                    task.TaskType = (int)Business_TaskListTypeEnum.GetIniUrl; //获取ini地址任务
                    nrmbo.AddTask(task);
                }
            }
        }
        #endregion

        #region//获取优化结果的饼状图
        /// <summary>
        /// 获取优化结果的饼状图
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetSpeedResultByAreaId(int accountId)
        {
            // Return format is the chart XML, then "$$1$$", then ok, which is always 1. With no
            // rows it returns "暂无数据!$$0$$0" instead, so callers can split on "$$" and test the
            // middle field.
            StringBuilder buildStr = new StringBuilder();
            string str = string.Empty;
            int ok = 1;
            buildStr.Append("<chart palette='4'" +
            "baseFontSize='12' "
            + "formatNumber='1' "
            + "showlabels='1' "
            + "showPlotBorder='0' "
            + "showShadow='0' "
            + "formatNumberScale='2' "
            + "showPercentageValues='0' "
            + "showZeroPies='1' "
            + "bgColor='ffffff' "
            + "showBorder='0' "
            + "pieRadius='70'  "
            + "Decimals='2'>");
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            // Each row adds one set element: its label comes from the status column and its value
            // from the percent column, both trimmed. For example, rows (正常, 60) and (慢, 40)
            // produce two set elements followed by "</chart>$$1$$1".
            DataTable dt = nrmbo.GetSpeedResultByAreaId(accountId);
            if (dt.Rows.Count == 0)
            {
                return "暂无数据!$$0$$0";
            }
            foreach (DataRow dr in dt.Rows)
            {
                buildStr.Append(string.Format("<set label='{0}' value='{1}'  />", dr["status"].ToString().Trim(), dr["percent"].ToString().Trim(), dr["id"].ToString().Trim()));
            }
            buildStr.Append("</chart>");
            str = buildStr.ToString() + "$$1$$" + ok;
            return str;
        }
        #endregion

        #region//获取方案信息
        /// <summary>
        /// 获取投放暂停的方案
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="areaId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetPausePlanEx(int accountId, int areaId)
        {
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            List<NSM_BDO_PausePlanEx> list = nrmbo.GetPausePlanEx(accountId, areaId);
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            // The row index j drives the zebra striping: even rows get class bgf8 and pass 0 to
            // changecolor on mouse-out, odd rows pass 1. For example, rows 0 and 2 are shaded and
            // row 1 is not. An empty list returns an empty string.
            int j = 0;
            foreach (NSM_BDO_PausePlanEx dr in list)
            {
                bool isEven = (j % 2 == 0);

                builder.Append("<tr onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (isEven ? "0" : "1") + ")' ").Append((isEven ? " class='bgf8'" : "")).Append(">");
                // Both cells of a row use the same span id, built from RealPlanId. The second cell
                // appends the fixed "(已关闭)" marker after the plan name.
                builder.Append("<td><span id='span_" + dr.RealPlanId + "'>").Append(dr.RealPlanId).Append("</span></td>");
                builder.Append("<td><span id='span_" + dr.RealPlanId + "'>").Append(dr.Aname).Append("</span>(已关闭)</td>");

                j++;
            }
            return builder.ToString();
        }
        #endregion 

        #region//投放开启的方案
        /// <summary>
        /// 查询投放开启的方案
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="areaId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetStartPlan(int accountId, int areaId)
        {
            // Builds the same striped row layout as GetPausePlanEx, using the campaigns returned
            // for the area, without the closed marker.
            StringBuilder builder = new StringBuilder();
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            int i = 0;
            List<NRM_BDO_Campaign> list = nrmbo.GetCampaignByArea(accountId, areaId);
            foreach (NRM_BDO_Campaign campaign in list)
            {
                bool isEven = (i % 2 == 0);
                builder.Append("<tr onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (isEven ? "0" : "1") + ")' ").Append((isEven ? " class='bgf8'" : "")).Append(">");
                builder.Append("<td><span id='span_" + campaign.RealId + "'>").Append(campaign.RealId).Append("</span></td>");
                builder.Append("<td><span id='span_" + campaign.RealId + "'>").Append(campaign.Aname).Append("</span></td>");
                i++;
            }
            return builder.ToString();
        }
        #endregion

        #region //获取优化方案生效结果
        /// <summary>
        ///获取优化方案生效结果
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetEffectResult(int accountId, int pageSize, int pageIndex)
        {
            int totalCount;
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            // pageSize and pageIndex are handed to the business call, which chooses the page of
            // results. The total count it reports through the out parameter is not part of this
            // string; GetSearchDetailCount returns a count separately.
            List<NSM_BDO_EffectResultEx> list = nrmbo.GetSearchDetail(accountId, pageSize, pageIndex, out totalCount);
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            int j = 0;
            foreach (NSM_BDO_EffectResultEx dr in list)
            {
                bool isEven = (j % 2 == 0);
                // Each row has a fixed 26px height. The striping rule is the same as in
                // GetPausePlanEx: even j adds bgf8 and mouse-out argument 0.
                builder.Append("<tr onmouseover='changecolor(this,1)' style=\"  height:26px;\" onmouseout='changecolor(this,2," + (isEven ? "0" : "1") + ")' ").Append((isEven ? " class='bgf8'" : "")).Append(">");

                //地区
                builder.Append("<td><span id='span_" + dr.AreaId + "'>").Append(dr.Downloadname_Aname).Append("</span></td>");

                //方案
                string campaign = dr.Campaign_Aname.Length > 9 ? dr.Campaign_Aname.Substring(0, 9) + "..." : dr.Campaign_Aname; ;
                // Campaign names longer than 9 characters are cut to their first 9 characters plus
                // "...". For example, a 12-character name shows as 9 characters followed by "...",
                // and a 9-character name is shown whole. For both time columns, DateTime.MinValue
                // stands for no time and yields an empty cell.
                builder.Append("<td><span id='span_" + dr.RealPlanId + "'>").Append(campaign).Append("</span></td>");

                //产生费用(元)
                builder.Append("<td><span id='span_" + dr.Id + "'>").Append(dr.Cost).Append("</span></td>");

                //方案暂停时间
                if (dr.CloseTime == DateTime.MinValue)
                    builder.Append("<td><span id='span_" + dr.Id + "'>").Append("</span></td>");
                else
                    builder.Append("<td><span id='span_" + dr.Id + "'>").Append(dr.CloseTime).Append("</span></td>");

                //方案开启时间
                if (dr.StartTime == DateTime.MinValue)
                    builder.Append("<td><span id='span_" + dr.Id + "'>").Append("</span></td>");
                else
                    builder.Append("<td><span id='span_" + dr.Id + "'>").Append(dr.StartTime).Append("</span></td>");

                //方案暂停时长
                builder.Append("<td><span id='span_" + dr.Id + "'>").Append(dr.PauseTime).Append("</span></td>");

                //节省费用(元)
                builder.Append("<td><span id='span_" + dr.Id + "'>").Append(dr.Economies).Append("</span></td>");

                // j must advance once per record, or every row would get the even-row styling.
                j++;
            }
            return builder.ToString();
        }
        #endregion

        #region//优化结果 totalCount
        /// <summary>
        /// 优化结果
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public int GetSearchDetailCount(int accountId)
        {
            int intCount = 0;
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            // Passes the business layer's count straight through, with no paging arguments.
            intCount = nrmbo.GetSearchDetailCount(accountId);
            return intCount;
        }
        #endregion

        #region //查询各地网络速度
        /// <summary>
        /// 查询各地网络速度
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetAreaSpeedByAccountId(int accountId)
        {
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            // Each row becomes one list item showing its aName and speed columns. An empty table
            // yields "<ul></ul>".
            DataTable dt = nrmbo.GetAreaSpeedByAccountId(accountId);
            StringBuilder builder = new StringBuilder();
            builder.Append("<ul>");
            foreach (DataRow row in dt.Rows)
            {
                builder.Append("<li style=\"height:40px;position:relative;\"><a href=\"#\">" + row["aName"] + " 网络访问    " + row["speed"] + "</a></li>");
            }
            builder.Append("</ul>");
            return builder.ToString();
        }
        #endregion

        #region //通数据库修改PC客户端的 taskList
        /// <summary>
        /// 通数据库修改PC客户端的 taskList
        /// </summary>
        /// <param name="taskContent"></param>
        /// <returns></returns>
        [AjaxMethod]
        public bool ChangePlanStatus(string taskContent)
        {
            // Queues an OpenPlan task with State 0 and the same MediaId as the task in Page_Load.
            // taskContent is stored exactly as the caller sends it. The return value is whatever
            // AddTask reports.
            NSM_BDO_Task bdo = new NSM_BDO_Task();
            bdo.TaskType = (int)Business_TaskListTypeEnum.OpenPlan;
            bdo.TaskContent = taskContent;
            bdo.State = 0;
            bdo.MediaId = 132;
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            return nrmbo.AddTask(bdo);
        }
        #endregion

        #region //查询全国平均延时
        /// <summary>
        /// 查询全国平均延时
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetAllCountryDelay(int accountId)
        {
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            // A non-empty result gets "ms" appended, for example "85" becomes "85ms". Null or
            // empty returns the no-data text.
            string str = nrmbo.GetAllCountryDelay(accountId);
            if (!string.IsNullOrEmpty(str))
                return str + "ms";
            else
                return "暂无数据";
        }
        #endregion

        #region//实施日志
        /// <summary>
        /// 实施日志
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetCampaignLog(int accountId)
        {
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            // Each log entry becomes one list item: Stime, three spaces, then Content.
            List<NSM_BDO_CampaignLog> list = nrmbo.GetCampaignLog(accountId);
            StringBuilder builder = new StringBuilder();
            builder.Append("<ul>");
            foreach (NSM_BDO_CampaignLog log in list)
            {
                builder.Append(string.Format("<li>{0}   {1}</li>", log.Stime, log.Content));
            }
            builder.Append("</ul>");
            return builder.ToString();
        }
        #endregion

        #region//获取调整次数
        /// <summary>
        /// 获取调整次数
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public int GetAdjustCount(int accountId)
        {
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            // Returns the business layer's adjustment count unchanged.
            return nrmbo.GetAdjustCount(accountId);
        }
        #endregion

        #region //查询节省费用
        /// <summary>
        /// 查询节省费用
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetLessenWasteCount(int accountId)
        {
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            // "F2" gives exactly two decimals, using the current culture's decimal separator. For
            // example, 12.5 becomes "12.50".
            return nrmbo.GetLessenWasteCount(accountId).ToString("F2");
        }
        #endregion

        #region //查询全国跳出率
        /// <summary>
        /// 查询全国跳出率
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetAllCountryFallRate(int accountId)
        {
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            // A non-empty rate gets "%" appended, for example "3.2" becomes "3.2%". Null or empty
            // returns the no-data text.
            string str = nrmbo.GetAllCountryFallRate(accountId);
            if (!string.IsNullOrEmpty(str))
                return str + "%";
            else
                return "暂无数据";
        }
        #endregion

        #region//获取server端ini地址
        /// <summary>
        /// 获取server端ini地址
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetIniUrl(int accountId)
        {
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            NSM_BDO_TestSpeed bdo = nrmbo.GetTestSpeedByAccountId(accountId);
            // Only null becomes an empty string. A non-null URL, even an empty one, is returned as
            // is, whereas Page_Load treats an empty URL the same as a missing one.
            return (bdo.Url == null) ? "" : bdo.Url;
        }
        #endregion

        #region//根据TaskId判断是否添加任务
        /// <summary>
        /// 根据动作拿到任务
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public int GetTaskByTaskId(string taskId)
        {
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            // Returns the business layer's integer for the task id unchanged.
            return nrmbo.GetTaskByTaskId(taskId);
        }
        #endregion

        #region //获取方案优化速度是否正常
        /// <summary>
        /// 获取方案优化速度是否正常
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="areaId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public bool GetSpeedResultByAreaid(int accountId, int areaId)
        {
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            double speed = nrmbo.GetSpeedResultByAreaid(accountId,areaId);
            // The range is exclusive at 0 and inclusive at 500. For example, 0 gives false, 500
            // gives true and 500.1 gives false.
            if (speed > 0 && speed <= 500)
                return true;
            else
                return false;
        }
        #endregion

        #region//查询下载ini任务的状态
        /// <summary>
        /// 查询下载ini任务的状态
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        [AjaxMethod]
        public int CheckTaskUrl(int accountId)
        {
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            // Returns -1 when no task is found, otherwise that task's State. State 0 is the value
            // Page_Load gives a newly queued task.
            NSM_BDO_Task bdo = nrmbo.CheckTaskUrl(accountId);
            if (bdo == null)
                return -1;
            else
                return bdo.State;
        }
        #endregion

        #region //查询修改计划的状态
        /// <summary>
        /// 查询修改计划的状态
        /// </summary>
        /// <param name="taskContent"></param>
        /// <returns></returns>
        [AjaxMethod]
        public int CheckTaskChangePlan(int taskContent)
        {
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            // Uses the same CheckTaskUrl lookup as CheckTaskUrl above, passing taskContent as its
            // argument, with the same -1 result when nothing is found.
            NSM_BDO_Task bdo = nrmbo.CheckTaskUrl(taskContent);
            if (bdo == null)
                return -1;
            else
                return bdo.State;
        }
        #endregion

        #region//修改账户优化状态
        [AjaxMethod]
        public bool UpdateMonitorStatus(int accountId, int flag)
        {
            NRM_BO_NetWorkSpeed nrmbo = new NRM_BO_NetWorkSpeed();
            // flag 1 first resets the record: StartTime becomes the string form of
            // DateTime.MinValue, which depends on the culture; Prompt becomes 1; IsDealWith,
            // WebStatus and ClientStatus become 0. For any flag, Status is then set by casting the
            // number, and the whole record is written back through UpdateTestSpeedStatus.
            NSM_BDO_TestSpeed bdo = nrmbo.GetTestSpeedByAccountId(accountId);
            if (flag == 1)
            {
                bdo.StartTime = DateTime.MinValue.ToString();
                bdo.Prompt = 1;
                bdo.IsDealWith = 0;
                bdo.WebStatus = 0;
                bdo.ClientStatus = 0;
            }
            bdo.Status = (TestSpeedStatus)flag;
            return nrmbo.UpdateTestSpeedStatus(accountId, bdo);
        }
        #endregion
    }
}
