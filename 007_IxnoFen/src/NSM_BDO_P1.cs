using System;

namespace IxnoFen
{
    /// <summary>
    /// A row of t_p1 (key/value settings). For the effect optimisation (m1 = 'xiaoguoyingxiao') M2 is
    /// the account id, M3 the state text, M5 an OptimizeState value and M6 the time it ran.
    /// Filled by ZalvoVex.ConvertHelper, so the names are the table's columns.
    /// </summary>
    public class NSM_BDO_P1
    {
        #region 对象属性
        /// <summary>键</summary>
        public string M1 { get; set; }
        /// <summary>账户ID</summary>
        public string M2 { get; set; }
        /// <summary>优化状况</summary>
        public string M3 { get; set; }
        /// <summary>优化结果（OptimizeState）</summary>
        public int M5 { get; set; }
        /// <summary>优化时间</summary>
        public DateTime M6 { get; set; }
        #endregion
    }
}
