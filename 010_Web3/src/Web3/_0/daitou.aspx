<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="daitou.aspx.cs" Inherits="Web3._0.daitou" %>
<html>
<body>
<form id="form1" runat="server"></form>
</body>
</html>
