<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Top.ascx.cs" Inherits="Web3._0.PreventMaliciousclicks.Top" %>
