namespace DB.Lib
{
    /// <summary>
    /// 关键词当前排名的位置类型(postype):0 至 2 为左侧,3 为右侧
    /// </summary>
    public enum TFCurPosType : int
    {
        左 = 0,
        右 = 3
    }
}
