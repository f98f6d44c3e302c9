<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OptimizeTitleTaoBao.aspx.cs" Inherits="Web3._0.Function.OptimizeTitleTaoBao" %>
<html>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="accountid" runat="server" />
        <ul id="ulTask"><%= GetTask() %></ul>
    </form>
</body>
</html>
