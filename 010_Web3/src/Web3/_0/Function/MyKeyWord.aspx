<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MyKeyWord.aspx.cs" Inherits="Web3._0.Function.MyKeyWord" %>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
