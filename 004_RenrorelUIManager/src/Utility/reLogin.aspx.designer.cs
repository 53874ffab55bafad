namespace Renrorel.UI.Manager.Utility
{
    public partial class reLogin
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
