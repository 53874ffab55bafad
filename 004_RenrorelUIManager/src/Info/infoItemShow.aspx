<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Info.infoItemShow" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>查看信息</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <div>当前位置：<asp:Label ID="lblNavigator" runat="server" /> | <a href="infoList.aspx?ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>">返回列表</a></div>
    <h3><asp:Label ID="lblTitle" runat="server" /></h3>
    <div><asp:Label ID="lblProperty" runat="server" /></div>
    <hr />
    <div><asp:Label ID="lblContent" runat="server" /></div>
    <div><asp:Label ID="lblBottom" runat="server" /></div>
</body>
</html>
