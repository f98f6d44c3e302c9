namespace IxnoFen
{
    /// <summary>
    /// 计划调整记录（表 t_ajust_campaign_log）. Stime stays text, shown as stored.
    /// Filled by ZalvoVex.ConvertHelper, so the names are the table's columns.
    /// </summary>
    public class NSM_BDO_CampaignLog
    {
        #region 对象属性
        /// <summary>账户ID</summary>
        public int AccountId { get; set; }
        /// <summary>时间</summary>
        public string Stime { get; set; }
        /// <summary>内容</summary>
        public string Content { get; set; }
        #endregion
    }
}
