<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SetSysChongFB.ascx.cs" Inherits="Web3._0.Function.SetSysChongFB" %>
