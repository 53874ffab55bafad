<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.AdminUser.authorizationUpdate" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>权限保存</title></head>
<body>
    <form id="form1" runat="server"></form>
</body>
</html>
