<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.AdminUser.roleList" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>角色列表</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <form id="queryForm" onsubmit="return queryRole();">
        角色代码 <input type="text" id="qUserName" /> 角色名称 <input type="text" id="qTrueName" /> 机构 <input type="text" id="qOrganName" />
        <input type="submit" value="查询" />
    </form>
    <table class="list">
        <tr><th>角色代码</th><th>角色名称</th><th>机构</th><th>备注</th><th>排序</th><th>状态</th><th>操作</th></tr>
        <asp:Repeater ID="columnRepeater" runat="server">
            <ItemTemplate>
                <tr data-id="<%# Eval("UserID") %>" data-state="<%# Eval("State") %>" data-username="<%# HttpUtility.HtmlEncode(Eval("UserName")) %>" data-truename="<%# HttpUtility.HtmlEncode(Eval("TrueName")) %>"
                    data-organname="<%# HttpUtility.HtmlEncode(Eval("OrganName")) %>" data-organid="<%# Eval("OrganID") %>" data-remark="<%# HttpUtility.HtmlEncode(Eval("Remark")) %>" data-sort="<%# Eval("Sort") %>">
                    <td><%# HttpUtility.HtmlEncode(Eval("UserName")) %></td>
                    <td><%# HttpUtility.HtmlEncode(Eval("TrueName")) %></td>
                    <td><%# HttpUtility.HtmlEncode(Eval("OrganName")) %></td>
                    <td><%# HttpUtility.HtmlEncode(Eval("Remark")) %></td>
                    <td><%# Eval("Sort") %></td>
                    <td><%# Eval("State").ToString() == "1" ? "启用" : "停用" %></td>
                    <td>
                        <a href="#" onclick="return rights(this);">权限</a>
                        <a href="#" onclick="return editRole(this);">修改</a>
                        <a href="#" onclick="return forbidRole(this);"><%# Eval("State").ToString() == "1" ? "停用" : "启用" %></a>
                        <a href="#" onclick="return deleteRole(this);">删除</a>
                    </td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
        <asp:Label ID="tbodyDiv" runat="server" />
    </table>
    <asp:Label ID="LblPageNavigator" runat="server" />
    <form id="editForm" onsubmit="return false;">
        <input type="hidden" name="txtUserID" />
        <table>
            <tr><td>角色代码</td><td><input type="text" name="txtUserName" /></td><td>角色名称</td><td><input type="text" name="txtTrueName" /></td></tr>
            <tr><td>机构</td><td><input type="text" name="txtOrganName" /></td><td>机构ID</td><td><input type="text" name="txtOrganID" /></td></tr>
            <tr><td>备注</td><td><input type="text" name="txtRemark" /></td><td>排序</td><td><input type="text" name="txtSort" /></td></tr>
            <tr><td>密码</td><td><input type="password" name="txtPassword" placeholder="修改时留空不变" /></td><td></td><td></td></tr>
        </table>
        <input type="button" value="新增" onclick="saveRole('add');" />
        <input type="button" value="保存修改" onclick="saveRole('modify');" />
        <input type="reset" value="清空" />
        <span id="message" class="message"></span>
    </form>
    <script type="text/javascript">
        var query = new URLSearchParams(location.search);
        var columnCode = query.get('ColumnCode') || '';
        $('#qUserName').val(query.get('txtUserName') || '');
        $('#qTrueName').val(query.get('txtTrueName') || '');
        $('#qOrganName').val(query.get('txtOrganName') || '');
        var messages = { add: { '1': '新增成功', '2': '角色代码已存在', '0': '新增失败' }, modify: { '1': '修改成功', '0': '修改失败' },
            forbid: { '1': '操作成功', '0': '操作失败' }, 'delete': { '1': '删除成功', '0': '删除失败' } };
        function queryRole() {
            location.href = 'roleList.aspx?' + $.param({ ColumnCode: columnCode, type: 'query', txtUserName: $('#qUserName').val(), txtTrueName: $('#qTrueName').val(), txtOrganName: $('#qOrganName').val() });
            return false;
        }
        function send(type, data) {
            $.post('roleList.aspx?' + $.param({ ColumnCode: columnCode, type: type }), data, function (code) {
                if (code == '1') { location.reload(); return; }
                $('#message').text(code == 'noRight' ? '没有权限' : (messages[type][code] || code));
            });
        }
        function field(name) { return $('#editForm [name=' + name + ']'); }
        function saveRole(type) {
            if (type == 'modify' && field('txtUserID').val() == '') { $('#message').text('请先在列表中选择要修改的角色'); return; }
            if (field('txtUserName').val() == '' || field('txtTrueName').val() == '') { $('#message').text('请输入角色代码和角色名称'); return; }
            send(type, $('#editForm').serialize());
        }
        function editRole(a) {
            var row = $(a).closest('tr');
            field('txtUserID').val(row.data('id'));
            field('txtUserName').val(row.attr('data-username'));
            field('txtTrueName').val(row.attr('data-truename'));
            field('txtOrganName').val(row.attr('data-organname'));
            field('txtOrganID').val(row.data('organid'));
            field('txtRemark').val(row.attr('data-remark'));
            field('txtSort').val(row.data('sort'));
            field('txtPassword').val('');
            return false;
        }
        function forbidRole(a) {
            var row = $(a).closest('tr');
            send('forbid', { txtUserID: row.data('id'), txtTrueName: row.attr('data-truename'), txtState: row.data('state') });
            return false;
        }
        function deleteRole(a) {
            var row = $(a).closest('tr');
            if (confirm('删除角色 ' + row.attr('data-truename') + '？')) send('delete', { txtUserID: row.data('id'), txtUserName: row.attr('data-username') });
            return false;
        }
        function rights(a) {
            window.parent.location.href = 'roleFrame.aspx?' + $.param({ ColumnCode: columnCode, UserID: $(a).closest('tr').data('id') });
            return false;
        }
    </script>
</body>
</html>
