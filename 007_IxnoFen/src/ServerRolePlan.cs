namespace IxnoFen
{
    /// <summary>
    /// A plan in a cloud rule backup request or reply: its realid, and in the reply its rules
    /// (base64 of a zip holding the plan's t_tf_Role JSON).
    /// </summary>
    public class ServerRolePlan
    {
        #region 对象属性
        /// <summary>计划realid</summary>
        public string planid { get; set; }
        /// <summary>规则（base64 zip）</summary>
        public string Rolestr { get; set; }
        #endregion
    }
}
