/*
 * Serves the admin user list page. Page_Load checks the session, resolves the column, fills the
 * role drop-down and reads the paging values. It then dispatches on "type" to one handler after a
 * right check. UserDisplay and UserQuery bind one page of users with GroupOrUser=1 to the repeater
 * and build the pager. UserAdd, UserModify, UserForbid and UserDelete build a DmAdminUser from
 * request fields, call the matching BusUserRule method and write its result as the whole response.
 * GetGroupName turns a stored role ID list into display names.
 */
namespace Renrorel.UI.Manager.AdminUser
{
    using System;
    using System.Web;
    using System.Data;
    using System.Web.UI.WebControls;
    using Branovo.DataModel;
    using Branovo.Business.AdminUser;
    using Branovo.Business.Column;
    using Branovo.Common;
    using Renrorel.UI.Manager.CommonClass;
    using Branovo.Business.Login;

    /// <summary>
    /// 后台管理员与角色管理
    /// </summary>
    public class userList : System.Web.UI.Page
    {
        protected Label tbodyDiv;
        protected Repeater columnRepeater;
        protected Label LblPageNavigator;
        /// <summary>
        /// Role drop-down, filled by InitRoleGroupID on every request.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlSelect txtGroupID;

        protected int nColumnID = 0;
        protected string nColumnCode = "";

        protected int nCurrentPage = 1;
        protected int nRowNumPerPage = 0;
        /// <summary>
        /// Page size used when RowNumPerPage is missing or parses to 0.
        /// </summary>
        protected int nInitRowNumPerPage = StaticVariable.DefaultRowNumPerPageSmall;

        protected int nIndex = 0;
        protected string nCurrentUrl = "";
        /// <summary>
        /// Base list URL carrying only the column code, built in Page_Load.
        /// </summary>
        protected string nCurrentInitUrl = "";
        protected string nCurrentRequestUrl = "#";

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


            // Runs on every request, before the type dispatch, so the drop-down is filled even for
            // handlers that end the response.
            InitRoleGroupID();
            nCurrentRequestUrl = Request.ServerVariables["Url"] + "?" + Request.ServerVariables["QUERY_STRING"];
            nCurrentInitUrl = "userList.aspx?ColumnCode="+nColumnCode;
            
            nCurrentPage = ComStringHelper.IntParse(Request.QueryString["CurrentPage"]);
            if(nCurrentPage==0)
            {
                nCurrentPage = 1;
            }

            nRowNumPerPage = ComStringHelper.IntParse(Request.QueryString["RowNumPerPage"]);
            if(nRowNumPerPage==0)
            {
                nRowNumPerPage = nInitRowNumPerPage;
            }
           
            string nType;
            if(Request.QueryString["type"]==null)
            {
                nType = "";
            }
            else
            {
                nType = ComStringHelper.GetSafeString(Request.QueryString["type"].ToString());
            }


            // A missing type or "show" lists users; values with no branch run no handler.
            if(nType=="show" || nType == "")
			{
                OperatorRight.IsCodeRight(nColumnID,"r");

				UserDisplay();	 
						
			}
            else if(nType=="add")
            {
                OperatorRight.IsCodeRight(nColumnID,"w");
                UserAdd();

            }
            else if(nType=="modify")
            {
                OperatorRight.IsCodeRight(nColumnID,"m");
                UserModify();
            }
            else if(nType=="query")
            {
                OperatorRight.IsCodeRight(nColumnID,"r");
                UserQuery();                
            }
            else if(nType=="forbid")
            {
                OperatorRight.IsCodeRight(nColumnID,"m");
                UserForbid();
            }
            else if(nType=="delete")
            {
                OperatorRight.IsCodeRight(nColumnID,"d");
                UserDelete();
            }
        }

