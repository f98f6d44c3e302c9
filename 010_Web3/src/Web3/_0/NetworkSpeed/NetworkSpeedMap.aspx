<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NetworkSpeedMap.aspx.cs" Inherits="Web3._0.NetworkSpeed.NetworkSpeedMap" %>
<html>
<body>
<form id="form1" runat="server"><input type="hidden" id="the_Id" value="<%= the_Id %>" /></form>
</body>
</html>
