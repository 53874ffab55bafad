<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Utility.linkWay" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>linkWay</title></head>
<body>
    <form id="form1" runat="server"></form>
</body>
</html>
