<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Goal_Total.aspx.cs" Inherits="Web3._0.track.Goal_Total" %>
<%@ Register Src="TrackTop.ascx" TagName="TrackTop" TagPrefix="uc" %>
<%@ Register Src="TrackLeft.ascx" TagName="TrackLeft" TagPrefix="uc" %>
<html>
<head runat="server"></head>
<body>
<uc:TrackTop ID="TrackTop1" runat="server" />
<uc:TrackLeft ID="TrackLeft1" runat="server" />
<select><%= m_strGoalOptions %></select> <%= m_strGoalDisplay %>
<%= m_strXML %>
<table><%= m_strTable %></table>
</body>
</html>
