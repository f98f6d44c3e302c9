public partial class WinPublish
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
