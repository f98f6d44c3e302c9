<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="../../Setup/KeywordListControl.ascx.cs" Inherits="Web3.Setup.KeywordListControl" %>
