<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="TrackTop.aspx.cs" Inherits="Web3._0.track.TrackTop" %>
<form id="form1" runat="server">
<%= m_dtStart.ToString("yyyy-MM-dd") %> <%= m_dtEnd.ToString("yyyy-MM-dd") %> <%= m_iWait %>
</form>
