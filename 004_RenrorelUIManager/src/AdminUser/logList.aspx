<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.AdminUser.logList" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>日志管理</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <div><asp:Label ID="lblNavigator" runat="server" /></div>
    <form id="queryForm" onsubmit="return queryLog();">
        用户名 <input type="text" id="txtUserName" /> 关键字 <input type="text" id="txtKeywords" />
        <input type="submit" value="查询" />
    </form>
    <form id="listForm">
        <table class="list">
            <tr><th><input type="checkbox" id="checkAll" onclick="$('.rowCheck').prop('checked', this.checked);" /></th><th>用户</th><th>标题</th><th>内容</th><th>时间</th><th>状态</th></tr>
            <asp:Repeater ID="columnRepeater" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><input type="checkbox" class="rowCheck" name="check<%# Container.ItemIndex %>" value="1" /><input type="hidden" name="LogID<%# Container.ItemIndex %>" value="<%# Eval("LogID") %>" /></td>
                        <td><%# HttpUtility.HtmlEncode(Eval("LogUserName")) %></td>
                        <td><%# HttpUtility.HtmlEncode(Eval("LogTitle")) %></td>
                        <td><%# HttpUtility.HtmlEncode(Eval("LogInfo")) %></td>
                        <td><%# Eval("LogAddTime") %></td>
                        <td><%# Eval("State").ToString() == "1" ? "锁定" : "正常" %></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
            <asp:Label ID="tbodyDiv" runat="server" />
        </table>
    </form>
    <div>
        <input type="button" value="锁定" onclick="logAction('forbid');" />
        <input type="button" value="解锁" onclick="logAction('unforbid');" />
        <input type="button" value="删除" onclick="logAction('delete');" />
        <input type="button" value="清空日志" onclick="logAction('alldelete');" />
        <span id="message" class="message"></span>
    </div>
    <asp:Label ID="LblPageNavigator" runat="server" />
    <script type="text/javascript">
        var query = new URLSearchParams(location.search);
        $('#txtUserName').val(query.get('txtUserName') || '');
        $('#txtKeywords').val(query.get('txtKeywords') || '');
        function queryLog() {
            location.href = 'logList.aspx?' + $.param({ ColumnCode: query.get('ColumnCode') || '', type: 'query', txtUserName: $('#txtUserName').val(), txtKeywords: $('#txtKeywords').val() });
            return false;
        }
        var messages = { '1': '操作成功', '0': '操作失败', noRight: '没有权限' };
        function logAction(type) {
            if (type != 'alldelete' && $('.rowCheck:checked').length == 0) { $('#message').text('请选择日志'); return; }
            if ((type == 'delete' || type == 'alldelete') && !confirm(type == 'delete' ? '删除选中的日志（锁定的日志不会删除）？' : '清空全部日志（锁定的日志不会删除）？')) return;
            var url = 'logList.aspx?' + $.param({ ColumnCode: query.get('ColumnCode') || '', RowNumPerPage: '<%= nRowNumPerPage %>', type: type });
            $.post(url, $('#listForm').serialize(), function (code) {
                if (code == '1') { location.reload(); return; }
                $('#message').text(messages[code] || code);
            });
        }
    </script>
</body>
</html>
