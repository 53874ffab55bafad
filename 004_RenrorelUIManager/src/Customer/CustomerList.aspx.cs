/*
 * Serves a customer list page where the query-string type picks one of four actions. Show and
 * query render a paged list through columnRepeater. Modify and delete update or remove the checked
 * rows, then write 1 or 0 as the whole response. Page_Load first loads the column, paging and
 * customer type into fields, and the action methods read those fields, so it must run before any
 * of them. Display and query build a where-clause string, pass it with page number and size to
 * BusCustomerRule.GetCustomerList, and read the total count from the first row to build the pager.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Branovo.Common;
using Branovo.Business.Column;
using Branovo.Business.Customer;
using Branovo.DataModel;

namespace Renrorel.UI.Manager.Customer
{
    public partial class customerList : System.Web.UI.Page
    {
        #region 变量定义
        /// <summary>
        /// Column ID from the query string. When a ColumnCode is given, Page_Load replaces it with
        /// the ID looked up for that code, and the rights checks use it.
        /// </summary>
        protected int nColumnID = 0 ;
		protected string nColumnCode = "" ;


		/// <summary>
		/// 1-based page number; Page_Load turns a 0 from the query string into 1.
		/// </summary>
		protected int nCurrentPage = 1;	

		/// <summary>
		/// Rows per page. A 0 from the query string becomes nInitRowNumPerPage, so 15 by default.
		/// It also bounds how many form rows modify and delete scan.
		/// </summary>
		protected int nRowNumPerPage = 0;
		
		protected int nInitRowNumPerPage = 15;
		
		/// <summary>
		/// Base URL for the pager links, set by CustomerDisplay or CustomerQuery before
		/// PaginationImage reads it.
		/// </summary>
		protected string nCurrentUrl = "";

		protected int nIndex = 0;
		
		protected string nCurrentRequestUrl = "#";
		
		/// <summary>
		/// Customer type filter; the value All turns the filter off.
		/// </summary>
		protected string nCustomerType = "";
	

		#endregion       


        #region 自定义方法

        #region Check复选框是否选中
        /// <summary>
        /// Delegates to ComStringHelper.ifIncludeInString to tell whether nSelectValue occurs in
        /// nSource; it reads no page state.
        /// </summary>
        public static bool CheckboxSelect(string nSource, string nSelectValue)
		{

			return ComStringHelper.ifIncludeInString(nSource, nSelectValue);

		}
		#endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted literal in the
        /// where-clause, e.g. O'Neil becomes O''Neil; null stays null.
        /// </summary>
        private static string SqlEscape(string nValue)
        {
            return nValue == null ? null : nValue.Replace("'", "''");
        }

        #endregion

        #region 页面初始化事件

        protected void Page_Load(object sender, System.EventArgs e)
        {

            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");

            // A non-empty ColumnCode takes precedence over ColumnID for the rights checks below.
            if (nColumnCode != "")
            {
                nColumnID = BusColumnRule.GetColumnIDByColumnCode(nColumnCode);
            }

            string nColumnNameList = "";
            nColumnNameList = BusColumnRule.GetParentColumnNameListByCode(nColumnCode);
            lblNavigator.Text = nColumnNameList;

			nCurrentRequestUrl = Request.ServerVariables["Url"] + "?" + Request.ServerVariables["QUERY_STRING"];

			nCurrentPage = ComStringHelper.IntParse(Request.QueryString["CurrentPage"]);
			
			if (nCurrentPage == 0)
			{
				nCurrentPage = 1 ;
			}
			
			nRowNumPerPage = ComStringHelper.IntParse(Request.QueryString["RowNumPerPage"]);
			
			if(nRowNumPerPage == 0 )
			{
				nRowNumPerPage = nInitRowNumPerPage;
			}
			
			nCustomerType = ComStringHelper.StringParse(Request.QueryString["CustomerType"]); 
			
			string nType ;
			
			// A missing type counts as show. An unknown type matches no branch, so no list is
			// bound.
			if (Request.QueryString["type"] == null)
			{
				nType = "";
			}
			else
			{
				nType = ComStringHelper.GetSafeString(Request.QueryString["type"].ToString()) ;
			}
			
			if (nType == "show" || nType == "")
			{
                CommonClass.OperatorRight.IsCodeRight(nColumnID, "r");
				
				CustomerDisplay();
			}
		
            else if (nType == "query")
			{
                CommonClass.OperatorRight.IsCodeRight(nColumnID, "r");
                
				CustomerQuery() ;
            }
            else if (nType == "modify")
			{
                // Each action checks a different right letter: r for show and query, m for modify,
                // d for delete.
                CommonClass.OperatorRight.IsCodeRight(nColumnID, "m");
                
				CustomerModify() ;
			}
			else if (nType == "delete")
			{
                CommonClass.OperatorRight.IsCodeRight(nColumnID, "d");
				
				CustomerDelete();
			}
        }


		private void CustomerDisplay()
		{
			// The clause starts with a condition that is always true, so each filter can be
			// appended as another "and ..." term.
			string nWhereClause="on 1=1 ";
			int nTotalNum = 0;
			int nPageCount = 0;

			nCurrentUrl = "CustomerList.aspx?CustomerType=" + nCustomerType  
				+ "&ColumnCode=" + nColumnCode   ;
			
			// Only a type equal to All (per CompareString) skips the filter; any other value,
			// empty included, adds an equality test.
			if (! (ComStringHelper.CompareString(nCustomerType,"All")))
			{
				nWhereClause = nWhereClause + "and CustomerType='" + SqlEscape(nCustomerType) + "'";
			}

			System.Data.DataSet nDsNode = BusCustomerRule.GetCustomerList(nWhereClause,nCurrentPage, nRowNumPerPage);
			
			if (nDsNode != null )
			{
				columnRepeater.DataSource = nDsNode.Tables[0];
				columnRepeater.DataBind();
				
				// The total comes from the TotalNum column of the first row. For example, 31 rows
				// at 15 per page gives 31/15 ≈ 2.07, and Math.Ceiling makes that 3 pages.
				nTotalNum = ComStringHelper.IntParse(nDsNode.Tables[0].Rows[0]["TotalNum"].ToString());
				nPageCount = ComStringHelper.IntParse(Math.Ceiling(double.Parse(nTotalNum.ToString())/ nRowNumPerPage).ToString());
				
				nDsNode.Dispose();
				nDsNode.Clear();
			}
            else
            {
                // With no data set, nTotalNum and nPageCount stay 0 and the pager below is built
                // from those zeros.
                tbodyDiv.Text = "<tr><td colspan=10>暂无信息</td></tr>";
            }
			LblPageNavigator.Text =ComPageHelper.PaginationImage(nCurrentUrl,nCurrentPage, nPageCount, nRowNumPerPage,nTotalNum,1);
		
		}

        private void CustomerQuery()
        {
            string nWhereClause = "on 1=1 ";
            int nTotalNum = 0;
            int nPageCount = 0;

            string nInputBy = ComStringHelper.StringParse(Request["txtInputBy"]);
            string nKeywords = ComStringHelper.StringParse(Request["txtKeywords"]);

            // The search terms are URL-encoded into the pager URL, so each page link repeats the
            // same query.
            nCurrentUrl = "CustomerList.aspx?type=query&CustomerType=" + nCustomerType
                + "&ColumnCode=" + nColumnCode + "&txtInputBy=" + HttpUtility.UrlEncode(nInputBy) + "&txtKeywords=" + HttpUtility.UrlEncode(nKeywords);

            if (nCustomerType != "All" )
			{
				nWhereClause = nWhereClause + "and CustomerType='" + SqlEscape(nCustomerType) + "'";
			}

            // With type All, inputter li and keyword A1, the clause becomes on 1=1 and AddUser
            // like '%li%' and (CustomerNumber like '%A1%' or CustomerName like '%A1%' or
            // CustomerAccount like '%A1%').
            nWhereClause = nWhereClause + " and AddUser like '%" + SqlEscape(nInputBy) + "%'";
            nWhereClause = nWhereClause + " and (CustomerNumber like '%" + SqlEscape(nKeywords) + "%'";
            nWhereClause = nWhereClause + " or CustomerName like '%" + SqlEscape(nKeywords) + "%'";
            nWhereClause = nWhereClause + " or CustomerAccount like '%" + SqlEscape(nKeywords) + "%')";

            System.Data.DataSet nDsNode = BusCustomerRule.GetCustomerList(nWhereClause,nCurrentPage, nRowNumPerPage);
            
			if (nDsNode != null )
			{
				columnRepeater.DataSource = nDsNode.Tables[0];
				columnRepeater.DataBind();
				
				nTotalNum = ComStringHelper.IntParse(nDsNode.Tables[0].Rows[0]["TotalNum"].ToString());
				nPageCount = ComStringHelper.IntParse(Math.Ceiling(double.Parse(nTotalNum.ToString())/ nRowNumPerPage).ToString());
				
				nDsNode.Dispose();

			}
            else
            {
                tbodyDiv.Text = "<tr><td colspan=10>暂无信息</td></tr>";
            }
			LblPageNavigator.Text =ComPageHelper.PaginationImage(nCurrentUrl,nCurrentPage, nPageCount, nRowNumPerPage,nTotalNum,1);
        }
        
		
		private void CustomerModify()
		{

			int nResultRight = 1;
			// Scans indexes 0 to nRowNumPerPage-1. A row is saved only if its check{i} field was
			// posted, so row fields must be numbered within the current page size.
			for (int i=0; i<nRowNumPerPage ; i++)
			{
				if (Request["check" + i] != null)
				{
					DmCustomer objCustomer = new DmCustomer();
					objCustomer.CustomerID = ComStringHelper.IntParse(Request["CustomerID" + i].ToString());
					objCustomer.Sort = ComStringHelper.IntParse(Request["Sort" + i]);
					objCustomer.State = ComStringHelper.IntParse(Request["State" + i]);	
					objCustomer.AccessSign = ComStringHelper.StringParse(Request["AccessSign" + i]);	
					
					
					int nResult = BusCustomerRule.CustomerModifyList(objCustomer);
					
					// nResultRight only ever drops from 1 to 0. The response is 1 only if every
					// checked row returned 1, and it stays 1 when nothing was checked.
					if (nResult != 1 || nResultRight!= 1 )
					{
						nResultRight = 0;
					}
				}
			}

			// Response.End stops the page after this value, so the caller receives only 1 or 0.
			Response.Write(nResultRight.ToString());
			Response.End();


		}
		
		
		
		
		
		/// <summary>
		/// Uses the same row scan and all-or-nothing result as CustomerModify, but passes ID,
		/// number and SysSign to BusCustomerRule.CustomerDelete.
		/// </summary>
		private void CustomerDelete()
		{
			int nResultRight = 1;
			
			for (int i=0; i<nRowNumPerPage ; i++)
			{
				if (Request["check" + i] != null)
				{
					DmCustomer objCustomer = new DmCustomer();
					//获取ID 和编码
					objCustomer.CustomerID = ComStringHelper.IntParse(Request["CustomerID" + i]);
					objCustomer.CustomerNumber = ComStringHelper.StringParse(Request["CustomerNumber" + i]);
					
					objCustomer.SysSign = ComStringHelper.IntParse(Request["SysSign" + i]);
					
					int nResult = 0 ;

                    nResult = BusCustomerRule.CustomerDelete(objCustomer);
					
					if (nResult != 1 || nResultRight!= 1 )
					{
						nResultRight = 0;
					}
				}
			}

			Response.Write(nResultRight.ToString());
			Response.End();
		}
		
		
		
		#endregion
    }
}
