<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Visitor_Map2.aspx.cs" Inherits="Web3._0.track.Visitor_Map2" %>
<%@ Register Src="TrackTop.ascx" TagName="TrackTop" TagPrefix="uc" %>
<%@ Register Src="TrackLeft.ascx" TagName="TrackLeft" TagPrefix="uc" %>
<html>
<body>
<uc:TrackTop ID="TrackTop1" runat="server" />
<uc:TrackLeft ID="TrackLeft1" runat="server" />
<%= m_strCountry %>
<%= m_strXML %>
<table><%= m_strTable %></table>
</body>
</html>
