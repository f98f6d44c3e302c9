namespace Web3._0.NetworkSpeed
{
    public partial class NetworkSpeedMonitor
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
