namespace Renrorel.UI.Manager.Dictionary
{
    public partial class dictionarySelect
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lblDicType;
        protected global::System.Web.UI.WebControls.Literal LblContent;
    }
}
