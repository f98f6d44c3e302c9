/*
 * The code-behind holds only an empty Page_Load, so it adds no behavior.
 */
using System;

/// <summary>
/// 淘宝竞价设置页的左侧菜单
/// </summary>
public class leftTaoBao : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
