<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Dictionary.dictionaryList" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>基础字典</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <div>当前位置：<asp:Label ID="lblNavigator" runat="server" /></div>
    <div>上级字典：<a href="dictionaryList.aspx?ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>">顶级</a> <asp:Label ID="lblDicPath" runat="server" />
        <% if (nDicParentID != 0) { %>| <a href="dictionaryList.aspx?ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>&amp;DicParentID=<%= nDicGrandParentID %>">返回上级</a><% } %></div>
    <form method="get" action="dictionaryList.aspx">
        <input type="hidden" name="type" value="query" />
        <input type="hidden" name="ColumnCode" value="<%= HttpUtility.HtmlAttributeEncode(nColumnCode) %>" />
        字典名称或代码 <input type="text" name="txtKeywords" value="<%= HttpUtility.HtmlAttributeEncode(Request.QueryString["txtKeywords"]) %>" />
        <input type="submit" value="查询" />
    </form>
    <form id="addForm" onsubmit="return false;">
        新增字典：名称 <input type="text" name="txtDicName" /> 代码 <input type="text" name="txtDicCode" value="<%= HttpUtility.HtmlAttributeEncode(nAddCode) %>" />
        排序 <input type="text" name="txtDicSort" value="0" size="4" />
        <input type="button" value="新增" onclick="dicAdd();" />
    </form>
    <form id="listForm" onsubmit="return false;">
        <table class="list">
            <tr><th><input type="checkbox" onclick="$('#listForm input[name^=check]').prop('checked', this.checked);" /></th>
                <th>名称</th><th>代码</th><th>类型</th><th>父字典ID</th><th>参数</th><th>默认值</th><th>分组</th><th>排序</th><th>系统</th><th>下级</th></tr>
            <asp:Label ID="tbodyDiv" runat="server" />
            <asp:Repeater ID="columnRepeater" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><input type="checkbox" name="check<%# Container.ItemIndex %>" value="1" />
                            <input type="hidden" name="DicID<%# Container.ItemIndex %>" value="<%# Eval("DicID") %>" />
                            <input type="hidden" name="CurrentDicParentID<%# Container.ItemIndex %>" value="<%# Eval("DicParentID") %>" /></td>
                        <td><input type="text" name="DicName<%# Container.ItemIndex %>" value="<%# HttpUtility.HtmlAttributeEncode(Eval("DicName").ToString()) %>" /></td>
                        <td><input type="text" name="DicCode<%# Container.ItemIndex %>" value="<%# HttpUtility.HtmlAttributeEncode(Eval("DicCode").ToString()) %>" size="8" /></td>
                        <td><input type="text" name="DicType<%# Container.ItemIndex %>" value="<%# HttpUtility.HtmlAttributeEncode(Eval("DicType").ToString()) %>" size="4" /></td>
                        <td><input type="text" name="DicParentID<%# Container.ItemIndex %>" value="<%# Eval("DicParentID") %>" size="4" /></td>
                        <td><input type="text" name="DicParameter<%# Container.ItemIndex %>" value="<%# HttpUtility.HtmlAttributeEncode(Eval("DicParameter").ToString()) %>" size="12" /></td>
                        <td><input type="text" name="DefaultValue<%# Container.ItemIndex %>" value="<%# HttpUtility.HtmlAttributeEncode(Eval("DefaultValue").ToString()) %>" size="6" /></td>
                        <td><input type="text" name="DicGroup<%# Container.ItemIndex %>" value="<%# HttpUtility.HtmlAttributeEncode(Eval("DicGroup").ToString()) %>" size="4" /></td>
                        <td><input type="text" name="DicSort<%# Container.ItemIndex %>" value="<%# Eval("DicSort") %>" size="4" /></td>
                        <td><%# Eval("SysSign").ToString() == "1" ? "是" : "" %></td>
                        <td><a href="dictionaryList.aspx?ColumnCode=<%# HttpUtility.UrlEncode(nColumnCode) %>&amp;DicParentID=<%# Eval("DicID") %>">下级(<%# Eval("SubDicNum") %>)</a></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <input type="button" value="保存选中" onclick="listAction('modify', '');" />
        <input type="button" value="删除选中" onclick="listAction('delete', '确定删除选中的字典及其下级字典？（系统字典不删除）');" />
        <span id="listMessage" class="message"></span>
    </form>
    <asp:Label ID="LblPageNavigator" runat="server" />
    <script type="text/javascript">
        var listMessages = { '0': '操作失败', '2': '字典代码已存在', '9': '字典不存在', noRight: '没有权限' };
        var actionUrl = 'dictionaryList.aspx?ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>&DicParentID=<%= nDicParentID %>&RowNumPerPage=<%= nRowNumPerPage %>&type=';
        function answer(code) {
            if (code == '1') { location.reload(); return; }
            $('#listMessage').text(listMessages[code] || code);
        }
        function dicAdd() {
            if ($('#addForm [name=txtDicName]').val() == '' || $('#addForm [name=txtDicCode]').val() == '') { $('#listMessage').text('请输入字典名称和代码'); return; }
            $.post(actionUrl + 'add', $('#addForm').serialize(), answer);
        }
        function listAction(type, question) {
            if ($('#listForm input[name^=check]:checked').length == 0) { $('#listMessage').text('请选择记录'); return; }
            if (question && !confirm(question)) return;
            $.post(actionUrl + type, $('#listForm').serialize(), answer);
        }
    </script>
</body>
</html>
