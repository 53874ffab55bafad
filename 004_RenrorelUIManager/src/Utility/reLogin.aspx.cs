using System;
using Branovo.Common;
using Branovo.DataModel;
using Branovo.Business.Login;

namespace Renrorel.UI.Manager.Utility
{
    public partial class reLogin : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Session.RemoveAll(); //退出就清空session缓存

                string nType = Request.QueryString["type"];
                if (nType == "reLogin") //判断从网页传递过来的操作类型
                {
                    UserReLogin(); //登录判断
                }
                else
                {
                    Response.Write(System.Web.HttpUtility.HtmlEncode(nType));
                }
            }
        }

        /// <summary>
        /// 后台用户登录判断
        /// </summary>
        private void UserReLogin()
        {
            Session.RemoveAll(); //退出就清空session缓存
            string nUserName = ComStringHelper.GetSafeString(Request.QueryString["userName"]);
            string nPassword = ComStringHelper.GetSafeString(Request.QueryString["password"]);
            if (!string.IsNullOrEmpty(nUserName) && !string.IsNullOrEmpty(nPassword))
            {
                int nLoginTimes = 0;
                if (Request.Cookies["LoginTimesCookie"] != null) //Cookie不为null
                {
                    nLoginTimes = ComStringHelper.IntParse(Request.Cookies["LoginTimesCookie"].Value.ToString());
                }
                else //Cookie为空
                {
                    nLoginTimes = 0;
                }
                if (nLoginTimes >= 3)//登录超过3次错误
                {
                    Response.Write("loginOverTimes");
                    Response.End();
                }
                DmAdminUser nDmAdminUser = new DmAdminUser();
                nDmAdminUser.UserName = nUserName;
                nDmAdminUser.Password = nPassword;
                BusLoginRule nBusLoginRule = new BusLoginRule();
                string nLoginInfo = nBusLoginRule.LoginValidate(nDmAdminUser);//登录验证信息

                //登录成功时或失败时 写入cookie
                if (Request.Cookies["LoginTimesCookie"] == null)
                {
                    //写入Cookie
                    Response.Cookies["LoginTimesCookie"].Value = "1";
                    Response.Cookies["LoginTimesCookie"].Expires = DateTime.Now.AddDays(1);
                }
                else
                {
                    nLoginTimes = ComStringHelper.IntParse(Request.Cookies["LoginTimesCookie"].Value.ToString());
                    nLoginTimes = nLoginTimes + 1;
                    //写入Cookie
                    Response.Cookies["LoginTimesCookie"].Value = nLoginTimes.ToString();
                    Response.Cookies["LoginTimesCookie"].Expires = DateTime.Now.AddDays(1);
                }
                if (nLoginInfo != "loginSuccess")
                {
                    Response.Write("loginError");
                    Response.End();
                }
                else
                {
                    //写入Cookie
                    Response.Cookies["UserNameCookie"].Value = nUserName;
                    Response.Cookies["TrueNameSession"].Value = System.Web.HttpUtility.UrlEncode(Session["TrueNameSession"].ToString());

                    Response.Cookies["IsLoginCookie"].Value = "yes";
                    Response.Cookies["LoginTimesCookie"].Value = "0"; //登录成功 登录次数统计设置为0
                    Response.Write("ok");
                    Response.End();
                }
            }
            else
            {
                Response.Write("loginUnknown");
                Response.End();
            }
        }
    }
}
