<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="DidJJSZ.ascx.cs" Inherits="Web3._0.Setup.DidJJSZ" %>
