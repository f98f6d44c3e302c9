/*
 * Exports keyword data as a spreadsheet. A POST with out_id makes the page look up keyword rows
 * for that value and render them as a fifteen-column HTML table sent with Excel headers, or send a
 * short message when there is nothing to export. Get_Table_infor turns each data row into display
 * text, mapping status, priority, strategy name, price pair, adjust-limit mode, bid mode, match
 * type and last position. Get_DataNew_zhild separately maps a count to a star rating.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ServerStart;
using IxnoFen;
using System.Data ;
using Web3._0.Code;
using DB.Lib;
namespace Web3._0.Setup
{
    public class ExportTaoBao : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            
            // Only a request carrying a non-empty out_id form field triggers the export; otherwise
            // the page renders normally.
            if (!string.IsNullOrEmpty(Request.Form["out_id"]))
            {
                //关键词管理导出
                string result = holleword(Request.Form["out_id"].ToString());
                if (!string.Empty.Equals(result))
                {
                    // The meta tag declares UTF-8 for the HTML that Excel opens, and the headers
                    // name it FileName.xls; adding headers after Response.Write relies on the
                    // output still being buffered.
                    Response.Write("<META http-equiv=Content-Type content='text/html; charset=utf-8'>");
                    Response.AddHeader("content-disposition", "inline;filename=FileName.xls");
                    Response.ContentType = "application/vnd.xls";
                    Response.Charset = "utf-8";
                    Response.Write(result);
                }
                else
                {
                    Response.Write("没有数据可以导出!");
                }
                // Ends the response so the page markup is not appended to the table or the
                // message.
                Response.End();
            }

        }

        /// <summary>
        /// 创建Excel
        /// </summary>
        /// <returns></returns>
        public string holleword(string keyidCheck)
        {
            string htmlStr = "";

            System.Data.DataSet ds = DB.BU.DBkeyword.Get_htdtableid(keyidCheck);

            // A result with no rows leaves htmlStr empty, which Page_Load turns into the no-data
            // message.
            if (ds.Tables[0].Rows.Count > 0)
            {
                #region 获取列数
                htmlStr = Get_Table_infor(ds);
                #endregion
            }
            return htmlStr;
        }

        /// <summary>
        /// 获取表Table
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        private string Get_Table_infor(System.Data.DataSet ds)
        {
            // Header and body must stay aligned: each row below appends exactly fifteen cells in
            // the order of these fifteen headers.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string[] splitComma = new[] { "," };

            sb.Append("<table>").Append("<tr>")
                .Append("<th>").Append("状态").Append("</th>")
                .Append("<th>").Append("关键词").Append("</th>")
                .Append("<th>").Append("宝贝").Append("</th>")
                .Append("<th>").Append("广告计划").Append("</th>")
                .Append("<th>").Append("优先级").Append("</th>")
                .Append("<th>").Append("竞价策略").Append("</th>")
                .Append("<th>").Append("当前价格").Append("</th>")
                .Append("<th>").Append("出价上限").Append("</th>")
                .Append("<th>").Append("质量度").Append("</th>")
                .Append("<th>").Append("调价上限").Append("</th>")
                .Append("<th>").Append("竞价模式").Append("</th>")
                .Append("<th>").Append("点击量").Append("</th>")
                .Append("<th>").Append("展现量").Append("</th>")
                .Append("<th>").Append("匹配模式").Append("</th>")
                .Append("<th>").Append("最后排位").Append("</th>")

             .Append("</tr>");

            if (ds != null || ds.Tables[0].Rows.Count > 0)
            {
                foreach (System.Data.DataRow dt in ds.Tables[0].Rows)
                {
                    sb.Append("<tr>");
                    string szStatus = "关闭";
                    // A row shows as open only when it has a plan or group id and state is "0";
                    // every other row shows as closed.
                    if (dt["planid"].ToString() != "" || dt["groupid"].ToString() != "")
                    {
                        if (dt["state"].ToString() == "0") szStatus = "开启";
                    }

                    string sPriority = "";
                    // Priority text appears only when level is set and rolegoalid differs from
                    // SEMRuleType.CPC_TYPE; level "1" gives 优先 and any other value gives 普通.
                    if (dt["level"].ToString() != "")
                    {
                        //首页价格和最低展现价格不存在优先级和普通的差别
                        if (Convert.ToInt32(dt["rolegoalid"]) != SEMRuleType.CPC_TYPE)
                            sPriority = dt["level"].ToString() == "1" ? "优先" : "普通";
                    }

                    //规则类型： 0-首页最低展现价格 1-最低展现价格 2-首页价格 3-PC页面第3条结果价格 4-PC页面第4条结果价格 5-PC页面第5条结果价格 6-PC页面第6条结果价格 7-PC页面第7条结果价格 8-PC页面第8条结果价格 9-排名最后的结果价格 10-低价无点击 101-CPC BLOCK(点击扣费块) 102-CPC LOCK(点击扣费锁) 103-CPC PAUSE(点击扣费不可暂停) 104-CPM TAKE(展现扣费) 105-CPC ADD(CPC加价) 106-CPC ADD Off(CPC加价关闭) 20-CPC竞价 MARK-标记不出价 99-调试
                    string goalStr = "";
                    if (dt["rolegoalid"].ToString() != "")
                    {
                        // The strategy name is lower-cased, so the check for "cpc" matches names
                        // written in any case.
                        goalStr = Web3._0.Code.share.GetGoalNameByid(Convert.ToInt32(dt["rolegoalid"].ToString())).ToLower();
                    }
                    //指定位置只在START类型的策略存在,类型要有结果类的才填写
                    string postype = dt["postype"].ToString() == "" ? ((TFdesPosType)0).ToString() : ((TFdesPosType)Convert.ToInt32(dt["postype"])).ToString();



                    //cpc竞价和cpc监控，是没有指定结果位置设置项的，为了算法从数据库取出是统一取出来，以为数据库默认可能是0，页面展示不能显示该值
                    if (goalStr.Contains("cpc") || goalStr == "") { postype = ""; }

                    string goalName = "";
                    if (goalStr == "首页最低展现价格") { goalName = goalStr; }
                    else { goalName = goalStr; }

                    //有2个价格注意2个价格注意注意
                    string jjcl = "";
                    if (jjcl == "")
                    {
                        // The bid-limit cell is "￥max￥min" when maxprice is set, for example
                        // maxprice 2.5 and minprice 0.5 give "￥2.5￥0.5"; an empty maxprice leaves
                        // the cell blank.
                        jjcl = dt["maxprice"].ToString() == "" ? "" : "￥" + dt["maxprice"].ToString() + "￥" + dt["minprice"].ToString();
                    }
                    #region 地区
                    string areaStr = dt["areaid"].ToString();
                    string regionStr = "";

                    if (areaStr != "" && areaStr != "0" && areaStr != "0,")
                    {
                        string[] strArys = areaStr.Split(splitComma, StringSplitOptions.RemoveEmptyEntries);
                        areaStr = "";
                        int tmpInt = 0;
                        int CurrendId = 0;
                        foreach (string str in strArys)
                        {
                            int theInt = Convert.ToInt32(str);
                            if (theInt == CurrendId)
                                continue;
                            CurrendId = theInt;
                            if (tmpInt > 0) { areaStr += "、"; }
                            areaStr += ((downRegion)theInt).ToString();
                            tmpInt++;
                        }
                        regionStr = areaStr;
                    }
                    else
                    {
                        regionStr = "全国";
                    }

                    #endregion

                    #region 最后排位
                    string LastPosStr = "";
                    // lastpos "0" means not yet checked and "9999" means no ranking; any other
                    // value is shown as the position itself.
                    if (dt["lastpos"].ToString() != "0")
                    {
                        if (dt["lastpos"].ToString() == "9999")
                        {
                            LastPosStr = "没有排位";
                        }
                        else
                        {
                            LastPosStr = Convert.ToString(dt["lastpos"]);
                        }
                    }
                    else
                    {
                        LastPosStr = "未检测";
                    }

                    #endregion

                    #region 质量度
                    // qscore goes through int and back to text, so "07" shows as "7"; a
                    // non-numeric value throws and the export fails.
                    int qscore = Convert.ToInt32(dt["qscore"].ToString());
                    string qualityDegree = Convert.ToString(qscore);
                    #endregion

                    #region 点击返回
                    string clickbackname = "";
                    // rolemode 0 and 1 get their mode names; any other value leaves the cell
                    // empty.
                    if (dt["rolemode"].ToString() == "0") clickbackname = "快速模式";
                    else if (dt["rolemode"].ToString() == "1") clickbackname = "经济模式";
                    #endregion

                    #region 调价上限

                    string MaxLevel = "";
                    //调价上限模式：0调价上限,1原价,3质量度高的保持调价上限低的恢复原价,4达到调价上限恢复当前排位最低价格
                    if (dt["maxpricemode"].ToString() == "0") MaxLevel = "设置为调价上限";
                    else if (dt["maxpricemode"].ToString() == "1") MaxLevel = "恢复原价";
                    else if (dt["maxpricemode"].ToString() == "3") MaxLevel = "质量度高的(4分)保持调价上限，低的恢复原价";
                    else if (dt["maxpricemode"].ToString() == "4") MaxLevel = "达到调价上限，竞争当前排位最低价格";
                    else MaxLevel = "";

                    #endregion

                    #region 匹配模式
                    //匹配模式 0-精确匹配、1-短语匹配（中心词）、2-广泛匹配 、3-女装短语匹配
                    KeywordMatchType matchtype = KeywordMatchType.Precise;
                    // An empty matchtype keeps the Precise default; otherwise the stored number is
                    // cast to KeywordMatchType.
                    if (dt["matchtype"].ToString() != "")
                    {
                        matchtype = (KeywordMatchType)Convert.ToInt32(dt["matchtype"]);
                    }
                    #endregion
                    // Cells follow the header order. The price cell, written after the strategy
                    // name, uses two decimals, so 1.5 becomes "￥1.50", and it is blank when price
                    // is empty.
                    sb.Append("<td>").Append(szStatus).Append("</td>");
                    sb.Append("<td>").Append(dt["keyword"]).Append("</td>");
                    sb.Append("<td>").Append(dt["groupname"]).Append("</td>");
                    sb.Append("<td>").Append(dt["planname"]).Append("</td>");
                    sb.Append("<td>").Append(sPriority).Append("</td>");
                    sb.Append("<td>").Append(goalName).Append("</td>");
                    //价格
                    sb.Append("<td>").Append(dt["price"].ToString() == "" ? "" : "￥" + Convert.ToDouble(dt["price"]).ToString("f2").ToString()).Append("</td>");
                    sb.Append("<td>").Append(jjcl).Append("</td>");
                    sb.Append("<td>").Append(qualityDegree).Append("</td>");
                    sb.Append("<td>").Append(MaxLevel).Append("</td>");
                    sb.Append("<td>").Append(clickbackname).Append("</td>");
                    sb.Append("<td>").Append(dt["clicks"]).Append("</td>");
                    sb.Append("<td>").Append(dt["showtimes"]).Append("</td>");
                    // A match type whose enum name is 短语 is shown as 中心词; other types are written
                    // by their enum name.
                    if (matchtype.ToString().Equals("短语"))
                        sb.Append("<td>").Append("中心词").Append("</td>");
                    else
                        sb.Append("<td>").Append(matchtype).Append("</td>");
                    sb.Append("<td>").Append(LastPosStr).Append("</td>");
                    
                    sb.Append("</tr>");
                }
            }
            sb.Append("</table>");

            return sb.ToString();
        }
        /// <summary>
        /// 检测数据表的质量度（以检测时间作为参考）
        /// </summary>
        public string Get_DataNew_zhild(int count)
        {
            // Counts 11–13 give one star, 20–29 two, 30–39 three, and 40 or more a not-latest
            // message. Anything else, such as 5 or 15, gives an empty string, and for example 25
            // returns "★★☆".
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
            else
                return "";
        }


    }
}
