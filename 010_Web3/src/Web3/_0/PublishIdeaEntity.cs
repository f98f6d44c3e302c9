/*
 * Carries one idea's values into TaskDal.InssTask, which binds every property to an insert
 * parameter. Nothing here checks or defaults them, so unset strings stay null.
 */
namespace Web3._0
{
    /// <summary>
    /// 发布创意任务中的一条创意（t_task_idea）
    /// </summary>
    public class PublishIdeaEntity
    {
        public int TaskId { get; set; }
        public int AccountId { get; set; }
        public int RealcampaignId { get; set; }
        public int RealgroupId { get; set; }
        public string Title { get; set; }
        public string Desc1 { get; set; }
        public string Desc2 { get; set; }
        public string ShowUrl { get; set; }
        public string DesUrl { get; set; }
    }
}
