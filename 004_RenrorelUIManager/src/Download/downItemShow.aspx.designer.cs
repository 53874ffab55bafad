namespace Renrorel.UI.Manager.Download
{
    public partial class downItemShow
    {
        protected global::System.Web.UI.WebControls.Label lblNavigator;
        protected global::System.Web.UI.WebControls.Label lblTitle;
        protected global::System.Web.UI.WebControls.Label lblProperty;
        protected global::System.Web.UI.WebControls.Label lblContent;
        protected global::System.Web.UI.WebControls.Label lblBottom;
    }
}
