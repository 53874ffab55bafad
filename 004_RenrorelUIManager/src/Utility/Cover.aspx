<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Utility.Cover" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>导航</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/xtree.js"></script>
</head>
<body>
    <div class="cover-user">用户：<asp:Label ID="lbAdminUser" runat="server" /> 时间：<asp:Label ID="lbLoginTime" runat="server" /></div>
    <asp:Label ID="lblTree" runat="server" />
</body>
</html>
