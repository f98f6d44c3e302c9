// Stand-in for AjaxPro's AjaxMethodAttribute (AjaxPro is not served): marks a page method that the
// AjaxHandlerFactory may call from the browser. Only the constructor forms the pages use.
using System;

namespace AjaxPro
{
    public enum HttpSessionStateRequirement
    {
        None,
        Read,
        ReadWrite
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class AjaxMethodAttribute : Attribute
    {
        public HttpSessionStateRequirement RequireSessionState { get; private set; }

        public AjaxMethodAttribute()
        {
            RequireSessionState = HttpSessionStateRequirement.ReadWrite;
        }

        public AjaxMethodAttribute(HttpSessionStateRequirement requireSessionState)
        {
            RequireSessionState = requireSessionState;
        }
    }
}
