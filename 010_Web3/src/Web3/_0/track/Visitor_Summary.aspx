<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Visitor_Summary.aspx.cs" Inherits="Web3._0.track.Visitor_Summary" %>
<%@ Register Src="TrackTop.ascx" TagName="TrackTop" TagPrefix="uc" %>
<%@ Register Src="TrackLeft.ascx" TagName="TrackLeft" TagPrefix="uc" %>
<html>
<body>
<uc:TrackTop ID="TrackTop1" runat="server" />
<uc:TrackLeft ID="TrackLeft1" runat="server" />
<%= m_strVisitors %> <%= m_strVisits %> <%= m_strPageviews %> <%= m_strTime %> <%= m_strBounceRate %> <%= m_strNewRate %> <%= m_strAvgPV %>
<%= m_strXML %>
<%= m_strXMLVisitor %>
<%= m_strXMLSource %>
<table><%= m_strTableContent %></table>
<%= m_strXMLGoal %>
</body>
</html>
