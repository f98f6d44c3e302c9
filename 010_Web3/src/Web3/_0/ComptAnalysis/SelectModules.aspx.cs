/*
 * Renders the product module grid and records a user's request for a module. On the first load
 * SetModulesHtml fills ht_module. When a nonzero hdnModuleId arrives, the page calls the SOAP
 * SetUserPd service; if it returns 0, the page inserts a t_userpriv row with state 1 and
 * re-renders. SetModulesHtml reads t_product_function, looks up each product's first t_userpriv
 * row, and picks a price label and button from the product type before the privilege state
 * overrides the button. GetModuleHTML wraps each product in a list item, and GetBoxCode builds a
 * different box layout from the same kind of fields.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DataDB;
using DB.Common;
using IxnoFen;
using ServerStart;
using System.Net;
using DB.alrenoService;
using System.Web.UI.HtmlControls;


 
namespace Web3._0.ComptAnalysis
{
    public class SelectModules : System.Web.UI.Page
    {
        protected HtmlGenericControl ht_module;
        public HtUserMod userMod = UserCatch.Instance.GetUser();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The grid is built only on the first request; on later requests it is rebuilt only
            // after a module request is stored.
            if (!IsPostBack)
            {
                SetModulesHtml(ht_module);  
            }
            // Request[] checks the query string, form, cookies and server variables; the value "0"
            // means no module was chosen.
            if (Request["hdnModuleId"] != null)
            {
                string moduleId = Request["hdnModuleId"];
                // If no user is cached, userId stays "0" and username stays null.
                string userId = "0";
                string username = userMod != null ? userMod.Username : null;
                if (!moduleId.Equals("0"))
                {
                    // Turning off Expect100Continue makes the SOAP POST send its body at once,
                    // without waiting for a 100-Continue reply.
                    System.Net.ServicePointManager.Expect100Continue = false;
                    DB.alrenoService._do dosoap = new DB.alrenoService._do();
                    if (userMod != null) userId = userMod.Userid;
                    // moduleId must be numeric; otherwise Convert.ToInt32 throws here.
                    long flag = dosoap.SetUserPd(username, Convert.ToInt32(moduleId), 1);
                    // The local row is written only when the service returns 0; any other result
                    // leaves the grid as it was.
                    if (flag == 0)
                    {
                        // State 1 matches the pending branch in SetModulesHtml, and the
                        // SQLite-style datetime(...,'localtime') call stores local time.
                        string sql = "insert into t_userpriv(tpid,userid,state,rdate) values(" + Convert.ToInt32(moduleId) + "," + userId + ",1,datetime(CURRENT_TIMESTAMP,'localtime'))";
                        flag = DataDB.GetData.ExecNoQ(sql, ConnectionStr.GetPath());
                        SetModulesHtml(ht_module);  
                    }
                }
            }
        }
        /// <summary>
        /// 设置需要展现的模块内容
        /// </summary>
        public void SetModulesHtml(HtmlGenericControl lal)
        {
            // Without a target control, nothing is rendered.
            if (lal == null) return;
            // Assigning InnerHtml replaces earlier output, so repeated calls do not duplicate the
            // grid; the ul opened here is closed after the loop.
            lal.InnerHtml = String.Format("<div class=function-box><div class='title'><h4><i class='icon-monitor7'></i>SEM服务模块</h4></div><ul class='function-info mtop10'>");
            string sql = "select * from t_product_function";
            DataSet ds = DataDB.GetData.GetDataSet(sql, ConnectionStr.GetPath());
            System.Data.DataTable dt = ds.Tables[0];
            string imgTrS = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string pid = dt.Rows[i]["pid"].ToString();
                string name = dt.Rows[i]["name"].ToString();
                int type = Convert.ToInt32(dt.Rows[i]["type"]);
                // Description and url are optional columns and fall back to empty strings when
                // absent.
                string description = dt.Columns.Contains("Description") ? dt.Rows[i]["Description"].ToString() : "";
                string url = dt.Columns.Contains("url") ? dt.Rows[i]["url"].ToString() : "";
                // By default the button is an active add link whose moduleId attribute feeds the
                // client's addModuleLog.
                string button = "<a onclick='addModuleLog(this)'  class='btn-defalut fr' moduleId='" + pid + "'><span>添加</span></a>";
                string status = "";
                string title = "";
                // Each product costs one more query, matched on tpid alone, and only the first
                // matching row is used.
                string sql1 = "select * from t_userpriv where tpid=" + pid;
                DataSet ds1 = DataDB.GetData.GetDataSet(sql1, ConnectionStr.GetPath());
                System.Data.DataTable dt1 = ds1.Tables[0];
                DataRow dr = null;
                if (dt1.Rows.Count > 0)
                {
                    dr = dt1.Rows[0];
                }
                // Type sets the label: above 2 means coming soon, 0 is free and already added, 1
                // shows a percentage, and 2 shows a yearly fee. A negative type keeps the default
                // button with no title.
                if (type > 2)
                {
                    button = "<a href='javascript:void(0)' class='btn-gray fr'><span>即将推出</span></a>";
                }
                else if (type == 0)
                {
                    title = "免费";
                    button = "<a href='javascript:void(0);' class='btn-gray fr'><span>已添加</span></a>";
                }
                else if (type == 1)
                {
                    // For example, type 1 with price 5 gives "5%（年投放额）".
                    title = dt.Rows[i]["price"].ToString() + "%（年投放额）";
                }
                else if (type == 2)
                {
                    title = "一年收取￥" + dt.Rows[i]["price"].ToString();
                }
                // Product "1" shows as added whatever its type, but the privilege state below can
                // still replace that button.
                if (pid == "1") button = "<a href='javascript:void(0);' class='btn-gray fr'><span>已添加</span></a>";
                // Privilege state wins over the type: 0 means added and 1 means pending. States
                // 100 and 101 show an add button with a no-op click plus a status text, and any
                // other state keeps the type-based button.
                if (dr != null)
                {
                    if (dr["state"].ToString().Equals("0"))
                    {
                        button = "<a href='javascript:void(0);' class='btn-gray fr'><span>已添加</span></a>";
                    }
                    else if (dr["state"].ToString().Equals("1"))
                    {
                        button = "<a href='javascript:void(0)' moduleId='" + pid + "' class='btn-gray fr'><span>待审核</span></a>";
                    }
                    else if (dr["state"].ToString().Equals("100"))
                    {
                        button = "<a onclick='javascript:void(0)' class='btn-defalut fr' moduleId='" + pid + "'><span>添加<span></a>";
                        status = "限额已消耗完";
                    }
                    else if (dr["state"].ToString().Equals("101"))
                    {
                        button = "<a onclick='javascript:void(0)' class='btn-defalut fr' moduleId='" + pid + "'><span>添加</span></a>";
                        status = "超出服务的时间范围";
                    }
                }
                // The row index is passed on so GetModuleHTML can pick the layout class and icon
                // number.
                imgTrS += GetModuleHTML(name, status, description, url, button, title, (sbyte)i);
            }
            lal.InnerHtml += imgTrS + "</ul></div>";
        }

        private string GetModuleHTML(string name, string status, string desc, string url, string button, string title, sbyte iconid)
        {
            String sb = string.Empty;

            // Items 0, 3, 6 and so on get the 'first' class, which starts a row of three; for
            // example, i=4 gives 4%3=1, a plain item with icon class icon-func-5.
            if (iconid % 3 == 0)
                sb += "<li class='function-item first'>";
            else
                sb += "<li class='function-item'>";

            sb += "<div class='tab'>";
            sb = sb + "<h3><i class='icon-func-" + (iconid+1).ToString() + "'></i>" + name + "</h3>";         
            sb += "</div>";
            sb += "<div class='con'>";
            // The description paragraph is left out when the text is empty.
            if (!desc.Equals(string.Empty)) sb += "<p class='function-txt'>" + desc + "</p>";
            sb = sb + "<div class='btnbox mtop10'> <a href='" + url + "' class='blue moreinfo udline fl' target=_blank>详情</a> " + button + " </div>";
            sb += "</div>";
            sb += "</li>";
            return sb;
        }
  
        /// <summary>
        /// 得到Box的代码行
        /// </summary>
        private string GetBoxCode(string boxId, string boxName, string boxDes, string boxButton, string boxStatus, string boxType)
        {

            // The box markup is built by concatenation in this order: name and description, status
            // in red, type label, then the button.
            string searchTimesPer = "";

            searchTimesPer = "<div class='semL'><div class='sembg'>";
            searchTimesPer += "<div class='padding10'><div class='floatL semicon'></div>";
            string tempstr = searchTimesPer;
            searchTimesPer = tempstr + "<div class='floatL semtext'><span class='fontweight'>" + boxName + "</span> | " + boxDes + "</div>";
            searchTimesPer += "<div class='clear-float'></div><div class='alignR'><a href='javascript:void(0)' style='color:red'> &nbsp;" + boxStatus + "</a></div></div>";

            searchTimesPer += "<div class='marginT6 padding10'>";
            searchTimesPer += "<div class='floatL'><span class='red fontweight'> " + boxType + "</span></div>";

            searchTimesPer += "<div class='floatR bt_bg'>" + boxButton + "</div>";
            searchTimesPer += "</div>";
            searchTimesPer += "<div class='clear-float'></div></div></div>";

            return searchTimesPer;

        }
    }

}
