namespace Renrorel.UI.Manager.CommonClass
{
    /// <summary>
    /// 静态变量类
    /// </summary>
    public  class StaticVariable
    {
        /// <summary>
        /// 默认客户密码
        /// </summary>
        public static string DefaultCustomerPassword = "0000";
        /// <summary>
        /// cookie 名称-收藏
        /// </summary>
        public static string FavoriteCookieName = "favoriteCookie";
        /// <summary>
        /// cookie 名称-上一页
        /// </summary>
        public static string PrevPageCookieName = "prevPageCookie";
        /// <summary>
        /// 每页默认显示字段个数-大容量
        /// </summary>
        public static int DefaultRowNumPerPageLarge = 50;
        /// <summary>
        /// 每页默认显示字段个数-中容量
        /// </summary>
        public static int DefaultRowNumPerPageMiddle = 30;
        /// <summary>
        /// 每页默认显示字段个数-小容量
        /// </summary>
        public static int DefaultRowNumPerPageSmall = 10;
    }
}
