/*
 * Lists the add-on functions for the logged-in user, split into tabs by the codes in each
 * function's searchlist column, each with price choices and an add or renew button. It also offers
 * an AjaxPro method that turns a chosen function and price into an order link carrying an
 * encrypted password. Page_Load registers the page for AjaxPro and renders the lists.
 * SearchAllFunctionAndDisplay sorts function rows into per-tab builders, and HandleOneFunction
 * writes one list item per row. Jump is called from client script, uses Encode, and returns either
 * the link or one of the sentinel strings ERROR and NOSEARCHENGINE.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using DB.Common;
using Web3._0.Code;

namespace Web3._0.ComPage
{
    /// <summary>
    /// This code-behind fills six ul elements, one per tab, with the rendered function lists.
    /// </summary>
    public class AllFunctions : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ulFunctionsForAll;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ulFunctionsForBaidu;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ulFunctionsForSougou;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ulFunctionsForTaoBao;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ulFunctionsForRalviLix;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ulFunctionsFor360;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration emits the client proxy for the Jump AjaxMethod into the page.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(AllFunctions));

            // Rendering runs on every request, postbacks included, because there is no IsPostBack
            // check.
            SearchAllFunctionAndDisplay();
        }

        public void SearchAllFunctionAndDisplay()
        {
            int userID = Web3._0.Code.share.GetUserID();
            // GetUserID returns -1 when no user is identified. Such requests are redirected to
            // ../regout.aspx and nothing is rendered.
            if (userID == -1)
            {
                Response.Redirect("../regout.aspx");
            }
            else
            {
                DataSet allFunctions = DBUserInfo.GetAllFunctions(userID.ToString());
                if (allFunctions != null && allFunctions.Tables.Count > 0 && allFunctions.Tables[0].Rows.Count > 0)
                {
                    StringBuilder allStr = new StringBuilder("");
                    StringBuilder baiduStr = new StringBuilder("");
                    StringBuilder sougouStr = new StringBuilder("");
                    StringBuilder taobaoStr = new StringBuilder("");
                    StringBuilder ralvilixStr = new StringBuilder("");
                    StringBuilder tmpStr360 = new StringBuilder("");

                    // There is one counter per tab. Each counter is pre-incremented at the call,
                    // so the first item in a tab gets index 1; the index sets the item's margin
                    // and icon class.
                    int allIndex = 0;
                    int baiduIndex = 0;
                    int sougouIndex = 0;
                    int taobaoIndex = 0;
                    int ralvilixIndex = 0;
                    int tmpIndex360 = 0;
                    foreach (DataRow row in allFunctions.Tables[0].Rows)
                    {
                        string groupValue = Convert.ToString(row["searchlist"]);
                        if (!String.IsNullOrEmpty(groupValue))
                        {
                            // searchlist is a comma-separated list of codes. A function listed
                            // under several codes is rendered once in each matching tab, so
                            // "0,132" puts it in both the all and baidu lists. Codes not tested
                            // here are ignored.
                            string[] groups = groupValue.Split(',');
                            foreach (string group in groups)
                            {
                                if (group == "0")
                                {
                                    HandleOneFunction(allStr, row, ++allIndex, userID, "all");
                                }
                                else if (group == "132")
                                {
                                    HandleOneFunction(baiduStr, row, ++baiduIndex, userID, "baidu");
                                }
                                else if (group == "1901")
                                {
                                    HandleOneFunction(sougouStr, row, ++sougouIndex, userID, "sougou");
                                }
                                else if (group == "2012")
                                {
                                    HandleOneFunction(taobaoStr, row, ++taobaoIndex, userID, "taobao");
                                }
                                else if (group == "2013")
                                {
                                    HandleOneFunction(ralvilixStr, row, ++ralvilixIndex, userID, "ralvilix");
                                }
                                else if (group == "2014")
                                {
                                    HandleOneFunction(tmpStr360, row, ++tmpIndex360, userID, "360");
                                }
                            }
                        }
                    }
                    // The lists are assigned only when at least one function row exists. Otherwise
                    // the ul elements keep their existing content.
                    ulFunctionsForAll.InnerHtml = allStr.ToString();
                    ulFunctionsForBaidu.InnerHtml = baiduStr.ToString();
                    ulFunctionsForSougou.InnerHtml = sougouStr.ToString();
                    ulFunctionsForTaoBao.InnerHtml = taobaoStr.ToString();
                    ulFunctionsForRalviLix.InnerHtml = ralvilixStr.ToString();
                    ulFunctionsFor360.InnerHtml = tmpStr360.ToString();
                }
            }
        }

        private static void HandleOneFunction(StringBuilder sbFunctions, DataRow rowFunction,
            int index, int userid, string group)
        {
            string functionID = Convert.ToString(rowFunction["pid"]);
            // Items 1, 4, 7 and so on satisfy index % 3 == 1 and get a -2px left margin.
            string margin = index % 3 == 1 ? "style='margin-left: -2px'" : "";
            // These are the defaults for a function without prices: price id 0, the label 免费, and
            // no dropdown arrow.
            string priceID = "0";
            string priceName = "免费";
            string imgDown = "";
            StringBuilder sbPrices = new StringBuilder();
            // type "0" skips the price query entirely; any other type loads that function's
            // prices.
            if (Convert.ToString(rowFunction["type"]) != "0")
            {
                DataSet dataSetPrices = DBUserInfo.GetPricesByFunctionID(functionID);
                if (dataSetPrices != null && dataSetPrices.Tables.Count > 0 &&
                    dataSetPrices.Tables[0].Rows.Count > 0)
                {
                    imgDown =
                                    " <p class='funtion-downico fr'><img src='../images/berner-downico.png' alt=''/></p>";
                    // The dropdown starts hidden. It carries functionid and group, the same pair
                    // the header passes to fn_ShowOrHidePriceList.
                    sbPrices.Append("    <div class='funtion-flot' name='priceList' functionid='" + functionID +
                                    "' group='" + group + "' style='display: none; z-index: 111'>");

                    sbPrices.Append("        <ul>");
                    // Each price becomes an entry that calls fn_SelectOnePrice with the function
                    // id, price id, label and group. Type 1 labels show money with a quota,
                    // labelled 次 for function id 6 and 额度 otherwise. Other types show money with
                    // months, so money 100 and months 3 give "100元/3月".
                    for (int indexPrice = 0; indexPrice < dataSetPrices.Tables[0].Rows.Count; indexPrice++)
                    {
                        DataRow thisPrice = dataSetPrices.Tables[0].Rows[indexPrice];
                        string id = Convert.ToString(thisPrice["id"]);
                        string name = "";
                        if (Convert.ToString(rowFunction["type"]) == "1")
                        {
                            if (functionID == "6")
                                name = Convert.ToString(thisPrice["money"]) + "元/" +
                                       Convert.ToString(thisPrice["quota"]) + "次";
                            else
                                name = Convert.ToString(thisPrice["money"]) + "元/" +
                                       Convert.ToString(thisPrice["quota"])
                                       + "额度";
                        }
                        else
                        {
                            name = Convert.ToString(thisPrice["money"]) + "元/" +
                                   Convert.ToString(thisPrice["months"]) + "月";
                        }
                        sbPrices.Append("<li><a><span onclick=\"fn_SelectOnePrice(" + functionID + "," +
                                        id + ",'" + name + "','" + group + "')\">" + name +
                                        "</span></a></li>");
                        // The first price becomes the one shown as chosen in the header span.
                        if (indexPrice == 0)
                        {
                            priceID = id;
                            priceName = name;
                        }
                    }
                    sbPrices.Append("        </ul>");
                    sbPrices.Append("    </div>");
                }
            }
            string appendHTML = "<a class='btn-defalut fr' onclick=\"fn_CreateNewOrder('" + functionID +
                                "','" + group +
                                "')\"><span>添加</span></a>";
            // Type 0 always shows the greyed 已添加 label. Otherwise, any privilege row the user
            // already holds for this function turns 添加 into 续费, and both buttons call
            // fn_CreateNewOrder with the function id and group. The privilege query runs even for
            // type 0.
            DataSet dataSet = DBUserInfo.GetUserPriv(userid.ToString(), functionID);
            if (Convert.ToString(rowFunction["type"]) == "0")
                appendHTML = "<a class='btn-defalut fr'><span style='color:Gray'>已添加</span></a>";
            else if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                appendHTML = "<a  class='btn-defalut fr' onclick=\"fn_CreateNewOrder('" + functionID +
                             "','" + group +
                             "')\"><span>续费</span></a>";
            }

            sbFunctions.Append("<li class='function-item' " + margin + ">");
            sbFunctions.Append("    <div class='funtion-bernertop' onclick=\"fn_ShowOrHidePriceList('" + functionID + "','" + group + "')\">");

            // The header span holds the current price id in its priceid attribute, next to
            // functionid and group. It starts as the first price's id, or 0.
            sbFunctions.Append("        <span style='color: #fff;' name='priceChosen' functionid='" + functionID + "' priceid='" + priceID + "' group='" + group +
                                                "'>" + priceName + "</span>");
            sbFunctions.Append(imgDown);
            sbFunctions.Append("    </div>");

            sbFunctions.Append(sbPrices.ToString());


            sbFunctions.Append("    <div class='tab'>");
            // The icon class uses the item's position in its tab, so the third item gets
            // icon-func-3.
            sbFunctions.Append("        <h3><i class='icon-func-" + index + "'></i><span style='color: #327EC3;'>" +
                               Convert.ToString(rowFunction["name"]) + "</span></h3>");
            sbFunctions.Append("    </div>");
            sbFunctions.Append("    <div class='con'>");
            sbFunctions.Append("        <p class='function-txt'>" + Convert.ToString(rowFunction["description"]) +
                               "</p>");

            sbFunctions.Append("        <div class='btnbox mtop10'>");
            sbFunctions.Append("            <a href='" + Convert.ToString(rowFunction["url"]) +
                               "' target='_blank' class='blue moreinfo udline fl'>详情</a> ");
            sbFunctions.Append(appendHTML);
            sbFunctions.Append("        </div>");
            sbFunctions.Append("    </div>");
            sbFunctions.Append("</li>");
        }

        [AjaxPro.AjaxMethodAttribute]
        public string Jump(string userName, string password, string functionid, string priceid, string priceName)
        {
            // The password is DES-encrypted first. If Encode returns ERROR, that is returned
            // unchanged.
            string pw = Encode(password);
            if (pw == "ERROR")
            {
                return "ERROR";
            }
            else
            {
                DataSet dataSet = DBUserInfo.GetFunctionByID(functionid);
                // An unknown function id falls through and returns ERROR.
                if (dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                {
                    string searchEngineID = Convert.ToString(dataSet.Tables[0].Rows[0]["SEARCH"]);
                    // A SEARCH value that is neither empty nor "0" requires an account whose
                    // searchid equals it. Accounts come from the AccountInfo session list, or from
                    // DBUserInfo.GetMyAccountList when the session holds none.
                    if (!string.IsNullOrEmpty(searchEngineID) && searchEngineID != "0")
                    {
                        List<DB.Common.JJB201005Account> accounts = new List<JJB201005Account>();
                        if (HttpContext.Current.Session["AccountInfo"] != null)
                            accounts = (List<DB.Common.JJB201005Account>)HttpContext.Current.Session["AccountInfo"];
                        else
                            accounts = DBUserInfo.GetMyAccountList();
                        JJB201005Account account = accounts.Find(find => find.searchid.ToString() == searchEngineID);
                        if (account == null)
                        {
                            // Without a matching account the order stops here with NOSEARCHENGINE.
                            return "NOSEARCHENGINE";
                        }
                    }
                    // The price label is reduced to a number pair. "100元/3月" first becomes
                    // "100元|3月" and then "100|3" once 元 and 月 are removed; quota and count labels
                    // reduce the same way.
                    priceName = priceName.Replace('/', '|').Replace("元", "").Replace("额度", "").Replace("次", "").Replace("月", "");
                    // The link carries the URL-encoded user name and encrypted password, the
                    // function id, and the reduced price, which is appended as it is.
                    string url = "http://www.orders.example/OrderOnline/OrderOnline/Jump.aspx?uname=" + HttpUtility.UrlEncode(userName) + "&pw=" + HttpUtility.UrlEncode(pw) +
                                 "&page=FunctionChoose&fids=" + functionid + "&fPrices=" + priceName;
                    return url;
                }
                return "ERROR";
            }
        }

        public string Encode(string data)
        {
            // The same ASCII string is used for both the key and the IV. DES needs 8 bytes for
            // each, and any other length makes CreateEncryptor throw, which ends in ERROR.
            string key = "CHANGEME";
            string iv = key;
            try
            {
                byte[] rgbKey = Encoding.ASCII.GetBytes(key);
                byte[] rgbIV = Encoding.ASCII.GetBytes(iv);
                DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, dESCryptoServiceProvider.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                // StreamWriter writes the text as UTF-8 into the encrypting stream.
                StreamWriter strWriter = new StreamWriter(cStream);
                strWriter.Write(data);
                // The writer is flushed before FlushFinalBlock so that all buffered text reaches
                // the cipher before the padded last block is written. After that, mStream holds
                // the complete ciphertext.
                strWriter.Flush();
                cStream.FlushFinalBlock();
                strWriter.Flush();
                // GetBuffer returns the whole internal array, which can be longer than the data,
                // so only the first Length bytes are Base64-encoded.
                return Convert.ToBase64String(mStream.GetBuffer(), 0, (int)mStream.Length);
            }
            catch (Exception)
            {
                // Any failure is reported as the string ERROR, which Jump checks for.
                return "ERROR";
            }
        }
    }
}
