/*
 * Shows the logged-in user's display name on the main frame by reading TrueNameSession from the
 * current session.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Branovo.DataModel;
using Branovo.Common;

namespace Renrorel.UI.Manager
{
    public partial class mainFrame : System.Web.UI.Page
    {
        /// <summary>
        /// 初始化用户管理模块
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every load, including postbacks.
            lblTrueName.Text = GetTrueName();
        }

        /// <summary>
        /// 取得当前登录用户
        /// </summary>
        /// <returns>返回当前登录用户，如果当前用户为空则返回空字符串</returns>
        public static string GetTrueName()
        {
            string sTrueName = "";
            // Uses HttpContext.Current instead of the page's own Session property because this
            // method is static; a missing value gives an empty name.
            if (System.Web.HttpContext.Current.Session["TrueNameSession"] != null)
            {
                sTrueName = System.Web.HttpContext.Current.Session["TrueNameSession"].ToString();
            }
            else
            {
                sTrueName = "";
            }

            return sTrueName;
        }
    }
}
