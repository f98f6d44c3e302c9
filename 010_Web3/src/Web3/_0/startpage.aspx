<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="startpage.aspx.cs" Inherits="Web3._0.startpage" %>
<html>
<body>
<form id="form1" runat="server">
<div id="acc_list" runat="server"></div>
<input type="checkbox" id="chk_box" runat="server" onclick="Web3._0.startpage.Submit(1, this.checked ? 1 : 0, 0)" />
<a href="<%= url %>">OK</a>
</form>
<script type="text/javascript">
function setAccId(id, flag, btn) { Web3._0.startpage.Submit(0, flag, id); location.reload(); }
</script>
</body>
</html>
