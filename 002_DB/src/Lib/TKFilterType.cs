namespace DB.Lib
{
    /// <summary>
    /// 过滤条件类型(t_tf_filtertype)
    /// </summary>
    public class TKFilterType
    {
        public int id;
        /// <summary>
        /// 对应的列名
        /// </summary>
        public string values;
        public string name;
    }
}
