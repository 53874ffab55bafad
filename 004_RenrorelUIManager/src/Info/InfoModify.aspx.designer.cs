namespace Renrorel.UI.Manager.Info
{
    public partial class infoModify
    {
        protected global::System.Web.UI.WebControls.Label lblNavigator;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtInfoID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtColumnCode;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtInfoRndCode;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtTitle;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtSubTitle;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtKeywords;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPublishTime;

        protected global::System.Web.UI.HtmlControls.HtmlSelect txtTitleColor;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtSource;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPictureSavePath;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox txtIsPictureNews;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox txtIsComment;

        protected global::System.Web.UI.HtmlControls.HtmlSelect txtLanguage;

        protected global::System.Web.UI.HtmlControls.HtmlTextArea txtInfoContent;
    }
}
