<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="KeywordRecommend.aspx.cs" Inherits="KeywordRecommend" %>
<html>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="hidTaskId" value="<%= id %>" />
        <input type="hidden" id="hidState" value="<%= state %>" />
        <span id="spanStateStr"><%= statestr %></span>
    </form>
</body>
</html>
