<%@ Application Language="C#" %>
<script runat="server">
    void Application_Start(object sender, EventArgs e)
    {
        ServerStart.UserCatch.Start();
    }

    // At the end of a page's catch, Mono re-raises a caught Response.End() abort only if no frame above that catch
    // has caught an exception on this thread since its last ResetAbort (pool threads keep that mark from earlier
    // requests). An abort reset just before the handler clears the mark, so that Response.End() ends the request.
    void Application_PreRequestHandlerExecute(object sender, EventArgs e)
    {
        try { System.Threading.Thread.CurrentThread.Abort(); }
        catch (System.Threading.ThreadAbortException) { System.Threading.Thread.ResetAbort(); }
    }
</script>
