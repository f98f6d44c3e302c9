/*
 * The code-behind holds only an empty Page_Load, so it adds no behavior.
 */
using System;

/// <summary>
/// 360竞价设置页的左侧菜单
/// </summary>
public class Left360 : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
