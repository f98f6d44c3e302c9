<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AjaxRes.aspx.cs" Inherits="AjaxRes" %>
