namespace Renrorel.UI.Manager.AdminUser
{
    public partial class roleList
    {
        protected global::System.Web.UI.WebControls.Label tbodyDiv;

        protected global::System.Web.UI.WebControls.Repeater columnRepeater;

        protected global::System.Web.UI.WebControls.Label LblPageNavigator;
    }
}
