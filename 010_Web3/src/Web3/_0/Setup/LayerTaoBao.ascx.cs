/*
 * The popup control's code-behind holds only an empty Page_Load, so it adds no behavior.
 */
using System;

namespace Web3._0.Setup
{
    /// <summary>
    /// 淘宝竞价设置页的弹出层
    /// </summary>
    public class LayerTaoBao : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
