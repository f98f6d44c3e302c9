<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="../../../leftTaoBao.ascx.cs" Inherits="leftTaoBao" %>
