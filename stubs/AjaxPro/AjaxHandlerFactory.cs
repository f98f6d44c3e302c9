// Stand-in for AjaxPro's HTTP handler (AjaxPro is not served). Registered in web.config for
// ajaxpro/*.ashx; the file name is "<Namespace.Type>,<Assembly>". It calls the [AjaxMethod] named by the
// X-AjaxPro-Method header on a new instance of the type (a static one without instance), with the
// arguments of the posted JSON object matched by parameter name, with session state, and answers
// {"value":...,"error":null} or {"value":null,"error":{"Message":...,"Type":...}} as JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AjaxPro
{
    public class AjaxHandlerFactory : IHttpHandlerFactory
    {
        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            return new AjaxProcHandler(FindType(Path.GetFileNameWithoutExtension(context.Request.FilePath)));
        }

        public void ReleaseHandler(IHttpHandler handler)
        {
        }

        static Type FindType(string name)
        {
            Type t = Type.GetType(name, false);
            if (t != null)
                return t;
            int comma = name.IndexOf(',');
            string typeName = comma < 0 ? name : name.Substring(0, comma);
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = a.GetType(typeName, false);
                if (t != null)
                    return t;
            }
            return null;
        }

        internal static IEnumerable<MethodInfo> AjaxMethods(Type type)
        {
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
                if (m.IsDefined(typeof(AjaxMethodAttribute), true))
                    yield return m;
        }

        internal static MethodInfo FindMethod(Type type, string name, JObject args)
        {
            MethodInfo found = null;
            foreach (MethodInfo m in AjaxMethods(type))
            {
                if (m.Name != name)
                    continue;
                if (found == null || m.GetParameters().Length == args.Count)
                    found = m;
            }
            return found;
        }

        internal static object[] Arguments(MethodInfo method, JObject args)
        {
            ParameterInfo[] ps = method.GetParameters();
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                JToken tok = args[ps[i].Name];
                if (tok == null || tok.Type == JTokenType.Null || tok.Type == JTokenType.Undefined)
                    values[i] = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                else if (pt == typeof(object))
                    values[i] = tok is JValue ? ((JValue)tok).Value : tok.ToString(Formatting.None);
                else
                    values[i] = tok.ToObject(pt);
            }
            return values;
        }
    }

    /// <summary>
    /// This stub gives every call read-write session state. AjaxPro itself grants session state
    /// only when the AjaxMethod attribute asks for it.
    /// </summary>
    class AjaxProcHandler : IHttpHandler, IRequiresSessionState
    {
        readonly Type type;

        public AjaxProcHandler(Type type)
        {
            this.type = type;
        }

        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            HttpResponse response = context.Response;
            response.ContentType = "application/json";
            response.Charset = "utf-8";
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            string json;
            try
            {
                json = JsonConvert.SerializeObject(new { value = Invoke(context), error = (object)null });
            }
            catch (Exception ex)
            {
                if (ex is TargetInvocationException && ex.InnerException != null)
                    ex = ex.InnerException;
                json = JsonConvert.SerializeObject(new { value = (object)null, error = new { Message = ex.Message, Type = ex.GetType().FullName } });
            }
            response.Write(json);
        }

        object Invoke(HttpContext context)
        {
            if (type == null)
                throw new HttpException(404, "Type not found.");
            string name = context.Request.Headers[Utility.MethodHeader];
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding))
                body = reader.ReadToEnd();
            JObject args = string.IsNullOrEmpty(body.Trim()) ? new JObject() : JObject.Parse(body);
            MethodInfo method = AjaxHandlerFactory.FindMethod(type, name, args);
            if (method == null)
                throw new MissingMethodException(type.FullName, name);
            object target = method.IsStatic ? null : Activator.CreateInstance(type);
            return method.Invoke(target, AjaxHandlerFactory.Arguments(method, args));
        }
    }
}
