namespace Renrorel.UI.Manager.Customer
{
    public partial class customerList
    {
        protected global::System.Web.UI.WebControls.Label lblNavigator;

        protected global::System.Web.UI.WebControls.Label tbodyDiv;

        protected global::System.Web.UI.WebControls.Repeater columnRepeater;

        protected global::System.Web.UI.WebControls.Label LblPageNavigator;
    }
}
