<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" CodeBehind="Export.aspx.cs" Inherits="Web3._0.track.Export" %>
