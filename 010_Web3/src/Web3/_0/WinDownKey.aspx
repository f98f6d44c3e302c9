<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WinDownKey.aspx.cs" Inherits="WinDownKey" %>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
