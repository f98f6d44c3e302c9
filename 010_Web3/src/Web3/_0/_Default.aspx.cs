/*
 * Exports keyword rows as a spreadsheet. When a post carries out_id, Page_Load reads the posted
 * ids, an optional area-id list (out_coutid) and a type code (out_searchid), then calls holleword.
 * holleword loads the rows through DB.BU.DBkeyword.Get_htdtableid and picks one of four table
 * builders by what the Referer header contains, falling back to Get_Table_infor. Each builder
 * writes a header row, then turns every data row into status, priority, strategy text, price
 * range, area names and last position; three of them also add a star rating from a Get_DataNew_*
 * helper. Header cells and data cells are appended in matching order, so a column added to one
 * must be added to the other under the same condition.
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

namespace Web3._0
{
    public partial class _Default : System.Web.UI.Page
    { 
        /// <summary>
        /// 实现导出关键词数据excel表格
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // nameadd stays empty when out_coutid is absent. The builders use it only as the
            // fallback area list for rows whose areaid is empty, and an empty fallback prints
            // "全国".
            string nameadd = "";
            if (!string.IsNullOrEmpty(Request.Form["out_coutid"]))
            {
                nameadd = Request.Form["out_coutid"].ToString();//获取区域排除的调价id集合
            }
            
            // Without out_id nothing is written here and the page renders its normal markup. With
            // it, the export replaces the response and the response is ended.
            if (!string.IsNullOrEmpty(Request.Form["out_id"]))
            {
                // The default "0" matches neither "132" nor "2019", so the builders emit only
                // their base columns.
                string out_searchid = "0";//关键词类型（搜索频率类型）
                if (!string.IsNullOrEmpty(Request.Form["out_searchid"]))
                {
                    // The posted type is passed on as raw text. The builders compare it to exact
                    // strings, so a value with surrounding spaces would not enable the extra
                    // columns.
                    out_searchid = Request.Form["out_searchid"].ToString();
                }
                // holleword returns an empty string only when the query yields no rows, and that
                // selects the no-data message below.
                string val = holleword(Request.Form["out_id"].ToString(), nameadd, out_searchid);
                if (val != "")
                {
                    // The body is an HTML table, not a binary workbook. This meta tag declares
                    // UTF-8 inside the markup itself, matching the Charset set below, so the
                    // Chinese headers and values share one encoding.
                    Response.Write("<META http-equiv=Content-Type content='text/html; charset=utf-8'>");
                    // The .xls file name here and the spreadsheet content type on the next line
                    // label the HTML table as a spreadsheet file. "inline" asks for it to be shown
                    // rather than saved as an attachment.
                    Response.AddHeader("content-disposition", "inline;filename=FileName.xls");
                    Response.ContentType = "application/vnd.xls";
                    Response.Charset = "utf-8";
                    Response.Write(val);
                }
                else
                {
                    // This is reached only when holleword found no rows. Every builder returns at
                    // least a header table, so any found row leads to the branch above instead.
                    Response.Write("没有数据可以导出!");
                }
                // Response.End stops page processing in both branches, so the page's own form
                // markup is not appended after the table or message.
                Response.End();
            }
        }

        /// <summary>
        /// 获取js传递的关键词id集合，实现导出解析的关键词数据及显示相关数据的表格
        /// </summary>
        public string holleword(string keyidCheck, string nameadd, string out_searchid)
        {
            string keycsvContent = "";
            // keyidCheck is the posted out_id value, passed through unchanged. The next line reads
            // Tables[0], so the returned set must hold at least one table.
            DataSet ds = DB.BU.DBkeyword.Get_htdtableid(keyidCheck);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // The Referer header chooses the layout. It is lower-cased so the page paths match
                // in any case, and a missing header becomes "" so it falls through to
                // Get_Table_infor. The checks run in order and the first match wins.
                if ((this.Page.Request.Headers["referer"] ?? "").ToLower().Contains("setup/updatejjbwangxb.aspx"))
                {
                    keycsvContent = Get_Table_infor_ralvilix(ds, nameadd);
                }
                else if ((this.Page.Request.Headers["referer"] ?? "").ToLower().Contains("setup/updatejjb360.aspx"))
                {
                    keycsvContent = Get_Table_infor_360(ds, nameadd);
                }
                else if ((this.Page.Request.Headers["referer"] ?? "").ToLower().Contains("setup/updatejjbedu.aspx"))
                {
                    // Only this builder and the default one receive out_searchid. The ralvilix and
                    // 360 layouts ignore the posted type.
                    keycsvContent = Get_Table_infor_edu(ds, nameadd, out_searchid);
                }
                else
                {
                    keycsvContent = Get_Table_infor(ds, nameadd, out_searchid);
                }
               
            }

            // An empty result tells Page_Load to write the no-data message instead of the table.
            return keycsvContent;
        }


        /// <summary>
        /// This builds the default layout. When out_searchid is "132" it adds two mobile-price
        /// columns after the price and three trailing columns. The row loop repeats the same "132"
        /// tests, so each data cell lines up under its header.
        /// </summary>
        private string Get_Table_infor(DataSet ds, string nameadd,string out_searchid)
        {
            StringBuilder sb = new StringBuilder();
            // Area id lists are comma-separated. Splitting with RemoveEmptyEntries drops the empty
            // piece left by a trailing comma, so "5,7," yields two ids.
            string[] splitFlag = new string[]{","};
            sb.Append("<table>");
            sb.Append("<tr>");
            sb.Append("<th>").Append("状态").Append("</th>");
            sb.Append("<th>").Append("关键词").Append("</th>");
            sb.Append("<th>").Append("广告组").Append("</th>");
            sb.Append("<th>").Append("广告计划").Append("</th>");
            sb.Append("<th>").Append("优先级").Append("</th>");
            sb.Append("<th>").Append("竞价策略").Append("</th>");
            // Example: out_searchid "132" heads this column "PC价格"; any other value gives "当前价格".
            sb.Append("<th>").Append((out_searchid=="132"?"PC":"当前") +"价格").Append("</th>");
            if (out_searchid=="132")
            {
                sb.Append("<th>").Append("移动出价比例").Append("</th>");
                sb.Append("<th>").Append("移动价格").Append("</th>");
            }
            sb.Append("<th>").Append("出价上限").Append("</th>");
            sb.Append("<th>").Append("质量度").Append("</th>");
            sb.Append("<th>").Append("质量度数字").Append("</th>");
            sb.Append("<th>").Append("调价上限").Append("</th>");
            sb.Append("<th>").Append("点击量").Append("</th>");
            sb.Append("<th>").Append("CPC").Append("</th>");
            sb.Append("<th>").Append("匹配模式").Append("</th>");
            sb.Append("<th>").Append("推广地域").Append("</th>");
            sb.Append("<th>").Append("最后排位").Append("</th>");
            if (out_searchid=="132")
            {
                sb.Append("<th>").Append("咨询量").Append("</th>");
                sb.Append("<th>").Append("转化率").Append("</th>");
                sb.Append("<th>").Append("平均转化成本").Append("</th>");
            }
            sb.Append("</tr>");
            if (ds != null || ds.Tables[0].Rows.Count > 0)
            {
                string keyState;//状态
                string kprice;//优先级-价格
                string kgoal;//竞价策略
                string kteget;
                // Each row becomes one <tr>. The four strings declared above are reassigned in
                // every iteration before use, so no value carries over from one keyword to the
                // next.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    sb.Append("<tr>");
                    //状态
                    keyState = "关闭";
                    // A keyword shows "开启" only when it has a plan id or a group id and its state
                    // is "0". Every other combination, including both ids being empty, shows "关闭".
                    if (dr["planid"].ToString() != "" || dr["groupid"].ToString() != "")
                    {
                        if (dr["state"].ToString() == "0")
                        {
                            keyState = "开启";
                        }
                    }
                    //优先级
                    kprice = "";
                    if (dr["level"].ToString() != "")
                    {
                        // Priority is left blank for the CPC rule type; otherwise level "1" prints
                        // "优先" and any other level "普通". rolegoalid is converted without an
                        // emptiness check, so a row with a level must also carry a numeric
                        // rolegoalid or Convert.ToInt32 throws.
                        if (Convert.ToInt32(dr["rolegoalid"]) != DB.Lib.SEMRuleType.CPC_TYPE) kprice = dr["level"].ToString() == "1" ? "优先" : "普通";
                    }
                    //竞价策略
                    kgoal = "";
                    if (dr["rolegoalid"].ToString() != "")
                    {
                        // The strategy name is lower-cased so the "cpc" test below matches any
                        // casing. The Chinese name compared later is unaffected by ToLower.
                        kgoal = Web3._0.Code.share.GetGoalNameByidOut(Convert.ToInt32(dr["rolegoalid"].ToString())).ToLower();
                    }
                    // This local kpostype comes from the postype column and is printed as a
                    // TFdesPosType member name. An empty postype defaults to 指定, and a number with
                    // no matching member prints as its digits.
                    string kpostype = dr["postype"].ToString() == "" ? DB.Lib.TFdesPosType.指定.ToString() : ((DB.Lib.TFdesPosType)Convert.ToInt32(dr["postype"])).ToString();
                    // CPC strategies and rows without a strategy get no position prefix in the
                    // strategy text.
                    if (kgoal.Contains("cpc") || kgoal == "")
                    {
                        kpostype = "";
                    }
                    kteget = "";
                    //出价
                    if (dr["postype"].ToString() == "100" || dr["postype"].ToString() == "101")
                    {
                        if (dr["follwurl"].ToString() != "")
                        {
                            string beginkey = dr["follwurl"].ToString();
                            beginkey = beginkey.Replace("http://", "");
                            kteget = kgoal + "：" + beginkey;
                        }
                        else
                        {
                            kteget = kgoal + "：";
                        }
                    }
                    else
                    {
                        // This one strategy name is shown alone. Any other strategy gets the
                        // position name glued in front with no separator, so position P and
                        // strategy S give "PS".
                        if (kgoal == "首页最低展现价格")
                        {
                            kteget = kgoal;
                        }
                        else
                        {
                            kteget = kpostype + kgoal;
                        }
                    }

                    //价格范围
                    string bprice = "";
                    // bprice is always empty at this test, so the range is built from the row
                    // every time. Example: maxprice "5.00" and minprice "0.30" give "￥5.00￥0.30".
                    // An empty maxprice leaves the cell blank whatever minprice holds.
                    if (bprice == "")
                    {
                        bprice = dr["maxprice"].ToString() == "" ? "" : "￥" + dr["maxprice"].ToString() + "￥" + dr["minprice"].ToString();
                    }
                    //推广地区
                    string areaval = dr["areaid"].ToString();
                    string out_reArea = "";
                    //将区域排除城市集合替换不导出
                    if (areaval == "")
                    {
                        // Rows with no area list of their own inherit the posted out_coutid list.
                        areaval = nameadd;
                    }
                    // An empty list, "0" or "0," prints "全国". Anything else is treated as a
                    // comma-separated list of numeric ids.
                    if (areaval != "" && areaval != "0" && areaval != "0,")
                    {
                        string[] tt = areaval.Split(splitFlag, StringSplitOptions.RemoveEmptyEntries);
                        areaval = "";
                        // num counts the names written so far and decides when to insert the "、"
                        // separator. waicit holds the previous id.
                        int num = 0;
                        int waicit = 0;

                        //去除集合重复城市id
                        foreach (string a in tt)
                        {
                            // Each piece must be an integer string, or Convert.ToInt32 throws and
                            // the whole export fails.
                            int s = Convert.ToInt32(a);
                            // Only an id equal to the one just before it is skipped, so "3,3,5,3"
                            // yields the names for 3, 5 and 3. Because waicit starts at 0, a
                            // leading id 0 is skipped as well.
                            if (s == waicit)
                            { }
                            else
                            {
                                waicit = s;
                                if (num > 0)
                                {
                                    areaval += "、";
                                }
                                // The id is cast to downRegion and printed as the member name. An
                                // id with no member prints as its number.
                                areaval += ((DB.Lib.downRegion)s).ToString();
                                num++;
                            }

                        }
                        out_reArea = areaval;
                    }
                    else
                    {
                        out_reArea = "全国";
                    }

                    //最后排位
                    string ipos = "";
                    // lastpos "0" prints "未检测" and "9999" prints "首页未发现". Other values get a side
                    // prefix taken from the row's kpostype column, which is a different value from
                    // the local kpostype built from postype above.
                    if (dr["lastpos"].ToString() != "0")
                    {
                        if (dr["lastpos"].ToString() == "9999")
                            ipos = "首页未发现";
                        else
                        {
                            //左侧排名
                            if (dr["kpostype"].ToString() == "0" || dr["kpostype"].ToString() == "1" || dr["kpostype"].ToString() == "2")
                            {
                                // kpostype 0, 1 or 2 gives "左3" for lastpos 3, and kpostype 3
                                // gives "右3". Any other kpostype leaves the cell empty.
                                ipos = "左" + dr["lastpos"];
                            }
                            if (dr["kpostype"].ToString() == "3")//右侧排名
                            {
                                ipos = "右" + dr["lastpos"];
                            }
                            // This check runs last so it overrides any side prefix: lastpos -1
                            // prints "网络不稳" whatever kpostype holds.
                            if (dr["lastpos"] != null && dr["lastpos"].ToString() == "-1")
                            {
                                ipos = "网络不稳";
                            }
                        }
                    }
                    else
                    {
                        ipos = "未检测";
                    }

                    // An empty qscore counts as 0, which Get_DataNew_zhild maps to an empty
                    // string. The raw qscore text is still printed in the 质量度数字 column.
                    int xing = dr["qscore"].ToString() == "" ? 0 : Convert.ToInt32(dr["qscore"].ToString());

                    string xString = Get_DataNew_zhild(xing);

                    //匹配模式
                    DB.Lib.KeywordMatchType matchType = (DB.Lib.KeywordMatchType)0;

                    // An empty matchtype keeps member 0. Append(object) prints the enum member
                    // name, or the number if it has no member.
                    if (dr["matchtype"].ToString() != "")
                    {
                        matchType = (DB.Lib.KeywordMatchType)Convert.ToInt32(dr["matchtype"]);
                    }

                    // The cells below follow the header order exactly. Keyword, group, plan and
                    // the strategy text (which can contain follwurl) are HTML-encoded, so
                    // characters such as < or & cannot break the table.
                    sb.Append("<td>").Append(keyState).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(dr["keyword"].ToString())).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(dr["groupname"].ToString())).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(dr["planname"].ToString())).Append("</td>");
                    sb.Append("<td>").Append(kprice).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(kteget)).Append("</td>");
                    // Example: price 1.5 prints "￥1.50"; an empty price leaves the cell blank.
                    sb.Append("<td>").Append(dr["price"].ToString() == "" ? "" : "￥" + Convert.ToDouble(dr["price"]).ToString("f2").ToString()).Append("</td>");
                    if (out_searchid == "132")
                    {
                        sb.Append("<td>").Append(dr["mprice_factor"].ToString()).Append("</td>");
                        // The mobile price is mprice_factor times price, with an empty price
                        // counted as 0. mprice_factor must parse as a number here or double.Parse
                        // throws. Example: factor 2 and price 600 give 1200, which is capped to
                        // 999.99.
                        double mobileprice = double.Parse(dr["mprice_factor"].ToString()) * double.Parse(string.IsNullOrEmpty(dr["price"].ToString()) ? "0" : dr["price"].ToString());
                        if (mobileprice > 999.99)
                        {
                            mobileprice = 999.99;
                        }
                        // This value uses default double formatting, not "f2", so factor 2 and
                        // price 1.5 show "￥3".
                        sb.Append("<td>").Append("￥" + mobileprice).Append("</td>");
                    }
                    sb.Append("<td>").Append(bprice).Append("</td>");
                    sb.Append("<td>").Append(xString).Append("</td>");
                    sb.Append("<td>").Append(dr["qscore"].ToString()).Append("</td>");
                    string maxpriceModeStr = "";
                    // maxpricemode 0, 1, 3 and 4 map to fixed descriptions. 2, empty or any other
                    // value leaves the cell blank.
                    if (dr["maxpricemode"].ToString() == "0") maxpriceModeStr = "设置为调价上限"; else if (dr["maxpricemode"].ToString() == "1") maxpriceModeStr = "恢复原价"; else if (dr["maxpricemode"].ToString() == "3") maxpriceModeStr = "质量度高的(3星)保持调价上限，低的恢复原价"; else if (dr["maxpricemode"].ToString() == "4") maxpriceModeStr = "达到调价上限，竞争当前排位最低价格"; else maxpriceModeStr = "";
                    sb.Append("<td>").Append(maxpriceModeStr).Append("</td>");
                    sb.Append("<td>").Append(dr["clicks"]).Append("</td>");
                    // cpc is converted without an emptiness check, so every exported row needs a
                    // numeric cpc.
                    sb.Append("<td>").Append(Convert.ToDouble(dr["cpc"]).ToString("f2").ToString()).Append("</td>");
                    sb.Append("<td>").Append(matchType).Append("</td>");
                    sb.Append("<td>").Append(out_reArea).Append("</td>");
                    sb.Append("<td>").Append(ipos).Append("</td>");
                    // These three values are added only for "132", matching the three trailing
                    // headers added under the same test.
                    if (out_searchid=="132")
                    {
                        sb.Append("<th>").Append(HttpUtility.HtmlEncode(dr["consultation"].ToString())).Append("</th>");
                        sb.Append("<th>").Append(HttpUtility.HtmlEncode(dr["cvr"].ToString())).Append("</th>");
                        sb.Append("<th>").Append(HttpUtility.HtmlEncode(dr["cpcv"].ToString())).Append("</th>");
                    }
                    sb.Append("</tr>");
                }
            }
            // The result is always a complete table. holleword calls this only when rows exist.
            sb.Append("</table>");
            return sb.ToString();
        }

        /// <summary>
        /// This layout is used when the Referer contains updatejjbwangxb.aspx. It shares the
        /// default row rules but adds a star rating from Get_DataNew_ralvilix, a bidding-mode
        /// column from rolemode and an impression count. It has no CPC, match-type or raw
        /// quality-number column.
        /// </summary>
        private string Get_Table_infor_ralvilix(DataSet ds, string nameadd)
        {
            StringBuilder sb = new StringBuilder();
            string[] splitFlag = new string[] { "," };
            sb.Append("<table>");
            sb.Append("<tr>");
            sb.Append("<th>").Append("状态").Append("</th>");
            sb.Append("<th>").Append("关键词").Append("</th>");
            sb.Append("<th>").Append("推广组").Append("</th>");
            sb.Append("<th>").Append("广告计划").Append("</th>");
            sb.Append("<th>").Append("优先级").Append("</th>");
            sb.Append("<th>").Append("竞价策略").Append("</th>");
            sb.Append("<th>").Append("当前价格").Append("</th>");
            sb.Append("<th>").Append("出价上限").Append("</th>");
            sb.Append("<th>").Append("质量星级").Append("</th>");
            sb.Append("<th>").Append("竞价模式").Append("</th>");
            sb.Append("<th>").Append("调价上限").Append("</th>");
            sb.Append("<th>").Append("展现数").Append("</th>");
            sb.Append("<th>").Append("点击数").Append("</th>");
            sb.Append("<th>").Append("推广地域").Append("</th>");
            sb.Append("<th>").Append("最后排位").Append("</th>");
            sb.Append("</tr>");
            if (ds != null || ds.Tables[0].Rows.Count > 0)
            {
                string keyState;//状态
                string kprice;//优先级-价格
                string kgoal;//竞价策略
                string kteget;                //出价
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    sb.Append("<tr>");
                    //状态
                    keyState = "关闭";
                    // Status, priority, strategy, price range and area names follow the same rules
                    // as the default layout.
                    if (dr["planid"].ToString() != "" || dr["groupid"].ToString() != "")
                    {
                        if (dr["state"].ToString() == "0")
                        {
                            keyState = "开启";
                        }
                    }
                    //优先级
                    kprice = "";
                    if (dr["level"].ToString() != "")
                    {
                        if (Convert.ToInt32(dr["rolegoalid"]) != DB.Lib.SEMRuleType.CPC_TYPE) kprice = dr["level"].ToString() == "1" ? "优先" : "普通";
                    }
                    //竞价策略
                    kgoal = "";
                    if (dr["rolegoalid"].ToString() != "")
                    {
                        kgoal = Web3._0.Code.share.GetGoalNameByidOut(Convert.ToInt32(dr["rolegoalid"].ToString())).ToLower();
                    }
                    string kpostype = dr["postype"].ToString() == "" ? DB.Lib.TFdesPosType.指定.ToString() : ((DB.Lib.TFdesPosType)Convert.ToInt32(dr["postype"])).ToString();
                    if (kgoal.Contains("cpc")||kgoal=="")
                    {
                        kpostype = "";
                    }
                    kteget = "";
                   
                    if (dr["postype"].ToString() == "100" || dr["postype"].ToString() == "101")
                    {
                        if (dr["follwurl"].ToString() != "")
                        {
                            string beginkey = dr["follwurl"].ToString();
                            beginkey = beginkey.Replace("http://", "");
                            kteget = kgoal + "：" + beginkey;
                        }
                        else
                        {
                            kteget = kgoal + "：";
                        }
                    }
                    else
                    {
                        if (kgoal == "首页最低展现价格")
                        {
                            kteget = kgoal;
                        }
                        else
                        {
                            kteget = kpostype + kgoal;
                        }
                    }

                    //价格范围
                    string bprice = "";
                    if (bprice == "")
                    {
                        bprice = dr["maxprice"].ToString() == "" ? "" : "￥" + dr["maxprice"].ToString() + "￥" + dr["minprice"].ToString();
                    }
                    //推广地区
                    string areaval = dr["areaid"].ToString();
                    string out_reArea = "";
                    //将区域排除城市集合替换不导出
                    if (areaval == "")
                    {
                        areaval = nameadd;
                    }
                    if (areaval != "" && areaval != "0" && areaval != "0,")
                    {
                        string[] tt = areaval.Split(splitFlag, StringSplitOptions.RemoveEmptyEntries);
                        areaval = "";
                        int num = 0;
                        int waicit = 0;

                        //去除集合重复城市id
                        foreach (string a in tt)
                        {
                            int s = Convert.ToInt32(a);
                            if (s == waicit)
                            { }
                            else
                            {
                                waicit = s;
                                if (num > 0)
                                {
                                    areaval += "、";
                                }
                                areaval += ((DB.Lib.downRegion)s).ToString();
                                num++;
                            }

                        }
                        out_reArea = areaval;
                    }
                    else
                    {
                        out_reArea = "全国";
                    }

                    //最后排位
                    string ipos = "";
                    if (dr["lastpos"].ToString() != "0")
                    {
                        if (dr["lastpos"].ToString() =="9999")
                            ipos = "首页未发现";
                        else
                        {
                            //左侧排名
                            if (dr["kpostype"].ToString() == "0" || dr["kpostype"].ToString() == "1" || dr["kpostype"].ToString() == "2")
                            {
                                // This layout has no special case for lastpos -1, so -1 prints as
                                // a side prefix plus "-1", as in "左-1".
                                ipos = "左" + dr["lastpos"];
                            }
                            if (dr["kpostype"].ToString() == "3")//右侧排名
                            {
                                ipos = "右" + dr["lastpos"];
                            }
                        }
                    }
                    else
                    {
                        ipos = "未检测";
                    }

                    int xing = dr["qscore"].ToString() == "" ? 0 : Convert.ToInt32(dr["qscore"].ToString());

                    // The rating uses the ralvilix scale, where qscore 25 prints "☆☆☆" rather than
                    // the "★★☆" the default layout shows.
                    string xString = Get_DataNew_ralvilix(xing);

                    //匹配模式
                    DB.Lib.KeywordMatchType matchType = (DB.Lib.KeywordMatchType)0;

                    if (dr["matchtype"].ToString() != "")
                    {
                        matchType = (DB.Lib.KeywordMatchType)Convert.ToInt32(dr["matchtype"]);
                    }

                    string modecontent = "";
                    // This is the same maxpricemode mapping as the default layout, written into
                    // the 调价上限 column.
                    if (dr["maxpricemode"].ToString() == "0") modecontent = "设置为调价上限"; else if (dr["maxpricemode"].ToString() == "1") modecontent = "恢复原价"; else if (dr["maxpricemode"].ToString() == "3") modecontent = "质量度高的(3星)保持调价上限，低的恢复原价"; else if (dr["maxpricemode"].ToString() == "4") modecontent = "达到调价上限，竞争当前排位最低价格"; else modecontent = "";

                    int xing2 = dr["qscore"].ToString() == "" ? 0 : Convert.ToInt32(dr["qscore"].ToString());

                    string qshow = "";
                    if (xing2>=20)
                    {
                        qshow = "达标";
                    }
                    else
                    {
                        qshow = "未达标";
                    }

                    String modeName = string.Empty;
                    // rolemode "0" gives "快速模式" and "1" gives "经济模式". Empty or any other value
                    // leaves the 竞价模式 cell blank.
                    if (string.IsNullOrEmpty(dr["rolemode"].ToString()))
                    {
                        modeName = "";
                    }
                    else
                    {
                        if (dr["rolemode"].ToString() == "0")
                            modeName = "快速模式";
                        if (dr["rolemode"].ToString() == "1")
                            modeName = "经济模式";
                    }

                    // These fifteen cells are appended in the same order as the fifteen headers
                    // above.
                    sb.Append("<td>").Append(keyState).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(dr["keyword"].ToString())).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(dr["groupname"].ToString())).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(dr["planname"].ToString())).Append("</td>");
                    sb.Append("<td>").Append(kprice).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(kteget)).Append("</td>");
                    sb.Append("<td>").Append(dr["price"].ToString()==""?"":"￥" + Convert.ToDouble(dr["price"]).ToString("f2").ToString()).Append("</td>");
                    sb.Append("<td>").Append(bprice).Append("</td>");
                    sb.Append("<td>").Append(xString).Append("</td>");
                    sb.Append("<td>").Append(modeName).Append("</td>");
                    sb.Append("<td>").Append(modecontent).Append("</td>");


                    string showtimes = dr["showtimes"].ToString();
                    // A showtimes value of "-1" or empty prints "0"; any other value is printed as
                    // stored.
                    sb.Append("<td>").Append((showtimes == "-1" || showtimes == "") ? "0" : showtimes).Append("</td>");
                    sb.Append("<td>").Append(dr["clicks"]).Append("</td>");
                    sb.Append("<td>").Append(out_reArea).Append("</td>");
                    sb.Append("<td>").Append(ipos).Append("</td>"); 

                    sb.Append("</tr>");
                }
            }
            sb.Append("</table>");
            return sb.ToString();
        }

        /// <summary>
        /// This layout is used for a Referer containing updatejjb360.aspx. It has the default
        /// columns without the "132" extras, but its stars come from Get_DataNew_360 and its area
        /// ids are named through downRegion360 instead of downRegion.
        /// </summary>
        private string Get_Table_infor_360(DataSet ds, string nameadd)
        {
            StringBuilder sb = new StringBuilder();
            string[] splitFlag = new string[] { "," };
            sb.Append("<table>");
            sb.Append("<tr>");
            sb.Append("<th>").Append("状态").Append("</th>");
            sb.Append("<th>").Append("关键词").Append("</th>");
            sb.Append("<th>").Append("推广组").Append("</th>");
            sb.Append("<th>").Append("推广计划").Append("</th>");
            sb.Append("<th>").Append("优先级").Append("</th>");
            sb.Append("<th>").Append("竞价策略").Append("</th>");
            sb.Append("<th>").Append("当前价格").Append("</th>");
            sb.Append("<th>").Append("出价上限").Append("</th>");
            sb.Append("<th>").Append("质量度").Append("</th>");
            sb.Append("<th>").Append("质量度数字").Append("</th>");
            sb.Append("<th>").Append("调价上限").Append("</th>");
            sb.Append("<th>").Append("点击量").Append("</th>");
            sb.Append("<th>").Append("CPC").Append("</th>");
            sb.Append("<th>").Append("匹配模式").Append("</th>");
            sb.Append("<th>").Append("推广地域").Append("</th>");
            sb.Append("<th>").Append("最后排位").Append("</th>");
            sb.Append("</tr>");
            if (ds != null || ds.Tables[0].Rows.Count > 0)
            {
                string keyState;//状态
                string kprice;//优先级-价格
                string kgoal;//竞价策略
                string kteget;                //出价
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    sb.Append("<tr>");
                    //状态
                    keyState = "关闭";
                    // Status, priority, strategy and price range follow the same rules as the
                    // default layout.
                    if (dr["planid"].ToString() != "" || dr["groupid"].ToString() != "")
                    {
                        if (dr["state"].ToString() == "0")
                        {
                            keyState = "开启";
                        }
                    }
                    //优先级
                    kprice = "";
                    if (dr["level"].ToString() != "")
                    {
                        if (Convert.ToInt32(dr["rolegoalid"]) != DB.Lib.SEMRuleType.CPC_TYPE) kprice = dr["level"].ToString() == "1" ? "优先" : "普通";
                    }
                    //竞价策略
                    kgoal = "";
                    if (dr["rolegoalid"].ToString() != "")
                    {
                        kgoal = Web3._0.Code.share.GetGoalNameByidOut(Convert.ToInt32(dr["rolegoalid"].ToString())).ToLower();
                    }
                    string kpostype = dr["postype"].ToString() == "" ? DB.Lib.TFdesPosType.指定.ToString() : ((DB.Lib.TFdesPosType)Convert.ToInt32(dr["postype"])).ToString();
                    if (kgoal.Contains("cpc") || kgoal == "")
                    {
                        kpostype = "";
                    }
                    kteget = "";
                    //出价
                    if (dr["postype"].ToString() == "100" || dr["postype"].ToString() == "101")
                    {
                        if (dr["follwurl"].ToString() != "")
                        {
                            string beginkey = dr["follwurl"].ToString();
                            beginkey = beginkey.Replace("http://", "");
                            kteget = kgoal + "：" + beginkey;
                        }
                        else
                        {
                            kteget = kgoal + "：";
                        }
                    }
                    else
                    {
                        if (kgoal == "首页最低展现价格")
                        {
                            kteget = kgoal;
                        }
                        else
                        {
                            kteget = kpostype + kgoal;
                        }
                    }

                    //价格范围
                    string bprice = "";
                    if (bprice == "")
                    {
                        bprice = dr["maxprice"].ToString() == "" ? "" : "￥" + dr["maxprice"].ToString() + "￥" + dr["minprice"].ToString();
                    }
                    //推广地区
                    string areaval = dr["areaid"].ToString();
                    string out_reArea = "";
                    //将区域排除城市集合替换不导出
                    if (areaval == "")
                    {
                        areaval = nameadd;
                    }
                    if (areaval != "" && areaval != "0" && areaval != "0,")
                    {
                        string[] tt = areaval.Split(splitFlag, StringSplitOptions.RemoveEmptyEntries);
                        areaval = "";
                        int num = 0;
                        int waicit = 0;

                        //去除集合重复城市id
                        foreach (string a in tt)
                        {
                            int s = Convert.ToInt32(a);
                            if (s == waicit)
                            { }
                            else
                            {
                                waicit = s;
                                if (num > 0)
                                {
                                    areaval += "、";
                                }
                                // Concatenating the enum with a string calls its ToString, so this
                                // prints the downRegion360 member name, just as the explicit
                                // ToString does in the other layouts.
                                areaval += (DB.Lib.downRegion360)s;
                                num++;
                            }

                        }
                        out_reArea = areaval;
                    }
                    else
                    {
                        out_reArea = "全国";
                    }

                    //最后排位
                    string ipos = "";
                    if (dr["lastpos"].ToString() != "0")
                    {
                        if (dr["lastpos"].ToString() == "9999")
                            ipos = "首页未发现";
                        else
                        {
                            //左侧排名
                            if (dr["kpostype"].ToString() == "0" || dr["kpostype"].ToString() == "1" || dr["kpostype"].ToString() == "2")
                            {
                                ipos = "左" + dr["lastpos"];
                            }
                            if (dr["kpostype"].ToString() == "3")//右侧排名
                            {
                                ipos = "右" + dr["lastpos"];
                            }
                            // As in the default layout, -1 overrides any side prefix.
                            if (dr["lastpos"] != null && dr["lastpos"].ToString() == "-1")
                            {
                                ipos = "网络不稳";
                            }
                        }

                    }
                    else
                    {
                        ipos = "未检测";
                    }

                    int xing = dr["qscore"].ToString() == "" ? 0 : Convert.ToInt32(dr["qscore"].ToString());

                    // Example: qscore 7 prints "★★★☆". Values outside 1–10, including an empty
                    // qscore counted as 0, give an empty cell.
                    string xString = Get_DataNew_360(xing);

                    //匹配模式
                    DB.Lib.KeywordMatchType matchType = (DB.Lib.KeywordMatchType)0;

                    if (dr["matchtype"].ToString() != "")
                    {
                        matchType = (DB.Lib.KeywordMatchType)Convert.ToInt32(dr["matchtype"]);
                    }

                    sb.Append("<td>").Append(keyState).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(dr["keyword"].ToString())).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(dr["groupname"].ToString())).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(dr["planname"].ToString())).Append("</td>");
                    sb.Append("<td>").Append(kprice).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(kteget)).Append("</td>");
                    sb.Append("<td>").Append(dr["price"].ToString() == "" ? "" : "￥" + Convert.ToDouble(dr["price"]).ToString("f2").ToString()).Append("</td>");
                    sb.Append("<td>").Append(bprice).Append("</td>");
                    sb.Append("<td>").Append(xString).Append("</td>");
                    // The raw qscore is printed next to the stars, so the number is kept even
                    // where the rating is blank.
                    sb.Append("<td>").Append(dr["qscore"].ToString()).Append("</td>");
                    string maxpriceModeStr = "";
                    if (dr["maxpricemode"].ToString() == "0") maxpriceModeStr = "设置为调价上限"; else if (dr["maxpricemode"].ToString() == "1") maxpriceModeStr = "恢复原价"; else if (dr["maxpricemode"].ToString() == "3") maxpriceModeStr = "质量度高的(3星)保持调价上限，低的恢复原价"; else if (dr["maxpricemode"].ToString() == "4") maxpriceModeStr = "达到调价上限，竞争当前排位最低价格"; else maxpriceModeStr = "";
                    sb.Append("<td>").Append(maxpriceModeStr).Append("</td>");
                    sb.Append("<td>").Append(dr["clicks"]).Append("</td>");
                    sb.Append("<td>").Append(Convert.ToDouble(dr["cpc"]).ToString("f2").ToString()).Append("</td>");
                    sb.Append("<td>").Append(matchType).Append("</td>");
                    sb.Append("<td>").Append(out_reArea).Append("</td>");
                    sb.Append("<td>").Append(ipos).Append("</td>");

                    sb.Append("</tr>");
                }
            }
            sb.Append("</table>");
            return sb.ToString();
        }

        /// <summary>
        /// 教育竞价 解析导出 包含投放数据
        /// </summary>
        private string Get_Table_infor_edu(DataSet ds, string nameadd,string out_searchid)
        {
            // This builds the education layout. The group name appears under 课程名 and there are no
            // quality columns. When out_searchid is "2019", the price header becomes "PC价格" and
            // five trailing columns are added for execution time, the two URLs and the two
            // conversion counts.
            StringBuilder sb = new StringBuilder();
            string[] splitFlag = new string[] { "," };
            sb.Append("<table>");
            sb.Append("<tr>");
            sb.Append("<th>").Append("状态").Append("</th>");
            sb.Append("<th>").Append("关键词").Append("</th>");
            sb.Append("<th>").Append("课程名").Append("</th>");
            sb.Append("<th>").Append("广告计划").Append("</th>");
            sb.Append("<th>").Append("优先级").Append("</th>");
            sb.Append("<th>").Append("竞价策略").Append("</th>");
            sb.Append("<th>").Append((out_searchid == "2019" ? "PC" : "当前") + "价格").Append("</th>");
            sb.Append("<th>").Append("出价上限").Append("</th>");
            sb.Append("<th>").Append("调价上限").Append("</th>");
            sb.Append("<th>").Append("点击量").Append("</th>");
            sb.Append("<th>").Append("CPC").Append("</th>");
            sb.Append("<th>").Append("匹配模式").Append("</th>");
            sb.Append("<th>").Append("推广地域").Append("</th>");
            sb.Append("<th>").Append("历史排位").Append("</th>");
            // These five headers must stay in step with the five trailing cells appended under the
            // same "2019" test in the row loop.
            if (out_searchid == "2019") {
                sb.Append("<th>").Append("执行时间").Append("</th>");
                sb.Append("<th>").Append("默认URL").Append("</th>");
                sb.Append("<th>").Append("移动访问URL").Append("</th>");
                sb.Append("<th>").Append("预约转化").Append("</th>");
                sb.Append("<th>").Append("商桥转化").Append("</th>");
            }
            sb.Append("</tr>");
            if (ds != null || ds.Tables[0].Rows.Count > 0)
            {
                string keyState;//状态
                string kprice;//优先级-价格
                string kgoal;//竞价策略
                string kteget;                //出价
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    sb.Append("<tr>");
                    //状态
                    keyState = "关闭";
                    // Status, priority, strategy and price range are derived as in the default
                    // layout, except for the position prefix cleared below.
                    if (dr["planid"].ToString() != "" || dr["groupid"].ToString() != "")
                    {
                        if (dr["state"].ToString() == "0")
                        {
                            keyState = "开启";
                        }
                    }
                    //优先级
                    kprice = "";
                    if (dr["level"].ToString() != "")
                    {
                        if (Convert.ToInt32(dr["rolegoalid"]) != DB.Lib.SEMRuleType.CPC_TYPE) kprice = dr["level"].ToString()=="1"?"优先":"普通";
                    }
                    //竞价策略
                    kgoal = "";
                    if (dr["rolegoalid"].ToString() != "")
                    {
                        kgoal = Web3._0.Code.share.GetGoalNameByidOut(Convert.ToInt32(dr["rolegoalid"].ToString())).ToLower();
                    }
                    string kpostype = dr["postype"].ToString()==""?DB.Lib.TFdesPosType.指定.ToString():((DB.Lib.TFdesPosType)Convert.ToInt32(dr["postype"])).ToString();
                    if (kgoal.Contains("cpc") || kgoal == "")
                    {
                        kpostype = "";
                    }
                    // kpostype is cleared for every row in this layout, so the branch below prints
                    // the strategy name without a position prefix. postype 100 and 101 still get
                    // the colon and follwurl.
                    kpostype = "";
                    kteget = "";
                    //出价
                    if (dr["postype"].ToString() == "100" || dr["postype"].ToString() == "101")
                    {
                        if (dr["follwurl"].ToString() != "")
                        {
                            string beginkey = dr["follwurl"].ToString();
                            beginkey = beginkey.Replace("http://", "");
                            kteget = kgoal + "：" + beginkey;
                        }
                        else
                        {
                            kteget = kgoal + "：";
                        }
                    }
                    else
                    {
                        if (kgoal == "首页最低展现价格")
                        {
                            kteget = kgoal;
                        }
                        else
                        {
                            kteget = kpostype + kgoal;
                        }
                    }

                    //价格范围
                    string bprice = "";
                    if (bprice == "")
                    {
                        bprice = dr["maxprice"].ToString()==""?"":"￥" + dr["maxprice"].ToString() + "￥" + dr["minprice"].ToString();
                    }
                    //推广地区
                    string areaval = dr["areaid"].ToString();
                    string out_reArea = "";
                    //将区域排除城市集合替换不导出
                    if (areaval == "")
                    {
                        areaval = nameadd;
                    }
                    if (areaval != "" && areaval != "0" && areaval != "0,")
                    {
                        string[] tt = areaval.Split(splitFlag, StringSplitOptions.RemoveEmptyEntries);
                        areaval = "";
                        int num = 0;
                        int waicit = 0;

                        //去除集合重复城市id
                        foreach (string a in tt)
                        {
                            int s = Convert.ToInt32(a);
                            if (s == waicit)
                            { }
                            else
                            {
                                waicit = s;
                                if (num > 0)
                                {
                                    areaval += "、";
                                }
                                areaval += ((DB.Lib.downRegion)s).ToString();
                                num++;
                            }

                        }
                        out_reArea = areaval;
                    }
                    else
                    {
                        out_reArea = "全国";
                    }

                    //最后排位
                    string ipos = "";
                    if (dr["lastpos"].ToString() != "0")
                    {
                        if (dr["lastpos"].ToString() == "9999")
                            ipos = "首页未发现";
                        else
                        {
                            // The history position has no side prefix. A lastpos of 3 prints "3",
                            // while "0", "9999" and "-1" keep their special texts.
                            if (dr["lastpos"] != null && dr["lastpos"].ToString() == "-1")
                            {
                                ipos = "网络不稳";
                            }
                            else
                            {
                                ipos =  dr["lastpos"].ToString();
                            }
                        }

                    }
                    else
                    {
                        ipos = "未检测";
                    }

                    //匹配模式
                    DB.Lib.KeywordMatchType matchType = (DB.Lib.KeywordMatchType)0;

                    if (dr["matchtype"].ToString() != "")
                    {
                        matchType = (DB.Lib.KeywordMatchType)Convert.ToInt32(dr["matchtype"]);
                    }

                    sb.Append("<td>").Append(keyState).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(dr["keyword"].ToString())).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(dr["groupname"].ToString())).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(dr["planname"].ToString())).Append("</td>");
                    sb.Append("<td>").Append(kprice).Append("</td>");
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(kteget)).Append("</td>");
                    sb.Append("<td>").Append(dr["price"].ToString()==""?"":"￥" + Convert.ToDouble(dr["price"]).ToString("f2").ToString()).Append("</td>");
                    sb.Append("<td>").Append(bprice).Append("</td>");
                    string maxpriceModeStr = "";
                    // This is the same maxpricemode mapping as the other layouts; values other
                    // than 0, 1, 3 and 4 leave the cell blank.
                    if (dr["maxpricemode"].ToString() == "0") maxpriceModeStr = "设置为调价上限";else if(dr["maxpricemode"].ToString()  =="1") maxpriceModeStr = "恢复原价"; else if(dr["maxpricemode"].ToString()  =="3") maxpriceModeStr = "质量度高的(3星)保持调价上限，低的恢复原价"; else if(dr["maxpricemode"].ToString()  =="4") maxpriceModeStr = "达到调价上限，竞争当前排位最低价格";else maxpriceModeStr = "";
                    sb.Append("<td>").Append(maxpriceModeStr).Append("</td>");
                    sb.Append("<td>").Append(dr["clicks"]).Append("</td>");
                    sb.Append("<td>").Append(Convert.ToDouble(dr["cpc"]).ToString("f2").ToString()).Append("</td>");
                    sb.Append("<td>").Append(matchType).Append("</td>");
                    sb.Append("<td>").Append(out_reArea).Append("</td>");
                    sb.Append("<td>").Append(ipos).Append("</td>");
                    // These cells are added only for "2019": last execution time, default URL,
                    // mobile URL and the two conversion counts, each HTML-encoded.
                    if (out_searchid == "2019")
                    {
                        sb.Append("<th>").Append(HttpUtility.HtmlEncode(dr["exelasttime"].ToString())).Append("</th>");
                        sb.Append("<th>").Append(HttpUtility.HtmlEncode(dr["pcurl"].ToString())).Append("</th>");
                        sb.Append("<th>").Append(HttpUtility.HtmlEncode(dr["mobileurl"].ToString())).Append("</th>");
                        sb.Append("<th>").Append(HttpUtility.HtmlEncode(dr["ordertrans"].ToString())).Append("</th>");
                        sb.Append("<th>").Append(HttpUtility.HtmlEncode(dr["bridgetrans"].ToString())).Append("</th>");
                    }
                    sb.Append("</tr>");
                }
            }
            sb.Append("</table>");
            return sb.ToString();
        }

        /// <summary>
        /// 质量度星级
        /// </summary>
        public string Get_DataNew_zhild(int count)
        {
            // Two scales share this method. Scores 11–13, 20–29 and 30–39 map to one to three of
            // three stars, and single digits 1–5 map to a five-star string. 40 and above gives
            // "数据不是最新的". Example: 25 gives "★★☆" and 4 gives "★★★★☆"; 0, 6–10, 14–19 and negatives
            // give "".
            if (count >= 20 && count <= 29)
            {
                return "★★☆";
            }
            else if (count >= 30 && count <= 39)
            {
                return "★★★";
            }
            else if (count >= 40)
            {
                return "数据不是最新的";
            }
            else if (count >= 11 && count <= 13)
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
            else return "";
        }
        /// <summary>
        /// 质量度星级（网讯）
        /// </summary>
        public string Get_DataNew_ralvilix(int count)
        {
            // Only 1–3 and 11–13 earn stars, on a three-star scale, and 40 and above gives
            // "数据不是最新的". Everything else, including 0, 4–10 and 14–39, falls through to "☆☆☆"
            // rather than an empty string.
            if (count >= 40)
            {
                return "数据不是最新的";
            }
            else if (count >= 11 && count <= 13)
            {
                return "★☆☆";
            }
            else if (count == 1)
            {
                return "★☆☆";
            }
            else if (count == 2)
            {
                return "★★☆";
            }
            else if (count == 3)
            {
                return "★★★";
            }
            else
            {
                return "☆☆☆";
            }
           
        }

        /// <summary>
        /// 质量度星级（360）
        /// </summary>
        public string Get_DataNew_360(int count)
        {
            // This is a ten-step half-star scale: count n prints n/2 (integer division) "★"
            // followed by one "☆" when n is odd. So 1 gives "☆", 6 gives "★★★" and 9 gives
            // "★★★★☆". Values outside 1–10 give "".
            if (count == 1)
            {
                return "☆";
            }
            else if (count == 2)
            {
                return "★";
            }
            else if (count == 3)
            {
                return "★☆";
            }
            else if (count == 4)
            {
                return "★★";
            }
            else if (count == 5)
            {
                return "★★☆";
            }
            else if (count == 6)
            {
                return "★★★";
            }
            else if (count == 7)
            {
                return "★★★☆";
            }
            else if (count == 8)
            {
                return "★★★★";
            }
            else if (count == 9)
            {
                return "★★★★☆";
            }
            else if (count == 10)
            {
                return "★★★★★";
            }
            else 
                return "";
        }
    }
}
