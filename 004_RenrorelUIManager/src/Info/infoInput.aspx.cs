/*
 * Serves the information-entry page and the save request it posts. Each request checks the session
 * and writes the column breadcrumb. On the first GET it also seeds hidden fields with a random
 * 8-character code, the current time and the column code, and these come back with the form. When
 * type=add, the permission check uses the column code posted in the form, and InfoAdd saves the
 * posted fields. InfoAdd then writes the result number as the whole response.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Branovo.Common;
using Branovo.DataModel;
using Branovo.Business.Info;
using Branovo.Business.Column;

namespace Renrorel.UI.Manager.Info
{
    public partial class infoInput : System.Web.UI.Page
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
        protected int nInitRowNumPerPage = 15;
        /// <summary>
        /// Declared for use outside this class; none of the code here assigns it.
        /// </summary>
        protected string nCurrentUrl = "";
        /// <summary>
        /// Declared for use outside this class; none of the code here assigns it.
        /// </summary>
        protected int nIndex = 0;
        /// <summary>
        /// 当前请求URL
        /// </summary>
        protected string nCurrentRequestUrl = "#";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Session is checked before anything is rendered or saved.
            CommonClass.SessionEntity.ValidSession();

            // The numeric column ID is read but not resolved from the code here; permissions below
            // use the posted column code instead.
            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");

            string nTop = "";
            nTop = BusColumnRule.GetParentColumnNameListByCode(nColumnCode);

            lblNavigator.Text = nTop;

            // Seeded only on the first load, so a postback keeps the values the form sent back.
            if (!IsPostBack)
            {
                // An 8-character random code from RndCharsCode, which InfoAdd later reads back
                // from txtInfoRndCode.
                txtInfoRndCode.Value = ComStringHelper.RndCharsCode(8);
                // The invariant culture keeps the "yyyy-MM-dd HH:mm:ss" text the same under any
                // server culture, so DateTime.Parse in InfoAdd can read it back.
                txtPublishTime.Value = ComStringHelper.StringParse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo));
                txtColumnCode.Value = nColumnCode;
            }

            #region 请求功能实现
            string strType = "";
            if (Request.QueryString["type"] == null)
            {
                strType = "";
            }
            else
            {
                strType = ComStringHelper.GetSafeString(Request.QueryString["type"].ToString());
            }
            // Only type=add triggers a save; any other value, or none, just renders the entry
            // form.
            if (strType == "add")
            {
                //判断操作权限，按保存信息的栏目（txtColumnCode）检查
                CommonClass.OperatorRight.IsCodeRight(BusColumnRule.GetColumnIDByColumnCode(Request["txtColumnCode"]), "w");
                // InfoAdd ends the response itself, so nothing after this call runs for an add
                // request.
                InfoAdd();
            }
            #endregion
        }

        /// <summary>
        /// 信息录入
        /// </summary>
        private void InfoAdd()
        {
            // Stays 0 unless BusInfoRule.InfoAdd returns a value.
            int nResult = 0;

            DmInfo nDmInfo = new DmInfo();
            nDmInfo.InfoID = ComStringHelper.IntParse(Request["txtInfoID"]);
            nDmInfo.InfoRndCode = ComStringHelper.StringParse(Request["txtInfoRndCode"]);
            nDmInfo.ColumnCode = ComStringHelper.StringParse(Request["txtColumnCode"]);
            nDmInfo.Title = ComStringHelper.StringParse(Request["txtTitle"]);
            nDmInfo.SubTitle = ComStringHelper.StringParse(Request["txtSubTitle"]);
            nDmInfo.TitleColor = ComStringHelper.StringParse(Request["txtTitleColor"]);
            nDmInfo.Keywords = ComStringHelper.StringParse(Request["txtKeywords"]);
            nDmInfo.Summary = ComStringHelper.StringParse(Request["txtSummary"]);
            nDmInfo.Source = ComStringHelper.StringParse(Request["txtSource"]);
            nDmInfo.Author = ComStringHelper.StringParse(Request["txtAuthor"]);
            nDmInfo.PictureName = ComStringHelper.StringParse(Request["txtPictureName"]);
            nDmInfo.PictureSavePath = ComStringHelper.StringParse(Request["txtPictureSavePath"]);
            nDmInfo.IsPictureNews = ComStringHelper.IntParse(Request["txtIsPictureNews"]);
            nDmInfo.IsComment = ComStringHelper.IntParse(Request["txtIsComment"]);
            nDmInfo.CharacterCode = ComStringHelper.StringParse(Request["txtCharacterCode"]);
            nDmInfo.Commend = ComStringHelper.IntParse(Request["txtCommend"]);            
            nDmInfo.Language = ComStringHelper.StringParse(Request["txtLanguage"]);
            nDmInfo.InfoSort = ComStringHelper.IntParse(Request["txtInfoSort"]);
            nDmInfo.Clicks = ComStringHelper.IntParse(Request["txtClicks"]);
            nDmInfo.RelationID = ComStringHelper.StringParse(Request["txtRelationID"]);
            nDmInfo.RelationStr = ComStringHelper.StringParse(Request["txtRelationStr"]);            
            // The author comes from the session user name, not from a form field.
            nDmInfo.InputBy = ComStringHelper.StringParse(Session["UserNameSession"]);
            nDmInfo.ModifyBy = ComStringHelper.StringParse(Request["txtModifyBy"]);
            nDmInfo.CheckBy = ComStringHelper.StringParse(Request["txtCheckBy"]);
            // DateTime.Parse throws when txtPublishTime is missing or cannot be parsed. This line
            // sits outside the try below, so that exception is not turned into a 0 result.
            nDmInfo.PublishTime = DateTime.Parse(ComStringHelper.StringParse(Request["txtPublishTime"]));
            nDmInfo.HtmlUrl = ComStringHelper.StringParse(Request["txtHtmlUrl"]);
            nDmInfo.IP = ComStringHelper.StringParse(Request["txtIP"]);
            // New information is always saved with State 1.
            nDmInfo.State = 1;
            nDmInfo.SysSign = ComStringHelper.IntParse(Request["txtSysSign"]);
            nDmInfo.InfoContent = ComStringHelper.StringParse(Request["txtInfoContent"]);
            
            // Any exception from BusInfoRule.InfoAdd is swallowed and reported as 0, so the caller
            // sees 0 for both a zero result and a failure.
            try
            {
                nResult = BusInfoRule.InfoAdd(nDmInfo);
            }
            catch
            {
                nResult = 0;
            }
            // The result number is the only response body, and Response.End stops normal page
            // rendering.
            Response.Write(nResult.ToString());
            Response.End(); 
        }
    }
}
