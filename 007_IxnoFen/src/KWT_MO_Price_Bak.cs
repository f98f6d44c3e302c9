namespace IxnoFen
{
    /// <summary>
    /// One keyword price kept in a price backup (表 t_keyword_price_bak).
    /// </summary>
    public class KWT_MO_Price_Bak
    {
        #region 对象属性
        /// <summary>
        /// 备份批次ID（t_keyword_bak_ctrl.id）
        /// </summary>
        public long Bakctrlid { get; set; }
        /// <summary>
        /// 关键词realid
        /// </summary>
        public long Realid { get; set; }
        /// <summary>
        /// 出价
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// 计划ID
        /// </summary>
        public long Campaignid { get; set; }
        /// <summary>
        /// 单元ID
        /// </summary>
        public long Groupid { get; set; }
        #endregion
    }
}
