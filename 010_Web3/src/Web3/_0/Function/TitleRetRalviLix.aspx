<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TitleRetRalviLix.aspx.cs" Inherits="Web3._0.Function.TitleRetRalviLix" %>
<%@ Register Src="SetSysChongFB.ascx" TagName="SetSysChongFB" TagPrefix="uc1" %>
<html>
<body>
    <form id="form1" runat="server">
        <select id="selClass"><%= GetClassCFB(Request.QueryString["id"]) %></select>
        <uc1:SetSysChongFB ID="SetSysChongFB1" runat="server" />
    </form>
</body>
</html>
