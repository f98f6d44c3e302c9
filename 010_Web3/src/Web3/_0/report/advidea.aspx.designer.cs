namespace Web3._0.report
{
    public partial class advidea
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form21;

        protected dt dt1;

        protected nav reportNav1;
    }
}
