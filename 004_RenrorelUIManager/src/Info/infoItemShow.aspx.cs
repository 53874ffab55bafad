/*
 * Shows one info item read-only. After the session check, it resolves the column, navigator title
 * and column name from the query string and loads the item by InfoID. It then checks the read
 * right against the item's own column and fills the title, property and content labels from the
 * loaded item.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Branovo.DataModel;
using Branovo.Business.Column;
using Branovo.Common;
using Branovo.Business.Info;
using Renrorel.UI.Manager.CommonClass;

namespace Renrorel.UI.Manager.Info
{
    public class infoItemShow : System.Web.UI.Page
    {
        protected Label lblNavigator;
        protected Label lblTitle;
        protected Label lblProperty;
        protected Label lblContent;
        protected Label lblBottom;

        protected int nColumnID = 0;
        protected string nColumnCode = "";
        /// <summary>
        /// Filled in Page_Load by looking up ColumnName by the requested ColumnCode.
        /// </summary>
        protected string nColumnName = "";
        protected int nCurrentPage = 1;
        protected int nRowNumPerPage = 0;
        protected int nInitRowNumPerPage = 15;
        protected string nCurrentUrl = "";
        protected int nIndex = 0;
        protected string nCurrentRequestUrl = "#";
         
        protected void Page_Load(object sender, EventArgs e)
        {
           ///验证Session
            SessionEntity.ValidSession();

            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");
            // The item to show; the column passed in the query string is used only for the
            // navigator and name, not for the right check.
            int nInfoID = ComStringHelper.QueryIntParse("InfoID");

            if(nColumnCode!="")
            {
                nColumnID = BusColumnRule.GetColumnIDByColumnCode(nColumnCode);
            }

            string sNavigatorTitle = "";
            sNavigatorTitle = BusColumnRule.GetParentColumnNameListByCode(nColumnCode);
            nColumnName = BusColumnRule.GetColumnFieldByOtherField("ColumnName", "ColumnCode", nColumnCode);

            lblNavigator.Text = sNavigatorTitle;

            DmInfo dmItem = new DmInfo();
            dmItem.InfoID = nInfoID;

            // GetInfoItem returns a filled item, which replaces the one that held only InfoID.
            dmItem = BusInfoRule.GetInfoItem(dmItem);
            //读取权限按信息所在的栏目检查
            OperatorRight.IsCodeRight(BusColumnRule.GetColumnIDByColumnCode(dmItem.ColumnCode), "r");

            // A picture path longer than four characters adds an image icon to the title, with the
            // path HTML-encoded in its inner attribute; shorter paths, including empty ones, show
            // the title alone.
            if(dmItem.PictureSavePath.ToString().Length>4)
            {
                lblTitle.Text = HttpUtility.HtmlEncode(dmItem.Title.ToString()) + "&nbsp;&nbsp;<span class='iconInfo icon-image' style='width:16px;height:16px' inner=\"" + HttpUtility.HtmlEncode(dmItem.PictureSavePath.ToString()) + "\">&nbsp;</span>";
            }
            else
            {
                lblTitle.Text = HttpUtility.HtmlEncode(dmItem.Title.ToString());
            }

            // Source, input and modify names are HTML-encoded; each label is separated by four
            // non-breaking spaces.
            lblProperty.Text = "来源：" + HttpUtility.HtmlEncode(dmItem.Source.ToString()) + "&nbsp;&nbsp;&nbsp;&nbsp;录入人：" + HttpUtility.HtmlEncode(dmItem.InputBy.ToString()) + "&nbsp;&nbsp;&nbsp;&nbsp;修改人：" + HttpUtility.HtmlEncode(dmItem.ModifyBy.ToString()) + "&nbsp;&nbsp;&nbsp;&nbsp;录入时间：" + dmItem.AddTime.ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;发布时间：" + dmItem.PublishTime.ToString();

           
            lblContent.Text = dmItem.InfoContent.ToString();

        }

        
    }
}
