<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WinPublish.aspx.cs" Inherits="WinPublish" %>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
