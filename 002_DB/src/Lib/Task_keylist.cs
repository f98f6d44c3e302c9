/*
 * One row of a task's keyword list, held as plain public fields; the type carries no logic or
 * validation.
 */
namespace DB.Lib
{
    /// <summary>
    /// 任务的关键词清单(t_task_keylist)
    /// </summary>
    public class Task_keylist
    {
        public int taskid;
        public long keyid;
        public string keyword;
        public int accountid;
        public long keyrealid;
        public long realcampid;
        public long groupid;
        public int downareaid;
        public int mediaid;
    }
}
