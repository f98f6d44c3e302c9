<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="popularkeyword.aspx.cs" Inherits="PopularKeyword" %>
<html>
<body>
    <form id="form1" runat="server">
        <select id="selAccount"><% if (myaccountList != null) foreach (DB.Common.JJB201005Account a in myaccountList) { %><option value="<%= a.accountid %>"><%= a.username %></option><% } %></select>
        <input type="hidden" id="hidAdId" value="<%= adId %>" />
    </form>
</body>
</html>
