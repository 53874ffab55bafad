<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Info.infoInput" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>添加信息</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <div>当前位置：<asp:Label ID="lblNavigator" runat="server" /> &gt; 添加信息 | <a href="infoList.aspx?ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>">返回列表</a></div>
    <form id="inputForm" onsubmit="return infoAdd();">
        <input type="hidden" id="txtColumnCode" runat="server" />
        <input type="hidden" id="txtInfoRndCode" runat="server" />
        <table>
            <tr><td>标题</td><td><input type="text" name="txtTitle" size="60" />
                <select name="txtTitleColor"><option value="">默认颜色</option><option value="#FF0000">红色</option><option value="#0000FF">蓝色</option><option value="#008000">绿色</option></select></td></tr>
            <tr><td>副标题</td><td><input type="text" name="txtSubTitle" size="60" /></td></tr>
            <tr><td>关键字</td><td><input type="text" name="txtKeywords" size="60" /></td></tr>
            <tr><td>摘要</td><td><textarea name="txtSummary" rows="3" cols="60"></textarea></td></tr>
            <tr><td>来源</td><td><input type="text" name="txtSource" /> 作者 <input type="text" name="txtAuthor" /></td></tr>
            <tr><td>图片路径</td><td><input type="text" name="txtPictureSavePath" size="60" /></td></tr>
            <tr><td>发布时间</td><td><input type="text" id="txtPublishTime" runat="server" /></td></tr>
            <tr><td>属性</td><td><label><input type="checkbox" name="txtIsPictureNews" value="1" /> 图片新闻</label>
                <label><input type="checkbox" name="txtIsComment" value="1" /> 允许评论</label>
                语言 <select name="txtLanguage"><option value="CN">中文</option><option value="EN">英文</option></select></td></tr>
            <tr><td>内容</td><td><textarea name="txtInfoContent" rows="15" cols="80"></textarea></td></tr>
            <tr><td></td><td><input type="submit" value="保存" /> <span id="inputMessage" class="message"></span></td></tr>
        </table>
    </form>
    <script type="text/javascript">
        var inputMessages = { '1': '添加成功', '2': '该信息已存在', '0': '添加失败', noRight: '没有权限' };
        function infoAdd() {
            if ($.trim($('input[name=txtTitle]').val()) == '') { $('#inputMessage').text('请输入标题'); return false; }
            $.post('infoInput.aspx?type=add&ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>&ColumnID=<%= nColumnID %>', $('#inputForm').serialize(), function (code) {
                $('#inputMessage').text(inputMessages[code] || code);
            }).fail(function () { $('#inputMessage').text('添加失败'); });
            return false;
        }
    </script>
</body>
</html>
