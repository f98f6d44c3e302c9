<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Myconcern.aspx.cs" Inherits="Web3._0.ComptAnalysis.Myconcern" %>
<html>
<body>
    <form id="Form1" runat="server">
        <asp:Literal ID="lalCompetitorlist" runat="server" />
        <input type="hidden" id="hdnGZId" runat="server" />
        <input type="hidden" id="hdnPageCount" name="hdnPageCount" />
        <input type="hidden" id="hdnListPager" name="hdnListPager" />
        <asp:Button ID="btnPager" runat="server" OnClick="btnPager_Click" />
    </form>
</body>
</html>
