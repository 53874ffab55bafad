<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Utility.exitLogin" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>exitLogin</title></head>
<body>
    <form id="form1" runat="server"></form>
</body>
</html>
