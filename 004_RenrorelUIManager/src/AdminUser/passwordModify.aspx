<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.AdminUser.passwordModify" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>密码修改</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <form id="passwordForm" onsubmit="return modifyPassword();">
        <table>
            <tr><td>原密码</td><td><input type="password" id="oldPassword" name="oldPassword" /></td></tr>
            <tr><td>新密码</td><td><input type="password" id="newPassword" name="newPassword" /></td></tr>
            <tr><td>确认新密码</td><td><input type="password" id="confirmPassword" /></td></tr>
            <tr><td></td><td><input type="submit" value="修改" /> <span id="message" class="message"></span></td></tr>
        </table>
    </form>
    <script type="text/javascript">
        var messages = { '1': '密码修改成功', '4': '原密码错误', '0': '密码修改失败', '9': '请输入原密码和新密码', noRight: '没有权限' };
        function modifyPassword() {
            if ($('#newPassword').val() != $('#confirmPassword').val()) { $('#message').text('两次输入的新密码不一致'); return false; }
            $.post('passwordModify.aspx?' + $.param({ ColumnCode: new URLSearchParams(location.search).get('ColumnCode') || '', type: 'modify' }), { oldPassword: $('#oldPassword').val(), newPassword: $('#newPassword').val() }, function (code) {
                $('#message').text(messages[code] || code);
                if (code == '1') $('#passwordForm')[0].reset();
            });
            return false;
        }
    </script>
</body>
</html>
