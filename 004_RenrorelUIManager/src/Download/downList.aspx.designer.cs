namespace Renrorel.UI.Manager.Download
{
    public partial class downList
    {
        protected global::System.Web.UI.WebControls.Label lblNavigator;
        protected global::System.Web.UI.WebControls.Label tbodyDiv;
        protected global::System.Web.UI.WebControls.Repeater columnRepeater;
        protected global::System.Web.UI.WebControls.Label LblPageNavigator;
    }
}
