<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExportTaoBao.aspx.cs" Inherits="Web3._0.Setup.ExportTaoBao" %>
<html>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
