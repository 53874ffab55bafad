/*
 * Serves the role-list page and the requests behind it: Page_Load checks the session, resolves the
 * column and paging values from the query string, and then picks one handler by the "type"
 * parameter after a permission check for that column. RoleDisplay and RoleQuery both fill
 * columnRepeater and the pager from BusRoleRule.GetRoleList, and they differ only in the WHERE
 * text they build. RoleAdd, RoleModify, RoleForbid and RoleDelete read form fields into a
 * DmAdminUser, call the matching BusRoleRule method, write its integer result as the whole
 * response body, and end the request. The column and paging fields must be set in Page_Load before
 * any handler runs, because every handler reads them.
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
using Branovo.Business.Column;
using System.Web.Services;
using Branovo.Business.AdminUser;

namespace Renrorel.UI.Manager.AdminUser
{
    public partial class roleList : System.Web.UI.Page
    {
        /// <summary>
        /// 栏目流水号
        /// </summary>
        protected int nColumnID = 0;
        /// <summary>
        /// 栏目编码
        /// </summary>
        protected string nColumnCode = "";
        /// <summary>
        /// 当前页
        /// </summary>
        protected int nCurrentPage = 1;
        /// <summary>
        /// 每页显示行数
        /// </summary>
        protected int nRowNumPerPage = 0;
        /// <summary>
        /// 默认每页显示行数
        /// </summary>
        protected int nInitRowNumPerPage = CommonClass.StaticVariable.DefaultRowNumPerPageSmall;
        /// <summary>
        /// Declared for use outside this class; none of the methods here read or write it.
        /// </summary>
        protected int nIndex = 0;
        /// <summary>
        /// 初始化请求
        /// </summary>
        protected string nCurrentInitUrl = "";
        /// <summary>
        /// RoleDisplay or RoleQuery sets this, and it is passed to ComPageHelper.PaginationImage as
        /// the base address for the page links.
        /// </summary>
        protected string nCurrentUrl = "";
        /// <summary>
        /// 当前请求URL
        /// </summary>
        protected string nCurrentRequestUrl = "#";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs before anything else so that no list or change request is served without a
            // valid session.
            CommonClass.SessionEntity.ValidSession();

            // The column ID from the query string is only a fallback, because a non-empty
            // ColumnCode replaces it below.
            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");
            // When both are given, ColumnCode wins; the ID it resolves to is the one every
            // permission check below uses.
            if (nColumnCode != "")
            {
                nColumnID = BusColumnRule.GetColumnIDByColumnCode(nColumnCode);
            }

            // Rebuilds the current address from the "Url" server variable plus the raw query
            // string; if there is no query string, it ends with a bare "?".
            nCurrentRequestUrl = Request.ServerVariables["Url"] + "?" + Request.ServerVariables["QUERY_STRING"];
            // Base address with only the column code, without paging or filter parameters.
            nCurrentInitUrl = "roleList.aspx?ColumnCode=" + nColumnCode;
            nCurrentPage = ComStringHelper.IntParse(Request.QueryString["CurrentPage"]);
            // A CurrentPage that parses to 0 falls back to page 1, so the page number sent to
            // GetRoleList is never 0.
            if (nCurrentPage == 0)
            {
                nCurrentPage = 1;
            }
            nRowNumPerPage = ComStringHelper.IntParse(Request.QueryString["RowNumPerPage"]);
            // A RowNumPerPage that parses to 0 falls back to the default. Besides giving a
            // sensible page size, this keeps the later division by nRowNumPerPage from dividing by
            // zero.
            if (nRowNumPerPage == 0)
            {
                nRowNumPerPage = nInitRowNumPerPage;
            }

            #region 请求功能实现
            string strType = "";
            // A missing "type" is treated like an empty one, so the plain page address shows the
            // list.
            if (Request.QueryString["type"] == null)
            {
                strType = "";
            }
            else
            {
                strType = ComStringHelper.GetSafeString(Request.QueryString["type"].ToString());
            }
            // Each action is checked with its own right code before its handler runs: show and
            // query use "r", add "w", modify and forbid "m", delete "d". A type value matching
            // none of these runs no handler, and the page renders unbound.
            if (strType == "show" || strType == "")
            {
                //判断操作权限
                CommonClass.OperatorRight.IsCodeRight(nColumnID, "r");
                RoleDisplay();
            }
            else if (strType == "add")
            {
                //判断操作权限
                CommonClass.OperatorRight.IsCodeRight(nColumnID, "w");
                RoleAdd();
            }
            else if (strType == "modify")
            {
                //判断操作权限
                CommonClass.OperatorRight.IsCodeRight(nColumnID, "m");
                RoleModify();
            }
            else if (strType == "query")
            {
                //判断操作权限
                CommonClass.OperatorRight.IsCodeRight(nColumnID, "r");
                RoleQuery();
            }
            else if (strType == "forbid")
            {
                //判断操作权限
                CommonClass.OperatorRight.IsCodeRight(nColumnID, "m");
                RoleForbid();
            }
            else if (strType == "delete")
            {
                //判断操作权限
                CommonClass.OperatorRight.IsCodeRight(nColumnID, "d");
                RoleDelete();
            }
            #endregion
        }

        /// <summary>
        /// 列表
        /// </summary>
        private void RoleDisplay()
        {
            // Starting with "where 1=1 " lets each later condition begin with "and" without
            // checking whether it is the first one.
            string strWhere = "where 1=1 ";
            int nTotalNumber = 0;
            int nTotalPage = 0;
            nCurrentUrl = "roleList.aspx?ColumnCode=" + nColumnCode;

            // Only rows with GroupOrUser 0 are listed; RoleQuery applies the same restriction.
            strWhere += "and GroupOrUser=0";

            // The business layer does the paging and is given the page number and page size; each
            // returned row carries the full match count in its TotalNum column.
            DataSet nDs = BusRoleRule.GetRoleList(strWhere, nCurrentPage, nRowNumPerPage);
            //数据库判读
            if (nDs != null)
            {
                columnRepeater.DataSource = nDs.Tables[0];
                columnRepeater.DataBind();
                // The total comes from the first row's TotalNum, not from the number of rows
                // returned, which is only one page.
                nTotalNumber = ComStringHelper.IntParse(nDs.Tables[0].Rows[0]["TotalNum"].ToString());
                // Page count is the total divided by page size, rounded up; for example, 31 rows
                // at 15 per page gives 31/15 = 2.07, which rounds up to 3 pages.
                nTotalPage = ComStringHelper.IntParse(Math.Ceiling(double.Parse(nTotalNumber.ToString()) / nRowNumPerPage).ToString());
                nDs.Dispose();
            }
            else
            {
                // A null DataSet is shown as a single "no information" row spanning six columns.
                // The totals stay 0, so the pager below is built for zero pages.
                tbodyDiv.Text = "<tr><td colspan=6>暂无信息</td></tr>";
            }
            LblPageNavigator.Text = ComPageHelper.PaginationImage(nCurrentUrl, nCurrentPage, nTotalPage, nRowNumPerPage, nTotalNumber, 1);
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void RoleQuery()
        {
            // Same paging flow as RoleDisplay, except that the WHERE text also filters by the
            // submitted search fields.
            string strWhere = "where 1=1 ";
            int nTotalNumber = 0;
            int nTotalPage = 0;

            DmAdminUser nDmAdminUser = new DmAdminUser();
            nDmAdminUser.UserName = ComStringHelper.StringParse(Request["txtUserName"]);
            nDmAdminUser.TrueName = ComStringHelper.StringParse(Request["txtTrueName"]);
            nDmAdminUser.OrganName = ComStringHelper.StringParse(Request["txtOrganName"]);
            nDmAdminUser.Remark = ComStringHelper.StringParse(Request["txtRemark"]);
            nDmAdminUser.Sort = ComStringHelper.IntParse(Request["txtSort"]);

            // The pager base address carries type=query and the URL-encoded filter values, so
            // moving to another page repeats the same search.
            nCurrentUrl = "roleList.aspx?type=query&ColumnCode=" + nColumnCode + "&txtUserName=" + HttpUtility.UrlEncode(nDmAdminUser.UserName) + "&txtTrueName=" + HttpUtility.UrlEncode(nDmAdminUser.TrueName) + "&txtOrganName=" + HttpUtility.UrlEncode(nDmAdminUser.OrganName);

            strWhere += " and GroupOrUser=0";
            // Each filter becomes a LIKE '%value%' match with its single quotes doubled by
            // SqlQuote. An empty field becomes '%%', which matches any non-null value.
            strWhere += " and UserName like '%" + SqlQuote(nDmAdminUser.UserName) + "%'";
            strWhere += " and TrueName like '%" + SqlQuote(nDmAdminUser.TrueName) + "%'";
            strWhere += " and OrganName like '%" + SqlQuote(nDmAdminUser.OrganName) + "%'";
           
            DataSet nDs = BusRoleRule.GetRoleList(strWhere, nCurrentPage, nRowNumPerPage);
            if (nDs != null)
            {
                columnRepeater.DataSource = nDs.Tables[0];
                columnRepeater.DataBind();
                nTotalNumber = ComStringHelper.IntParse(nDs.Tables[0].Rows[0]["TotalNum"].ToString());
                nTotalPage = ComStringHelper.IntParse(Math.Ceiling(double.Parse(nTotalNumber.ToString()) / nRowNumPerPage).ToString());
                nDs.Dispose();
            }
            else
            {
                tbodyDiv.Text = "<tr><td colspan=6>暂无信息</td></tr>";
            }
            LblPageNavigator.Text = ComPageHelper.PaginationImage(nCurrentUrl, nCurrentPage, nTotalPage, nRowNumPerPage, nTotalNumber, 1);
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlQuote(string value)
        {
            // Null becomes an empty string, and each ' becomes '' so the value stays inside its
            // SQL string literal; for example, O'Neil becomes O''Neil.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 添加
        /// </summary>
        private void RoleAdd()
        {
            // Builds the new record from the form fields and takes the creator from the session
            // user name.
            DmAdminUser nDmAdminUser = new DmAdminUser();
            nDmAdminUser.UserName = ComStringHelper.StringParse(Request["txtUserName"]);
            nDmAdminUser.TrueName = ComStringHelper.StringParse(Request["txtTrueName"]);
            // The new record gets a random 15-character password from RndCharsCode instead of a
            // value from the form.
            nDmAdminUser.Password = ComStringHelper.RndCharsCode(15);
            nDmAdminUser.OrganName = ComStringHelper.StringParse(Request["txtOrganName"]);
            nDmAdminUser.OrganID = ComStringHelper.IntParse(Request["txtOrganID"]);
            nDmAdminUser.AddUser = ComStringHelper.StringParse(Session["UserNameSession"]);
            nDmAdminUser.Remark = ComStringHelper.StringParse(Request["txtRemark"]);
            nDmAdminUser.Sort = ComStringHelper.IntParse(Request["txtSort"]);
            // New records start with State 1.
            nDmAdminUser.State = 1;
             
            int nRet = BusRoleRule.RoleAdd(nDmAdminUser);
            
            // The integer from RoleAdd is the only body of the response. Response.End stops the
            // page at this point, so no list markup follows it.
            Response.Write(nRet.ToString());
            Response.End(); 
        }

        /// <summary>
        /// 修改
        /// </summary>
        private void RoleModify()
        {
            DmAdminUser nDmAdminUser = new DmAdminUser();
            // Unlike RoleAdd, the password here is taken from the posted txtPassword field, and
            // UserID identifies the record to change.
            nDmAdminUser.UserID = ComStringHelper.IntParse(Request["txtUserID"]);
            nDmAdminUser.UserName = ComStringHelper.StringParse(Request["txtUserName"]);
            nDmAdminUser.TrueName = ComStringHelper.StringParse(Request["txtTrueName"]);
            nDmAdminUser.Password = ComStringHelper.StringParse(Request["txtPassword"]);
            nDmAdminUser.OrganName = ComStringHelper.StringParse(Request["txtOrganName"]);
            nDmAdminUser.OrganID = ComStringHelper.IntParse(Request["txtOrganID"]);
            nDmAdminUser.AddUser = ComStringHelper.StringParse(Session["UserNameSession"]);
            nDmAdminUser.Remark = ComStringHelper.StringParse(Request["txtRemark"]);
            nDmAdminUser.Sort = ComStringHelper.IntParse(Request["txtSort"]);

            int nRet = BusRoleRule.RoleModify(nDmAdminUser);

            Response.Write(nRet.ToString());
            Response.End();
        }

        /// <summary>
        /// 停用和启用
        /// </summary>
        private void RoleForbid()
        {
            DmAdminUser nDmAdminUser = new DmAdminUser();
            nDmAdminUser.UserID = ComStringHelper.IntParse(Request["txtUserID"]);
            nDmAdminUser.TrueName = ComStringHelper.StringParse(Request["txtTrueName"]);
            nDmAdminUser.AddUser = ComStringHelper.StringParse(Session["UserNameSession"]);
            // The posted txtState is the current state, and the code stores its opposite: 0
            // becomes 1, and any other value, such as 1 or 2, becomes 0.
            nDmAdminUser.State = ComStringHelper.IntParse(Request["txtState"]);
            if (nDmAdminUser.State == 0)
            {
                nDmAdminUser.State = 1;
            }
            else
            {
                nDmAdminUser.State = 0;
            }

            // The toggled state is passed to RoleForbid together with the user ID and the session
            // user name.
            int nRet = BusRoleRule.RoleForbid(nDmAdminUser);
            
            Response.Write(nRet.ToString());
            Response.End(); 
        }

        /// <summary>
        /// 删除
        /// </summary>
        private void RoleDelete()
        {
            int nRet = 0;
            DmAdminUser nDmAdminUser = new DmAdminUser();
            // Only the user ID and user name are passed to RoleDelete.
            nDmAdminUser.UserID = ComStringHelper.IntParse(Request["txtUserID"]);
            nDmAdminUser.UserName = ComStringHelper.StringParse(Request["txtUserName"]);

            nRet =BusRoleRule.RoleDelete(nDmAdminUser);
            // Writes the delete result as the whole response and ends the request, like the other
            // change handlers.
            Response.Write(nRet.ToString());
            Response.End();
        }
    }
}
