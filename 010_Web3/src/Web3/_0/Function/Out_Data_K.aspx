<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Out_Data_K.aspx.cs" Inherits="Web3._0.Function.Out_Data_K" %>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
