namespace IxnoFen
{
    /// <summary>
    /// 我的词库：关键词。Bcnt, PosState and Pos1 hold the Excel import's columns 竞争强度, 广告状态
    /// and 当前第一位的URL as text.
    /// </summary>
    public class MKW_BDO_KeyWord
    {
        #region 对象属性
        /// <summary>
        /// 关键词ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 关键词
        /// </summary>
        public string Keyword { get; set; }
        /// <summary>
        /// 竞争强度
        /// </summary>
        public string Bcnt { get; set; }
        /// <summary>
        /// 广告状态
        /// </summary>
        public string PosState { get; set; }
        /// <summary>
        /// 当前第一位的URL
        /// </summary>
        public string Pos1 { get; set; }
        #endregion
    }
}
