<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Source_Direct.aspx.cs" Inherits="Web3._0.track.Source_Direct" %>
<%@ Register Src="TrackTop.ascx" TagName="TrackTop" TagPrefix="uc" %>
<%@ Register Src="TrackLeft.ascx" TagName="TrackLeft" TagPrefix="uc" %>
<html>
<body>
<uc:TrackTop ID="TrackTop1" runat="server" />
<uc:TrackLeft ID="TrackLeft1" runat="server" />
<%= m_strVisits %> <%= m_strPageviews %> <%= m_strTime %> <%= m_strBounceRate %> <%= m_strNewRate %> <%= m_strAvgPV %>
</body>
</html>
