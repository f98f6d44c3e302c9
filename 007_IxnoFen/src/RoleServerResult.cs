using System.Collections.Generic;

namespace IxnoFen
{
    /// <summary>
    /// 云规则服务的回复（JSON）: Result "1" means done, Msg says why not; DataList holds the plans.
    /// </summary>
    public class RoleServerResult
    {
        #region 对象属性
        /// <summary>结果（"1" 成功）</summary>
        public string Result { get; set; }
        /// <summary>说明</summary>
        public string Msg { get; set; }
        /// <summary>计划及其规则</summary>
        public List<ServerRolePlan> DataList { get; set; }
        #endregion
    }
}
