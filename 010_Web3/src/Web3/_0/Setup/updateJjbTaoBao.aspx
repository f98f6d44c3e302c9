<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="../../../updateJjbTaoBao.aspx.cs" Inherits="updateJjbTaoBao" %>
<%@ Register Src="leftTaoBao.ascx" TagName="leftTaoBao" TagPrefix="uc1" %>
<%@ Register Src="LayerTaoBao.ascx" TagName="LayerTaoBao" TagPrefix="uc1" %>
<%@ Register Src="DidJJSZTaoBao.ascx" TagName="DidJJSZTaoBao" TagPrefix="uc1" %>
<html>
<body>
<form id="form1" runat="server">
<uc1:leftTaoBao ID="leftTaoBao1" runat="server" />
<uc1:LayerTaoBao ID="LayerTaoBao1" runat="server" />
<uc1:DidJJSZTaoBao ID="DidJJSZTaoBao1" runat="server" />
</form>
</body>
</html>
