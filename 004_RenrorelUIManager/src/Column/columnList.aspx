<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Column.columnList" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>栏目管理</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <div>当前位置：<asp:Label ID="lblNavigator" runat="server" /></div>
    <div>上级栏目：<a href="columnList.aspx?ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>">顶级</a> <asp:Label ID="lblColumnPath" runat="server" />
        <% if (nColumnParentID != 0) { %>| <a href="columnList.aspx?ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>&amp;ColumnParentID=<%= nColumnGrandParentID %>">返回上级</a><% } %></div>
    <form method="get" action="columnList.aspx">
        <input type="hidden" name="type" value="query" />
        <input type="hidden" name="ColumnCode" value="<%= HttpUtility.HtmlAttributeEncode(nColumnCode) %>" />
        栏目名称或代码 <input type="text" name="txtKeywords" value="<%= HttpUtility.HtmlAttributeEncode(Request.QueryString["txtKeywords"]) %>" />
        <input type="submit" value="查询" />
    </form>
    <form id="addForm" onsubmit="return false;">
        新增栏目：名称 <input type="text" name="txtColumnName" /> 代码 <input type="text" name="txtColumnCode" value="<%= HttpUtility.HtmlAttributeEncode(nAddCode) %>" />
        管理地址 <input type="text" name="txtAdminUrl" size="40" />
        <input type="button" value="新增" onclick="columnAdd();" />
    </form>
    <form id="listForm" onsubmit="return false;">
        <table class="list">
            <tr><th><input type="checkbox" onclick="$('#listForm input[name^=check]').prop('checked', this.checked);" /></th>
                <th>名称</th><th>代码</th><th>类型</th><th>父栏目ID</th><th>管理地址</th><th>前台地址</th><th>分组</th><th>排序</th><th>系统</th><th>下级</th></tr>
            <asp:Label ID="tbodyDiv" runat="server" />
            <asp:Repeater ID="columnRepeater" runat="server">
                <ItemTemplate>
                    <tr>
                        <td><input type="checkbox" name="check<%# Container.ItemIndex %>" value="1" />
                            <input type="hidden" name="ColumnID<%# Container.ItemIndex %>" value="<%# Eval("ColumnID") %>" />
                            <input type="hidden" name="CurrentColumnParentID<%# Container.ItemIndex %>" value="<%# Eval("ColumnParentID") %>" /></td>
                        <td><input type="text" name="ColumnName<%# Container.ItemIndex %>" value="<%# HttpUtility.HtmlAttributeEncode(Eval("ColumnName").ToString()) %>" /></td>
                        <td><input type="text" name="ColumnCode<%# Container.ItemIndex %>" value="<%# HttpUtility.HtmlAttributeEncode(Eval("ColumnCode").ToString()) %>" size="8" /></td>
                        <td><input type="text" name="ColumnType<%# Container.ItemIndex %>" value="<%# Eval("ColumnType") %>" size="3" /></td>
                        <td><input type="text" name="ColumnParentID<%# Container.ItemIndex %>" value="<%# Eval("ColumnParentID") %>" size="4" /></td>
                        <td><input type="text" name="AdminUrl<%# Container.ItemIndex %>" value="<%# HttpUtility.HtmlAttributeEncode(Eval("AdminUrl").ToString()) %>" size="30" /></td>
                        <td><input type="text" name="UserUrl<%# Container.ItemIndex %>" value="<%# HttpUtility.HtmlAttributeEncode(Eval("UserUrl").ToString()) %>" size="20" /></td>
                        <td><input type="text" name="ColumnGroup<%# Container.ItemIndex %>" value="<%# HttpUtility.HtmlAttributeEncode(Eval("ColumnGroup").ToString()) %>" size="4" /></td>
                        <td><input type="text" name="ColumnSort<%# Container.ItemIndex %>" value="<%# Eval("ColumnSort") %>" size="4" /></td>
                        <td><%# Eval("SysSign").ToString() == "1" ? "是" : "" %></td>
                        <td><a href="columnList.aspx?ColumnCode=<%# HttpUtility.UrlEncode(nColumnCode) %>&amp;ColumnParentID=<%# Eval("ColumnID") %>">下级(<%# Eval("SubColumnNum") %>)</a></td>
                    </tr>
                </ItemTemplate>
            </asp:Repeater>
        </table>
        <input type="button" value="保存选中" onclick="listAction('modify', '');" />
        <input type="button" value="删除选中" onclick="listAction('delete', '确定删除选中的栏目及其下级栏目？（系统栏目不删除）');" />
        <span id="listMessage" class="message"></span>
    </form>
    <asp:Label ID="LblPageNavigator" runat="server" />
    <script type="text/javascript">
        var listMessages = { '0': '操作失败', '2': '栏目代码已存在', '9': '父栏目是自己所属的栏目', noRight: '没有权限' };
        var actionUrl = 'columnList.aspx?ColumnCode=<%= HttpUtility.UrlEncode(nColumnCode) %>&ColumnParentID=<%= nColumnParentID %>&RowNumPerPage=<%= nRowNumPerPage %>&type=';
        function answer(code) {
            if (code == '1') { location.reload(); return; }
            $('#listMessage').text(listMessages[code] || code);
        }
        function columnAdd() {
            if ($('#addForm [name=txtColumnName]').val() == '' || $('#addForm [name=txtColumnCode]').val() == '') { $('#listMessage').text('请输入栏目名称和代码'); return; }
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
