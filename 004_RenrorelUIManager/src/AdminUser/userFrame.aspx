<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.AdminUser.userFrame" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>用户管理</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <div><asp:Label ID="lblNavigator" runat="server" /></div>
    <iframe id="listFrame" style="width:100%;height:560px;border:0"></iframe>
    <script type="text/javascript">
        $('#listFrame').attr('src', 'userList.aspx' + location.search);
    </script>
</body>
</html>
