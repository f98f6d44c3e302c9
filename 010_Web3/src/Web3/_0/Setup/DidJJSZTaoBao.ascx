<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="DidJJSZTaoBao.ascx.cs" Inherits="Web3._0.Setup.DidJJSZTaoBao" %>
