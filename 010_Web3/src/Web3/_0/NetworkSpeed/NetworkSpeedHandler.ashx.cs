/*
 * Serves posted AJAX requests for network speed data and picks a branch from the integer form
 * field "type". Type 0 writes the stored speed result for an account. Type 1 first makes sure a
 * custom-URL task exists for the posted guid, creating one through AddCustomTask if needed. It
 * then writes that guid's custom result. Each branch makes its own NRM_BO_NetWorkSpeed, and the
 * posted form is kept in a field for the length of one request.
 */
using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.Services;
using SydeRa;
using IxnoFen;

namespace Web3._0.NetworkSpeed
{
    /// <summary>
    /// NetworkSpeedAjax 的摘要说明
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class NetworkSpeedAjax : IHttpHandler
    {
        /// <summary>
        /// Set from Request.Form at the start of ProcessRequest and read only inside that call.
        /// </summary>
        private NameValueCollection nv;
        private Guid ag;

        public Guid TaskId
        {
            get { return ag; }
            set { ag = value; }
        }
        /// <summary>
        /// 自定义的json
        /// </summary>
        private string customData = "[]";
        /// <summary>
        /// 自定义的json
        /// </summary>
        public string CustomData
        {
            // Starts as "[]" and is replaced in a type-1 request by GetCustomSpeedResult before it
            // is written out.
            get { return customData; }
            set { customData = value; }
        }

        /// <summary>
        /// 返回文本
        /// </summary>
        /// <param name="context"></param>
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            this.nv = context.Request.Form;
            // Convert.ToInt32 turns a missing field (null) into 0, so a post without "type" takes
            // the account branch. Non-numeric text throws FormatException.
            int type = Convert.ToInt32(nv["type"]);
            
            SydeRa.NRM_BO_NetWorkSpeed blo = new NRM_BO_NetWorkSpeed();
            // The two branches are separate ifs. Any type other than 0 or 1 writes nothing and
            // leaves the response empty.
            if (type == 0)
            {
                int accountId = Convert.ToInt32(nv["accountId"]);
                string result = blo.GetSpeedResult(accountId);
                string test =
                   "[{ cha: 'BEJ', name: '北京',delay:'0.11',speed:'1.1', areaid:'1',des: '<br/>2个活动点' },{ cha: 'TAJ', name: '天津',delay:'0.22',speed:'0.5',areaid:'2',des: '<br/>无活动点' }]";
                // The business object's string is written unchanged as the text/plain body.
                System.Web.HttpContext.Current.Response.Write(result);
            }
            if (type == 1)
            {
                // The url field must be posted, because ToString on a missing field throws before
                // the guid is read.
                string url = nv["url"].ToString();
                // A missing guid becomes "", so the calls below always get a string and never
                // null.
                string str_guid = nv["guid"] == null ? "" : nv["guid"];
                //先在数据中查询改任务是否存在，如果不存在就新建任务
                if (!string.IsNullOrEmpty(url))
                {
                    // A task is added only when url is non-empty and no task matches the guid. For
                    // example, guid "g1" and url "u1" give the content "taskid=g1;url=u1;".
                    if (!blo.JudgeTaskByContent(str_guid))
                        AddCustomTask(String.Format("taskid={0};url={1};", str_guid.ToString(), url));
                }
                // Results are read even when url is empty, so a request that sends only the guid
                // just reads what is already stored.
                CustomData = blo.GetCustomSpeedResult(str_guid);
                System.Web.HttpContext.Current.Response.Write(CustomData);
            }
        }
        /// <summary>
        /// 新增临时任务
        /// </summary>
        /// <param name="taskContent"></param>
        /// <returns></returns>
        public bool AddCustomTask(string taskContent)
        {
            // Builds a task with state 0 and a fixed media id and returns AddTask's bool.
            // ProcessRequest ignores that return value.
            NSM_BDO_Task task = new NSM_BDO_Task();
            //任务类型。自定义URL为11
            task.TaskType = 11;
            task.TaskContent = taskContent;
            task.State = 0;
            task.MediaId = 132;
            SydeRa.NRM_BO_NetWorkSpeed blo = new NRM_BO_NetWorkSpeed();
            return blo.AddTask(task);
        }

        public bool IsReusable
        {
            get
            {
                // Returning false tells ASP.NET not to reuse this instance for another request, so
                // nv and customData are never shared between requests.
                return false;
            }
        }
    }
}
