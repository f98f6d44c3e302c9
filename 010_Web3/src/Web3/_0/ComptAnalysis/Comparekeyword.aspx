<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="comparekeyword.aspx.cs" Inherits="Comparekeyword" %>
<html>
<body>
    <form id="form1" runat="server">
        <select id="selAccount"><% if (myaccountList != null) foreach (DB.Common.JJB201005Account a in myaccountList) { %><option value="<%= a.accountid %>"><%= a.username %></option><% } %></select>
        <input type="hidden" id="hidAdid" value="<%= adid %>" />
    </form>
</body>
</html>
