<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Customer.customerInput" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>添加客户</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <div><asp:Label ID="lblNavigator" runat="server" /></div>
    <form id="customerForm" onsubmit="return customerAdd();">
        <input type="hidden" id="txtColumnCode" runat="server" />
        <input type="hidden" id="txtOrganClass" runat="server" />
        <input type="hidden" id="txtDistrict" runat="server" />
        <table class="list">
            <tr><th colspan="4">基本信息</th></tr>
            <tr><td>客户编号</td><td><input type="text" id="txtCustomerNumber" runat="server" /></td>
                <td>客户类型</td><td><select id="txtCustomerType" runat="server"></select></td></tr>
            <tr><td>账号</td><td><input type="text" id="txtCustomerAccount" runat="server" /> <small>不填则同编号</small></td>
                <td>密码</td><td><input type="password" id="txtPassword" runat="server" /> <small>不填则为 0000</small></td></tr>
            <tr><td>姓名/名称</td><td><input type="text" id="txtCustomerName" runat="server" /></td>
                <td>照片</td><td><input type="text" id="txtCustomerPhoto" runat="server" /></td></tr>
            <tr><td>行业类别</td><td><input type="text" id="txtTradeClassName" runat="server" readonly="readonly" /><input type="hidden" id="txtTradeClass" runat="server" />
                    <input type="button" value="选择" onclick="openDic('txtTradeClass', 'D3', 1);" /></td>
                <td>科技类别</td><td><input type="text" name="txtScienceClass" /></td></tr>
            <tr><td>用户组</td><td><input type="text" name="txtUserGroup" /></td>
                <td>激活码</td><td><input type="text" name="txtAccessSign" /></td></tr>
            <tr><th colspan="4">个人信息</th></tr>
            <tr><td>性别</td><td><label><input type="radio" name="txtPerSex" value="男" checked="checked" />男</label>
                    <label><input type="radio" name="txtPerSex" value="女" />女</label> <label><input type="radio" name="txtPerSex" value="保密" />保密</label></td>
                <td>出生日期</td><td><input type="text" id="txtPerBirthday" runat="server" /></td></tr>
            <tr><td>身份证号</td><td><input type="text" id="txtPerIdentifyNumber" runat="server" /></td>
                <td>民族</td><td><input type="text" id="txtPerNation" runat="server" /></td></tr>
            <tr><td>政治面貌</td><td><input type="text" id="txtPerPoliticalStatus" runat="server" /></td>
                <td>婚姻状况</td><td><input type="text" id="txtPerMaritalStatus" runat="server" /></td></tr>
            <tr><td>户籍</td><td><input type="text" id="txtPerRegisterName" runat="server" readonly="readonly" /><input type="hidden" id="txtPerRegister" runat="server" />
                    <input type="button" value="选择" onclick="openDic('txtPerRegister', 'D2', 2);" /></td>
                <td>现居地</td><td><input type="text" id="txtPerRegisterNowName" runat="server" readonly="readonly" /><input type="hidden" id="txtPerRegisterNow" runat="server" />
                    <input type="button" value="选择" onclick="openDic('txtPerRegisterNow', 'D2', 2);" /></td></tr>
            <tr><td>毕业院校</td><td><input type="text" id="txtPerUniversity" runat="server" /></td>
                <td>专业</td><td><input type="text" id="txtPerSpecialty" runat="server" /></td></tr>
            <tr><td>学历</td><td><input type="text" id="txtPerEducation" runat="server" /></td>
                <td>职称</td><td><input type="text" name="txtPerProfessional" /></td></tr>
            <tr><td>单位</td><td><input type="text" id="txtPerCompany" runat="server" /></td>
                <td>职务</td><td><input type="text" id="txtPerDuty" runat="server" /></td></tr>
            <tr><td>手机</td><td><input type="text" id="txtPerMobile" runat="server" /></td>
                <td>电话</td><td><input type="text" id="txtPerTel" runat="server" /></td></tr>
            <tr><td>邮箱</td><td><input type="text" id="txtPerEmail" runat="server" /></td>
                <td>即时通讯</td><td><input type="text" id="txtPerIm" runat="server" /></td></tr>
            <tr><th colspan="4">单位信息</th></tr>
            <tr><td>单位类型</td><td><input type="text" id="txtComType" runat="server" /></td>
                <td>注册日期</td><td><input type="text" id="txtComRegisterDate" runat="server" /></td></tr>
            <tr><td>注册资金</td><td><input type="text" id="txtComRegisterCapital" runat="server" /></td>
                <td>人数</td><td><input type="text" id="txtComPersons" runat="server" /></td></tr>
            <tr><td>法人</td><td><input type="text" id="txtComEntity" runat="server" /></td>
                <td>法人职务</td><td><input type="text" id="txtComEntityDuty" runat="server" /></td></tr>
            <tr><td>法人电话</td><td><input type="text" id="txtComEntityTel" runat="server" /></td>
                <td>法人邮箱</td><td><input type="text" id="txtComEntityEmail" runat="server" /></td></tr>
            <tr><td>联系人</td><td><input type="text" id="txtComContact" runat="server" /></td>
                <td>联系人职务</td><td><input type="text" id="txtComContactDuty" runat="server" /></td></tr>
            <tr><td>联系人电话</td><td><input type="text" id="txtComContactTel" runat="server" /></td>
                <td>联系人邮箱</td><td><input type="text" id="txtComContactEmail" runat="server" /></td></tr>
            <tr><td>单位电话</td><td><input type="text" id="txtComTel" runat="server" /></td>
                <td>传真</td><td><input type="text" id="txtComFax" runat="server" /></td></tr>
            <tr><td>网址</td><td><input type="text" id="txtComWeb" runat="server" /></td>
                <td>经营范围</td><td><input type="text" id="txtComBussinessScope" runat="server" /></td></tr>
            <tr><th colspan="4">其他</th></tr>
            <tr><td>地址</td><td><input type="text" id="txtAddress" runat="server" /></td>
                <td>邮编</td><td><input type="text" id="txtPost" runat="server" /></td></tr>
            <tr><td>简介</td><td colspan="3"><textarea name="txtBrief" rows="4" cols="60"></textarea></td></tr>
            <tr><td>备注</td><td colspan="3"><input type="text" name="txtRemark" size="60" /></td></tr>
            <tr><td></td><td colspan="3"><input type="submit" value="添加" /> <a href="CustomerList.aspx?CustomerType=<%: HttpUtility.UrlEncode(nCustomerType == "" ? "All" : nCustomerType) %>&amp;ColumnCode=<%: HttpUtility.UrlEncode(nColumnCode) %>">返回列表</a>
                <span id="message" class="message"></span></td></tr>
        </table>
    </form>
    <script type="text/javascript">
        var addMessages = { '1': '添加成功', '2': '客户编号或账号已存在', '0': '添加失败', noRight: '没有权限' };
        function openDic(objID, dicCode, layers) {
            window.open('../Dictionary/dictionarySelect.aspx?DicCode=' + dicCode + '&DicLayers=' + layers + '&ReturnObjID=' + objID, 'dicSelect', 'width=520,height=400');
        }
        function customerAdd() {
            $.post('customerInput.aspx?type=add&ColumnCode=' + encodeURIComponent($('#txtColumnCode').val()) + '&ColumnID=<%= nColumnID %>',
                $('#customerForm').serialize(), function (code) {
                    if (code == '1') { alert(addMessages[code]); window.location.href = $('#message').prev('a').attr('href'); return; }
                    $('#message').text(addMessages[code] || code);
                });
            return false;
        }
    </script>
</body>
</html>
