/*
 * Exposes two AjaxPro methods to the client. One passes the cached user's id and token with a
 * client-supplied string to a report lookup and returns its text. The other returns a keyword's
 * unit price. Page_Load must register the type before the client can call either method.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DB.Common;
using ServerStart;

namespace Web3._0.PreventMaliciousclicks
{
    public class pmcDetailsReport : System.Web.UI.Page
    {
        protected Top top;

        /// <summary>
        /// Read once per page instance from the user cache, so both Ajax methods act for the same
        /// user.
        /// </summary>
        public HtUserMod userMod = UserCatch.Instance.GetUser();

        protected void Page_Load(object sender, EventArgs e)

        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(pmcDetailsReport));




        }

        [AjaxPro.AjaxMethod]
        public string GetDetailsReport(string strpost)

        {
            return DB.BU.pmcSystem.DetailsReport(userMod.Userid, userMod.ToKen, strpost);

        }

        //获取关键词单价
        [AjaxPro.AjaxMethod]
        public double GetKeyWordPrice(string keyword)

        {
            double rl;
            try
            {
                rl = DB.BU.pmcSystem.GetKeyWordPrice(keyword);

            }
            catch (Exception ex)
            {
                LogInfo.WLlog(ex.Message);
                // Any lookup failure is logged and the client gets 0.99 instead of an error.
                rl = 0.99;
            }

            return rl;

        }

    }
}
