/*
 * Logs the user out: it sets the four login session keys to null, clears every remaining session
 * item, then redirects to ../Default.aspx.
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
   

    /// <summary>
    /// 退出本次登录
    /// </summary>
    public class exitLogin : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            System.Web.HttpContext.Current.Session["GroupOrUserSession"] = null;
            System.Web.HttpContext.Current.Session["UserNameSession"] = null;
            System.Web.HttpContext.Current.Session["IsLoginSession"] = null;
            System.Web.HttpContext.Current.Session["TrueNameSession"] = null;
            // RemoveAll also drops any session keys beyond the four set to null above.
            System.Web.HttpContext.Current.Session.RemoveAll();

            //退出后回到登录页面
            Response.Redirect("../Default.aspx");
        }

        
    }
}
