namespace Renrorel.UI.Manager
{
    public partial class mainFrame
    {
        protected global::System.Web.UI.WebControls.Label lblTrueName;
    }
}
