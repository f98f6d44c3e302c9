/*
 * Answers AjaxPro calls about report date ranges. It lists every date in a range for
 * DbAccount.IntDataList, asks DbAccount whether data downloads exist, checks a range's length, and
 * shifts a start date by a range's span. The methods share no state; each parses its own date
 * strings with Convert.ToDateTime.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DB.BU.Report;
using AjaxPro;
using System.Collections.Generic;

public class dt : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this control's [AjaxMethod] members with AjaxPro so client script can call
        // them.
        Utility.RegisterTypeForAjax(typeof(dt));
        if (!IsPostBack)
        {

        }
    }

    #region Aj

    /// <summary>
    /// 获取整合数据
    /// </summary>
    /// <param name="aid"></param>
    /// <param name="sd"></param>
    /// <param name="ed"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string GetDatadbAll(int aid, string sd, string ed)
    {
        // Lists each date from sd to ed as yyyy-MM-dd. Across months the count is the absolute day
        // gap plus one, counted forward from sd. Within one month it runs from sd's day to ed's
        // day, so the 3rd to the 5th gives three dates, and an end before the start gives none.
        // IntDataList gets 0 as its third argument, and the result is lower-cased.
        int a = 0;
        DateTime startDate = Convert.ToDateTime(sd);
        DateTime endDate = Convert.ToDateTime(ed);
        List<string> lstSearchDate = new List<string>();
        if (startDate.Month != endDate.Month)
        {
            int sumDay = Math.Abs((endDate - startDate).Days);

            for (int i = 0; i <= sumDay; i++)
            {
                lstSearchDate.Add(startDate.AddDays(i).ToString("yyyy-MM-dd"));
            }

        }
        else
        {
            for (int i = startDate.Day; i <= endDate.Day; i++)
            {
                lstSearchDate.Add(startDate.AddDays(a).ToString("yyyy-MM-dd"));
                a++;
            }
        }

        string c = DbAccount.IntDataList(lstSearchDate, aid,0);

        return c.ToString().ToLower();
    }

    /// <summary>
    /// 添加地图执行数据库查询
    /// </summary>
    [AjaxMethod]
    public string GetDatadb(int aid, string sd, string ed)
    {
        // Builds the same date list as GetDatadbAll but calls the two-argument IntDataList
        // overload.
        int a = 0;
        DateTime startDate = Convert.ToDateTime(sd);
        DateTime endDate = Convert.ToDateTime(ed);
        List<string> lstSearchDate = new List<string>();
        if (startDate.Month != endDate.Month)
        {
            int sumDay = Math.Abs((endDate - startDate).Days);

            for (int i = 0; i <= sumDay; i++)
            {
                lstSearchDate.Add(startDate.AddDays(i).ToString("yyyy-MM-dd"));
            }

        }
        else
        {
            for (int i = startDate.Day; i <= endDate.Day; i++)
            {
                lstSearchDate.Add(startDate.AddDays(a).ToString("yyyy-MM-dd"));
                a++;
            }
        }

        string c = DbAccount.IntDataList(lstSearchDate, aid);

        return c.ToString().ToLower();
    }

    /// <summary>
    /// 判断有没有数据下载
    /// </summary>
    /// <param name="sd"></param>
    /// <param name="ed"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string GetDownLoadTip(int aid, string sdt1, string edt2)
    {
        // The status call's return value is ignored; only the tip it writes out is returned.
        string tip = string.Empty;
        DbAccount.GetDownLoadStatus(aid, sdt1, edt2, out tip);

        return tip;
    }

    /// <summary>
    /// 效果报告界面 判断有没有数据下载
    /// </summary>
    /// <param name="sdt1"></param>
    /// <param name="edt2"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string GetAllDownLoadTip(string sdt1, string edt2)
    {
        string tip = string.Empty;
        DbAccount.GetAllDownLoadStatus(sdt1, edt2, out tip);

        return tip;
    }

    /// <summary>
    /// 判断时间长度一个月内
    /// </summary>
    /// <returns></returns>
    [AjaxMethod]
    public string checktwoDate(string sdt1, string edt2)
    {
        string tip = string.Empty;
        DateTime sdate = Convert.ToDateTime(sdt1);
        DateTime edate = Convert.ToDateTime(edt2);
        // Returns "1$0" when the end precedes the start, "0$1" when the inclusive span exceeds 31
        // days, and "0$0" otherwise. A start and an end 31 days apart span 32 days and give "0$1".
        if (edate >= sdate)
        {
            if ((edate - sdate).Days + 1 > 31)
            {
                return "0$1";
            }

            return "0$0";
        }

        return "1$0";
    }

    /// <summary>
    /// 效果报告传入时间生成末尾时间
    /// </summary>
    /// <param name="sdt1"></param>
    /// <param name="edt2"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string AutoGetDate(string sdt1, string edt2, string begintime)
    {
        DateTime sdate = Convert.ToDateTime(sdt1);
        DateTime edate = Convert.ToDateTime(edt2);
        // Takes the whole-day gap between the two dates, made positive by Duration, and adds it to
        // begintime; a six-day gap moves begintime six days forward.
        TimeSpan s = new TimeSpan(Convert.ToDateTime(sdate).Ticks);
        TimeSpan uS = new TimeSpan(Convert.ToDateTime(edate).Ticks);
        TimeSpan span = uS.Subtract(s).Duration();
        int day = span.Days;

        DateTime endtime = Convert.ToDateTime(begintime);
        endtime = endtime.AddDays(day);
        return endtime.ToString("yyyy-MM-dd");
    }
    #endregion
}
