<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="LayerTaoBao.ascx.cs" Inherits="Web3._0.Setup.LayerTaoBao" %>
