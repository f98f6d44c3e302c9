namespace IxnoFen
{
    /// <summary>
    /// 我的词库：关键词与标签的关系（表 t_MyKeyWord_KeyWordTag）。
    /// </summary>
    public class MKW_BDO_keywordtag
    {
        #region 对象属性
        /// <summary>
        /// 关键词ID
        /// </summary>
        public int kid { get; set; }
        /// <summary>
        /// 标签ID（t_MyKeyWord_Tag.ID）
        /// </summary>
        public int tid { get; set; }
        #endregion
    }
}
