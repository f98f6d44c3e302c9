/*
 * Shows a preview button for the account given in the id query value and keeps that id in a hidden
 * field for the page's script. The button is enabled only when t_trytofit_ctrl holds a row with
 * status 6 for that account. When asked to assign, the Ajax method strGetAccount replaces the
 * account's control rows with a new one stamped with the current local time.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxPro;
using DB.Common;
using DB.Lib;

namespace Web3._0
{
    public class StartTry : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected ImageButton btnview;
        protected HiddenField hidAccount;

        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(StartTry));
            if (!string.IsNullOrEmpty(Request.QueryString["id"]))
            {
                string aid = Request.QueryString["id"].ToString();
                hidAccount.Value = aid;
                if (!isHaveResult(aid))
                {
                    btnview.ImageUrl = "images/priviewgray.png";
                    btnview.Enabled = false;
                    btnview.Attributes.Add("cursor", "text");
                }
                else
                {
                    btnview.ImageUrl = "images/priview.png";
                    btnview.Enabled = true;
                    btnview.Attributes.Add("cursor", "pointer");
                }
            }
        }

        private static string EscapeSql(string value)
        {
            // Doubling each single quote keeps the value inside the quoted literal, so a'b becomes
            // a''b. Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        private bool isHaveResult(string strAccountID)
        {
            string sql = "select count(1) cnt from t_trytofit_ctrl where status = 6 and accountid = '" + EscapeSql(strAccountID) + "'";
            DataSet ds = GetDataMySQL.GetDataSet(sql);
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // count(1) gives one row holding the number of matches. Any count above zero
                    // means a result exists.
                    if (int.Parse(ds.Tables[0].Rows[0]["cnt"].ToString()) > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        [AjaxPro.AjaxMethod]
        public string strGetAccount(bool isAssign, string StrAccountID)
        {
            string strAccountid = "";
            if (!string.IsNullOrEmpty(StrAccountID))
            {
                strAccountid = StrAccountID;
                // When isAssign is false, the id is returned unchanged and the table is not
                // touched.
                if (isAssign)
                {
                    // Deleting first clears any earlier rows for the account, so the account
                    // starts over with the newly inserted row.
                    string strDel = "delete from t_trytofit_ctrl where accountid = '" + EscapeSql(strAccountid) + "'";
                    GetDataMySQL.ExecNoQ(strDel);
                    string strInsert = "insert into t_trytofit_ctrl(accountid, lasttime) values ('" + EscapeSql(strAccountid) + "', datetime(CURRENT_TIMESTAMP,'localtime'))";
                    // Unless exactly one row is inserted, an empty string is returned to signal
                    // failure.
                    if (GetDataMySQL.ExecNoQ(strInsert) != 1)
                    {
                        strAccountid = "";
                    }
                }
            }
            return strAccountid;
        }

    }
}
