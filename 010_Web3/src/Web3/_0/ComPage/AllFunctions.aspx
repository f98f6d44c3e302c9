<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AllFunctions.aspx.cs" Inherits="Web3._0.ComPage.AllFunctions" %>
<html>
<body>
    <form id="form1" runat="server">
        <ul id="ulFunctionsForAll" runat="server"></ul>
        <ul id="ulFunctionsForBaidu" runat="server"></ul>
        <ul id="ulFunctionsForSougou" runat="server"></ul>
        <ul id="ulFunctionsForTaoBao" runat="server"></ul>
        <ul id="ulFunctionsForRalviLix" runat="server"></ul>
        <ul id="ulFunctionsFor360" runat="server"></ul>
    </form>
</body>
</html>
