/*
 * Maps each of five report object types to the name of the database table that holds its cost
 * figures, so callers can query the right table.
 */
using DB.Lib;
namespace DB.BU.Report
{
    public static  class  DBgetTableName
    {
        /// <summary>
        /// 获得成本的表名
        /// </summary>
        /// <param name="accountid"></param>
        /// <param name="objtype"></param>
        /// <returns></returns>
        public static string GetCostTable(int accountid, TKObjType objtype)
        {
            switch (objtype)
            {
                case TKObjType.Account:
                    return "t_account_cost_daily";
                case TKObjType.Plan:
                    return "t_campaign_cost_daily";
                case TKObjType.Unit:
                    return "t_cost_group";

                case TKObjType.Idea:
                    return "t_cost_idea";
                case TKObjType.Keyword:
                    return "t_cost_keyword";
                // Any other object type falls through to the null return below, so callers must
                // handle a missing table name.
                default:
                    break;
            }
            return null;
        }
    }
}
