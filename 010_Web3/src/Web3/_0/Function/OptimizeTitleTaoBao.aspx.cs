/*
 * Serves AJAX calls for a keyword and title page. Page_Load registers the class with AjaxPro and
 * copies the query-string id into a hidden field. GetPageInfo finds the server's public IP by
 * scraping a lookup page and passes it, with the encoded keywords, to a remote keyword-match URL;
 * it returns the trimmed response text. GetGoodsList and GetTask turn database rows into HTML list
 * items. Each item calls the client-side ShowTitle with a type flag (1 for tasks, 2 for goods),
 * the row's id and its realid.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxPro;
using System.Data;
using System.Xml.XPath;
using System.Net;
using System.Text;

namespace Web3._0.Function
{
    public partial class OptimizeTitleTaoBao : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(OptimizeTitleTaoBao));
            // The hidden field falls back to "0" when no id is supplied, so client script always
            // reads a value.
            accountid.Value = string.IsNullOrEmpty(Request.QueryString["id"]) ? "0" : Request.QueryString["id"];
        }

        [AjaxMethod]
        public string GetPageInfo(string keywords)
        {
            // Encodes with the system's default code page, then upper-cases the hex escapes.
            keywords = HttpUtility.UrlEncode(keywords, Encoding.Default).ToUpper();
            string url = "http://city.ip138.com/city.asp";
            string ipaddress = "127.0.0.1";
            string at_url = "";
            try
            {
                using (WebClient My_webclient = new WebClient())
                {
                    at_url = My_webclient.DownloadString(url);
                    // Keeps the text after the first '['. If there is no '[', IndexOf gives -1, so
                    // Remove(0, 0) leaves the string whole.
                    ipaddress = at_url.ToString().Remove(0, at_url.IndexOf("[") + 1);
                    ipaddress = ipaddress.Remove(ipaddress.IndexOf("]"));
                    ipaddress = IsIP(ipaddress) ? ipaddress : "127.0.0.1";
                }
            }
            catch
            {

            }
            string urlzt = "http://tmatch.simba.taobao.com/?name=tbuad&catid=&pid=420434_1006,420435_1006&count=5&rct=8&o=j&keyword=" + keywords + "&offset=0&ip=" + ipaddress + "&frontcatid=&type=0&refpid=&propertyid=&lid=&gprice=&loc=&sort=&q2cused=0&sbid=12&ismall=0&multikeys=1&p4p=__p4p_sidebar__,__p4p_bottom__&t=1338255162515";
            try
            {
                using (WebClient My_webclient = new WebClient())
                {
                    string title = My_webclient.DownloadString(urlzt);
                    // Drops every '=', removes the sidebar marker and turns the bottom marker into
                    // a "$$" separator for the client to split on. The text is then cut after its
                    // last ']'. If there is no ']', Substring(0, 0) returns an empty string.
                    title = title.Replace("=", "");
                    title = title.Replace("__p4p_sidebar__", "");
                    title = title.Replace("__p4p_bottom__", "$$");
                    title = title.Substring(0, title.LastIndexOf("]") + 1);
                    return title;
                }
            }
            catch (Exception ex)
            {
                // The client receives the exception message in place of the data.
                return ex.Message.ToString();
            }
        }

        [AjaxMethod]
        public string GetGoodsList(int taskid)
        {
            StringBuilder strbld = new StringBuilder();
            DataSet ds=DB.BU.DBkeyword.Get_TaoBaoGoods(taskid.ToString());
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    string aname = HttpUtility.HtmlEncode(row["aname"].ToString());
                    // The name is HTML-encoded for both the tooltip and the text. The id and
                    // realid are inserted unencoded.
                    strbld.Append("<li style=\"overflow:hidden;\"><a href=\"javascript:void(0);\" style=\"width:100%;padding:0;margin:0;\" onclick=\"ShowTitle(this,2," + row["id"].ToString() + "," + row["realid"].ToString() + ")\" title=\"" + aname + "\">" + aname + "</a></li>");
                }
            }
            else
            {
                strbld.Append("<li>暂无相关信息</li>");
            }
            return strbld.ToString();
        }

        /// <summary>
        /// With no rows this returns an empty string. The placeholder item appears only when the
        /// query throws.
        /// </summary>
        public string GetTask()
        {
            try
            {
                string accountid = Request.QueryString["id"];
                DataSet ds = DB.BU.DBkeyword.Get_TaoBaoTask(accountid);
                StringBuilder strbld = new StringBuilder();
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        string aname = HttpUtility.HtmlEncode(row["aname"].ToString());
                        strbld.Append("<li style=\"overflow:hidden;\"><a href=\"javascript:void(0);\" onclick=\"ShowTitle(this,1," + row["id"].ToString() + "," + row["realid"].ToString() + ")\" title=\"" + aname + "\">" + aname + "</a></li>");
                    }
                }
                return strbld.ToString();
            }
            catch (Exception)
            {
                return "<li>暂无相关信息</li>";
            }

        }

        public bool IsIP(string ip)
        {
            string[] ips = new string[4];
            string regex = @".";
            ips = ip.Split(regex.ToCharArray(), 4);
            for (int i = 0; i < 4; i++)
            {
                if (float.IsNaN(float.Parse(ips[i])))
                {
                    return false;
                }
                if (Convert.ToInt32(ips[i]) >= 255 || Convert.ToInt32(ips[i]) < 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
