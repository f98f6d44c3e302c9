namespace Web3._0
{
    public partial class daitoudetail_download
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
