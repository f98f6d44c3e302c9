/*
 * Test page that passes the entered user name, a numeric Imid, a login id and two checkbox flags
 * to ServerInfo.TestGetLocaldownDis, then shows the returned text.
 */
using System;
//WebService
using System.Web.Services;
using System.Web.Services.Protocols;
using ServerStart;
//AJAx
using AjaxPro;
// 数据库要用到的头文件
using System.Data.SqlClient;
//WebForm要用到的头文件
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using IxnoFen;
using Web3._0.Code;
using DB;
using DB.Common;
using DB.BU;

namespace Web3._0
{
    public class TestBigWebService : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox txtUserName;
        protected System.Web.UI.WebControls.TextBox txtImid;
        protected System.Web.UI.WebControls.TextBox txtLoginID;
        protected System.Web.UI.WebControls.CheckBox chkLocal;
        protected System.Web.UI.WebControls.CheckBox chkBs;
        protected System.Web.UI.WebControls.Button btnOK;
        protected System.Web.UI.WebControls.Label labResult;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Imid must parse as a long. A parse failure, or any exception from the call, is
                // caught and its message is shown in labResult instead of a result.
                labResult.Text = DB.BU.ServerInfo.TestGetLocaldownDis(txtUserName.Text.Trim(), long.Parse(txtImid.Text.Trim()), txtLoginID.Text.Trim(), chkLocal.Checked, chkBs.Checked);
            }
            catch (Exception ex)
            {
                labResult.Text = ex.Message;
            }
        }
    }
}
