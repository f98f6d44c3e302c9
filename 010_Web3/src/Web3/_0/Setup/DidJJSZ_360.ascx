<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="DidJJSZ_360.ascx.cs" Inherits="Web3._0.Setup.DidJJSZ360" %>
