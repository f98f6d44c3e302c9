<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="../../nav.ascx.cs" Inherits="nav" %>
<span id="usermore" runat="server" visible="false"><a href="default.aspx?id=<%= UserId %>">more</a></span>
