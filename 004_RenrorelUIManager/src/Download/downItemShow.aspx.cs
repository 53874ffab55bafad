/*
 * Shows the detail of one download item, read by InfoID, under a navigator built from the
 * ColumnCode query value. The session is checked first, and the read right is then checked against
 * the column the item itself belongs to rather than the column in the query. The title, the
 * download link, a property line and the summary are written into labels.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Branovo.Business;
using Branovo.Common;
using Branovo.Business.Column;
using Branovo.Business.Download;
using Branovo.DataModel;
/**
* 功能描述：下载信息详细信息显示
*/
namespace Renrorel.UI.Manager.Download
{
    public partial class downItemShow : System.Web.UI.Page
    {
        protected int nColumnID = 0;
        protected string nColumnCode = "";
        protected string nColumnName = "";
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
            int nInfoID = ComStringHelper.QueryIntParse("InfoID");
         
            // A non-empty ColumnCode replaces the ColumnID parameter.
            if (nColumnCode != "")
            {
                //通过栏目编号得到栏目的ID
                nColumnID = BusColumnRule.GetColumnIDByColumnCode(nColumnCode);
            }
            string strNavigator = "";
            strNavigator= BusColumnRule.GetParentColumnNameListByCode(nColumnCode);
            nColumnName = BusColumnRule.GetColumnFieldByOtherField("ColumnName", "ColumnCode", nColumnCode);
            lblNavigator.Text = strNavigator;
                DmDownload dmItem = new DmDownload();
                dmItem.InfoID = nInfoID;
                // The object returned by the lookup replaces dmItem; every field shown below comes
                // from it.
                dmItem = BusDownRule.GetDownItem(dmItem);
                //读取权限按下载信息所在的栏目检查
                Renrorel.UI.Manager.CommonClass.OperatorRight.IsCodeRight(BusColumnRule.GetColumnIDByColumnCode(dmItem.ColumnCode), "r");
                // A save path longer than four characters counts as an attached file; a path of
                // four characters or fewer, an empty one included, gives a plain title and the
                // 无下载文件! notice.
                if (dmItem.PictureSavePath.ToString().Length > 4)
                {
                    // The title gets an image icon whose inner attribute carries the path, and the
                    // bottom label gets a link that points straight at that path.
                    lblTitle.Text = dmItem.Title.ToString() + "&nbsp;&nbsp;<span class='iconDown icon-image' style='width:16px;height:16px' inner=\"" + dmItem.PictureSavePath + "\">&nbsp;</span>";
                    lblBottom.Text = "<a id=\"btnDown\" class=\"easyui-linkbutton\"   icon=\"icon-undo\" href=\"" + dmItem.PictureSavePath.ToString() + "\" >下载</a>";
                }
                else
                {
                    lblTitle.Text = dmItem.Title.ToString();
                    
                    lblBottom.Text = "无下载文件!";

                }
                    // Source, input user, modify user, add time and publish time are joined on one
                    // line, each pair separated by four non-breaking spaces.
                    lblProperty.Text = "来源："+ dmItem.Source.ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;" +
                        "录入人：" + dmItem.InputBy.ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;" +
                        "修改人：" + dmItem.ModifyBy.ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;" +
                        "录入时间：" + dmItem.AddTime.ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;" +
                        "发布时间：" + dmItem.PublishTime.ToString();
                    lblContent.Text= dmItem.Summary.ToString();
            

        }
    }
}
