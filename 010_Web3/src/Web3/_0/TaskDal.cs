/*
 * Reads and writes type-3 tasks and their ideas in MySQL through GetDataMySQL. GetTaskInit,
 * GetAtState and GetSucState first turn key into a task id through GetTaskid, which gives 0 when
 * the key is not such a task. GetAtState sets state to 0 and clears statestr, while GetTaskInfo
 * and GetSucState read those columns back. Queries are built as text: where strings go in as given
 * and ids are parsed first. The insert, delete and update bind parameters instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DataDB;
using DB.BU;
using DB.Common;

namespace Web3._0
{
    /// <summary>
    /// 发布创意任务（t_task.tasktype=3）的数据访问：任务的创意列表在 t_task_idea，
    /// 任务键（key）就是 t_task.id，由客户端执行任务并回写 t_task.state/statestr。
    /// </summary>
    public class TaskDal
    {
        /// <summary>
        /// 最新一条符合条件的任务："id|state|statestr"，没有任务时返回 "false"
        /// </summary>
        public string GetTaskInfo(string where)
        {
            // where goes in as raw SQL, so it must be a complete condition. The highest id wins:
            // if ids 7 and 9 match, the result is "9|state|statestr".
            DataSet ds = GetDataMySQL.GetDataSet("select id,state,statestr from t_task where " + where + " order by id desc limit 1");
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return "false";
            DataRow dr = ds.Tables[0].Rows[0];
            return dr["id"] + "|" + dr["state"] + "|" + dr["statestr"];
        }

        /// <summary>
        /// 地域列表（id, aname）
        /// </summary>
        public DataSet GetArea()
        {
            return DBkeyword.getALlProvince();
        }

        /// <summary>
        /// 账户的推广网址
        /// </summary>
        public string GetAccUrl(string aid)
        {
            // A non-numeric aid makes int.Parse throw before any query runs. An unknown account
            // gives an empty string.
            DataSet ds = GetDataMySQL.GetDataSet("select url from t_account where id=" + int.Parse(aid));
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return "";
            return ds.Tables[0].Rows[0]["url"].ToString();
        }

        /// <summary>
        /// 任务键对应的发布创意任务id，没有时返回0
        /// </summary>
        public int GetTaskid(string key)
        {
            // A non-numeric key throws. A numeric key that is not a task with tasktype 3 returns
            // 0, and the callers below still use that 0 as the task id.
            DataSet ds = GetDataMySQL.GetDataSet("select id from t_task where tasktype=3 and id=" + int.Parse(key));
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return 0;
            return Convert.ToInt32(ds.Tables[0].Rows[0]["id"]);
        }

        /// <summary>
        /// 任务的创意列表（id,title,showurl,des1,des2,mid,postype,pos,areaid），top为0时全部
        /// </summary>
        public DataSet GetTaskIdeaList(int top, string where)
        {
            string sql = "select id,title,showurl,des1,des2,mid,postype,pos,areaid from t_task_idea where " + where + " order by id";
            // Only a positive top adds a limit, so 0 or a negative value returns every matching
            // row in id order.
            if (top > 0)
                sql += " limit " + top;
            return GetDataMySQL.GetDataSet(sql);
        }

        /// <summary>
        /// 删除任务中的一条创意，timingType 返回任务当前的状态
        /// </summary>
        public bool GetTaskInit(string key, string eid, string aid, string accid, string deviceType, out int timingType)
        {
            int taskid = GetTaskid(key);
            List<ParamInfo> param = new List<ParamInfo>();
            param.Add(new ParamInfo { myname = "@id", mytype = DbType.Int32, value = int.Parse(eid) });
            param.Add(new ParamInfo { myname = "@taskid", mytype = DbType.Int32, value = taskid });
            // The delete matches both id and taskid, so an eid from another task deletes nothing.
            // A non-numeric eid throws before the delete runs.
            int n = GetDataMySQL.ExecNoQ("delete from t_task_idea where id=@id and taskid=@taskid", param);
            // This is read after the delete. GetState returns 0 when the task row is missing,
            // which is the same value GetAtState writes.
            timingType = GetState(taskid);
            return n > 0;
        }

        /// <summary>
        /// 推广计划（fl=0，key为账户id）或推广单元（key为计划id）列表（id,realid,aname）
        /// </summary>
        public DataSet GetListData(string key, int fl, string combo)
        {
            // When fl is 0, it lists campaigns for an account id parsed as int. Any other fl lists
            // groups for a campaign id parsed as long. Both lists are sorted by aname.
            if (fl == 0)
                return GetDataMySQL.GetDataSet("select id,realid,aname from t_campaign where accountid=" + int.Parse(key) + " order by aname");
            return GetDataMySQL.GetDataSet("select id,realid,aname from t_group where campaignid=" + long.Parse(key) + " order by aname");
        }

        /// <summary>
        /// 向任务添加一条创意，返回插入的行数
        /// </summary>
        public int InssTask(PublishIdeaEntity entity)
        {
            List<ParamInfo> param = new List<ParamInfo>();
            param.Add(new ParamInfo { myname = "@taskid", mytype = DbType.Int32, value = entity.TaskId });
            param.Add(new ParamInfo { myname = "@accountid", mytype = DbType.Int32, value = entity.AccountId });
            param.Add(new ParamInfo { myname = "@realcampaignid", mytype = DbType.Int64, value = entity.RealcampaignId });
            param.Add(new ParamInfo { myname = "@realgroupid", mytype = DbType.Int64, value = entity.RealgroupId });
            param.Add(new ParamInfo { myname = "@title", mytype = DbType.String, value = entity.Title });
            param.Add(new ParamInfo { myname = "@des1", mytype = DbType.String, value = entity.Desc1 });
            param.Add(new ParamInfo { myname = "@des2", mytype = DbType.String, value = entity.Desc2 });
            param.Add(new ParamInfo { myname = "@showurl", mytype = DbType.String, value = entity.ShowUrl });
            param.Add(new ParamInfo { myname = "@desurl", mytype = DbType.String, value = entity.DesUrl });
            // Returns the affected-row count from ExecNoQ. TaskId is stored as given and is not
            // checked against t_task here.
            return GetDataMySQL.ExecNoQ("insert into t_task_idea(taskid,accountid,realcampaignid,realgroupid,title,des1,des2,showurl,desurl) values(@taskid,@accountid,@realcampaignid,@realgroupid,@title,@des1,@des2,@showurl,@desurl)", param);
        }

        /// <summary>
        /// 把任务改为待执行（state=0），返回 "true"/"false"
        /// </summary>
        public string GetAtState(string key)
        {
            List<ParamInfo> param = new List<ParamInfo>();
            param.Add(new ParamInfo { myname = "@id", mytype = DbType.Int32, value = GetTaskid(key) });
            // The result is "true" only when ExecNoQ reports at least one changed row.
            return GetDataMySQL.ExecNoQ("update t_task set state=0,statestr='' where id=@id", param) > 0 ? "true" : "false";
        }

        /// <summary>
        /// 任务执行后的状态："state|statestr"
        /// </summary>
        public string GetSucState(string key)
        {
            // Unlike GetTaskInfo, this looks up by task key and returns "false" when the row is
            // missing.
            DataSet ds = GetDataMySQL.GetDataSet("select state,statestr from t_task where id=" + GetTaskid(key));
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return "false";
            return ds.Tables[0].Rows[0]["state"] + "|" + ds.Tables[0].Rows[0]["statestr"];
        }

        private int GetState(int taskid)
        {
            DataSet ds = GetDataMySQL.GetDataSet("select state from t_task where id=" + taskid);
            // A missing task row gives 0 here, so the caller of GetTaskInit cannot tell it apart
            // from state 0.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return 0;
            return Convert.ToInt32(ds.Tables[0].Rows[0]["state"]);
        }
    }
}
