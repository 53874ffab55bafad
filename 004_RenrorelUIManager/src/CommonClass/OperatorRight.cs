/*
 * Checks a user's rights on a column from values kept in session. HasRight grants everything when
 * the session's user name equals the AdminUser app setting and otherwise reads the session entry
 * for the column and right letter; IsCodeRight turns a refusal into a bare noRight response and
 * ends it, and IsRightButton turns the answer into a button attribute value.
 */
using System;
using System.Configuration;
using System.Web;
using Branovo.Common;

namespace Renrorel.UI.Manager.CommonClass
{
    /// <summary>
    /// 栏目操作权限验证，权限由 BusLoginRule.AuthorizationArray 载入Session（键为 栏目ID + r|w|m|d|c）
    /// </summary>
    public class OperatorRight
    {
        /// <summary>
        /// 当前用户是否拥有栏目的某项权限，系统管理员拥有全部权限
        /// </summary>
        private static bool HasRight(int nColumnID, string nRight)
        {
            HttpContext nContext = HttpContext.Current;
            if (Convert.ToString(nContext.Session["UserNameSession"]) == ConfigurationManager.AppSettings["AdminUser"])
                return true;
            // The key is the ID followed by the letter: column 12 with m reads Session["12m"].
            return ComStringHelper.BoolParse(nContext.Session[nColumnID + nRight]);
        }

        /// <summary>
        /// 验证权限，无权限时输出 noRight 并结束输出
        /// </summary>
        public static void IsCodeRight(int nColumnID, string nRight)
        {
            if (!HasRight(nColumnID, nRight))
            {
                HttpContext.Current.Response.Write("noRight");
                HttpContext.Current.Response.End();
            }
        }

        /// <summary>
        /// 验证栏目的读取权限
        /// </summary>
        public static void GetColumnRight(int nColumnID)
        {
            IsCodeRight(nColumnID, "r");
        }

        /// <summary>
        /// 按钮状态：当前栏目（Session["nColumnID"]）有此权限返回 buttonEnable，否则返回 disabled
        /// </summary>
        public static string IsRightButton(string buttonEnable, string rightType)
        {
            // The column comes from Session["nColumnID"], not from an argument, so it is whatever
            // was last stored there.
            if (HasRight(ComStringHelper.IntParse(HttpContext.Current.Session["nColumnID"]), rightType))
                return buttonEnable;
            return "disabled";
        }
    }
}
