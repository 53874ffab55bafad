<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Default" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>后台管理系统 - 登录</title>
    <link href="css/style.css" rel="stylesheet" />
    <script src="js/jquery.min.js"></script>
</head>
<body>
    <form id="loginForm" onsubmit="return login();">
        <h3>后台管理系统</h3>
        <table>
            <tr><td>用户名</td><td><input type="text" id="userName" name="userName" /></td></tr>
            <tr><td>密码</td><td><input type="password" id="password" name="password" /></td></tr>
            <tr><td>验证码</td><td><input type="text" id="validateCode" name="validateCode" size="6" />
                <img id="loginValidateImage" runat="server" src="Utility/validateCode.aspx" alt="验证码" title="看不清，换一张"
                    onclick="this.src='Utility/validateCode.aspx?t='+new Date().getTime();" />
                <small>登录错误三次后需填写</small></td></tr>
            <tr><td></td><td><label><input type="checkbox" id="isRemember" name="isRemember" value="1" /> 记住用户名</label></td></tr>
            <tr><td></td><td><input type="submit" value="登录" /> <span id="loginMessage" class="message"></span></td></tr>
        </table>
    </form>
    <script type="text/javascript">
        var loginMessages = { loginError: '用户名或密码错误', errorCode: '验证码错误', codeExpire: '验证码已过期，请刷新验证码', loginUnknown: '请输入用户名和密码' };
        function login() {
            $.post('Default.aspx', {
                type: 'login', userName: $('#userName').val(), password: $('#password').val(),
                validateCode: $('#validateCode').val(), isRemember: $('#isRemember').is(':checked') ? '1' : '0'
            }, function (code) {
                if (code == 'ok') { window.location.href = 'mainFrame.aspx'; return; }
                $('#loginMessage').text(loginMessages[code] || code);
                $('#loginValidateImage').click();
            });
            return false;
        }
    </script>
</body>
</html>
