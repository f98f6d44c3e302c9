<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="zhoubao.aspx.cs" Inherits="Web3._0.zhoubao" %>
<html>
<body>
<form id="form1" runat="server"></form>
</body>
</html>
