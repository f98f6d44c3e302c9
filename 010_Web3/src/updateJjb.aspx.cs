/*
 * Registers the page type with AjaxPro on every load so client script can call it.
 * Get_DataNew_String returns whatever COM_App_Class.Get_DataNew_String gives for the same
 * arguments.
 */
using System;
using SydeRa;

/// <summary>
/// 百度竞价设置页（Setup/updateJjb.aspx）
/// </summary>
public class updateJjb : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        AjaxPro.Utility.RegisterTypeForAjax(typeof(updateJjb));
    }

    /// <summary>
    /// 质量度星级
    /// </summary>
    public string Get_DataNew_String(int count, int searchID)
    {
        return COM_App_Class.Get_DataNew_String(count, searchID);
    }
}
