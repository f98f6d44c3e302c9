<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="StartTry.aspx.cs" Inherits="Web3._0.StartTry" %>
<html>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="hidAccount" runat="server" />
<asp:ImageButton ID="btnview" runat="server" />
</form>
</body>
</html>
