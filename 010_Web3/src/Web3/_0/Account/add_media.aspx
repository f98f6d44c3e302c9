<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="add_media.aspx.cs" Inherits="Web3._0.Account.Default" %>
<html>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
