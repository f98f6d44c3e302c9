<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SelectModules.aspx.cs" Inherits="Web3._0.ComptAnalysis.SelectModules" %>
<html>
<body>
    <form id="form1" runat="server">
        <div id="ht_module" runat="server"></div>
        <input type="hidden" id="hdnModuleId" name="hdnModuleId" value="0" />
    </form>
</body>
</html>
