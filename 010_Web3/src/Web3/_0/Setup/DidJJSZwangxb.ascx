<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="DidJJSZwangxb.ascx.cs" Inherits="Web3._0.Setup.DidJJSZwangxb" %>
