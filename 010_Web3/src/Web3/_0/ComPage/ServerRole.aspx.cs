/*
 * A page that starts a long-running server role job and lets the client poll it. GoToServerRole
 * resets the shared UserCatch.Instance.RoleState to "0", runs SMB_BO_ServerRole.GoToServerRole on
 * a new thread and returns at once. GetServerRoleState returns RoleState so the client can poll
 * it. GetPlanName is a direct lookup that returns "-1" on failure.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SydeRa;
using DB.alrenoService;
using Newtonsoft.Json;
using DB.Common;
using ZalvoVex;
using IxnoFen;
using System.Web.UI.HtmlControls;
using ServerStart;
using System.Threading;


namespace Web3._0.ComPage
{
    public class ServerRole : System.Web.UI.Page
    {
        protected HtmlForm form1;
        /// <summary>
        /// Fetched once for each page instance by the field initializer, before Page_Load runs.
        /// </summary>
        public HtUserMod userMod = UserCatch.Instance.GetUser();
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WinDownKey));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ServerRole));
        }

        [AjaxPro.AjaxMethod]
        public string GetPlanName(string accountid, string type)
        {
            try
            {
                return SMB_BO_ServerRole.GetPlanName(accountid, type);                
            }
            catch(Exception ex)
            {
                LogInfo.WLlog(ex.ToString());
                return "-1";
            }
        }
        [AjaxPro.AjaxMethod]
        public string GoToServerRole(string jsonstr)
        {
            try
            {
                // The reset happens before the thread starts, so polling does not report the
                // previous run's outcome.
                UserCatch.Instance.RoleState = "0";
                // A foreground thread keeps the process alive until the job ends. Exceptions
                // inside it cannot reach the catch below, so they are caught here and stored in
                // RoleState for the poller.
                new Thread(new ParameterizedThreadStart(state => { try { SMB_BO_ServerRole.GoToServerRole(jsonstr); } catch (Exception tex) { UserCatch.Instance.RoleState = "异常信息，请重试"; LogInfo.WLlog(tex.ToString()); } })) { IsBackground = false }.Start();
                return "运行中，请稍后...";
            }
            catch(Exception ex)
            {
                // This catch covers only failures while setting up or starting the thread.
                UserCatch.Instance.RoleState = "异常信息，请重试";
                LogInfo.WLlog(ex.ToString());
                return "同步异常，请重试";
            }
        }

        [AjaxPro.AjaxMethod]
        public string GetServerRoleState()
        {
            try
            {
                return UserCatch.Instance.RoleState;
            }
            catch(Exception ex )
            {
                LogInfo.WLlog(ex.ToString());
                return "同步异常，请重试";
            }
        }

    }
}
