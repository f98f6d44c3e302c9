namespace Web3._0.Control
{
    public partial class keyMonitorTaoBao
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::Web3._0.Setup.DidJJSZTaoBao DidJJSZTaoBao1;
    }
}
