public partial class keyMonitor
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::Web3._0.Setup.RoleControl RoleControl2;
}
