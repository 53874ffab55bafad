/*
 * Fills the admin home cover page after the session check. The tree label gets the markup returned
 * by BusTreeRule.DisplayData, the user label gets the session user name, and the time label gets a
 * short time string.
 */
namespace Renrorel.UI.Manager.Utility
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using Branovo.Business.Login;
    using Branovo.Business.Column;
    using Branovo.Common;
    using Renrorel.UI.Manager.CommonClass;

    /// <summary>
    /// 系统首页封面
    /// </summary>
    public class Cover : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected Label lblTree;
        protected Label lbAdminUser;
        protected Label lbLoginTime;

        protected void Page_Load(object sender, EventArgs e)
        {
            ///验证Session
            SessionEntity.ValidSession();

            BusTreeRule treemanager = new BusTreeRule();
            lblTree.Text = treemanager.DisplayData();

            
            lbAdminUser.Text = ComStringHelper.StringParse( Session["UserNameSession"]);
            // DateTime.Now is read on each page load, so this shows the server's current time at
            // the moment the page is rendered.
            lbLoginTime.Text = DateTime.Now.ToShortTimeString();

            

           
        }
    }
}
