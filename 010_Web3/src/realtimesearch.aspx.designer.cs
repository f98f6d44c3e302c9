public partial class realtimesearch
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
