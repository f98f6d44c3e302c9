namespace DB.Lib
{
    /// <summary>
    /// 关键词当前排名的位置类型(postype),页面只做转换和显示
    /// </summary>
    public enum TFCurPosType : int
    {
    }
}
