<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Info.infoList" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>信息管理</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <div>当前位置：<asp:Label ID="lblNavigator" runat="server" /></div>
    <form method="get" action="infoList.aspx">
        <input type="hidden" name="type" value="query" />
        <input type="hidden" name="ColumnCode" value="<%= HttpUtility.HtmlAttributeEncode(nColumnCode) %>" />
        录入人 <input type="text" name="txtInputBy" value="<%= HttpUtility.HtmlAttributeEncode(Request.QueryString["txtInputBy"]) %>" />
        关键字 <input type="text" name="txtKeywords" value="<%= HttpUtility.HtmlAttributeEncode(Request.QueryString["txtKeywords"]) %>" />
        <input type="submit" value="查询" />
        <a href="infoList.aspx?ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>">全部</a>
        <a href="infoInput.aspx?ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>&amp;ColumnID=<%= nColumnID %>">添加信息</a>
    </form>
    <form id="listForm" onsubmit="return false;">
        <table class="list">
            <tr><th><input type="checkbox" onclick="$('#listForm input[name^=check]').prop('checked', this.checked);" /></th>
                <th>标题</th><th>录入人</th><th>录入时间</th><th>点击数</th><th>排序</th><th>推荐</th><th>状态</th><th>操作</th></tr>
            <asp:Label ID="tbodyDiv" runat="server" />
            <asp:Repeater ID="columnRepeater" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><input type="checkbox" name="check<%# Container.ItemIndex %>" value="1" />
                            <input type="hidden" name="InfoID<%# Container.ItemIndex %>" value="<%# Eval("InfoID") %>" />
                            <input type="hidden" name="Title<%# Container.ItemIndex %>" value="<%# HttpUtility.HtmlAttributeEncode(Eval("Title").ToString()) %>" />
                            <input type="hidden" name="CharacterCode<%# Container.ItemIndex %>" value="<%# HttpUtility.HtmlAttributeEncode(Eval("CharacterCode").ToString()) %>" /></td>
                        <td><a href="infoItemShow.aspx?ColumnCode=<%# HttpUtility.UrlEncode(nColumnCode) %>&amp;InfoID=<%# Eval("InfoID") %>"><%# HttpUtility.HtmlEncode(Eval("Title").ToString()) %></a></td>
                        <td><%# HttpUtility.HtmlEncode(Eval("InputBy").ToString()) %></td>
                        <td><%# Eval("AddTime") %></td>
                        <td><input type="text" name="Clicks<%# Container.ItemIndex %>" value="<%# Eval("Clicks") %>" size="5" /></td>
                        <td><input type="text" name="InfoSort<%# Container.ItemIndex %>" value="<%# Eval("InfoSort") %>" size="5" /></td>
                        <td><select name="Commend<%# Container.ItemIndex %>"><option value="0">否</option><option value="1" <%# Eval("Commend").ToString() == "1" ? "selected" : "" %>>是</option></select></td>
                        <td><select name="State<%# Container.ItemIndex %>"><option value="1">已发布</option><option value="0" <%# Eval("State").ToString() == "1" ? "" : "selected" %>>未发布</option></select></td>
                        <td><a href="InfoModify.aspx?ColumnCode=<%# HttpUtility.UrlEncode(nColumnCode) %>&amp;ColumnID=<%# nColumnID %>&amp;InfoID=<%# Eval("InfoID") %>">修改</a></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <input type="button" value="保存选中" onclick="listAction('modify', '');" />
        <input type="button" value="删除选中" onclick="listAction('delete', '确定删除选中的信息？');" />
        <span id="listMessage" class="message"></span>
    </form>
    <asp:Label ID="LblPageNavigator" runat="server" />
    <script type="text/javascript">
        var listMessages = { '0': '操作失败', noRight: '没有权限' };
        function listAction(type, question) {
            if ($('#listForm input[name^=check]:checked').length == 0) { $('#listMessage').text('请选择记录'); return; }
            if (question && !confirm(question)) return;
            $.post('infoList.aspx?type=' + type + '&ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>&RowNumPerPage=<%= nRowNumPerPage %>', $('#listForm').serialize(), function (code) {
                if (code == '1') { location.reload(); return; }
                $('#listMessage').text(listMessages[code] || code);
            });
        }
    </script>
</body>
</html>
