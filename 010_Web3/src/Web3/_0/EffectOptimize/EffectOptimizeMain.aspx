<%@ Page Language="C#" MasterPageFile="~/JJBM.Master" AutoEventWireup="true" CodeBehind="EffectOptimizeMain.aspx.cs" Inherits="Web3._0.EffectOptimize.EffectOptimizeMain" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<form runat="server"><input type="hidden" id="accountid" value="<%= AccountID %>" /></form>
</asp:Content>
