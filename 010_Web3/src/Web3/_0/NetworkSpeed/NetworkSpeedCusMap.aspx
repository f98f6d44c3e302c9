<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NetworkSpeedCusMap.aspx.cs" Inherits="Web3._0.NetworkSpeed.NetworkSpeedCusMap" %>
<html>
<body>
<form id="form1" runat="server"><input type="hidden" id="the_Id" value="<%= the_Id %>" /></form>
</body>
</html>
