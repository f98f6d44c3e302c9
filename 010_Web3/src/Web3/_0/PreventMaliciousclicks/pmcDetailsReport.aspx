<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="pmcDetailsReport.aspx.cs" Inherits="Web3._0.PreventMaliciousclicks.pmcDetailsReport" %>
<%@ Register Src="Top.ascx" TagName="Top" TagPrefix="uc" %>
<html>
<body>
<form id="form1" runat="server">
<uc:Top ID="top" runat="server" />
</form>
</body>
</html>
