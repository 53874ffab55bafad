/*
 * 替身：WebFX xTree 树形菜单库在此无法获得，这里只实现 BusTreeRule.DisplayData 生成的脚本所调用的部分：
 * WebFXTree(text, action, type)、WebFXTreeItem(text, action, type)、add、setBehavior，
 * 以及供 document.write(tree) 使用的字符串形式（嵌套的链接，在隐藏框架 linkFrame 中打开 linkWay）。
 * type 决定链接：Manager 只有管理地址（action + &action=CManager），User 只有前台地址（action），
 * UserManager 两者都有，None 没有链接。
 */
function WebFXTreeItem(text, action, type) {
    this.text = text;
    this.action = action;
    this.type = type;
    this.childNodes = [];
}
WebFXTreeItem.prototype.add = function (node) {
    this.childNodes.push(node);
    return node;
};
WebFXTreeItem.prototype.setBehavior = function (behavior) {
    this.behavior = behavior;
};
WebFXTreeItem.prototype.link = function (href, text) {
    return '<a href="' + href + '" target="linkFrame">' + text + '</a>';
};
WebFXTreeItem.prototype.toString = function () {
    var html = '<div class="xtree-item">';
    if (this.type == 'Manager') {
        html += this.link(this.action + '&action=CManager', this.text);
    } else if (this.type == 'User') {
        html += this.link(this.action, this.text);
    } else if (this.type == 'UserManager') {
        html += this.link(this.action, this.text) + ' ' + this.link(this.action + '&action=CManager', '(管理)');
    } else {
        html += '<span>' + this.text + '</span>';
    }
    for (var i = 0; i < this.childNodes.length; i++) {
        html += this.childNodes[i].toString();
    }
    return html + '</div>';
};
function WebFXTree(text, action, type) {
    WebFXTreeItem.call(this, text, action, type);
}
WebFXTree.prototype = new WebFXTreeItem();
WebFXTree.prototype.constructor = WebFXTree;
WebFXTree.prototype.toString = function () {
    return '<div class="xtree">' + WebFXTreeItem.prototype.toString.call(this) + '</div>';
};
