<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NaturalRanking.aspx.cs" Inherits="Web3._0.NaturalRanking.NaturalRanking" %>
<html>
<body>
<form id="Form1" runat="server">
<select id="campaign"><%= Getcampaign(int.Parse(Request.QueryString["id"])) %></select>
<input type="hidden" id="tp1list" value="<%= Gettp1List() %>" />
</form>
</body>
</html>
