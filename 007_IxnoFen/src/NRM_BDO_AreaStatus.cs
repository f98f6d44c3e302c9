namespace IxnoFen
{
    /// <summary>
    /// 地域链接状态（表 t_area_status）：the last open/close order sent for an account's plans in an
    /// area. Filled by ZalvoVex.ConvertHelper, so the names are the table's columns.
    /// </summary>
    public class NRM_BDO_AreaStatus
    {
        #region 对象属性
        /// <summary>账户ID</summary>
        public int AccountId { get; set; }
        /// <summary>地域ID</summary>
        public int AreaId { get; set; }
        /// <summary>最后状态（1 开启，0 关闭）</summary>
        public int LastStatus { get; set; }
        #endregion
    }
}
