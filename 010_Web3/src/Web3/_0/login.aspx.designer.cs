namespace Web3._0
{
    public partial class login
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtUserName;

        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txtPass;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox saveUpwd;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox autoLogin;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_code;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtCode;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow error_info;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl td_info;

        protected global::System.Web.UI.WebControls.Button dbtnOk;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl login_process;
    }
}
