using System;

namespace IxnoFen
{
    /// <summary>
    /// 优化效果明细：a row of t_effect_result with the area's and the plan's names
    /// (downloadname_aname, campaign_aname). RealPlanId is text because ConvertHelper fills no Int64.
    /// Filled by ZalvoVex.ConvertHelper, so the names are the columns.
    /// </summary>
    public class NSM_BDO_EffectResultEx
    {
        #region 对象属性
        /// <summary>ID</summary>
        public int Id { get; set; }
        /// <summary>任务ID</summary>
        public int TaskId { get; set; }
        /// <summary>账户ID</summary>
        public int AccountId { get; set; }
        /// <summary>地域ID</summary>
        public int AreaId { get; set; }
        /// <summary>计划realid</summary>
        public string RealPlanId { get; set; }
        /// <summary>状态</summary>
        public int Status { get; set; }
        /// <summary>开始时间</summary>
        public DateTime StartTime { get; set; }
        /// <summary>关闭时间</summary>
        public DateTime CloseTime { get; set; }
        /// <summary>暂停时长</summary>
        public string PauseTime { get; set; }
        /// <summary>花费</summary>
        public double Cost { get; set; }
        /// <summary>节省费用</summary>
        public double Economies { get; set; }
        /// <summary>地域名</summary>
        public string Downloadname_Aname { get; set; }
        /// <summary>计划名</summary>
        public string Campaign_Aname { get; set; }
        #endregion
    }
}
