<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WinAcInfo.aspx.cs" Inherits="WinAcInfo" %>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
