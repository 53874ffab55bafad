/*
 * Runs once when the application starts. When the user list query with an empty filter returns
 * null, it runs the system initialization rule. The end, error and session handlers are empty.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Branovo.Business;
using Branovo.Business.AdminUser;

namespace Renrorel.UI.Manager
{
    public class Global : System.Web.HttpApplication
    {
        void Application_Start(object sender, EventArgs e)
        {
            //新数据库没有任何用户时，初始化系统（webmaster账户、系统栏目及权限）
            if (BusUserRule.GetUserList("", 1, 1) == null)
            {
                new BusInitSystemRule().InitSystemRuleInsert();
            }
        }


        void Application_End(object sender, EventArgs e)
        {
        }

        void Application_Error(object sender, EventArgs e)
        {

        }

        void Session_Start(object sender, EventArgs e)
        {
        }

        void Session_End(object sender, EventArgs e)
        {
        }
    }
}
