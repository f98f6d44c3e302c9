<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="content_Type.aspx.cs" Inherits="Web3._0.track.Content_Type" %>
<%@ Register Src="TrackTop.ascx" TagName="TrackTop" TagPrefix="uc" %>
<%@ Register Src="TrackLeft.ascx" TagName="TrackLeft" TagPrefix="uc" %>
<html>
<head runat="server"></head>
<body>
<uc:TrackTop ID="TrackTop1" runat="server" />
<uc:TrackLeft ID="TrackLeft1" runat="server" />
<%= m_strXML %>
<table><tr><%= m_strTableHead %></tr><%= m_strTable %></table>
</body>
</html>
