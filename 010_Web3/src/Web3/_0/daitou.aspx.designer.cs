namespace Web3._0
{
    public partial class daitou
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
