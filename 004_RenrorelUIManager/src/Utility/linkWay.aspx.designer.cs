namespace Renrorel.UI.Manager.Utility
{
    public partial class linkWay
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
