/*
 * Handles the admin password change. After the session check and column resolution, a first
 * (non-postback) request with type=modify passes the "m" right check and calls
 * passwordModifyFunction, which answers with a single status digit and ends the response. Any
 * other type value, including "find", lets the page render normally.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Branovo.Common;
using Renrorel.UI.Manager.CommonClass;
using Branovo.DataModel;
using Branovo.Business.Login;
using Branovo.Business.Column;

namespace Renrorel.UI.Manager.AdminUser
{
    /// <summary>
    /// 修改密码
    /// </summary>
    public class passwordModify : System.Web.UI.Page
    {
        /// <summary>
        /// The right check in Page_Load is made against this ID; it is replaced by a lookup when
        /// ColumnCode is present.
        /// </summary>
        protected int nColumnID = 0;
        protected string nColumnCode = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            ///验证Session
            SessionEntity.ValidSession();

            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");

            if(nColumnCode!="")
            {
                nColumnID = BusColumnRule.GetColumnIDByColumnCode(nColumnCode);
            }
            // Only a non-postback request acts on "type"; a postback just renders the page.
            if(!IsPostBack)
            {
                string nType="";
                if(Request.QueryString["type"]!=null)
                {
                    nType=Branovo.Common.ComStringHelper.GetSafeString(Request.QueryString["type"].ToString());
                }
                else
                {
                    nType="";
                }

                if(nType=="modify")
                {
                    OperatorRight.IsCodeRight(nColumnID,"m");	
                    passwordModifyFunction();
                }
                else if(nType=="find")
                {
                    return;
                }
            }
        }
        #region 操作管理员密码
        private void passwordModifyFunction()
        {
            string nOldPassword = ComStringHelper.StringParse(Request.Form["oldPassword"]); //密码以 POST 提交，不放在网址中
            string nNewPassword = ComStringHelper.StringParse(Request.Form["newPassword"]);
            // The account is taken from the session, not the form, so only the logged-in user's
            // password is changed.
            string nUserName =ComStringHelper.StringParse( System.Web.HttpContext.Current.Session["UserNameSession"]);

            // Both passwords must be non-empty and the session user name must be set; if any of
            // these is missing, the reply is "9".
            if (!string.IsNullOrEmpty(nOldPassword) && !string.IsNullOrEmpty(nNewPassword) && !ComStringHelper.CompareString(nUserName,"") )
            {
                DmAdminUser dmUser = new DmAdminUser();
                dmUser.UserName = nUserName;
                // The old password goes through the same ComStringHelper.Encrypt call as the new
                // one before passwordUpdate receives it.
                dmUser.Password = ComStringHelper.Encrypt(nOldPassword);
                BusPasswordRule busPasswordRule = new BusPasswordRule();
                // Reply codes: 1 and 4 pass through from passwordUpdate, any other result becomes
                // 0, and 9 (below) means missing input.
                int nFlag = busPasswordRule.passwordUpdate(dmUser, ComStringHelper.Encrypt(nNewPassword));
                if (nFlag==1)
                {                   
                    Response.Write("1");
                    Response.End();
                }
                else
                {
                    if(nFlag==4)
                    {
                        Response.Write("4");
                        Response.End();
                    }
                    else
                    {
                        Response.Write("0");
                        Response.End();  
                    }
                }
            }
            else
            {
                Response.Write("9");
                Response.End();  

            }
        }

      
        #endregion
    }


}
