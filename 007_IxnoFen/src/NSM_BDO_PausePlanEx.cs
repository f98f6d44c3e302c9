namespace IxnoFen
{
    /// <summary>
    /// 地域暂停的计划，带计划名（t_pause_plan joined to t_campaign.aname).
    /// </summary>
    public class NSM_BDO_PausePlanEx : NSM_BDO_PausePlan
    {
        #region 对象属性
        /// <summary>计划名</summary>
        public string Aname { get; set; }
        #endregion
    }
}
