/*
 * Serves the data dictionary page: lists dictionary entries one parent level at a time and answers
 * the page's scripted add, modify and delete requests. Rights are checked on the page's own column
 * (from ColumnCode, else ColumnID), never on a dictionary entry. Page_Load reads the parent's
 * DicLayer on every request, since both the path label and a new entry's layer depend on it, then
 * branches on type: show and query bind the repeater through DicBind, while add, modify and delete
 * check their right, write a result number and end the response.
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
using Branovo.Business.Dictionary;
using Renrorel.UI.Manager.CommonClass;

namespace Renrorel.UI.Manager.Dictionary
{
    /// <summary>
    /// 基础字典：按父字典分级列出字典，查询、新增、批量修改、删除（BusDicRule）
    /// </summary>
    public class dictionaryList : System.Web.UI.Page
    {
        protected Label lblNavigator;
        protected Label lblDicPath;
        protected Label tbodyDiv;
        protected Repeater columnRepeater;
        protected Label LblPageNavigator;

        protected int nColumnID = 0;
        protected string nColumnCode = "";
        /// <summary>
        /// 当前列出的父字典ID（0为顶级）
        /// </summary>
        protected int nDicParentID = 0;
        /// <summary>
        /// 父字典的层次
        /// </summary>
        protected int nDicParentLayer = 0;
        /// <summary>
        /// 父字典的父字典ID，返回上级使用
        /// </summary>
        protected int nDicGrandParentID = 0;
        /// <summary>
        /// 当前父字典下可以添加的字典代码
        /// </summary>
        protected string nAddCode = "";
        protected int nCurrentPage = 1;
        protected int nRowNumPerPage = 0;
        protected int nInitRowNumPerPage = 15;
        protected string nCurrentUrl = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs before anything else, so a visitor without a login reaches no action.
            SessionEntity.ValidSession();

            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");
            // ColumnCode, when present, replaces ColumnID as the column whose rights apply.
            if (nColumnCode != "")
            {
                nColumnID = BusColumnRule.GetColumnIDByColumnCode(nColumnCode);
            }
            lblNavigator.Text = BusColumnRule.GetParentColumnNameListByCode(nColumnCode);

            nDicParentID = ComStringHelper.IntParse(Request.QueryString["DicParentID"]);
            // Looked up even for parent 0, where DicAdd then ignores the value and uses layer 0.
            nDicParentLayer = ComStringHelper.IntParse(BusCommonRule.GetValueByScalar("DicLayer", "tbDictionary", "where DicID=" + nDicParentID));
            lblDicPath.Text = BusDicRule.GetParentDicNameListByID(nDicParentID, 1, nDicParentLayer, "");

            // A zero page becomes 1 and a zero page size becomes 15; the page size also bounds the
            // row indexes modify and delete read.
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

            // Any other type value falls through every branch and binds nothing.
            string type = (Request.QueryString["type"] == null) ? "" : ComStringHelper.GetSafeString(Request.QueryString["type"].ToString());

            if (type == "show" || type == "")
            {
                // r guards listing and search, w add, m modify, d delete; on refusal IsCodeRight
                // ends the response with noRight and the action never runs.
                OperatorRight.IsCodeRight(nColumnID, "r");
                nCurrentUrl = "dictionaryList.aspx?ColumnCode=" + nColumnCode + "&DicParentID=" + nDicParentID;
                // Entries directly under the parent, leaving out any entry recorded as its own
                // parent.
                DicBind("where DicParentID=" + nDicParentID + " and DicID<>DicParentID");
            }
            else if (type == "query")
            {
                OperatorRight.IsCodeRight(nColumnID, "r");
                string txtKeywords = ComStringHelper.StringParse(Request["txtKeywords"]);
                nCurrentUrl = "dictionaryList.aspx?type=query&ColumnCode=" + nColumnCode + "&txtKeywords=" + HttpUtility.UrlEncode(txtKeywords);
                // Doubling quotes keeps the keyword inside the literal, e.g. it's becomes like
                // '%it''s%'; the search ignores the current parent.
                string nLike = "like '%" + txtKeywords.Replace("'", "''") + "%'";
                DicBind("where (DicName " + nLike + " or DicCode " + nLike + ")");
            }
            else if (type == "add")
            {
                OperatorRight.IsCodeRight(nColumnID, "w");
                DicAdd();
            }
            else if (type == "modify")
            {
                OperatorRight.IsCodeRight(nColumnID, "m");
                DicModify();
            }
            else if (type == "delete")
            {
                OperatorRight.IsCodeRight(nColumnID, "d");
                DicDelete();
            }
        }

        /// <summary>
        /// 按条件分页列出字典
        /// </summary>
        private void DicBind(string where)
        {
            int totalNum = 0;
            int nPageCount = 0;
            nAddCode = BusDicRule.GetCurrentAddCode(nDicParentID);

            DataSet ds = BusDicRule.GetDicList(where, nCurrentPage, nRowNumPerPage);
            // Null means nothing matched; otherwise TotalNum on the first row counts every match,
            // which drives the pager.
            if (ds != null)
            {
                columnRepeater.DataSource = ds.Tables[0];
                columnRepeater.DataBind();

                nDicGrandParentID = ComStringHelper.IntParse(ds.Tables[0].Rows[0]["DicGrandParentID"]);
                totalNum = ComStringHelper.IntParse(ds.Tables[0].Rows[0]["TotalNum"].ToString());
                // E.g. TotalNum 46 at 15 per page: ceiling(3.07) = 4 pages.
                nPageCount = ComStringHelper.IntParse(Math.Ceiling(double.Parse(totalNum.ToString()) / nRowNumPerPage).ToString());
                ds.Dispose();
            }
            else
            {
                //没有子字典时由父字典记录取上级
                nDicGrandParentID = ComStringHelper.IntParse(BusCommonRule.GetValueByScalar("DicParentID", "tbDictionary", "where DicID=" + nDicParentID));
                tbodyDiv.Text = "<tr><td colspan=11>暂无信息</td></tr>";
            }
            // With no rows both counts stay 0 for the pager.
            LblPageNavigator.Text = ComPageHelper.PaginationImage(nCurrentUrl, nCurrentPage, nPageCount, nRowNumPerPage, totalNum, 1);
        }

        /// <summary>
        /// 在当前父字典下新增字典，返回1成功,2代码重复,0失败
        /// </summary>
        private void DicAdd()
        {
            DmDictionary dmDic = new DmDictionary();
            dmDic.DicParentID = nDicParentID;
            // Top level is layer 0; otherwise the parent's layer plus one, e.g. a parent at layer
            // 1 gives 2.
            dmDic.DicLayer = (nDicParentID == 0) ? 0 : nDicParentLayer + 1;
            dmDic.DicName = ComStringHelper.StringParse(Request["txtDicName"]);
            dmDic.DicCode = ComStringHelper.StringParse(Request["txtDicCode"]);
            dmDic.DicSort = ComStringHelper.IntParse(Request["txtDicSort"]);
            // The same session key that OperatorRight compares with the AdminUser setting.
            dmDic.AddUser = ComStringHelper.StringParse(Session["UserNameSession"]);
            dmDic.SysSign = 0;

            // Writes only the number; Response.End stops the markup from rendering after it.
            Response.Write(BusDicRule.DicAdd(dmDic).ToString());
            Response.End();
        }

        /// <summary>
        /// 批量修改选中的字典，返回1成功,0失败,9字典不存在
        /// </summary>
        private void DicModify()
        {
            // Keeps the first result other than 1: results 1, 0, 9 give 0, and later checked rows
            // are still saved.
            int mod = 1;

            // Only rows whose check{i} field was posted are saved, each reading its fields
            // suffixed with the same index i.
            for (int i = 0; i < nRowNumPerPage; i++)
            {
                if (Request["check" + i] != null)
                {
                    DmDictionary dmDic = new DmDictionary();
                    dmDic.DicID = ComStringHelper.IntParse(Request["DicID" + i]);
                    dmDic.DicName = ComStringHelper.StringParse(Request["DicName" + i]);
                    dmDic.DicCode = ComStringHelper.StringParse(Request["DicCode" + i]);
                    dmDic.DicType = ComStringHelper.StringParse(Request["DicType" + i]);
                    dmDic.DicParentID = ComStringHelper.IntParse(Request["DicParentID" + i]);
                    dmDic.DicParameter = ComStringHelper.StringParse(Request["DicParameter" + i]);
                    dmDic.DefaultValue = ComStringHelper.StringParse(Request["DefaultValue" + i]);
                    dmDic.DicGroup = ComStringHelper.StringParse(Request["DicGroup" + i]);
                    dmDic.DicSort = ComStringHelper.IntParse(Request["DicSort" + i]);

                    // CurrentDicParentID{i} goes along with the row's possibly changed
                    // DicParentID.
                    int nTemp = BusDicRule.DicModifyBatch(dmDic, ComStringHelper.IntParse(Request["CurrentDicParentID" + i]));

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
        /// 删除选中的字典及其子字典（系统字典不删除）
        /// </summary>
        private void DicDelete()
        {
            // A single failure turns the result to 0, yet the remaining checked rows are still
            // deleted.
            int mod = 1;

            for (int i = 0; i < nRowNumPerPage; i++)
            {
                if (Request["check" + i] != null)
                {
                    if (BusDicRule.DeleteSubDic(ComStringHelper.IntParse(Request["DicID" + i]), 0) != 1)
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
