/*
 * Builds client-side script that draws the community category table as a collapsible WebFXTree
 * menu. SetDisplayData starts from rows whose DicParentID is 0. GetDisplayData starts from rows
 * matching a DicCode, or from the top level when the code is empty. Each wraps its output in a
 * script element that ends with document.write(tree). Deeper levels come from SetListSubMenu and
 * GetListSubMenu, which query the children of one parent id and call themselves for each child, so
 * one query runs per emitted node. Every node becomes a JavaScript variable named "a" plus its
 * DicID, and a child attaches to its parent through that name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Branovo.Common;
using Branovo.DataModel;
using System.Text;
using System.Web;

namespace Branovo.Business.Community
{
    /// <summary>
    ///数据字典业务逻辑类
    /// </summary>
    public class BusCommunityTypeUI : ComSqlBase
    {
        /// <summary>
        /// 获取互助类别列表数据（转换成树状菜单）
        /// </summary>
        /// <returns></returns>
        public string SetDisplayData()
        {
            StringBuilder sb = new StringBuilder();
            string childitem = string.Empty;

            sb.Append("<script language=\"javascript\">\n ");
            // The root carries the prompt label and is held in the script variable "tree", which
            // the top-level items below are added to.
            sb.Append("var tree = new WebFXTree('请选择社区类别','','None');\n tree.setBehavior('classic');\n");

            DataSet ds = new DataSet();
            DataTable dt;
            // The ordering by DicSort, then DicCode, then DicID fixes the order in which siblings
            // appear in the menu.
            string sqlstr = "SELECT [DicID],[DicName],[DicParentID],[DicCode] ,[DicType] ,[DicLayer] ,[DicGroup],[DicSort],[DicParameter],[DefaultValue],[AddUser],[SysSign],[AddTime],[Remark]  FROM [tbCommunityType] where DicParentID=0 order by DicSort Asc,DicCode Asc,DicId asc";

            try
            {
                //获取父项目列表
                ds = ComSqlBase.ExecuteDataSetSql(sqlstr);
                dt = ds.Tables[0];

                int recordcount = dt.Rows.Count;
                DataRow dr;

                for (int j = 0; j < recordcount; j++)
                {
                    dr = dt.Rows[j];
                    // Only rows with DicType 1 are emitted. A row of any other type is skipped
                    // together with its whole subtree, because its children are never queried.
                    if (ComStringHelper.IntParse(dr["DicType"]) == 1)
                    {
                        // The name is HTML-encoded and then JavaScript-string-encoded because it
                        // sits inside a single-quoted script literal and is later written into the
                        // page as markup. For example, DicID 7 yields " var a7= new
                        // WebFXTreeItem('…','../Utility/getCommTypeWay.aspx?nID=7','Manager');".
                        sb.Append(" var a" + dr["DicID"]).Append("= new WebFXTreeItem('").Append(HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(dr["DicName"].ToString()))).Append("','").Append("../Utility/getCommTypeWay.aspx?nID=" + dr["DicID"]).Append("','Manager');\n");
                        // Top-level items attach to the root. The variable was declared by the
                        // statement appended just before, so it exists when add runs.
                        sb.Append("tree.add(a").Append(dr["DicID"]).Append(");\n");

                        int subid = System.Convert.ToInt32(dr["DicID"]);//二级菜单

                        // The child script is appended right after this node's declaration, so
                        // a{DicID} already exists when the children call a{DicID}.add.
                        childitem = SetListSubMenu(subid);

                        sb.Append(childitem);

                    }
                }
                // document.write renders the tree where the script element sits, so the returned
                // string must be placed in the page at the menu's position.
                sb.Append("document.write(tree);\n</script>");

                return sb.ToString();
            }
            catch (SqlException se)
            {
                // Only SqlException is rewrapped, as a plain Exception carrying just the message,
                // so the original type and stack trace are not passed on. Other exceptions
                // propagate unchanged.
                throw new Exception(se.Message);
            }
            finally
            {
                // If the query threw, ds still refers to the empty DataSet created above, so
                // Dispose always has an object to act on.
                ds.Dispose();
            }
        }

        /// <summary>
        /// 子类别的无限分级
        /// </summary>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public string SetListSubMenu(int parentId)
        {
            // Returns bare statements with no script wrapper. It returns an empty string when
            // parentId has no type-1 children, which ends the recursion on that branch.
            StringBuilder sb = new StringBuilder();
            string childitem = string.Empty;

            DataSet ds = new DataSet();
            DataTable dt;
            string sqlstr = "SELECT [DicID],[DicName],[DicParentID],[DicCode] ,[DicType] ,[DicLayer] ,[DicGroup],[DicSort],[DicParameter],[DefaultValue],[AddUser],[SysSign],[AddTime],[Remark] from [tbCommunityType]  where DicParentID=@DicParentID order by DicSort Asc,DicCode Asc,DicID asc";
            SqlParameter[] parameters = 
			{	
				new SqlParameter("@DicParentID",parentId)
			};

            try
            {
                //获取子项目列表
                ds = ComSqlBase.ExecuteDataSetSql(sqlstr, parameters);
                dt = ds.Tables[0];

                int recordcount = dt.Rows.Count;
                DataRow dr;

                for (int j = 0; j < recordcount; j++)
                {
                    dr = dt.Rows[j];
                    if (ComStringHelper.IntParse(dr["DicType"]) == 1)
                    {
                        sb.Append(" var a" + dr["DicID"]).Append("= new WebFXTreeItem('").Append(HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(dr["DicName"].ToString()))).Append("','").Append("../Utility/getCommTypeWay.aspx?nID=" + dr["DicID"]).Append("','Manager');\n");
                        // The child is added to its parent's variable. For example, parentId 3 and
                        // child DicID 12 give "a3.add(a12);", which relies on a3 having been
                        // declared earlier in the caller's output.
                        sb.Append("a").Append(parentId.ToString()).Append(".add(a").Append(dr["DicID"]).Append(");\n");

                        int subid = System.Convert.ToInt32(dr["DicID"]);//多级菜单

                        // The recursion is depth-first: each child's whole subtree is emitted
                        // before its next sibling.
                        childitem = SetListSubMenu(subid);

                        sb.Append(childitem);

                    }
                }

                ds.Dispose();

                return sb.ToString();
            }
            catch (SqlException se)
            {
                throw new Exception(se.Message);
            }
            finally
            {
            }
        }

        /// <summary>
        /// 获取指定互助类别列表数据（转换成树状菜单）
        /// </summary>
        /// <returns></returns>
        public string GetDisplayData(string nDicCode)
        {
            StringBuilder sb = new StringBuilder();
            string childitem = string.Empty;

            sb.Append("<script language=\"javascript\">\n ");
            sb.Append("var tree = new WebFXTree('请选择互助社区','','None');\n tree.setBehavior('classic');\n");

            DataSet ds = new DataSet();
            DataTable dt;
            string sqlstr = "";
            // An empty code selects the top level. A null code fails this test and, through the ??
            // below, searches for rows whose DicCode is the empty string.
            if (nDicCode == "")
            {
                sqlstr = "SELECT [DicID],[DicName],[DicParentID],[DicCode] ,[DicType] ,[DicLayer] ,[DicGroup],[DicSort],[DicParameter],[DefaultValue],[AddUser],[SysSign],[AddTime],[Remark]  FROM [tbCommunityType] where DicParentID=0 order by DicSort Asc,DicCode Asc,DicId asc";
            }
            else
            {
                // Every matching row becomes a root added directly to "tree", even if it has a
                // parent in the table. Several rows sharing the code give several roots.
                sqlstr = "SELECT [DicID],[DicName],[DicParentID],[DicCode] ,[DicType] ,[DicLayer] ,[DicGroup],[DicSort],[DicParameter],[DefaultValue],[AddUser],[SysSign],[AddTime],[Remark]  FROM [tbCommunityType] where DicCode=@DicCode order by DicSort Asc,DicCode Asc,DicId asc";
            }
            // The same parameter array is passed for both queries. In the top-level query,
            // @DicCode is supplied but never referenced.
            SqlParameter[] parameters = 
			{	
				new SqlParameter("@DicCode", nDicCode ?? string.Empty)
			};

            try
            {
                //获取父项目列表
                ds = ComSqlBase.ExecuteDataSetSql(sqlstr, parameters);
                dt = ds.Tables[0];

                int recordcount = dt.Rows.Count;
                DataRow dr;

                for (int j = 0; j < recordcount; j++)
                {
                    dr = dt.Rows[j];
                    if (ComStringHelper.IntParse(dr["DicType"]) == 1)
                    {
                        sb.Append(" var a" + dr["DicID"]).Append("= new WebFXTreeItem('").Append(HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(dr["DicName"].ToString()))).Append("','").Append("../Utility/getCommTypeWay.aspx?nID=" + dr["DicID"]).Append("','Manager');\n");
                        sb.Append("tree.add(a").Append(dr["DicID"]).Append(");\n");

                        int subid = System.Convert.ToInt32(dr["DicID"]);//二级菜单

                        // Descends through GetListSubMenu, which emits statements of the same form
                        // as SetListSubMenu.
                        childitem = GetListSubMenu(subid);

                        sb.Append(childitem);

                    }
                }
                sb.Append("document.write(tree);\n</script>");

                return sb.ToString();
            }
            catch (SqlException se)
            {
                throw new Exception(se.Message);
            }
            finally
            {
                ds.Dispose();
            }
        }

        /// <summary>
        /// 指定类别的子菜单无限分级
        /// </summary>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public string GetListSubMenu(int parentId)
        {
            // Returns an empty string when parentId has no type-1 children, ending the recursion
            // for that branch.
            StringBuilder sb = new StringBuilder();
            string childitem = string.Empty;

            DataSet ds = new DataSet();
            DataTable dt;
            string sqlstr = "SELECT [DicID],[DicName],[DicParentID],[DicCode] ,[DicType] ,[DicLayer] ,[DicGroup],[DicSort],[DicParameter],[DefaultValue],[AddUser],[SysSign],[AddTime],[Remark] from [tbCommunityType]  where DicParentID=@DicParentID order by DicSort Asc,DicCode Asc,DicID asc";
            SqlParameter[] parameters = 
			{	
				new SqlParameter("@DicParentID",parentId)
			};

            try
            {
                //获取子项目列表
                ds = ComSqlBase.ExecuteDataSetSql(sqlstr, parameters);
                dt = ds.Tables[0];

                int recordcount = dt.Rows.Count;
                DataRow dr;

                for (int j = 0; j < recordcount; j++)
                {
                    dr = dt.Rows[j];
                    if (ComStringHelper.IntParse(dr["DicType"]) == 1)
                    {
                        sb.Append(" var a" + dr["DicID"]).Append("= new WebFXTreeItem('").Append(HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(dr["DicName"].ToString()))).Append("','").Append("../Utility/getCommTypeWay.aspx?nID=" + dr["DicID"]).Append("','Manager');\n");
                        // Attaches the child to the variable of the parent whose id was passed in,
                        // which the caller's output has already declared.
                        sb.Append("a").Append(parentId.ToString()).Append(".add(a").Append(dr["DicID"]).Append(");\n");

                        int subid = System.Convert.ToInt32(dr["DicID"]);//多级菜单

                        childitem = GetListSubMenu(subid);

                        sb.Append(childitem);

                    }
                }

                ds.Dispose();

                return sb.ToString();
            }
            catch (SqlException se)
            {
                throw new Exception(se.Message);
            }
            finally
            {
            }
        }

    }
}
