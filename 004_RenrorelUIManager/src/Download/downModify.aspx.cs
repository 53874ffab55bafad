using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Branovo.Business;
using Branovo.Business.Column;
using Branovo.Business.Download;
using Branovo.Business.Login;
using Branovo.Common;
using Branovo.DataModel;
using Renrorel.UI.Manager.CommonClass;

namespace Renrorel.UI.Manager.Download
{
    public class downModify : System.Web.UI.Page
    {
        protected Label lblNavigator;
        protected HtmlInputHidden txtInfoID;
        protected HtmlInputHidden txtColumnCode;
        protected HtmlInputHidden txtInfoRndCode;
        protected HtmlInputText txtTitle;
        protected HtmlInputText txtSubTitle;
        protected HtmlInputText txtKeywords;
        protected HtmlInputText txtPublishTime;
        protected HtmlSelect txtTitleColor;
        protected HtmlInputText txtSource;
        protected HtmlInputText txtPictureSavePath;
        protected HtmlSelect txtLanguage;
        protected HtmlTextArea txtSummary;

        protected int nColumnID = 0;
        protected string nColumnCode = "";


        protected int nCurrentPage = 1;
        protected int nRowNumPerPage = 0;
        protected int nInitRowNumPerPage = 15;
        protected string nCurrentUrl = "";
        protected int nIndex = 0;
        protected string nCurrentRequestUrl = "#";
        protected void Page_Load(object sender, EventArgs e)
        {



            SessionEntity.ValidSession();


            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");

            int nInfoID = ComStringHelper.QueryIntParse("InfoID");

            string currentPath = "";
            currentPath = BusColumnRule.GetParentColumnNameListByCode(nColumnCode);

            lblNavigator.Text = currentPath;

            if (!IsPostBack)
            {
                DownDisplay(nInfoID);
            }

            string type = (Request.QueryString["type"] == null) ? "" : ComStringHelper.GetSafeString(Request.QueryString["type"].ToString());

            if (type == "modify")
            {
                OperatorRight.IsCodeRight(nColumnID, "w");
                //新增
                DownModify();
            }

        }

        /// <summary>
        /// 根据ID获得信息详细信息
        /// </summary>
        /// <param name="nInfoID"></param>
        private void DownDisplay(int nInfoID)
        {


            DmDownload dmDown = new DmDownload();

            dmDown.InfoID = nInfoID;

            dmDown = BusDownRule.GetDownItem(dmDown);

            txtInfoID.Value = nInfoID.ToString();

            txtTitle.Value = dmDown.Title.ToString();
            txtSubTitle.Value = dmDown.SubTitle.ToString();
            txtKeywords.Value = dmDown.Keywords.ToString();
            txtPublishTime.Value = dmDown.PublishTime.ToString("yyyy-MM-dd HH:mm:ss");
            txtTitleColor.Value = dmDown.TitleColor.ToString();
            txtSource.Value = dmDown.Source.ToString();
            txtPictureSavePath.Value = dmDown.PictureSavePath.ToString();
            txtLanguage.Value = dmDown.Language.ToString();
            txtSummary.Value = dmDown.Summary.ToString();

        }

        /// <summary>
        /// 信息新增/修改
        /// </summary>
        private void DownModify()
        {
            int nTemp = 0;

            DmDownload dmInfo = new DmDownload();

            dmInfo.InfoID = ComStringHelper.IntParse(Request["txtInfoID"]);
            dmInfo.InfoRndCode = ComStringHelper.StringParse(Request["txtInfoRndCode"]);
            dmInfo.ColumnCode = ComStringHelper.StringParse(Request["txtColumnCode"]);
            dmInfo.Title = ComStringHelper.StringParse(Request["txtTitle"]);
            dmInfo.SubTitle = ComStringHelper.StringParse(Request["txtSubTitle"]);
            dmInfo.TitleColor = ComStringHelper.StringParse(Request["txtTitleColor"]);
            dmInfo.Keywords = ComStringHelper.StringParse(Request["txtKeywords"]);
            dmInfo.Summary = ComStringHelper.StringParse(Request["txtSummary"]);
            dmInfo.Source = ComStringHelper.StringParse(Request["txtSource"]);
            dmInfo.Author = ComStringHelper.StringParse(Request["txtAuthor"]);
            dmInfo.PictureName = ComStringHelper.StringParse(Request["txtPictureName"]);
            dmInfo.PictureSavePath = ComStringHelper.StringParse(Request["txtPictureSavePath"]);
            dmInfo.IsPictureNews = ComStringHelper.IntParse(Request["txtIsPictureNews"]);
            dmInfo.IsComment = ComStringHelper.IntParse(Request["txtIsComment"]);
            dmInfo.CharacterCode = ComStringHelper.StringParse(Request["txtCharacterCode"]);
            dmInfo.Commend = ComStringHelper.IntParse(Request["txtCommend"]);
            dmInfo.Language = ComStringHelper.StringParse(Request["txtLanguage"]);
            dmInfo.InfoSort = ComStringHelper.IntParse(Request["txtInfoSort"]);
            dmInfo.Clicks = ComStringHelper.IntParse(Request["txtClicks"]);
            dmInfo.RelationID = ComStringHelper.StringParse(Request["txtRelationID"]);
            dmInfo.RelationStr = ComStringHelper.StringParse(Request["txtRelationStr"]);
            dmInfo.InputBy = ComStringHelper.StringParse(Session["UserNameSession"]);
            dmInfo.ModifyBy = ComStringHelper.StringParse(Session["UserNameSession"]);
            dmInfo.CheckBy = ComStringHelper.StringParse(Request["txtCheckBy"]);
            dmInfo.PublishTime = DateTime.Parse(ComStringHelper.StringParse(Request["txtPublishTime"]));
            dmInfo.HtmlUrl = ComStringHelper.StringParse(Request["txtHtmlUrl"]);
            dmInfo.IP = ComStringHelper.StringParse(Request["txtIP"]);
            dmInfo.State = ComStringHelper.IntParse(Request["txtState"]);
            dmInfo.SysSign = ComStringHelper.IntParse(Request["txtSysSign"]);

            try
            {
                nTemp = BusDownRule.DownModifySingle(dmInfo);
            }
            catch
            {
                nTemp = 0;
            }
            Response.Write(nTemp.ToString());
            Response.End();
        }

    }
}
