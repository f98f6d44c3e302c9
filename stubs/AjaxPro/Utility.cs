// Stand-in for AjaxPro's Utility (AjaxPro is not served). RegisterTypeForAjax writes, into the page's
// server form, the client proxy of a type's [AjaxMethod] methods:
//   Namespace.Type.Method(arg1, ..., argN[, callback[, context]])
// With a callback the call is asynchronous and the callback gets res = {value, error, context, request};
// without one the call is synchronous and returns that res. The proxy posts the arguments as a JSON object
// (by parameter name) to ~/ajaxpro/<Namespace.Type>,<Assembly>.ashx with header X-AjaxPro-Method,
// which AjaxHandlerFactory (web.config) answers.
using System;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using Newtonsoft.Json;

namespace AjaxPro
{
    public class Utility
    {
        internal const string MethodHeader = "X-AjaxPro-Method";

        const string CoreScript =
            "if(typeof AjaxPro==\"undefined\"){var AjaxPro={};" +
            "AjaxPro.ns=function(n){var o=window;if(n==\"\")return o;var p=n.split(\".\");" +
            "for(var i=0;i<p.length;i++){if(!o[p[i]])o[p[i]]={};o=o[p[i]];}return o;};" +
            "AjaxPro.invoke=function(url,method,names,args){var a={},cb=null,ctx=null,i;" +
            "for(i=0;i<args.length;i++){if(typeof args[i]==\"function\"){cb=args[i];ctx=i+1<args.length?args[i+1]:null;break;}" +
            "if(i<names.length)a[names[i]]=args[i];}" +
            "var x=new XMLHttpRequest();x.open(\"POST\",url,cb!=null);" +
            "x.setRequestHeader(\"Content-Type\",\"application/json; charset=utf-8\");" +
            "x.setRequestHeader(\"" + MethodHeader + "\",method);" +
            "var done=function(){var r;try{r=JSON.parse(x.responseText);}catch(e){r={value:null,error:{Message:x.status+\" \"+x.statusText,Type:\"HttpError\"}};}" +
            "r.context=ctx;r.request=x;return r;};" +
            "if(cb!=null){x.onreadystatechange=function(){if(x.readyState==4)cb(done());};x.send(JSON.stringify(a));return x;}" +
            "x.send(JSON.stringify(a));return done();};}";

        public static void RegisterTypeForAjax(Type type)
        {
            HttpContext context = HttpContext.Current;
            RegisterTypeForAjax(type, context == null ? null : context.Handler as Page);
        }

        public static void RegisterTypeForAjax(Type type, Page page)
        {
            if (type == null || page == null)
                return;
            ClientScriptManager cs = page.ClientScript;
            if (!cs.IsClientScriptBlockRegistered(typeof(Utility), "AjaxPro.core"))
                cs.RegisterClientScriptBlock(typeof(Utility), "AjaxPro.core", CoreScript, true);
            string key = "AjaxPro." + type.AssemblyQualifiedName;
            if (!cs.IsClientScriptBlockRegistered(typeof(Utility), key))
                cs.RegisterClientScriptBlock(typeof(Utility), key, ProxyScript(type), true);
        }

        static string ProxyScript(Type type)
        {
            string url = VirtualPathUtility.ToAbsolute("~/ajaxpro/" + type.FullName + "," + type.Assembly.GetName().Name + ".ashx");
            string ns = type.Namespace ?? "";
            StringBuilder sb = new StringBuilder();
            sb.Append("AjaxPro.ns(").Append(JsonConvert.ToString(ns)).Append(")[").Append(JsonConvert.ToString(type.Name)).Append("]={url:")
              .Append(JsonConvert.ToString(url));
            foreach (MethodInfo m in AjaxHandlerFactory.AjaxMethods(type))
            {
                ParameterInfo[] ps = m.GetParameters();
                string[] names = new string[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    names[i] = ps[i].Name;
                sb.Append(",").Append(JsonConvert.ToString(m.Name)).Append(":function(){return AjaxPro.invoke(this.url,")
                  .Append(JsonConvert.ToString(m.Name)).Append(",").Append(JsonConvert.SerializeObject(names)).Append(",arguments);}");
            }
            sb.Append("};");
            return sb.ToString();
        }
    }
}
