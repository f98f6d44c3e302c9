<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="daitoudetail_download.aspx.cs" Inherits="Web3._0.daitoudetail_download" %>
<html>
<body>
<form id="form1" runat="server"></form>
</body>
</html>
