<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="doget.aspx.cs" Inherits="Web3._0.doget" %>
