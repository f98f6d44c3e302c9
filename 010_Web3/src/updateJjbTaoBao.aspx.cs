/*
 * Serves a keyword bid-management page whose client script calls the AjaxPro-registered methods
 * here to list, tag and reconfigure keywords. GetKeywordInfo turns filter, sort and paging
 * arguments into a KeywordFilter and queries DBkeyword.GetKeyword. It returns HTML rows, then
 * "$$$$", then the total count, and writes the query's out string (tabls) into a hidden input.
 * Many methods take an allfalg flag; when it is 1, their keyword or rule ids come from the rows
 * returned by DBkeyword.Get_htdtableid(keyidCheck) instead of the ids passed in, and rows with an
 * active rule are separated from rows without one. Rule, priority, price, mode and tag changes are
 * passed on to DBkeyword, and batch edits are queued as tasks whose progress GetState reads and
 * StopState updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using DB.Common;
using System.Data;
using Web3._0.Code;
using DB.BU;
using DB.Lib;

/*实现按页查询关键词，包括tag筛选
 * 
 */

public partial class updateJjbTaoBao : System.Web.UI.Page
{
    /// <summary>
    /// Receives the raw value of the MyCook cookie in Get_cookievalue and is reset to empty
    /// whenever HttpCookie_Sel writes a new cookie; no member of this class reads it back.
    /// </summary>
    public string valuestype = "";//判断是否是第一次产询，以控制cookie
    /// <summary>
    /// Set through the out parameter of DBkeyword.GetKeyword in GetKeywordInfo and emitted into the
    /// hidden input htdtableid of the header row, so it holds a value only after a query has run on
    /// this same instance.
    /// </summary>
    string tabls;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers both page types with AjaxPro so that their [AjaxMethod] members can be called
        // from client script; updateJjb is registered alongside, so its Ajax methods are exposed
        // on this page too.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(updateJjbTaoBao));
        AjaxPro.Utility.RegisterTypeForAjax(typeof(updateJjb)); 
    }

    [AjaxPro.AjaxMethodAttribute]
    public bool Get_cookievalue()
    {
        // Reports whether the request carries a MyCook cookie and, if it does, copies the cookie's
        // whole value into valuestype. Any exception is swallowed and reported as false.
        try
        {
            bool result = false;
            HttpCookie cookie = HttpContext.Current.Request.Cookies["MyCook"];

            if (HttpContext.Current.Request.Cookies["MyCook"] != null)
            {
                valuestype = cookie.Value;
                result = true;
            }

            return result;
        }
        catch (Exception)
        {
            return false;
        }
    }

    //写入cookie主方法
    public void HttpCookie_Sel(string txt)
    {
        // An empty txt leaves the existing cookie untouched. Otherwise a new MyCook cookie with a
        // single txt subkey is added to the response. No expiry is set, so the browser keeps it
        // only for the session.
        if (txt != "")
        {
            valuestype = "";
            HttpCookie cookie = new HttpCookie("MyCook");
            cookie.Values.Add("txt", txt);
            HttpContext.Current.Response.Cookies.Add(cookie);
        }
    }



    #region  删除已有的标签
    /// <summary>
    /// 添加tag
    /// </summary>
    /// <param name="strKeywordRealids"></param>
    /// <param name="tagName"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethodAttribute]
    public string AddMyTag(int accountId, string strKeywordRealids, string tagName, int allfalg, string keyidCheck)
    {
        string[] idArray;
        // allfalg 1 means the tag applies to every keyword matched by the stored query: the
        // comma-separated keyids come from Get_htdtableid instead of strKeywordRealids. Empty
        // segments are dropped, so "5,,7," yields two ids.
        if (allfalg == 1)
        {
            idArray = Get_htdtableid(keyidCheck.ToString()).Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        }
        else
        {
            idArray = strKeywordRealids.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        }
        // An empty selection returns the string "false" without touching the database; this method
        // answers the Ajax caller with text, while DelMyTag returns a bool.
        if (idArray == null || idArray.Length == 0)
        {
            return "false";
        }
        else
        {
            // The string ids are converted to long[] and DBkeyword.AddTagInfo attaches tagName to
            // them for the account; its bool result becomes "true" or "false".
            long[] intIds = IntArrayToStringArray.ConvertTo(idArray);
            if (DBkeyword.AddTagInfo(accountId, intIds, tagName))
            {
                return "true";
            }
            else
            {
                return "false";
            }
        }
    }

    /// <summary>
    /// Selects ids the same way as AddMyTag, but removes tagName through DBkeyword.DelTagInfo and
    /// returns its bool directly. An empty id list yields false.
    /// </summary>
    [AjaxPro.AjaxMethodAttribute]
    public bool DelMyTag(int accountId, string strKeywordRealids, string tagName, int allfalg, string keyidCheck)
    {
        string[] idArray;
        if (allfalg == 1)
        {
            idArray = Get_htdtableid(keyidCheck.ToString()).Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        }
        else
        {
            idArray = strKeywordRealids.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        }
        if (idArray == null || idArray.Length == 0)
        {
            return false;
        }
        else
        {
            long[] intIds = IntArrayToStringArray.ConvertTo(idArray);
            bool re = DBkeyword.DelTagInfo(accountId, intIds, tagName);
            return re;
        }
    }
    #endregion

    #region 获取匹配的ID


    /// <summary>
    /// Runs the stored query string through DBkeyword.Get_htdtableid and joins the keyid of each
    /// row into a comma-terminated list, e.g. rows 12 and 40 give "12,40,". A null, table-less or
    /// empty result gives "". Callers split with RemoveEmptyEntries, which absorbs the trailing
    /// comma.
    /// </summary>
    public string Get_htdtableid(string Tsql)
    {
        DataSet ds = DBkeyword.Get_htdtableid(Tsql.ToString());
        if (ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
        {
            return "";
        }
        else
        {
            StringBuilder str = new StringBuilder();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                str.Append(dr["keyid"].ToString()).Append(",");
            }
            return str.ToString();
        }
    }
    #endregion

    #region 数据展示

    /// <summary>
    /// Builds one page of the keyword grid as HTML. The result is the markup, then "$$$$", then the
    /// total row count reported by the query (queryRet), so the client can split it; each early
    /// exit also ends in "$$$$0". The sort argument carries two values joined by '$': the sort key
    /// and the page width in pixels.
    /// </summary>
    [AjaxPro.AjaxMethodAttribute]
    public string GetKeywordInfo(string table_txt,
        string pica, string picb, 
        string txtboxz, string txtboxggz,
        int accountId, int objId,
        int objType, string searchKeyword, int isfuzzy, int dateType,
        string strfilters, int ruleShow, string sort, int sortType,
        int pageIndex, int pageCount, string tagName,
        string accountRegion, int iscpc, string isplancpc, int isValid, int planStop, int policy, int Pattern, int selLevel)
    {
        // Stores table_txt in the MyCook cookie before any other work; an empty string leaves the
        // previous cookie in place.
        HttpCookie_Sel(table_txt);
 
        
        int queryRet = 0;//取数据

        // A paused plan skips the query and returns a one-row message whose link calls
        // downKeyall(accountId) so the user can re-sync.
        if (planStop == 1)//已暂停的
        {
            return "<tr><td colspan='8' align=\"center\">本系列处在暂停状态！如果您在淘宝后台已经开启，请重新<a href='#' onclick='downKeyall(" + accountId + ")'>同步数据</a>！</td></tr>" + "$$$$0";
        }

        // tagNames is a one-element array holding "" and is passed to GetKeyword as it is; the
        // tagName argument is passed separately.
        string[] tagNames = { ""};
        string searchKeywords = "";

        KeywordFilter SearchForm1 = new KeywordFilter();

        SearchForm1.selectid = objId;
        SearchForm1.selectType = (TKObjType)objType;
        // Single quotes are removed from the search text before it goes into the filter.
        searchKeyword = searchKeyword.Replace("'", "");
        // isfuzzy 3 is a multi-keyword search: each non-empty line becomes an entry followed by
        // "||", so "shoe\nhat\n" becomes "shoe||hat||". Any other value passes the text through
        // unchanged. In every case isfuzzy is also stored as keywordIsExact.
        if (isfuzzy == 3)
        {
            string[] items = searchKeyword.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

            for (int j = 0; j < items.Length; j++)
            {
                searchKeywords = searchKeywords + items[j] + "||";
            }
            SearchForm1.keyword = searchKeywords;
        }
        else
        {
            SearchForm1.keyword = searchKeyword;
        }
        SearchForm1.keywordIsExact = isfuzzy;
        SearchForm1.EffDays = dateType;
        SearchForm1.ruleShow = ruleShow;

        List<EffFilter> htEffs = new List<EffFilter>();
        // strfilters is a '|'-separated list of "type,min,max" triples, e.g. "3,10,|5,,2" gives
        // {3,10,-1} and {5,-1,2}: an empty or unparsable bound becomes -1. Each triple needs three
        // comma fields and an integer type; with fewer fields the indexing throws, and a
        // non-integer type makes int.Parse throw.
        string[] tmpStrs = strfilters.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        foreach (string tmpStr in tmpStrs)
        {
            string[] arr = tmpStr.Split(",".ToCharArray());
            double tmpMin;
            double.TryParse(arr[1], out tmpMin);
            if (!double.TryParse(arr[1], out tmpMin))
                tmpMin = -1;

            double tmpMax = 0;
            if (!double.TryParse(arr[2], out tmpMax))
                tmpMax = -1;

            EffFilter iteam = new EffFilter();
            iteam.efftype = (EffType)int.Parse(arr[0]);
            iteam.min = tmpMin;
            iteam.max = tmpMax;
            htEffs.Add(iteam);
        }
        SearchForm1.effFilter = htEffs;

        string orderBy = "";
        string tableWith2 = "1440";
        string tabilewe = "1071px";
        string tabilew = "832px";

        // The part after '$' is the total width. The outer row container is that width minus 200,
        // and the scrolling right pane is narrower by a further 239. For "kw$1440" this gives
        // 1240px and 1001px. A sort string without '$' makes the index throw, and a non-numeric
        // width makes int.Parse throw.
        tableWith2 = sort.Split('$')[1];
        int num1 = int.Parse(tableWith2) - 200;
        tabilewe = num1.ToString() + "px";
        num1 = int.Parse(tableWith2) - 200 - 239;
        tabilew = num1.ToString() + "px";

        sort = sort.Split('$')[0];

        // An empty sort key falls back to state; unknown keys also reach state through the default
        // branch of the switch.
        if (sort == "")
            sort = "st";

        // Maps the short client key to the ORDER BY column or columns. "le" is written in
        // bracketed form as [level], and "lp" covers the two columns kpostype and lastpos.
        switch (sort)
        {
            case "qs":
                orderBy = "qscore";
                break;
            case "st":
                orderBy = "state";
                break;
            case "pl":
                orderBy = "planname";
                break;
            case "gr":
                orderBy = "groupname";
                break;
            case "kw":
                orderBy = "keyword";
                break;
            case "le":
                orderBy = "[level]";
                break;
            case "go":
                orderBy = "rolegoalid";
                break;
            case "pr":
                orderBy = "price";
                break;
            case "mth":
                orderBy = "matchtype";
                break;
            case "ma":
                orderBy = "maxprice";
                break;
            case "ar":
                orderBy = "areaid";
                break;
            case "clicks":
                orderBy = "clicks";
                break;
            case "showtimes":
                orderBy = "showtimes";
                break;
            case "cpc":
                orderBy = "cpc";
                break;
            case "mo":
                orderBy = "rolemode";
                break;
            case "mm":
                orderBy = "maxpricemode";
                break;
            case "lp": orderBy = "kpostype,lastpos"; break;
            default: orderBy = "state"; break;
        }
        // sortType 0 appends asc; any other value sorts descending. For "lp" the direction must be
        // applied to both columns, giving "kpostype desc,lastpos desc". For example, "pr" with
        // sortType 1 gives "price desc".
        if (sortType == 0)
            orderBy = orderBy + " asc";
        else if (sort == "lp")
            orderBy = "kpostype desc,lastpos desc";
        else
            orderBy = orderBy + " desc";

        // Empty price bounds stay 0; non-empty text must be a valid double, or double.Parse
        // throws.
        double fromPrice = 0;
        double toPrice = 0;
        if (pica != "")
          fromPrice = double.Parse(pica);
        if (picb != "")
            toPrice = double.Parse(picb);

        // Null text box values are normalised to "" before they are passed on to GetKeyword.
        if (txtboxz==null)
            txtboxz = "";

        if (txtboxggz == null)
            txtboxggz = "";

        // Fetches one page (pageIndex, with pageCount rows). The total match count comes back
        // through queryRet and a string through tabls; the other literal arguments are fixed for
        // this page.
        var dt = DB.BU.DBkeyword.GetKeyword("2012", 0, accountId, tagName, SearchForm1, orderBy, iscpc, isplancpc, isValid, pageIndex, pageCount, out queryRet, out tabls, -1, policy, Pattern, tagNames, fromPrice, toPrice, txtboxz, txtboxggz, "-1", "", selLevel);
         
        // A non-positive count or an empty first table is treated as "no data". The tip about an
        // unsynced account appears only for the unfiltered account-wide view: no keyword, no rule
        // filter and no effect filters. The inline script disables the Downloads control.
        if (queryRet <= 0 || dt == null || dt.Tables.Count < 1 || dt.Tables[0].Rows.Count < 1)
        {
            string tipStr = "暂无数据！";
            if (SearchForm1.selectType == TKObjType.E_ACCOUNT
                && string.IsNullOrEmpty(SearchForm1.keyword)
                 && SearchForm1.ruleShow <= 0
                && SearchForm1.effFilter.Count == 0)
            {
                tipStr = "您未同步数据或者账户有效数据为空！";
            }
            return "<tr><td colspan='8' align=\"center\"><span id='mie' onclick='Get_count(0);'><script type=\"text/javascript\">$(\"#Downloads\").attr(\"disabled\", \"disabled\"); </script>" + tipStr + "</td></tr>$$$$0";
        }
        else
        {
            StringBuilder strRet = new StringBuilder();

            int index = 0;

            #region 生成表头
            // istoolip is true for pages of at most 100 rows. It turns on the hover-to-edit markup
            // and edit links in each row; larger pages get plain cells.
            bool istoolip = false;
            if (pageCount <= 100) { istoolip = true; }

            // The header is split into a fixed left block (checkbox, status, keyword) and a right
            // block named frScrollLeft with overflow-x hidden. Every data row has the same two
            // halves, so the columns line up.
            strRet.Append("<div id='trfixed' style='width:" + tabilewe + "; height:33px;z-index:1'>");

            strRet.Append("<div class='fl' style='width:200;height:33px' >");
            strRet.Append("<table width='100%' height='33px' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop-border'>");
            strRet.Append("<tr>");
            // The first header cell re-enables Downloads and emits hidden inputs carrying tabls
            // and the mediaid of the first data row. The empty-result check above guarantees that
            // this row exists.
            strRet.Append("<th width='20' scope='col'> <script type=\"text/javascript\">$(\"#Downloads\").attr(\"disabled\", \"\"); </script><input type='hidden'  id='htdtableid' value=\"" + tabls + "\" /> <input type='hidden'  id='mediaidtype' value=\"" + dt.Tables[0].Rows[0]["mediaid"].ToString() + "\" /></th>");
            // Each sortable header calls GetDataNew(1, key) with a key the switch above
            // understands. The active column shows SetupFun.GetSortMark(sortType); the others show
            // a neutral arrow icon.
            strRet.Append("<th width='40' scope='col' ><a href='#' style='text-decoration:none;' onclick=\"GetDataNew(1,'st');\">状态")
                .Append(sort == "st" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                .Append("</a></th>");
            strRet.Append("<th width='140' scope='col'> <a href='#' style='text-decoration:none;' onclick=\"GetDataNew(1,'kw');\">关键词")
                .Append(sort == "kw" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                .Append("&nbsp;</a></th>");
            strRet.Append("</tr></table>");
            strRet.Append("</div>");

            strRet.Append("<div class='fr' style='width:"+tabilew+";overflow-x:hidden;height:33px' name='frScrollLeft'>");
            strRet.Append("<table width='100%'  height='33px' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop-border'>");
            strRet.Append("<tr>");
            strRet.Append("<th width='140' scope='col'> <a href='#' style='text-decoration:none;' onclick=\"GetDataNew(1,'gr');\">宝贝")
                .Append(sort == "gr" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                .Append("&nbsp;</a></th>");
            strRet.Append("<th width='110' scope='col'> <a href='#'  style='text-decoration:none;' onclick=\"GetDataNew(1,'pl');\">广告计划")
                .Append(sort == "pl" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                .Append("&nbsp;</a></th>");
            // When iscpc is 1, the priority column is shown without a sort link.
            if (iscpc != 1)
                strRet.Append("<th width='70' scope='col'> <a href='#' style='text-decoration:none;' onclick=\"GetDataNew(1,'le');\">优先级")
                    .Append(sort == "le" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                    .Append("&nbsp;</a></th>");
            else
                strRet.Append("<th width='70' scope='col'>优先级")
                    .Append("</th>");
            strRet.Append("<th width='180'> <a href='#' style='text-decoration:none;' onclick=\"GetDataNew(1,'go');\">竞价策略")
                .Append(sort == "go" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                .Append("&nbsp;</a></th>");
            strRet.Append("<th width='80' scope='col'> <a href='#' style='text-decoration:none;' onclick=\"GetDataNew(1,'pr');\">当前价格")
                .Append(sort == "pr" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                .Append("&nbsp;</a></th>");
            strRet.Append("<th width='130' scope='col'> <a href='#' style='text-decoration:none;' onclick=\"GetDataNew(1,'ma');\">出价上下限")
                .Append(sort == "ma" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                .Append("&nbsp;</th>");
            strRet.Append("<th width='90'scope='col'> <a href='#' style='text-decoration:none;' onclick=\"GetDataNew(1,'qs');\">质量度")
                .Append(sort == "qs" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                .Append("&nbsp;</a></th>");
            strRet.Append("<th width='90'scope='col'> <a href='#' style='text-decoration:none;' onclick=\"GetDataNew(1,'mm');\">调价上限")
                .Append(sort == "mm" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                .Append("&nbsp;</a></th>");
            strRet.Append("<th width='90' scope='col'> <a href='#' style='text-decoration:none;' onclick=\"GetDataNew(1,'mo');\">竞价模式")
                .Append(sort == "mo" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                .Append("&nbsp;</a></th>");
            strRet.Append("<th width='70' scope='col'> <a href='#' style='text-decoration:none;' style='text-decoration:none;' onclick=\"GetDataNew(1,'clicks');\">点击量")
                .Append(sort == "clicks" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                .Append("&nbsp;</a></th>");
            strRet.Append("<th width='70' scope='col'> <a href='#' style='text-decoration:none;' style='text-decoration:none;' onclick=\"GetDataNew(1,'showtimes');\">展现量")
                .Append(sort == "showtimes" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                .Append("&nbsp;</a></th>");
            strRet.Append("<th width='90' scope='col'> <a href='#' style='text-decoration:none;' onclick=\"GetDataNew(1,'mth');\">匹配模式")
                .Append(sort == "mth" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                .Append("&nbsp;</a></th>");
            strRet.Append("<th width='100' scope='col'> <a href='#' style='text-decoration:none;' onclick=\"GetDataNew(1,'lp');\">历史排位")
                .Append(sort == "lp" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>")
                .Append("&nbsp;</a></th>");
            strRet.Append("</tr></table>");
            strRet.Append("</div>");
            strRet.Append("</div>");
            #endregion


            int index1 = 0;

            foreach (DataRow dr in dt.Tables[0].Rows)
            {

                #region 状态
                // tagCheck marks a keyword that has both plan and group ids and state "0". Only
                // such rows get the running icon, and only they can get a role id, goal text,
                // priority and bound prices below, unless the CPC override applies. Other rows
                // keep the pause icon.
                bool tagCheck = false;
                string state = "icon_pause.gif";
                string strTip = "";
                if (dr["planid"].ToString() == "" || dr["groupid"].ToString() == "")
                {
                    strTip = "尚未设置竞价规则";
                }
                else
                {
                    if (dr["state"].ToString() == "0")//status==0
                    {
                        state = "icon-status.gif";
                        strTip = "已开启智能竞价";
                        tagCheck = true;
                    }
                    else
                    {
                        strTip = "尚未设置竞价规则";
                    }
                }
                #endregion

                #region 策略

                string rolegoalstr = "";
                // Goal id 404 is displayed as 未竞价; other ids are resolved to a name through
                // share.GetGoalNameByid and lower-cased.
                if (tagCheck && dr["rolegoalid"].ToString()!="")
                {
                    if (dr["rolegoalid"].ToString() == "404")
                    {
                        rolegoalstr = "未竞价";
                    }
                    else
                        rolegoalstr = share.GetGoalNameByid(Convert.ToInt32(dr["rolegoalid"].ToString())).ToLower();
                }
                #endregion

                #region 优先级
                string priortylevel = "";
                if (tagCheck && dr["level"].ToString() != "")
                {
                    // Priority text is shown for active rows that have a level, unless the goal is
                    // SEMRuleType.CPC_TYPE. Level "1" shows 优先 and any other level shows 普通.
                    if (dr["rolegoalid"].ToString() == "" || Convert.ToInt32(dr["rolegoalid"]) != SEMRuleType.CPC_TYPE)
                        priortylevel = dr["level"].ToString() == "1" ? "优先" : "普通";
                }
                #endregion

                #region 竞价模式时间
                string rolemodelLink = "";
                string rolemodeA = "";
                string finalTimeLink = "";
                string rolemodel = "0";
                bool ststusflag = true;
                // Edit links are built only for active rows with a real role id, meaning neither
                // empty nor "0". Otherwise rolemodel stays "0", which is also the value the
                // checkbox carries.
                if (tagCheck && dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                {
                    rolemodel = dr["roleid"].ToString();

                    if (dr["rolegoalid"].ToString() != "")
                    {
                        // This anchor is left open here; the priority cell's markup closes it
                        // after the pen icon.
                        rolemodelLink = "<a  class='PL5'  style='text-decoration: none;'  id='aEditLevel" + rolemodel + "' onclick=\"OpenLayer('no" + dr["keyid"].ToString() + "', 'divEditOneLevel', " + rolemodel + ", " + dr["level"].ToString() + "); return false;\">";

                        // Loads the rule by role id to prefill the rule editor with its three
                        // goals, three modes and execcnt. The code reads Rows[0], so it expects at
                        // least one rule row, and it runs one extra query for each displayed row.
                        DataTable dt1 = DB.BU.DBkeyword.Get_t_tf_role_ArraList(Convert.ToInt64(rolemodel)).Tables[0];
                        finalTimeLink = "<a class='PL5'  style='text-decoration: none;'  id='aEditRolegoal" + rolemodel + "' onclick=\"OpenLayer('aEditRolegoal" + rolemodel + "', 'divEditRule', " + rolemodel + ", '" + dt1.Rows[0]["rolegoalid"] + "$" + dt1.Rows[0]["rolegoalid2"] + "$" + dt1.Rows[0]["rolegoalid3"] + "',2,'" + dr["maxprice"].ToString() + "$" + dr["minprice"].ToString() + "','" + dt1.Rows[0]["rolemode"] + "$" + dt1.Rows[0]["rolemode2"] + "$" + dt1.Rows[0]["rolemode3"] + "','" + dt1.Rows[0]["execcnt"] + "');return false;\">";

                        if (istoolip)
                        {
                            // The price-bound editor link exists only on small pages; when
                            // rolemodeA stays empty, the bounds cell below is rendered without
                            // hover editing.
                            rolemodeA = "<a  class='PL5' style='text-decoration: none;' id='aEditMaxPrice" + rolemodel + "' onclick=\"OpenLayer('aEditMaxPrice" + rolemodel + "', 'divEditOnePrice', " + rolemodel + ", '" + dr["maxprice"].ToString() + "$" + dr["minprice"].ToString() + "');return false;\">";
                        }
                    }
                }

                // A CPC-mode page, or a keyword whose cntplancpc is "1", overrides the row: it is
                // shown as running with goal text 降低平均cpc and no rule-edit link. ststusflag
                // becomes false, which turns off the hover editor in the goal cell.
                if (iscpc == 1 || dr["cntplancpc"].ToString() == "1")
                {
                    rolegoalstr = "降低平均cpc";
                    finalTimeLink = "";
                    state = "icon-status.gif";
                    strTip = "已开启智能竞价";
                    ststusflag = false;
                }
                #endregion
                KeywordMatchType matchType = default(KeywordMatchType);
                // Even rows keep the default background and odd rows get class bgf8. The same flag
                // is passed to changecolor, so mouse-out restores the right shade.
                bool mod = index % 2 == 0;
                strRet.Append("<div style='width:" + tabilewe + ";height:33px;' " + (mod ? "" : " class='bgf8'")
                    + " onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," + (mod ? '0' : '1') + ")'>");
                strRet.Append("<div class='fl'  style='width:200;height:33px;' >");
                strRet.Append("<table width='100%' height='33px' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop-border'>");
                strRet.Append("<tr>");
                if (tagCheck)
                {
                    // Checkboxes get sequential ids cbkey0, cbkey1 and so on across the page, and
                    // carry the row's ids as attributes. Inactive rows report roleid, level and
                    // rolegoalid as 0.
                    strRet.Append("<td  width='20' >"
                        + "<input type='checkbox' id='cbkey" + index1++ + "' name='cbKeywords' roleid='" + rolemodel
                        + "' planid='" + dr["planid"] + "' groupid='" + dr["groupid"] + "' keyid='" + dr["keyid"]
                        + "' keyword='" + dr["keyword"] + "' level='" + dr["level"] + "' rolegoalid='" + dr["rolegoalid"]
                        + "' qscore='" + dr["qscore"] + "' /></td>");
                }
                else
                {
                    strRet.Append("<td width='20' >"
                       + "<input type='checkbox' id='cbkey" + index1++ + "' name='cbKeywords' roleid='0' planid='" + dr["planid"]
                       + "' groupid='" + dr["groupid"] + "' keyid='" + dr["keyid"] + "' keyword='" + dr["keyword"]
                       + "' level='0' rolegoalid='0'  qscore='" + dr["qscore"] + "'  /></td>");
                }

                strRet.Append("<td   width='40' class='alignC' ><img src='../images/" + state + "' title='" + strTip + "' /></td>");
                // The full keyword goes into the tooltip, while the cell shows the shortened text
                // from SetupFun.Get_Substring. The group and plan name cells below follow the same
                // pattern.
                strRet.Append("<td  width='140'  ><label title='" + dr["keyword"] + "'>").Append(SetupFun.Get_Substring(dr["keyword"].ToString())).Append("</label></td>");
                strRet.Append("</tr></table></div>");

                #region 策略优先级时间条件
                strRet.Append("<div class='fr' style='width:" + tabilew + ";overflow-x:hidden;height:33px;' name='frScrollLeft' >");
                strRet.Append("<table width='100%' border='0'  height='33px' cellspacing='0' cellpadding='0' class='tbl-Ttop-border'><tr >");
                strRet.Append("<td width='140'><label title='" + dr["groupname"] + "'>").Append(SetupFun.Get_Substring(dr["groupname"].ToString())).Append("</label></td>");
                strRet.Append("<td width='110'><label title='" + dr["planname"] + "'>").Append(SetupFun.Get_Substring(dr["planname"].ToString())).Append("</label></td>");
                // On small pages the priority cell holds a hidden editable copy and a visible
                // copy, swapped by MouseOver and MouseOut on keyid; the pen icon is followed by
                // the closing tag for rolemodelLink. With iscpc 1 the editable copy is left out.
                if (priortylevel != "")
                {
                    if (istoolip)
                    {
                        strRet.Append("<td width='70' class='alignC'   onmouseover='MouseOver(" + dr["keyid"].ToString() + ")' onmouseout='MouseOut(" + dr["keyid"].ToString() + ")'>"
                                + (iscpc == 1 ? "" : "<p id='no" + dr["keyid"].ToString() + "' style='display:none;'  class='form-edit' >" + priortylevel + rolemodelLink) + "<i  class='icon-pen' ></i></a></p><p id='nono" + dr["keyid"].ToString() + "'>" + priortylevel + rolemodelLink + "</p></td>");
                    }
                    else
                    {
                        strRet.Append("<td width='70' >" + (iscpc == 1 ? "" : priortylevel + "</td>"));
                    }
                }
                else
                {
                    strRet.Append("<td width='70'   >" + priortylevel + "</td>");
                }
                #endregion

                #region 竞价策略
                string goalTitle = "";
                string goalText = "";
                if (dr["postype"].ToString() == "100" || dr["postype"].ToString() == "101")
                {
                    if (dr["follwurl"].ToString() != "")
                    {
                        string follwurl = dr["follwurl"].ToString().Replace("http://", "");
                        goalTitle = rolegoalstr + "：" + follwurl;
                        goalText = SubStrBeautiful.cutStr(goalTitle, 15, "...");
                    }
                    else
                    {
                        goalTitle = rolegoalstr + "：";
                        goalText = rolegoalstr + "：";
                    }
                }
                else
                {
                    goalTitle = rolegoalstr;
                    goalText = rolegoalstr;
                }

                string loopImg = "<img src='../images/refresh.png' width='24px' height='24px' title='循环运行'/>";
                if (goalText != "")
                {
                    // execcnt "0" is shown with the loop icon (循环运行) and any other value with the
                    // single-run arrow. In both cases the hover editor appears only on small pages
                    // where the CPC override did not apply.
                    if (dr["execcnt"].ToString() == "0")
                    {
                        if (istoolip && ststusflag)
                        {
                            strRet.Append("<td width='180'  class='alignC'  onmouseover='MouseOverjj(" + dr["keyid"].ToString() + ")' onmouseout='MouseOutjj(" + dr["keyid"].ToString() + ")' title='")
                                .Append(goalTitle)
                                .Append("'><p id='jj" + dr["keyid"].ToString() + "' style='display:none;'  class='form-edit'>")
                                .Append(loopImg).Append(goalText).Append(finalTimeLink)
                                .Append("<i  class='icon-pen' ></i></a></p><p id='jjno" + dr["keyid"].ToString() + "' >")
                                .Append(loopImg).Append(goalText)
                                .Append("</p></td>");
                        }
                        else
                        {
                            strRet.Append("<td  width='180' class='alignC'   title='").Append(goalTitle).Append("'>")
                                .Append(loopImg).Append(goalText).Append("</p></td>");
                        }
                    }
                    else
                    {
                        if (istoolip && ststusflag)
                        {
                            strRet.Append("<td width='180' class='alignC'  onmouseover='MouseOverjj(" + dr["keyid"].ToString() + ")' onmouseout='MouseOutjj(" + dr["keyid"].ToString() + ")' title='")
                                .Append(goalTitle)
                                .Append("'><span id='jj" + dr["keyid"].ToString() + "' style='display:none;'><p class='form-edit'>")
                                .Append("<img src='../images/arrow_right_16.png'   title='单次运行'/>").Append(goalText).Append(finalTimeLink)
                                .Append("<i  class='icon-pen' ></i></a></p></span>")
                                .Append("<span id='jjno" + dr["keyid"].ToString() + "' ><img src='../images/arrow_right_16.png'  title='单次运行'/>")
                                .Append(goalText).Append(finalTimeLink)
                                .Append("</span></td>");
                        }
                        else
                        {
                            strRet.Append("<td width='180' class='alignC'  title='").Append(goalTitle).Append("'>")
                                .Append("<img src='../images/arrow_right_16.png'  title='单次运行'/>").Append(goalText).Append("</td>");
                        }
                    }
                }
                else
                {
                    strRet.Append("<td width='180' class='alignC' title='").Append(goalTitle).Append("'>").Append(goalText).Append("</td>");
                }
                #endregion

                #region 当前价格
                // An empty price shows nothing; otherwise it is formatted with two decimals, e.g.
                // 1.5 gives ￥1.50.
                string priceStr = dr["price"].ToString() == "" ? "" : "￥" + Convert.ToDouble(dr["price"]).ToString("f2");
                // Small pages add a hidden editable copy with id price{keyid}; both layouts keep a
                // priceto{keyid} paragraph holding the visible price.
                if (istoolip)
                {
                    strRet.Append("<td width='80' class='alignC' ><p id='price" + dr["keyid"].ToString() + "' style='display:none;'  class='form-edit'>")
                        .Append(priceStr);
                    strRet.Append("<i  class='icon-pen'></i></p><p  id='priceto" + dr["keyid"].ToString() + "'>")
                        .Append(priceStr)
                        .Append("</p></td>");
                }
                else
                {
                    strRet.Append("<td width='80' class='alignC'>")
                        .Append("<p  id='priceto" + dr["keyid"].ToString() + "'>")
                        .Append(priceStr)
                        .Append("</p>")
                        .Append("</td>");
                }
                #endregion

                #region 出价上下限
                // Bounds are shown only for active rows, and the maximum and minimum are printed
                // back to back, e.g. ￥2.00￥0.50.
                string maxStr = (tagCheck && dr["maxprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["maxprice"]).ToString("f2") : "";
                string minStr = (tagCheck && dr["minprice"].ToString() != "") ? "￥" + Convert.ToDouble(dr["minprice"]).ToString("f2") : "";
                string priceLink = iscpc == 1 ? "" : rolemodeA;
                // Without an edit link the bounds cell is plain text. Otherwise it repeats the
                // hidden-and-visible pair used by the other editable cells, with ids tj{keyid} and
                // tjno{keyid}.
                if (rolemodeA == "")
                {
                    strRet.Append("<td width='130' class='alignC'>").Append(maxStr).Append(minStr).Append("</td>");
                }
                else
                {
                    strRet.Append("<td width='130' class='alignC' onmouseover='MouseOvertj(" + dr["keyid"].ToString() + ")' onmouseout='MouseOuttj(" + dr["keyid"].ToString() + ")' ><p id='tj" + dr["keyid"].ToString() + "' style='display:none;'  class='form-edit'>")
                        .Append(maxStr).Append(priceLink)
                        .Append(minStr).Append(priceLink)
                        .Append("<i  class='icon-pen' ></i></a></p><p  id='tjno" + dr["keyid"].ToString() + "'>")
                        .Append(maxStr).Append(priceLink)
                        .Append(minStr).Append(iscpc == 1 ? "" : rolemodeA + "</a>")
                        .Append("</p></td>");
                }
                #endregion

                #region 质量度
                // An empty quality score counts as 0, for which Get_DataNew_String returns no
                // stars; the raw score text is printed before the star markup.
                int qscore = dr["qscore"].ToString() == "" ? 0 : Convert.ToInt32(dr["qscore"].ToString());
                string QSStar = Get_DataNew_String(qscore);
                strRet.Append("<td  width='90' align='right'><span class='starts mrt10'>" + dr["qscore"].ToString())
                    .Append(QSStar)
                    .Append("</span></td>");
                #endregion

                #region 调价上限
                // maxpricemode values 0, 1, 3 and 4 get a short label with the full text as
                // tooltip; any other value, including 2, leaves the cell empty.
                string maxpricemode = dr["maxpricemode"].ToString();
                if (maxpricemode == "0")
                    strRet.Append("<td width='90' align='right'  title='设置为调价上限'>").Append("设置为调...").Append("</td>");
                else if (maxpricemode == "1")
                    strRet.Append("<td width='90' align='right' title='恢复原价'>").Append("恢复原价").Append("</td>");
                else if (maxpricemode == "3")
                    strRet.Append("<td width='90' align='right'  title='质量度高(4分)的保持调价上限，低的恢复原价'>").Append("质量度高的..").Append("</td>");
                else if (maxpricemode == "4")
                    strRet.Append("<td width='90' align='right'  title='达到调价上限，竞争当前排位最低价格'>").Append("达到调价上..").Append("</td>");
                else
                    strRet.Append("<td width='90' align='right'>").Append("</td>");
                #endregion

                #region 竞价模式
                // rolemode "0" is shown as 快速模式 and "1" as 经济模式; any other value leaves the cell
                // blank.
                if (dr["rolemode"].ToString() == "0")
                    strRet.Append("<td width='90' align='right'>").Append("快速模式").Append("</td>");
                else if (dr["rolemode"].ToString() == "1")
                    strRet.Append("<td width='90' align='right'>").Append("经济模式").Append("</td>");
                else
                    strRet.Append("<td width='90' align='right'>").Append("</td>");
                #endregion

                #region 点击量、展现量、匹配方式
                strRet.Append("<td width='70' class='alignC'>")
                    .Append(dr["clicks"])
                    .Append("</td>");
                strRet.Append("<td width='70' class='alignC'>")
                    .Append(dr["showtimes"])
                    .Append("</td>");
                // An empty match type leaves the enum at its default value. The enum name 短语 is
                // displayed as 中心词, and all other names are printed as they are.
                if (dr["matchtype"].ToString() != "")
                {
                    matchType = (KeywordMatchType)Convert.ToInt32(dr["matchtype"]);
                }
                if (matchType.ToString().Equals("短语"))
                {
                    strRet.Append("<td width='90' class='alignC'>")
                    .Append("中心词")
                    .Append("</td>");
                }
                else
                {
                    strRet.Append("<td width='90' class='alignC'>")
                    .Append(matchType)
                    .Append("</td>");
                }
                #endregion

                // Hovering the history cell shows the hidden refresh icon; clicking it calls
                // RefreshKeyID with the keyword id and the account id.
                string refreshStyle = " onmouseover='MouseRefreshRf(" + dr["keyid"].ToString() + ")' onmouseout='MouseOutRefreshRf(" + dr["keyid"].ToString() + ")'";

                string refreshImg0 = "<img src='../images/refreshshu.png' width='24px' height='24px' title='刷新排位' id='rhis" + dr["keyid"].ToString() + "' style='display:none;cursor:pointer;' onclick='RefreshKeyID(" + dr["keyid"].ToString() + "," + accountId + ")'  />";

                #region 历史排位
                // lastpos "0" is shown as 未检测, "-1" as 网络不稳 and "9999" as 没有排位; any other value is
                // printed as the position itself.
                if (dr["lastpos"].ToString() != "0")
                {
                    if (dr["lastpos"].ToString() == "-1")
                    {
                        strRet.Append("<td  width='100' class='alignC' " + refreshStyle + " title='网络不稳，稍后再试' id='spanLastPos" + dr["keyid"].ToString() + "' >")
                            .Append("<span>网络不稳</span>")
                            .Append(refreshImg0 + "</td>");
                    }
                    else if (dr["lastpos"].ToString() == "9999")
                    {
                        strRet.Append("<td  width='100' class='alignC' " + refreshStyle + ">")
                            .Append("<span id='spanLastPos" + dr["keyid"].ToString() + "'>没有排位</span>")
                            .Append(refreshImg0 + "</td>");
                    }
                    else
                    {
                        strRet.Append("<td  width='100'class='alignC' " + refreshStyle + " ><span id='spanLastPos" + dr["keyid"].ToString() + "'>")
                            .Append(dr["lastpos"] + "</span>" + refreshImg0)
                            .Append("</td>");
                    }
                }
                else
                {
                    strRet.Append("<td  width='100' class='alignC' " + refreshStyle + " title='未检测' id='spanLastPos" + dr["keyid"].ToString() + "' >")
                        .Append("<span>未检测</span>")
                        .Append(refreshImg0 + "</td>");
                }
                #endregion

                strRet.Append("</tr>");
                strRet.Append("</table></div></div>");

                // index drives the alternating row shading, and index1 numbers the checkboxes;
                // both advance once per row.
                index++;
            }

            // The total count follows the markup after "$$$$", e.g. the rows' HTML followed by
            // "$$$$57".
            return strRet.ToString() + "$$$$" + queryRet;
        }
    }

    /// <summary>
    /// Maps a quality score to star markup. 20–29 gives two orange stars, 30–39 gives three, and 40
    /// or above gives a 需同步新数据 note. 11, 12 and 13 each give a single special icon. Every other
    /// value, including 0–10 and 14–19, yields "".
    /// </summary>
    public string Get_DataNew_String(int count)
    {
        if (count >= 20 && count <= 29)
        {
            return " <span class='starts mrt10' ><a  class='start-orange'></a><a  class='start-orange'></a><a ></a></span>";//加mrt10表示值与图标间隔10px
        }
        else if (count >= 30 && count <= 39)
        {
            return "<span class='starts'  ><a  class='start-orange'></a><a  class='start-orange'></a><a  class='start-orange'></a></span>";
        }
        else if (count >= 40)
        {
            return "<span class='starts'  title='数据过早，需要更新同步新的数据'>需同步新数据</span>";
        }
        else
        {
            switch (count)
            { 
                case 11:
                    return "<span class='starts mrt10' ><a  class='start-green'></a><a ></a><a ></a></span>";
                case 12:
                    return "<span class='starts mrt10'><a  class='start-orange'></a><a ></a><a ></a></span>";
                case 13:
                    return "<span class='starts mrt10'  ><a  class='start-gray'></a><a ></a><a  class='on'></a></span>";
                default:
                    return "";
            }
        }
    }
    #endregion

    #region 信息设置列表
    /// <summary>
    /// 设置竞价规则
    /// </summary>
    /// <param name="txtStr"></param>
    /// <param name="roleGoalId"></param>
    /// <param name="strAdd"></param>
    /// <param name="strUpdate"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethodAttribute]
    public bool UpdateRule(string txtStr, int allfalg, string keyidCheck, int accountId, string strAdd, string strUpdate, double maxprice, double minprice, int roleGoalId, int roleGoalId2, int roleGoalId3, TFdesPosType posType, int state, int rolemodel, int rolemodel2, int rolemodel3, int maxpricemode, int execcnt)
    {

        // Splits keywords into two lists. strAdd holds entries "planid,groupid,keyid||" for
        // keywords without an active rule, which get new rules. strUpdate holds comma-separated
        // role ids whose rules are updated or stopped.
        DataSet ds;
        StringBuilder str;
        StringBuilder str1;

        // With allfalg 1 the passed lists are replaced by lists built from the query rows. A row
        // counts as having an active rule only if its plan and group ids are set, its state is "0"
        // and its roleid is neither empty nor "0". E.g. a row with plan 3, group 8, key 21 and no
        // role adds "3,8,21||", while a row with role 77 adds "77,".
        if (allfalg == 1)
        {
            ds = DBkeyword.Get_htdtableid(keyidCheck.ToString());
            str = new StringBuilder();
            str1 = new StringBuilder();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                bool ststusflag = false;
                if (dr["planid"].ToString() != "" && dr["groupid"].ToString() != "" && dr["state"].ToString() == "0")
                {
                    ststusflag = true;
                }


                string roleid = "0";
                if (ststusflag && dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                {
                    roleid = dr["roleid"].ToString();
                }

                if (roleid == "0")//新增的列表
                {
                    str.Append(dr["planid"]).Append(",").Append(dr["groupid"]).Append(",").Append(dr["keyid"]).Append("||");
                }
                else//修改的列表
                {
                    str1.Append(roleid).Append(",");
                }
            }

            strAdd = str.ToString();
            strUpdate = str1.ToString();

        }



        bool ret = false;
        // Bad bounds are rejected before any write: a maximum above 999, or a minimum above the
        // maximum, returns false.
        if (maxprice > 999 || minprice > maxprice)
        {
            return false;
        }

        // A rolemodel outside 0..1 falls back to 1; rolemodel2 and rolemodel3 are stored without a
        // check.
        if (rolemodel < 0 || rolemodel > 1)
            rolemodel = 1;//默认经济模式

        // New rules are created only when the requested state is not RS_INVALID, so stopping never
        // creates rules. Each new rule has creatorID 0 and an empty url, and all share the same
        // bounds, goals and modes.
        if (strAdd != "" && state != (int)RoleState.RS_INVALID)
        {
            List<TfRule> lstRole = new List<TfRule>();
            string[] arrAdd = strAdd.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string _str in arrAdd)
            {
                string stmp = _str;
                // Each entry must have three numeric fields in plan, group, keyword order;
                // Convert.ToInt64 throws on anything else.
                string[] item = stmp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                TfRule Rule = new TfRule();
                Rule.accountid = accountId;
                Rule.planid = Convert.ToInt64(item[0]);
                Rule.unitid = Convert.ToInt64(item[1]);
                Rule.objtype = TKObjType.E_KEYWORD;
                Rule.objrealid = Convert.ToInt64(item[2]);
                Rule.maxprice = maxprice;
                Rule.minprice = minprice;
                Rule.rolegoalid = roleGoalId;
                Rule.rolegoalid2 = roleGoalId2;
                Rule.rolegoalid3 = roleGoalId3;
                Rule.state = (int)state;
                Rule.creatorID = 0;//用户自创
                Rule.desPosType = posType;
                Rule.url = "";
                Rule.rmodel = rolemodel;// 1:表示  经济  默认值
                Rule.rmodel2 = rolemodel2;
                Rule.rmodel3 = rolemodel3;
                Rule.maxpricemode = maxpricemode;
                Rule.execcnt = execcnt;

                lstRole.Add(Rule);
            }
            ret = DBkeyword.CreateRule(lstRole, TKObjType.E_KEYWORD, accountId);
        }

        // Existing rules are stopped when state is RS_INVALID; otherwise they are updated with the
        // primary goal and mode only, since roleGoalId2/3 and rolemodel2/3 are not passed. If both
        // lists are non-empty, the returned value is the result of this second step.
        if (strUpdate != "")
        {
            string[] arrUpdate = strUpdate.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            var arrrule = new List<long>();
            foreach (string _txrole in arrUpdate)
            {
                string txrole = _txrole;
                arrrule.Add(Convert.ToInt64(txrole));
            }
            if (state == (int)RoleState.RS_INVALID)
            {

                ret = DBkeyword.StopRule(accountId, arrrule.ToArray());
            }
            else
            {
                ret = DBkeyword.UpdateRule(txtStr, accountId, arrrule.ToArray(), maxprice, minprice, "", roleGoalId, posType, (RoleState)state
                    , false, rolemodel, maxpricemode, execcnt);
            }
        }
        return ret;
    }

    /// <summary>
    /// 修改tag优先级
    /// </summary>
    /// <returns></returns>
    [AjaxPro.AjaxMethodAttribute]
    public string UpdateLevel(int allfalg, string keyidCheck, int accountId, string strRoleId, int level)
    {
        // Changes the priority of rules. With allfalg 1, each query row's roleid is collected;
        // empty roleids leave bare commas that the split drops. An empty query returns "".
        string[] arrRoleId;
        if (allfalg == 1)
        {
            StringBuilder str = new StringBuilder();
            if (allfalg == 1)
            {
                DataSet ds = DBkeyword.Get_htdtableid(keyidCheck.ToString());
                if (ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
                {
                    return "";
                }
                foreach (var dr in ds.Tables[0].Rows)
                {
                    var r = (DataRow)dr;
                    str.Append(r["roleid"].ToString()).Append(",");
                }
            }
            strRoleId = str.ToString();
        }
        arrRoleId = strRoleId.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);


        RolePriority newLevel = (RolePriority)level;

        int highCnt = 0;
        // Raising rules to Hight is capped. If the account's existing high-priority count plus the
        // new ids exceeds Configs.MAX_PRIOR, nothing changes. The method instead returns a table
        // of the current high-priority keywords, each pre-checked for removal, then "$$$", the row
        // count, "$$$" and the requested count. E.g. 18 existing plus 5 new makes 23, which is
        // compared with the limit.
        if (level == (int)RolePriority.Hight)
        {
            highCnt = DBkeyword.GetPriorityHighCnt(accountId);
            if (highCnt + arrRoleId.Length > Configs.MAX_PRIOR)
            {
                DataSet ds = DBkeyword.GetPriorityHighKeys(accountId);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    var str = new StringBuilder();
                    int j = 0;
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        var r = (DataRow)dr;
                        str.Append(@"<tr>");
                        str.Append(@"<td>")
                            .Append("<input type='checkbox' name='rdRoleDel' checked='checked' value='")
                            .Append(r["roleid"]).Append("' />");
                        str.Append(r["keyword"]).Append("</td>");
                        str.Append("</tr>");
                        j++;
                    }
                    return str.ToString() + "$$$" + ds.Tables[0].Rows.Count + "$$$" + arrRoleId.Length;
                }
                else
                {
                    return "取不到词！";
                }
            }
        }

        // Otherwise all ids get newLevel in one call, and the text result reports success or
        // failure.
        bool ret = DBkeyword.UpdatePriority(arrRoleId, newLevel);
        if (ret == true)
        {
            return "修改成功！";
        }
        else
        {
            return "修改失败！";
        }
    }

    /// <summary>
    /// 删除优先级最高的词并更新优先级
    /// </summary>
    /// <returns></returns>
    [AjaxPro.AjaxMethodAttribute]
    public string UpdateLevelOne(int accountid, string strHighIDS, string strLowIDS)
    {
        // Applies the user's choice after the cap was hit: in one DBkeyword.UpdatePriority call,
        // strHighIDS become high priority and strLowIDS are lowered. This happens only if the high
        // list alone fits within Configs.MAX_PRIOR.
        string[] highArray;
        highArray = strHighIDS.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

        if (highArray.Length > Configs.MAX_PRIOR)
        {
            return "优先词超过" + Configs.MAX_PRIOR + "个！";
        }

        string[] lowArray;
        lowArray = strLowIDS.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

        bool ret = DBkeyword.UpdatePriority(highArray, lowArray);

        if (ret == true)
        {
            return "修改成功！";
        }
        else
        {
            return "修改失败！";
        }

    }
    /// <summary>
    /// 重新启动tag
    /// </summary>
    /// <param name="strRoleId"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethodAttribute]
    public string UpdateRestart(int allfalg, string keyidCheck, int accountId, string strRoleId)
    {
        // Restarts rules by role id. With allfalg 1, strRoleId is replaced by the roleids of query
        // rows that pass the same active-rule test as UpdateRule.
        string[] idArray;
        if (allfalg == 1)
        {
            DataSet ds = DBkeyword.Get_htdtableid(keyidCheck);
            StringBuilder str = new StringBuilder();
            StringBuilder str1 = new StringBuilder();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                bool ststusflag = false;
                if (dr["planid"].ToString() != "" && dr["groupid"].ToString() != "" && dr["state"].ToString() == "0")
                {
                    ststusflag = true;
                }
                string roleid = "0";
                if (ststusflag && dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                {
                    roleid = dr["roleid"].ToString();
                }

                if (roleid == "0")
                {
                    str.Append(dr["planid"]).Append(",").Append(dr["groupid"]).Append(",").Append(dr["keyid"]).Append("||");
                }
                else
                {
                    str1.Append(roleid).Append(",");
                }
            }

            strRoleId = str1.ToString();
        }

        idArray = strRoleId.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

        bool ret = DBkeyword.UpdateRestart(idArray);
        if (ret == true)
        {
            return "修改成功！";
        }
        else
        {
            return "修改失败！";
        }

    }
    /// <summary>
    /// Tag更新当前价格
    /// </summary>
    /// <returns></returns> 
    [AjaxPro.AjaxMethodAttribute]
    public bool UpdateOneMaxprice(string strRoleId, double maxprice, double minprice)
    {
        // Applies the same bound check as UpdateRule (max at most 999, min not above max) before
        // updating the bounds of the listed rules.
        if (maxprice > 999 || minprice > maxprice)
        {
            return false;
        }
        string[] idArray = strRoleId.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        return DBkeyword.UpdateRule(idArray, maxprice, minprice);

    }

    /// <summary>
    /// 新增策略
    /// </summary>
    [AjaxPro.AjaxMethodAttribute]
    public string AddGoal(string info)
    {
        int infoint;
        // info is either a single number or a range "a-b", and each half must parse as an int. So
        // "3-5" passes, while "3-x" or "1-2-3" returns the 0$$$ error. The original text, not the
        // parsed number, is used afterwards.
        if (info.Contains("-"))
        {
            string[] arr = info.Split("-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length != 2)
                return "0$$$非法的数字！";

            if (!int.TryParse(arr[0], out infoint) || !int.TryParse(arr[1], out infoint))
            {
                return "0$$$非法的数字！";
            }
        }
        else
        {
            if (!int.TryParse(info, out infoint))
            {
                return "0$$$非法的数字！";
            }
        }

        // If a goal with this name already exists, its id is returned after the message and
        // nothing is added.
        DataSet dsgoal = DBkeyword.GetRolegoalName(info);

        if (dsgoal.Tables[0].Rows.Count > 0)
        {
            return "0$$$您添加的策略已经存在！$$$" + dsgoal.Tables[0].Rows[0]["id"].ToString();
        }
        else
        {
            bool ret = DBkeyword.addGoal(info);

            if (!ret)
                return "0$$$执行失败！";
        
            // After adding, the full goal list is reloaded, cached in Session["rolegoalname"] and
            // rendered as <option> tags. The option whose text is 竞价排名{info}位 is marked selected
            // by string replacement. The last row is taken as the new goal, giving
            // 1$$$options$$$id$$$name.
            dsgoal = DBkeyword.GetRolegoalName(1);
            HttpContext.Current.Session["rolegoalname"] = dsgoal;

            StringBuilder strRetStr = new StringBuilder();
            foreach (DataRow dr in dsgoal.Tables[0].Rows)
            {
                strRetStr.Append("<option value='").Append(dr["id"]).Append("'>").Append(dr["aname"]).Append("</option>");
            }
            var newRolegoalId = dsgoal.Tables[0].Rows[dsgoal.Tables[0].Rows.Count - 1]["id"];
            var newRolegoalname = dsgoal.Tables[0].Rows[dsgoal.Tables[0].Rows.Count - 1]["aname"];

            return "1$$$" + strRetStr.Replace(">竞价排名" + info + "位", " selected='selected'>竞价排名" + info + "位") + "$$$" + newRolegoalId + "$$$" + newRolegoalname;

        }
    }

    #endregion

    #region 编辑单个词的竞价模式


    [AjaxPro.AjaxMethodAttribute]
    public string EditProcessMode(int allfalg, string keyidCheck, int accountId, string strRoleId, int ProcessMode)
    {
        // Sets the bidding mode on rules. With allfalg 1, strRoleId is replaced by the roleids of
        // active-rule query rows, as in UpdateRestart. The failure text ends with "$$$", but the
        // success text does not.
        DataSet ds;
        StringBuilder str;
        StringBuilder str1;
        if (allfalg == 1)
        {
            ds = DBkeyword.Get_htdtableid(keyidCheck);
            str = new StringBuilder();
            str1 = new StringBuilder();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                bool ststusflag = false;
                if (dr["planid"].ToString() != "" && dr["groupid"].ToString() != "" && dr["state"].ToString() == "0")
                {
                    ststusflag = true;
                }
                string roleid = "0";
                if (ststusflag && dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                {
                    roleid = dr["roleid"].ToString();
                }

                if (roleid == "0")
                {
                    str.Append(dr["planid"]).Append(",").Append(dr["groupid"]).Append(",").Append(dr["keyid"]).Append("||");
                }
                else
                {
                    str1.Append(roleid).Append(",");
                }
            }

            strRoleId = str1.ToString();

        }
        string[] idArray = strRoleId.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

        bool ret = DBkeyword.UpdateProcessMode(idArray, ProcessMode);
        if (ret == true)
        {
            return "修改成功！";
        }
        else
        {
            return "修改失败！$$$";
        }

    }

    /// <summary>
    /// 编辑单个词最高最低出价
    /// </summary>
    /// <returns></returns>
    [AjaxPro.AjaxMethodAttribute]
    public string EditMaxAndMinPrice(int allfalg, string keyidCheck, int accountId, string strRoleId, double maxprice, double minprice)
    {
        // Selects ids the same way as EditProcessMode, then passes both bounds to
        // DBkeyword.UpdateMaxAndMinPrice; unlike UpdateRule, no range check is made here.
        DataSet ds;
        StringBuilder str;
        StringBuilder str1;
        if (allfalg == 1)
        {
            ds = DBkeyword.Get_htdtableid(keyidCheck);
            str = new StringBuilder();
            str1 = new StringBuilder();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                bool ststusflag = false;
                if (dr["planid"].ToString() != "" && dr["groupid"].ToString() != "" && dr["state"].ToString() == "0")
                {
                    ststusflag = true;
                }
                string roleid = "0";
                if (ststusflag && dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                {
                    roleid = dr["roleid"].ToString();
                }
                if (roleid == "0")
                {
                    str.Append(dr["planid"]).Append(",").Append(dr["groupid"]).Append(",").Append(dr["keyid"]).Append("||");
                }
                else
                {
                    str1.Append(roleid).Append(",");
                }
            }
            strRoleId = str1.ToString();

        }
        string[] idArray = strRoleId.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

        bool ret = DBkeyword.UpdateMaxAndMinPrice(idArray, maxprice, minprice);
        if (ret == true)
        {
            return "修改成功！";
        }
        else
        {
            return "修改失败！$$$";
        }
    }
    #endregion

    #region 质量度低词计数
    [AjaxPro.AjaxMethodAttribute]
    public string GetQsocre(int allfalg, string keyidCheck)
    {
        // Counts query rows with a non-empty quality score below 20 and returns the number as
        // text; the query runs only when allfalg is 1.
        DataSet ds = new DataSet();
        if (allfalg == 1)
        {
            ds = DBkeyword.Get_htdtableid(keyidCheck);
        }
        int count = 0;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {

            string qscore = dr["qscore"].ToString();
            if (qscore != "")
            {
                if (Convert.ToInt32(qscore) < 20)
                    count++;
            }
        }
        return count.ToString();
    }
    #endregion

    #region 判定是否重启优先级最高的词 Get_roleid
    [AjaxPro.AjaxMethodAttribute]
    public int Get_roleid(int allfalg, string keyidCheck)
    {
        // Returns the number of rows matched by the query when allfalg is 1; it returns 0
        // otherwise, or when the query yields nothing.
        int highCnt = 0;
        if (allfalg == 1)
        {
            DataSet ds = DBkeyword.Get_htdtableid(keyidCheck.ToString());
            if (ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
            {
                return 0;
            }
            else
            {
                highCnt = ds.Tables[0].Rows.Count;
            }
        }
        return highCnt;
    }

    #region 列设置


    [AjaxPro.AjaxMethodAttribute]
    public void SetVisibleColumn(int id, int allCheck, string columnList)
    {
        // Creates the column-settings table on first use, when the existence check returns no
        // rows, then stores allCheck and columnList for id.
        DataSet ds = DBkeyword.Get_t_visibleColumn_ExistOrNot();
        if (ds.Tables[0].Rows.Count <= 0)
        {
            DBkeyword.Create_t_visibleColumn();//创建数据库
        }
        DBkeyword.Update_t_visibleColumn(id, allCheck, columnList);

    }
    [AjaxPro.AjaxMethodAttribute]
    public string GetVisibleColumn(int id)
    {
        // Returns "allCheck$columnList" from the first row for id, or null when there is no row.
        DataSet ds = DBkeyword.Get_t_visibleColumn(id);


        if (ds.Tables[0].Rows.Count > 0)
        {
            DataRow dr = ds.Tables[0].Rows[0];
            return dr["allCheck"].ToString() + "$" + dr["columnList"].ToString();
        }
        else
        {
            return null;
        }
    }
    #endregion
    #endregion

    #region 批量修改竞价关键词设置
    [AjaxPro.AjaxMethodAttribute]
    public int UpdateTask_keylist(int allfalg, string keyidCheck, int accountId, string realId, int tasktype, int statetype, string taskcontent)
    {
        // Queues a batch task; with allfalg 1, realId becomes the query's keyids. The task is
        // inserted, its id is looked up by type, a keyword list is written for it, and its status
        // is set to 待执行. The task id is returned only if every step succeeds; otherwise the result
        // is 0.
        string str;
        if (allfalg == 1)
        {
            str = Get_htdtableid(keyidCheck).ToString();
            realId = str;
        }
        int taskId = 0;
        int mediaid = DBkeyword.GetMediaId(accountId);
        int taskParaID = DBkeyword.InsetToTask(tasktype, "", 5, "", mediaid);
        if (taskParaID > 0)
        {
            // The id is fetched by task type and the constant 5, not taken from the return value
            // of InsetToTask, which is only checked for being positive.
            int taskid = DBkeyword.GetTaskId(tasktype, 5);
            bool keylist = DBkeyword.Insertt_Taskkeylist(Task_keyList(realId, taskid));
            if (keylist == true)
            {
                int result = DBkeyword.UpdateTask(taskid, 0, taskcontent, "待执行");
                if (result > 0)
                {
                    taskId = taskid;
                }
            }
        }

        return taskId;
    }


    /// <summary>
    /// 构建task—list实体
    /// </summary>
    /// <param name="realId"></param>
    /// <param name="taskId"></param>
    /// <returns></returns>
    public List<Task_keylist> Task_keyList(string realId, int taskId)
    {
        // Builds one Task_keylist for each id in realId. If the lookup returns several rows, the
        // last row's values win; if it returns none, an entry with default field values is still
        // added.
        List<Task_keylist> ls = new List<Task_keylist>();
        string[] ids = realId.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string id in ids)
        {
            DataSet ds = DBkeyword.GetkeywordforTask(Convert.ToInt64(id));
            Task_keylist tk = new Task_keylist();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                tk.keyid = Convert.ToInt64(dr["ID"]);
                tk.keyrealid = Convert.ToInt64(dr["realid"]);
                tk.keyword = dr["aname"].ToString();
                tk.realcampid = Convert.ToInt64(dr["realcampaignid"]);
                tk.groupid = Convert.ToInt64(dr["realgroupid"]);
                tk.accountid = Convert.ToInt32(dr["accountid"]);
                tk.downareaid = Convert.ToInt32(dr["downareaid"]);
                tk.mediaid = Convert.ToInt32(dr["mediaid"]);
                tk.taskid = taskId;
            }
            ls.Add(tk);
        }
        return ls;
    }
    /// <summary>
    /// 关闭进度条
    /// </summary>
    /// <param name="taskid"></param>
    /// <returns></returns> 
    [AjaxPro.AjaxMethodAttribute]
    public int StopState(int taskid, int tasktype, string content, string statestr)
    {
        // Writes the given type, content and status text to the task and returns the count from
        // DBkeyword.UpdateTask.
        return DBkeyword.UpdateTask(taskid, tasktype, content, statestr);
    }
    #endregion

    #region 批量修改运营策略
    [AjaxPro.AjaxMethodAttribute]
    public int Updatetyperolemode(int sechiid,int allfalg, string keyidCheck, int accountId, string realId, int tasktype, int statetype, string taskcontents)
    {
        // Translates the requested option into task content and, for some options, a match type.
        // With sechiid 132: "1" gives EXACT and "31", "0" gives PHRASE and "15", "2" gives WISE
        // and "63". Otherwise "0" gives PHRASE and "1", and "2" gives WISE and "0". Other values
        // keep the original content and leave matchtype at -1.
        string taskcontent = taskcontents;
        int matchtype = -1;
        if (sechiid == 132)
        {
            if (taskcontents == "1") { matchtype = (int)MatchType.EXACT; taskcontent = "31"; }
            if (taskcontents == "0") { matchtype = (int)MatchType.PHRASE; taskcontent = "15"; }
            if (taskcontents == "2") { taskcontent = "63"; matchtype = (int)MatchType.WISE; }
        }
        else {

            if (taskcontents == "0") { matchtype = (int)MatchType.PHRASE; taskcontent = "1"; }
            if (taskcontents == "2") 
            { 
                taskcontent = "0"; 
                matchtype = (int)MatchType.WISE; }
        }

        int pl = 0;
        string realId2;
        if (allfalg == 1)
        {
            // With allfalg 1, realId becomes the keyids matched by the query, taken from Get_PL.
            realId2 = Get_PL(keyidCheck, out pl).ToString();
            realId = realId2;
        }
        int taskId = 0;
        int mediaid = DBkeyword.GetMediaId(accountId);

        int taskParaID = DBkeyword.InsetToTask(tasktype, taskcontent, 5, "", mediaid);
        if (taskParaID > 0)
        {

            // The match type is written to the keywords directly, after the task row is inserted
            // and before the keyword list is queued. realId is first trimmed of leading and
            // trailing commas, e.g. "4,9," becomes "4,9".
            if (matchtype != -1)
            {
                string arrrule = realId.Trim(',');
                DBkeyword.Update_matchtype(accountId, arrrule, matchtype);
            }


            int taskid = DBkeyword.GetTaskId(tasktype, 5);
            bool keylist = DBkeyword.Insertt_Taskkeylist(Task_keyList(realId, taskid));
            if (keylist == true)
            {
                int result = DBkeyword.UpdateTask(taskid, 0, taskcontent, "待执行");
                if (result > 0)
                {
                    taskId = taskid;
                }
            }
        }

        return taskId;

    }
    #endregion

    /// <summary>
    /// Works like Get_htdtableid but also reports the row count through allCnt, which is 0 when the
    /// result is empty.
    /// </summary>
    public string Get_PL(string strsql, out int allCnt)
    {
        DataSet ds = DBkeyword.Get_htdtableid(strsql.ToString());
        if (ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
        {
            allCnt = 0;
            return "";
        }
        else
        {
            StringBuilder str = new StringBuilder();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                str.Append(dr["keyid"].ToString()).Append(",");
            }
            allCnt = ds.Tables[0].Rows.Count;
            return str.ToString();
        }
    }


    #region 人群溢价类型设置
    [AjaxPro.AjaxMethodAttribute]
    public string GetArraList1(int readlid)
    {
        // Describes the rule's three slots for the editor as
        // "roleModel=a,roleModelA=b,roleModelB=c," followed by three radio ids joined by '$'. Goal
        // 404 in a slot selects the odd id (1, 3, 5), and any other goal selects the even one.
        // E.g. goals 404, 7 and 9 give radioTimeID1$radioTimeID4$radioTimeID6. Several rows are
        // concatenated with no separator.
        StringBuilder strkt = new StringBuilder();
        DataSet ds = DBkeyword.Get_t_tf_role_ArraList(readlid);

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            string roleGoalTxt = "radioTimeID2";
            string roleGoalTxt2 = "radioTimeID4";
            string roleGoalTxt3 = "radioTimeID6";

            strkt.Append("roleModel=").Append(dr["rolemode"]).Append(",");
            strkt.Append("roleModelA=").Append(dr["rolemode2"]).Append(",");
            strkt.Append("roleModelB=").Append(dr["rolemode3"]).Append(",");
            if (dr["rolegoalid"].ToString() == "404")
            {
                roleGoalTxt = "radioTimeID1";
            }
            if (dr["rolegoalid2"].ToString() == "404")
            {
                roleGoalTxt2 = "radioTimeID3";
            }
            if (dr["rolegoalid3"].ToString() == "404")
            {
                roleGoalTxt3 = "radioTimeID5";
            }
            strkt.Append(roleGoalTxt).Append("$").Append(roleGoalTxt2).Append("$").Append(roleGoalTxt3);
        }
        return strkt.ToString();
    }

    #endregion

    #region 获取行数
    [AjaxPro.AjaxMethodAttribute]
    public int Get_Rows(string StrSql)
    {
        // Returns the row count of the query's first table, or 0 when it is empty.
        int row = 0;
        DataSet ds = DBkeyword.Get_htdtableid(StrSql);
        if (ds.Tables[0].Rows.Count > 0)
        {
            row = ds.Tables[0].Rows.Count;
        }
        return row;
    }
    #endregion


    /// <summary>
    /// 获取批量修改关键词jingd的状态更新
    /// </summary>
    /// <param name="taskid"></param>
    /// <param name="tasktype"></param>
    /// <returns></returns> 
    [AjaxPro.AjaxMethodAttribute]
    public string GetState(int taskid, int tasktype)
    {
        // Returns "state,statestr" from the task's first row, or "-1," when no row exists.
        DataSet ds = DBkeyword.GetTaskType(taskid, tasktype);
        int statetype = -1;
        string statestr = "";
        if (ds.Tables[0].Rows.Count > 0)
        {
            statetype = Convert.ToInt32(ds.Tables[0].Rows[0]["state"]);
            statestr = ds.Tables[0].Rows[0]["statestr"].ToString();
        }
        return statetype + "," + statestr;
    }
}
