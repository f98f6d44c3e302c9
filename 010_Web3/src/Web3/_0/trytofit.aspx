<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="trytofit.aspx.cs" Inherits="Web3._0.trytofit" %>
<html>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="hidAccountID" runat="server" />
<asp:Image ID="Image01" runat="server" /><asp:Image ID="ImageOK01" runat="server" />
<asp:Image ID="Image02" runat="server" /><asp:Image ID="ImageOK02" runat="server" />
<asp:Image ID="Image03" runat="server" /><asp:Image ID="ImageOK03" runat="server" />
<asp:Image ID="Image04" runat="server" /><asp:Image ID="ImageOK04" runat="server" />
<asp:Image ID="Image05" runat="server" /><asp:Image ID="ImageOK05" runat="server" />
<asp:Button ID="btnView" runat="server" />
<asp:Button ID="btnClearView" runat="server" />
</form>
</body>
</html>
