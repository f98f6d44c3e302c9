/*
 * Answers a family of GET requests for advertising tasks, writing plain text straight to the
 * response. Page_Load reads the "task" and "tp" query values, and SwitchType maps the numeric tp
 * to one handler that uses "task" as its key. All data work goes through the shared TaskDal
 * instance. Most handlers catch every exception and return "false" or an empty string, so callers
 * must treat those values as failure. The list methods build single-quoted, JSON-like text by
 * string concatenation.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DB.Common;
using DB.BU;

namespace Web3._0
{
    public class doget : System.Web.UI.Page
    {
        /// <summary>
        /// One data-access object per page instance, shared by every handler.
        /// </summary>
        protected TaskDal td = new TaskDal();

        private string key = string.Empty;
        private string tp = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Both values are required. Trim on a missing query value raises
            // NullReferenceException before any handler runs.
            key = Request.QueryString["task"].Trim();
            tp = Request.QueryString["tp"].Trim();

            SwitchType(tp);
        }

        protected void SwitchType(string type)
        {
            // A non-numeric tp throws FormatException. A number with no matching case writes
            // nothing.
            switch (int.Parse(type))
            {
                case 0:
                    string str = GetStatueInfo(key);
                    Response.Write(str);
                    break;

                case 1:                 //显示
                    string strs = Getinfo(key);
                    Response.Write(strs);
                    break;

                case 2:                 //删除
                    DelIns(key);
                    break;

                case 3:                 //目标加载地域
                    // Case 3 also needs the "fl" query value, which GetUnitData parses as an
                    // integer.
                    string typects = Request.QueryString["fl"].Trim();
                    Response.Write(GetUnitData(key,typects));
                    break;

                case 4:                 //添加创意
                    string stri =InsertT_IData(key);
                    Response.Write(stri);
                    break;

                case 5:
                    Response.Write(GetAlterState(key));   //5:修改状态,6:获取修改的状态
                    break;

                case 6:
                    Response.Write(GetAlterSucState(key));
                    break;
            }
        }

        /// <summary>
        /// ////////显示
        /// </summary>
        protected string Getinfo(string key)
        {
            // Returns the type-3 task info, "|", then the task list for key. Any failure gives an
            // empty string.
            string strReturn = string.Empty;
            try
            {
                strReturn = td.GetTaskInfo("tasktype = 3");
                strReturn = strReturn + "|" + GetTaskList(key);
              
              
            }
            catch (Exception e)
            {
                strReturn = string.Empty;
             
            }
            return strReturn;
        }

        /// <summary>
        /// Builds "{'root':[...]}" with one id/name object per area row. The trailing comma left by
        /// the loop is cut off with Substring.
        /// </summary>
        protected string GetAreaStr()
        {
            DataSet ds = td.GetArea();
            string retstr = "{'root':[";
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                retstr += "{'id':'" + dr["id"].ToString() + "','name':'" + dr["aname"].ToString().Trim() + "'},";
            }
            retstr = retstr.Substring(0, retstr.Length - 1);
            retstr += "]}";
            return retstr;
        }


        protected string GetStatueInfo(string key)
        {
            string strReturn = "false";
            string aid = string.Empty;
            // The "curr" query value identifies the account whose URL is sent back in both the
            // success and the failure answer.
            aid = this.Page.Request.QueryString["curr"].ToString().Trim();
            try
            {
                strReturn = td.GetTaskInfo("tasktype =3");
                // The first "|" field of the task info serves as the key for the task list,
                // instead of the request's task value.
                string[] arr = strReturn.Split(new char[]{'|'});
                strReturn = strReturn + "|" + GetTaskList(arr[0]) + "|" + Server.UrlEncode(td.GetAccUrl(aid))+"|"+GetAreaStr();
            }
            catch (Exception e)
            {
                // The failure answer still carries the account URL and the area list, so the page
                // can build its controls without a task.
                strReturn = "false|" + Server.UrlEncode(td.GetAccUrl(aid)) + "|" + GetAreaStr();
               
            }
            return strReturn;
        }

        /// <summary>
        /// Returns "false" when the task has no idea rows or when any step throws. Otherwise it
        /// returns one object per row.
        /// </summary>
        protected string GetTaskList(string key)
        {
            string retstr = "false";
            try
            {
                int taskid = td.GetTaskid(key);
                DataSet dataSet = td.GetTaskIdeaList(0, "taskid=" + taskid);
               

                // The throw lands in the catch below, so an empty list yields the "false" default.
                if (dataSet.Tables[0].Rows.Count==0)
                    throw new Exception("无任务列表");


                retstr = "{'root':[";
                DataTable tablesub = new DataTable();
                foreach (DataRow dr in dataSet.Tables[0].Rows)
                {
                    // des1 and des2 are joined by "$$$$" into one desc field. An area named "全国"
                    // is relabelled "当前地域".
                    retstr += "{'id':'" + dr["id"].ToString().Trim() + "','title':'" + EscapeLiteral(dr["title"].ToString().Trim()) + "','url':'" + EscapeLiteral(dr["showurl"].ToString().Trim()) + "','desc':'" + EscapeLiteral(dr["des1"].ToString().Trim()) + "$$$$" + EscapeLiteral(dr["des2"].ToString().Trim()) + "','engine':'" + dr["mid"].ToString().Trim() + "','postype':'" + dr["postype"].ToString().Trim() + "','pos':'" + dr["pos"].ToString().Trim() + "','areaid':'"+dr["areaid"].ToString().Trim().Replace("全国","当前地域")+"'},";
                }
                retstr = retstr.Substring(0, retstr.Length - 1);
                retstr += "]}";
            }
            catch (Exception e)
            {
            }

            return retstr;            
        }


        /// <summary>
        /// Makes text safe inside a single-quoted script string. Backslashes are doubled first so
        /// the escapes added later are not doubled again; for example a'b becomes a\'b.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            // "<" becomes "\x3C" so a value cannot form a closing script tag in the page.
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n").Replace("<", "\\x3C");
        }

        /// <summary>
        /// 删除单一记录，并获取基本信息
        /// </summary>
        protected void DelIns(string key)
        {
            string eid = string.Empty;
            string aid = string.Empty;
            string accid = string.Empty;
            string deviceType = string.Empty;
            // eid, aid, accid and deviceType must all be present, or Trim throws.
            eid = this.Page.Request.QueryString["eid"].ToString().Trim();
            aid = this.Page.Request.QueryString["aid"].ToString().Trim();
            accid = this.Page.Request.QueryString["accid"].ToString().Trim();
            deviceType = this.Page.Request.QueryString["deviceType"].ToString().Trim();

            int timingType = 0;
            // timingType is filled by GetTaskInit and sent back as the middle field of the answer.
            bool isSuc = td.GetTaskInit(key, eid, aid, accid, deviceType,out timingType);

            // The answer is the task list, timingType and the type-3 task info, separated by "|".
            string retstr = GetTaskList(key) + "|" + timingType + "|" + td.GetTaskInfo("tasktype =3");
            
            Response.Write(retstr);
        }

        /// <summary>
        /// 获取指定单一列表数据
        /// </summary>
        protected string GetUnitData(string key,string fl)
        {
            // Returns "{root:[...]}" with one entry per row, or "false" if anything throws.
            string retstr = "false";
            string combo = string.Empty;

            string taid = string.Empty;
            try
            {
                retstr = "{root:[";
                // fl chooses the list type and is passed with an empty combo string.
                DataSet data = td.GetListData(key, int.Parse(fl), combo);
               
                foreach (DataRow dr in data.Tables[0].Rows)
                {
                    // The id field packs id and realid as "id;realid". Double quotes are stripped
                    // from the name so it cannot end the quoted text early.
                    retstr += "{id:\""+dr["id"].ToString().Trim()+";"+dr["realid"].ToString().Trim()+"\",text:\"" + dr["aname"].ToString().Trim().Replace("\"", "").Replace("\"", "") + "\"},";

                }
                // TrimEnd leaves "{root:[" intact when there are no rows, giving "{root:[]}".
                retstr = retstr.TrimEnd(',');
                retstr += "]}";
            }
            catch (Exception e)
            {
                retstr = "false";
            }
            return retstr;
        }

        /// <summary>
        /// key carries nine "|"-separated fields. Fewer fields, or a non-integer in fields 0–3, end
        /// in the catch and return "false".
        /// </summary>
        protected string InsertT_IData(string key)
        {
            string retstr = "false";

            try
            {                 
                int accid = -1;               
                PublishIdeaEntity entity = new PublishIdeaEntity();
                string[] postsStr = key.Split(new char[]{'|'});
                //  动态数据
                entity.TaskId =  int.Parse(postsStr[0]);
                entity.AccountId = int.Parse(postsStr[1]);
                // Field 3 is the group id and field 2 the campaign id, the reverse of their order
                // on screen.
                entity.RealgroupId = int.Parse(postsStr[3]);
                entity.RealcampaignId = int.Parse(postsStr[2]);
                entity.Title = postsStr[4].Trim();
                entity.Desc1 = postsStr[5].Trim();
                entity.Desc2 = postsStr[6].Trim();
                entity.ShowUrl = postsStr[7].Trim();
                entity.DesUrl = postsStr[8].Trim();
                accid = td.InssTask(entity);
                // Success is judged only by InssTask returning a positive value.
                if (accid > 0)
                    retstr = "true";
                else retstr = "false";

            }
            catch (Exception e)
            {
                retstr = "false";
            }
            return retstr;
        }


        /// <summary>
        /// /修改状态
        /// </summary>
        protected string GetAlterState(string key)
        {
            // A thin wrapper that turns any exception from GetAtState into "false".
            string retstr = "false";
            try
            {
                retstr = td.GetAtState(key);
            }
            catch (Exception e)
            {
                retstr = "false";
            }
            return retstr;
        }

        /// <summary>
        /// /成功修改
        /// </summary>
        protected string GetAlterSucState(string key)
        {
            // Same pattern for GetSucState: the TaskDal result, or "false" on exception.
            string retstr = "false";
            try
            {                
                retstr = td.GetSucState(key);
            }
            catch (Exception e)
            {
                retstr = "false";
            }
            return retstr;
        }

    }
}
