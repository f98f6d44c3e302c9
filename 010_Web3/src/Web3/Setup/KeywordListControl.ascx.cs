/*
 * Code-behind for a user control whose host assigns the keyword DataSet and display settings. The
 * markup calls its helpers while rendering rows. Page_Load sets the paging flag from pageCount, so
 * the host must assign pageCount before this control loads. getStringByqscore turns a quality
 * score into a star-class anchor, and getJingjiaModel turns a bidding mode code into its label.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DB.Common;
using DB.BU;
using DB.Lib;
using System.Text;
using AjaxPro;
using System.Data.SqlClient;
using System.Drawing.Imaging;

namespace Web3.Setup
{
    /// <summary>
    /// 有花费数据的关键词和创意等信息
    /// </summary>
    public class KeywordListControl : System.Web.UI.UserControl
    {
        public bool page;
        public KeywordMatchType match;
        public DataSet KeyWordDS { get; set; }
        public string tabls { get; set; }
        public string longWidth { get; set; }
        public string sortWidth { get; set; }
        public string sort { get; set; }
        public int sortType { get; set; }
        public int pageCount { get; set; }
        public int IsCpc { get; set; }
        public string accountRegion { get; set; }
        /// <summary>
        /// 账户Id
        /// </summary>
        public string accountId { get; set; }
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentType = "text/html";
            // True when pageCount is at most 100, so 100 gives true and 101 gives false; an
            // unassigned pageCount is 0 and also gives true.
            page = pageCount>100 ? false : true;
            match = KeywordMatchType.all;
            ItemIndex = 0;
        }
        /// <summary>
        /// Holds a single comma separator, in the array form that string.Split takes.
        /// </summary>
        public string[] regionSpliter = new string[] { "," };
        public StringBuilder sbLevel=new StringBuilder();   
        public int ItemIndex = 0;  
        /// <summary>
        ///获得质量度效果图片地址
        /// </summary>
        /// <param name="qscore"></param>
        /// <returns></returns>
        public string getStringByqscore(string qscore)
        {
            string imgUrl = qscore;
            // A blank or whitespace-only score gives an empty string, and a null score throws at
            // Trim.
            if (qscore.Trim() == "")
            {
                return "";
            }
            else
            {
                // Scores "0" to "3" become an anchor with a star CSS class. Any other value comes
                // back unchanged: "5" gives "5", and " 2" gives " 2" because the switch matches
                // the untrimmed string.
                switch (qscore)
                {
                    case "0":
                        imgUrl = "<a class='nostarts'/>";
                        break;
                    case "1":
                        imgUrl = "<a class='onestarts'/>";
                        break;
                    case "2":
                        imgUrl = "<a class='twostarts'/>";
                        break;
                    case "3":
                        imgUrl = "<a class='threestarts'/>";
                        break;
                }
            }


            return imgUrl;
        }
        /// <summary>
        /// 判断智能竟价和基础竟价的区别
        /// 0为快速模式1经济模式
        /// </summary>
        /// <param name="_rolemode"></param>
        /// <returns></returns>
        public string getJingjiaModel(string _rolemode)
        {
            string strJinji = string.Empty;
            // Any code other than exactly "0" or "1" yields an empty string, and a null argument
            // throws at ToString.
            if (_rolemode.ToString() == "0")
                strJinji = "快速模式";
            if (_rolemode.ToString() == "1")
                strJinji = "经济模式";
            return strJinji;
        }
    }
}