        #region 展示管理员
		private void UserDisplay()
		{
            string sWhere = "where 1=1 ";
            int nTotalCount=0;
            int nPageCount = 0;
            nCurrentUrl="userList.aspx?ColumnCode="+nColumnCode;


            // Only rows with GroupOrUser=1 are listed, which is the value UserAdd assigns to new
            // users.
            sWhere += "and GroupOrUser=1";

            DataSet ds = BusUserRule.GetUserList(sWhere ,nCurrentPage,nRowNumPerPage);

			if(ds!=null)
			{   
				columnRepeater.DataSource = ds.Tables[0];
				columnRepeater.DataBind();	
				
				// The total match count is read from the TotalNum column of the first returned
				// row.
				nTotalCount = ComStringHelper.IntParse(ds.Tables[0].Rows[0]["TotalNum"].ToString());//总数
				// The page count rounds up: 21 users at 10 per page gives 2.1, and the ceiling is
				// 3 pages.
				nPageCount = ComStringHelper.IntParse(System.Math.Ceiling(double.Parse(nTotalCount.ToString())/nRowNumPerPage).ToString());//总页数
				ds.Dispose();	
 
			}
			else
			{
                
                // Placeholder row spanning the seven columns of the user table.
                tbodyDiv.Text = "<tr><td colspan=7>暂无信息</td></tr>";

			}
             LblPageNavigator.Text = ComPageHelper.PaginationImage(nCurrentUrl, nCurrentPage, nPageCount, nRowNumPerPage, nTotalCount, 1);
		}
        #endregion

        #region 查询管理员
        /// <summary>
        /// Lists users matching three LIKE conditions (user name, real name, organ name), in
        /// addition to GroupOrUser=1.
        /// </summary>
        private void UserQuery()
        {
           string sWhere = "where 1=1 ";
           int nTotalCount=0;
           int nPageCount = 0;

           DmAdminUser dmAdminUser = new DmAdminUser();

           dmAdminUser.UserName = ComStringHelper.StringParse(Request["txtUserName"]);
           dmAdminUser.TrueName = ComStringHelper.StringParse(Request["txtTrueName"]);
           dmAdminUser.OrganName = ComStringHelper.StringParse(Request["txtOrganName"]);
           dmAdminUser.OrganID = ComStringHelper.IntParse(Request["txtOrganID"]);
           dmAdminUser.Remark = ComStringHelper.StringParse(Request["txtRemark"]);
           dmAdminUser.Sort = ComStringHelper.IntParse(Request["txtSort"]);
           

           // Only the three search terms are carried, URL-encoded, in the pager URL, so later
           // pages repeat the same filter.
           nCurrentUrl = "userList.aspx?type=query&ColumnCode="+nColumnCode+"&txtUserName="+HttpUtility.UrlEncode(dmAdminUser.UserName)+"&txtTrueName="+HttpUtility.UrlEncode(dmAdminUser.TrueName)+"&txtOrganName="+HttpUtility.UrlEncode(dmAdminUser.OrganName);

           sWhere +=" and GroupOrUser=1";
           // Each term has its quotes doubled. An empty term gives '%%', which matches any
           // non-null value, so leaving a field blank does not narrow the list.
           sWhere = sWhere + " and UserName like '%" + EscapeSqlLiteral(dmAdminUser.UserName) + "%'";
           sWhere = sWhere + " and TrueName like '%" + EscapeSqlLiteral(dmAdminUser.TrueName) + "%'";
           sWhere = sWhere + " and OrganName like '%" + EscapeSqlLiteral(dmAdminUser.OrganName) + "%'";


            DataSet ds = BusUserRule.GetUserList(sWhere,nCurrentPage,nRowNumPerPage);

			if(ds!=null)
			{   
				columnRepeater.DataSource = ds.Tables[0];
				columnRepeater.DataBind();	
				
				nTotalCount = ComStringHelper.IntParse(ds.Tables[0].Rows[0]["TotalNum"].ToString());//总数
				nPageCount = ComStringHelper.IntParse(System.Math.Ceiling(double.Parse(nTotalCount.ToString())/nRowNumPerPage).ToString());//总页数
				ds.Dispose();	
 
			}
			else
			{
                
                tbodyDiv.Text = "<tr><td colspan=7>暂无信息</td></tr>";

			}
            LblPageNavigator.Text = ComPageHelper.PaginationImage(nCurrentUrl, nCurrentPage, nPageCount, nRowNumPerPage, nTotalCount, 1);
 
        }

