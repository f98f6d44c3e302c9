namespace Web3._0.Function
{
    public partial class Out_Data_K
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
