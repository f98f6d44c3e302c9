<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="../../Setup/RoleControlEdu.ascx.cs" Inherits="Web3.Setup.RoleControlEdu" %>
