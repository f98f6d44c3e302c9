<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../../../updateJjb360.aspx.cs" Inherits="updateJjb360" %>
<%@ Register Src="Left360.ascx" TagName="Left360" TagPrefix="uc1" %>
<html>
<body>
<form id="form1" runat="server">
<uc1:Left360 ID="Left1" runat="server" />
</form>
</body>
</html>
