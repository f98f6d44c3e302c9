namespace IxnoFen
{
    /// <summary>
    /// 地域暂停的计划（表 t_pause_plan）. RealPlanId is text because ConvertHelper fills no Int64.
    /// Filled by ZalvoVex.ConvertHelper, so the names are the table's columns.
    /// </summary>
    public class NSM_BDO_PausePlan
    {
        #region 对象属性
        /// <summary>账户ID</summary>
        public int AccountId { get; set; }
        /// <summary>地域ID</summary>
        public int AreaId { get; set; }
        /// <summary>计划realid</summary>
        public string RealPlanId { get; set; }
        /// <summary>状态</summary>
        public int Status { get; set; }
        #endregion
    }
}
