<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="../../othdate.ascx.cs" Inherits="othdate" %>
