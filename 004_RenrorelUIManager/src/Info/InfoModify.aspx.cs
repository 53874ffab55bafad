/*
 * Edits one info item. On a first, non-postback load it fetches the item named by the InfoID query
 * value through BusInfoRule.GetInfoItem and fills the form controls. On a request with type=modify
 * it rebuilds a DmInfo from the posted fields, saves it with BusInfoRule.InfoModifySingle and
 * writes the numeric result as the entire response. Page_Load validates the session and sets the
 * column navigation text on every request. The display step runs before the modify branch.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Branovo.Common;
using Branovo.Business.Column;
using Branovo.Business.Info;
using Branovo.DataModel;

namespace Renrorel.UI.Manager.Info
{
    public partial class infoModify : System.Web.UI.Page
    {
        #region 变量定义

        /// <summary>
        /// Column ID from the query string; the modify branch checks the w right against it.
        /// </summary>
        protected int nColumnID = 0;
		protected string nColumnCode = "";


		protected int nCurrentPage = 1;	

		protected int nRowNumPerPage = 0;
		
		protected int nInitRowNumPerPage = 15;
		
		protected string nCurrentUrl = "";

		protected int nIndex = 0;
		
		protected string nCurrentRequestUrl = "#";
		
		#endregion 

	
        #region 页面初始化事件

        protected void Page_Load(object sender, System.EventArgs e)
        {
            CommonClass.SessionEntity.ValidSession();

            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");
            // Item ID used only by the first-load display. InfoModify takes the ID from the posted
            // txtInfoID instead.
            int nInfoID = ComStringHelper.QueryIntParse("InfoID");

            string nColumnNameList = "";
            nColumnNameList = BusColumnRule.GetParentColumnNameListByCode(nColumnCode);
            lblNavigator.Text = nColumnNameList;

            // Filling only on the first load keeps edited values intact across postbacks.
            if (!IsPostBack)
            {
                InfoDisplay(nInfoID);
            }
			
			string nType ;
			
			if (Request.QueryString["type"] == null)
			{
				nType = "";
			}
			else
			{
				nType = ComStringHelper.GetSafeString(Request.QueryString["type"].ToString()) ;
			}
			

				// On a non-postback type=modify request, InfoDisplay runs first and then
				// InfoModify, whose Response.End ends the page.
				if (nType == "modify")
				{
					CommonClass.OperatorRight.IsCodeRight(nColumnID, "w");
                    InfoModify();
                }


            

		}

        #endregion
        #region 自定义方法

		/// <summary>
		/// Loads the item by setting only InfoID on a DmInfo and replacing it with what GetInfoItem
		/// returns, then copies its fields into the controls.
		/// </summary>
		private void InfoDisplay(int nInfoID)
		{

            DmInfo objInfo = new DmInfo();
            objInfo.InfoID = nInfoID;
            objInfo = BusInfoRule.GetInfoItem(objInfo);

            // The hidden ID field is what InfoModify reads back, which ties the post to this item.
            txtInfoID.Value = nInfoID.ToString();
            txtTitle.Value = objInfo.Title.ToString();
            txtSubTitle.Value = objInfo.SubTitle.ToString();
            txtKeywords.Value = objInfo.Keywords.ToString();
            // The time is shown as yyyy-MM-dd HH:mm:ss, which InfoModify parses back with
            // DateTime.Parse.
            txtPublishTime.Value = objInfo.PublishTime.ToString("yyyy-MM-dd HH:mm:ss");
            txtTitleColor.Value = objInfo.TitleColor.ToString();
            txtSource.Value = objInfo.Source.ToString();
            txtPictureSavePath.Value = objInfo.PictureSavePath.ToString();
            // The flags are stored as numbers; a checkbox is ticked only when the value is 1.
            txtIsPictureNews.Checked = objInfo.IsPictureNews.ToString() == "1";
            txtIsComment.Checked = objInfo.IsComment.ToString() == "1";
            txtLanguage.Value = objInfo.Language.ToString();
            txtInfoContent.Value = objInfo.InfoContent.ToString();
		}


        /// <summary>
        /// Builds a complete DmInfo from the posted txt* fields, numeric ones through IntParse, and
        /// saves it as one record.
        /// </summary>
        private void InfoModify()
        {
            int nResult = 0;

            DmInfo objInfo = new DmInfo();
            
            objInfo.InfoID = ComStringHelper.IntParse(Request["txtInfoID"]);
            objInfo.InfoRndCode = ComStringHelper.StringParse(Request["txtInfoRndCode"]);
            objInfo.ColumnCode = ComStringHelper.StringParse(Request["txtColumnCode"]);
            objInfo.Title = ComStringHelper.StringParse(Request["txtTitle"]);
            objInfo.SubTitle = ComStringHelper.StringParse(Request["txtSubTitle"]);
            objInfo.TitleColor = ComStringHelper.StringParse(Request["txtTitleColor"]);
            objInfo.Keywords = ComStringHelper.StringParse(Request["txtKeywords"]);
            objInfo.Summary = ComStringHelper.StringParse(Request["txtSummary"]);
            objInfo.Source = ComStringHelper.StringParse(Request["txtSource"]);
            objInfo.Author = ComStringHelper.StringParse(Request["txtAuthor"]);
            objInfo.PictureName = ComStringHelper.StringParse(Request["txtPictureName"]);
            objInfo.PictureSavePath = ComStringHelper.StringParse(Request["txtPictureSavePath"]);
            objInfo.IsPictureNews = ComStringHelper.IntParse(Request["txtIsPictureNews"]);
            objInfo.IsComment = ComStringHelper.IntParse(Request["txtIsComment"]);
            objInfo.CharacterCode = ComStringHelper.StringParse(Request["txtCharacterCode"]);
            objInfo.Commend = ComStringHelper.IntParse(Request["txtCommend"]);
            objInfo.Language = ComStringHelper.StringParse(Request["txtLanguage"]);
            objInfo.InfoSort = ComStringHelper.IntParse(Request["txtInfoSort"]);
            objInfo.Clicks = ComStringHelper.IntParse(Request["txtClicks"]);
            objInfo.RelationID = ComStringHelper.StringParse(Request["txtRelationID"]);
            objInfo.RelationStr = ComStringHelper.StringParse(Request["txtRelationStr"]);
            // Both InputBy and ModifyBy are set to the session user; the form cannot set either.
            objInfo.InputBy = ComStringHelper.StringParse(Session["UserNameSession"]);
            objInfo.ModifyBy = ComStringHelper.StringParse(Session["UserNameSession"]);
            objInfo.CheckBy = ComStringHelper.StringParse(Request["txtCheckBy"]);
            
            // DateTime.Parse runs before the try, so a publish time it cannot parse throws instead
            // of producing 0.
            objInfo.PublishTime = DateTime.Parse(ComStringHelper.StringParse(Request["txtPublishTime"]));
            objInfo.HtmlUrl = ComStringHelper.StringParse(Request["txtHtmlUrl"]);
            objInfo.IP = ComStringHelper.StringParse(Request["txtIP"]);
            objInfo.State = ComStringHelper.IntParse(Request["txtState"]);
            objInfo.SysSign = ComStringHelper.IntParse(Request["txtSysSign"]);
            // The content comes from the posted txtInfoContent textarea that InfoDisplay filled.
            objInfo.InfoContent = ComStringHelper.StringParse(Request["txtInfoContent"]);


            // Any exception from InfoModifySingle is reported as 0.
            try
            {
                nResult = BusInfoRule.InfoModifySingle(objInfo);
            }
            catch
            {
                nResult = 0;
            }

            // Response.End stops the page, so the caller receives only the number.
            Response.Write(nResult.ToString());
            Response.End();

        }

		#endregion
    }
}
