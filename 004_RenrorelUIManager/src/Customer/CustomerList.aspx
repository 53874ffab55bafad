<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Customer.customerList" %>
<%@ Import Namespace="Branovo.Business.Dictionary" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>客户管理</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <div><asp:Label ID="lblNavigator" runat="server" /></div>
    <form method="get" action="CustomerList.aspx">
        <input type="hidden" name="type" value="query" />
        <input type="hidden" name="ColumnCode" value="<%: nColumnCode %>" />
        <input type="hidden" name="CustomerType" value="<%: nCustomerType %>" />
        添加人 <input type="text" name="txtInputBy" value="<%: Request["txtInputBy"] %>" size="10" />
        关键字 <input type="text" name="txtKeywords" value="<%: Request["txtKeywords"] %>" size="14" />
        <input type="submit" value="查询" />
        <a href="customerInput.aspx?ColumnCode=<%: HttpUtility.UrlEncode(nColumnCode) %>&amp;ColumnID=<%= nColumnID %>&amp;CustomerType=<%: HttpUtility.UrlEncode(nCustomerType) %>">添加客户</a>
    </form>
    <form id="listForm">
        <table class="list">
            <tr><th><input type="checkbox" onclick="$('#listForm input[name^=check]').prop('checked', this.checked);" /></th>
                <th>编号</th><th>账号</th><th>姓名</th><th>类型</th><th>单位</th><th>职务</th><th>地区</th><th>排序</th><th>状态</th></tr>
            <asp:Label ID="tbodyDiv" runat="server" />
            <asp:Repeater ID="columnRepeater" runat="server"><ItemTemplate>
            <tr><td><input type="checkbox" name="check<%# Container.ItemIndex %>" value="1" />
                    <input type="hidden" name="CustomerID<%# Container.ItemIndex %>" value="<%# Eval("CustomerID") %>" />
                    <input type="hidden" name="CustomerNumber<%# Container.ItemIndex %>" value="<%# HttpUtility.HtmlEncode("" + Eval("CustomerNumber")) %>" />
                    <input type="hidden" name="SysSign<%# Container.ItemIndex %>" value="<%# Eval("SysSign") %>" /></td>
                <td><%# HttpUtility.HtmlEncode("" + Eval("CustomerNumber")) %></td>
                <td><%# HttpUtility.HtmlEncode("" + Eval("CustomerAccount")) %></td>
                <td><%# HttpUtility.HtmlEncode("" + Eval("CustomerName")) %>
                    <a href="customerItemShow.aspx?ColumnCode=<%# HttpUtility.UrlEncode(nColumnCode) %>&amp;CustomerID=<%# Eval("CustomerID") %>">查看</a>
                    <a href="customerModify.aspx?ColumnCode=<%# HttpUtility.UrlEncode(nColumnCode) %>&amp;ColumnID=<%# nColumnID %>&amp;CustomerType=<%# HttpUtility.UrlEncode(nCustomerType) %>&amp;CustomerID=<%# Eval("CustomerID") %>">修改</a></td>
                <td><%# HttpUtility.HtmlEncode(BusDicRule.GetNameListByCodeList("" + Eval("CustomerType"), "single", "1", "")) %></td>
                <td><%# HttpUtility.HtmlEncode("" + Eval("PerCompany")) %></td>
                <td><%# HttpUtility.HtmlEncode("" + Eval("PerDuty")) %></td>
                <td><%# HttpUtility.HtmlEncode("" + Eval("District")) %></td>
                <td><input type="text" name="Sort<%# Container.ItemIndex %>" value="<%# Eval("Sort") %>" size="4" /></td>
                <td><select name="State<%# Container.ItemIndex %>">
                        <option value="1" <%# "" + Eval("State") == "1" ? "selected" : "" %>>启用</option>
                        <option value="0" <%# "" + Eval("State") == "1" ? "" : "selected" %>>禁用</option></select>
                    <%# "" + Eval("AccessSign") == "" ? "" : "<label><input type=\"checkbox\" name=\"AccessSign" + Container.ItemIndex + "\" value=\"1\" />激活</label>" %></td></tr>
            </ItemTemplate></asp:Repeater>
        </table>
    </form>
    <div><input type="button" value="保存排序和状态" onclick="listAction('modify');" />
        <input type="button" value="删除" onclick="if (confirm('确定删除选中的客户吗？')) listAction('delete');" />
        <span id="listMessage" class="message"></span></div>
    <asp:Label ID="LblPageNavigator" runat="server" />
    <script type="text/javascript">
        var listMessages = { '1': '操作成功', '0': '操作失败', noRight: '没有权限' };
        function listAction(type) {
            if ($('#listForm input[name^=check]:checked').length == 0) { $('#listMessage').text('请选择客户'); return; }
            $.post('CustomerList.aspx?type=' + type + '&ColumnCode=<%= HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(nColumnCode)) %>&RowNumPerPage=<%= nRowNumPerPage %>',
                $('#listForm').serialize(), function (code) {
                    if (code == '1') { alert(listMessages[code]); window.location.reload(); return; }
                    $('#listMessage').text(listMessages[code] || code);
                });
        }
    </script>
</body>
</html>
