/*
 * Page that lists the current user's accounts in an HTML table with start and pause buttons and
 * shows a global on/off checkbox. Page_Load registers the class with AjaxPro and then calls
 * InitUrl, which writes the whole table into acc_list.InnerHtml in one pass and then loads the
 * stored global status into chk_box. Script on the page calls the AjaxPro method Submit to change
 * an account's status or the global status.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using DB.Common;
using AjaxPro;
using DB.BU;//StartPage.cs类导入的namespace是DB.BU
using DB.Lib;
namespace Web3._0
{
    /// <summary>
    ///当前账户启动停止类
    /// </summary>
    public class startpage : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl acc_list;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_box;
        /// <summary>
        /// Read only by InitUrl for the global status; Submit builds its own instance.
        /// </summary>
        protected DB.BU.StartPage startPageStore = new DB.BU.StartPage();
        public string url = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(startpage));
            InitUrl();  
        }
        protected void InitUrl()
        {
            // The argspage query parameter is required: when it is absent, ToString on the null
            // value throws and the page fails to load.
            url = this.Page.Request.QueryString["argspage"].ToString().Trim();
            acc_list.InnerHtml = "<table width=\"390\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\" class=\"yweb-top-border\">";
            acc_list.InnerHtml += "<tr><th width=\"30\">状态</th><th width=\"180\">账户名称</th><th width=\"160\">竞价规则（启动/暂停）";
            acc_list.InnerHtml += "</th></tr>";
            // Each account becomes one row. Its element ids are stus, start and stop followed by
            // the account id, so client script can find them.
            List<JJB201005Account> dt = DBUserInfo.GetMyAccountList(true);
            int seid; 
            foreach (JJB201005Account dr in dt)
            {
                seid = dr.searchid;
                // A paused account (Pause 1) shows the pause icon and disables its pause button.
                // Any other value shows the start icon and disables the start button, so only the
                // opposite action is offered.
                if (dr.Pause == 1)
                {
                    // The engine label is the SearchEngin name for searchid, except that for 2014
                    // its first character is dropped.
                    acc_list.InnerHtml += "<tr><th><img id=\"stus" + dr.accountid + "\" src=\"images/icon_pause.gif\" title =\"暂停\" /></th><td width=\"160\">" + HttpUtility.HtmlEncode(dr.username) + "(" + (Convert.ToInt32(seid) == 2014 ? ((SearchEngin)seid).ToString().Substring(1) : ((SearchEngin)seid).ToString()).ToString() + ")</td>";
                    acc_list.InnerHtml += "<td width=\"160\"><a href=\"#\" class=\"btn-sgray\" id=\"start" + dr.accountid + "\" onclick=\"setAccId(" + dr.accountid + ",0,'start')\"><span>启动</span></a>";
                    acc_list.InnerHtml += "&nbsp;&nbsp;<a href=\"#\" class=\"btn-sgray\" id=\"stop" + dr.accountid + "\" disabled=\"disabled\" onclick=\"setAccId(" + dr.accountid + ",1,'stop')\"><span>暂停</span></a></td></tr>";

                }
                else
                {
                    acc_list.InnerHtml += "<tr><th><img id=\"stus" + dr.accountid + "\" src=\"images/icon_start.gif\" title =\"启动\" /></th><td width=\"160\">" + HttpUtility.HtmlEncode(dr.username) + "(" + (Convert.ToInt32(seid) == 2014 ? ((SearchEngin)seid).ToString().Substring(1) : ((SearchEngin)seid).ToString()).ToString() + ")</td>";
                    acc_list.InnerHtml += "<td width=\"160\"><a href=\"#\" class=\"btn-sgray\" id=\"start" + dr.accountid + "\" disabled=\"disabled\" onclick=\"setAccId(" + dr.accountid + ",0,'start')\"><span>启动</span></a>";
                    acc_list.InnerHtml += "&nbsp;&nbsp;<a href=\"#\" class=\"btn-sgray\" id=\"stop" + dr.accountid + "\" onclick=\"setAccId(" + dr.accountid + ",1,'stop')\"><span>暂停</span></a></td></tr>";
                }

            }
            acc_list.InnerHtml += "</table>";

            // The stored status must parse as a byte (0 to 255); 0 clears the checkbox and any
            // other value checks it.
            byte status = byte.Parse(startPageStore.GetStatue(string.Empty).ToString());
            if (status == 0) chk_box.Checked = false;
            else chk_box.Checked = true;
        }

   
    [AjaxPro.AjaxMethod]
        public void Submit(int type, int status, int accid)
        {
            // Any exception from the store is caught and discarded, so the script caller gets no
            // error either way.
            try
            {
                DB.BU.StartPage sp = new DB.BU.StartPage();

                // Type 0 changes one account's status; any other type passes the status to Update
                // with no account id.
                if (type == 0)
                {
                    sp.UpdateAccount(accid, status);
                }
                else
                {
                    sp.Update(status);
                }
             
            }
            catch (Exception)
            {
            }
        }
    }
}
