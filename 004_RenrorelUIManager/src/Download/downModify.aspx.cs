/*
 * Shows one download record in an edit form and saves posted edits to it. Every request checks the
 * session and sets the breadcrumb from ColumnCode. A non-postback load fills the inputs from the
 * record named by the InfoID query value. When the query type is "modify", the request's fields
 * are copied into a DmDownload and passed to BusDownRule.DownModifySingle. Its numeric result is
 * written as the whole response.
 */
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


            // Unlike the list pages, ColumnCode is not converted here, so the "w" check below uses
            // the raw ColumnID query value.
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

            // type comes from the query string only; a missing value becomes "".
            string type = (Request.QueryString["type"] == null) ? "" : ComStringHelper.GetSafeString(Request.QueryString["type"].ToString());

            // On a first load that also carries type=modify, DownDisplay runs first and then the
            // save, which ends the response.
            if (type == "modify")
            {
                OperatorRight.IsCodeRight(nColumnID, "w");
                //修改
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

            // The returned object replaces the probe. Each ToString call below needs its field to
            // be non-null.
            dmDown = BusDownRule.GetDownItem(dmDown);

            txtInfoID.Value = nInfoID.ToString();

            txtTitle.Value = dmDown.Title.ToString();
            txtSubTitle.Value = dmDown.SubTitle.ToString();
            txtKeywords.Value = dmDown.Keywords.ToString();
            // This format is the text DateTime.Parse reads back when the form is saved.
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

            DmDownload dmDown = new DmDownload();

            // Request[...] searches the query string, form, cookies and server variables in that
            // order, so any of these can supply a field.
            dmDown.InfoID = ComStringHelper.IntParse(Request["txtInfoID"]);
            dmDown.InfoRndCode = ComStringHelper.StringParse(Request["txtInfoRndCode"]);
            dmDown.ColumnCode = ComStringHelper.StringParse(Request["txtColumnCode"]);
            dmDown.Title = ComStringHelper.StringParse(Request["txtTitle"]);
            dmDown.SubTitle = ComStringHelper.StringParse(Request["txtSubTitle"]);
            dmDown.TitleColor = ComStringHelper.StringParse(Request["txtTitleColor"]);
            dmDown.Keywords = ComStringHelper.StringParse(Request["txtKeywords"]);
            dmDown.Summary = ComStringHelper.StringParse(Request["txtSummary"]);
            dmDown.Source = ComStringHelper.StringParse(Request["txtSource"]);
            dmDown.Author = ComStringHelper.StringParse(Request["txtAuthor"]);
            dmDown.PictureName = ComStringHelper.StringParse(Request["txtPictureName"]);
            dmDown.PictureSavePath = ComStringHelper.StringParse(Request["txtPictureSavePath"]);
            dmDown.IsPictureNews = ComStringHelper.IntParse(Request["txtIsPictureNews"]);
            dmDown.IsComment = ComStringHelper.IntParse(Request["txtIsComment"]);
            dmDown.CharacterCode = ComStringHelper.StringParse(Request["txtCharacterCode"]);
            dmDown.Commend = ComStringHelper.IntParse(Request["txtCommend"]);
            dmDown.Language = ComStringHelper.StringParse(Request["txtLanguage"]);
            dmDown.InfoSort = ComStringHelper.IntParse(Request["txtInfoSort"]);
            dmDown.Clicks = ComStringHelper.IntParse(Request["txtClicks"]);
            dmDown.RelationID = ComStringHelper.StringParse(Request["txtRelationID"]);
            dmDown.RelationStr = ComStringHelper.StringParse(Request["txtRelationStr"]);
            // Both the input and the modify user come from the session user name, not from the
            // form.
            dmDown.InputBy = ComStringHelper.StringParse(Session["UserNameSession"]);
            dmDown.ModifyBy = ComStringHelper.StringParse(Session["UserNameSession"]);
            dmDown.CheckBy = ComStringHelper.StringParse(Request["txtCheckBy"]);
            // DateTime.Parse sits outside the try, so an empty or unparsable time throws instead
            // of writing 0.
            dmDown.PublishTime = DateTime.Parse(ComStringHelper.StringParse(Request["txtPublishTime"]));
            dmDown.HtmlUrl = ComStringHelper.StringParse(Request["txtHtmlUrl"]);
            dmDown.IP = ComStringHelper.StringParse(Request["txtIP"]);
            dmDown.State = ComStringHelper.IntParse(Request["txtState"]);
            dmDown.SysSign = ComStringHelper.IntParse(Request["txtSysSign"]);

            try
            {
                // Any exception from the save is turned into a 0 response.
                nTemp = BusDownRule.DownModifySingle(dmDown);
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
