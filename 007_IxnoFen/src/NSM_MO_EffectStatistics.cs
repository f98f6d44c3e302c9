namespace IxnoFen
{
    /// <summary>
    /// Plain holder of summed report figures; it computes nothing, so the string fields keep
    /// whatever text the caller formatted and stay null until set.
    /// </summary>
    public class NSM_MO_EffectStatistics
    {
        /// <summary>
        /// 展现
        /// </summary>
        private int imps_sum;
        /// <summary>
        /// 点击
        /// </summary>
        private int clks_sum;
        /// <summary>
        /// 花费
        /// </summary>
        private double cost_sum;
        /// <summary>
        /// 展现占总消费占比
        /// </summary>
        private string imps_percent;
        /// <summary>
        /// 点击占总消费占比
        /// </summary>
        private string clks_percent;
        /// <summary>
        /// 点击率%（=点击/展现）
        /// </summary>
        private string click_rate;
        /// <summary>
        /// 点击率占比
        /// </summary>
        private string click_rate_percent;
        /// <summary>
        /// 平均每次点击花费=花费/点击
        /// </summary>
        private string cpc_average;


        #region 对象属性

        /// <summary>
        /// 展现
        /// </summary>
        public int ImpsSum
        {
            set { this.imps_sum = value; }
            get { return this.imps_sum; }
        }
        /// <summary>
        /// 点击
        /// </summary>
        public int ClksSum
        {
            set { this.clks_sum = value; }
            get { return this.clks_sum; }
        }
        /// <summary>
        /// 花费
        /// </summary>
        public double CostSum
        {
            set { this.cost_sum = value; }
            get { return this.cost_sum; }
        }
        /// <summary>
        /// 展现占总消费占比
        /// </summary>
        public string ImpsPercent
        {
            set { this.imps_percent = value; }
            get { return this.imps_percent; }
        }
        /// <summary>
        /// 点击占总消费占比
        /// </summary>
        public string ClksPercent
        {
            set { this.clks_percent = value; }
            get { return this.clks_percent; }
        }
        /// <summary>
        /// 点击率%（=点击/展现）
        /// </summary>
        public string ClickRate
        {
            // Click rate is clicks divided by impressions, e.g. 30 clicks over 1200 impressions
            // gives 2.5%; the caller must guard zero impressions before formatting.
            set { this.click_rate = value; }
            get { return this.click_rate; }
        }
        /// <summary>
        /// 点击率占比
        /// </summary>
        public string ClickRatePercent
        {
            set { this.click_rate_percent = value; }
            get { return this.click_rate_percent; }
        }
        /// <summary>
        /// 平均每次点击花费=花费/点击
        /// </summary>
        public string CPCAverage
        {
            // Average cost per click is cost divided by clicks, e.g. 45.0 over 30 clicks gives
            // 1.5; with zero clicks the caller decides what text to store.
            set { this.cpc_average = value; }
            get { return this.cpc_average; }
        }
        #endregion
    }  
}
