/*
 * Handles the login form post and answers with a status word ("ok", "loginError", "errorCode",
 * "codeExpire", "loginUnknown") instead of a page. The form field type "login" runs UserLogin;
 * "reg" and other values do nothing. Attempts are counted per user name in Application state, and
 * once three are recorded, a one-time code kept in session must match. Success sets the login
 * cookies and resets the count.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Branovo.Common;
using Branovo.DataModel;
using Branovo.Business.Login;
using Renrorel.UI.Manager.CommonClass;

namespace Renrorel.UI.Manager
{
    public class Default : System.Web.UI.Page
    {
        protected HtmlImage loginValidateImage;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string type = Request.Form["type"];
                if (type == "login")
                {
                    UserLogin();
                }
                else if (type=="reg")
                {
                    return;
                }
                
            }
        }

        /// <summary>
        /// 用户登录
        /// </summary>
        private void UserLogin()
        {
            //获取登录名和登录密码
            string loginName = Request.Form["userName"].ToString();
            // The user name, password and code fields must all be present, because ToString on a
            // missing field throws before the emptiness checks below run.
            string loginPassword = Request.Form["password"].ToString();

            string loginValidateCode = Request.Form["validateCode"].ToString();

            string isRemember = Request.Form["isRemember"];
            // Defaulting to "0" means isRemember is never empty at the check below.
            if (isRemember == null || isRemember=="")
            {
                isRemember = "0";
            }
            
               
            if (!string.IsNullOrEmpty(loginName) && !string.IsNullOrEmpty(loginPassword) && !string.IsNullOrEmpty(isRemember))
            {
                //登录错误3次，需要验证输入码；错误次数按用户名记在服务器端（Application），与 reLogin 共用
                string nLoginTimesKey = "LoginTimes" + ComStringHelper.GetSafeString(loginName);
                // The count lives in Application state under a key built from the sanitized name.
                // It is shared across sessions, so a user who has already failed three times must
                // pass the code even from a new browser.
                int LoginTimes = ComStringHelper.IntParse(Application[nLoginTimesKey]);
                

                //登录错误达到三次需验证码
                if (LoginTimes>=3)
                {
                    // A missing session code, for example after it was used, answers codeExpire.
                    if (Session["_ValidateCode"] == null)
                    {
                        Response.Write("codeExpire");
                        Response.End();
                    }
                    string sessionCode = Session["_ValidateCode"].ToString();
                    // The code is removed before the comparison, so a wrong guess also uses it up.
                    // The comparison ignores case.
                    Session.Remove("_ValidateCode"); //验证码只用一次
                    if (sessionCode.ToLower() != loginValidateCode.ToLower())
                    {
                        Response.Write("errorCode");
                         Response.End();
                    }
                }

                DmAdminUser   dmAdminUser = new DmAdminUser();
                dmAdminUser.UserName = ComStringHelper.GetSafeString(loginName);
                dmAdminUser.Password = loginPassword;
                //调用登录验证方法
                BusLoginRule busLoginRule=new BusLoginRule();
                // Only the exact string "loginSuccess" counts as success.
                string loginResult = busLoginRule.LoginValidate(dmAdminUser);
                // The lock keeps concurrent attempts on the same key from losing increments. Every
                // checked attempt increments the count, and success resets it to 0 below.
                Application.Lock();
                Application[nLoginTimesKey] = ComStringHelper.IntParse(Application[nLoginTimesKey]) + 1;
                Application.UnLock();
                if (loginResult != "loginSuccess")
                {
                    Response.Write("loginError");
                    Response.End();
                }
                else
                {
                    Response.Cookies["UserNameCookie"].Value = loginName;
                    Response.Cookies["IsLoginCookie"].Value = "yes";
                    Application[nLoginTimesKey] = 0;


                    if (isRemember=="1")
                    {
                        Response.Cookies["IsRememberCheckCookie"].Value = "1";
                        // Only the user name cookie gets a one-year expiry; the other cookies have
                        // no Expires and end with the browser session.
                        Response.Cookies["UserNameCookie"].Expires = DateTime.Now.AddYears(1);
                    }
                    else
                    {
                        Response.Cookies["IsRememberCheckCookie"].Value = "0";
                    }

                    Response.Write("ok");
                    Response.End();
                }
            }
            else
            {
                // Reached when the user name or password is empty.
                Response.Write("loginUnknown");
                Response.End();
            }
        }
    }
}
