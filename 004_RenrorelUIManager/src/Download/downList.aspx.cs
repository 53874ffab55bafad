/*
 * Lists the download items of one column with paging, filters them by input user and title
 * keywords, and applies bulk edits and deletes posted from the list. Page_Load checks the session,
 * resolves the column, and fixes the page number and page size. It then picks an action from the
 * type parameter and checks the matching right: r for listing and query, m for modify, d for
 * delete. Listing and query build a WHERE clause, bind the returned page to columnRepeater and
 * draw the pager from the TotalNum column. Modify and delete walk row indices up to the page size,
 * act on each checked row and answer with 1 or 0 as plain text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Renrorel.UI.Manager.CommonClass;
using Branovo.Business;
using Branovo.Common;
using Branovo.Business.Column;
using Branovo.Business.Download;
using Branovo.DataModel;
/**
* 功能描述：下载信息列表显示、删除、修改运算
*/
namespace Renrorel.UI.Manager.Download
{
    public partial class downList : System.Web.UI.Page
    {
        protected int nColumnID = 0;
        protected string nColumnCode = "";
        protected int nCurrentPage = 1;
        protected int nRowNumPerPage = 0;
        protected int nInitRowNumPerPage = 15;
        protected String nCurrentUrl = "";
        protected int nIndex = 0;
        protected String nCurrentRequestUrl = "#";
        
        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Renrorel.UI.Manager.CommonClass.SessionEntity.ValidSession();
            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");
            // A non-empty ColumnCode replaces the ColumnID parameter, and the right checks below
            // use this resolved ID.
            if (nColumnCode != "")
            {
                nColumnID = BusColumnRule.GetColumnIDByColumnCode(nColumnCode);
            }
            string strNavigator = "";
            strNavigator = BusColumnRule.GetParentColumnNameListByCode(nColumnCode);
            lblNavigator.Text = strNavigator;

            nCurrentRequestUrl = Request.ServerVariables["Url"] + "?" + Request.ServerVariables["QUERY_STRING"];
            nCurrentPage = ComStringHelper.IntParse(Request.QueryString["CurrentPage"]);
            // A page number of 0 is turned into 1 so the first page is shown.
            if (nCurrentPage == 0)
            {
                nCurrentPage = 1;
            }
            nRowNumPerPage = ComStringHelper.IntParse(Request.QueryString["RowNumPerPage"]);
            // A size of 0 falls back to 15; modify and delete also use this value as the number of
            // row indices they scan.
            if (nRowNumPerPage == 0)
            {
                nRowNumPerPage = nInitRowNumPerPage;
            }

