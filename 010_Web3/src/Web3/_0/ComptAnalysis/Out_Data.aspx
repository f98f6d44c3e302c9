<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Out_Data.aspx.cs" Inherits="Web3._0.ComptAnalysis.Out_Data" %>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
