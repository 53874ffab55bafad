/*
 * Renders pagination bars as HTML strings for list pages that reload themselves with query
 * parameters. PaginationPureText and PaginationImage each build one table in a StringBuilder. The
 * table holds inline scripts that check the page-number box and redirect, first/previous and
 * next/last controls chosen by where nCurrentPage sits, a page-size control and row counts. Every
 * link and redirect appends &CurrentPage= (and in the image variant &RowNumPerPage=) directly to
 * nProgramName, so it must already hold a query string: list.aspx?id=1 gives
 * list.aspx?id=1&CurrentPage=3. Selected marks the page-size option that matches the current size.
 */
using System;
using System.Text;
using System.Web;

namespace Branovo.Common
{
    public class ComPageHelper
    {
        /// <summary>
        /// 纯文本分页信息
        /// </summary>
        /// <param name="nProgramName">跳转程序名称</param>
        /// <param name="nCurrentPage">当前页数</param>
        /// <param name="nTotalPages">总页数</param>
        /// <param name="nRowNumPerPage">每页行数</param>
        /// <param name="nTotalRowNum">总行数</param>
        /// <param name="nClientOrServer">客户端或服务端翻页: 0 客户端 1 服务端</param>
        /// <returns></returns>
        public static string PaginationPureText(string nProgramName, int nCurrentPage, int nTotalPages, int nRowNumPerPage, int nTotalRowNum, int nClientOrServer)
        {
            // The three flags are fixed at 1, so the page-size text, the row total and the jump
            // box below are all emitted.
            int isShowPageNumPerPage = 1;
            int isShowDataCounts = 1;
            int isJump = 1;
            // The JavaScript-encoded name goes inside script string literals and the
            // attribute-encoded name inside href values, so each context gets the escaping it
            // needs.
            string sProgramNameJs = HttpUtility.JavaScriptStringEncode(nProgramName);
            string sProgramNameAttr = HttpUtility.HtmlAttributeEncode(nProgramName);
            StringBuilder sbPageHelper = new StringBuilder();
            sbPageHelper.Append("<table border=0 cellpadding=0 cellspacing=0><tr><td>");

            // check_num clamps the jump box in place: a value above nTotalPages becomes
            // nTotalPages, 0 becomes 1, and a non-number raises an alert. It returns false in
            // every branch, so callers depend on its side effect, not its result.
            string sCheckNumTemp = "<script language=\"Javascript\">function check_num(str){var str;var n=str.value;if (n>" + nTotalPages + "){document.all[\"goPageBottom\"].value=" + nTotalPages + ";};if (n==0){document.all[\"goPageBottom\"].value=1;};if (isNaN(n)==false){return false;}else{alert(\"请输入数字!\");str.focus();str.select();return false;}}</script>";
            string sJumpPageIdTemp = "<script language=\"Javascript\">function doCheck(){check_num(document.all[\"goPageBottom\"]);window.location.href=\"" + sProgramNameJs + "&CurrentPage=\"+document.all[\"goPageBottom\"].value;}</script>";
            // doNum resets the jump box to 1 before redirecting, so a new page size always reopens
            // the first page with the chosen RowNumPerPage.
            string sRowNumIdTemp = "<script language=\"Javascript\">function doNum(strNum){check_num(document.all[\"RowNumPerPage\"]);document.all[\"goPageBottom\"].value=1;window.location.href=\"" + sProgramNameJs + "&CurrentPage=\"+document.all[\"goPageBottom\"].value+\"&RowNumPerPage=\"+document.all[\"RowNumPerPage\"].value;}</script>";

            //验证每行行数与验证跳转页
            sbPageHelper.Append("\n\r" + sCheckNumTemp + "\n\r");
            sbPageHelper.Append("\n\r" + sJumpPageIdTemp + "\n\r");
            sbPageHelper.Append("\n\r" + sRowNumIdTemp + "\n\r");
            sbPageHelper.Append("</td><td valign=middle>");

            string sPage;
            // On page 1 or below, the first and previous labels are plain text. Otherwise previous
            // links to nCurrentPage - 1, so page 4 links to page 3.
            if (nCurrentPage <= 1)
            {
                sPage = "[首页] [前页] ";
            }
            else
            {
                sPage = "[<a href=\"" + sProgramNameAttr + "&CurrentPage=1\"><font class=sColorDate>首页</font></a>] [<a href=\"" + sProgramNameAttr + "&CurrentPage=" + (nCurrentPage - 1) + "\"><font class=sColorDate>前页</font></a>] ";
            }

            // At or past the last page, next and last are plain text. When nTotalPages is 0 and
            // nCurrentPage is 1, both pairs render without links.
            if (nCurrentPage >= nTotalPages)
            {
                sPage = sPage + "[后页] [末页] ";
            }
            else
            {
                sPage = sPage + "[<a href=\"" + sProgramNameAttr + "&CurrentPage=" + (nCurrentPage + 1) + "\"><font class=sColorDate>后页</font></a>] [<a href=\"" + sProgramNameAttr + "&CurrentPage=" + nTotalPages + "\"><font class=sColorDate>末页</font></a>] ";
            }
            sbPageHelper.Append(sPage);

            if (isShowPageNumPerPage == 1)
            {
                // A value of 0 shows the page size as fixed text. Any other value renders an
                // editable box, and blur or Enter on it calls doNum.
                if (nClientOrServer == 0)
                    sbPageHelper.Append("  页次:<font class=sColorRed>" + nCurrentPage + "</font>/<font class=sColorDate>" + nTotalPages + "</font> [<font class=sColorDate></td><td>" + nRowNumPerPage + "</font>条/页] ");
                else
                    sbPageHelper.Append("  页次:<font class=sColorRed>" + nCurrentPage + "</font>/<font class=sColorDate>" + nTotalPages + "</font> [<font class=sColorDate></td><td width=1><input type='text' size=2  name=\"RowNumPerPage\" id=\"RowNumPerPage\" value='" + nRowNumPerPage + "'  onBlur=\"return doNum(this)\" onKeyPress=\"javascript:if(event.keyCode==13){return doNum(this);}\"></td><td></font>条/页] ");
            }
            if (isShowDataCounts == 1)
            {
                sbPageHelper.Append("[共<font class=sColorDate>" + nTotalRowNum + "</font>条]");
            } if (isJump == 1)
            {
                sbPageHelper.Append("</td><td  valign=middle>");
                // The scripts above read and write the element with id goPageBottom, so this id
                // must stay unique on the page.
                sbPageHelper.Append("跳转页:</td><td><input type='text' name=\"goPageBottom\" id=\"goPageBottom\" value='" + nCurrentPage + "'  size=2 onBlur=\"check_num(this)\"  onKeyPress=\"javascript:if(event.keyCode==13){check_num(this);doCheck();}\">");
                sbPageHelper.Append("</td><td>");
            }

            sbPageHelper.Append("</td><tr></table>");
            return sbPageHelper.ToString().Trim();
        }