        /// <summary>
        /// Doubles each single quote so it reads as one literal quote inside a quoted SQL string,
        /// e.g. O'Neil becomes O''Neil; null gives the empty string.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        #endregion

        #region 添加管理员
        /// <summary>
        /// Creates an enabled user (State 1, GroupOrUser 1) from the posted form and writes the
        /// return value of BusUserRule.UserAdd as the response.
        /// </summary>
        private void UserAdd()
        {
            DmAdminUser dmAdminUser = new DmAdminUser();

            dmAdminUser.UserName = ComStringHelper.StringParse(Request["txtUserName"]);
            dmAdminUser.TrueName = ComStringHelper.StringParse(Request["txtTrueName"]);
            dmAdminUser.Password = ComStringHelper.StringParse(Request["txtPassword"]);
            
            dmAdminUser.GroupOrUser = 1;

            // An empty role selection is stored as "0", the same value as the drop-down's first
            // entry; GetGroupName shows it as the independent label.
            if(ComStringHelper.StringParse(Request["txtGroupID"])=="")
            {
                dmAdminUser.GroupID = "0";
            }
            else
            {
			    dmAdminUser.GroupID = ComStringHelper.StringParse(Request["txtGroupID"]);
            }

            
            dmAdminUser.OrganName = ComStringHelper.StringParse(Request["txtOrganName"]);
            dmAdminUser.OrganID = ComStringHelper.IntParse(Request["txtOrganID"]);
            // AddUser records the session user who performed the action.
            dmAdminUser.AddUser = ComStringHelper.StringParse(HttpContext.Current.Session["UserNameSession"]);
            
            dmAdminUser.Remark = ComStringHelper.StringParse(Request["txtRemark"]);
            dmAdminUser.Sort = ComStringHelper.IntParse(Request["txtSort"]);
             //1启用0为禁用
            dmAdminUser.State = 1;

            int nResult = BusUserRule.UserAdd(dmAdminUser);
            Response.Write(nResult.ToString());
            Response.End();
        }
        #endregion

        #region 修改管理员
        /// <summary>
        /// Updates the user identified by txtUserID. Unlike UserAdd, the role selection is passed
        /// through as received (an empty value stays empty), and State and GroupOrUser are not set.
        /// </summary>
        private void UserModify()
        {
            DmAdminUser dmAdminUser = new DmAdminUser();

            dmAdminUser.UserID = ComStringHelper.IntParse(Request["txtUserID"]);
            dmAdminUser.UserName = ComStringHelper.StringParse(Request["txtUserName"]);
            dmAdminUser.TrueName = ComStringHelper.StringParse(Request["txtTrueName"]);
            dmAdminUser.Password = ComStringHelper.StringParse(Request["txtPassword"]);

            dmAdminUser.GroupID = ComStringHelper.StringParse(Request["txtGroupID"]);
           
            dmAdminUser.OrganID = ComStringHelper.IntParse(Request["txtOrganID"]);
            dmAdminUser.OrganName = ComStringHelper.StringParse(Request["txtOrganName"]);

            dmAdminUser.AddUser = ComStringHelper.StringParse(HttpContext.Current.Session["UserNameSession"]);
           
            dmAdminUser.Remark = ComStringHelper.StringParse(Request["txtRemark"]);
            dmAdminUser.Sort = ComStringHelper.IntParse(Request["txtSort"]);

            int nResult = BusUserRule.UserModify(dmAdminUser);
            Response.Write(nResult.ToString());
            Response.End();
        }
        #endregion

