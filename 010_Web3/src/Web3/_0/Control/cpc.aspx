<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="cpc.aspx.cs" Inherits="Web3._0.Control.cpc" %>
<html>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
