<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="keymonitorwangxb.aspx.cs" Inherits="Web3._0.Control.keymonitorwangxb" %>
<%@ Register Src="../Setup/DidJJSZwangxb.ascx" TagName="DidJJSZwangxb" TagPrefix="uc1" %>
<html>
<body>
<form id="form1" runat="server">
<uc1:DidJJSZwangxb ID="DidJJSZ1" runat="server" />
</form>
</body>
</html>
