/****************************************************
实现功能：抢排名管理
*****************************************************/
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using Newtonsoft.Json;
using SydeRa;
using IxnoFen;
using DB.Common;
using DB.BU;
using System.Data.SqlClient;
namespace Web3._0.Setup
{
	public partial class RoleControl : System.Web.UI.UserControl
	{
        /// <summary>
        /// Backing fields for the searchid and keycount properties; none of the AJAX methods in
        /// this class reads them.
        /// </summary>
        private string _searchid;
        private int _keycount;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Both RoleControl and DidJJSZ are registered so client script on the hosting page can
            // call AjaxMethod members of either type.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(RoleControl));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(DidJJSZ));
        }
        public string searchid
        {
            get { return _searchid; }
            set { _searchid = value; }
        }

        public string isforce
        {
            get
            {
                // Read from appSettings on every access, so a missing isforce key yields null
                // rather than an exception.
                return ConfigurationSettings.AppSettings["isforce"];
            }
        } 
        public int keycount
        {
            get { return _keycount; }
            set { _keycount = value; }
        }
		/// <summary>
		/// RoleSet, zanting, exeRole and qingchu share one pattern: Json.NET turns the posted JSON
		/// into a t_tf_Role, SMB_BO_ServerRole does the work, and any exception, malformed JSON
		/// included, is logged with its full text and replaced by a fixed message for the caller.
		/// </summary>
		[AjaxPro.AjaxMethod]
		public string RoleSet(string jsonstr)
		{
			string info;
			try
			{
                JsonReader reader = new JsonTextReader(new StringReader(jsonstr));
                JsonSerializer js = new JsonSerializer();
				t_tf_Role keyinfo  = js.Deserialize(reader, typeof(t_tf_Role)) as t_tf_Role;
				info =SMB_BO_ServerRole.SetRole(keyinfo);
			}
			catch (Exception ex)
			{
				LogInfo.WLlog(ex.ToString());
				// Fixed message meaning the setting is wrong; client script gets this text instead
				// of exception details.
				info= "设置有误";
			}

			return info;
		}	 


        [AjaxPro.AjaxMethod]
        public string GetTagList(string accountid)
        {
            return SMB_BO_CampaignKeyWord.GetTagList(accountid);
        }
       
		/// <summary>
		/// 获取抢排名信息
		/// </summary>
		[AjaxPro.AjaxMethod]
		public string GetRole(string json)
		{
			try
			{
                JsonReader reader = new JsonTextReader(new StringReader(json));
                JsonSerializer js = new JsonSerializer();
				t_tf_Role para = js.Deserialize(reader, typeof(t_tf_Role)) as t_tf_Role;
				// The business layer's string is returned unchanged; on failure the fallback below
				// is JSON as well.
				return SMB_BO_ServerRole.GetRole(para);
			}
			catch (Exception ex)
			{
				LogInfo.WLlog(ex.ToString());
                // Fallback keeps the response parseable as JSON, with isgoji "0" and an empty
                // postype.
                return "{\"isgoji\":\"0\",\"postype\":\"\"}";
			}

		}

	 

		/// <summary>
		///暂停
		/// </summary>
		[AjaxPro.AjaxMethod]
		public string zanting(string jsonstr)
		{
            string info;
            try
            {
                JsonReader reader = new JsonTextReader(new StringReader(jsonstr));
                JsonSerializer js = new JsonSerializer();
                t_tf_Role keyinfo = js.Deserialize(reader, typeof(t_tf_Role)) as t_tf_Role;
                info = SMB_BO_ServerRole.zanting(keyinfo);
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.ToString());
                info = "暂停有误，请重试";
            }
            return info;
		}
		[AjaxPro.AjaxMethod]
		public string exeRole(string jsonstr)
		{
			string info;
            try
            {
                JsonReader reader = new JsonTextReader(new StringReader(jsonstr));
                JsonSerializer js = new JsonSerializer();
				t_tf_Role keyinfo  = js.Deserialize(reader, typeof(t_tf_Role)) as t_tf_Role;
 				info =SMB_BO_ServerRole.exeRole(keyinfo);
			}
			catch (Exception ex)
			{
				LogInfo.WLlog(ex.ToString());
                // Each action has its own failure text (pause, run, clear rule, each asking to
                // retry), so the client can tell which step failed.
                info="运行规则有误，请重试";
			}
			return info;
		}
		[AjaxPro.AjaxMethod]
		public string qingchu(string jsonstr)
		{
			string info;
            try
            {
                JsonReader reader = new JsonTextReader(new StringReader(jsonstr));
                JsonSerializer js = new JsonSerializer();
				t_tf_Role keyinfo  = js.Deserialize(reader, typeof(t_tf_Role)) as t_tf_Role;
				info =SMB_BO_ServerRole.qingchu(keyinfo);
			}
			catch (Exception ex)
			{
				LogInfo.WLlog(ex.ToString());
                info = "清除规则有误，请重试";
            }
			return info;
        }

        [AjaxPro.AjaxMethod]
        public string GetSetTime()
        {
            // The default of two dollar signs gives three empty segments when split on '$',
            // matching the three ranges built below.
            string setting = "$$";
            try
            {

                DataSet ds = DBkeyword.Get_t_p1_SetTime();

                if (ds != null)
                {
                    if (ds.Tables != null)
                    {
                        // Only a result with exactly one table is used; its first row supplies
                        // three pairs of values, each printed with ":00", e.g. fs 8 and fe 12 give
                        // "8:00-12:00" as the first of three '$'-joined segments.
                        if (ds.Tables.Count == 1)
                        {
                            // If the table has no rows, Rows[0] throws, the catch logs it, and
                            // "$$" is returned.
                            setting = ds.Tables[0].Rows[0]["fs"] + ":00-" + ds.Tables[0].Rows[0]["fe"] + ":00$"
                       + ds.Tables[0].Rows[0]["ss"] + ":00-" + ds.Tables[0].Rows[0]["se"] + ":00$"
                       + ds.Tables[0].Rows[0]["ts"] + ":00-" + ds.Tables[0].Rows[0]["te"] + ":00";
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                // Only the message is logged here, unlike the role methods, which log the whole
                // exception.
                LogInfo.WLlog(ee.Message);
            }
            return setting;
        }
	}
}
