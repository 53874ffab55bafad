<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Customer.customerItemShow" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>客户信息</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <div><asp:Label ID="lblNavigator" runat="server" /></div>
    <form id="form1" runat="server">
        <h3><asp:Literal ID="txtTitle" runat="server" Mode="Encode" /></h3>
        <table class="list">
            <tr><th colspan="4">基本信息</th></tr>
            <tr><td>客户编号</td><td><asp:Literal ID="txtCustomerNumber" runat="server" Mode="Encode" /></td>
                <td>客户类型</td><td><asp:Literal ID="txtCustomerType" runat="server" Mode="Encode" /></td></tr>
            <tr><td>账号</td><td><asp:Literal ID="txtCustomerAccount" runat="server" Mode="Encode" /></td>
                <td>姓名/名称</td><td><asp:Literal ID="txtCustomerName" runat="server" Mode="Encode" /></td></tr>
            <tr><td>照片</td><td><asp:Label ID="txtCustomerPhoto" runat="server" /></td>
                <td>行业类别</td><td><asp:Literal ID="txtTradeClass" runat="server" Mode="Encode" /></td></tr>
            <tr><th colspan="4">个人信息</th></tr>
            <tr><td>性别</td><td><asp:Literal ID="txtPerSex" runat="server" Mode="Encode" /></td>
                <td>出生日期</td><td><asp:Literal ID="txtPerBirthday" runat="server" Mode="Encode" /></td></tr>
            <tr><td>身份证号</td><td><asp:Literal ID="txtPerIdentifyNumber" runat="server" Mode="Encode" /></td>
                <td>民族</td><td><asp:Literal ID="txtPerNation" runat="server" Mode="Encode" /></td></tr>
            <tr><td>政治面貌</td><td><asp:Literal ID="txtPerPoliticalStatus" runat="server" Mode="Encode" /></td>
                <td>婚姻状况</td><td><asp:Literal ID="txtPerMaritalStatus" runat="server" Mode="Encode" /></td></tr>
            <tr><td>户籍</td><td><asp:Literal ID="txtPerRegister" runat="server" Mode="Encode" /></td>
                <td>现居地</td><td><asp:Literal ID="txtPerRegisterNow" runat="server" Mode="Encode" /></td></tr>
            <tr><td>毕业院校</td><td><asp:Literal ID="txtPerUniversity" runat="server" Mode="Encode" /></td>
                <td>专业</td><td><asp:Literal ID="txtPerSpecialty" runat="server" Mode="Encode" /></td></tr>
            <tr><td>学历</td><td><asp:Literal ID="txtPerEducation" runat="server" Mode="Encode" /></td>
                <td>单位</td><td><asp:Literal ID="txtPerCompany" runat="server" Mode="Encode" /></td></tr>
            <tr><td>职务</td><td><asp:Literal ID="txtPerDuty" runat="server" Mode="Encode" /></td>
                <td>手机</td><td><asp:Literal ID="txtPerMobile" runat="server" Mode="Encode" /></td></tr>
            <tr><td>电话</td><td><asp:Literal ID="txtPerTel" runat="server" Mode="Encode" /></td>
                <td>邮箱</td><td><asp:Literal ID="txtPerEmail" runat="server" Mode="Encode" /></td></tr>
            <tr><td>即时通讯</td><td colspan="3"><asp:Literal ID="txtPerIm" runat="server" Mode="Encode" /></td></tr>
            <tr><th colspan="4">单位信息</th></tr>
            <tr><td>单位类型</td><td><asp:Literal ID="txtComType" runat="server" Mode="Encode" /></td>
                <td>注册日期</td><td><asp:Literal ID="txtComRegisterDate" runat="server" Mode="Encode" /></td></tr>
            <tr><td>注册资金</td><td><asp:Literal ID="txtComRegisterCapital" runat="server" Mode="Encode" /></td>
                <td>人数</td><td><asp:Literal ID="txtComPersons" runat="server" Mode="Encode" /></td></tr>
            <tr><td>法人</td><td><asp:Literal ID="txtComEntity" runat="server" Mode="Encode" /></td>
                <td>法人电话</td><td><asp:Literal ID="txtComEntityTel" runat="server" Mode="Encode" /></td></tr>
            <tr><td>法人邮箱</td><td><asp:Literal ID="txtComEntityEmail" runat="server" Mode="Encode" /></td>
                <td>联系人</td><td><asp:Literal ID="txtComContact" runat="server" Mode="Encode" /></td></tr>
            <tr><td>联系人电话</td><td><asp:Literal ID="txtComContactTel" runat="server" Mode="Encode" /></td>
                <td>联系人邮箱</td><td><asp:Literal ID="txtComContactEmail" runat="server" Mode="Encode" /></td></tr>
            <tr><td>单位电话</td><td><asp:Literal ID="txtComTel" runat="server" Mode="Encode" /></td>
                <td>传真</td><td><asp:Literal ID="txtComFax" runat="server" Mode="Encode" /></td></tr>
            <tr><td>网址</td><td><asp:Literal ID="txtComWeb" runat="server" Mode="Encode" /></td>
                <td>经营范围</td><td><asp:Literal ID="txtComBussinessScope" runat="server" Mode="Encode" /></td></tr>
            <tr><th colspan="4">其他</th></tr>
            <tr><td>地址</td><td><asp:Literal ID="txtAddress" runat="server" Mode="Encode" /></td>
                <td>邮编</td><td><asp:Literal ID="txtPost" runat="server" Mode="Encode" /></td></tr>
            <tr><td>简介</td><td colspan="3"><asp:Literal ID="txtBrief" runat="server" Mode="Encode" /></td></tr>
        </table>
        <a href="javascript:history.back();">返回</a>
    </form>
</body>
</html>
