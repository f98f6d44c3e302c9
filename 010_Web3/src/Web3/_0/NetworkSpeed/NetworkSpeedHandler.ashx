<%@ WebHandler Language="C#" CodeBehind="NetworkSpeedHandler.ashx.cs" Class="Web3._0.NetworkSpeed.NetworkSpeedAjax" %>
