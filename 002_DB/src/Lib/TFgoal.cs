namespace DB.Lib
{
    /// <summary>
    /// 排名规则的目标(rolegoalid)
    /// </summary>
    public enum TFgoal : int
    {
        minimumPrice
    }
}