        /// <summary>
        /// Builds the same bar as PaginationPureText from CSS-styled div buttons. Its scripts use
        /// jQuery selectors, so the host page must load jQuery. Every link also carries
        /// RowNumPerPage, so the page size stays the same while moving between pages.
        /// </summary>
        public static string PaginationImage(string nProgramName, int nCurrentPage, int nTotalPages, int nRowNumPerPage, int nTotalRowNum, int nClientOrServer)
        {
            string sProgramNameJs = HttpUtility.JavaScriptStringEncode(nProgramName);
            string sProgramNameAttr = HttpUtility.HtmlAttributeEncode(nProgramName);
            StringBuilder sbPageHelper = new StringBuilder();
            sbPageHelper.Append("<table border=0 cellpadding=0 cellspacing=0 class=\"pagination\"><tr><td width='1px'>");

            string sCheckNumTemp = "<script language=\"Javascript\">function check_num(str){var str;var n=str.value;if (n>" + nTotalPages + "){$('#goPageBottom').val('" + nTotalPages + "');};if (n==0){$('#goPageBottom').val('1');};if (isNaN($('#goPageBottom').val())==false){return false;}else{alert(\"请输入数字!\");$('#goPageBottom').val('1').focus();return false;}}</script>";
            string sJumpPageIdTemp = "<script language=\"Javascript\">function doCheck(){check_num($('#goPageBottom').val());window.location.href=\"" + sProgramNameJs + "&CurrentPage=\"+$('#goPageBottom').val()+\"&RowNumPerPage=\"+$('#RowNumPerPage').val();}</script>";
            // doSelect runs when the page-size select changes and always returns to CurrentPage=1
            // with the new size.
            string sRowNumIdTemp = "<script language=\"Javascript\">function doSelect(){window.location.href=\"" + sProgramNameJs + "&CurrentPage=1&RowNumPerPage=\"+$('#RowNumPerPage').val();}</script>";

            //验证每行行数与验证跳转页
            sbPageHelper.Append("\n\r" + sCheckNumTemp + "\n\r");
            sbPageHelper.Append("\n\r" + sJumpPageIdTemp + "\n\r");
            sbPageHelper.Append("\n\r" + sRowNumIdTemp + "\n\r");
            sbPageHelper.Append("</td>");

            // The select offers 10, 15, 20, 30 and 50. Selected marks the option equal to
            // nRowNumPerPage; for any other size no option is marked, so the browser shows 10.
            sbPageHelper.Append("<td class=\"pagination-td-navi\" >\n\r");
            //每页行数
            sbPageHelper.Append("<div class=\"pagination-page-list\"><select id=\"RowNumPerPage\"  class=\"pagination-sel-numperpage\"   onchange=\"javascript:doSelect();\"><option value='10' " + Selected(10,nRowNumPerPage) + ">10</option><option value='15' " + Selected(15,nRowNumPerPage) + ">15</option><option value='20' " + Selected(20,nRowNumPerPage) + ">20</option><option value='30' " + Selected(30,nRowNumPerPage) + ">30</option><option value='50' " + Selected(50,nRowNumPerPage) + ">50</option></select></div>\n\r");

            //分割线
            sbPageHelper.Append("<div class=\"pagination-btn-separator\"></div>\n\r");

            //如果是第一页
            string sPage;
            if (nCurrentPage <= 1)
            {
                // Disabled buttons point to '#' and use the classes ending in D in place of the
                // linked ones.
                sPage = "<div class=\"pagination-button\"><a href='#' class=\"pagination-firstD\"></a></div><div class=\"pagination-button\"><a href='#' class=\"pagination-prevD\"></a></div>";
            }
            else
            {
                sPage = "<div class=\"pagination-button\"><a href=\"" + sProgramNameAttr + "&CurrentPage=1&RowNumPerPage=" + nRowNumPerPage + "\" class=\"pagination-first\"></a></div><div class=\"pagination-button\"><a href=\"" + sProgramNameAttr + "&CurrentPage=" + (nCurrentPage - 1) + "&RowNumPerPage=" + nRowNumPerPage + "\" class=\"pagination-prev\"></a></div>\n\r";
            }
            //第一页与前一页
            sbPageHelper.Append(sPage);

            //分割线
            sbPageHelper.Append("<div class=\"pagination-btn-separator\"></div>\n\r");


            //页数
            sbPageHelper.Append("<div class=\"pagination-page-page\">页数:<input type='text' id=\"goPageBottom\" value='" + nCurrentPage + "' class=\"pagination-txt-gopage\"  onBlur=\"check_num(this)\"  onKeyPress=\"javascript:if(event.keyCode==13){check_num(this);doCheck();}\">/ " + nTotalPages + "</div>\n\r");


            //分割线
            sbPageHelper.Append("<div class=\"pagination-btn-separator\"></div>\n\r");

            //如果是最后一页
            sPage = "";
            if (nCurrentPage >= nTotalPages)
            {
                sPage = "<div class=\"pagination-button\"><a href='#' class=\"pagination-nextD\"></a></div><div class=\"pagination-button\"><a href='#' class=\"pagination-lastD\"></a></div>\n\r";
            }
            else
            {
                sPage = "<div class=\"pagination-button\"><a href=\"" + sProgramNameAttr + "&CurrentPage=" + (nCurrentPage + 1) + "&RowNumPerPage=" + nRowNumPerPage + "\" class=\"pagination-next\"></a></div><div class=\"pagination-button\"><a href=\"" + sProgramNameAttr + "&CurrentPage=" + nTotalPages + "&RowNumPerPage=" + nRowNumPerPage + "\" class=\"pagination-last\"></a></div>\n\r";
            }
            //后一页与最后一页
            sbPageHelper.Append(sPage);

            //分割线
            sbPageHelper.Append("<div class=\"pagination-btn-separator\"></div>");

            //刷新
            sbPageHelper.Append("<div class=\"pagination-button\"><a href=\"" + sProgramNameAttr + "&CurrentPage=" + nCurrentPage + "&RowNumPerPage=" + nRowNumPerPage + "\" class=\"pagination-load\" onclick=\"javascript:$(this).removeClass().addClass('pagination-loading')\" ></a></div>\n\r");

            //右侧导航
            sbPageHelper.Append("<div  class=\"pagination-td-right\" >\n\r");

            // When a full page fits, the range ends at nCurrentPage * nRowNumPerPage: page 3 of
            // size 10 with 45 rows shows 21~30. On the last, partial page the range ends at the
            // total, so page 5 shows 41~45. Zero rows shows a fixed 0～0.
            int nStart = 0;
            if (nCurrentPage * nRowNumPerPage <= nTotalRowNum && nTotalRowNum > 0)
            {
                nStart = (nCurrentPage - 1) * nRowNumPerPage + 1;
                sbPageHelper.Append("当前 " + nStart + "~" + nCurrentPage * nRowNumPerPage + " 条/共 " + nTotalRowNum + " 条");
            }
            else
                if (nTotalRowNum > 0)
                {
                    nStart = (nCurrentPage - 1) * nRowNumPerPage + 1;
                    sbPageHelper.Append("当前 " + nStart + "~" + nTotalRowNum + " 条/共 " + nTotalRowNum + " 条");
                }
                else
                {
                    sbPageHelper.Append("当前 0～0 条/共 0 条");
                }


            sbPageHelper.Append("</div></td><tr></table>");
            return sbPageHelper.ToString().Trim();
        }

        /// <summary>
        /// Returns the attribute word "selected" when both values are equal and an empty string
        /// otherwise, ready to splice into an option tag.
        /// </summary>
        public static string Selected(int nSourceValue, int nCompareValue)
        {
            if (nSourceValue == nCompareValue)
            {
                return "selected";
            }
            else
            {
                return "";
            }
        }
    }
}
