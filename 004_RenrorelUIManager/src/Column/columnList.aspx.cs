/*
 * Serves the column management page: lists the column tree one parent level at a time and answers
 * the page's scripted add, modify and delete requests. Page_Load checks the login, resolves the
 * column whose rights apply (from ColumnCode when given, else ColumnID), reads parent, page and
 * page size from the query string, then branches on type: show and query fill the repeater through
 * ColumnBind, while add, modify and delete check their own right, write only a result number and
 * end the response.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Branovo.Common;
using Branovo.DataModel;
using Branovo.Business.Column;
using Branovo.Business.CommonRule;
using Renrorel.UI.Manager.CommonClass;

namespace Renrorel.UI.Manager.Column
{
    /// <summary>
    /// 栏目管理：按父栏目分级列出栏目，查询、新增、批量修改、删除（BusColumnList、BusColumnRule）
    /// </summary>
    public class columnList : System.Web.UI.Page
    {
        protected Label lblNavigator;
        protected Label lblColumnPath;
        protected Label tbodyDiv;
        protected Repeater columnRepeater;
        protected Label LblPageNavigator;

        protected int nColumnID = 0;
        protected string nColumnCode = "";
        /// <summary>
        /// 当前列出的父栏目ID（0为顶级）
        /// </summary>
        protected int nColumnParentID = 0;
        /// <summary>
        /// 父栏目的父栏目ID，返回上级使用
        /// </summary>
        protected int nColumnGrandParentID = 0;
        /// <summary>
        /// 当前父栏目下可以添加的栏目代码
        /// </summary>
        protected string nAddCode = "";
        protected int nCurrentPage = 1;
        protected int nRowNumPerPage = 0;
        protected int nInitRowNumPerPage = 15;
        protected string nCurrentUrl = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Comes first, so without a login the response ends before any action runs.
            SessionEntity.ValidSession();

            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");
            // A ColumnCode wins over ColumnID; the navigator label is built from the code either
            // way, so with only ColumnID given it gets an empty code.
            if (nColumnCode != "")
            {
                nColumnID = BusColumnRule.GetColumnIDByColumnCode(nColumnCode);
            }
            lblNavigator.Text = BusColumnRule.GetParentColumnNameListByCode(nColumnCode);

            nColumnParentID = ComStringHelper.IntParse(Request.QueryString["ColumnParentID"]);
            lblColumnPath.Text = BusColumnRule.GetParentColumnNameListByID(nColumnParentID);

            // A CurrentPage of 0 becomes 1 and a RowNumPerPage of 0 becomes 15. RowNumPerPage also
            // fixes how many posted rows modify and delete scan.
            nCurrentPage = ComStringHelper.IntParse(Request.QueryString["CurrentPage"]);
            if (nCurrentPage == 0)
            {
                nCurrentPage = 1;
            }
            nRowNumPerPage = ComStringHelper.IntParse(Request.QueryString["RowNumPerPage"]);
            if (nRowNumPerPage == 0)
            {
                nRowNumPerPage = nInitRowNumPerPage;
            }

            // An unknown type matches no branch, so nothing is bound and the bare page renders.
            string type = (Request.QueryString["type"] == null) ? "" : ComStringHelper.GetSafeString(Request.QueryString["type"].ToString());

            if (type == "show" || type == "")
            {
                // Right letters: r to list or search, w to add, m to modify, d to delete; a
                // refusal ends the response with noRight, so the action after the check never
                // runs.
                OperatorRight.IsCodeRight(nColumnID, "r");
                nCurrentUrl = "columnList.aspx?ColumnCode=" + nColumnCode + "&ColumnParentID=" + nColumnParentID;
                // Children of the current parent; ColumnID<>ColumnParentID leaves out a row that
                // is its own parent.
                ColumnBind("where ColumnParentID=" + nColumnParentID + " and ColumnID<>ColumnParentID");
            }
            else if (type == "query")
            {
                OperatorRight.IsCodeRight(nColumnID, "r");
                string txtKeywords = ComStringHelper.StringParse(Request["txtKeywords"]);
                nCurrentUrl = "columnList.aspx?type=query&ColumnCode=" + nColumnCode + "&txtKeywords=" + HttpUtility.UrlEncode(txtKeywords);
                // Quotes are doubled so the keyword stays one SQL literal, e.g. it's gives like
                // '%it''s%'. The search covers all column records, not only those under the
                // current parent.
                string nLike = "like '%" + txtKeywords.Replace("'", "''") + "%'";
                ColumnBind("where (ColumnName " + nLike + " or ColumnCode " + nLike + ")");
            }
            else if (type == "add")
            {
                OperatorRight.IsCodeRight(nColumnID, "w");
                ColumnAdd();
            }
            else if (type == "modify")
            {
                OperatorRight.IsCodeRight(nColumnID, "m");
                ColumnModify();
            }
            else if (type == "delete")
            {
                OperatorRight.IsCodeRight(nColumnID, "d");
                ColumnDelete();
            }
        }

        /// <summary>
        /// 按条件分页列出栏目
        /// </summary>
        private void ColumnBind(string where)
        {
            int totalNum = 0;
            int nPageCount = 0;
            nAddCode = BusColumnRule.GetCurrentAddCode(nColumnParentID);

            DataSet ds = BusColumnList.GetColumnList(where, nCurrentPage, nRowNumPerPage);
            // A null DataSet is treated as no rows; otherwise the first row supplies TotalNum, the
            // count of all matches, not just of this page.
            if (ds != null)
            {
                columnRepeater.DataSource = ds.Tables[0];
                columnRepeater.DataBind();

                nColumnGrandParentID = ComStringHelper.IntParse(ds.Tables[0].Rows[0]["ColumnGrandParentID"]);
                totalNum = ComStringHelper.IntParse(ds.Tables[0].Rows[0]["TotalNum"].ToString());
                // Ceiling of TotalNum / rows per page: 31 rows at 15 per page gives ceiling(2.07)
                // = 3.
                nPageCount = ComStringHelper.IntParse(Math.Ceiling(double.Parse(totalNum.ToString()) / nRowNumPerPage).ToString());
                ds.Dispose();
            }
            else
            {
                //没有子栏目时由父栏目记录取上级
                nColumnGrandParentID = ComStringHelper.IntParse(BusCommonRule.GetValueByScalar("ColumnParentID", "tbColumn", "where ColumnID=" + nColumnParentID));
                tbodyDiv.Text = "<tr><td colspan=11>暂无信息</td></tr>";
            }
            LblPageNavigator.Text = ComPageHelper.PaginationImage(nCurrentUrl, nCurrentPage, nPageCount, nRowNumPerPage, totalNum, 1);
        }

        /// <summary>
        /// 在当前父栏目下新增栏目，返回1成功,2代码重复,0失败
        /// </summary>
        private void ColumnAdd()
        {
            DmColumn dmColumn = new DmColumn();
            dmColumn.ColumnParentID = nColumnParentID;
            // A top-level column keeps DmColumn's default layer; a child gets its parent's
            // ColumnLayer plus one, e.g. parent layer 2 gives 3.
            if (nColumnParentID != 0)
            {
                dmColumn.ColumnLayer = ComStringHelper.IntParse(BusCommonRule.GetValueByScalar("ColumnLayer", "tbColumn", "where ColumnID=" + nColumnParentID)) + 1;
            }
            dmColumn.ColumnName = ComStringHelper.StringParse(Request["txtColumnName"]);
            dmColumn.ColumnCode = ComStringHelper.StringParse(Request["txtColumnCode"]);
            dmColumn.AdminUrl = ComStringHelper.StringParse(Request["txtAdminUrl"]);
            dmColumn.SysSign = 0;

            // Only the result number is written; Response.End keeps the page markup from following
            // it.
            Response.Write(BusColumnList.ColumnAdd(dmColumn).ToString());
            Response.End();
        }

        /// <summary>
        /// 批量修改选中的栏目，返回1成功,0失败,9父栏目是自己所属的栏目
        /// </summary>
        private void ColumnModify()
        {
            // mod keeps the first result other than 1, so results 1, 9, 0 give 9; rows after a
            // failure are still saved.
            int mod = 1;

            // Row fields carry suffix i from 0 to nRowNumPerPage - 1; a row is saved only if
            // check{i} was posted, and rows past the page size are never read.
            for (int i = 0; i < nRowNumPerPage; i++)
            {
                if (Request["check" + i] != null)
                {
                    DmColumn dmColumn = new DmColumn();
                    dmColumn.ColumnID = ComStringHelper.IntParse(Request["ColumnID" + i]);
                    dmColumn.ColumnName = ComStringHelper.StringParse(Request["ColumnName" + i]);
                    dmColumn.ColumnCode = ComStringHelper.StringParse(Request["ColumnCode" + i]);
                    dmColumn.ColumnType = ComStringHelper.StringParse(Request["ColumnType" + i]);
                    dmColumn.ColumnParentID = ComStringHelper.IntParse(Request["ColumnParentID" + i]);
                    dmColumn.UserUrl = ComStringHelper.StringParse(Request["UserUrl" + i]);
                    dmColumn.AdminUrl = ComStringHelper.StringParse(Request["AdminUrl" + i]);
                    dmColumn.ColumnGroup = ComStringHelper.StringParse(Request["ColumnGroup" + i]);
                    dmColumn.ColumnSort = ComStringHelper.IntParse(Request["ColumnSort" + i]);

                    int nTemp = BusColumnList.ColumnModifyBatch(dmColumn, ComStringHelper.IntParse(Request["CurrentColumnParentID" + i]));

                    //第一个不成功的结果
                    if (nTemp != 1 && mod == 1)
                    {
                        mod = nTemp;
                    }
                }
            }

            Response.Write(mod.ToString());
            Response.End();
        }

        /// <summary>
        /// 删除选中的栏目及其子栏目（系统栏目不删除）
        /// </summary>
        private void ColumnDelete()
        {
            // Any failing row sets 0 but the loop goes on, so 0 can come back after other rows
            // were already deleted.
            int mod = 1;

            for (int i = 0; i < nRowNumPerPage; i++)
            {
                if (Request["check" + i] != null)
                {
                    if (BusColumnList.DeleteSubColumn(ComStringHelper.IntParse(Request["ColumnID" + i]), 0) != 1)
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
