/*
 * Report types: one row of six double metrics for a day or week, and enums for time grain, sort
 * field, sort direction and report metric. The first three enums take implicit values from 0 in
 * declared order, so reordering members changes their numbers; SEMComReportField runs explicitly
 * from 1 to 6.
 */
namespace DB.Lib
{
    /// <summary>
    /// 某一天(周)的推广数据
    /// </summary>
    public class SEMEffDataModle
    {
        public double imps;
        public double clicks;
        public double cost;
        public double cpc;
        public double ctr;
        public double pos;
    }

    /// <summary>
    /// 报表时间粒度
    /// </summary>
    public enum SEMTimeType
    {
        daily,
        weekly
    }

    /// <summary>
    /// 效果报表排序字段
    /// </summary>
    public enum SEMSortFeild
    {
        展示次数,
        总费用,
        点击次数,
        访问数,
        每次访问页数,
        平均网站停留时间,
        新访问次数百分比,
        跳出率,
        点击率,
        平均每次点击费用
    }

    /// <summary>
    /// 排序方向
    /// </summary>
    public enum SEMSortType
    {
        升序,
        降序
    }

    /// <summary>
    /// 推广报表指标,值同Function.GetTargetValue/GetTargetName(int)
    /// </summary>
    public enum SEMComReportField
    {
        点击量 = 1,
        平均CPC = 2,
        花费 = 3,
        平均CTR = 4,
        平均排名 = 5,
        展示量 = 6
    }
}
