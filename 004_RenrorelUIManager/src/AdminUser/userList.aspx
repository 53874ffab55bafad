<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.AdminUser.userList" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>用户列表</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <form id="queryForm" onsubmit="return queryUser();">
        用户名 <input type="text" id="qUserName" /> 姓名 <input type="text" id="qTrueName" /> 机构 <input type="text" id="qOrganName" />
        <input type="submit" value="查询" />
    </form>
    <table class="list">
        <tr><th>用户名</th><th>姓名</th><th>角色</th><th>机构</th><th>排序</th><th>状态</th><th>操作</th></tr>
        <asp:Repeater ID="columnRepeater" runat="server">
            <ItemTemplate>
                <tr data-id="<%# Eval("UserID") %>" data-state="<%# Eval("State") %>" data-username="<%# HttpUtility.HtmlEncode(Eval("UserName")) %>" data-truename="<%# HttpUtility.HtmlEncode(Eval("TrueName")) %>" data-groupid="<%# HttpUtility.HtmlEncode(Eval("GroupID")) %>"
                    data-organname="<%# HttpUtility.HtmlEncode(Eval("OrganName")) %>" data-organid="<%# Eval("OrganID") %>" data-remark="<%# HttpUtility.HtmlEncode(Eval("Remark")) %>" data-sort="<%# Eval("Sort") %>">
                    <td><%# HttpUtility.HtmlEncode(Eval("UserName")) %></td>
                    <td><%# HttpUtility.HtmlEncode(Eval("TrueName")) %></td>
                    <td><%# HttpUtility.HtmlEncode(GetGroupName(Eval("GroupID").ToString())) %></td>
                    <td><%# HttpUtility.HtmlEncode(Eval("OrganName")) %></td>
                    <td><%# Eval("Sort") %></td>
                    <td><%# Eval("State").ToString() == "0" ? "停用" : "启用" %></td>
                    <td>
                        <input type="button" value="修改" onclick="editUser(this);" <%# RightButtonTest("", "m") %> />
                        <input type="button" value="<%# Eval("State").ToString() == "0" ? "启用" : "停用" %>" onclick="forbidUser(this);" <%# RightButtonTest("", "m") %> />
                        <input type="button" value="删除" onclick="deleteUser(this);" <%# RightButtonTest("", "d") %> />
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
            <tr><td>用户名</td><td><input type="text" name="txtUserName" /></td><td>姓名</td><td><input type="text" name="txtTrueName" /></td></tr>
            <tr><td>密码</td><td><input type="password" name="txtPassword" placeholder="修改时留空不变" /></td><td>角色</td><td><select id="txtGroupID" runat="server"></select></td></tr>
            <tr><td>机构</td><td><input type="text" name="txtOrganName" /></td><td>机构ID</td><td><input type="text" name="txtOrganID" /></td></tr>
            <tr><td>备注</td><td><input type="text" name="txtRemark" /></td><td>排序</td><td><input type="text" name="txtSort" /></td></tr>
        </table>
        <input type="button" value="新增" onclick="saveUser('add');" <%= RightButtonTest("", "w") %> />
        <input type="button" value="保存修改" onclick="saveUser('modify');" <%= RightButtonTest("", "m") %> />
        <input type="reset" value="清空" />
        <span id="message" class="message"></span>
    </form>
    <script type="text/javascript">
        var query = new URLSearchParams(location.search);
        var columnCode = query.get('ColumnCode') || '';
        $('#qUserName').val(query.get('txtUserName') || '');
        $('#qTrueName').val(query.get('txtTrueName') || '');
        $('#qOrganName').val(query.get('txtOrganName') || '');
        var messages = { add: { '1': '新增成功', '2': '用户名已存在', '0': '新增失败' }, modify: { '1': '修改成功', '0': '修改失败（用户名已存在，或不是系统管理员）' },
            forbid: { '1': '操作成功', '0': '操作失败' }, 'delete': { '1': '删除成功', '0': '删除失败' } };
        function queryUser() {
            location.href = 'userList.aspx?' + $.param({ ColumnCode: columnCode, type: 'query', txtUserName: $('#qUserName').val(), txtTrueName: $('#qTrueName').val(), txtOrganName: $('#qOrganName').val() });
            return false;
        }
        function send(type, data) {
            $.post('userList.aspx?' + $.param({ ColumnCode: columnCode, type: type }), data, function (code) {
                if (code == '1') { location.reload(); return; }
                $('#message').text(code == 'noRight' ? '没有权限' : (messages[type][code] || code));
            });
        }
        function field(name) { return $('#editForm [name=' + name + ']'); }
        function saveUser(type) {
            if (type == 'modify' && field('txtUserID').val() == '') { $('#message').text('请先在列表中选择要修改的用户'); return; }
            if (field('txtUserName').val() == '' || field('txtTrueName').val() == '') { $('#message').text('请输入用户名和姓名'); return; }
            if (type == 'add' && $.trim(field('txtPassword').val()) == '') { $('#message').text('请输入密码'); return; }
            send(type, $('#editForm').serialize());
        }
        function editUser(b) {
            var row = $(b).closest('tr');
            field('txtUserID').val(row.data('id'));
            field('txtUserName').val(row.attr('data-username'));
            field('txtTrueName').val(row.attr('data-truename'));
            field('txtGroupID').val(row.attr('data-groupid'));
            field('txtOrganName').val(row.attr('data-organname'));
            field('txtOrganID').val(row.data('organid'));
            field('txtRemark').val(row.attr('data-remark'));
            field('txtSort').val(row.data('sort'));
            field('txtPassword').val('');
        }
        function forbidUser(b) {
            var row = $(b).closest('tr');
            send('forbid', { txtUserID: row.data('id'), txtTrueName: row.attr('data-truename'), txtState: row.data('state') });
        }
        function deleteUser(b) {
            var row = $(b).closest('tr');
            if (confirm('删除用户 ' + row.attr('data-truename') + '？')) send('delete', { txtUserID: row.data('id'), txtUserName: row.attr('data-username') });
        }
    </script>
</body>
</html>
