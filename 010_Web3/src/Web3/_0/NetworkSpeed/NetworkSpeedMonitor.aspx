<%@ Page Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="NetworkSpeedMonitor.aspx.cs" Inherits="Web3._0.NetworkSpeed.NetworkSpeedMonitor" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<form id="form1" runat="server">
<input type="hidden" id="accountid" value="<%= AccountID %>" />
<input type="hidden" id="testspeedstatus" value="<%= TestSpeedStatus %>" />
<input type="hidden" id="url" value="<%= Url %>" />
</form>
</asp:Content>
