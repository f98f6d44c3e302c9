namespace IxnoFen
{
    /// <summary>
    /// 任务（表 t_task）: a job queued for the PC client, which carries it out and sets State.
    /// Filled by ZalvoVex.ConvertHelper, so the names are the table's columns.
    /// </summary>
    public class NSM_BDO_Task
    {
        #region 对象属性
        /// <summary>任务ID</summary>
        public int Id { get; set; }
        /// <summary>任务类型</summary>
        public int TaskType { get; set; }
        /// <summary>任务内容</summary>
        public string TaskContent { get; set; }
        /// <summary>状态（0 等待PC端执行，3 完成）</summary>
        public int State { get; set; }
        /// <summary>状态说明</summary>
        public string StateStr { get; set; }
        /// <summary>媒体（搜索引擎）ID</summary>
        public int MediaId { get; set; }
        #endregion
    }
}
