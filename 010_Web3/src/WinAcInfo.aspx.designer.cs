public partial class WinAcInfo
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
}
