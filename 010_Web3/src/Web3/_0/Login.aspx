<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="Web3._0.Login" %>
<html>
<body>
<form id="form1" runat="server">
<div id="div_login_height" runat="server">
<input type="text" id="txtUserName" runat="server" />
<input type="password" id="txtPass" runat="server" />
<div id="tr_code" runat="server" visible="false"><input type="text" id="txtCode" runat="server" /><img src="CheckCode.ashx" alt="" /></div>
<input type="checkbox" id="saveUpwd" runat="server" />
<input type="checkbox" id="autoLogin" runat="server" />
<div id="error_info" runat="server" visible="false"><span id="td_info" runat="server"></span></div>
<asp:ImageButton ID="BtnImg_dbtnOk" runat="server" OnClick="btnOk_Click" />
<div id="login_process" runat="server"></div>
</div>
</form>
</body>
</html>
