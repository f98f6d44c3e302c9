<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TestBigWebService.aspx.cs" Inherits="Web3._0.TestBigWebService" %>
<html>
<body>
<form id="form1" runat="server">
<asp:TextBox ID="txtUserName" runat="server" />
<asp:TextBox ID="txtImid" runat="server" />
<asp:TextBox ID="txtLoginID" runat="server" />
<asp:CheckBox ID="chkLocal" runat="server" />
<asp:CheckBox ID="chkBs" runat="server" />
<asp:Button ID="btnOK" runat="server" OnClick="btnOK_Click" />
<asp:Label ID="labResult" runat="server" />
</form>
</body>
</html>
