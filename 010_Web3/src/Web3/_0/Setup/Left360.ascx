<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="../../../Left360.ascx.cs" Inherits="Left360" %>
