/*
 * Builds and serves the page that lists the tracked competitors as an HTML table, with paging
 * controls and per-row links for comparing, renaming and deleting. On the first request, and again
 * whenever btnPager posts back, GetEntList reads the row count and the requested page size and
 * page number from the hidden request fields hdnPageCount and hdnListPager. It then queries one
 * page of t_competitor joined to t_adhost_list and writes the finished markup into
 * lalCompetitorlist. getDel and getUpdate are registered with AjaxPro so client script can delete
 * a competitor or rename its company without a postback.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace Web3._0.ComptAnalysis
{
    public partial class Myconcern : System.Web.UI.Page
    {
        #region 全局
        /// <summary>
        /// 公司Id
        /// </summary>
        protected int _accountId = 0;
        /// <summary>
        /// 当前页
        /// </summary>
        protected string _pageIndex = "1";
        /// <summary>
        /// PageCount    当前显示行数 
        /// </summary>
        protected int _pageCount = 10;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration runs on every request, postbacks included, so the AjaxPro methods below
            // stay callable from the rendered page.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Myconcern));
            if (!IsPostBack)
            {
                // Postbacks skip this call; btnPager_Click rebuilds the list instead, so it is
                // built once per request.
                GetEntList();
            }
            // _accountId is only set after the list is built, so GetEntList reads Request["id"]
            // itself for its comparison links.
            if (Request["id"] != null)
            {
                _accountId = Convert.ToInt32(Request["id"]);
            }
        }

        /// <summary>
        /// Two queries are run: one counts all t_competitor rows, and one fetches the rows for the
        /// current page using LIMIT offset,count. The markup is built in one string and assigned to
        /// lalCompetitorlist at the end.
        /// </summary>
        public void GetEntList()
        {
            #region 全局变量
            string strAdhist = string.Empty;
            #endregion
            //搜索列表currentPageCount
            int currentPageCount = _pageCount;
            // A posted page size replaces the default of 10 and is stored in _pageCount so the
            // row-count dropdown can mark the matching option.
            if (Request["hdnPageCount"] != null)
            {
                currentPageCount = Convert.ToInt32(Request["hdnPageCount"]);
                _pageCount = currentPageCount;
            }
            string sql = "select count(*) from t_competitor";
            DataSet ds = DataDB.GetData.GetDataSet(sql, DB.Common.ConnectionStr.GetPath());
            DataTable dt = ds.Tables[0];
            //得到行数
            int cont = Convert.ToInt32(dt.Rows[0][0]);
            //得到总页数
            int countPageCount = cont % currentPageCount == 0 ? cont / currentPageCount : cont / currentPageCount + 1;
            int end = currentPageCount * Convert.ToInt32(_pageIndex);
            strAdhist = "<div class='aution-form-operate bor-t' onclick='addMyList()'><a class='btn-operat-small'><span>添加竞争对手到我的关注</span></a></div>";
            // Without a requested page number, the first currentPageCount rows are shown.
            string sqllist = "select t_adhost_list.name as name,t_adhost_list.url as url,t_adhost_list.id as id from t_competitor inner join t_adhost_list on t_competitor.adid=t_adhost_list.id limit 0," + currentPageCount + "";  //列表查询
            if (Request["hdnListPager"] != null)
            {
                int listPager = Convert.ToInt32(Request["hdnListPager"]);
                // A page number past the last page returns before lalCompetitorlist.Text is
                // assigned, so no new markup is written.
                if (listPager > countPageCount)
                {
                    return;
                }
                end = listPager * currentPageCount;
                end = countPageCount == listPager ? cont : end;
                _pageIndex = listPager.ToString();
                // The offset is zero-based, so page 3 at 10 rows per page becomes LIMIT 20,10.
                listPager--;
                sqllist = "select t_adhost_list.name as name,t_adhost_list.url as url,t_adhost_list.id as id from t_competitor inner join t_adhost_list on t_competitor.adid=t_adhost_list.id limit " + currentPageCount * listPager + "," + currentPageCount;
            }
            //得到列表对象
            DataSet dslist = DataDB.GetData.GetDataSet(sqllist, DB.Common.ConnectionStr.GetPath());
            DataTable dtlist = dslist.Tables[0];
            strAdhist += "<table width='100%'  id='tblAdhoslist' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop' style='border-width:1px;border-style:solid;border-color:#D6D6D6:float:right;margin-top:10px'>";
            strAdhist += "<tr><th scope='col'>公司名称</td><th width='300' scope='col'>公司URL</td><th width='120' scope='col'>操作</td></tr>";
            string Afterid = string.Empty;
            int len = 0;
            if (dtlist != null && dtlist.Rows.Count > 0)
            {
                for (int i = 0; i < dtlist.Rows.Count; i++)
                {
                    // Rows alternate on len: even rows get no class and pass 0 to changecolor on
                    // mouse-out, odd rows get bgf8 and pass 1, so the colour is restored
                    // correctly.
                    bool flag = len % 2 == 0;

                    string bgColor = "";
                    if (!flag)
                    {
                        bgColor = "bgf8"; // 奇数行背景色
                    }
                    // Each row's element ids (hang_, div, span, sName, i, del_) carry the
                    // t_adhost_list id, which is how the client script finds the row to edit or
                    // remove.
                    strAdhist += "<tr id='hang_" + dtlist.Rows[i]["id"].ToString() + "'" +
                            "onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (flag == true ? 0 : 1) + ")' class='" + bgColor + "'> " +
                            "<td><div id='div" + dtlist.Rows[i]["id"].ToString() + "' style='position:relative;'>" +
                            "<span class='form-edit_gz'" +
                            "id='span" + dtlist.Rows[i]["id"].ToString() + "' onclick=\"OpenLayer('div" + dtlist.Rows[i]["id"].ToString() + "','layer0'," + dtlist.Rows[i]["id"].ToString() + ")\" " +
                            " onMouseOver='MouseOver(" + dtlist.Rows[i]["id"] + ")' " +
                            "onMouseOut='MouseOut(" + dtlist.Rows[i]["id"].ToString() + ")'>" +
                            "<span id='sName" + dtlist.Rows[i]["id"].ToString() + "'>" + HttpUtility.HtmlEncode(dtlist.Rows[i]["name"].ToString()) + "</span>" +
                            "<i id='i" + dtlist.Rows[i]["id"].ToString() + "' class='icon-pen' style='display:none'></i></span></div> </td> " +
                            "<td>" + HttpUtility.HtmlEncode(dtlist.Rows[i]["url"].ToString()) + "</td> " +
                            "<td><a href='../ComptAnalysis/Comparekeyword.aspx?id=" + Convert.ToInt32(Request["id"]) + "&adid=" + dtlist.Rows[i]["id"].ToString() + "'>跟我对比</a>&nbsp;&nbsp;&nbsp;&nbsp;<a delid='" + dtlist.Rows[i]["id"].ToString() + "' onclick='delRow(this)' href='javascript:void(0)'" +
                            "id='del_" + dtlist.Rows[i]["id"].ToString() + "'>删除</a></td>" +
                            "</tr>";
                    // Ids are joined with a trailing comma, e.g. "4,9,12,", and stored in hdnGZId
                    // only when the page has rows.
                    Afterid = Afterid + dtlist.Rows[i]["id"].ToString() + ",";
                    len++;
                }
                hdnGZId.Value = Afterid;

            }
            else
            {
                strAdhist += "<tr id='tr_zwsj'><td colspan='3' style='text-align: center'>暂无数据！</td></tr>";
            }
            strAdhist += "</table>";
            strAdhist += "<br /><table cellpadding='0' cellspacing='0' width='100%' class='page'>";
            strAdhist += "<tr> <td></td>";
            //行数下拉菜单
            string strCount = "";
            // The options are 10, 20, 30, 40 and 50; a posted page size outside these leaves none
            // selected.
            for (int i = 1; i <= 5; i++)
            {
                string sSelected = "";
                if (i * 10 == _pageCount)
                {
                    sSelected = " selected";
                }
                strCount += "<option" + sSelected + ">" + i * 10 + "</option>";
            }
            if (null != dtlist && dtlist.Rows.Count > 0)
            {
                strAdhist += "<td class='alignR'><table><tr><td> 显示行数：</td><td><select class='select-def' onchange='changePageCount(this)' id='selDiff'>" + strCount + "</select></td><td>";
                strAdhist += "&nbsp;<a href='javascript:getListPager(1,0," + countPageCount + ")'><img src='/images/shouye.jpg' /></a>";
                strAdhist += "<a href='javascript:getListPager(" + _pageIndex + ",-1," + countPageCount + ")' style='margin-left:3px'><img src='/images/shangyiye.jpg' /></a>&nbsp;";

                // This is the last row number shown: page 3 at 10 per page with 3 rows gives 3 +
                // 2*10 = 23, next to a start line of 21.
                int trCount = len + (Convert.ToInt32(_pageIndex) - 1) * _pageCount;
                strAdhist += "&nbsp;共<span id='hangCount'>" + cont + "</span>行 第<span id='_currentPage'>" + _pageIndex + "</span>页 第<span id='startLine'>"
                  + (currentPageCount * (Convert.ToInt32(_pageIndex) - 1) + 1) + "</span>-<span id='endLine'>" + trCount + "</span>行 &nbsp;";
                strAdhist += "&nbsp;<a href='javascript:getListPager(" + _pageIndex + ",1," + countPageCount + ")'><img src='/images/xiayiye.jpg' /></a>";
                strAdhist += "<a href='javascript:getListPager(" + countPageCount + ",0," + countPageCount + ")' style='margin-left:3px'><img src='/images/weiye.jpg' /></a>&nbsp;</td></tr></table>";
            }
            else
            {
                strAdhist += "<td class='alignR'><table><tr><td> 显示行数：</td><td><select class='select-def' onchange='changePageCount(this)' id='selDiff'>" + strCount + "</select></td><td>";
                strAdhist += "&nbsp;<a href='javascript:getListPager(1,0," + countPageCount + ")'><img src='/images/shouye.jpg' /></a>";
                strAdhist += "<a href='javascript:getListPager(" + _pageIndex + ",-1," + countPageCount + ")' style='margin-left:3px'><img src='/images/shangyiye.jpg' /></a>&nbsp;";
                // With no rows, the page and line counters show 0 while the total still shows the
                // count query result.
                strAdhist += "&nbsp;共<span id='hangCount'>" + cont + "</span>行 第<span id='_currentPage'>0</span>页 第 <span id='startLine'>0</span>-<span id='endLine'>0</span> 行 &nbsp;";
                strAdhist += "&nbsp;<a href='javascript:getListPager(" + _pageIndex + ",1," + countPageCount + ")'><img src='/images/xiayiye.jpg' /></a>";
                strAdhist += "<a href='javascript:getListPager(" + countPageCount + ",0," + countPageCount + ")' style='margin-left:3px'><img src='/images/weiye.jpg' /></a>&nbsp;</td></tr></table>";
            }
            strAdhist += "</td>";
            strAdhist += "</tr>";
            strAdhist += "</table>";
            lalCompetitorlist.Text = strAdhist;
        }
    
        [AjaxPro.AjaxMethod]
        public int getDel(object delid)
        {
            long adid;
            if (!long.TryParse(Convert.ToString(delid), out adid))
            {
                return 0;
            }
            // Only the t_competitor link rows for this adid are removed; the t_adhost_list record
            // itself stays.
            string delsql = "delete from t_competitor where adid=" + adid + "";
             return DataDB.GetData.ExecNoQ(delsql, DB.Common.ConnectionStr.GetPath());
        }
         
        [AjaxPro.AjaxMethod]
        public int getUpdate(object updateId, object updateName)
        {
            int rtn = 0;
            if (!string.IsNullOrEmpty(Convert.ToString(updateId)) && !string.IsNullOrEmpty(Convert.ToString(updateName)))
            {
                long id;
                if (!long.TryParse(Convert.ToString(updateId), out id))
                {
                    return rtn;
                }
                // Backslashes and single quotes are doubled so that the name stays inside the
                // quoted SQL literal.
                string safeName = Convert.ToString(updateName).Replace("\\", "\\\\").Replace("'", "''");
                string strSql = "UPDATE t_adhost_list SET name='" + safeName + "' WHERE id=" + id;
                rtn = DataDB.GetData.ExecNoQ(strSql, DB.Common.ConnectionStr.GetPath());
            }
            return rtn;

        }

        /// <summary>
        /// The posted hidden fields hdnPageCount and hdnListPager drive the page size and page
        /// number used for the rebuild.
        /// </summary>
        protected void btnPager_Click(object sender, EventArgs e)
        {
            GetEntList();
        }
    }
}
