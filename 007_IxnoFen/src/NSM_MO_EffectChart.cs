using System;


namespace IxnoFen
{
    /// <summary>
    /// One chart point per account and date; nothing here ties it to other points, so callers must
    /// keep account and date pairs unique themselves.
    /// </summary>
    public class NSM_MO_EffectChart
    {
        /// <summary>
        /// 账户可见范围ID
        /// </summary>
        private int account_id;
        /// <summary>
        /// 展现
        /// </summary>
        private int imps;
        /// <summary>
        /// 花费
        /// </summary>
        private double cost;
        /// <summary>
        /// 点击
        /// </summary>
        private int clks;
        /// <summary>
        /// 统计时间
        /// </summary>
        private DateTime dt;
        /// <summary>
        /// 平均每次点击花费=花费/点击
        /// </summary>
        private string cpc_average;


        #region 对象属性

        /// <summary>
        /// 账户可见范围ID
        /// </summary>
        public int AccountId
        {
            set { this.account_id = value; }
            get { return this.account_id; }
        }
        /// <summary>
        /// 展现
        /// </summary>
        public int Imps
        {
            set { this.imps = value; }
            get { return this.imps; }
        }
        /// <summary>
        /// 花费
        /// </summary>
        public double Cost
        {
            set { this.cost = value; }
            get { return this.cost; }
        }
        /// <summary>
        /// 点击
        /// </summary>
        public int Clks
        {
            set { this.clks = value; }
            get { return this.clks; }
        }
        /// <summary>
        /// 统计时间
        /// </summary>
        public DateTime Dt
        {
            // DateTime defaults to DateTime.MinValue when never set, which would plot as a bogus
            // earliest point.
            set { this.dt = value; }
            get { return this.dt; }
        }
        /// <summary>
        /// 平均每次点击花费=花费/点击
        /// </summary>
        public string CPCAverage
        {
            // Held as text, unlike Cost, so sorting or summing it needs parsing back to a number.
            set { this.cpc_average = value; }
            get { return this.cpc_average; }
        }
        #endregion
    }  
}
