<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="TrackLeft.ascx.cs" Inherits="Web3._0.track.TrackLeft" %>
