/*
 * Opens a column in a tab of the top-level frame. Page_Load checks the session, reads the column
 * ID from nID, runs the column right check and stores the ID in Session. It loads the column's
 * code, name and front and admin addresses. It then picks the admin address when action is
 * "CManager" and the front address otherwise, appends the column code and a time value, logs the
 * visit, and injects a script call to window.top.addTabLinkWay.
 */
using System;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Branovo.Common;
using Branovo.Business.Login;
using Branovo.Business.Column;

namespace Renrorel.UI.Manager.Utility
{
    public partial class linkWay : System.Web.UI.Page
    {
        private void Page_Load(object sender, System.EventArgs e)
        {
            CommonClass.SessionEntity.ValidSession();//Session验证

            //直接转向页面
            int nColumnID = 0;
            if (Request.QueryString["nID"] != null)
            {
                // int.Parse throws when nID is present but not numeric; a missing nID falls back
                // to 0.
                nColumnID = int.Parse(ComStringHelper.GetSafeString(Request.QueryString["nID"].ToString()));
            }
            else
            {
                nColumnID = 0;
            }

            //只有权限才有用
            CommonClass.OperatorRight.GetColumnRight(nColumnID);
            // Stores the ID in Session under "nColumnID", so it is kept after this request.
            Session["nColumnID"] = nColumnID;

            string nUserUrl = "#";
            string nAdminUrl = "#";
            string nRedirectUrl = "";
            string nColumnCode = "";
            string nColumnName = "";
            bool nIsManageUrl = false;

            //当前栏目信息
            BusLinkWayRule nBusLinkWayRule = new BusLinkWayRule();
            // When the DataSet is null, both addresses stay "#" and the code and name stay empty.
            DataSet nDs = nBusLinkWayRule.UrlDataset(nColumnID);
            if (!object.Equals(nDs, null))
            {
                nColumnCode = nDs.Tables[0].Rows[0]["ColumnCode"].ToString();
                nColumnName = nDs.Tables[0].Rows[0]["ColumnName"].ToString();
                nUserUrl = nDs.Tables[0].Rows[0]["UserUrl"].ToString();
                nAdminUrl = nDs.Tables[0].Rows[0]["AdminUrl"].ToString();
                // Addresses shorter than 5 characters are replaced by "#".
                if (nUserUrl.Length < 5)
                {
                    nUserUrl = "#";
                }
                if (nAdminUrl.Length < 5)
                {
                    nAdminUrl = "#";
                }
                nDs.Dispose();
            }

            //网站前台和后台管理地址都存在
            if (nUserUrl.Length > 5 && nAdminUrl.Length > 5)
            {
                nIsManageUrl = true;
            }

            string strAction = ComStringHelper.GetSafeString(Request.QueryString["action"]);
            // A "?" at position 0 or none means the parameters are started with "?", and a "?"
            // after position 0 means they are joined with "&".
            int intQueryIndex = nAdminUrl.IndexOf("?");
            if (ComStringHelper.CompareString(strAction, "CManager"))
            {
                if (intQueryIndex > 0)
                {
                    // SendTime is only the millisecond part of the current time, 0 to 999, so it
                    // changes between requests.
                    nRedirectUrl = nAdminUrl + "&ColumnCode=" + nColumnCode + "&SendTime=" + System.DateTime.Now.Millisecond;
                }
                else
                {
                    nRedirectUrl = nAdminUrl + "?ColumnCode=" + nColumnCode + "&SendTime=" + System.DateTime.Now.Millisecond;
                }
                if (nIsManageUrl)
                {
                    nColumnName = nColumnName + "(管理)";
                }
            }
            else
            {
                if (nUserUrl.IndexOf("?") > 0)
                {
                    nRedirectUrl = nUserUrl + "&ColumnCode=" + nColumnCode + "&SendTime=" + System.DateTime.Now.Millisecond;
                }
                else
                {
                    nRedirectUrl = nUserUrl + "?ColumnCode=" + nColumnCode + "&SendTime=" + System.DateTime.Now.Millisecond;
                }
            }

            // Every visit is logged with the column name, including the "(管理)" suffix when it was
            // added.
            Branovo.Business.CommonRule.BusEventLogRule.WriteEvent("访问栏目", "打开栏目：" + nColumnName);

            // The name and address are put into the script string without escaping.
            ComJavascriptHelper.InsertJs("window.top.addTabLinkWay('" + nColumnName + "','" + nRedirectUrl + "','icon icon-tab',false)");
        }
    }
}
