<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Download.downModify" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>修改下载</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <div>当前位置：<asp:Label ID="lblNavigator" runat="server" /> &gt; 修改下载 | <a href="downList.aspx?ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>">返回列表</a></div>
    <form id="modifyForm" onsubmit="return downModify();">
        <input type="hidden" id="txtInfoID" runat="server" />
        <input type="hidden" id="txtColumnCode" runat="server" />
        <input type="hidden" id="txtInfoRndCode" runat="server" />
        <table>
            <tr><td>标题</td><td><input type="text" id="txtTitle" runat="server" size="60" />
                <select id="txtTitleColor" runat="server"><option value="">默认颜色</option><option value="#FF0000">红色</option><option value="#0000FF">蓝色</option><option value="#008000">绿色</option></select></td></tr>
            <tr><td>副标题</td><td><input type="text" id="txtSubTitle" runat="server" size="60" /></td></tr>
            <tr><td>关键字</td><td><input type="text" id="txtKeywords" runat="server" size="60" /></td></tr>
            <tr><td>来源</td><td><input type="text" id="txtSource" runat="server" /></td></tr>
            <tr><td>下载地址</td><td><input type="text" id="txtPictureSavePath" runat="server" size="60" /></td></tr>
            <tr><td>发布时间</td><td><input type="text" id="txtPublishTime" runat="server" /></td></tr>
            <tr><td>语言</td><td><select id="txtLanguage" runat="server"><option value="CN">中文</option><option value="EN">英文</option></select></td></tr>
            <tr><td>说明</td><td><textarea id="txtSummary" runat="server" rows="8" cols="80"></textarea></td></tr>
            <tr><td></td><td><input type="submit" value="保存" /> <span id="modifyMessage" class="message"></span></td></tr>
        </table>
    </form>
    <script type="text/javascript">
        var modifyMessages = { '1': '修改成功', '0': '修改失败', noRight: '没有权限' };
        function downModify() {
            $.post('downModify.aspx?type=modify&ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>&ColumnID=<%= nColumnID %>&InfoID=' + $('#txtInfoID').val(), $('#modifyForm').serialize(), function (code) {
                $('#modifyMessage').text(modifyMessages[code] || code);
            }).fail(function () { $('#modifyMessage').text('修改失败'); });
            return false;
        }
    </script>
</body>
</html>
