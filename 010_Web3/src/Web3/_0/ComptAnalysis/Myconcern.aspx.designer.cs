namespace Web3._0.ComptAnalysis
{
    public partial class Myconcern
    {
        protected global::System.Web.UI.WebControls.Literal lalCompetitorlist;

        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnGZId;

        protected global::System.Web.UI.WebControls.Button btnPager;
    }
}
