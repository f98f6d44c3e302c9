/*
 * Download state codes: 0 finished, 1 downloading, 2 failed.
 */
namespace DB.Common
{
    /// <summary> 
    /// 下载状态 
    /// </summary> 
    public enum downLoadStatus
    {
        下载完成 = 0,
        下载中 = 1,
        下载失败 = 2 
    }
}
