/*
 * Shared settings: a default password read from appSettings, cookie names for favorites and the
 * previous page, and three page sizes.
 */
using System.Configuration;
using System.Web;

namespace Branovo.Common
{
    public class ComStaticVariable
    {
        public ComStaticVariable()
        {
        }

        /// <summary>
        /// Read once when the class is initialized; null if the key is absent.
        /// </summary>
        public static string DefaultCustomerPassword = ConfigurationManager.AppSettings["DefaultCustomerPassword"];//默认后台登录密码（appSettings 的 DefaultCustomerPassword）

        public static string FavoriteCookieName = "favoriteCookie";//用来添加到收藏夹的Cookie Name

        public static string PrevPageCookieName = "prevPageCookie";//用来记录上一页的Cookie Name

        public static int DefaultRowNumPerPageLarge = 50;//每页大数目
        public static int DefaultRowNumPerPageMiddle = 30;//每页中数目
        public static int DefaultRowNumPerPageSmall = 10;//每页小数目
    }
}
