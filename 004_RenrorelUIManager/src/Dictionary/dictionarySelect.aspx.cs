/*
 * Renders a picker for dictionary entries: the children of one dictionary node are listed as links
 * that call client-side addSel or subSel with the entry code. Page_Load resolves the node from
 * DicCode, which overrides DicID, and looks up its name. It then either builds the full list into
 * LblContent or, for type=sublayer, writes only one node's child links as an HTML fragment and
 * ends the response. With two layers the full view lists the first-level entries and emits an
 * empty container, while the sublayer fragment holds one node's children plus a final link for
 * that node itself.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text;
using Branovo.Business.Dictionary;
using Branovo.Common;
/**
* 功能描述：根据字典的类型编号查询字典信息
*/
namespace Renrorel.UI.Manager.Dictionary
{
    public partial class dictionarySelect : System.Web.UI.Page
    {
        protected int nDicID = 0;
        protected string nDicCode = "";
        protected string nDicName = "";
        protected int nDicLayers = 0;
        protected string nReturnObjID = "";
        protected int nDicParentID = 0;
        protected int nDicGrandParentID = 0;
        protected int nCurrentPage = 1;
        protected int nRowNumPerPage = 0;
        protected int nInitRowNumPerPage = CommonClass.StaticVariable.DefaultRowNumPerPageSmall;
        protected string nCurrentUrl = "";
        protected int nIndex = 0;
        protected string nCurrentRequestUrl = "#";

