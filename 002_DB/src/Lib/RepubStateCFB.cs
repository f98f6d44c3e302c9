namespace DB.Lib
{
    /// <summary>
    /// 标题重发的状态(t_al_pdinfo.repubstate),页面只做转换和显示
    /// </summary>
    public enum RepubStateCFB : int
    {
    }
}
