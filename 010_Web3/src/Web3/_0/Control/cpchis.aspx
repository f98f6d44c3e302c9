<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="cpchis.aspx.cs" Inherits="Web3._0.Control.cpchis" %>
<html>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
