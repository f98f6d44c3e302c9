/*
 * Serves a page that shows an account's trial progress and, through AjaxPro-callable methods,
 * returns HTML for that account's keyword bid-adjustment results. On a request, Page_Load
 * registers the class with AjaxPro and copies the id query value into hidAccountID. It then reads
 * the newest status for that account with SetStatus and passes it to setStep, which sets the step
 * images and check marks. The other public methods take an account id string, quote it with
 * SqlQuote, query or delete rows in t_trytofit and t_trytofit_ctrl through DB.Common.GetDataMySQL,
 * and return table rows, a state code or a success flag. strMakeTable uses strGetQScoreStars for
 * its quality column and links snapshot files found under the application's kz folder.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxPro;
using System.Text;
using System.IO;

namespace Web3._0
{
    /// <summary>
    /// The [AjaxMethod] members read and set no controls, so their output depends only on their
    /// arguments and the database; only Page_Load and setStep change controls.
    /// </summary>
    public class trytofit : System.Web.UI.Page
    {
        /// <summary>
        /// Step images, one per trial step; setStep assigns ImageUrl to the steps reached by the
        /// stored status.
        /// </summary>
        protected System.Web.UI.WebControls.Image Image01;
        /// <summary>
        /// Check marks beside the step images; setStep gives the finished steps an ImageUrl and
        /// adds a display style entry.
        /// </summary>
        protected System.Web.UI.WebControls.Image ImageOK01;
        protected System.Web.UI.WebControls.Image Image02;
        protected System.Web.UI.WebControls.Image ImageOK02;
        protected System.Web.UI.WebControls.Image Image03;
        protected System.Web.UI.WebControls.Image ImageOK03;
        protected System.Web.UI.WebControls.Image Image04;
        protected System.Web.UI.WebControls.Image ImageOK04;
        protected System.Web.UI.WebControls.Image Image05;
        protected System.Web.UI.WebControls.Image ImageOK05;
        /// <summary>
        /// The view and clear buttons get a display style only when setStep receives status 6.
        /// </summary>
        protected System.Web.UI.WebControls.Button btnView;
        protected System.Web.UI.WebControls.Button btnClearView;
        /// <summary>
        /// Receives the id query value in Page_Load; nothing else in the class writes it.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField hidAccountID;

        /// <summary>
        /// Doubles every single quote so the value fits inside a single-quoted SQL literal, and
        /// turns null into an empty string. For example, a'b becomes a''b. Every query in the class
        /// builds its account-id condition with this.
        /// </summary>
        private static string SqlQuote(string strValue)
        {
            return (strValue ?? "").Replace("'", "''");
        }

        //设置试用进度
        private void setStep(int iStep) 
        {
            // Cases are cumulative. Status 6 sets all five images and marks and shows both
            // buttons, and 5, 4 and 3 set four, three and two images. In cases 3 to 5, the mark
            // after the last finished step gets the display style but no new ImageUrl. Any other
            // value, including the 0 that SetStatus returns when nothing is stored, falls to
            // default and sets only the first step.
            switch (iStep)
            {
                case 6:
                    this.Image01.ImageUrl = "images/t01.png";
                    this.Image02.ImageUrl = "images/t02.png";
                    this.Image03.ImageUrl = "images/t03.png";
                    this.Image04.ImageUrl = "images/t04.png";
                    this.Image05.ImageUrl = "images/t05.png";
                    this.ImageOK01.ImageUrl = "images/rigght.png";
                    this.ImageOK01.Style.Add("display", "true");
                    this.ImageOK02.ImageUrl = "images/rigght.png";
                    this.ImageOK02.Style.Add("display", "true");
                    this.ImageOK03.ImageUrl = "images/rigght.png";
                    this.ImageOK03.Style.Add("display", "true");
                    this.ImageOK04.ImageUrl = "images/rigght.png";
                    this.ImageOK04.Style.Add("display", "true");
                    this.ImageOK05.ImageUrl = "images/rigght.png";
                    this.ImageOK05.Style.Add("display", "true");
                    btnClearView.Style.Add("display", "true");
                    btnView.Style.Add("display", "true");
                    break;
                case 5:
                    this.Image01.ImageUrl = "images/t01.png";
                    this.Image02.ImageUrl = "images/t02.png";
                    this.Image03.ImageUrl = "images/t03.png";
                    this.Image04.ImageUrl = "images/t04.png";
                    this.ImageOK01.ImageUrl = "images/rigght.png";
                    this.ImageOK01.Style.Add("display", "true");
                    this.ImageOK02.ImageUrl = "images/rigght.png";
                    this.ImageOK02.Style.Add("display", "true");
                    this.ImageOK03.ImageUrl = "images/rigght.png";
                    this.ImageOK03.Style.Add("display", "true");
                    this.ImageOK04.Style.Add("display", "true");
                   
                    break;
                case 4:
                    this.Image01.ImageUrl = "images/t01.png";
                    this.Image02.ImageUrl = "images/t02.png";
                    this.Image03.ImageUrl = "images/t03.png";             
                    this.ImageOK01.ImageUrl = "images/rigght.png";
                    this.ImageOK01.Style.Add("display", "true");
                    this.ImageOK02.ImageUrl = "images/rigght.png";
                    this.ImageOK02.Style.Add("display", "true");
                    this.ImageOK03.Style.Add("display", "true");                
                    break;
                case 3:
                    this.Image01.ImageUrl = "images/t01.png";
                    this.Image02.ImageUrl = "images/t02.png";                  
                    this.ImageOK01.ImageUrl = "images/rigght.png";
                    this.ImageOK01.Style.Add("display", "true");
                    this.ImageOK02.Style.Add("display", "true");
                    break;
                default:
                    this.Image01.ImageUrl = "images/t01.png";                  
                    this.ImageOK01.Style.Add("display", "true");   
                    break;
            }
        }
        
         /// <summary>
         /// Returns the status of the account's control row with the largest id. The query sorts by
         /// id descending and the loop returns on its first pass, so later rows are never read. No
         /// rows gives 0, which setStep treats as its default step; a NULL or non-integer status
         /// makes int.Parse throw.
         /// </summary>
         [AjaxMethod]
        public int SetStatus(string strAccountID)
        {
            string strsql = "select status from t_trytofit_ctrl where accountid = '" + SqlQuote(strAccountID) + "' order by id desc";
            System.Data.DataSet ds = DB.Common.GetDataMySQL.GetDataSet(strsql);
            // A query that yields no table also ends at the final return of 0.
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count < 1)
                {
                    return 0;
                }
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    int iStatus = int.Parse(ds.Tables[0].Rows[i]["status"].ToString());
                    return iStatus;
                }
            }
            return 0;
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, so AjaxPro adds the client script for this class's
            // [AjaxMethod] members whether or not an id is given.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(trytofit));

            // Without an id query value nothing is changed: the controls keep their markup state
            // and hidAccountID keeps whatever value it already had.
            if (!string.IsNullOrEmpty(Request.QueryString["id"]))
            {
                string strID = Request.QueryString["id"].ToString();
                // The raw id goes into the hidden field unchanged; it is quoted only where it
                // enters SQL.
                this.hidAccountID.Value = strID;
                int iStatus = SetStatus(strID);
                setStep(iStatus);
            }
        }
        /// <summary>
        /// Turns a quality score into star markup whose shape depends on the search engine id
        /// string. Each engine block returns only for the values it lists. Any other pair,
        /// including an unknown engine id, ends at the final return of an empty string, which
        /// leaves the table cell blank.
        /// </summary>
        private string strGetQScoreStars(string strEngineID, int count)
        {
            if (strEngineID == "132")
            {
                // For engine 132, 20–21 gives two green stars, 22–25 two orange, 26–31 three
                // orange, and 40 or more a notice asking for a data resync. Values below 11, 14–19
                // and 32–39 match nothing and fall through to the empty string.
                if (count >= 20 && count <= 21)
                {
                    return " <span class='starts mrt10' ><a  class='start-green'></a><a  class='start-green'></a><a ></a></span>";                  
                }
                else if (count >= 22 && count <= 25)
                {
                    return "<span class='starts'  ><a  class='start-orange'></a><a  class='start-orange'></a><a></a></span>";                    
                }
                else if (count >= 26 && count <= 31)
                {
                    return "<span class='starts'  ><a  class='start-orange'></a><a  class='start-orange'></a><a  class='start-orange'></a></span>";
                }
                else if (count >= 40)
                {
                    return "<span class='starts'  title='数据过早，需要更新同步新的数据'>需同步新数据</span>";
                }
                else
                {
                    // Only 11, 12 and 13 remain here as one-star forms; the third form marks its
                    // last anchor with the class on.
                    switch (count)
                    {
                        case 11:
                            return "<span class='starts mrt10' ><a  class='start-green'></a><a ></a><a ></a></span>";                      
                        case 12:
                            return "<span class='starts mrt10'><a  class='start-orange'></a><a ></a><a ></a></span>";
                        case 13:
                            return "<span class='starts mrt10'  ><a  class='start-gray'></a><a ></a><a  class='on'></a></span>";                    
                    }
                }
            }
            // Engine 1901 shows as many green stars out of five as the count, for counts 1 to 5.
            if (strEngineID == "1901")
            {
                switch (count)
                {
                    case 1:
                        return "<span class='starts'><a  class='start-green'></a><a ></a><a ></a><a ></a><a ></a></span>";                        
                    case 2:
                        return "<span class='starts'><a  class='start-green'></a><a class='start-green'></a><a ></a><a ></a><a ></a></span>";                       
                    case 3:
                        return "<span class='starts'><a  class='start-green'></a><a class='start-green'></a><a class='start-green'></a><a ></a><a ></a></span>";                     
                    case 4:
                        return "<span class='starts'><a  class='start-green'></a><a class='start-green'></a><a class='start-green'></a><a class='start-green'></a><a ></a></span>";                 
                    case 5:
                        return "<span class='starts'><a  class='start-green'></a><a class='start-green'></a><a class='start-green'></a><a class='start-green'></a><a class='start-green'></a></span>";                              
                }
            }
            // Engine 2013 returns a single anchor whose class names the star count, for counts 0
            // to 3.
            if (strEngineID == "2013")
            {
                switch (count)
                {
                    case 0:
                        return "<a class='nostarts'/>";
                    case 1:
                        return "<a class='onestarts'/>";
                    case 2:
                        return "<a class='twostarts'/>";                   
                    case 3:
                        return "<a class='threestarts'/>";                      
                }
            }
            // Engine 2012 gets no stars: any count becomes a text label followed by the number
            // itself.
            if (strEngineID == "2012")
            {
                return "质量度为:"+count;
            }
            // Engine 2014 halves a 1–10 score, rounding up, so each pair of scores shares one
            // level. For example, 7 or 8 gives four orange stars out of five.
            if (strEngineID == "2014")
            {
                switch (count)
                {
                    case 1:
                    case 2:
                        return "<span class='starts'><a  class='start-orange'></a><a ></a><a ></a><a ></a><a ></a></span>";                   
                    case 3:
                    case 4:
                        return "<span class='starts'><a  class='start-orange'></a><a class='start-orange'></a><a ></a><a ></a><a ></a></span>";                        
                    case 5:
                    case 6:
                        return "<span class='starts'><a  class='start-orange'></a><a class='start-orange'></a><a class='start-orange'></a><a ></a><a ></a></span>";                       
                    case 7:
                    case 8:
                        return "<span class='starts'><a  class='start-orange'></a><a class='start-orange'></a><a class='start-orange'></a><a class='start-orange'></a><a ></a></span>";                  
                    case 9:
                    case 10:
                        return "<span class='starts'><a  class='start-orange'></a><a class='start-orange'></a><a class='start-orange'></a><a class='start-orange'></a><a class='start-orange'></a></span>";                          
                }
            }
            return "";

        }
        /// <summary>
        /// Builds the result table rows: an eleven-column header row, one row per keyword of the
        /// account, then blank rows that pad the body to fifteen. The data and filler rows repeat
        /// the header's cell widths, so a column change must be made in all three places.
        /// </summary>
        [AjaxMethod]
        public string strMakeTable(string strAccountID)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("<tr style=\"background-color:#fff0\">");
            sb.Append("<td width=\"95\" ><strong style=\"font-size:12px;text-align:center\">关键词</strong></td>");
            sb.Append("<td width=\"55\"><strong style=\"font-size:12px;text-align:center\">点击量</strong></td>");
            sb.Append("<td width=\"65\"><strong style=\"font-size:12px;text-align:center\">质量度</strong></td>");
            sb.Append("<td width=\"75\"><strong style=\"font-size:12px;text-align:center\">当前排位</strong></td>");
            sb.Append("<td width=\"70\"><strong style=\"font-size:12px;text-align:center\">当前价格</strong></td>");
            sb.Append("<td width=\"150\"><strong style=\"font-size:12px;text-align:center\">调价状态</strong></td>");
            sb.Append("<td width=\"90\"><strong style=\"font-size:12px;text-align:center\">调价后排位</strong></td>");
            sb.Append("<td width=\"105\"><strong style=\"font-size:12px;text-align:center\">调价后价格</strong></td>");
            sb.Append("<td width=\"85\"><strong style=\"font-size:12px;text-align:center\">调价效果</strong></td>");
            sb.Append("<td width=\"115\"><strong style=\"font-size:12px;text-align:center\">预估减少浪费</strong></td>");
            sb.Append("<td width=\"75\"><strong style=\"font-size:12px;text-align:center\">查看实况</strong></td></tr>");
            // The join with t_account supplies the engine id that picks the star style and the
            // position format. Rows come highest clicks first, then highest price, then highest
            // quality score. ifnull turns a missing pos or postype into 0.
            string strsql = "select a.keyword, a.clicks, a.qscore, ifnull(a.pos, 0) pos, ifnull(a.postype, 0) postype, a.price, a.state, a.afterpos, a.afterpostype, a.afterprice, a.url, a.firsturl, a.status, b.searchengineid from t_trytofit a, t_account b where a.accountid = b.id and a.accountid = '" + SqlQuote(strAccountID) + "' order by a.clicks desc, a.price desc, a.qscore desc";
            System.Data.DataSet ds = DB.Common.GetDataMySQL.GetDataSet(strsql);
            // When the query yields no table, the returned HTML is only the header row.
            if(ds.Tables.Count > 0)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {                  
                    
                    // NULL fields become empty strings here. Those passed to int.Parse or
                    // double.Parse below then throw, so one such row makes the method throw
                    // instead of returning any HTML.
                    string strKeyWord = ds.Tables[0].Rows[i]["keyword"].ToString();
                    string strClicks = ds.Tables[0].Rows[i]["clicks"].ToString();
                    string strScore = ds.Tables[0].Rows[i]["qscore"].ToString();
                    string strPos = ds.Tables[0].Rows[i]["pos"].ToString();
                    string strPosType = ds.Tables[0].Rows[i]["postype"].ToString();
                    string strPrice = ds.Tables[0].Rows[i]["price"].ToString();
                    string strPrivStatus = ds.Tables[0].Rows[i]["state"].ToString();
                    string strAfterPos = ds.Tables[0].Rows[i]["afterpos"].ToString();
                    string strAfterPosType = ds.Tables[0].Rows[i]["afterpostype"].ToString();
                    string strAfterprice = ds.Tables[0].Rows[i]["afterprice"].ToString();
                    string strSnapUrl = ds.Tables[0].Rows[i]["url"].ToString();
                    string strFirsturl = ds.Tables[0].Rows[i]["firsturl"].ToString();
                    string iStatus = ds.Tables[0].Rows[i]["status"].ToString();
                    string strSearchEngineId =  ds.Tables[0].Rows[i]["searchengineid"].ToString();
                    // The first-page snapshot path is the application root plus kz\ and firsturl.
                    // An empty firsturl leaves only the kz folder path, for which File.Exists
                    // returns false, so no link is made.
                    string strPath = System.Web.HttpRuntime.AppDomainAppPath.TrimEnd('\\');
                    strPath = strPath + "\\kz\\"+ strFirsturl;
                    sb.Append("<tr style=\"background-color:#fff0\">");
                    string strWords = "";
                    // Keywords longer than six characters show their first five characters plus
                    // two dots, with the full text in the title tooltip. A six-character keyword
                    // is shown whole, while a seven-character one shows five.
                    if (strKeyWord.Length > 6)
                    {
                        strWords = "<span title = \"" + strKeyWord + "\">" + strKeyWord.Substring(0, 5) + "..</span>";
                    }
                    else
                    {
                        strWords = "<span>" + strKeyWord + "</span>";
                    }
                    sb.Append("<td width=\"95\" style=\"font-size:12px;text-align:left\">" + strWords + "</td>");
                    sb.Append("<td width=\"55\" style=\"font-size:12px;text-align:center\">" + strClicks + "</td>");
                    // The score is parsed as an integer before the star lookup, so a fractional
                    // stored value throws.
                    int iScore = int.Parse(strScore);
                    string strQScore = strGetQScoreStars(strSearchEngineId, iScore);
                    sb.Append("<td width=\"65\" style=\"font-size:12px;text-align:center\">" + strQScore + "</td>");
                    int iPos = int.Parse(strPos);
                    int iPosType = int.Parse(strPosType);
                    string strVal = "";
                    // 9999 marks a keyword not found on the first page. Engine 2012 shows the bare
                    // number. Other engines prefix the left-side label when postype is below 3 and
                    // the right-side label otherwise, so pos 2 with postype 1 gives the left-side
                    // label followed by 2.
                    if (iPos == 9999)
                    {
                        strVal = "首页未发现";
                    }
                    else{
                        if(strSearchEngineId == "2012")
                        {
                            strVal = iPos.ToString();
                        }
                        else{
                            if(iPosType < 3)
                            {
                                strVal = "左侧推广" + iPos;
                            }
                            else
                            {
                                strVal = "右侧推广" + iPos;
                            }                           
                        }                        
                    }
                    // This check comes after the branch above, so a pos of 0 shows a dash. That
                    // includes a NULL pos turned into 0 by the query.
                    if (iPos == 0)
                    {
                        strVal = "-";
                    }
                    // The position becomes a link only when the snapshot file exists on disk; the
                    // href is relative, ./kz/ plus the same file name.
                    if (System.IO.File.Exists(strPath))
                    {
                        sb.Append("<td width=\"75\" style=\"font-size:12px;text-align:left\"><a href=\"./kz/" + strFirsturl + "\" target=\"_blank\">" + strVal + "</a></td>");
                    }
                    else
                    {
                        sb.Append("<td width=\"75\" style=\"font-size:12px;text-align:left\">" + strVal + "</td>");
                    }
                    double dPrice = double.Parse(strPrice);
                    // Prices show two decimals after a yuan sign. The parsed dPrice is reused
                    // below for the difference, the percent cut and the saving.
                    sb.Append("<td width=\"70\" style=\"font-size:12px;text-align:center\">￥" + dPrice.ToString("0.00") + "</td>");
                    string strPrivState = "";
                    // State text longer than nine characters is cut to eight characters plus two
                    // dots, with the full text in the tooltip.
                    if(strPrivStatus.Length > 9)
                    {
                        strPrivState = "<span title = \"" + strPrivStatus + "\" style=\"color:#00CC00;\">" + strPrivStatus.Substring(0, 8) + "..</span>";
                    }
                    else
                    {
                        strPrivState = "<span style=\"color:#00CC00;\">" + strPrivStatus + "</span>";
                    }
                    sb.Append("<td width=\"150\" style=\"font-size:12px;text-align:left\">" + strPrivState + "</td>");
                    // Status 1 means after-adjustment figures exist; any other integer fills the
                    // four after columns with dashes. The after position uses the same format as
                    // the current one, but without the step that turns 0 into a dash.
                    if (int.Parse(iStatus) == 1)
                    {
                        int irPos = int.Parse(strAfterPos);
                        int irPosType = int.Parse(strAfterPosType);
                        string strTmp = "";
                        if (irPos == 9999)
                        {
                            strTmp = "首页未发现";
                        }
                        else
                        {
                            if(strSearchEngineId == "2012")
                            {
                                strTmp = irPos.ToString();
                            }
                            else{
                                if (irPosType < 3)
                                {
                                    strTmp = "左侧推广" + irPos;
                                }
                                else
                                {
                                    strTmp = "右侧推广" + irPos;
                                }
                            }                           
                        }
                        sb.Append("<td width=\"90\" style=\"font-size:12px;text-align:left\">" + strTmp + "</td>");
                        double drPirce = double.Parse(strAfterprice);
                        // dAdd is the after price minus the before price, so a cut shows as
                        // negative. For example, 2.00 before and 1.50 after prints ￥1.50 with
                        // (-0.50).
                        double dAdd = drPirce - dPrice;
                        sb.Append("<td width=\"105\" style=\"font-size:12px;text-align:center\">￥" + drPirce.ToString("0.00") + "<span style=\"color:#00CC00;\">(" + dAdd.ToString("0.00") + ")</span></td>");
                        // This is the cut as a percent of the old price: (2.00 − 1.50) / 2.00 ×
                        // 100 = 25.0. Below 0.1, which includes raises and no change, the cell
                        // says the bid is reasonable. A zero old price gives a non-finite double
                        // rather than an exception.
                        double iPrivDown = ((dPrice - drPirce)/dPrice)*100;
                        if (iPrivDown < 0.1)
                        {
                            sb.Append("<td width=\"85\" style=\"font-size:12px;text-align:left\">出价合理</td>");
                        }
                        else
                        {
                            sb.Append("<td width=\"85\" style=\"font-size:12px;text-align:left\">降价 " + iPrivDown.ToString("0.0") + "%</td>");
                        }
                        // The estimated saving is the per-click cut times clicks: 0.50 × 10 clicks
                        // = ￥5.00. A raise yields a negative amount.
                        double drPrivMoney = (dPrice - drPirce) * int.Parse(strClicks);
                        sb.Append("<td width=\"115\" style=\"font-size:12px;text-align:center\">￥" + drPrivMoney.ToString("0.00") + "</td>");
                    }
                    else
                    {
                        sb.Append("<td width=\"90\" style=\"font-size:12px;text-align:center\">-</td>");
                        sb.Append("<td width=\"105\" style=\"font-size:12px;text-align:center\">-</td>");
                        sb.Append("<td width=\"85\" style=\"font-size:12px;text-align:center\">-</td>");
                        sb.Append("<td width=\"115\" style=\"font-size:12px;text-align:center\">-</td>");
                    }
                    // The live-view column checks a second snapshot, named by url, in the same kz
                    // folder. A missing file shows the expired label instead of a link.
                    strPath = System.Web.HttpRuntime.AppDomainAppPath.TrimEnd('\\');
                    strPath = strPath + "\\kz\\" + strSnapUrl;
                    if (System.IO.File.Exists(strPath))
                    {
                         sb.Append("<td width=\"75\" style=\"font-size:12px;text-align:left\"><a href=\"./kz/" + strSnapUrl + "\" target=\"_blank\">查看实况</a></td>");
                    }
                    else{
                         sb.Append("<td width=\"75\" style=\"font-size:12px;text-align:left\">实况失效</td>");
                    }                   
                    sb.Append("</tr>");
                }
                // Pads the body to fifteen data rows so the table keeps its height. Four keyword
                // rows add 11 blanks, and 15 or more add none; the header row is not counted.
                for (int i = 0; i < 15 - ds.Tables[0].Rows.Count; i++ )
                {
                    sb.Append("<tr style=\"background-color:#fff0\">");
                    sb.Append("<td width=\"95\" >&nbsp;&nbsp;</td>");
                    sb.Append("<td width=\"55\">&nbsp;&nbsp;</td>");
                    sb.Append("<td width=\"65\">&nbsp;&nbsp;</td>");
                    sb.Append("<td width=\"75\">&nbsp;&nbsp;</td>");
                    sb.Append("<td width=\"70\">&nbsp;&nbsp;</td>");
                    sb.Append("<td width=\"150\">&nbsp;&nbsp;</td>");
                    sb.Append("<td width=\"90\">&nbsp;&nbsp;</td>");
                    sb.Append("<td width=\"105\">&nbsp;&nbsp;</td>");
                    sb.Append("<td width=\"85\">&nbsp;&nbsp;</td>");
                    sb.Append("<td width=\"115\">&nbsp;&nbsp;</td>");
                    sb.Append("<td width=\"75\">&nbsp;&nbsp;</td>");
                    sb.Append("</tr>");
                }
            }          
            return sb.ToString();

        }
        /// <summary>
        /// Clears an account's trial: first its control rows, then its result rows. False means
        /// either the first delete removed nothing, so results were left alone, or existing result
        /// rows were not deleted. The statements run separately, so the control rows stay deleted
        /// even when the second step returns false.
        /// </summary>
        [AjaxMethod]
        public bool bClearResult(string strAccountID)
        {
            string strsql = "delete from t_trytofit_ctrl where accountid = '" + SqlQuote(strAccountID) + "'";           
            // A result below 1 returns false before any result rows are looked at.
            if (DB.Common.GetDataMySQL.ExecNoQ(strsql) < 1)
            {
                return false;
            }
            
            // This select only checks whether result rows exist, so an account with none still
            // returns true instead of failing on a zero-row delete.
            strsql = "select status from t_trytofit where accountid = '" + SqlQuote(strAccountID) + "'";
           
            System.Data.DataSet tmpds = DB.Common.GetDataMySQL.GetDataSet(strsql);
            if (tmpds.Tables.Count > 0)
            {                      
                if (tmpds.Tables[0].Rows.Count > 0)
                {
                        strsql = "delete from t_trytofit where accountid='" + SqlQuote(strAccountID) + "'";               
                        if (DB.Common.GetDataMySQL.ExecNoQ(strsql) <  1)
                        {
                            return false;
                        }
                    }
                }
            return true;
        }
        /// <summary>
        /// Returns 2 when five or more of the account's keywords were found on the first page (pos
        /// not 9999) and 1 when fewer were. It returns 0 only when the query yields no table or no
        /// row. An aggregate without GROUP BY returns one row even when nothing matches, so an
        /// account without results gets 1.
        /// </summary>
        [AjaxMethod]
        public int bIsOK(string strAccountID)
        {
            string strsql = "select count(1) cnt, ifnull(sum(clicks),0) clicksCnt from t_trytofit where pos != '9999' and accountid='" + SqlQuote(strAccountID) + "'";
            System.Data.DataSet ds = DB.Common.GetDataMySQL.GetDataSet(strsql);
            if (ds.Tables.Count > 0)
            {
                if (ds.Tables[0].Rows.Count < 1)
                {
                    return 0;
                }
                int iCnt = int.Parse(ds.Tables[0].Rows[0]["cnt"].ToString());
                int iClicksAll = int.Parse(ds.Tables[0].Rows[0]["clicksCnt"].ToString());
                if (iCnt < 5)
                {
                    return 1;
                }
                else
                    return 2;
            }
            return 0;
        }
        /// <summary>
        /// Returns one HTML row. View type 0 gives a summary of the trial results; any other value
        /// gives a fixed checklist of account problems to look at before starting a manual trial.
        /// </summary>
        [AjaxMethod]
        public  string strGetTable(string strAccountID, int iViewType)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (iViewType == 0)
            {
                string strWords = "";
                string strsqlKeys = "select keyword from t_trytofit where accountid='" + SqlQuote(strAccountID) + "'";
                System.Data.DataSet tmpdsKeys = DB.Common.GetDataMySQL.GetDataSet(strsqlKeys);
                if (tmpdsKeys.Tables.Count > 0)
                {
                    // Each keyword is wrapped in brackets and followed by two spaces, so a and b
                    // give [a]  [b]  with trailing spaces.
                    for (int i = 0; i < tmpdsKeys.Tables[0].Rows.Count; i++)
                    {
                        strWords = strWords + "[" + tmpdsKeys.Tables[0].Rows[i]["keyword"].ToString() + "]  ";
                    }
                }                          
                // Aggregates all the account's result rows. keyCnt counts them. priceDown is the
                // drop in summed prices as a percent of the summed original price, so prices 2 and
                // 4 with after-prices 1.5 and 3.5 give (6 − 5) / 6 × 100 ≈ 16.7. reduce sums each
                // cut times its clicks. allTimes subtracts summed lasttime seconds from summed
                // endtime seconds, taking a missing endtime as the current local time; julianday
                // gives days, hence the factor 86400. The ifnull wrappers give 0 for NULL sums, as
                // with no rows.
                strsqlKeys = "select count(1) keyCnt, ifnull(((sum(price) - sum(afterprice))/sum(price)) * 100,0) priceDown, ifnull(sum((price - afterprice)*clicks),0) reduce, ifnull(sum(clicks),0) allClicks, ifnull((sum(julianday(ifnull(endtime,datetime(CURRENT_TIMESTAMP,'localtime')))*86400) - sum(julianday(ifnull(lasttime,0))*86400)),datetime(CURRENT_TIMESTAMP,'localtime')) allTimes  from t_trytofit where accountid = '" + SqlQuote(strAccountID) + "'";
                System.Data.DataSet tmpdsWords = DB.Common.GetDataMySQL.GetDataSet(strsqlKeys);
                if (tmpdsWords.Tables.Count > 0)
                {
                    if (tmpdsWords.Tables[0].Rows.Count > 0)
                    {
                        string strKeyCnt = tmpdsWords.Tables[0].Rows[0]["keyCnt"].ToString();
                        string strPriceDown = tmpdsWords.Tables[0].Rows[0]["priceDown"].ToString();
                        string strReduce = tmpdsWords.Tables[0].Rows[0]["reduce"].ToString();
                        string strAllClick = tmpdsWords.Tables[0].Rows[0]["allClicks"].ToString();
                        string strAllTime = tmpdsWords.Tables[0].Rows[0]["allTimes"].ToString();
                        sb.Append("<tr><td>");
                        sb.Append("试用对象：     <span style='font-weight:normal;color:black;'>" + strWords + "</span><br />");
                        sb.Append("排位结果：     保持关键词排位不变<br />");
                        // double.Parse can read priceDown and reduce because ifnull keeps them
                        // numeric even for an account with no rows.
                        sb.Append("价格变动：     关键词平均价格降低 <strong>" + double.Parse(strPriceDown).ToString("0.0") + "%</strong><br />");
                        sb.Append("广告成本：     本次设置预计每天可减少浪费 <span>￥"+double.Parse(strReduce).ToString("0.00")+"</span> 元 <br />");
                        double dAllTime;
                        // TryParse leaves dAllTime at 0 when allTimes is not numeric, such as the
                        // timestamp text that the query falls back to.
                        double.TryParse(strAllTime, out dAllTime);
                        // With no keywords, the raw allTimes text is printed and the division is
                        // skipped. Otherwise the total seconds are averaged per keyword, so 300
                        // seconds over 4 keywords gives 75.0.
                        if (int.Parse(strKeyCnt) == 0)
                        {
                            sb.Append("调整耗时：    " + strKeyCnt + "个关键词平均调至达标时间 <b>" + strAllTime + " </b>秒<br />");
                        }
                        else
                        {
                            sb.Append("调整耗时：    " + strKeyCnt + "个关键词平均调至达标时间 <b>" + (dAllTime / int.Parse(strKeyCnt)).ToString("0.0") + " </b>秒<br />");
                        }
                        sb.Append("</td></tr>");
                    }
                }
            }
            else
            {
                // Any view type other than 0 returns this fixed advice; the account id plays no
                // part in this branch.
                sb.Append("<tr><td>");
                sb.Append("重要提示：<br />");
                sb.Append("试用账户应当是一个健康可用的账户。您可以检查以下几点：<br />");
                sb.Append("1） 关键词采样地域是否正确？<br />");
                sb.Append("2） 关键词是否出价过低导致没有展示？<br />");
                sb.Append("3） 关键词是否数量过少质量度太低？<br />");
                sb.Append("4） 账户下创意是否设置合理？<br />");
                sb.Append("请检查以上问题后<span style='color:red'>启动手动试用</span>。<br />");
                sb.Append("</td></tr>");               
            }
        
            return sb.ToString();
        }
    }
}
