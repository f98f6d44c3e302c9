/*
 * Serves the keyword bidding grid page through AjaxPro: browser script calls the
 * [AjaxPro.AjaxMethod] members, and each one turns its arguments into DBkeyword calls and returns
 * a plain value or a ready-made HTML fragment. GetKeywordInfo builds the grid and sets the field
 * tabls from DBkeyword.GetKeyword, then writes it into a hidden input named htdtableid. Many edit
 * methods take allfalg and keyidCheck. When allfalg is 1 they ignore the explicit id list and pass
 * keyidCheck to DBkeyword.Get_htdtableid, then derive keyword ids or rule ids from the rows it
 * returns. Results that carry more than one part are joined with "$$$$", "$$$" or "$" for the
 * client to split.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Collections.Generic;
using DB.BU;
using DB.Lib;
using DB.Common;
using Web3._0.Code;
using System.Net.NetworkInformation;
using System.Security.Cryptography;


public partial class updateJjb360 : System.Web.UI.Page
{
    public static  string excl = "";
    /// <summary>
    /// Receives the out argument of DBkeyword.GetKeyword in GetKeywordInfo and is echoed into the
    /// hidden htdtableid input of the grid header, so it only holds a value after that method has
    /// run on this instance.
    /// </summary>
    string tabls;
    protected void Page_Load(object sender, EventArgs e)
    {
        // RegisterTypeForAjax emits the client-side proxy script for a type's AjaxMethod members;
        // both this page type and updateJjb are registered, so script on the page can call either
        // one.
        AjaxPro.Utility.RegisterTypeForAjax(typeof(updateJjb360));
        AjaxPro.Utility.RegisterTypeForAjax(typeof(updateJjb));
    }
    /// <summary>
    /// 编辑标签名
    /// </summary>
    /// <param name="accountId"></param>
    /// <param name="tagOldName"></param>
    /// <param name="tagNewTag"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public bool EditTag(int accountId, string tagOldName, string tagNewTag)
    {
        // Delegates the tag rename for one account to DBkeyword and hands its success flag
        // straight back to the caller.
        return DBkeyword.EditTag(accountId, tagOldName, tagNewTag);
    }

    /// <summary>
    /// 质量度获取
    /// </summary>
    /// <param name="qs"></param>
    /// <returns></returns>
    private string GetQscore(string qs)
    {
        // Maps a numeric quality score to a three-step level: below 74 gives "一", 74 to 124 gives
        // "二", 125 and up gives "三". For example "100" yields "二". Text that short.TryParse
        // rejects (empty, null, non-numeric, or beyond the short range) falls back to "一", the
        // same as a low score.
        short levelScore;
        if (short.TryParse(qs, out levelScore))
        {
            if (levelScore < 74)
                return "一";
            else if (levelScore < 125)
                return "二";
            else
                return "三";
        }
        else
            return "一";
    }

    /// <summary>
    /// 获取网址的主机名
    /// </summary>
    /// <returns></returns>
    public static string GetUrlDomainName(string strSrcUrl)
    {
        // The Uri constructor throws for null, relative or malformed input, so callers must pass
        // an absolute address; only the host part is returned, without scheme, port or path.
        Uri u = new Uri(strSrcUrl);
        return u.Host.ToString();
    }

    /// <summary>
    /// 教主365 停止任务 状态接口
    /// </summary>
    /// <param name="taskid"></param>
    /// <param name="tasktype"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string GetState(int taskid, int tasktype)
    {
        // Reads the first row of the task lookup and returns "state,statestr". When no row
        // matches, the result is "-1," with an empty status text, so the client can tell "not
        // found" by the -1 before the comma. The DataSet must hold at least one table.
        DataSet ds = DBkeyword.GetTaskType(taskid, tasktype);
        int a = -1;
        string state = "";
        if (ds.Tables[0].Rows.Count > 0)
        {
            List<int> list = new List<int>();
            a = Convert.ToInt32(ds.Tables[0].Rows[0]["state"]);
            state = ds.Tables[0].Rows[0]["statestr"].ToString();
        }
        // The integer state is concatenated first, so a status text that itself contains commas
        // still sits after the first comma.
        return a + "," + state;

    }
    [AjaxPro.AjaxMethod]
    public string ViewStatus(int tasktype)
    {
        // Returns the statestr of the first matching row for this task type, or an empty string
        // when the lookup returns no rows.
        string statestr = "";
        DataSet ds = DBkeyword.GetStateStr(tasktype);
        if (ds.Tables[0].Rows.Count > 0)
        {
            statestr = ds.Tables[0].Rows[0]["statestr"].ToString();
        }
        return statestr;
    }

    [AjaxPro.AjaxMethod]
    public int StopState(int taskid, int tasktype, string content, string statestr)
    {
        // Passes the values to DBkeyword.UpdateTask and returns its integer result unchanged;
        // UpdateTask_keylist treats a result above 0 from the same call as success.
        return DBkeyword.UpdateTask(taskid, tasktype, content, statestr);
    }
    /// <summary>
    /// 生成Task_keylist list
    /// </summary>
    /// <param name="taskId"></param>
    /// realkeyid信息
    /// <returns></returns>
    public List<Task_keylist> Task_keyList(string realId, int taskId)
    {
        // Builds one Task_keylist per comma-separated id. Empty entries are dropped, so "12,,34,"
        // makes two lookups. Convert.ToInt64 throws FormatException on any non-numeric entry and
        // stops the whole build.
        List<Task_keylist> tlist = new List<Task_keylist>();
        string[] strKeysArray = realId.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string realKeyId in strKeysArray)
        {
            DataSet dsKeyInfo = DBkeyword.GetkeywordforTask(Convert.ToInt64(realKeyId));
            Task_keylist k = new Task_keylist();
            // If the lookup returns several rows, each pass overwrites the same object, so the
            // last row's values win. If it returns none, an object with default field values
            // (taskid not set either) is still added to the list.
            foreach (DataRow r in dsKeyInfo.Tables[0].Rows)
            {
                k.keyid = Convert.ToInt64(r["ID"]);
                k.keyrealid = Convert.ToInt64(r["realid"]);
                k.keyword = r["aname"].ToString();
                k.realcampid = Convert.ToInt64(r["realcampaignid"]);
                k.groupid = Convert.ToInt64(r["realgroupid"]);
                k.accountid = Convert.ToInt32(r["accountid"]);
                k.downareaid = Convert.ToInt32(r["downareaid"]);
                k.mediaid = Convert.ToInt32(r["mediaid"]);
                // Every entry carries the task id passed in, which ties the inserted rows to the
                // task row that UpdateTask_keylist has just created.
                k.taskid = taskId;
            }
            tlist.Add(k);
        }
        return tlist;
    }

    /// <summary>
    /// 更新任务状态后的返回任务ID
    /// </summary>
    /// <param name="realId"></param>
    /// <param name="tasktype"></param>
    /// <param name="statetype"></param>
    /// <param name="taskcontent"></param>
    /// <returns>返回0表示添加任务/判断任务状态表失败</returns>
    [AjaxPro.AjaxMethod]
    public int UpdateTask_keylist(int allfalg, string keyidCheck, int accountId, string realId, int tasktype, int statetype, string taskcontent)
    {
        // With allfalg 1 the explicit realId list is replaced by the keyids of all rows that
        // keyidCheck selects, as a comma-terminated list such as "5,9,"; Task_keyList drops the
        // trailing empty entry.
        if (allfalg == 1)
        {
            string realid = Get_htdtableid(keyidCheck).ToString();
            realId = realid;
        }
        //添加任务数据到重跑任务表
        int mediaid = DBkeyword.GetMediaId(accountId); //获取mediaid类型
        // Creates the task row first, using an empty content, the constant 5 and the account's
        // mediaid; everything after depends on this insert returning a positive value.
        int restatetype = DBkeyword.InsetToTask(tasktype, "", 5, "", mediaid);   //记录任务表中
        int result = 0;
        if (restatetype > 0)
        {
            //添加任务数据到重跑 tasklist1(相应类型数据 不同类型数据隔离查询)
            int taskId = DBkeyword.GetTaskId(tasktype, 5);     //获取taskid
            // The task id is looked up by tasktype and the same constant 5 rather than returned by
            // the insert, so this must run after InsetToTask. The keyword rows are then
            // bulk-inserted under that id.
            bool ret = DBkeyword.Insertt_Taskkeylist(Task_keyList(realId, taskId));
            if (ret)
            {
                // Only after the keyword rows are stored is the task given its content and the
                // status "待执行" under state 0. The task id is returned only when all three steps
                // succeed; any failure leaves result at 0, which the caller reads as failure.
                int states = DBkeyword.UpdateTask(taskId, 0, taskcontent, "待执行");
                if (states > 0)
                {
                    result = taskId;
                }
            }
        }
        return result;
    }



    /// <summary>
    /// jjb关键词列表获取异步方法
    /// </summary>
    /// <param name="accountId"> 账户ID</param>
    /// <param name="objId">节点ID</param>
    /// <param name="objType">节点类型</param>
    /// <param name="searchKeyword">搜索的关键词</param>
    /// <param name="dateType">日期类型7/14/30</param>
    /// <param name="strfilters">阈值</param>
    /// <param name="ruleShow">是否显示智能下载规则</param>
    /// <param name="sort">排序类型（包含：0、qs关键词质量度；1、st状态；2、pl计划名称；3、gr推广组名称；4、kw关键词；5、le质量度；6、go竞价策略；7、pr当前价格；8、ma所在区域出价上下限；9、系统出价；10、系统出价）</param>
    /// <param name="sortType">排序方式（0 升序，1 降序，选择升序排序时，qscore从小到大排序；选择降序排序时，qscore从大到小排序；按字符时，按首字母升序/降序。）</param>
    /// <param name="pageIndex">页面idx</param>
    /// <param name="pageCount">页面记录数</param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string GetKeywordInfo(int sedi, string pica, string picb, string txtboxz, string txtboxggz,
        int accountId, int objId, int objType, string searchKeyword, int isfuzzy, int dateType,
        string strfilters, int ruleShow, string sort, int sortType, int pageIndex, int pageCount, string tagName,
        string accountRegion, int iscpc, string isplancpc, int isValid, int planStop, int policy1, int policy2, int Pattern, string rodtype, string equipment, string province,string county, int selLevel)
    {
        // When every plan is paused, returns a single message row and skips the query. sedi 132
        // selects one platform name and any other value the other. The "$$$$0" suffix keeps the
        // same "html$$$$count" shape as a normal result, with a count of 0.
        if (planStop == 1)
        {             //所有的计划都停止了！
            return "<tr><td colspan='8' align=\"center\">本系列处在暂停状态！如果您在" + (sedi == 132 ? "百度" : "360") + "后台已经开启，请重新" +
                "<a href='#' onclick='downKeyall(" + accountId + ")'>同步数据</a>！</td></tr>$$$$0";
        }
        // rodtype arrives as "|a|b|"; trimming the outer pipes and splitting gives ["a","b"]. An
        // empty rodtype leaves a one-element array holding "", which is what GetKeyword then
        // receives.
        string[] rodsort = { "" };
        if (rodtype != "")
        {
            rodtype = rodtype.Trim('|');
            rodsort = rodtype.Split('|');
        }
        //关键词拼接
        var keyword = "";
        KeywordFilter filter = new KeywordFilter();
        filter.selectid = objId;//当前选择节点ID
        // objType is cast to TKObjType without a range check, so any integer passes through; the
        // empty-result message below compares it against TKObjType.Account.
        filter.selectType = (TKObjType)objType;
        // Mode 3 is the batch exact search. Each line of the text box becomes one keyword and
        // every keyword is followed by "||". For example "a\nb\n" gives "a||b||", because blank
        // lines are dropped by RemoveEmptyEntries. Single quotes are removed before splitting.
        if (isfuzzy == 3) //批量精确搜索多关键词
        {
            //过滤批量搜索多关键词
            var strKwds = (searchKeyword.Replace("'", "")).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < strKwds.Length; i++)
            {
                keyword += strKwds[i] + "||";
            }
            filter.keyword = keyword;
        }
        else
        {
            // In every other mode the whole search text is used as one keyword, with single quotes
            // removed the same way.
            filter.keyword = searchKeyword.Replace("'", ""); //关键词查询
        }
        // The raw isfuzzy value is stored as the exactness flag, so mode 3 is passed on as 3
        // alongside the "||"-joined keyword list.
        filter.keywordIsExact = isfuzzy;  //精确搜索
        filter.EffDays = dateType; //都许日期范围30天
        filter.ruleShow = ruleShow; //是否显示智能规则类型
        List<EffFilter> eff = new List<EffFilter>(); //四大指标
        // strfilters is a "|"-separated list of "type,min,max" triples. Each triple becomes one
        // EffFilter. A min or max that is not a number becomes -1, so "1,10,abc" gives type 1, min
        // 10, max -1. A triple with fewer than three parts or a non-integer type throws.
        string[] efs = strfilters.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);//所有指标集合
        foreach (string ef in efs)
        {
            string[] f = ef.Split(",".ToCharArray());   //个体指标集合
            double _min = 0;
            double.TryParse(f[1], out _min);
            if (!double.TryParse(f[1], out _min))  //如果不是数字，则把值转换为-1
            {
                _min = -1;
            }
            double _max = 0;
            if (!double.TryParse(f[2], out _max))
            {
                _max = -1;
            }
            EffFilter e = new EffFilter();
            e.efftype = (EffType)int.Parse(f[0]);
            e.min = _min;
            e.max = _max;
            eff.Add(e);
        }
        filter.effFilter = eff; //指标集合数据

        //排序处理
        string sorting = "";
        // These initial values are replaced at once: sort always arrives as "key$width". For
        // "kw$1440", mrpx is "1440", the full row width is 1440-200 = "1240px" and the scrolling
        // part is 1240-239 = "1001px". A sort text without "$" or with a non-numeric width throws.
        string mrpx = "1440";
        string gridwidth1 = "1071px";
        string gridwidth2 = "832px";
        mrpx = sort.Split('$')[1];//获取引用宽度
        gridwidth1 = (int.Parse(mrpx) - 200).ToString() + "px";
        gridwidth2 = (int.Parse(mrpx) - 200 - 239).ToString() + "px";
        sort = sort.Split('$')[0];
        // An empty key falls back to "st", so the default order is by state and the state header
        // shows the active sort mark.
        if (sort == "") sort = "st";
        // Translates the short key from the header links into the ORDER BY text given to
        // GetKeyword. "le" is bracketed as "[level]", and "lp" expands to two columns. Any key not
        // listed sorts by state.
        switch (sort)
        {
            case "qs":
                sorting = "qscore";
                break;
            case "st":
                sorting = "state";
                break;
            case "pl":
                sorting = "planname";
                break;
            case "gr":
                sorting = "groupname";
                break;
            case "kw":
                sorting = "keyword";
                break;
            case "le":
                sorting = "[level]";
                break;
            case "go":
                sorting = "rolegoalid";
                break;
            case "pr":
                sorting = "price";
                break;
            case "mth":
                sorting = "matchtype";
                break;
            case "ma":
                sorting = "maxprice";
                break;
            case "ar":
                sorting = "areaid";
                break;
            case "clicks":
                sorting = "clicks";
                break;
            case "cpc":
                sorting = "cpc";
                break;
            case "mo":
                sorting = "rolemode";
                break;
            case "lp":
                sorting = "kpostype,lastpos";
                break;
            case "machinetype":
                sorting = "machinetype";
                break;
            default:
                sorting = "state";
                break;
        }
        // sortType 0 is ascending and any other value descending. Appending " asc" to
        // "kpostype,lastpos" only qualifies lastpos, which leaves kpostype in its default order.
        if (sortType == 0)
        {
            sorting += " asc";
        }
        else
        {
            // For "lp" a plain " desc" suffix would reverse only lastpos, so both columns are
            // spelled out as descending to keep the grouping by position type reversed as well.
            if (sort == "lp")
            {
                sorting = "kpostype desc,lastpos desc"; //如果是上次排位，根据客户要求进行组合排序
            }
            else  //如果不是上次排位，排序为以下方式
            {
                sorting += " desc";
            }
        }

        //价格堆高
        double priceMin = 0;
        double priceMax = 0;
        // The price range bounds default to 0 when their box is empty; any non-empty text must
        // parse as a double or double.Parse throws.
        if (pica != "")
        {
            priceMin = double.Parse(pica);

        }
        if (picb != "")
        {
            priceMax = double.Parse(picb);
        }
        //价格堆高end


        string regions = string.Empty;
        string pro = string.Empty;
        string area = string.Empty;
        // Encodes the region filter as "province|county". "-1" means no filter and gives "", and
        // "0" gives "0|". A province with no county chosen ("-1") gives, for example, "12|". A
        // chosen county gives "|" followed by the county id, and then the province is left out.
        if (province == "-1")
        {
            regions = "";
        }
        else if (province == "0") 
        {
            regions = "0|";
        }
        else {
            if (county == "-1")
            {
                pro = province;
                area = "";
            }
            else {
                pro = "";
                area = county;
            }
            regions = pro + "|" + area;
        }
        //获取数据
        int rcount = 0;
        // Runs the filtered, sorted, paged query. rcount receives the total match count for the
        // pager, and tabls receives the value later embedded in the header for follow-up calls.
        DataSet ds = DBkeyword.GetKeyword(sedi.ToString(), 0, accountId, tagName, filter, sorting, iscpc, isplancpc, isValid, pageIndex, pageCount,
            out rcount, out tabls, policy1, policy2, Pattern, rodsort, priceMin, priceMax,txtboxz,txtboxggz, equipment, regions, selLevel);//获取总的数量   
        // A zero count, null DataSet, missing table or empty table all lead to one message row.
        // The inline script disables the #Downloads control while there is nothing to download.
        if (rcount <= 0 || ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
        {
            string str = "暂无数据！";
            // The "not synced or no valid data" message is shown only when the whole account is
            // selected with no keyword, rule or metric filter, because only then does an empty
            // result mean the account itself has no data.
            if (filter.selectType == TKObjType.Account && string.IsNullOrEmpty(filter.keyword) && filter.ruleShow <= 0 && filter.effFilter.Count==0)
            {
                str = "您未同步数据或者账户有效数据为空！";
            }
            return "<tr><td colspan='8' align=\"center\"><span id='mie' onclick='Get_count(0);'><script type=\"text/javascript\">$(\"#Downloads\").attr(\"disabled\", \"disabled\"); </script>" + str + "</td></tr>$$$$0";
        }
        //拼写表格数据
        StringBuilder sb = new StringBuilder();
        // dIndex numbers the checkboxes of rows that have no rule, giving them unique ids cbkey0,
        // cbkey1 and so on.
        int dIndex = 0;
        bool cr = false;
        // cr switches on the hover editors, edit links and price popup only for pages of at most
        // 100 rows; larger pages render plain cells.
        if (pageCount <= 100)
        {
            cr = true;
        }
        // Header and every data row are split into a fixed left block (checkbox, status, keyword,
        // 200 px) and a right block of width gridwidth2 named frScrollLeft, so the right columns
        // can scroll while the left block stays put.
        sb.Append("<div id='trfixed' style='width:" + gridwidth1 + "; height:33px;'>");
        sb.Append("<div class='fl' style='width:200;height:33px' >");
        sb.Append("<table width='100%' height='33px' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop-border'>");
        sb.Append("<tr>");
        // The header carries the rendered-data state: its script re-enables #Downloads, and the
        // hidden inputs hold tabls and the first row's mediaid, which relies on the empty check
        // above having passed.
        sb.Append("<th width='20' scope='col' > <script type=\"text/javascript\">$(\"#Downloads\").attr(\"disabled\", \"\"); </script>" +
            "<input type='hidden'  id='htdtableid' value=\"" + tabls + "\" /> <input type='hidden'  id='mediaidtype' value=\"" + ds.Tables[0].Rows[0]["mediaid"].ToString() + "\" /></th>");
        // Each sortable header calls GetDataNew(1, key) with the same short key the switch above
        // understands. The active column shows SetupFun.GetSortMark(sortType) and the others a
        // neutral up-down arrow.
        sb.Append("<th width='40' scope='col' ><a href='#' style='text-decoration:none;' onclick=\"GetDataNew(1,'st');\">状态" +
            (sort == "st" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>") + "</a></th>");
        sb.Append("<th width='140' scope='col'> <a href='#' style='text-decoration:none;' onclick=\"GetDataNew(1,'kw');\">关键词" +
            (sort == "kw" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a></th>");
        sb.Append("</tr></table>");
        sb.Append("</div>");
        sb.Append("<div class='fr' style='width:" + gridwidth2 + ";overflow-x:hidden;height:33px' name='frScrollLeft'>");
        sb.Append("<table width='100%'  height='33px' border='1' cellspacing='0' cellpadding='0px' style='padding:0px;' class='tbl-Ttop-border' id='dataTableHeader'>  ");
        sb.Append("<tr>");
        sb.Append("<th width='140' scope='col' cellpadding='0' padding='0'> <a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"GetDataNew(1,'gr');\">推广组" +
            (sort == "gr" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
        sb.Append("<th width='110' scope='col'><a href='#'  style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"GetDataNew(1,'pl');\">推广计划" +
            (sort == "pl" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span> </th>");
        // In CPC mode the priority header is plain text without a sort link; the row cells leave
        // priority empty in that mode.
        if (!(iscpc == 1))
            sb.Append("<th width='70' scope='col'><a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"GetDataNew(1,'le');\">优先级" +
                (sort == "le" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></th>");
        else
            sb.Append("<th width='70' scope='col'><span style='float:left;'>优先级</span>" +
           "<span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
        sb.Append("<th width='180'><a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"GetDataNew(1,'go');\">竞价策略" +
            (sort == "go" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
        sb.Append("<th width='80' scope='col'><a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"GetDataNew(1,'pr');\">当前价格" +
            (sort == "pr" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
        sb.Append("<th width='130' scope='col'> <a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"GetDataNew(1,'ma');\">出价上下限" +
            (sort == "ma" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
        sb.Append("<th width='100'scope='col'> <a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"GetDataNew(1,'qs');\">质量度" +
            (sort == "qs" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
        sb.Append("<th width='90' scope='col'><a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"GetDataNew(1,'mo');\">上限处理" +
            (sort == "mo" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
        sb.Append("<th width='70' scope='col'> <a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' style='text-decoration:none;' onclick=\"GetDataNew(1,'clicks');\">点击量" +
            (sort == "clicks" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
        sb.Append("<th width='60' scope='col'> <a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"GetDataNew(1,'cpc');\">CPC" +
            (sort == "cpc" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
        sb.Append("<th width='90' scope='col'> <a href='#' style='text-decoration:none;float: left;   height: 23px; overflow: hidden;' onclick=\"GetDataNew(1,'mth');\">匹配模式" +
            (sort == "mth" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
        sb.Append("<th width='100'scope='col'><a href='#' style='text-decoration:none;float: left; height: 23px; overflow: hidden;'  onclick=\"GetDataNew(1,'ar');\">推广地域" +
            (sort == "ar" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
        sb.Append("<th width='100' scope='col'><a href='#' style='text-decoration:none;float: left;  height: 23px; overflow: hidden;' onclick=\"GetDataNew(1,'lp');\">历史排位" +
            (sort == "lp" ? SetupFun.GetSortMark(sortType) : "<i class='icon-arrow-ud'></i>") + "&nbsp;</a><span style=' text-align:right; color:gray; width:4px; margin:0px -7px 0px 0;  background:#fff;border:0px; float:right; cursor:e-resize; padding-right:0px;'   onMouseDown='MouseDownToResize(this);' onMouseMove='MouseMoveToResize(this);' onMouseUp='MouseUpToResize(this);'> <img src='../images/1px.png' /  style='margin:0px 0 0px 0; padding:0px;'></span></th>");
        sb.Append("</tr></table>");
        sb.Append("</div>");
        sb.Append("</div>");
        // j counts rendered rows for the alternating background; popt is the separator for
        // splitting each row's region id list.
        int j = 0;
        string[] popt = { "," };
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // b marks a keyword whose plan and group are known and whose state is "0". It decides
            // the enabled icon, whether rule data such as goal, priority and price limits is
            // shown, and whether the checkbox carries the rule id.
            bool b = false;
            string bz = "icon_pause.gif";
            string bzz = "";
            // A missing plan or group id and a non-zero state both leave the pause icon with the
            // "no bidding rule" title.
            if (dr["planid"].ToString() == "" || dr["groupid"].ToString() == "")
            {
                bzz = "尚未设置竞价规则";
            }
            else
            {
                if (dr["state"].ToString() == "0")
                {
                    bz = "icon-status.gif";
                    bzz = "已开启智能竞价";
                    b = true;
                }
                else
                {
                    bzz = "尚未设置竞价规则";
                }
            }
            string pl = "";
            // The goal name is lowercased so the later Contains("cpc") test matches regardless of
            // case.
            if (b && dr["rolegoalid"].ToString() != "")
            {
                pl = share.GetGoalNameByidGetList(Convert.ToInt32(dr["rolegoalid"].ToString())).ToLower();
            }
            string nj = "";
            // The priority label is shown only for enabled rows that have both a level and a goal,
            // and never for the CPC goal type: level "1" reads "优先", any other level "普通".
            if (b && dr["level"].ToString() != "" && dr["rolegoalid"].ToString() != "")
            {
                if (!(Convert.ToInt32(dr["rolegoalid"]) == SEMRuleType.CPC_TYPE))
                    nj = dr["level"].ToString() == "1" ? "优先" : "普通";
            }
            string des = "";

            string ts1 = "";
            string ts2 = "";
            string roleid = "0";
            bool shows = true;
            string rolemodel = "";
            string lastmodel = "";
            // ts1, ts2 and des are opening anchor tags that open the priority, goal and
            // price-limit editors. They are built only for enabled rows with a real rule id (not
            // empty, not "0"), and the cells that append them add the closing "</a>".
            if (b && dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
            {
                roleid = dr["roleid"].ToString();
                if (dr["rolegoalid"].ToString() != "")
                {
                    // The first OpenLayer argument "no"+keyid is the id of the hidden priority
                    // span rendered below, so the editor layer is positioned at that cell.
                    ts1 = "<a  class='PL5'  style='text-decoration: none;'  id='aEditLevel" + roleid +
                          "' onclick=\"OpenLayer('no" + dr["keyid"].ToString() + "', 'divEditOneLevel', " + roleid + ", " +
                          dr["level"].ToString() + "); return false;\">";

                    // rolemodel and lastmodel are still empty at this point, so the payload reads
                    // "<rolegoalid>$0$". The last argument names the row's checkbox id
                    // "cbkey"+roleid.
                    ts2 = "<a  class='PL5'  style='text-decoration: none;'  id='aEditRolegoal" + roleid +
                          "' onclick=\"OpenLayer('aEditRolegoal" + roleid + "', 'divEditRule', " + roleid + ", '" +
                          dr["rolegoalid"].ToString() + "$" + (rolemodel == "" ? "0" : rolemodel) + "$" + (lastmodel == "" ? "" : lastmodel) + "','btn','cbkey" + roleid + "');return false;\">";

                    // The price-limit editor link carries "max$min" and is built only on pages of
                    // at most 100 rows.
                    if (cr)
                    {
                        des = "<a  class='PL5' style='text-decoration: none;' id='aEditMaxPrice" + roleid +
                              "' onclick=\"OpenLayer('aEditMaxPrice" + roleid + "', 'divEditOnePrice', " + roleid +
                              ", '" + dr["maxprice"].ToString() + "$" + dr["minprice"].ToString() + "');return false;\">";
                    }
                }
            }
            // In account CPC mode, and for rows whose plan runs the CPC rule (cntplancpc "1"), the
            // goal is forced to the lower-average-CPC text. Its editor link is removed, the
            // enabled icon is shown, and shows=false suppresses the goal cell's hover editor.
            if (iscpc == 1)
            {
                pl = "降低平均cpc";
                ts2 = "";
                bz = "icon-status.gif";
                bzz = "已开启智能竞价";
                shows = false;
            }
            else
            {
                if (dr["cntplancpc"].ToString() == "1")
                {
                    pl = "降低平均cpc";
                    ts2 = "";
                    bz = "icon-status.gif";
                    bzz = "已开启智能竞价";
                    shows = false;
                }
            }
            // Broad match is the fallback shown when the row's matchtype is empty.
            KeywordMatchType mach= KeywordMatchType.BROAD_TYPE;
            // Even rows get no class and odd rows the bgf8 class; the 0 or 1 passed to changecolor
            // on mouse-out restores the matching background.
            bool an = j % 2 == 0;
            sb.Append("<div style='width:" + gridwidth1 + ";height:33px;' "
                + (an ? "" : " class='bgf8'") + " onmouseover='changecolor(this,1)' onmouseout='changecolor(this,2," +
                (an ? 0 : 1) + ")'>");
            sb.Append("<div class='fl'  style='width:200;height:33px;' >");
            sb.Append("<table width='100%' height='33px' border='0' cellspacing='0' cellpadding='0' class='tbl-Ttop-border'>");
            sb.Append("<tr>");
            //标记关键词表
            if (b)
            {
                // Rows with a rule get checkbox id "cbkey"+roleid, matching the last argument in
                // the goal editor link, and carry the rule's level, goal and quality score as
                // attributes for client-side batch actions. The price attribute is two-decimal and
                // left empty when the row has no price.
                sb.Append("<td  width='20' ><input type='checkbox' id='cbkey" + roleid + "' name='cbKeywords'" +
                " roleid='" + roleid + "' planid='" + dr["planid"] + "' groupid='" + dr["groupid"] + "' keyid='" + dr["keyid"] + "' keyword='" + dr["keyword"] + "' level='" + dr["level"] +
                "' rolegoalid='" + dr["rolegoalid"] + "' qscore='" + dr["qscore"] + "'"
                + "  price=" + (dr["price"].ToString() == "" ? "" : Convert.ToDouble(dr["price"]).ToString("f2")) + " machinetype='" + dr["machinetype"] + "'"
                + " /></td>");
            }
            else
            {
                // Rows without a rule get a counter-based id and fixed roleid, level and
                // rolegoalid of 0, which tells the client these keywords still need a rule
                // created.
                sb.Append("<td width='20' ><input type='checkbox' id='cbkey" + dIndex++ + "' name='cbKeywords' roleid='0' planid='" +
                    dr["planid"] + "' groupid='" + dr["groupid"] + "' keyid='" + dr["keyid"] + "' keyword='" + dr["keyword"] + "' level='0' rolegoalid='0'  qscore='" + dr["qscore"] + "'"
                    + " price=" + (dr["price"].ToString() == "" ? "" : Convert.ToDouble(dr["price"]).ToString("f2")) + " machinetype='" + dr["machinetype"] + "'"
                    + "  /></td>");
            }
            // Status icon and its tooltip come from the bz and bzz values chosen above.
            sb.Append("<td   width='40' class='alignC' ><img src='../images/" + bz + "' title='" + bzz + "' /></td>");
            // Long names are shortened by SetupFun.Get_Substring for display while the title
            // attribute keeps the full text; the group and plan cells follow the same pattern.
            sb.Append("<td  width='140'  ><label title='" + dr["keyword"] + "'>" + SetupFun.Get_Substring(dr["keyword"].ToString()) + "</label></td>");
            sb.Append("</tr></table></div>");
            sb.Append("<div class='fr' style='width:" + gridwidth2 + ";overflow-x:hidden;height:33px;' name='frScrollLeft' >");
            sb.Append("<table width='100%' border='0'  height='33px' cellspacing='0' cellpadding='0' class='tbl-Ttop-border'><tr >");
            sb.Append("<td width='140'><label title='" + dr["groupname"] + "'>" + SetupFun.Get_Substring(dr["groupname"].ToString()) + "</label></td>");
            sb.Append("<td width='110'><label title='" + dr["planname"] + "'>" + SetupFun.Get_Substring(dr["planname"].ToString()) + "</label></td>");
            // With a priority label and editing enabled, the cell holds two spans. The hidden one
            // ("no"+keyid) contains the editor link and pen icon, and the visible one
            // ("nono"+keyid) shows plain text; MouseOver and MouseOut by keyid swap them. In CPC
            // mode the cell content is left empty.
            if (nj != "")
            {
                if (cr)
                {
                    string aaa = "<span id='no" + dr["keyid"].ToString() + "' style='display:none;'  class='form-edit' >" +
                    nj +
                    ts1 + "<i  class='icon-pen' ></i></span> <span id='nono" + dr["keyid"].ToString() + "'>" +
                    nj +
                    ts1 + "</span>";

                    sb.Append("<td width='70' class='alignC'   onmouseover='MouseOver(" + dr["keyid"].ToString() +
                        ")' onmouseout='MouseOut(" + dr["keyid"].ToString() + ")'>" + (iscpc == 1 ? "" : aaa) + "</td>");
                }
                else
                {
                    sb.Append("<td width='70' >" + (iscpc == 1 ? "" : (nj + "</td>")));
                }
            }
            else
            {
                sb.Append("<td width='70'   >" + nj + "</td>");
            }

            // zz starts as the name of the desired position type, using value 0 when postype is
            // empty. Mobile rows (machinetypetf "2") show "移动" unless the type is 404.
            string zz = dr["postype"].ToString() == "" ? ((TFdesPosType)0).ToString() : ((TFdesPosType)Convert.ToInt32(dr["postype"])).ToString();
            if (dr["machinetypetf"].ToString() == "2")
            {
                if (dr["postype"].ToString() != "404")
                {
                    zz = "移动";
                }
            }
            // For CPC goals or rows without a goal, the position prefix is blanked unless it is
            // the name of type 404, so those rows do not show a position they do not bid on.
            if (pl.Contains("cpc") || pl == "")
            {
                if (zz != ((TFdesPosType)404).ToString())
                {
                    zz = "";
                }
            }
            string plz = "";
            string plt = "";
            if (dr["postype"].ToString() == "100" || dr["postype"].ToString() == "101")
            {
                if (dr["follwurl"].ToString() != "")
                {
                    string url = dr["follwurl"].ToString();
                    url = url.Replace("http://", "");
                    plt = pl + "：" + url;
                    plz = SubStrBeautiful.cutStr(plt, 15, "...");
                }
                else
                {
                    plt = pl + "：";
                    plz = pl + "：";
                }
            }
            else
            {
                // This one goal name is shown on its own; every other goal is prefixed with the
                // position text zz.
                if (pl == "首页最低展现价格")
                {
                    plt = pl;
                    plz = pl;
                }
                else
                {
                    plt = zz + "" + pl;
                    plz = zz + "" + pl;
                }
            }
            // The goal cell's icon reflects the execution count: "0" shows the refresh icon titled
            // continuous run, and any other value the arrow titled single run.
            if (plz != "")
            {
                if (dr["execcnt"].ToString() == "0")
                {
                    if (cr)
                    {
                        if (shows)
                        {
                            // With editing on and shows set, a hidden "jj"+keyid block holds the
                            // goal editor anchor ts2, closed here after the pen icon. The visible
                            // "jjno"+keyid block shows plain text, and MouseOverjj and MouseOutjj
                            // swap them.
                            sb.Append("<td width='180'  class='alignC'  onmouseover='MouseOverjj(" + dr["keyid"].ToString() + ")' onmouseout='MouseOutjj(" + dr["keyid"].ToString() + ")' title='" + plt + "'>" +
                                "<p id='jj" + dr["keyid"].ToString() + "' style='display:none;'  class='form-edit'>" +
                                           "<img src='../images/refresh.png' width='24px' height='24px' title='循环运行'/>" + plz + ts2 + "<i  class='icon-pen' ></i></a></p>" +
                                           "<p id='jjno" + dr["keyid"].ToString() + "' >" +
                                           "<img src='../images/refresh.png' width='24px' height='24px' title='循环运行'/>" + plz + "</p></td>");
                        }
                        else
                        {
                            sb.Append("<td  width='180' class='alignC'   title='" + plt + "'>" +
                                           "<img src='../images/refresh.png' width='24px' height='24px' title='循环运行'/>" + plz + "</td>");
                        }
                    }
                    else
                    {
                        sb.Append("<td  width='180' class='alignC'   title='" + plt + "'>" +
                                           "<img src='../images/refresh.png' width='24px' height='24px' title='循环运行'/>" + plz + "</td>");
                    }
                }
                else
                {
                    if (cr)
                    {
                        if (shows)
                        {

                            sb.Append("<td width='180' class='alignC'  onmouseover='MouseOverjj(" + dr["keyid"].ToString() + ")' onmouseout='MouseOutjj(" + dr["keyid"].ToString() + ")' title='" + plt + "'>" +
                                "<span id='jj" + dr["keyid"].ToString() + "' style='display:none;'><p class='form-edit'>" +
                                           "<img src='../images/arrow_right_16.png'   title='单次运行'/>" + plz + ts2 + "<i  class='icon-pen' ></i></a></p></span>" +
                                           "<span id='jjno" + dr["keyid"].ToString() + "' ><img src='../images/arrow_right_16.png'  title='单次运行'/>" + plz + ts2 + "</span></td>");
                        }
                        else
                        {
                            sb.Append("<td width='180' class='alignC'  title='" + plt + "'>" +
                                           "<img src='../images/arrow_right_16.png'  title='单次运行'/>" + plz + "</td>");
                        }
                    }
                    else
                    {
                        sb.Append("<td width='180' class='alignC'  title='" + plt + "'>" +
                                           "<img src='../images/arrow_right_16.png'  title='单次运行'/>" + plz + "</td>");
                    }

                }
            }
            else
            {
                // An empty goal text yields a bare cell without icon.
                sb.Append("<td width='180' class='alignC' title='" + plt + "'>" + plz + "</td>");
            }

            //jianjiameader 预估价格器
            if (cr)
            {
                // The price cell pairs a hidden "price"+keyid block with a visible "priceto"+keyid
                // one. The eye icon calls get_table for the keyword and opens the pricedqit layer,
                // which Set_prictable fills. Prices show as "￥" with two decimals, or nothing when
                // empty.
                sb.Append("<td width='80' class='alignC' onmouseover='MouseOverprice(" + dr["keyid"].ToString() + ")' onmouseout='MouseOutprice(" + dr["keyid"].ToString() + ")' >" +
                    "<p id='price" + dr["keyid"].ToString() + "' style='display:none;'  class='form-edit'>" + (dr["price"].ToString() == "" ? "" : ("￥" + Convert.ToDouble(dr["price"]).ToString("f2"))) +
                    "<i  class='icon-see' onclick=\"get_table('" + dr["keyid"].ToString() + "');OpenLayer('price" + dr["keyid"].ToString() + "','pricedqit')\"></i></p><p  id='priceto" + dr["keyid"].ToString() + "'>" + (dr["price"].ToString() == "" ? "" : ("￥" + Convert.ToDouble(dr["price"]).ToString("f2"))) + "</p></td>");
            }
            else
            {
                sb.Append("<td width='80' class='alignC'>" + "<p  id='priceto" + dr["keyid"].ToString() + "'>" +
                    (dr["price"].ToString() == "" ? "" : ("￥" + Convert.ToDouble(dr["price"]).ToString("f2"))) + "</p>" + "</td>");
            }

            // des is empty when the row has no rule or the page has more than 100 rows. Such rows
            // get a plain cell: empty in CPC mode or for plan-level CPC rows, otherwise the max
            // then min price when the keyword is enabled.
            if (des == "")
            {
                if (iscpc == 1)
                {
                    sb.Append("<td width='130' class='alignC'>" + "");
                    sb.Append("</td>");
                }
                else
                {
                    if (dr["cntplancpc"].ToString() == "1")
                    {
                        sb.Append("<td width='130' class='alignC'>" + "");
                        sb.Append("</td>");
                    }
                    else
                    {
                        // Max and min are appended back to back, each as "￥" with two decimals; a
                        // non-enabled row or an empty value contributes nothing.
                        sb.Append("<td width='130' class='alignC'>" + ((!b || dr["maxprice"].ToString() == "") ? "" : ("￥" + Convert.ToDouble(dr["maxprice"]).ToString("f2"))) + (iscpc == 1 ? "" : des));
                        sb.Append(((!b || dr["minprice"].ToString() == "") ? "" : ("￥" + Convert.ToDouble(dr["minprice"]).ToString("f2"))) + (iscpc == 1 ? "" : des));
                        sb.Append("</td>");
                    }
                }
            }
            else
            {
                // With an editor link and editing enabled, the cell again uses a hidden "tj"+keyid
                // block that wraps the amounts in the des anchor, and a visible "tjno"+keyid copy,
                // toggled by MouseOvertj and MouseOuttj.
                if (cr)
                {
                    if (iscpc == 1)
                    {
                        sb.Append("<td width='130' class='alignC'>" + "");
                        sb.Append("</td>");
                    }
                    else
                    {
                        if (dr["cntplancpc"].ToString() == "1")
                        {
                            sb.Append("<td width='130' class='alignC'>" + "");
                            sb.Append("</td>");
                        }
                        else
                        {
                            sb.Append("<td width='130' class='alignC' onmouseover='MouseOvertj(" + dr["keyid"].ToString() + ")' onmouseout='MouseOuttj(" + dr["keyid"].ToString() + ")' >" +
                                "<p id='tj" + dr["keyid"].ToString() + "' style='display:none;'  class='form-edit'>" + (!b || dr["maxprice"].ToString() == "" ? "" : ("￥" + Convert.ToDouble(dr["maxprice"]).ToString("f2"))) + (iscpc == 1 ? "" : des));
                            sb.Append((!b || dr["minprice"].ToString() == "" ? "" : ("￥" + Convert.ToDouble(dr["minprice"]).ToString("f2"))) + (iscpc == 1 ? "" : des));
                            sb.Append("<i  class='icon-pen' ></i></a></p><p  id='tjno" + dr["keyid"].ToString() + "'>" + (!b || dr["maxprice"].ToString() == "" ? "" : ("￥" + Convert.ToDouble(dr["maxprice"]).ToString("f2"))) + (iscpc == 1 ? "" : des));
                            sb.Append((!b || dr["minprice"].ToString() == "" ? "" : ("￥" + Convert.ToDouble(dr["minprice"]).ToString("f2"))) + (iscpc == 1 ? "" : (des + "</a>")));
                            sb.Append("</p></td>");
                        }
                    }
                }
                else
                {
                    if (iscpc == 1)
                    {
                        sb.Append("<td width='130' class='alignC'>" + "");
                        sb.Append("</td>");
                    }
                    else
                    {
                        if (dr["cntplancpc"].ToString() == "1")
                        {
                            sb.Append("<td width='130' class='alignC'>" + "");
                            sb.Append("</td>");
                        }
                        else
                        {
                            sb.Append("<td width='130'  >" + ((!b || dr["maxprice"].ToString() == "") ? "" : ("￥" + Convert.ToDouble(dr["maxprice"]).ToString("f2"))) + (iscpc == 1 ? "" : des));
                            sb.Append(((!b || dr["minprice"].ToString() == "") ? "" : ("￥" + Convert.ToDouble(dr["minprice"]).ToString("f2"))) + "");
                            sb.Append("</td>");
                        }
                    }

                }
            }
            // An empty quality score counts as 0, which renders five empty stars; a non-integer
            // value makes Convert.ToInt32 throw.
            int count = dr["qscore"].ToString() == "" ? 0 : Convert.ToInt32(dr["qscore"].ToString());
            string zhilda = Get_DataNew_String(count);
            sb.Append("<td  width='100' align='right'><span class='starts mrt10'><input type='hidden'  id='zhildu' value=\"" + dr["qscore"].ToString() + "\" />" + zhilda + "</span></td>");
            // Max-price modes "0", "1", "3" and "4" get shortened labels with the full wording in
            // the title; any other value, including "2", leaves the cell empty.
            if (dr["maxpricemode"].ToString() == "0")
                sb.Append("<td width='90' align='right'  title='设置为调价上限'>" + "设置为调..." + "</td>");
            else if (dr["maxpricemode"].ToString() == "1")
                sb.Append("<td width='90' align='right' title='恢复原价'>" + "恢复原价" + "</td>");
            else if (dr["maxpricemode"].ToString() == "3")
                sb.Append("<td width='90' align='right'  title='质量度高的(3星)保持调价上限，低的恢复原价'>" + "质量度高的.." + "</td>");
            else if (dr["maxpricemode"].ToString() == "4")
                sb.Append("<td width='90' align='right'  title='达到调价上限，竞争当前排位最低价格'>" + "达到调价上.." + "</td>");
            else
                sb.Append("<td width='90' align='right'>" + "" + "</td>");
            sb.Append("<td width='70' class='alignC'>" + dr["clicks"] + "</td>");
            sb.Append("<td width='60' class='alignC'>" + Convert.ToDouble(dr["cpc"]).ToString("f2") + "</td>");
            // A non-empty matchtype is cast to KeywordMatchType and its enum name is written into
            // the cell.
            if (dr["matchtype"].ToString() != "")
            {
                mach = (KeywordMatchType)Convert.ToInt32(dr["matchtype"]);
            }
            sb.Append("<td width='90' class='alignC'>" + mach + "</td>");
            //推广地域
            string sbRegion = dr["areaid"].ToString();
            // qt holds the full region text for the tooltip and qz the shortened text shown in the
            // cell.
            string qz = "";
            string qt = "";
            // Keywords without their own region list inherit the account's region list.
            if (sbRegion == "")
            {
                sbRegion = accountRegion;
            }

            // "", "0" and "0," all mean nationwide and render "全国"; anything else is a comma list
            // of region ids to be named one by one.
            if (sbRegion != "" && sbRegion != "0" && sbRegion != "0,")  //部分推广地域
            {
                string[] strRegion = sbRegion.Split(popt, StringSplitOptions.RemoveEmptyEntries);
                sbRegion = "";
                int sqLength = 0;
                int equal = 0;
                // equal remembers the previous id, so an id repeated right after itself is listed
                // once. For "3,3,5" only the names for 3 and 5 are joined with "、". A leading 0 is
                // also skipped because equal starts at 0.
                foreach (string stt in strRegion)
                {
                    // Each id must be an integer, and it is shown as its downRegion enum name.
                    int n = Convert.ToInt32(stt);
                    if (n == equal) //剔除地域
                    {
                        continue;
                    }
                    else
                    {
                        equal = n;
                        if (sqLength > 0)
                        {
                            sbRegion += "、";
                        }
                        sbRegion += ((downRegion)n).ToString();
                        sqLength++;
                    }
                }
                qt = sbRegion;
                // The joined names are cut to 18 characters with "..." for the cell, while the
                // title keeps the complete list.
                qz = SubStrBeautiful.cutStr(sbRegion, 18, "...");
            }
            else
            {
                qt = "全国";
                qz = "全国";
            }
            sb.Append("<td width='100' class='alignC' name='regiontd' >");
            sb.Append("<span title='" + qt + "'>" + qz + "</span>");
            sb.Append("</td>");


            // The hover handlers reveal the hidden refresh icon, whose click calls RefreshKeyID
            // with the keyword and account ids to re-check the ranking.
            string ssttrr = " onmouseover='MouseRefreshRf(" + dr["keyid"].ToString() + ")' onmouseout='MouseOutRefreshRf(" + dr["keyid"].ToString() + ")'";
            string gggg = "<img src='../images/refreshshu.png' width='24px' height='24px' title='刷新排位' id='rhis" + dr["keyid"].ToString() + "' style='display:none;cursor:pointer;' onclick='RefreshKeyID(" + dr["keyid"].ToString() + "," + accountId + ")'  />";
            // lastpos "0" means never checked, "-1" a network failure during the check, and "9999"
            // not found on the first page. Any other value is a rank prefixed by its side, "左" for
            // position types 0 to 2 and "右" for type 3.
            if (dr["lastpos"].ToString() != "0")
            {
                if (dr["lastpos"].ToString() == "-1")
                {
                    sb.Append("<td  width='100' class='alignC' " + ssttrr + " title='网络不稳，稍后再试' id='spanLastPos" + dr["keyid"].ToString() + "' >" +
                     "<span>网络不稳</span>" + gggg + "</td>");
                }
                else if (dr["lastpos"].ToString() == "9999") //首页/首页以下
                {
                    sb.Append("<td  width='100' class='alignC' " + ssttrr + ">" +
                        "<span id='spanLastPos" + dr["keyid"].ToString() + "'>首页未发现</span>" + gggg + "</td>");

                }
                else
                {
                    if (dr["kpostype"].ToString() == "0" || dr["kpostype"].ToString() == "1" || dr["kpostype"].ToString() == "2")  //首屏左侧
                    {

                        sb.Append("<td width='100' class='alignC' " + ssttrr + " ><span id='spanLastPos" + dr["keyid"].ToString() + "'>" + "左" + dr["lastpos"] + "</span>" + gggg + "</td>");
                    }
                    if (dr["kpostype"].ToString() == "3") //右侧
                    {


                        sb.Append("<td  width='100'class='alignC' " + ssttrr + " ><span id='spanLastPos" + dr["keyid"] + "'>" + "右" + dr["lastpos"] + "</span>" + gggg + "</td>");
                    }

                }
            }
            else  //未检测
            {
                sb.Append("<td width='100' class='alignC' " + ssttrr + " >" +
                     "<span id='spanLastPos" + dr["keyid"].ToString() + "'>未检测</span>" + gggg + "</td>");
            }
            sb.Append("</tr>");
            sb.Append("</table></div></div>");
            j++;
        }
        // The client splits on "$$$$" to get the grid markup and the total match count for paging.
        return sb.ToString() + "$$$$" + rcount;
    }
    /// <summary>
    /// Draws five stars for a score of 0 to 10: every two points fill one 'new-orange' star and an
    /// odd point adds a 'new-ban' half star. For example 7 gives three full stars, one half star
    /// and one empty one. Scores of 40 and above ask for a data resync; 11 to 39 and negative
    /// values return an empty string.
    /// </summary>
    public string Get_DataNew_String(int count)
    {

        if (count == 0)
        {
            return "<span class='starts mrt10'><a></a><a></a><a></a><a></a><a></a></span>";
        }
        else if (count == 1)
        {
            return "<span class='starts mrt10'><a class='new-ban'></a><a></a><a></a><a></a><a></a></span>";
        }
        else if (count == 2)
        {
            return "<span class='starts mrt10'><a class='new-orange'></a><a></a><a></a><a></a><a></a></span>";
        }
        else if (count == 3)
        {
            return " <span class='starts mrt10' ><a class='new-orange'></a><a class='new-ban'></a><a></a><a></a><a></a></span>";
        }
        else if (count == 4)
        {
            return "<span class='starts mrt10'><a class='new-orange'></a><a class='new-orange'></a><a></a><a></a><a></a></span>";
        }
        else if (count == 5)
        {
            return "<span class='starts mrt10'  ><a class='new-orange'></a><a class='new-orange'></a><a class='new-ban'></a><a></a><a></a></span>";
        }
        else if (count == 6)
        {
            return "<span class='starts mrt10'><a class='new-orange'></a><a class='new-orange'></a><a class='new-orange'></a><a></a><a></a></span>";
        }
        else if (count == 7)
        {
            return "<span class='starts mrt10'  ><a class='new-orange'></a><a class='new-orange'></a><a class='new-orange'></a><a class='new-ban'></a><a></a></span>";
        }
        else if (count == 8)
        {
            return "<span class='starts mrt10'><a class='new-orange'></a><a class='new-orange'></a><a class='new-orange'></a><a class='new-orange'></a><a></a></span>";
        }
        else if (count == 9)
        {
            return "<span class='starts mrt10'  ><a class='new-orange'></a><a class='new-orange'></a><a class='new-orange'></a><a class='new-orange'></a><a class='new-ban'></a></span>";
        }
        else if (count == 10)
        {
            return "<span class='starts mrt10'><a class='new-orange'></a><a class='new-orange'></a><a class='new-orange'></a><a class='new-orange'></a><a class='new-orange'></a></span></span>";
        }
        else if (count >= 40)
        {
            // The tooltip tells the user the score is too old and the data must be synced again.
            return "<span class='starts mrt10'  title='数据过早，需要更新同步新的数据'>需同步新数据</span>";
        }
        else
            return "";
    }

    /// <summary>
    /// 关键部更改规则
    /// </summary>
    /// <param name="strAdd"></param>
    /// <param name="strUpdate"></param>
    /// <param name="maxprice"></param>
    /// <param name="minprice"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public bool UpdateRule(string txtstring,int allfalg, string keyidCheck, 
        int accountId, string strAdd, string strUpdate,
        double maxprice, double minprice, int roleGoalId, TFdesPosType posType, int state, string followUrl, int rolemodel, int maxpricemode, int execcnt)
    {
        // In select-all mode the add and update lists are rebuilt from the selected rows with the
        // same test GetKeywordInfo uses for b. Enabled rows with a real rule id join strUpdate as
        // "roleid,". All others join strAdd as "planid,groupid,keyid||", so they get a new rule.
        if (allfalg == 1)
        {
            DataSet dataSet = DBkeyword.Get_htdtableid(keyidCheck.ToString());
            StringBuilder sAdd = new StringBuilder();
            StringBuilder sUpdate = new StringBuilder();
            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                bool k = false;
                if (dr["planid"].ToString() == "" || dr["groupid"].ToString() == "")
                {
                }
                else
                {
                    if (dr["state"].ToString() == "0")
                    {
                        k = true;
                    }
                    else
                    { 
                    }
                }
                string roleid = "0";
                if (k && dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                {
                    roleid = dr["roleid"].ToString();
                }
                if (roleid == "0")
                {
                    sAdd.Append(dr["planid"]).Append(",").Append(dr["groupid"]).Append(",").Append(dr["keyid"]).Append("||");
                }
                else
                {
                    sUpdate.Append(roleid).Append(",");
                }
            }
            strAdd = sAdd.ToString();
            strUpdate = sUpdate.ToString();
        }
        bool bUpdate = false;
        // The price check runs after the selection is expanded but before anything is written: a
        // max above 999 or a min above the max rejects the whole batch.
        if (maxprice > 999 || minprice > maxprice)
        {
            return false;
        }
        // The two left-side position types need a follow URL unless the call stops rules (state
        // 2); an empty URL rejects the request.
        if (posType == TFdesPosType.TFP_LEFT || posType == TFdesPosType.TFP_LEFT1)
        {
            if (state != 2)
            {
                if (followUrl.Length <= 0) return false;
            }
        }
        // Any rule mode outside 0 to 1 is coerced to 1 instead of being rejected.
        if (rolemodel < 0 || rolemodel > 1) rolemodel = 1;
        //批量增加
        if (strAdd != "" && state != 2)
        {
            // New rules are created only when the call is not a stop. Each "planid,groupid,keyid"
            // item becomes a TfRule on the keyword object type, with the shared price, goal,
            // position, URL and mode values.
            List<TfRule> listRule = new List<TfRule>();
            string[] tAdd = strAdd.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string tfRule in tAdd)
            {
                string temp = tfRule;
                //planid, groupid, keyid;
                string[] str = temp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                //planid, unitid, objtype, objrealid, maxprice, minprice, rolegoalid, state;
                TfRule tRule = new TfRule();
                tRule.accountid = accountId;
                tRule.planid = Convert.ToInt64(str[0]);
                tRule.unitid = Convert.ToInt64(str[1]);
                tRule.objtype = TKObjType.TK_KEYWORD;
                tRule.objrealid = Convert.ToInt64(str[2]);
                tRule.maxprice = maxprice;
                tRule.minprice = minprice;
                tRule.rolegoalid = roleGoalId;
                tRule.state = state;
                tRule.creatorID = 0;
                tRule.desPosType = posType;
                tRule.url = followUrl.Trim();
                tRule.rmodel = rolemodel;
                tRule.maxpricemode = maxpricemode;
                tRule.execcnt = execcnt;
                // Without txtstring the second and third rule slots copy the primary URL,
                // position, goal and mode. Otherwise txtstring is read as "key=value" pairs
                // separated by commas: only the eight listed keys are applied, unknown keys are
                // ignored, and the integer ones must parse.
                if (txtstring == "")
                {
                    tRule.url2 = followUrl.Trim();
                    tRule.url3 = followUrl.Trim();
                    tRule.leftOfright2 = (int)posType;
                    tRule.leftOfright3 = (int)posType;
                    tRule.rolegoalid2 = roleGoalId;
                    tRule.rolegoalid3 = roleGoalId;
                    tRule.rmodel2 = rolemodel;
                    tRule.rmodel3 = rolemodel;
                }
                else {
                    foreach (string bbb in txtstring.Split(','))
                    {
                        string aaa = bbb.ToString();
                        str = aaa.Split('=');
                        if (str[0] == "url2") tRule.url2 = str[1].ToString();
                        if (str[0] == "url3") tRule.url3 = str[1].ToString();
                        if (str[0] == "leftOfright2") tRule.leftOfright2 = Convert.ToInt32(str[1].ToString());
                        if (str[0] == "leftOfright3") tRule.leftOfright3 = Convert.ToInt32(str[1].ToString());
                        if (str[0] == "rolegoalid2") tRule.rolegoalid2 = Convert.ToInt32(str[1].ToString());
                        if (str[0] == "rolegoalid3") tRule.rolegoalid3 = Convert.ToInt32(str[1].ToString());
                        if (str[0] == "rmodel2") tRule.rmodel2 = Convert.ToInt32(str[1].ToString());
                        if (str[0] == "rmodel3") tRule.rmodel3 = Convert.ToInt32(str[1].ToString());
                    }
                }
                listRule.Add(tRule);
            }
            // bUpdate holds the create result, but when strUpdate is also non-empty the update or
            // stop call below overwrites it, so the method returns the result of the last database
            // call it made.
            bUpdate = DBkeyword.CreateRule(listRule, TKObjType.TK_KEYWORD, accountId);
        }
        if (strUpdate != "")
        {
            // Existing rule ids are parsed as Int64; empty entries from the trailing comma are
            // dropped.
            string[] strUpdateRule = strUpdate.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            List<long> listRole = new List<long>();
            foreach (string upr in strUpdateRule)
            {
                string temp = upr;
                listRole.Add(Convert.ToInt64(temp));
            }

            string str = "";
            // State 2 stops the listed rules through StopRule instead of updating their settings.
            if (state == 2)
            {
                bUpdate = DBkeyword.StopRule(accountId, listRole.ToArray());
            }
            else
            {   
                //修改
                if (txtstring != "")
                {
                    // Turns the txtstring pairs into a column assignment fragment with a trailing
                    // comma. URLs have single quotes doubled and numbers go through
                    // Convert.ToInt32. For example "url2=a.b,rmodel2=1" gives
                    // "m2='a.b',rolemode2=1,".
                    foreach (string bbb in txtstring.Split(','))
                    {
                        string aaa = bbb.ToString();
                        string[] stt = aaa.Split('=');
                        if (stt[0] == "url2") str = str + "m2='" + stt[1].ToString().Replace("'", "''") + "',";
                        if (stt[0] == "url3") str = str + "m3='" + stt[1].ToString().Replace("'", "''") + "',";
                        if (stt[0] == "leftOfright2") str = str + "postype2=" + Convert.ToInt32(stt[1].ToString()) + ",";
                        if (stt[0] == "leftOfright3") str = str + "postype3=" + Convert.ToInt32(stt[1].ToString()) + ",";
                        if (stt[0] == "rolegoalid2") str = str + "rolegoalid2=" + Convert.ToInt32(stt[1].ToString()) + ",";
                        if (stt[0] == "rolegoalid3") str = str + "rolegoalid3=" + Convert.ToInt32(stt[1].ToString()) + ",";
                        if (stt[0] == "rmodel2") str = str + "rolemode2=" + Convert.ToInt32(stt[1].ToString()) + ",";
                        if (stt[0] == "rmodel3") str = str + "rolemode3=" + Convert.ToInt32(stt[1].ToString()) + ",";
                    }
                }
                else {
                    // Without txtstring the fragment makes the second and third slots mirror the
                    // primary mode, URL, position and goal.
                    str = "rolemode2=" + rolemodel + ",rolemode3=" + rolemodel + ",m2='" + followUrl.Trim().Replace("'", "''") + "',m3='" + followUrl.Trim().Replace("'", "''") + "',postype2=" + (int)posType + ",postype3=" + (int)posType + ",rolegoalid2=" + roleGoalId + ",rolegoalid3=" + roleGoalId + ",";
                }
                // The fragment goes to DBkeyword.UpdateRule with the shared price, URL, goal and
                // position; state is cast to RoleState, and the false argument and modes are
                // passed through as given.
                bUpdate = DBkeyword.UpdateRule(str,accountId, listRole.ToArray(), maxprice, minprice, followUrl.Trim(), roleGoalId, posType, (RoleState)state, false,rolemodel, maxpricemode,execcnt);

            }
        }
        return bUpdate;
    }

    /// <summary>
    /// 修改单个的roleGoalId
    /// </summary>
    /// <param name="roleId"></param>
    /// <param name="roleGoalId"></param>
    /// <param name="posType"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public bool UpdateOneRolegoal(int roleId, int roleGoalId, TFdesPosType posType, string followUrl, int rolemodel, int maxpricemode, int execcnt, int tydis)
    {
        // Wraps the single rule id in a one-element array so the array-based DBkeyword.UpdateRule
        // overload serves single edits too.
        return DBkeyword.UpdateRule(new string[] { roleId.ToString() }, roleGoalId, posType, followUrl.Trim(), rolemodel, maxpricemode, execcnt,tydis);
    }
    /// <summary>
    /// 修改单个的价格
    /// </summary>
    /// <param name="strRoleId"></param>
    /// <param name="maxprice"></param>
    /// <param name="minprice"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public bool UpdateOneMaxprice(string strRoleId, double maxprice, double minprice)
    {
        // Same bounds as UpdateRule: a max above 999 or a min above the max fails without touching
        // the database.
        if (maxprice > 999 || minprice > maxprice)
        {
            return false;
        }
        // strRoleId is a comma list; empty entries are dropped, so a trailing comma is harmless.
        string[] roleIds = strRoleId.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        bool b = DBkeyword.UpdateRule(roleIds, maxprice, minprice);
        return b;
    }

    /// <summary>
    /// 修改智能下载规则中的匹配模式
    /// </summary>
    /// <param name="accountId"></param>
    /// <param name="strRoleId"></param> 
    /// <param name="rolemodel"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string UpdateRoleModel(int allfalg, string keyidCheck, int accountId, string strRoleId, int rolemodel)
    {
        // In select-all mode only rows that already have a rule contribute their rule id, so
        // keywords without a rule are not changed by this call.
        if (allfalg == 1)
        {
            DataSet dataSet = DBkeyword.Get_htdtableid(keyidCheck);
            StringBuilder sAdd = new StringBuilder();  //添加集
            StringBuilder sUpdate = new StringBuilder(); //修改集
            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                bool k = false;
                if (dr["planid"].ToString() == "" || dr["groupid"].ToString() == "")
                {
                }
                else
                {
                    if (dr["state"].ToString() == "0")
                    {
                        k = true;
                    }
                    else
                    {
                    }
                }
                string roleid = "0";
                if (k && dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                {
                    roleid = dr["roleid"].ToString();
                }
                if (roleid == "0")
                {
                    sAdd.Append(dr["planid"]).Append(",").Append(dr["groupid"]).Append(",").Append(dr["keyid"]).Append("||");  //该词需要增加规则
                }
                else
                {
                    sUpdate.Append(roleid).Append(",");
                }
            }
            strRoleId = sUpdate.ToString();
        }
        // Rule mode must be 0 or 1; the check happens after the selection lookup but before any
        // write.
        if (rolemodel > 1 || rolemodel < 0)
        {
            return "修改失败！";
        }
        // The failure text from the database call carries a "$$$" suffix, while the range-check
        // failure above does not, so the client can tell the two cases apart.
        string[] roleIds = strRoleId.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        if (DBkeyword.UpdateRuleModel(roleIds, rolemodel))
        {
            return "修改成功！";
        }
        else
        {
            return "修改失败！$$$";
        }
    }

    [AjaxPro.AjaxMethod]
    public string EditProcessMode(int allfalg, string keyidCheck, int accountId, string strRoleId, int ProcessMode)
    {
        // Uses the same selection rule as UpdateRoleModel: only rows with an existing rule
        // contribute ids. ProcessMode is passed on without a range check.
        if (allfalg == 1)
        {
            DataSet dataSet = DBkeyword.Get_htdtableid(keyidCheck);
            StringBuilder sAdd = new StringBuilder();  //添加集
            StringBuilder sUpdate = new StringBuilder(); //修改集
            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                bool k = false;
                if (dr["planid"].ToString() == "" || dr["groupid"].ToString() == "")
                {
                }
                else
                {
                    if (dr["state"].ToString() == "0")
                    {
                        k = true;
                    }
                    else
                    {
                    }
                }
                string roleid = "0";
                if (k && dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                {
                    roleid = dr["roleid"].ToString();
                }
                if (roleid == "0")
                {
                    sAdd.Append(dr["planid"]).Append(",").Append(dr["groupid"]).Append(",").Append(dr["keyid"]).Append("||");  //该词需要增加规则
                }
                else
                {
                    sUpdate.Append(roleid).Append(",");
                }
            }
            strRoleId = sUpdate.ToString();
        }
        // Success and failure strings match the other batch editors, with "$$$" marking a database
        // failure.
        string[] roleIds = strRoleId.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        if (DBkeyword.UpdateProcessMode(roleIds, ProcessMode))
        {
            return "修改成功！";
        }
        else
        {
            return "修改失败！$$$";
        }
    }

    [AjaxPro.AjaxMethod]
    public string EditMaxAndMinPrice(int allfalg, string keyidCheck, int accountId, string strRoleId, double maxprice, double minprice)
    {
        // Selection works as in the other batch editors; the max and min values are handed to
        // DBkeyword.UpdateMaxAndMinPrice as given.
        if (allfalg == 1)
        {
            DataSet dataSet = DBkeyword.Get_htdtableid(keyidCheck);
            StringBuilder sAdd = new StringBuilder();  //添加集
            StringBuilder sUpdate = new StringBuilder(); //修改集
            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                bool k = false;
                if (dr["planid"].ToString() == "" || dr["groupid"].ToString() == "")
                {
                }
                else
                {
                    if (dr["state"].ToString() == "0")
                    {
                        k = true;
                    }
                    else
                    {
                    }
                }
                string roleid = "0";
                if (k && dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                {
                    roleid = dr["roleid"].ToString();
                }
                if (roleid == "0")
                {
                    sAdd.Append(dr["planid"]).Append(",").Append(dr["groupid"]).Append(",").Append(dr["keyid"]).Append("||");  //该词需要增加规则
                }
                else
                {
                    sUpdate.Append(roleid).Append(",");
                }
            }
            strRoleId = sUpdate.ToString();
        }
        // An empty id list still reaches DBkeyword.UpdateMaxAndMinPrice, and its result alone
        // decides the message.
        string[] roleIds = strRoleId.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        if (DBkeyword.UpdateMaxAndMinPrice(roleIds, maxprice, minprice))
        {
            return "修改成功！";
        }
        else
        {
            return "修改失败！$$$";
        }
    }
    [AjaxPro.AjaxMethod]
    public string UpdateRestart(int allfalg, string keyidCheck, int accountId, string strRoleId)
    {
        // Collects the ids of existing rules from the selection the same way, then asks
        // DBkeyword.UpdateRestart to restart them.
        if (allfalg == 1)
        {
            DataSet dataSet = DBkeyword.Get_htdtableid(keyidCheck);
            StringBuilder sAdd = new StringBuilder();  //添加集
            StringBuilder sUpdate = new StringBuilder(); //修改集
            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                bool k = false;
                if (dr["planid"].ToString() == "" || dr["groupid"].ToString() == "")
                {
                }
                else
                {
                    if (dr["state"].ToString() == "0")
                    {
                        k = true;
                    }
                    else
                    {
                    }
                }
                string roleid = "0";
                if (k && dr["roleid"].ToString() != "" && dr["roleid"].ToString() != "0")
                {
                    roleid = dr["roleid"].ToString();
                }
                if (roleid == "0")
                {
                    sAdd.Append(dr["planid"]).Append(",").Append(dr["groupid"]).Append(",").Append(dr["keyid"]).Append("||");  //该词需要增加规则
                }
                else
                {
                    sUpdate.Append(roleid).Append(",");
                }
            }
            strRoleId = sUpdate.ToString();
        }
        // Here failure returns plain "修改失败！" without the "$$$" marker the other batch editors add.
        string[] roleIds = strRoleId.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        if (DBkeyword.UpdateRestart(roleIds))
        {
            return "修改成功！";
        }
        else
        {
            return "修改失败！";
        }
    }



    [AjaxPro.AjaxMethod]
    public string GetQsocre(int allfalg, string keyidCheck)
    {
        // When allfalg is not 1 this DataSet stays empty with no tables, so the method returns "0"
        // without querying.
        DataSet roledataSet = new DataSet();
        if (allfalg == 1)
        {
            roledataSet = DBkeyword.Get_htdtableid(keyidCheck);
        }
        int zd = 0;
        if (roledataSet == null || roledataSet.Tables.Count < 1)
        {
            return zd.ToString();
        }
        // Counts the selected rows whose quality score is below 20; empty scores are skipped and
        // non-integer scores throw. The count is returned as text.
        foreach (DataRow dr in roledataSet.Tables[0].Rows)
        {
            string qscore = dr["qscore"].ToString();
            if (qscore != "")
            {
                if (Convert.ToInt32(qscore) < 20)
                    zd++;
            }
        }
        return zd.ToString();
    }
    /// <summary>
    /// 判断能不能修改前勾选的关键词
    /// </summary>
    /// <param name="allfalg"></param>
    /// <param name="keyidCheck"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public int Get_roleid(int allfalg, string keyidCheck)
    {
        // Returns the number of rows the selection yields, not a rule id. It is 0 when allfalg is
        // not 1 or when the lookup returns nothing.
        int roleid = 0;
        
        if (allfalg == 1)
        {
            var dataSet = DBkeyword.Get_htdtableid(keyidCheck.ToString());
            if (dataSet == null || dataSet.Tables.Count < 1 || dataSet.Tables[0].Rows.Count < 1)
            {
                return 0;
            }
            roleid = dataSet.Tables[0].Rows.Count;
            return roleid;
        }
        return roleid;
    }
    /// <summary>
    /// 优先级
    /// </summary>
    /// <param name="allfalg">是否全选</param>
    /// <param name="keyidCheck">sql</param>
    /// <param name="accountId">账户iD</param>
    /// <param name="strRoleId">规则</param>
    /// <param name="level">优先级</param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string UpdateLevel(int allfalg, string keyidCheck, int accountId, string strRoleId, int level)
    {
        // In select-all mode every selected row contributes its roleid without the enabled-rule
        // filter the other batch editors use; empty roleids disappear in the split below, while
        // "0" entries stay. An empty selection returns "" at once.
        if (allfalg == 1)
        {
            StringBuilder sUpdate = new StringBuilder(); //修改集

            if (allfalg == 1)
            {
                DataSet dataSet = DBkeyword.Get_htdtableid(keyidCheck.ToString());
                if (dataSet == null || dataSet.Tables.Count < 1 || dataSet.Tables[0].Rows.Count < 1)
                {
                    return "";
                }
                foreach (DataRow dr in dataSet.Tables[0].Rows)
                {
                    sUpdate.Append(dr["roleid"].ToString()).Append(",");
                }
            }
            strRoleId = sUpdate.ToString();
        }
        string[] roleIds = strRoleId.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        // level is cast to RolePriority without a range check and used for the final update.
        RolePriority pri = (RolePriority)level;
        //添加优先词
        int priorCnt = 0;
        // Raising keywords to priority 1 is limited by Configs.MAX_PRIOR per account. If the
        // current count plus the requested ids would exceed it, nothing is changed and the user is
        // shown the existing high-priority keywords instead.
        if (level == 1)
        {
            priorCnt = DBkeyword.GetPriorityHighCnt(accountId);
            if (priorCnt + roleIds.Length > Configs.MAX_PRIOR)  //超过了
            {
                var keys = DBkeyword.GetPriorityHighKeys(accountId);
                if (keys != null && keys.Tables.Count > 0 && keys.Tables[0].Rows.Count > 0)
                {
                    //确认删除
                    StringBuilder sb = new StringBuilder();
                    int index = 0;
                    foreach (DataRow dr in keys.Tables[0].Rows)
                    {
                        sb.Append("<tr>");
                        sb.Append("<td>").Append("<input type='checkbox' name='rdRoleDel' checked='checked' value='" + dr["roleid"] + "' />");
                        sb.Append(dr["keyword"]).Append("</td>");
                        sb.Append("</tr>");
                        index++;
                    }
                    // The reply lists each existing priority keyword as a pre-checked rdRoleDel
                    // checkbox holding its rule id, followed by "$$$" with the existing count and
                    // "$$$" with the requested count. For example, with a limit of 10, 8 existing
                    // and 5 requested gives "...$$$8$$$5".
                    return sb.ToString() + "$$$" + keys.Tables[0].Rows.Count + "$$$" + roleIds.Length;
                }
                else
                {
                    return "取不到词！";
                }
            }
        }

        // Lowering priority, or raising it within the limit, updates all listed rules in one call.
        bool b = DBkeyword.UpdatePriority(roleIds, pri);
        if (b)
        {
            return "修改成功！";
        }
        else
        {
            return "修改失败！";
        }
    }

    [AjaxPro.AjaxMethod]
    public string UpdateLevel1(int accountid, string strHighIDS, string strLowIDS)
    {
        // Applies the user's choice from the over-limit list: the ids kept high must not exceed
        // Configs.MAX_PRIOR, and only then are both lists written in one DBkeyword.UpdatePriority
        // call.
        string[] highIds = strHighIDS.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        if (highIds.Length > Configs.MAX_PRIOR)
        {
            return "优先词超过" + Configs.MAX_PRIOR + "个！";
        }
        string[] lowIds = strLowIDS.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        bool b = DBkeyword.UpdatePriority(highIds, lowIds);
        if (b)
        {
            return "修改成功！";
        }
        else return "修改失败！";
    }

    /// <summary>
    /// 增加标签
    /// </summary>
    /// <param name="accountId"></param>
    /// <param name="strKeywordRealids"></param>
    /// <param name="tagName"></param>
    /// <param name="allfalg">是否全选</param>
    /// <param name="keyidCheck">勾选的SQL</param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public bool AddMyTag(int accountId, string strKeywordRealids, string tagName,  int allfalg, string keyidCheck)
    {
        // Select-all mode takes the keyword ids from the selection via Get_htdtableid; otherwise
        // the explicit comma list is used. Both are split with empty entries dropped.
        string[] keywordRealids;
        if (allfalg == 1)
        {
            keywordRealids = Get_htdtableid(keyidCheck.ToString()).Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        }
        else {
            keywordRealids = strKeywordRealids.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        }
        // An empty selection returns false before any database call.
        if (keywordRealids == null || keywordRealids.Length == 0)
        {
            return false;
        }
        else
        {
            // The string ids are converted to a long array with the DB.Common helper before the
            // tags are stored.
            long[] keyids = DB.Common.IntArrayToStringArray.ConvertTo(keywordRealids);
            bool b = DBkeyword.AddTagInfo(accountId, keyids, tagName);
            return b;
        }        
    }

    /// <summary>
    /// 删除标签
    /// </summary>
    /// <param name="accountId"></param>
    /// <param name="strKeywordRealids"></param>
    /// <param name="tagName"></param>
    /// <param name="allfalg" >是否全选</param>
    /// <param name="keyidCheck">勾选的SQL</param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public bool DelMyTag(int accountId, string strKeywordRealids, string tagName, int allfalg, string keyidCheck)
    {
        // Mirrors AddMyTag: the same id sources and empty check, but the ids go to
        // DBkeyword.DelTagInfo.
        string[] keywordRealids;
        if (allfalg == 1)
        {
            keywordRealids = Get_htdtableid(keyidCheck.ToString()).Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        }
        else
        {
            keywordRealids = strKeywordRealids.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        }
        if (keywordRealids == null || keywordRealids.Length == 0)
        {
            return false;
        }
        else
        {
            long[] keyids = DB.Common.IntArrayToStringArray.ConvertTo(keywordRealids);
            bool b = DBkeyword.DelTagInfo(accountId, keyids, tagName);
            return b;
        }

    }
    /// <summary>
    /// 增加cpc出价规则
    /// </summary>
    /// <param name="accountId"></param>
    /// <param name="planrealid">默认是计划的bzid</param>
    /// <param name="maxPrice"></param>
    /// <returns>0失败；1成功</returns>
    [AjaxPro.AjaxMethod]
    public int addCpc(int accountId, long planrealid, double maxPrice)
    {
        // A positive plan id is translated by DBkeyword.GetPlandRealidfromLocalid before use; zero
        // or negative ids are passed on unchanged.
        if (planrealid > 0)
        {
            planrealid = DBkeyword.GetPlandRealidfromLocalid(accountId, planrealid);
        }
        double max = DBkeyword.GetMaxPrice(accountId, planrealid);
        // The maxPrice argument is replaced, not used: the rule is set one cent above the stored
        // maximum, so a stored 2.50 gives 2.51.
        maxPrice = max + 0.01;
        // The boolean from DBkeyword.addCpcRule is returned as 1 for success and 0 for failure.
        return (DBkeyword.addCpcRule(accountId, planrealid, maxPrice, 0)?1:0);
    }

    /// <summary>
    /// 检测当前修改的cpc词 的最高价格是否超过了planactivestattable中的最高价格
    /// </summary>
    /// <param name="accountId"></param>
    /// <param name="planrealid"></param>
    /// <param name="maxPrice"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public double checkCPCmaxPrice(int accountId, long planrealid,double maxPrice)
    {
        // Uses the same plan id translation as addCpc and returns the stored maximum price for the
        // client to compare against.
        if (planrealid > 0)
        {
            planrealid = DBkeyword.GetPlandRealidfromLocalid(accountId, planrealid);
        }
        double max = DBkeyword.GetMaxPrice(accountId, planrealid);
        return max;
    }

    /// <summary>
    /// 停止规则
    /// </summary>
    /// <param name="roleid"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public int StopRule(int accountid,long roleid,int iscpc)
    {
        // The integer iscpc flag becomes a boolean (1 means true), and the result comes back as 1
        // or 0 for script.
        return (DBkeyword.DELrule(accountid,roleid,iscpc==1)?1:0);
    }

    /// <summary>
    /// 传递获得表名 进行二次分页
    /// </summary>
    /// <param name="Tsql"></param>
    /// <returns></returns>
    public string Get_htdtableid(string Tsql)
    {
        // Runs the selection lookup and joins the keyid column with a comma after each id, so rows
        // 5 and 9 give "5,9,". A null DataSet, no table or no rows give "". Callers split with
        // RemoveEmptyEntries, so the trailing comma never yields an empty id.
        DataSet ds = DBkeyword.Get_htdtableid(Tsql.ToString());
        if (ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
        {
            return "";
        }
        StringBuilder sbb = new StringBuilder();
        foreach (DataRow row in ds.Tables[0].Rows)
        {
            sbb.Append(row["keyid"].ToString()).Append(",");
        }
        return sbb.ToString();
    }

    /// <summary>
    ///传递获得keywordid 为批量 批量设置匹配模式准备
    /// </summary>
    /// <param name="strsql"></param>
    /// <param name="allCnt"></param>
    /// <returns></returns>
    public string Get_PL(string strsql,out int allCnt)
    {
        // Same lookup and "id," joining as Get_htdtableid, and it also reports the row count
        // through allCnt, which is 0 when nothing is found.
        DataSet ds = DBkeyword.Get_htdtableid(strsql.ToString());
        if (ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
        {
            allCnt = 0;
            return "";
        }
        StringBuilder sbb = new StringBuilder();
        foreach (DataRow row in ds.Tables[0].Rows)
        {
            sbb.Append(row["keyid"].ToString()).Append(",");
        }
        allCnt = ds.Tables[0].Rows.Count;

        return sbb.ToString();
    }

    /// <summary>
    /// 更改匹配模式后返回任务状态
    /// </summary>
    /// <param name="accountId">账户ID</param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public int Updatetyperolemode(int sechiid, int allfalg, string keyidCheck, int accountId, string realId, int tasktype, int statetype, string taskcontents)
    {
        // Follows the UpdateTask_keylist sequence (create task, look up its id by tasktype and 5,
        // insert keyword rows, set "待执行"), but passes taskcontent into InsetToTask as well. It
        // returns the task id on full success and 0 otherwise.
        string taskcontent = taskcontents;
        int typeall = -1;
        int allCnt = 0;
        string realidnew;
        int taskId = 0;
        // In select-all mode the keyword ids come from Get_PL, which fills allCnt alongside the
        // comma-terminated id list.
        if (allfalg == 1)
        {
            realidnew = Get_PL(keyidCheck, out allCnt).ToString();
            realId = realidnew;
        }
        int result = 0;
        int mediaid = DBkeyword.GetMediaId(accountId); //获取mediaid类型
        // Everything below runs only if this task insert reports a positive value.
        int restatetype = DBkeyword.InsetToTask(tasktype, taskcontent, 5, "", mediaid);   //记录任务表中
        if (restatetype > 0)
        {

            if (typeall != -1)
            {
                string changestrkeywordids = realId.Trim(',');
                DBkeyword.Update_matchtype(accountId, changestrkeywordids, typeall);

            }
            //添加任务数据到重跑 tasklist1(相应类型数据 不同类型数据隔离查询)
            taskId = DBkeyword.GetTaskId(tasktype, 5);     //获取taskid
            // The task id must be fetched after the insert above, as with UpdateTask_keylist, so
            // the keyword rows link to the new task.
            bool ret = DBkeyword.Insertt_Taskkeylist(Task_keyList(realId, taskId));
            if (ret)
            {
                int states = DBkeyword.UpdateTask(taskId, 0, taskcontent, "待执行");
                if (states > 0)
                {
                    result = taskId;
                }
            }
        }
        return result;
    }

    public string Get_DataNew_zhild(int count)
    {
        // Scores of 20 to 29 give "★★☆", 30 to 39 give "★★★" and 40 or more give an out-of-date
        // notice; these ranges are tested in this order.
        if (count >= 20 && count <= 29)
        {
            return "★★☆";
        }
        else if (count >= 30 && count <= 39)
        {
            return "★★★";
        }
        else if (count >= 40)
        { return "数据不是最新的"; }
        else if (count >= 11 || count <= 13)
        {
            return "★☆☆";
        }
        else if (count == 1)
        {
            return "★☆☆☆☆";
        }
        else if (count == 2)
        {
            return "★★☆☆☆";
        }
        else if (count == 3)
        {
            return "★★★☆☆";
        }
        else if (count == 4)
        {
            return "★★★★☆";
        }
        else if (count == 5)
        {
            return "★★★★★";
        }
        else
            return "";
    }

    /// <summary>
    /// 数据获取最终条数
    /// </summary>
    /// <param name="StrSql"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public int Get_Rows(string StrSql)
    {
        // Returns the row count of the selection lookup, or 0; the DataSet must contain at least
        // one table.
        int rows = 0;
        DataSet dt = DBkeyword.Get_htdtableid(StrSql);
        if (dt.Tables[0].Rows.Count > 0)
        {
            rows = dt.Tables[0].Rows.Count;
        }
        return rows;
    }

    /// <summary>
    /// 传递价格列表弹出层字符串
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [AjaxPro.AjaxMethod]
    public string Set_prictable(string id)
    {
        // ed is the end of today (23:59:59). The window start is seven days before that same
        // moment, so the report covers the last seven full days including today.
        DateTime ed = DateTime.Now;
        ed = DateTime.Parse(ed.ToString("yyyy-MM-dd") + " 23:59:59");
        DateTime bd = DateTime.Now;
        bd = DateTime.Parse(bd.ToString("yyyy-MM-dd") + " 23:59:59");
        DateTime date = bd.AddDays(-7);
        DataSet ds = new DataSet();
        int kk = 0;
        // kk is 1 when the window starts before the first day of the current month, for example
        // any call made on the first seven days of a month, so the lookup knows the range spans
        // two months.
        if (date < DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01")))
        {
            kk = 1;
        }
        // The position rows for this keyword and window come from DBkeyword.Get_despostype, with
        // the current year and month passed as integers.
        ds = DBkeyword.Get_despostype(id, date, ed, int.Parse(DateTime.Now.Year.ToString()), int.Parse(DateTime.Now.Month.ToString()), kk);
        StringBuilder sbb = new StringBuilder();
        if (ds.Tables[0].Rows.Count > 0)
        {
            sbb.Append("<table width='380' border='0' align='center' cellpadding='3' cellspacing='0' style='border:1px #ccc solid;' class='jjgz_table mbt5'>");
            sbb.Append("<tr><th height='0' style='border:1px #ccc solid; border-top:none; font-weight:bold; padding:3px;'>关键词</th>");
            sbb.Append("<th height='0' style='border:1px #ccc solid; border-top:none; font-weight:bold; padding:3px;'>排 位&nbsp;</th>");
            sbb.Append("<th height='0' style='border:1px #ccc solid; border-top:none; font-weight:bold; padding:3px;'>价格</th></tr>");
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The label is the current position type name followed by the rank; an empty
                // postype gives just the rank.
                string zz = dr["postype"].ToString() == "" ? "" : ((TFCurPosType)Convert.ToInt32(dr["postype"])).ToString();

                // Rank -1 is shown as a network failure, and 9999 or 60 as not found on the first
                // page; not-found rows get no keyword, rank or price content.
                if (dr["pos"].ToString() == "-1")
                {
                    zz = "网络不稳，稍后再试";
                }
                else if (dr["pos"].ToString() == "9999" || dr["pos"].ToString() == "60")
                {
                    zz = "首页未发现";
                }
                else
                {
                    zz = zz + dr["pos"].ToString();
                }
                if (zz != "首页未发现")
                {
                    sbb.Append("<tr>");
                    sbb.Append("<td width='68' align='center' style=' border:1px #ccc solid; padding:3px; border-top:none;'>" + dr["keyword"].ToString() + "</td>");
                    sbb.Append("<td width='78' align='center' style=' border:1px #ccc solid; padding:3px; border-top:none;'>" + zz + "</td>");
                    sbb.Append("<td width='214' style='padding-left: 5px; border:1px #ccc solid; padding:3px; border-top:none;'>");
                    // For each shown position, the price history for that rank is loaded and its
                    // oldprc values are averaged into three time-of-day buckets.
                    DataSet sds = DBkeyword.Get_prictable(id, date, ed, int.Parse(DateTime.Now.Year.ToString()), int.Parse(DateTime.Now.Month.ToString()), Convert.ToInt32(dr["pos"].ToString()), kk);
                    double twan = 0;
                    double ttwan = 0;
                    double twwan = 0;
                    int twancount = 0;
                    int ttwancount = 0;
                    int twwancount = 0;
                    for (int i = 0; i < sds.Tables[0].Rows.Count; i++)
                    {
                        // The timestamp is cut to its time of day and parsed again, so both sides
                        // of each comparison carry today's date and only the clock time decides
                        // the bucket.
                        string time = DateTime.Parse(sds.Tables[0].Rows[i]["sdate"].ToString()).ToString("HH:mm:ss");
                        DateTime dateTime = Convert.ToDateTime(time);
                        string dateTimes = dateTime.ToLongTimeString();
                        // 08:00 up to 12:00 is morning and 12:00 up to 18:00 midday; 18:00 through
                        // to 08:00 the next morning is evening.
                        if (Convert.ToDateTime(dateTimes) >= DateTime.Parse("08:00:00") && Convert.ToDateTime(dateTimes) < DateTime.Parse("12:00:00"))
                        {
                            twan = twan + double.Parse(sds.Tables[0].Rows[i]["oldprc"].ToString());
                            twancount = twancount + 1;
                        }
                        if (Convert.ToDateTime(dateTimes) >= DateTime.Parse("12:00:00") && Convert.ToDateTime(dateTimes) < DateTime.Parse("18:00:00"))
                        {
                            ttwan = ttwan + double.Parse(sds.Tables[0].Rows[i]["oldprc"].ToString());
                            ttwancount = ttwancount + 1;
                        }
                        if (Convert.ToDateTime(dateTimes) >= DateTime.Parse("18:00:00") || Convert.ToDateTime(dateTimes) < DateTime.Parse("08:00:00"))
                        {
                            twwan = twwan + double.Parse(sds.Tables[0].Rows[i]["oldprc"].ToString());
                            twwancount = twwancount + 1;
                        }
                    }
                    // Each bucket shows its average with two decimals, and an empty bucket is
                    // omitted. For example prices 1.00 at 09:00 and 2.00 at 10:00 give "早:1.50"
                    // with no midday or evening part.
                    if (twancount != 0)
                    {
                        twan = twan / twancount;
                        string twanst = twan.ToString("F2");
                        sbb.Append("早" + ":" + twanst);
                    }
                    if (ttwancount != 0)
                    {
                        ttwan = ttwan / ttwancount;
                        string ttwanst = ttwan.ToString("F2");
                        sbb.Append("&nbsp;中" + ":" + ttwanst);
                    }
                    if (twwancount != 0)
                    {
                        twwan = twwan / twwancount;
                        string twwanst = twwan.ToString("F2");
                        sbb.Append("&nbsp;晚" + ":" + twwanst);
                    }
                }
                sbb.Append("</td>");
                sbb.Append("</tr>");
            }
            return sbb.Append("</table>").ToString();
        }
        else return "";
    }
    [AjaxPro.AjaxMethod]
    public void SetVisibleColumn(int id, int allCheck, string columnList)
    {
        // The column-visibility storage is checked first and created when the check returns no
        // rows, so the update that follows always has a target.
        DataSet dt = DBkeyword.Get_t_visibleColumn_ExistOrNot();
        if (!(dt.Tables[0].Rows.Count > 0))
        {
            DBkeyword.Create_t_visibleColumn();
        }
        // Stores, for this id, the all-columns flag and the column list exactly as the client sent
        // them.
        DBkeyword.Update_t_visibleColumn(id, allCheck, columnList);
    }

    [AjaxPro.AjaxMethod]
    public string GetVisibleColumn(int id)
    {
        // Returns "allCheck$columnList" from the first stored row for this id, or null when
        // nothing is stored, which lets the client keep its defaults.
        DataSet dt = DBkeyword.Get_t_visibleColumn(id);
        if (dt.Tables[0].Rows.Count > 0)
        {
            DataRow dr = dt.Tables[0].Rows[0];
            return (dr["allCheck"].ToString() + "$" + dr["columnList"].ToString());
        }
        else
        {
            return null;
        }
    }

    [AjaxPro.AjaxMethod]
    public string GetCountyById(string provinceid)
    {
       // The option values match GetKeywordInfo's region handling. "-1" yields only "全部" and "0"
       // only "全国"; any other province id lists its counties after a leading "全部" option whose
       // value -1 means the whole province.
       if(provinceid=="-1"){
           return "<option value='-1'>全部</option>";

       }
       else if (provinceid == "0")
       {
           return "<option value='0'>全国</option>";
       }
        else
       {
           // County options come from DBkeyword.getCountryBy360, using each row's id as the option
           // value and its aname as the label.
           DataSet dt = DBkeyword.getCountryBy360(provinceid);
           StringBuilder sb = new StringBuilder();
           sb.Append("<option value='-1'>全部</option>");
           foreach (DataRow dr in dt.Tables[0].Rows)
           {
               sb.Append("<option value='" + dr["id"] + "'>" + dr["aname"] + "</option>");
           }
           return sb.ToString();

       }
    }
    
}
