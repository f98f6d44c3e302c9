namespace IxnoFen
{
    /// <summary>
    /// 推广计划（表 t_campaign）. Every property goes to ZalvoVex.JsonHelper, which fails on a null, so the
    /// text ones start as ""; RealId is text because ConvertHelper fills no Int64. Filled by
    /// ZalvoVex.ConvertHelper, so the names are the table's columns.
    /// </summary>
    public class NRM_BDO_Campaign
    {
        #region 对象属性
        /// <summary>ID</summary>
        public int Id { get; set; }
        /// <summary>计划realid</summary>
        public string RealId { get; set; } = "";
        /// <summary>账户ID</summary>
        public int AccountId { get; set; }
        /// <summary>计划名</summary>
        public string Aname { get; set; } = "";
        /// <summary>开始日期</summary>
        public string StartDate { get; set; } = "";
        /// <summary>是否有结束日期</summary>
        public int HasendDate { get; set; }
        /// <summary>结束日期</summary>
        public string EndDate { get; set; } = "";
        /// <summary>推广地域（逗号分隔）</summary>
        public string Region { get; set; } = "";
        /// <summary>是否投放网络</summary>
        public int HasnetWork { get; set; }
        /// <summary>搜索网络</summary>
        public int NetworkSearch { get; set; }
        /// <summary>合作网络</summary>
        public int NetworkCop { get; set; }
        /// <summary>内容网络</summary>
        public int NetworkContent { get; set; }
        /// <summary>是否有预算</summary>
        public int HasBudget { get; set; }
        /// <summary>预算</summary>
        public double Budget { get; set; }
        /// <summary>自动出价</summary>
        public int AutoPrice { get; set; }
        /// <summary>自动出价上限</summary>
        public double AutoPriceMax { get; set; }
        /// <summary>期望</summary>
        public string Expectation { get; set; } = "";
        /// <summary>加速</summary>
        public int SpeedUp { get; set; }
        /// <summary>投放时段</summary>
        public string ShowTime { get; set; } = "";
        /// <summary>轮显</summary>
        public int ShowTurn { get; set; }
        /// <summary>展现方式</summary>
        public int ShowType { get; set; }
        /// <summary>排除网址</summary>
        public string ExcludeUrls { get; set; } = "";
        /// <summary>否定关键词</summary>
        public string ExcludeKeyword { get; set; } = "";
        /// <summary>暂停（2 暂停）</summary>
        public int Pause { get; set; }
        /// <summary>状态</summary>
        public string Status { get; set; } = "";
        /// <summary>标记</summary>
        public string Mark { get; set; } = "";
        /// <summary>发布</summary>
        public int Publish { get; set; }
        /// <summary>下载请求</summary>
        public int ReqFlag { get; set; }
        /// <summary>请求说明</summary>
        public string ReqStr { get; set; } = "";
        /// <summary>点击</summary>
        public int Clicks { get; set; }
        /// <summary>花费</summary>
        public double Cost { get; set; }
        /// <summary>平均点击价格</summary>
        public double Cpc { get; set; }
        /// <summary>下载地域</summary>
        public int DownAreaId { get; set; }
        /// <summary>请求时间</summary>
        public string ReqTime { get; set; } = "";
        /// <summary>M1</summary>
        public string M1 { get; set; } = "";
        /// <summary>M2</summary>
        public string M2 { get; set; } = "";
        /// <summary>M3</summary>
        public string M3 { get; set; } = "";
        /// <summary>设备类型</summary>
        public int MachineType { get; set; }
        #endregion
    }
}
