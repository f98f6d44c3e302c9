<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ComOutData.aspx.cs" Inherits="Web3._0.ComOutData" ValidateRequest="false" %>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