        protected void Page_Load(object sender, EventArgs e)
        {
            nDicID = ComStringHelper.QueryIntParse("DicID");
            nDicCode = ComStringHelper.QueryStringParse("DicCode");
            // Only 1 and 2 produce output in DicDisplay; any other value leaves the list empty.
            nDicLayers = ComStringHelper.QueryIntParse("DicLayers");//字典列表的层次 
            nReturnObjID = ComStringHelper.QueryStringParse("ReturnObjID");
            
            // A non-empty DicCode wins over the DicID parameter, so a request with both lists the
            // children of the code's ID and ignores DicID.
            if (nDicCode != "")
            {
                nDicID = BusDicRule.GetDicIDByDicCode(nDicCode);
            }
            nDicName = BusDicRule.GetDicFieldByOtherField("DicName", "DicCode", nDicCode);
            // The name is HTML-encoded before it goes into the caption label.
            lblDicType.Text = HttpUtility.HtmlEncode(nDicName);
            string strType;
            if (Request.QueryString["type"] == null)
            {
                strType = "";
            }
            else
            {
                strType = ComStringHelper.GetSafeString(Request.QueryString["type"].ToString());
            }
            // An empty type renders the full list into the page, sublayer writes a fragment and
            // ends the response, and any other value renders the page with LblContent left empty.
            switch (strType)
            {
                case "":
                    DicDisplay();
                    break;
                case "sublayer":
                    DicSubDisplay();
                    break;
            }
        }
        #region 加载类别查询
        /// <summary>
        /// 类别查询
        /// </summary>
        private void DicDisplay()
        {
            string strWhere = "where 1=1 ";
            StringBuilder sb = new StringBuilder();
            // The filter selects the direct children of the resolved node; nDicID is an int, so
            // only a number is appended.
            strWhere = strWhere + " and DicParentID=" + nDicID;
            DataSet ds = BusDicRule.GetDicSubList(strWhere);

            if (!Object.Equals(ds, null))
            {
                int itemCount = ds.Tables[0].Rows.Count;
                DataRow viewItem;
                // Layer 1: each child is a final choice wired to addSel, placed in the list with
                // id item1.
                if (nDicLayers == 1)
                {
                    sb.Append("\r\n<div class='screenList'>\r\n<dl class='screenItem'  style='border:0px' id='item1'>\r\n");
                    for (int i = 0; i < itemCount; i++)
                    {
                        viewItem = ds.Tables[0].Rows[i];
                        // DicCode is JavaScript-encoded first and attribute-encoded second because
                        // it sits in a JS string literal inside an onclick attribute; the browser
                        // removes the attribute encoding before running the script, which leaves a
                        // properly quoted JS string.
                        sb.Append("<dd>○<a href=\"#\" title=\"" + HttpUtility.HtmlAttributeEncode(viewItem["DicName"].ToString()) + "\" onclick=\"addSel(this,'" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(viewItem["DicCode"].ToString())) + "');\">" + HttpUtility.HtmlEncode(viewItem["DicName"].ToString()) + "</a></dd>\r\n");
                    }
                    sb.Append("</dl>\r\n</div>\r\n<div class='clear screenListUnderline'></div>\r\n");
                }
                // Layer 2: children go into list item0 and call subSel with both code and name.
                if (nDicLayers == 2)
                {//否则需要进入另外的选择框添加第二层数据
                    sb.Append("\r\n<div class='screenList'>\r\n<dl class='screenItem screenSelect' style='border:0px' id='item0'>\r\n");
                    for (int i = 0; i < itemCount; i++)
                    {
                        viewItem = ds.Tables[0].Rows[i];
                        sb.Append("<dd>◇<a href=\"#\" title=\"" + HttpUtility.HtmlAttributeEncode(viewItem["DicName"].ToString()) + "\" onclick=\"subSel(this,'" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(viewItem["DicCode"].ToString())) + "','" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(viewItem["DicName"].ToString())) + "');\">" + HttpUtility.HtmlEncode(viewItem["DicName"].ToString()) + "</a></dd>\r\n");
                    }
                    sb.Append("</dl></div>\r\n<div class='clear screenListUnderline'></div><div class='screenList' style='clear:left;float:left'>\r\n");
                    // This empty item1 list is written out so that the second-layer entries have a
                    // place to go.
                    sb.Append("<dl class='screenItem' id='item1'></dl>\r\n");//第二层的容器
                    sb.Append("</div>\r\n<div class='clear screenListUnderline'></div>");
                }
                ds.Dispose();
            }

            // Runs even when the query returned null, leaving the content empty.
            LblContent.Text = sb.ToString();
        }
        #endregion
        #region 子节点查询
        /// <summary>
        /// 子节点查询
        /// </summary>
        private void DicSubDisplay()
        {
            string strWhere = "where 1=1 ";
            StringBuilder sb = new StringBuilder();
            string strReturn = "";
            // Same filter as DicDisplay: the direct children of the resolved node.
            strWhere = strWhere + " and DicParentID=" + nDicID;
            DataSet ds = BusDicRule.GetDicSubList(strWhere);
            if (!Object.Equals(ds, null))
            {
                int itemCount = ds.Tables[0].Rows.Count;
                DataRow viewItem;
                nDicName = BusDicRule.GetDicFieldByOtherField("DicName", "DicCode", nDicCode);
                for (int i = 0; i < itemCount; i++)
                {
                    viewItem = ds.Tables[0].Rows[i];
                    // These children call addSel, so entries in the second layer are final choices
                    // rather than further levels.
                    sb.Append("<dd>○<a href=\"#\" title=\"" + HttpUtility.HtmlAttributeEncode(viewItem["DicName"].ToString()) + "\" onclick=\"addSel(this,'" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(viewItem["DicCode"].ToString())) + "');\">" + HttpUtility.HtmlEncode(viewItem["DicName"].ToString()) + "</a></dd>\r\n");
                }
                ds.Dispose();
            }
            // After the children, the node itself is appended as a selectable entry, so a
            // second-layer list also offers its parent; this entry is written even when the query
            // returned null.
            sb.Append("<dd class='screenSubSelect'>◇<a href=\"#\" title=\"" + HttpUtility.HtmlAttributeEncode(nDicCode) + "\" onclick=\"addSel(this,'" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(nDicCode)) + "');\">" + HttpUtility.HtmlEncode(nDicName) + "</a></dd>\r\n");
            sb.Append("<div class='clear'></div>\r\n");
            strReturn = sb.ToString();
            // Only the fragment is sent; Response.End stops the page so none of its markup
            // follows.
            Response.Write(strReturn);
            Response.End();
        }
        #endregion
    }
}
