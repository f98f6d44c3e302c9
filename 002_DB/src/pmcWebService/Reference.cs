// SOAP client proxy of the maker's click-protection UserWebService.asmx (wsdl.exe form; the generated file
// was not in the repository). Only the operations the code calls, with the parameter and return types its
// callers use; every answer is a JSON string. SOAP namespace and action "http://tempuri.org/<operation>",
// document/literal wrapped; URL from appSetting pmcWebServices.

#pragma warning disable 1591
namespace DB.pmcWebService {
    using System.Web.Services;
    using System.Web.Services.Protocols;

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UserWebServiceSoap", Namespace="http://tempuri.org/")]
    public partial class UserWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <remarks/>
        public UserWebService() {
            // The endpoint comes from the pmcWebServices appSetting at construction, and a missing
            // key leaves Url null. The value is copied into Url once, so each proxy keeps the
            // address it was built with.
            this.Url = System.Configuration.ConfigurationManager.AppSettings["pmcWebServices"];
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/LogInClick", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string LogInClick(string encUser, string encPwd) {
            // The login pair goes out in elements named encUser and encPwd, fixed by the parameter
            // names under wrapped style, and the returned string is left to the caller to parse.
            object[] results = this.Invoke("LogInClick", new object[] {encUser, encPwd});
            // results[0] holds the return value; the string cast yields null if the service
            // returned none rather than throwing.
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AddIPToBlackList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AddIPToBlackList(string userid, string token, string post) {
            // Many operations below take userid, token and a post string in that order, and the
            // Invoke array must keep the same order as the parameters or the values land in the
            // wrong elements.
            object[] results = this.Invoke("AddIPToBlackList", new object[] {userid, token, post});
            // The call is synchronous: the thread waits for the whole round trip, and a SOAP fault
            // arrives as a SoapException that this method does not catch.
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DelIPFromBlackList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DelIPFromBlackList(string userid, string token, string post) {
            // Same argument list as AddIPToBlackList but its own action; the proxy does not check
            // post in any way and only carries the text.
            object[] results = this.Invoke("DelIPFromBlackList", new object[] {userid, token, post});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetBlackList", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetBlackList(string userid, string token, string types) {
            // The third argument here is named types rather than post, so it travels in an element
            // named types, and renaming it would change the request.
            object[] results = this.Invoke("GetBlackList", new object[] {userid, token, types});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetBindAccount", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetBindAccount(string userid, string token) {
            // Two-argument call: only userid and token are sent, and the whole answer comes back
            // in one string.
            object[] results = this.Invoke("GetBindAccount", new object[] {userid, token});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SetBindAccount", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SetBindAccount(string userid, string token, string post) {
            // Takes the same userid and token as GetBindAccount plus a post string; any success or
            // failure the service reports comes back inside the returned string, as there is no
            // other return channel.
            object[] results = this.Invoke("SetBindAccount", new object[] {userid, token, post});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetClickDetailInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetClickDetailInfo(string userid, string token, string post) {
            // GetClickDetailInfo, NewGetClickDetailInfo and CustomGetClickDetailInfo share one
            // signature yet are separate operations; choosing among them changes only the name
            // string and the action sent.
            object[] results = this.Invoke("GetClickDetailInfo", new object[] {userid, token, post});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/NewGetClickDetailInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string NewGetClickDetailInfo(string userid, string token, string post) {
            // Invoke looks this method up by the given name, so the string must follow any rename
            // of the C# method, and the attribute action must keep naming the same operation.
            object[] results = this.Invoke("NewGetClickDetailInfo", new object[] {userid, token, post});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CustomGetClickDetailInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CustomGetClickDetailInfo(string userid, string token, string post) {
            // post is passed through untouched; whatever format the service expects in it must be
            // produced by the caller.
            object[] results = this.Invoke("CustomGetClickDetailInfo", new object[] {userid, token, post});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetOutClickDetailInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetOutClickDetailInfo(string userid, string token, string post) {
            // GetOutClickDetailInfo and its Custom variant repeat the userid, token, post pattern,
            // and each call is its own blocking round trip.
            object[] results = this.Invoke("GetOutClickDetailInfo", new object[] {userid, token, post});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CustomGetOutClickDetailInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CustomGetOutClickDetailInfo(string userid, string token, string post) {
            // Both Custom variants differ from their plain counterparts only in the operation name
            // sent; the proxy treats their arguments and replies the same way.
            object[] results = this.Invoke("CustomGetOutClickDetailInfo", new object[] {userid, token, post});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetTackCode", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetTackCode(string userid) {
            // Takes only userid, with no token, and returns the service's reply text unchanged.
            object[] results = this.Invoke("GetTackCode", new object[] {userid});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetUserClickInfo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUserClickInfo(string userid, string token) {
            // No post argument, so the request carries only userid and token, and the reply is
            // passed back as the raw string.
            object[] results = this.Invoke("GetUserClickInfo", new object[] {userid, token});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetUserMoneyRecord", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUserMoneyRecord(string userid, string token) {
            // Same two-argument shape as GetUserClickInfo under its own operation name; nothing is
            // cached, so repeated calls repeat the request.
            object[] results = this.Invoke("GetUserMoneyRecord", new object[] {userid, token});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetZJRole", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetZJRole(string userid, string token) {
            // Sends just userid and token under the GetZJRole action; SetZJRole below sends the
            // same two plus a post string.
            object[] results = this.Invoke("GetZJRole", new object[] {userid, token});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SetZJRole", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SetZJRole(string userid, string token, string post) {
            // post carries the settings as one string, and the result of the operation is only
            // visible in the returned text.
            object[] results = this.Invoke("SetZJRole", new object[] {userid, token, post});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SetUserState", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SetUserState(string userid, string token, int state) {
            // state is an int and is serialized as an XML integer; the reply is still a string
            // here, unlike SetUserPd in the do proxy, which returns a long.
            object[] results = this.Invoke("SetUserState", new object[] {userid, token, state});
            // The cast to string cannot throw on a null reply; it simply returns null to the
            // caller.
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetLevelCount", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetLevelCount(string userid, string token) {
            // Two-argument call returning the service's reply text as is, with no parsing in the
            // proxy.
            object[] results = this.Invoke("GetLevelCount", new object[] {userid, token});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DetailsStatistical", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DetailsStatistical(string userid, string token, string post) {
            // DetailsStatistical and DetailsReport share the userid, token, post signature, and
            // each sends post through without change.
            object[] results = this.Invoke("DetailsStatistical", new object[] {userid, token, post});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DetailsReport", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DetailsReport(string userid, string token, string post) {
            // A transport failure such as a timeout or refused connection surfaces as a
            // WebException from Invoke and is not caught here.
            object[] results = this.Invoke("DetailsReport", new object[] {userid, token, post});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SetAdvancedState", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SetAdvancedState(string userid, string token, string post) {
            // Same three-string shape as the other post-taking operations; the action string must
            // match the service's operation name.
            object[] results = this.Invoke("SetAdvancedState", new object[] {userid, token, post});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAdvancedCode", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAdvancedCode(string encUserid) {
            // Like GetTackCode and LogInClick it sends no token; the single encUserid argument is
            // the whole request.
            object[] results = this.Invoke("GetAdvancedCode", new object[] {encUserid});
            // Returns results[0] as a string, the same unwrapping every method of this proxy uses.
            return ((string)(results[0]));
        }
    }
}

#pragma warning restore 1591
