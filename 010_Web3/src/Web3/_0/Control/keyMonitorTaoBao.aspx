<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="keyMonitorTaoBao.aspx.cs" Inherits="Web3._0.Control.keyMonitorTaoBao" %>
<%@ Register Src="../Setup/DidJJSZTaoBao.ascx" TagName="DidJJSZTaoBao" TagPrefix="uc1" %>
<html>
<body>
<form id="form1" runat="server">
<uc1:DidJJSZTaoBao ID="DidJJSZTaoBao1" runat="server" />
</form>
</body>
</html>
