namespace IxnoFen
{
    /// <summary>
    /// One keyword bid-optimisation row; it checks no ranges, so MinPrice, MaxPrice and NewPrice
    /// are kept exactly as given, even if out of order.
    /// </summary>
    public class NSM_MO_OptimizeList
    {
        /// <summary>
        /// 关键
        /// </summary>
        private string keyword_name;
        /// <summary>
        /// 推广计划
        /// </summary>
        private string cam_name;
        /// <summary>
        /// 推广组
        /// </summary>
        private string group_name;
        /// <summary>
        /// 点击
        /// </summary>
        private int clks_sum;
        /// <summary>
        /// 花费
        /// </summary>
        private double cost_sum;
        /// <summary>
        /// 竞价类型 0不允许参与竞价  1参与购物车竞价 2参与1-5显示位竞价
        /// </summary>
        private int pos_type;
        /// <summary>
        /// 优化目标
        /// </summary>
        private int rolegoal_id;
        /// <summary>
        /// 优化目标名称
        /// </summary>
        private string goal;
        /// <summary>
        /// 最大出价
        /// </summary>
        private double max_price;
        /// <summary>
        /// 最小出价
        /// </summary>
        private double min_price;
        /// <summary>
        /// 建议出价
        /// </summary>
        private double new_price;
        #region 对象属性
        /// <summary>
        /// 关键
        /// </summary>
        public string KeywordAName
        {
            set { this.keyword_name = value; }
            get { return this.keyword_name; }
        }
        /// <summary>
        /// 推广计划
        /// </summary>
        public string CamAName
        {
            set { this.cam_name = value; }
            get { return this.cam_name; }
        }
        /// <summary>
        /// 推广组
        /// </summary>
        public string GroupAName
        {
            set { this.group_name = value; }
            get { return this.group_name; }
        }
        /// <summary>
        /// 点击
        /// </summary>
        public int ClickSum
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
        /// 竞价类型 0不允许参与竞价  1参与购物车竞价 2参与1-5显示位竞价
        /// </summary>
        public int PosType
        {
            // Per the field comment, 0 bars the keyword from bidding, 1 bids for the shopping
            // cart, 2 bids for display positions 1 to 5; other values are not rejected.
            set { this.pos_type = value; }
            get { return this.pos_type; }
        }
        /// <summary>
        /// 优化目标
        /// </summary>
        public int RolegoalId
        {
            // RolegoalId and Goal are set separately, so nothing keeps the name in step with the
            // id.
            set { this.rolegoal_id = value; }
            get { return this.rolegoal_id; }
        }
        /// <summary>
        /// 优化目标名称
        /// </summary>
        public string Goal
        {
            set { this.goal = value; }
            get { return this.goal; }
        }
        /// <summary>
        /// 最大出价
        /// </summary>
        public double MaxPrice
        {
            set { this.max_price = value; }
            get { return this.max_price; }
        }
        /// <summary>
        /// 最小出价
        /// </summary>
        public double MinPrice
        {
            set { this.min_price = value; }
            get { return this.min_price; }
        }
        /// <summary>
        /// 建议出价
        /// </summary>
        public double NewPrice
        {
            // Not clamped to MinPrice and MaxPrice here; any limit must be enforced by whoever
            // fills this row.
            set { this.new_price = value; }
            get { return this.new_price; }
        }
        #endregion
    }
}
