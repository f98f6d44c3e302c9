<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChangePwd.cs" Inherits="ChangePwd" %>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
