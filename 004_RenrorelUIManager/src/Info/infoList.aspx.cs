/*
 * Lists, searches, edits and deletes the info items of one column, with the action chosen by the
 * type query value. After the session check, column resolution and paging defaults run, "show" or
 * an empty type and "query" bind a page of rows to the repeater and build the pager. "modify" and
 * "delete" walk the numbered posted fields and answer 1 or 0. Each branch first passes a right
 * letter (r, m or d) to the rights check. Filter text is placed in a SQL where clause, with single
 * quotes doubled by EscapeSql.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Branovo.Common;
using Branovo.DataModel;
using Branovo.Business;
using Branovo.Business.Info;
using Branovo.Business.Column;
using Branovo.Business.Login;
using Renrorel.UI.Manager.CommonClass;

namespace Renrorel.UI.Manager.Info
{
    public class infoList : System.Web.UI.Page
    {
        protected Label lblNavigator;
        protected Label tbodyDiv;
        protected Repeater columnRepeater;
        protected Label LblPageNavigator;

        protected int nColumnID = 0;
        protected string nColumnCode = "";
        protected int nCurrentPage = 1;
        protected int nRowNumPerPage = 0;
        protected int nInitRowNumPerPage = 15;
        /// <summary>
        /// Base URL for the pager links. It carries the column and any search terms so that paging
        /// keeps the current filter.
        /// </summary>
        protected string nCurrentUrl = "";//当前页面函数 一开始为空
        protected int nIndex = 0;
        /// <summary>
        /// The full current URL, from the server's Url variable plus the raw query string.
        /// </summary>
        protected string nCurrentRequestUrl = "#";

        protected void Page_Load(object sender, EventArgs e)
        {
            SessionEntity.ValidSession();
            
            //初始化栏目参数类
            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");
            if (nColumnCode != "")
            {
                nColumnID = BusColumnRule.GetColumnIDByColumnCode(nColumnCode);
            }

            string currentPath = "";
            currentPath = BusColumnRule.GetParentColumnNameListByCode(nColumnCode);

            lblNavigator.Text = currentPath;
            nCurrentRequestUrl = Request.ServerVariables["Url"] + "?" + Request.ServerVariables["QUERY_STRING"];
            // A page value of 0 falls back to 1; other values are used as given.
            nCurrentPage = ComStringHelper.IntParse(Request.QueryString["CurrentPage"]);
            if (nCurrentPage == 0)
            {
                nCurrentPage = 1;
            }
            // This also bounds the modify and delete loops. With the default of 15, only check0
            // through check14 are examined.
            nRowNumPerPage = ComStringHelper.IntParse(Request.QueryString["RowNumPerPage"]);
            if (nRowNumPerPage == 0)
            {
                nRowNumPerPage = nInitRowNumPerPage;
            }

            // An unrecognized type does nothing beyond the setup above.
            string type = (Request.QueryString["type"] == null) ? "" : ComStringHelper.GetSafeString(Request.QueryString["type"].ToString());

            if (type == "show" || type=="")//显示 展示
            {
                OperatorRight.IsCodeRight(nColumnID, "r");
                //显示
                InfoDisplay();
            }
            else if (type == "query")//查询
            {
                OperatorRight.IsCodeRight(nColumnID, "r");
                InfoQuery();
            }
            else if (type == "modify")
            {
                OperatorRight.IsCodeRight(nColumnID, "m");
                InfoModify();
            }
            else if (type == "delete")
            {
                OperatorRight.IsCodeRight(nColumnID, "d");
                InfoDelete();
            }
            
                    
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote, so O'Neil becomes O''Neil inside the literal; null
            // becomes "".
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// //信息分类列表
        /// </summary>
        private void InfoDisplay()
        {
            // Starting with "1=1" lets each filter be appended as " and ...".
            string where = "where 1=1 ";//分页查询条件组合
            int totalNum = 0;
            int nPageCount = 0;
            nCurrentUrl = "infoList.aspx?ColumnCode=" + nColumnCode;//回后页使用



            where = where + " and ColumnCode='" + EscapeSql(nColumnCode) + "'";

            // For ColumnCode a'b, the clause reads "where 1=1  and ColumnCode='a''b'".
            DataSet dsIC = BusInfoRule.GetInfoList(where, nCurrentPage, nRowNumPerPage);  //分页

            if (dsIC != null)
            {
                columnRepeater.DataSource = dsIC.Tables[0];
                columnRepeater.DataBind();
                
                // The total count is read from the first row's TotalNum column, so a non-null
                // DataSet is expected to hold at least one row.
                totalNum = ComStringHelper.IntParse(dsIC.Tables[0].Rows[0]["TotalNum"].ToString());
                // The page count is the total divided by the page size, rounded up: 31 rows at 15
                // per page gives 2.07, so 3 pages.
                nPageCount = ComStringHelper.IntParse(Math.Ceiling(double.Parse(totalNum.ToString()) / nRowNumPerPage).ToString());

                dsIC.Dispose();
            }
            else
            {
                // With no data, the placeholder row is shown and the pager is built with zero
                // pages and a total of 0.
                tbodyDiv.Text = "<tr><td colspan=10>暂无信息</td></tr>";
            }
            LblPageNavigator.Text =
                     ComPageHelper.PaginationImage(nCurrentUrl, nCurrentPage, nPageCount, nRowNumPerPage, totalNum, 1);

        }

        /// <summary>
        /// 查询
        /// </summary>
        private void InfoQuery()
        {
            string where = "where 1=1 ";//分页查询条件组合
            int totalNum = 0;
            int nPageCount = 0;

            string txtInputBy = ComStringHelper.StringParse(Request["txtInputBy"]);
            string txtKeywords = ComStringHelper.StringParse(Request["txtKeywords"]);

            // Search values are URL-encoded into the pager link so later pages repeat the same
            // search; ColumnCode is appended unencoded.
            nCurrentUrl = "infoList.aspx?type=query"
                    + "&ColumnCode=" + nColumnCode
                    + "&txtInputBy=" + HttpUtility.UrlEncode(txtInputBy)
                    + "&txtKeywords=" + HttpUtility.UrlEncode(txtKeywords);

            where = where + " and ColumnCode='" + EscapeSql(nColumnCode) + "'";
            where = where + " and InputBy like '%" + EscapeSql(txtInputBy) + "%'";
            where = where + " and (Title like '%" + EscapeSql(txtKeywords) + "%'";
            where = where + " or SubTitle like '%" + EscapeSql(txtKeywords) + "%')";

            // The InputBy filter matches a substring, and the keyword matches Title or SubTitle.
            // An empty input gives like '%%', which matches every non-null value.
            DataSet dsIC = BusInfoRule.GetInfoList(where, nCurrentPage, nRowNumPerPage);  //分页

            if (dsIC != null)
            {
                columnRepeater.DataSource = dsIC.Tables[0];
                columnRepeater.DataBind();

                totalNum = ComStringHelper.IntParse(dsIC.Tables[0].Rows[0]["TotalNum"].ToString());
                nPageCount = ComStringHelper.IntParse(Math.Ceiling(double.Parse(totalNum.ToString()) / nRowNumPerPage).ToString());

                dsIC.Dispose();
            }
            else
            {
                tbodyDiv.Text = "<tr><td colspan=10>暂无信息</td></tr>";
            }
            LblPageNavigator.Text =
                     ComPageHelper.PaginationImage(nCurrentUrl, nCurrentPage, nPageCount, nRowNumPerPage, totalNum, 1);

        }

        /// <summary>
        /// 修改
        /// </summary>
        private void InfoModify()
        {

            // mod starts at 1 and drops to 0 for good once any selected row does not return 1. A 0
            // response does not tell which row failed.
            int mod = 1;

            for (int i = 0; i < nRowNumPerPage; i++)
            {

                // A present check field marks row i as selected, and its InfoID, Title and other
                // fields share the same suffix.
                if (Request["check" + i] != null)
                {
                    DmInfo dmInfo = new DmInfo();

                    // ToString on a missing InfoID field throws for a checked row; the delete loop
                    // passes the raw value instead.
                    dmInfo.InfoID = ComStringHelper.IntParse(Request["InfoID" + i].ToString());
                    dmInfo.Title = ComStringHelper.StringParse(Request["Title" + i]);
                    dmInfo.CharacterCode = ComStringHelper.StringParse(Request["CharacterCode" + i]);
                    dmInfo.Clicks = ComStringHelper.IntParse(Request["Clicks" + i]);
                    dmInfo.InfoSort = ComStringHelper.IntParse(Request["InfoSort" + i]);
                    dmInfo.Commend = ComStringHelper.IntParse(Request["Commend" + i]);
                    dmInfo.State = ComStringHelper.IntParse(Request["State" + i]);

                    //调用记录修改
                    int nTemp = BusInfoRule.InfoModifyList(dmInfo);

                    //判断是否全部修改
                    if (!(nTemp == 1 && mod == 1))
                    {
                        mod = 0;
                    }
                }
            }

            // With no checked rows, the loop changes nothing and 1 is written.
            Response.Write(mod.ToString());
            Response.End();
        }

        /// <summary>
        /// 删除
        /// </summary>
        private void InfoDelete()
        {
            // Same all-or-nothing flag as the modify loop: a single failed delete makes the answer
            // 0.
            int mod = 1;

            for (int i = 0; i < nRowNumPerPage; i++)
            {
                if (Request["check" + i] != null)
                {
                    DmInfo dmInfo = new DmInfo();

                    dmInfo.InfoID = ComStringHelper.IntParse(Request["InfoID" + i]);

                    dmInfo.Title = ComStringHelper.StringParse(Request["Title" + i]);

                    int nTemp = 0;

                    // Both the ID and the posted title are passed to the delete.
                    nTemp = BusInfoRule.InfoDelete(dmInfo);

                    //判断是否全部删除
                    if (!(nTemp == 1 && mod == 1))
                    {
                        mod = 0;
                    }

                }
            }

            Response.Write(mod.ToString());
            Response.End();
        }
    }
}
