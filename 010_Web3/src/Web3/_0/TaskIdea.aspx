<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TaskIdea.aspx.cs" Inherits="TaskIdea" %>
<html>
<body>
</body>
</html>
