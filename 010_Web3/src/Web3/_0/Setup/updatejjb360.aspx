<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../../../updateJjb360.aspx.cs" Inherits="updateJjb360" %>
<%@ Register Src="Left360.ascx" TagName="Left360" TagPrefix="uc1" %>
<%@ Register Src="DidJJSZ_360.ascx" TagName="DidJJSZ_360" TagPrefix="uc1" %>
<html>
<body>
<form id="form1" runat="server">
<uc1:Left360 ID="Left1" runat="server" />
<uc1:DidJJSZ_360 ID="DidJJSZ_3601" runat="server" />
</form>
</body>
</html>
