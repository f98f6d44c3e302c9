using System.Collections.Generic;

namespace IxnoFen
{
    /// <summary>
    /// 云规则备份/还原的请求（JSON from the page）. RoleType "0" restores from the cloud, "1" uploads;
    /// Type "0" is the whole account, "1" the plans in PlanList. AccountName, UserID and searchengineid
    /// are filled in before the request goes to the service.
    /// </summary>
    public class SMB_BDO_ServerRole
    {
        #region 对象属性
        /// <summary>账户ID</summary>
        public string accountid { get; set; }
        /// <summary>账户名（加密）</summary>
        public string AccountName { get; set; }
        /// <summary>用户ID（加密）</summary>
        public string UserID { get; set; }
        /// <summary>搜索引擎ID</summary>
        public string searchengineid { get; set; }
        /// <summary>"0" 还原，"1" 上传</summary>
        public string RoleType { get; set; }
        /// <summary>"0" 整个账户，"1" 所选计划</summary>
        public string Type { get; set; }
        /// <summary>所选计划</summary>
        public List<ServerRolePlan> PlanList { get; set; }
        #endregion
    }
}
