public partial class updateJjbTaoBao
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::leftTaoBao leftTaoBao1;
    protected global::Web3._0.Setup.LayerTaoBao LayerTaoBao1;
    protected global::Web3._0.Setup.DidJJSZTaoBao DidJJSZTaoBao1;
}
