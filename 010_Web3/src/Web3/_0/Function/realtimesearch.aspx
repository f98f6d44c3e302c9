<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="realtimesearch.aspx.cs" Inherits="realtimesearch" %>
<html>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
