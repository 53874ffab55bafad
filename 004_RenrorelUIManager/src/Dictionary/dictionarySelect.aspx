<%@ Page Language="C#" AutoEventWireup="true" Inherits="Renrorel.UI.Manager.Dictionary.dictionarySelect" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>字典选择</title>
    <link href="../css/style.css" rel="stylesheet" />
    <script src="../js/jquery.min.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lblDicType" runat="server" /></h3>
        <asp:Literal ID="LblContent" runat="server" />
        <p>已选：<span id="selNames"></span></p>
        <input type="button" value="清空" onclick="clearSel();" /> <input type="button" value="关闭" onclick="window.close();" />
    </form>
    <script type="text/javascript">
        var returnObjID = '<%= HttpUtility.JavaScriptStringEncode(nReturnObjID) %>', parentName = '', codes = [], names = [];
        function field(suffix) { return window.opener ? window.opener.document.getElementById(returnObjID + suffix) : null; }
        function showSel() {
            $('#selNames').text(names.join(','));
            if (field('')) { field('').value = codes.join(','); }
            if (field('Name')) { field('Name').value = names.join(','); }
        }
        function addSel(link, code) {
            var name = $(link).text();
            if (parentName != '' && code.length > 4) { name = parentName + '>' + name; }
            if ($.inArray(code, codes) < 0) { codes.push(code); names.push(name); }
            showSel();
            return false;
        }
        function subSel(link, code, name) {
            parentName = name;
            $('#item1').load('dictionarySelect.aspx?type=sublayer&DicCode=' + encodeURIComponent(code));
            return false;
        }
        function clearSel() { codes = []; names = []; showSel(); }
        if (field('') && field('').value != '') {
            codes = field('').value.split(',');
            names = field('Name') ? field('Name').value.split(',') : codes.slice(0);
            $('#selNames').text(names.join(','));
        }
    </script>
</body>
</html>
