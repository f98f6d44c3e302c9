<%@ Page Language="C#" MasterPageFile="~/JJBM.Master" AutoEventWireup="true" CodeBehind="advidea.aspx.cs" Inherits="Web3._0.report.advidea" %>
<%@ Register Src="~/nav.ascx" TagName="nav" TagPrefix="uc" %>
<%@ Register Src="~/dt.ascx" TagName="dt" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<form id="form21" runat="server">
<uc:nav ID="reportNav1" runat="server" />
<uc:dt ID="dt1" runat="server" />
</form>
</asp:Content>
