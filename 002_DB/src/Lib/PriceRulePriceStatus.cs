/*
 * Neither member sets a value, so unchanged is 0 and strategystop is 1.
 */
namespace DB.Lib
{
    /// <summary>
    /// 调价记录的状态(state)
    /// </summary>
    public enum PriceRulePriceStatus : int
    {
        unchanged,
        strategystop
    }
}
