<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Download.downInput" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>添加下载</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <div>当前位置：<asp:Label ID="lblNavigator" runat="server" /> &gt; 添加下载 | <a href="downList.aspx?ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>">返回列表</a></div>
    <form id="inputForm" onsubmit="return downAdd();">
        <input type="hidden" id="txtColumnCode" runat="server" />
        <input type="hidden" id="txtInfoRndCode" runat="server" />
        <table>
            <tr><td>标题</td><td><input type="text" name="txtTitle" size="60" />
                <select name="txtTitleColor"><option value="">默认颜色</option><option value="#FF0000">红色</option><option value="#0000FF">蓝色</option><option value="#008000">绿色</option></select></td></tr>
            <tr><td>副标题</td><td><input type="text" name="txtSubTitle" size="60" /></td></tr>
            <tr><td>关键字</td><td><input type="text" name="txtKeywords" size="60" /></td></tr>
            <tr><td>来源</td><td><input type="text" name="txtSource" /> 作者 <input type="text" name="txtAuthor" /></td></tr>
            <tr><td>下载地址</td><td><input type="text" name="txtPictureSavePath" size="60" /></td></tr>
            <tr><td>发布时间</td><td><input type="text" id="txtPublishTime" runat="server" /></td></tr>
            <tr><td>属性</td><td>语言 <select name="txtLanguage"><option value="CN">中文</option><option value="EN">英文</option></select>
                状态 <select name="txtState"><option value="1">已发布</option><option value="0">未发布</option></select></td></tr>
            <tr><td>说明</td><td><textarea name="txtSummary" rows="8" cols="80"></textarea></td></tr>
            <tr><td></td><td><input type="submit" value="保存" /> <span id="inputMessage" class="message"></span></td></tr>
        </table>
    </form>
    <script type="text/javascript">
        var inputMessages = { '1': '添加成功', '2': '该下载已存在', '0': '添加失败', noRight: '没有权限' };
        function downAdd() {
            if ($.trim($('input[name=txtTitle]').val()) == '') { $('#inputMessage').text('请输入标题'); return false; }
            $.post('DownInput.aspx?type=add&ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>&ColumnID=<%= nColumnID %>', $('#inputForm').serialize(), function (code) {
                $('#inputMessage').text(inputMessages[code] || code);
            }).fail(function () { $('#inputMessage').text('添加失败'); });
            return false;
        }
    </script>
</body>
</html>
