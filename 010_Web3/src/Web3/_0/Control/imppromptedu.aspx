<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="imppromptedu.aspx.cs" Inherits="Web3._0.Control.imppromptedu" %>
<%@ Register Src="../Setup/RoleControlEdu.ascx" TagName="RoleControlEdu" TagPrefix="uc1" %>
<html>
<body>
<form id="form1" runat="server">
<uc1:RoleControlEdu ID="RoleControl2" runat="server" />
</form>
</body>
</html>
