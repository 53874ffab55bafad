/*
 * Serves the admin log list page. Page_Load checks the session, resolves the column ID (from
 * ColumnCode when one is sent) and reads the paging values from the query string. It then
 * dispatches on the "type" query value to one handler, after an OperatorRight.IsCodeRight call
 * with that handler's right code. LogDisplay and LogQuery bind one page of rows from
 * BusLogRule.GetLogList to the repeater and build the pager. LogForbid, LogDelete and LogAllDelete
 * change logs, write an event record, answer with a bare number and end the response. The fields
 * set in Page_Load (nColumnCode, nCurrentPage, nRowNumPerPage) are read by the handlers, so
 * Page_Load must set them before dispatching.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Branovo.DataModel;
using Branovo.Business.AdminUser;
using Branovo.Common;
using Branovo.Business.Column;
using Renrorel.UI.Manager.CommonClass;
using Branovo.Business.CommonRule;

namespace Renrorel.UI.Manager.AdminUser
{
    public class logList : System.Web.UI.Page
    {
        protected Label lblNavigator;
        protected Label tbodyDiv;
        protected Repeater columnRepeater;
        protected Label LblPageNavigator;

        /// <summary>
        /// Starts from the ColumnID query value but is replaced when ColumnCode is given; every
        /// right check in Page_Load is made against this ID.
        /// </summary>
        protected int nColumnID = 0;
        protected string nColumnCode = "";
        protected int nCurrentPage = 1;
        protected int nRowNumPerPage = 0;
        /// <summary>
        /// Page size used whenever the request gives no usable RowNumPerPage.
        /// </summary>
        protected int nInitRowNumPerPage = 15;
        protected string nCurrentUrl = "";
        protected int nIndex = 0;
        /// <summary>
        /// Built in Page_Load from the request path plus its raw query string; it stays "#" until
        /// then.
        /// </summary>
        protected string nCurrentRequestUrl = "#";

        protected void Page_Load(object sender, EventArgs e)
        {
            ///验证Session
            SessionEntity.ValidSession();

            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");

            // ColumnCode takes precedence over ColumnID: when both are sent, the ID is looked up
            // from the code.
            if (nColumnCode != "")
            {
                nColumnID = BusColumnRule.GetColumnIDByColumnCode(nColumnCode);
            }

            string sNavigatorTitle = "";
            // The navigator title is built from nColumnCode alone, not from nColumnID.
            sNavigatorTitle = BusColumnRule.GetParentColumnNameListByCode(nColumnCode);

            lblNavigator.Text = sNavigatorTitle;
            nCurrentRequestUrl = Request.ServerVariables["Url"] + "?" + Request.ServerVariables["QUERY_STRING"];

            // A parsed result of 0 is treated as page 1.
            nCurrentPage = ComStringHelper.IntParse(Request.QueryString["CurrentPage"]);
            if (nCurrentPage == 0)
            {
                nCurrentPage = 1;
            }

            // A result of 0 falls back to nInitRowNumPerPage (15). This value is also the upper
            // bound of the checkbox index that LogForbid and LogDelete scan, so it must match the
            // page size the form was rendered with.
            nRowNumPerPage = ComStringHelper.IntParse(Request.QueryString["RowNumPerPage"]);
            if (nRowNumPerPage == 0)
            {
                nRowNumPerPage = nInitRowNumPerPage;
            }




            // A missing "type" becomes the empty string, which lists logs the same way "show"
            // does; any value with no matching branch runs no handler.
            string nType;
            if (Request.QueryString["type"] == null)
            {
                nType = "";
            }
            else
            {
                nType = ComStringHelper.GetSafeString(Request.QueryString["type"].ToString());
            }


            // Display and query use the right code "r", lock and unlock use "m", and both delete
            // actions use "d".
            if (nType == "show" || nType == "")
            {
                OperatorRight.IsCodeRight(nColumnID, "r");
                LogDisplay();

            }
            else if (nType == "query")
            {
                OperatorRight.IsCodeRight(nColumnID, "r");
                LogQuery();
            }
            else if (nType == "forbid")
            {
                OperatorRight.IsCodeRight(nColumnID, "m");
                LogForbid(1);
            }
            else if (nType == "unforbid")
            {
                OperatorRight.IsCodeRight(nColumnID, "m");
                LogForbid(0);
            }
            else if (nType == "delete")
            {
                OperatorRight.IsCodeRight(nColumnID, "d");
                LogDelete();
            }
            else if (nType == "alldelete")
            {
                OperatorRight.IsCodeRight(nColumnID, "d");
                LogAllDelete();
            }

        }
        #region 展示记录
        private void LogDisplay()
        {
            // "where 1=1 " lets further "and ..." clauses be appended uniformly; here nothing is
            // appended, so every log is a candidate.
            string sWhere = "where 1=1 ";
            int nTotalCount = 0;
            int nPageCount = 0;
            // Base URL for the pager links, carrying only the column code.
            nCurrentUrl = "logList.aspx?ColumnCode=" + nColumnCode;

            // Fetches one page of rows for the filter. When the result is null, the else branch
            // shows a placeholder row and both counts stay 0.
            DataSet ds = BusLogRule.GetLogList(sWhere, nCurrentPage, nRowNumPerPage);

            if (ds != null)
            {
                columnRepeater.DataSource = ds.Tables[0];
                columnRepeater.DataBind();

                // The total match count is read from the TotalNum column of the first returned
                // row.
                nTotalCount = ComStringHelper.IntParse(ds.Tables[0].Rows[0]["TotalNum"].ToString());//总数
                // The page count rounds up: 31 rows at 15 per page gives 31/15 ≈ 2.07, and the
                // ceiling is 3 pages.
                nPageCount = ComStringHelper.IntParse(System.Math.Ceiling(double.Parse(nTotalCount.ToString()) / nRowNumPerPage).ToString());//总页数
                ds.Dispose();

            }
            else
            {

                // Placeholder row spanning the six columns of the log table.
                tbodyDiv.Text = "<tr><td colspan=6>暂无信息</td></tr>";

            }
            // The pager is built in both branches; after a null result it receives 0 pages and 0
            // rows.
            LblPageNavigator.Text = ComPageHelper.PaginationImage(nCurrentUrl, nCurrentPage, nPageCount, nRowNumPerPage, nTotalCount, 1);

        }
        #endregion

        #region 日志查询
        /// <summary>
        /// Works like LogDisplay but narrows the list to logs whose user name contains txtUserName
        /// and whose title or info contains txtKeywords.
        /// </summary>
        private void LogQuery()
        {
            string sWhere = "where 1=1 ";
            int nTotalCount = 0;
            int nPageCount = 0;

            string nUserName = ComStringHelper.StringParse(Request["txtUserName"]);
            string nKeywords = ComStringHelper.StringParse(Request["txtKeywords"]);

            // Both search terms are URL-encoded into the pager URL with type=query, so later pages
            // repeat the same filter.
            nCurrentUrl = "logList.aspx?type=query&ColumnCode=" + nColumnCode + "&txtUserName=" + HttpUtility.UrlEncode(nUserName) + "&txtKeywords=" + HttpUtility.UrlEncode(nKeywords);

            // Quotes in the term are doubled before it goes into the LIKE pattern. An empty term
            // gives '%%', which matches any non-null value.
            sWhere = sWhere + " and LogUserName like '%" + EscapeSqlLiteral(nUserName) + "%'";
            // The keyword may match either the title or the info; the parentheses keep this OR
            // from overriding the user name condition.
            sWhere = sWhere + " and (LogTitle like '%" + EscapeSqlLiteral(nKeywords) + "%'";
            sWhere = sWhere + " or LogInfo like '%" + EscapeSqlLiteral(nKeywords) + "%')";

            DataSet ds = BusLogRule.GetLogList(sWhere, nCurrentPage, nRowNumPerPage);

            if (ds != null)
            {
                columnRepeater.DataSource = ds.Tables[0];
                columnRepeater.DataBind();

                nTotalCount = ComStringHelper.IntParse(ds.Tables[0].Rows[0]["TotalNum"].ToString());//总数
                nPageCount = ComStringHelper.IntParse(System.Math.Ceiling(double.Parse(nTotalCount.ToString()) / nRowNumPerPage).ToString());//总页数
                ds.Dispose();

            }
            else
            {

                tbodyDiv.Text = "<tr><td colspan=6>暂无信息</td></tr>";
            }

            LblPageNavigator.Text = ComPageHelper.PaginationImage(nCurrentUrl, nCurrentPage, nPageCount, nRowNumPerPage, nTotalCount, 1);
        }

        /// <summary>
        /// Doubles each single quote so it reads as one literal quote inside a quoted SQL string,
        /// e.g. O'Neil becomes O''Neil; null gives the empty string.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        #endregion

        #region 批量锁定和解锁
        /// <summary>
        /// Locks (nState 1) or unlocks (nState 0) each log checked on the posted page.
        /// </summary>
        private void LogForbid(int nState)
        {
            int nTempResult = 1;
            int nResult = 0;

            int nReturnResult = 1;

            // Checkboxes are named check0, check1, … and are paired with fields LogID0, LogID1, …;
            // only indexes below nRowNumPerPage are scanned.
            for (int i = 0; i < nRowNumPerPage; i++)
            {
                if (Request["check" + i] != null)
                {
                    DmAdminLog dmLog = new DmAdminLog();
                    dmLog.LogID = ComStringHelper.IntParse(Request["LogID" + i]);
                    dmLog.State = nState;
                    nResult = BusLogRule.LogForbid(dmLog);
                    // nTempResult drops to 0 once any update returns something other than 1, and
                    // later successes never restore it: results 1, 0, 1 give 0.
                    if (nResult == 1 && nTempResult == 1)
                        nTempResult = 1;
                    else
                        nTempResult = 0;

                }



            }

            // With no box checked, the loop updates nothing and the reply stays "1".
            if (nTempResult != 1)
            {
                nReturnResult = 0;
            }

            if (nState == 1)
            {
                BusEventLogRule.WriteEvent("日志管理", nReturnResult == 1 ? "日志锁定成功!" : "日志锁定失败!");
            }
            else
            {
                BusEventLogRule.WriteEvent("日志管理", nReturnResult == 1 ? "日志解锁成功!" : "日志解锁失败!");
            }

            // The caller receives the plain text "1" or "0"; Response.End stops the page so that
            // no markup follows.
            Response.Write(nReturnResult.ToString());
            Response.End();

        }
        #endregion

        #region 批量删除
        /// <summary>
        /// Deletes each checked log on the posted page, pairing checkN with LogIDN exactly as
        /// LogForbid does.
        /// </summary>
        private void LogDelete()
        {
            int nResult = 0;

            int nReturnResult = 1;

            for (int i = 0; i < nRowNumPerPage; i++)
            {
                if (Request["check" + i] != null)
                {
                    DmAdminLog dmLog = new DmAdminLog();
                    dmLog.LogID = ComStringHelper.IntParse(Request["LogID" + i]);
                    // An exception from one delete counts as a failure for that row, and the loop
                    // still goes on to the remaining rows.
                    try
                    {
                        nResult = BusLogRule.LogDelete(dmLog);

                    }
                    catch
                    {
                        nResult = 0;
                    }

                    //任何一条删除失败都返回失败
                    if (nResult != 1)
                    {
                        nReturnResult = 0;
                    }
                }



            }

            // A single event record covers the whole batch, with success only if every checked row
            // returned 1.
            BusEventLogRule.WriteEvent("删除日志", nReturnResult == 1 ? "批量删除成功!" : "批量删除失败!");

            Response.Write(nReturnResult.ToString());
            Response.End();

        }
        #endregion

        #region 清空日志
        /// <summary>
        /// Removes all logs with one BusLogRule.LogAllDelete call and writes its return value as
        /// the whole response.
        /// </summary>
        private void LogAllDelete()
        {

            int nResult = 1;

            nResult = BusLogRule.LogAllDelete();
            BusEventLogRule.WriteEvent("删除日志", "日志全部清空成功!");
            Response.Write(nResult.ToString());
            Response.End();
        }
        #endregion
    }
}
