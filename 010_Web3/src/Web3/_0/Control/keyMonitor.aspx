<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../../../keyMonitor.aspx.cs" Inherits="keyMonitor" %>
<%@ Register Src="../Setup/RoleControl.ascx" TagName="RoleControl" TagPrefix="uc1" %>
<html>
<body>
<form id="form1" runat="server">
<uc1:RoleControl ID="RoleControl2" runat="server" />
</form>
</body>
</html>
