/*
 * Renders the tbcolumn rows as a JavaScript block that builds a WebFXTree for the current user.
 * DisplayData reads the root rows (ColumnParentID 0). For each visible row it emits a
 * WebFXTreeItem variable named "a" plus the column id, adds it to the tree, then calls
 * ListSubMenu, which does the same for that id's children and recurses depth-first. Whether a row
 * is shown, and the item's last argument, depend on session flags keyed by column id plus a letter
 * suffix, and on whether the session user name equals the AdminUser app setting. A parent's
 * variable must be emitted before its children's lines, since those call add on it.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Web;
using System.Configuration;
using Branovo.Common;

namespace Branovo.Business.Login
{
    /// <summary>
    /// 类名BusTreeRule
    /// 创建日期2012-11-21
    /// 最后修改日期2012-11-21
    /// 功能描述：实现菜单的无限级递归的相关业务操作
    /// </summary>
    public class BusTreeRule :ComSqlBase
    {
        /// <summary>
        ///为脚本添加菜单显示
        /// </summary>
        /// <returns></returns>
        public  string DisplayData()
        {
            // The script opens with a WebFXTree root and ends with document.write(tree), so the
            // returned string draws the tree when it is placed in a page.
            StringBuilder strResult = new StringBuilder();
            string strSubMenu = string.Empty;
            strResult.Append("<script language=\"javascript\">\n ");
            strResult.Append("var tree = new WebFXTree('信息管理','','None');\n tree.setBehavior('classic');\n");
            DataSet dsTreeMenu = new DataSet();
            DataTable dtTreeMenu;
            // Selects only top-level rows, sorted by ColumnSort, then ColumnCode, then ColumnId;
            // that order becomes the order in which items are added to the tree.
            string strSql = "Select ColumnId,ColumnName,Columnlayer,ColumnCode,ColumnType,UserUrl,AdminUrl from tbcolumn where ColumnParentID=0 order by ColumnSort Asc,columnCode Asc,columnId asc";
            try
            {
                dsTreeMenu = ExecuteDataSetSql(strSql);
                dtTreeMenu = dsTreeMenu.Tables[0];
                int intLayerCount = dtTreeMenu.Rows.Count;
                DataRow drTreeMenu;
                for (int i = 0; i < intLayerCount; i++)
                {
                    drTreeMenu = dtTreeMenu.Rows[i];
                    // A row is shown when its ColumnType does not parse to 8 and either its "r"
                    // session flag is true or the user is the configured AdminUser. A hidden row's
                    // children are never queried, so its whole subtree is left out.
                    if (ComStringHelper.IntParse(drTreeMenu["ColumnType"]) != 8 &&
                        (ComStringHelper.BoolParse(HttpContext.Current.Session[drTreeMenu["columnId"] + "r"])
                        || Convert.ToString(HttpContext.Current.Session["UserNameSession"]) == ConfigurationManager.AppSettings["AdminUser"]))
                    {
                        // AdminUrl and UserUrl count as present only when longer than five
                        // characters. Together the two checks choose the item's last argument:
                        // both present gives UserManager or User, only AdminUrl gives Manager,
                        // only UserUrl gives User, and neither gives None.
                        if (drTreeMenu["AdminUrl"]!=null&&drTreeMenu["AdminUrl"].ToString().Length>5)
                        {
                            if (drTreeMenu["UserUrl"] != null && drTreeMenu["UserUrl"].ToString().Length > 5)
                            {
                                // When both URLs are present, a true "w", "d", "m" or "c" flag for
                                // the column, or the admin user, raises the item from User to
                                // UserManager.
                                if (ComStringHelper.BoolParse(HttpContext.Current.Session[drTreeMenu["columnId"] + "w"]) ||
                                    ComStringHelper.BoolParse(HttpContext.Current.Session[drTreeMenu["columnId"] + "d"]) ||
                                    ComStringHelper.BoolParse(HttpContext.Current.Session[drTreeMenu["columnId"] + "m"]) ||
                                    ComStringHelper.BoolParse(HttpContext.Current.Session[drTreeMenu["columnId"] + "c"]) ||
                                    Convert.ToString(HttpContext.Current.Session["UserNameSession"]) == ConfigurationManager.AppSettings["AdminUser"])
                                {
                                    // For column 12 named Orders this emits " var a12= new
                                    // WebFXTreeItem('Orders','../Utility/linkWay.aspx?nID=12','UserManager');".
                                    strResult.Append(" var a" + drTreeMenu["columnId"])
                                                .Append("= new WebFXTreeItem('")
                                                .Append(drTreeMenu["columnName"])
                                                .Append("','")
                                                
                                                .Append("../Utility/linkWay.aspx?nID=" + drTreeMenu["columnID"])
                                                .Append("','UserManager');\n");
                                }
                                else {
                                    strResult.Append(" var a" + drTreeMenu["columnId"])
                                                .Append("= new WebFXTreeItem('")
                                                .Append(drTreeMenu["columnName"])
                                                .Append("','")
                                                .Append("../Utility/linkWay.aspx?nID=" + drTreeMenu["columnID"])
                                                .Append("','User');\n");
                                }
                            }
                            else {
                                // Manager items link to linkWay.aspx with the column id, the same
                                // as the User and UserManager items.
                                strResult.Append(" var a" + drTreeMenu["columnId"])
                                            .Append("= new WebFXTreeItem('")
                                            .Append(drTreeMenu["columnName"])
                                            .Append("','")
                                            .Append("../Utility/linkWay.aspx?nID=" + drTreeMenu["columnID"])
                                            .Append("','Manager');\n");
                            }
                        }
                        else {
                            if (drTreeMenu["UserUrl"] != null && drTreeMenu["UserUrl"].ToString().Length > 5)
                            {
                                strResult.Append(" var a" + drTreeMenu["columnId"])
                                            .Append("= new WebFXTreeItem('")
                                            .Append(drTreeMenu["columnName"])
                                            .Append("','")
                                            .Append("../Utility/linkWay.aspx?nID=" + drTreeMenu["columnID"])
                                            .Append("','User');\n");
                            }
                            else {
                                // With neither URL present the item gets an empty link, producing
                                // for example new WebFXTreeItem('Orders','','None').
                                strResult.Append(" var a" + drTreeMenu["columnId"])
                                           .Append("= new WebFXTreeItem('")
                                           .Append(drTreeMenu["columnName"])
                                           .Append("','")
                                           .Append("','None');\n");
                        
                            }
                        }
                         // Root items attach to the tree object itself; deeper items are attached
                         // by ListSubMenu to their parent's variable.
                         strResult.Append("tree.add(a").Append(drTreeMenu["columnId"]).Append(");\n");
                        int intParentId = Convert.ToInt32(drTreeMenu["columnId"]);
                        // The child script is appended right after the parent's lines, so the
                        // output is depth-first and each "a" variable is declared before any child
                        // refers to it.
                        strSubMenu = ListSubMenu(intParentId);
                        strResult.Append(strSubMenu);
                    }
                }
                strResult.Append("document.write(tree);\n</script>");
                return strResult.ToString();
            }
            catch (SqlException ex)
            {
                // Only SqlException is rewrapped, keeping only its message; other exceptions
                // propagate unchanged.
                throw new Exception(ex.Message);
            }
            finally {
                // Disposes whichever DataSet the variable holds at the end: the query result, or
                // the empty one created up front if the query threw.
                dsTreeMenu.Dispose();
            }
            
        }

        /// <summary>
        /// 递归查询子菜单
        /// </summary>
        /// <param name="parentId">父级菜单标识</param>
        /// <returns>子菜单脚本</returns>
        public  string ListSubMenu(int parentId)
        {
            // Returns the script for every visible descendant of parentId, running one query per
            // visited column. An id with no child rows yields an empty string, which ends the
            // recursion on that branch.
            StringBuilder strResult = new StringBuilder();
            string strSubMenu = string.Empty;
            DataSet dsTreeMenu = new DataSet();
            DataTable dtTreeMenu;
            // Parameterized on the parent id, using the same sort order as the root query.
            string strSql = "Select ColumnId,ColumnName,Columnlayer,ColumnCode,ColumnType,AdminUrl,UserUrl from tbcolumn where ColumnParentID=@ColumnParentID order by ColumnSort Asc,columnCode Asc,columnId asc";
            SqlParameter[] parameters = {  
                                           new SqlParameter("@ColumnParentID",parentId) 
                                       };
            try
            {
                dsTreeMenu = ExecuteDataSetSql(strSql, parameters);
                dtTreeMenu = dsTreeMenu.Tables[0];
                int intLayerCount = dtTreeMenu.Rows.Count;
                DataRow drTreeMenu;
                for (int i = 0; i < intLayerCount; i++)
                {
                    drTreeMenu = dtTreeMenu.Rows[i];
                    // Applies the same visibility rule as DisplayData: ColumnType not 8, and
                    // either the "r" flag or the admin user.
                    if (ComStringHelper.IntParse(drTreeMenu["ColumnType"]) != 8 && 
                        (ComStringHelper.BoolParse(HttpContext.Current.Session[drTreeMenu["columnId"] + "r"])
                       ||Convert.ToString(HttpContext.Current.Session["UserNameSession"])==ConfigurationManager.AppSettings["AdminUser"]))
                    {
                        // Uses the same five-character URL test and the same choice of last
                        // argument as the root level.
                        if (drTreeMenu["AdminUrl"] != null && drTreeMenu["AdminUrl"].ToString().Length > 5)
                        {
                            if (drTreeMenu["UserUrl"] != null && drTreeMenu["UserUrl"].ToString().Length > 5)
                            {
                                if (ComStringHelper.BoolParse(HttpContext.Current.Session[drTreeMenu["columnId"] + "w"]) ||
                                    ComStringHelper.BoolParse(HttpContext.Current.Session[drTreeMenu["columnId"] + "d"]) ||
                                    ComStringHelper.BoolParse(HttpContext.Current.Session[drTreeMenu["columnId"] + "m"]) ||
                                    ComStringHelper.BoolParse(HttpContext.Current.Session[drTreeMenu["columnId"] + "c"])||
                                    Convert.ToString(HttpContext.Current.Session["UserNameSession"]) == ConfigurationManager.AppSettings["AdminUser"])
                                {
                                    strResult.Append(" var a" + drTreeMenu["columnId"])
                                                .Append("= new WebFXTreeItem('")
                                                .Append(drTreeMenu["columnName"])
                                                .Append("','")
                                                .Append("../Utility/linkWay.aspx?nID=" + drTreeMenu["columnID"])
                                                .Append("','UserManager');\n");
                                }
                                else
                                {
                                    strResult.Append(" var a" + drTreeMenu["columnId"])
                                                .Append("= new WebFXTreeItem('")
                                                .Append(drTreeMenu["columnName"])
                                                .Append("','")
                                                .Append("../Utility/linkWay.aspx?nID=" + drTreeMenu["columnID"])
                                                .Append("','User');\n");
                                }
                            }
                            else {
                                strResult.Append(" var a" + drTreeMenu["columnId"])
                                            .Append("= new WebFXTreeItem('")
                                            .Append(drTreeMenu["columnName"])
                                            .Append("','")
                                            .Append("../Utility/linkWay.aspx?nID=" + drTreeMenu["columnID"])
                                            .Append("','Manager');\n");
                            }
                        }
                        else {
                            if (drTreeMenu["UserUrl"] != null && drTreeMenu["UserUrl"].ToString().Length > 5)
                            {
                                strResult.Append(" var a" + drTreeMenu["columnId"])
                                            .Append("= new WebFXTreeItem('")
                                            .Append(drTreeMenu["columnName"])
                                            .Append("','")
                                            .Append("../Utility/linkWay.aspx?nID=" + drTreeMenu["columnID"])
                                            .Append("','User');\n");
                            }
                            else {
                                strResult.Append(" var a" + drTreeMenu["columnId"])
                                          .Append("= new WebFXTreeItem('")
                                          .Append(drTreeMenu["columnName"])
                                          .Append("','")
                                          .Append("','None');\n");
                        
                            }
                        }
                        // For parent 12 and child 30 this emits "a12.add(a30);", which relies on
                        // the caller having already declared a12.
                        strResult.Append("a").Append(parentId.ToString()).Append(".add(a")
                                                   .Append(drTreeMenu["columnId"]).Append(");\n");
                        int intParentId = Convert.ToInt32(drTreeMenu["columnId"]);
                        // Recurses on the child's id, so the depth of the column tree sets the
                        // recursion depth.
                        strSubMenu = ListSubMenu(intParentId);
                        strResult.Append(strSubMenu);
                    }
                }
                return strResult.ToString();
            }
            catch (SqlException ex)
            {
                // A SqlException at any depth becomes a plain Exception once; the outer levels
                // catch only SqlException, so they let it pass.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Each recursion level disposes its own DataSet before returning.
                dsTreeMenu.Dispose();
            }

        }
    }

}
