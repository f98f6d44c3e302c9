<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="RoleControl.ascx.cs" Inherits="Web3._0.Setup.RoleControl" %>
