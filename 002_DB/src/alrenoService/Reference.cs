// SOAP client proxy of the maker's do.asmx (wsdl.exe form; the generated file was not in the repository).
// Only the operations the code calls, with the parameter and return types its callers use. SOAP namespace
// and action "http://tempuri.org/<operation>", document/literal wrapped; URL from appSetting doWebServices.

#pragma warning disable 1591
namespace DB.alrenoService {
    using System.Web.Services;
    using System.Web.Services.Protocols;

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="doSoap", Namespace="http://tempuri.org/")]
    public partial class _do : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <remarks/>
        public _do() {
            // Reads the endpoint from the doWebServices appSetting each time a proxy is built; if
            // the key is absent the indexer returns null and Url is left null. Timeout is not set
            // here, so the base class's 100-second default holds unless a caller changes it.
            this.Url = System.Configuration.ConfigurationManager.AppSettings["doWebServices"];
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/xsy1", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string xsy1(string encXml, string encKey) {
            // Invoke finds this method by the name string through reflection to read its
            // SoapDocumentMethod attribute, so the string must stay equal to the C# method name,
            // and the array must follow the parameter order.
            object[] results = this.Invoke("xsy1", new object[] {encXml, encKey});
            // Invoke returns the response values with the return value first; the string cast lets
            // a null answer through as null instead of throwing.
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/xsy2", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string xsy2(string encUser, string encKey) {
            // Under wrapped style the C# parameter names encUser and encKey become the request
            // element names, so renaming them changes what the service receives.
            object[] results = this.Invoke("xsy2", new object[] {encUser, encKey});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/xsy3", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string xsy3(string encXml, string encKey) {
            // The two strings are sent exactly as given, with no encoding done in the proxy, and
            // the call blocks the thread until the reply or a failure arrives.
            object[] results = this.Invoke("xsy3", new object[] {encXml, encKey});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/xsy4", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string xsy4(string encXml, string encKey) {
            // A SOAP fault from the service surfaces as a SoapException and a transport failure as
            // a WebException; neither is caught here, so both reach the caller.
            object[] results = this.Invoke("xsy4", new object[] {encXml, encKey});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/xsy5", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string xsy5(string encUserId, string encDate) {
            // The second argument is a string, not a DateTime, so any date format is fixed by the
            // caller that builds it.
            object[] results = this.Invoke("xsy5", new object[] {encUserId, encDate});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CustomerService", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CustomerService(string userid) {
            // One argument only; userid is sent exactly as the caller gives it, and the reply
            // string is returned unparsed.
            object[] results = this.Invoke("CustomerService", new object[] {userid});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetVer", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetVer(string ver) {
            // The caller's ver string is sent and the service's answer is returned as is; no
            // version comparison happens in the proxy.
            object[] results = this.Invoke("GetVer", new object[] {ver});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetCheckPhone", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetCheckPhone(string encKuid) {
            // Takes one encKuid string and hands back the service's raw reply; any decoding of
            // that reply is left to the caller.
            object[] results = this.Invoke("GetCheckPhone", new object[] {encKuid});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UploadBigUrl", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UploadBigUrl(string encList) {
            // encList travels as a single string, so a list must already be joined or serialized
            // into it before this call.
            object[] results = this.Invoke("UploadBigUrl", new object[] {encList});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetMsg", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetMsg(string encJson) {
            // encJson is one string argument; the proxy neither builds nor checks JSON and only
            // places the text in the request element.
            object[] results = this.Invoke("GetMsg", new object[] {encJson});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/BingUserMobile", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string BingUserMobile(string encJson) {
            // Same single-string request as GetMsg but bound to its own BingUserMobile action,
            // which must match the service's operation name.
            object[] results = this.Invoke("BingUserMobile", new object[] {encJson});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SetUserPd", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long SetUserPd(string user, int moduleId, int state) {
            // moduleId and state are ints and go out as XML integers, while user stays a string.
            object[] results = this.Invoke("SetUserPd", new object[] {user, moduleId, state});
            // The reply is unboxed straight to long, so a null results[0] throws
            // NullReferenceException and a boxed value of another type throws
            // InvalidCastException.
            return ((long)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpLoadRole", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpLoadRole(string json) {
            // Sends the whole payload in json as one string and returns the reply string
            // unchanged.
            object[] results = this.Invoke("UpLoadRole", new object[] {json});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DownLoadRole", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DownLoadRole(string json) {
            // DownLoadRole and DownLoadRolePlanID take the same single json argument but are
            // distinct operations, so each needs its own name in both the attribute and the Invoke
            // string.
            object[] results = this.Invoke("DownLoadRole", new object[] {json});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DownLoadRolePlanID", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DownLoadRolePlanID(string json) {
            object[] results = this.Invoke("DownLoadRolePlanID", new object[] {json});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ServerRolever", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ServerRolever() {
            // No parameters, so an empty array is passed, which lines up with the zero declared
            // parameters that Invoke checks the arguments against.
            object[] results = this.Invoke("ServerRolever", new object[] {});
            // The reply is the operation's only result and is read from results[0], as in every
            // other method of this proxy.
            return ((string)(results[0]));
        }
    }
}

#pragma warning restore 1591
