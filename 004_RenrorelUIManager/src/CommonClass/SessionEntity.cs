/*
 * Guards back-office pages: when the session's IsLoginSession value is not "yes", it writes a
 * script sending the top window to ~/Default.aspx and ends the response, so the calling page does
 * no more work.
 */
using System.Web;

namespace Renrorel.UI.Manager.CommonClass
{
    /// <summary>
    /// 登录Session验证
    /// </summary>
    public class SessionEntity
    {
        /// <summary>
        /// 未登录时整个窗口转到登录页面，并结束输出
        /// </summary>
        public static void ValidSession()
        {
            HttpContext nContext = HttpContext.Current;
            if (System.Convert.ToString(nContext.Session["IsLoginSession"]) != "yes")
            {
                nContext.Response.Write("<script type=\"text/javascript\">window.top.location.href='" + VirtualPathUtility.ToAbsolute("~/Default.aspx") + "';</script>");
                nContext.Response.End();
            }
        }
    }
}
