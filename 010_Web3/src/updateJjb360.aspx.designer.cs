public partial class updateJjb360
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected Left360 Left1;
}
