namespace IxnoFen
{
    /// <summary>
    /// 网速测试控制（表 t_test_speed, one row per account). StartTime stays text: it is written back
    /// into SQL as stored. Filled by ZalvoVex.ConvertHelper, so the names are the table's columns.
    /// </summary>
    public class NSM_BDO_TestSpeed
    {
        #region 对象属性
        /// <summary>监控状态</summary>
        public TestSpeedStatus Status { get; set; }
        /// <summary>测试开始时间</summary>
        public string StartTime { get; set; }
        /// <summary>提示</summary>
        public int Prompt { get; set; }
        /// <summary>是否已处理</summary>
        public int IsDealWith { get; set; }
        /// <summary>网站状态</summary>
        public int WebStatus { get; set; }
        /// <summary>客户端状态</summary>
        public int ClientStatus { get; set; }
        /// <summary>原因</summary>
        public string Cause { get; set; }
        /// <summary>推广链接（PC端取得的ini地址）</summary>
        public string Url { get; set; }
        #endregion
    }
}
