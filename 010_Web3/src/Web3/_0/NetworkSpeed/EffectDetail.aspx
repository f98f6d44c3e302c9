<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EffectDetail.aspx.cs" Inherits="Web3._0.NetworkSpeed.EffectDetail" %>
