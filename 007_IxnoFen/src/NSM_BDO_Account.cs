namespace IxnoFen
{
    /// <summary>
    /// 账户（表 t_account）, the columns the network-speed monitor selects it by.
    /// Filled by ZalvoVex.ConvertHelper, so the names are the table's columns.
    /// </summary>
    public class NSM_BDO_Account
    {
        #region 对象属性
        /// <summary>账户ID</summary>
        public int Id { get; set; }
        /// <summary>账户名</summary>
        public string UserName { get; set; }
        /// <summary>推广地域（t_jj_downloadname.id，逗号分隔）</summary>
        public string Region { get; set; }
        #endregion
    }
}
