/*
 * A user control whose AjaxPro methods take a JSON role object from browser script, deserialize it
 * into t_tf_Role with Newtonsoft.Json, pass it to the matching static SMB_BO_ServerRole method and
 * return that method's string. RoleSet, GetRole, zanting, exeRole and qingchu share this
 * parse-then-delegate shape. Each catches every exception, logs it through LogInfo.WLlog and
 * returns a fixed fallback, so the caller gets a string even when parsing or the call fails.
 * GetSetTime works the same way but reads three hour ranges from a dataset and joins them with
 * "$". Page_Load only registers types for AjaxPro, and the three properties hold no logic beyond
 * storage or a config lookup.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using IxnoFen;
using ZalvoVex;
using SydeRa;
using DB.alrenoService;
using DB.BU;
using System.Web.UI.HtmlControls;
using Web3._0.Setup;
using DB.Common;
using Newtonsoft.Json;
using System.Web.UI.WebControls.WebParts;
using ServerStart;

namespace Web3.Setup
{
    public class RoleControlEdu : System.Web.UI.UserControl
    {

        /// <summary>
        /// Backing field for searchid; the property adds no validation.
        /// </summary>
        private string m;
        public string searchid
        {
            get
            {
                return m;
            }
            set
            {
                m = value;
            }
        }
        private int n;
        /// <summary>
        /// Read from AppSettings on every access; a missing "isforce" key yields null.
        /// </summary>
        public string isforce
        {
            get
            {
                return ConfigurationSettings.AppSettings["isforce"];
            }
        }
        public int keycount
        {
            get
            {
                return n;
            }
            set
            {
                n = value;
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration lets AjaxPro generate client proxies for the listed types when the
            // control loads.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(RoleControl));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(DidJJSZ));

        }

        [AjaxPro.AjaxMethod]
        public string RoleSet(string jsonstr)
        {
            JsonReader reader;
            t_tf_Role t;
            string rstr;
            try
            {
                // A null jsonstr makes StringReader throw and malformed JSON makes Deserialize
                // throw; the catch below handles both cases.
                reader = new JsonTextReader(new StringReader(jsonstr));
                t = (t_tf_Role)(new JsonSerializer()).Deserialize(reader, typeof(t_tf_Role));
                rstr = SMB_BO_ServerRole.SetRole(t);
            }
            catch (Exception wy)
            {
                LogInfo.WLlog(wy.ToString());
                rstr = "设置有误";
            }
            return rstr;
        }

        [AjaxPro.AjaxMethod]
        public string GetTagList(string accountid)
        {
            return SMB_BO_CampaignKeyWord.GetTagList(accountid);
        }

        [AjaxPro.AjaxMethod]
        public string GetRole(string json)
        {
            try
            {
                JsonReader reader = new JsonTextReader(new StringReader(json));
                t_tf_Role t = (t_tf_Role)(new JsonSerializer()).Deserialize(reader, typeof(t_tf_Role));
                return SMB_BO_ServerRole.GetRole(t);
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.ToString());
                // The fallback keeps the same JSON shape as a normal answer, with isgoji "0" and
                // an empty postype, so client code can still read both fields.
                return "{\"isgoji\":\"0\",\"postype\":\"\"}";
            }
        }

        [AjaxPro.AjaxMethod]
        public string zanting(string jsonstr)
        {
            JsonReader reader;
            t_tf_Role t;
            string rstr;
            try
            {
                reader = new JsonTextReader(new StringReader(jsonstr));
                t = (t_tf_Role)(new JsonSerializer()).Deserialize(reader, typeof(t_tf_Role));
                rstr = SMB_BO_ServerRole.zanting(t);
            }
            catch (Exception wy)
            {
                LogInfo.WLlog(wy.ToString());
                rstr = "暂停有误，请重试";
            }
            return rstr;
        }

        [AjaxPro.AjaxMethod]
        public string exeRole(string jsonstr)
        {
            JsonReader reader;
            t_tf_Role t;
            string rstr;
            try
            {
                reader = new JsonTextReader(new StringReader(jsonstr));
                t = (t_tf_Role)(new JsonSerializer()).Deserialize(reader, typeof(t_tf_Role));
                rstr = SMB_BO_ServerRole.exeRole(t);
            }
            catch (Exception wy)
            {
                LogInfo.WLlog(wy.ToString());
                rstr = "运行规则有误，请重试";
            }
            return rstr;
        }

        [AjaxPro.AjaxMethod]
        public string qingchu(string jsonstr)
        {
            JsonReader reader;
            t_tf_Role t;
            string rstr;
            try
            {
                reader = new JsonTextReader(new StringReader(jsonstr));
                t = (t_tf_Role)(new JsonSerializer()).Deserialize(reader, typeof(t_tf_Role));
                rstr = SMB_BO_ServerRole.qingchu(t);
            }
            catch (Exception wy)
            {
                LogInfo.WLlog(wy.ToString());
                rstr = "清除规则有误，请重试";
            }
            return rstr;
        }
        [AjaxPro.AjaxMethod]
        public string GetSetTime()
        {
            // The default "$$" has the same two separators as the success format, so a client
            // splitting on '$' gets three (empty) parts.
            string _strRes = "$$";
            try
            {
                DataSet ds = DB.BU.DBkeyword.Get_t_p1_SetTime();
                if (ds != null)
                {
                    if (ds.Tables != null)
                    {
                        if (ds.Tables.Count == 1)
                        {
                            // Only the first row of a single-table result is used; for example
                            // fs=8, fe=12, ss=13, se=18, ts=19, te=22 gives
                            // "8:00-12:00$13:00-18:00$19:00-22:00". An empty table throws on
                            // Rows[0] and the default "$$" is returned.
                            _strRes = ds.Tables[0].Rows[0]["fs"] + ":00-" + ds.Tables[0].Rows[0]["fe"] + ":00" + "$"
                                + ds.Tables[0].Rows[0]["ss"] + ":00-" + ds.Tables[0].Rows[0]["se"] + ":00" + "$"
                                + ds.Tables[0].Rows[0]["ts"] + ":00-" + ds.Tables[0].Rows[0]["te"] + ":00";
                        }
                    }
                }
            }
            catch (Exception wy)
            {
                // Only the message is logged here, while the other methods log the full exception
                // text.
                LogInfo.WLlog(wy.Message);
            }
            return _strRes;
        }
    }
}
