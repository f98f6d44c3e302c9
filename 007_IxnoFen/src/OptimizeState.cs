using System.ComponentModel;

namespace IxnoFen
{
    /// <summary>
    /// 效果优化的结果，存于 t_p1.m5；页面通过 Description 显示名称。
    /// </summary>
    public enum OptimizeState
    {
        [Description("优化成功")]
        Succeed = 1,
        [Description("优化失败")]
        Failed = 2,
    }
}
