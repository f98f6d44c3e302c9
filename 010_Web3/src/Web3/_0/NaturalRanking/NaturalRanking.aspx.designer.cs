namespace Web3._0.NaturalRanking
{
    public partial class NaturalRanking
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