            string strType;
            if (Request.QueryString["type"] == null)
            {
                strType = "";
            }
            else
            {
                strType = ComStringHelper.GetSafeString(Request.QueryString["type"].ToString());
            }
            // Any type value not listed matches no case, so nothing is bound and the pager label
            // is left unset.
            switch (strType)
            {
                case "":
                case "show":
                    {
                        OperatorRight.IsCodeRight(nColumnID, "r");
                        DownDisplay();
                        break;
                    }
                case "query":
                    {
                        OperatorRight.IsCodeRight(nColumnID, "r");
                        DownQuery();
                        break;
                    }
                case "modify":
                    {
                        OperatorRight.IsCodeRight(nColumnID, "m");
                        DownModify();
                        break;
                    }
                case "delete":
                    {
                        OperatorRight.IsCodeRight(nColumnID, "d");
                        DownDelete();
                        break;
                    }
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal: it's becomes
        /// it''s, and null becomes an empty string.
        /// </summary>
        private static string SqlSafe(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        private void DownDisplay()
        {
            string strWhere = "where 1=1 ";
            int totalNum = 0;
            int totalPageNum = 0;
            // Base URL for the pager links; it carries only the column code, so paging stays in
            // the plain listing.
            nCurrentUrl = "downList.aspx?ColumnCode=" + (nColumnCode);
            strWhere = strWhere + " and ColumnCode='" + SqlSafe(nColumnCode) + "'";
            DataSet ds = BusDownRule.GetDownList(strWhere, nCurrentPage, nRowNumPerPage);

            if (ds != null)
            {
                columnRepeater.DataSource = ds.Tables[0];
                columnRepeater.DataBind();
                // The total row count is read from the TotalNum column of the first returned row.
                totalNum = ComStringHelper.IntParse(ds.Tables[0].Rows[0]["TotalNum"].ToString());
                // Pages are rounded up: 31 items at 15 per page give 31/15 ≈ 2.07, so there are 3
                // pages.
                totalPageNum = ComStringHelper.IntParse(Math.Ceiling(double.Parse(totalNum.ToString()) / nRowNumPerPage).ToString());
                ds.Dispose();
            }
            else
            {
                tbodyDiv.Text = "<tr><td colspan=10>暂无信息</td></tr>";
            }
            // The pager is drawn even when no data came back, with both totals at 0.
            LblPageNavigator.Text = ComPageHelper.PaginationImage(nCurrentUrl, nCurrentPage, totalPageNum, nRowNumPerPage, totalNum, 1);
        }
        //下载数据列表查询
        private void DownQuery()
        {
            string strWhere = "where 1=1 ";
            int totalNum = 0;
            int totalPageNum = 0;
            string strInputBy = ComStringHelper.StringParse(Request["txtInputBy"]);
            string strKeywords = ComStringHelper.StringParse(Request["txtKeywords"]);
            // The pager URL repeats type=query and both filters, URL-encoded, so moving to another
            // page keeps the same search.
            nCurrentUrl = "downList.aspx?type=query&ColumnCode=" + (nColumnCode) + "&txtInputBy=" + HttpUtility.UrlEncode(strInputBy) + "&txtKeywords=" + HttpUtility.UrlEncode(strKeywords);
            strWhere = strWhere + " and ColumnCode='" + SqlSafe(nColumnCode) + "'";
            // An empty input-user or keyword value yields a '%%' pattern, which puts no limit on
            // non-null values.
            strWhere = strWhere + " and InputBy like '%" + SqlSafe(strInputBy) + "%'";
            // The parentheses keep the Title/SubTitle OR from overriding the column and input-user
            // conditions.
            strWhere = strWhere + " and (Title like '%" + SqlSafe(strKeywords) + "%'";
            strWhere = strWhere + " or SubTitle like '%" + SqlSafe(strKeywords) + "%')";
            DataSet ds = BusDownRule.GetDownList(strWhere, nCurrentPage, nRowNumPerPage);
            if (ds != null)
            {
                columnRepeater.DataSource = ds.Tables[0];
                columnRepeater.DataBind();
                totalNum = ComStringHelper.IntParse(ds.Tables[0].Rows[0]["TotalNum"].ToString());
                totalPageNum = ComStringHelper.IntParse(Math.Ceiling(double.Parse(totalNum.ToString()) / nRowNumPerPage).ToString());
                ds.Dispose();
            }
            else
            {
                tbodyDiv.Text = "<tr><td colspan=10>暂无信息</td></tr>";
            }
            LblPageNavigator.Text = ComPageHelper.PaginationImage(nCurrentUrl, nCurrentPage, totalPageNum, nRowNumPerPage, totalNum, 1);
        }
        //下载列表修改
        private void DownModify()
        {
            int result = 1;
            // Row i is handled only if check{i} was posted, and only indices below nRowNumPerPage
            // are examined, so the posted RowNumPerPage must cover every row on the form.
            for (int i = 0; i < nRowNumPerPage; i++)
            {
                if (Request["check" + i] != null)
                {
                    DmDownload dmItem = new DmDownload();
                    dmItem.InfoID = ComStringHelper.IntParse(Request["InfoID" + i].ToString());
                    dmItem.Title = ComStringHelper.StringParse(Request["Title" + i]);
                    dmItem.CharacterCode = ComStringHelper.StringParse(Request["CharacterCode" + i]);
                    dmItem.Clicks = ComStringHelper.IntParse(Request["Clicks" + i]);
                    dmItem.InfoSort = ComStringHelper.IntParse(Request["InfoSort" + i]);
                    dmItem.Commend = ComStringHelper.IntParse(Request["Commend" + i]);
                    dmItem.State = ComStringHelper.IntParse(Request["State" + i]);
                    int temp = BusDownRule.DownModifyList(dmItem);
                    // One row that does not return 1 sets result to 0 for good, and the remaining
                    // checked rows are still updated. For example, if rows 0 and 2 are checked and
                    // row 2 returns 0, the response is 0; with no checked rows it is 1.
                    if (temp != 1 || result != 1)
                    {
                        result = 0;
                    }
                }
            }
            // Written as plain text and the response is ended, so no list markup follows.
            Response.Write(result.ToString());
            Response.End();
        }
        //下载列表删除
        private void DownDelete()
        {
            int result = 1;
            // Same scan as DownModify: only checked rows with an index below the page size are
            // deleted.
            for (int i = 0; i < nRowNumPerPage; i++)
            {
                if (Request["check" + i] != null)
                {
                    DmDownload dmItem = new DmDownload();
                    // Each delete passes the row's InfoID and Title.
                    dmItem.InfoID = ComStringHelper.IntParse(Request["InfoID" + i]);
                    dmItem.Title = ComStringHelper.StringParse(Request["Title" + i]);
                    int temp = 0;
                    temp = BusDownRule.DownDelete(dmItem);
                    // Any delete that does not return 1 makes the answer 0, while later checked
                    // rows are still deleted.
                    if (temp != 1 || result != 1)
                    {
                        result = 0;
                    }
                }
            }
            Response.Write(result.ToString());
            Response.End();
        }
    }
}
