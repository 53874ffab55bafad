/*
 * Sets the role frame's breadcrumb label from the ColumnCode query value after the session check.
 * A non-empty ColumnCode replaces the ColumnID query value with the ID looked up for it, but the
 * breadcrumb itself is built from the code alone. The paging fields keep their defaults in this
 * handler.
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
using Branovo.Business;
using Branovo.Business.Column;
using Branovo.Business.AdminUser;
using Renrorel.UI.Manager.CommonClass;

namespace Renrorel.UI.Manager.AdminUser
{
    public class roleFrame : System.Web.UI.Page
    {
        protected Label lblNavigator;

        protected int nColumnID = 0;
        protected string nColumnCode = "";
        protected int nCurrentPage = 1;
        protected int nRowNumPerPage = StaticVariable.DefaultRowNumPerPageSmall;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            SessionEntity.ValidSession();

            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");
            if (nColumnCode != "")
            {
                nColumnID = BusColumnRule.GetColumnIDByColumnCode(nColumnCode);
            }

            string currentPath = "";
            currentPath = BusColumnRule.GetParentColumnNameListByCode(nColumnCode);

            lblNavigator.Text = currentPath;


        }
    }
}
