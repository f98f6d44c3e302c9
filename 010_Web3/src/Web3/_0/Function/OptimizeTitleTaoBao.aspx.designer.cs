namespace Web3._0.Function
{
    public partial class OptimizeTitleTaoBao
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.HiddenField accountid;
    }
}
