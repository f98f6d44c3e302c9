<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="../../dt.ascx.cs" Inherits="dt" %>
