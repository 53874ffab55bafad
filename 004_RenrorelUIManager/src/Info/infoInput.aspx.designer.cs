namespace Renrorel.UI.Manager.Info
{
    public partial class infoInput
    {
        protected global::System.Web.UI.WebControls.Label lblNavigator;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtColumnCode;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtInfoRndCode;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPublishTime;
    }
}
