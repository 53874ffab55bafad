<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.AdminUser.roleFrame" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="Branovo.Common" %>
<%@ Import Namespace="Branovo.DataModel" %>
<%@ Import Namespace="Branovo.Business.AdminUser" %>
<script runat="server">
    static readonly string[] nRightCodes = { "r", "w", "m", "d", "c" };
    static readonly string[] nRightFields = { "CanRead", "CanWrite", "CanModify", "CanDelete", "CanCheck" };
    static readonly string[] nRightNames = { "读取", "新增", "修改", "删除", "审核" };

    // 栏目及其子栏目的权限复选框：栏目 chkAll=*{ColumnID}，其后为该栏目的 chkAll=r|w|m|d|c
    string ColumnRights(int nParentID, DataTable nRights)
    {
        DmColumn nDmColumn = new DmColumn();
        nDmColumn.ColumnParentID = nParentID;
        DataSet nDs = BusAuthorization.GetSubColumnPower(nDmColumn);
        if (nDs == null) return "";
        System.Text.StringBuilder nHtml = new System.Text.StringBuilder();
        foreach (DataRow nColumn in nDs.Tables[0].Rows)
        {
            int nID = ComStringHelper.IntParse(nColumn["ColumnID"]);
            DataRow[] nHave = nRights == null ? new DataRow[0] : nRights.Select("ColumnID=" + nID);
            nHtml.Append("<li><label><input type=\"checkbox\" class=\"column\" name=\"chkAll\" value=\"*" + nID + "\"" + (nHave.Length > 0 ? " checked" : "") + " /> "
                + HttpUtility.HtmlEncode(nColumn["ColumnName"]) + "</label> <span class=\"rights\">");
            for (int i = 0; i < nRightCodes.Length; i++)
            {
                bool nChecked = nHave.Length > 0 && ComStringHelper.BoolParse(nHave[0][nRightFields[i]]);
                nHtml.Append("<label><input type=\"checkbox\" class=\"right\" name=\"chkAll\" value=\"" + nRightCodes[i] + "\"" + (nChecked ? " checked" : "") + " />" + nRightNames[i] + "</label> ");
            }
            nHtml.Append("</span><ul>" + ColumnRights(nID, nRights) + "</ul></li>");
        }
        return nHtml.ToString();
    }
</script>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>角色管理</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <div><asp:Label ID="lblNavigator" runat="server" /></div>
    <iframe id="listFrame" style="width:100%;height:420px;border:0"></iframe>
<%
    DmAdminUser nDmRole = new DmAdminUser();
    nDmRole.UserID = ComStringHelper.IntParse(Request.QueryString["UserID"]);
    DataSet nRoleDs = nDmRole.UserID > 0 ? BusAuthorization.GetAuthorizationUser(nDmRole) : null;
    if (nRoleDs != null)
    {
        DataRow nRole = nRoleDs.Tables[0].Rows[0];
        DataSet nRightDs = BusAuthorization.GetAuthorizationList(nDmRole);
%>
    <form id="rightForm" onsubmit="return saveRights();">
        <h4>角色权限：<%= HttpUtility.HtmlEncode(nRole["TrueName"]) %>（<%= HttpUtility.HtmlEncode(nRole["UserName"]) %>）</h4>
        <input type="hidden" name="UserID" value="<%= nRole["UserID"] %>" />
        <input type="hidden" name="UserName" value="<%= HttpUtility.HtmlAttributeEncode(nRole["UserName"].ToString()) %>" />
        <input type="hidden" name="TrueName" value="<%= HttpUtility.HtmlAttributeEncode(nRole["TrueName"].ToString()) %>" />
        <input type="hidden" name="Password" value="" />
        <input type="hidden" name="GroupID" value="<%= HttpUtility.HtmlAttributeEncode(nRole["GroupID"].ToString()) %>" />
        <input type="hidden" name="OrganName" value="<%= HttpUtility.HtmlAttributeEncode(nRole["OrganName"].ToString()) %>" />
        <input type="hidden" name="OrganID" value="<%= nRole["OrganID"] %>" />
        <input type="hidden" name="Remark" value="<%= HttpUtility.HtmlAttributeEncode(nRole["Remark"].ToString()) %>" />
        <input type="hidden" name="Sort" value="<%= nRole["Sort"] %>" />
        <ul><%= ColumnRights(0, nRightDs == null ? null : nRightDs.Tables[0]) %></ul>
        <input type="submit" value="保存权限" /> <span id="message" class="message"></span>
    </form>
<% } %>
    <script type="text/javascript">
        var columnCode = new URLSearchParams(location.search).get('ColumnCode') || '';
        $('#listFrame').attr('src', 'roleList.aspx?' + $.param({ ColumnCode: columnCode }));
        $('#rightForm').on('change', 'input.right', function () {
            if (this.checked) $(this).closest('li').find('> label input.column').prop('checked', true);
        }).on('change', 'input.column', function () {
            if (!this.checked) $(this).closest('li').find('> .rights input').prop('checked', false);
        });
        var messages = { '1': '权限保存成功', '2': '角色保存失败', '3': '原有权限清除失败', '5': '没有权限', noRight: '没有权限' };
        function saveRights() {
            $.post('authorizationUpdate.aspx?' + $.param({ ColumnCode: columnCode }), $('#rightForm').serialize(), function (code) {
                $('#message').text(messages[code] || '保存失败');
            });
            return false;
        }
    </script>
</body>
</html>
