/*
 * Code-behind for a second bidding-settings control. On load it registers itself and
 * updateJjbTaoBao with AjaxPro, and it offers a single Ajax method, GetSetTime. That method
 * formats three time ranges from DBkeyword.Get_t_p1_SetTime the same way the other control's
 * GetSetTime does.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DB.Lib;
using DB.Common;
using DB.BU;
using Web3._0.Code;

using System.Web.Services;
using AjaxPro;
using ServerStart;

namespace Web3._0.Setup
{
    /// <summary>
    /// 角色配置
    /// </summary>
    public class DidJJSZTaoBao : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(DidJJSZTaoBao));
            // updateJjbTaoBao is registered here too, so the page also gets client proxies for its
            // Ajax methods.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(updateJjbTaoBao));
        }

        /// <summary>
        /// 读推广通查询时间段
        /// </summary>
        /// <returns></returns>
        [AjaxMethod]
        public string GetSetTime()
        {
            // '$$' is returned when the data is not a single table or when an exception was
            // logged.
            string result = "$$";
            try
            {
                DataSet ds = DB.BU.DBkeyword.Get_t_p1_SetTime();
                if (ds != null)
                {
                    if (ds.Tables != null)
                    {
                        if (ds.Tables.Count == 1)
                        {
                            result = ds.Tables[0].Rows[0]["fs"] + ":00-" + ds.Tables[0].Rows[0]["fe"] + ":00" + "$" + ds.Tables[0].Rows[0]["ss"] + ":00-" + ds.Tables[0].Rows[0]["se"] + ":00" + "$" + ds.Tables[0].Rows[0]["ts"] + ":00-" + ds.Tables[0].Rows[0]["te"] + ":00";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
            }
            return result;
        }
    }
}
