<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.mainFrame" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>后台管理系统</title>
    <link href="css/style.css" rel="stylesheet" />
    <script src="js/jquery.min.js"></script>
</head>
<body class="main">
    <div class="top">欢迎您，<asp:Label ID="lblTrueName" runat="server" /> | <a href="Utility/exitLogin.aspx" target="_top">退出登录</a></div>
    <iframe id="treeFrame" name="treeFrame" class="tree" src="Utility/Cover.aspx"></iframe>
    <div class="content">
        <div id="tabTitle" class="tab-title"></div>
        <iframe id="contentFrame" name="contentFrame" src="about:blank"></iframe>
    </div>
    <iframe id="linkFrame" name="linkFrame" style="display:none"></iframe>
    <script type="text/javascript">
        // 树中的栏目在隐藏框架中打开 linkWay，linkWay 调用此函数在内容区显示栏目页面
        function addTabLinkWay(title, url, icon, closable) {
            $('#tabTitle').text(title);
            $('#contentFrame').attr('src', url);
        }
    </script>
</body>
</html>
