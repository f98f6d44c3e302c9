<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Visitor_Trend.aspx.cs" Inherits="Web3._0.track.Visitor_Trend" %>
<%@ Register Src="TrackTop.ascx" TagName="TrackTop" TagPrefix="uc" %>
<%@ Register Src="TrackLeft.ascx" TagName="TrackLeft" TagPrefix="uc" %>
<html>
<head runat="server"></head>
<body>
<uc:TrackTop ID="TrackTop1" runat="server" />
<uc:TrackLeft ID="TrackLeft1" runat="server" />
<%= m_strTitle2 %>
<%= m_strXML %>
<table><%= m_strTable %></table>
</body>
</html>
