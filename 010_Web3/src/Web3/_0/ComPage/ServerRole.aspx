<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ServerRole.aspx.cs" Inherits="Web3._0.ComPage.ServerRole" %>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
