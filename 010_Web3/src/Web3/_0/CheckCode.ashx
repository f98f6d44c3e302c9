<%@ WebHandler Language="C#" CodeBehind="CheckCode.ashx.cs" Class="Web3._0.CheckCode" %>
