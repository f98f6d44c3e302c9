// SOAP client proxy of the maker's big-customer service "down" (wsdl.exe form; the generated file was not in
// the repository). Only the operations the code calls, with the parameter and return types its callers use.
// SOAP namespace and action "http://tempuri.org/<operation>", document/literal wrapped; URL from appSetting
// LargeWebServices.

#pragma warning disable 1591
namespace DB.alrenoServiceLarage {
    using System.Web.Services;
    using System.Web.Services.Protocols;

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="downSoap", Namespace="http://tempuri.org/")]
    public partial class down : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <remarks/>
        public down() {
            this.Url = System.Configuration.ConfigurationManager.AppSettings["LargeWebServices"];
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Login", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Login(string encXml) {
            object[] results = this.Invoke("Login", new object[] {encXml});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpdatePwd", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdatePwd(string encUser, string encOld, string encNew) {
            object[] results = this.Invoke("UpdatePwd", new object[] {encUser, encOld, encNew});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetLocaldownDis", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetLocaldownDis(string user, long imid, string loginId, bool blocaldown, bool bskdown) {
            object[] results = this.Invoke("GetLocaldownDis", new object[] {user, imid, loginId, blocaldown, bskdown});
            return ((string)(results[0]));
        }
    }
}

#pragma warning restore 1591
