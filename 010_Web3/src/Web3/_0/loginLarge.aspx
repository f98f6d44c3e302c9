<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="loginLarge.aspx.cs" Inherits="Web3._0.loginLarge" %>
<html>
<body>
<form id="form1" runat="server">
<input type="text" id="txtUserName" runat="server" />
<input type="password" id="txtPass" runat="server" />
<input type="checkbox" id="saveUpwd" runat="server" />
<input type="checkbox" id="autoLogin" runat="server" />
<table runat="server">
<tr id="tr_code" runat="server" visible="false"><td><input type="text" id="txtCode" runat="server" /><img src="CheckCode.ashx" alt="" /></td></tr>
<tr id="error_info" runat="server" visible="false"><td><span id="td_info" runat="server"></span></td></tr>
</table>
<asp:Button ID="dbtnOk" runat="server" OnClick="btnOk_Click" />
<div id="login_process" runat="server"></div>
</form>
</body>
</html>