        #region 锁定或解锁管理员
        /// <summary>
        /// Toggles the lock state. txtState carries the user's current state and the handler sends
        /// the opposite: 0 becomes 1, and any other value becomes 0. For example, txtState=1 sends
        /// State 0.
        /// </summary>
        private void UserForbid()
        {
            DmAdminUser dmAdminUser = new DmAdminUser();
            dmAdminUser.UserID = ComStringHelper.IntParse(Request["txtUserID"]);
            dmAdminUser.TrueName = ComStringHelper.StringParse(Request["txtTrueName"]);
            dmAdminUser.AddUser = ComStringHelper.StringParse(HttpContext.Current.Session["UserNameSession"]);

            dmAdminUser.State = ComStringHelper.IntParse(Request["txtState"]);

            if(dmAdminUser.State == 0)
            {
                dmAdminUser.State = 1;
            }
            else
            {
                dmAdminUser.State = 0;
            }

            int nResult = BusUserRule.UserForbid(dmAdminUser);
            Response.Write(nResult.ToString());
            Response.End();
        }
        #endregion

        #region 删除管理员
        /// <summary>
        /// Deletes the user given by txtUserID and txtUserName and writes the return value of
        /// BusUserRule.UserDelete as the response.
        /// </summary>
        private void UserDelete()
        {
            int nResult = 0;

            DmAdminUser dmAdminUser = new DmAdminUser();

            dmAdminUser.UserID = ComStringHelper.IntParse(Request["txtUserID"]);
            dmAdminUser.UserName = ComStringHelper.StringParse(Request["txtUserName"]);
            nResult = BusUserRule.UserDelete(dmAdminUser);
            Response.Write(nResult.ToString());
            Response.End();
        }
        #endregion

        #region 权限选择框
        /// <summary>
        /// Adds a first entry with value "0" for independent rights. It then adds one entry per row
        /// from GetRoleSelect(1), with text "TrueName(UserName)" and UserID as the value.
        /// </summary>
        private void InitRoleGroupID()
        {
            System.Web.UI.WebControls.ListItem listItemSelected = new System.Web.UI.WebControls.ListItem("--独立权限--", "0");
            txtGroupID.Items.Add(listItemSelected);

            DataSet ds = BusUserRule.GetRoleSelect(1);
            // A null DataSet or an empty table leaves only the "0" entry.
            if ((!object.Equals(ds, null)) && (ds.Tables[0].Rows.Count != 0))
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    listItemSelected = new System.Web.UI.WebControls.ListItem(dr["TrueName"].ToString() + "(" + dr["UserName"].ToString() + ")", dr["UserID"].ToString());
                    txtGroupID.Items.Add(listItemSelected);
                }
                ds.Dispose();

            }
           
        }
        #endregion

        #region 获取与角色ID对应的职务名称
        /// <summary>
        /// Turns a comma-separated role ID list such as "3,7" into a comma-joined list of names,
        /// calling GetRoleName once per ID.
        /// </summary>
        public string GetGroupName(string nGroupID)
        {
            string nGroupName = "";
            string nTempGroupID = nGroupID.Trim();
            string[] nGroupIDList;

            DmAdminUser dmAdminUser = new DmAdminUser();

            nGroupIDList = nTempGroupID.Split(',');



            // The branch is chosen by whether nGroupID equals "0": "0" gives the independent
            // label, while "3,7" looks up the names for 3 and 7.
            if (nGroupIDList.Length >= 0 && nGroupID != "0")
            {
                for (int i = 0; i < nGroupIDList.Length; i++)
                {
                    // One DmAdminUser is reused for every ID; only its UserID changes on each
                    // pass.
                    dmAdminUser.UserID = ComStringHelper.IntParse(nGroupIDList[i]);
                    nGroupName = nGroupName + BusUserRule.GetRoleName(dmAdminUser);

                    // A comma is placed between names; TrimEnd then drops a trailing comma, e.g.
                    // when the last name comes back empty.
                    if (i != nGroupIDList.Length - 1)
                        nGroupName = nGroupName + ",";
                }

            }
            else
            {
                nGroupName = "（独立）";

            }
            return nGroupName.TrimEnd(',');
        }
        #endregion


        //判断操作是否存在
        public string RightButtonTest(string buttonEnable, string rightType)
        {

            // Returns the result of OperatorRight.IsRightButton for the given arguments unchanged.
            return OperatorRight.IsRightButton(buttonEnable, rightType);

        }
    }
}
