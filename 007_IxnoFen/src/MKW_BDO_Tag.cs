using System.Collections.Generic;

namespace IxnoFen
{
    /// <summary>
    /// 我的词库：标签（表 t_MyKeyWord_Tag）。A plain holder; KeyWord is filled only where the caller
    /// reads the tag's keywords as well, otherwise it stays null.
    /// </summary>
    public class MKW_BDO_Tag
    {
        #region 对象属性
        /// <summary>
        /// 标签ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 标签名
        /// </summary>
        public string TagName { get; set; }
        /// <summary>
        /// 创建时间（yyyy-MM-dd HH:mm:ss）
        /// </summary>
        public string CreateTime { get; set; }
        /// <summary>
        /// 标签下的关键词
        /// </summary>
        public IList<MKW_BDO_KeyWord> KeyWord { get; set; }
        #endregion
    }
}
