/*
 * Reads and edits the column tree in tbColumn, where each row points to its parent through
 * ColumnParentID and ColumnLayer is 0 at the top and the parent's layer plus one below it. The two
 * list methods wrap a caller-supplied filter fragment in a row_number query, paged or not, and
 * return null when nothing matches. ColumnAdd refuses a ColumnCode already in use.
 * ColumnModifyBatch recomputes layers down the subtree when the parent changes, then saves the
 * other fields. DeleteSubColumn walks the subtree depth first, deleting rows whose SysSign is not
 * 1. Outcomes are integer codes, and successes are logged through BusEventLogRule.WriteEvent.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Branovo.Common;
using Branovo.Business.CommonRule;
using Branovo.DataModel;

namespace Branovo.Business.Column
{
    /// <summary>
    /// 栏目列表页逻辑处理
    /// </summary>
    public class BusColumnList : ComSqlBase
    {
        #region 公开静态方法

        /// <summary>
        /// 获取栏目列表(动态添加字段)
        /// </summary>
        /// <returns>成功返回栏目列表，失败返回Null</returns>
        public static DataSet GetColumnList(string queryString, int currentPage, int rowNumPerPage)
        {
            #region SQL语句
            // queryString is pasted in twice, after tbColumn e in the TotalNum subquery and after
            // tbColumn b in the main query, so it must be a complete filter clause or empty,
            // written with unqualified column names. Inside the subquery those names resolve to e,
            // so TotalNum is the count of all matching rows, repeated on every row.
            string strSQL = "select * from (select *, row_number() over(order by b.ColumnCode,b.ColumnSort desc,b.ColumnId) as RowNum,"
                + "(select count(c.ColumnID) from tbColumn c where c.ColumnParentID=b.ColumnID and c.ColumnID<>c.ColumnParentID) as SubColumnNum,"
                + "(select d.ColumnParentID from tbColumn d where d.ColumnID=b.ColumnParentID) as ColumnGrandParentID,"
                + "(select count(e.ColumnId) from tbColumn e "
                + queryString
                + ") as TotalNum from tbColumn b "
                + queryString
                + ") as a where a.rowNum>" + ((currentPage - 1) * rowNumPerPage).ToString()+" and a.rownum<="+(currentPage*rowNumPerPage).ToString();
            #endregion

            // Rows are numbered by ColumnCode, then ColumnSort descending, then ColumnId, and the
            // outer where keeps one page: currentPage 3 with rowNumPerPage 20 keeps RowNum 41 to
            // 60. SubColumnNum counts direct children that are not their own parent, and
            // ColumnGrandParentID is null when the parent ID matches no row.
            DataSet ColumnList = ComSqlBase.ExecuteDataSetSql(strSQL);

            // An empty result and a null DataSet both come back as null, so callers cannot tell
            // them apart; a non-null DataSet is assumed to hold at least one table.
            if ((ColumnList != null) && (ColumnList.Tables[0].Rows.Count != 0))
            {
                return ColumnList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 根据查询条件获取栏目子列表(不分页)
        /// </summary>
        /// <returns>成功返回栏目子列表，失败返回Null</returns>
        public static DataSet GetColumnSubList(string queryString)
        {
            #region SQL语句
            // Follows the same numbering and filter rules as GetColumnList, without the extra
            // subquery columns; rowNum > 0 holds for every numbered row, so all matching rows come
            // back in code order with totalNum on each.
            string strSQL = "select * from (select *, row_number() over(order by ColumnCode,ColumnSort desc,ColumnId) as rowNum,"
                 + "(select count(ColumnId) from tbColumn " 
                 + queryString 
                 + ") as totalNum from tbColumn " 
                 + queryString 
                 + ") as d where d.rowNum>0";
            #endregion

            DataSet ColumnList = ComSqlBase.ExecuteDataSetSql(strSQL);

            if ((ColumnList != null) && (ColumnList.Tables[0].Rows.Count != 0))
            {
                return ColumnList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 新增栏目
        /// </summary>
        /// <param name="nDmColumn">栏目Model</param>
        /// <returns>成功返回1,代码重复返回2,失败返回0</returns>
        public static int ColumnAdd(DmColumn nDmColumn)
        {
            // ColumnID is generated by the table, and ColumnLayer is stored exactly as given in
            // the model, so the caller has to supply the parent's layer plus one to keep the tree
            // consistent.
            string strSQL = "insert into tbColumn(ColumnParentID,ColumnLayer,ColumnName,ColumnCode,AdminUrl,SysSign) values(@ColumnParentID,@ColumnLayer,@ColumnName,@ColumnCode,@AdminUrl,@SysSign)";

            #region SQL参数
            SqlParameter[] Parameter ={
                new SqlParameter("@ColumnParentID",nDmColumn.ColumnParentID),
                new SqlParameter("@ColumnLayer",nDmColumn.ColumnLayer),
                new SqlParameter("@ColumnName",nDmColumn.ColumnName),
                new SqlParameter("@ColumnCode",nDmColumn.ColumnCode),
                new SqlParameter("@AdminUrl",nDmColumn.AdminUrl),
                new SqlParameter("@SysSign",nDmColumn.SysSign)
            };
            #endregion

            string strSQLSelectCode = "select ColumnID from tbColumn where ColumnCode=@ColumnCodeSelect";

            #region SQL参数
            SqlParameter[] ParameterSelectCode ={
                new SqlParameter("@ColumnCodeSelect",nDmColumn.ColumnCode)
            };
            #endregion

            // The code lookup runs before the insert; a result of 0 is taken to mean no row uses
            // this ColumnCode, and any other value returns 2 without inserting.
            int CodeResult = ComSqlBase.ExecuteReaderSql2Int(strSQLSelectCode, ParameterSelectCode);

            if (CodeResult == 0)
            {//0说明  栏目代码没有使用重复
                // Only a result of exactly 1 counts as success; only then is the log entry written
                // and 1 returned, and any other result returns 0.
                int Result = ComSqlBase.ExecuteNonQuerySql2Int(strSQL, Parameter);

                if (Result == 1)
                {
                    //写入日志
                    BusEventLogRule.WriteEvent("新增栏目", "新增栏目(" + nDmColumn.ColumnName + ")成功");

                    //返回正确值
                    return 1;
                }
                else
                {
                    //返回错误值
                    return 0;
                }
            }
            else
            {
                //栏目代码重复
                return 2;
            }
        }

        /// <summary>
        /// 批量修改栏目
        /// </summary>
        /// <param name="nDmColumn">栏目Model</param>
        /// <param name="nCurrentColumnParentID">当前父ID</param>
        /// <returns>成功返回1,失败返回0,父栏目是自己所属的栏目返回9</returns>
        public static int ColumnModifyBatch(DmColumn nDmColumn, int nCurrentColumnParentID)
        {
            //当前栏目名称
            string oldColumnName = BusCommonRule.GetValueByScalar("ColumnName", "tbColumn", "where ColumnID="+nDmColumn.ColumnID);

            // Rewrites eight fields at once; ColumnLayer is not among them and is set separately
            // below, only when the parent changes. The old name, read before any update, is kept
            // for the log message.
            string strSQL = "update tbColumn set ColumnName=@ColumnName,ColumnCode=@ColumnCode,ColumnType=@ColumnType,"
                            + "ColumnParentID=@ColumnParentID,UserUrl=@UserUrl,AdminUrl=@AdminUrl,ColumnGroup=@ColumnGroup,"
                            + "ColumnSort=@ColumnSort where ColumnID=@ColumnID";
            #region SQL参数
            SqlParameter[] Parameter ={
                new SqlParameter("@ColumnName",nDmColumn.ColumnName), //栏目名称
                new SqlParameter("@ColumnCode",nDmColumn.ColumnCode), //栏目代号
                new SqlParameter("@ColumnType",nDmColumn.ColumnType), //类型
                new SqlParameter("@ColumnParentID",nDmColumn.ColumnParentID), //父栏目ID
                new SqlParameter("@UserUrl",nDmColumn.UserUrl), //用户端URL
                new SqlParameter("@AdminUrl",nDmColumn.AdminUrl), //管理端URL
                new SqlParameter("@ColumnGroup",nDmColumn.ColumnGroup), //栏目分组
                new SqlParameter("@ColumnSort",nDmColumn.ColumnSort), //栏目排序
                new SqlParameter("@ColumnID",nDmColumn.ColumnID)
            };
            #endregion

            // The column's own ColumnLayer is read through ExecuteReaderSql2Int, and only a
            // nonzero result lets the modification go ahead; a zero result returns 9 without
            // changing anything.
            string strSQLSelectLayer = "select ColumnLayer from tbColumn where ColumnID=@ColumnIDSelect";

            #region SQL参数
            SqlParameter[] ParameterSelectLayer ={
                new SqlParameter("@ColumnIDSelect",nDmColumn.ColumnID)
            };
            #endregion

            //栏目是否存在
            int nColumnExists = ComSqlBase.ExecuteReaderSql2Int(strSQLSelectLayer, ParameterSelectLayer);

            if (nColumnExists != 0)
            {
                //跟上一次的栏目父ID不同才进入
                if (nCurrentColumnParentID != nDmColumn.ColumnParentID)
                {
                    #region 取得当前修改的栏目父栏目Layer并赋值
                    // Runs only when the new parent differs from nCurrentColumnParentID. The layer
                    // changes are written before the main update, so a failing main update still
                    // leaves the new layers in place.
                    string strSQLSelect = "select ColumnLayer from tbColumn where ColumnID=@ColumnIDLayer";

                    #region SQL参数
                    SqlParameter[] ParameterSelect ={
                        new SqlParameter("@ColumnIDLayer",nDmColumn.ColumnParentID) //父栏目ID
                    };
                    #endregion

                    //查询栏目Layer(栏目位置的第几位,0为最顶级栏目,1,2,...表单中栏目位置的第几位)
                    object ColumnLayer = ComSqlBase.ExecuteScalarSql(strSQLSelect, ParameterSelect);

                    //定义更新修改栏目的Layer
                    int ColumnUpdateLayer = 0;

                    // If the new parent has layer 1, the edited column gets 2, and
                    // UpdateColumnLayerSub gives its children 3 and their children 4. A null
                    // result means no row has the new parent ID; then the column moves to layer 0
                    // only when that ID is 0, and any other missing parent leaves the layers
                    // unchanged.
                    if (!object.Equals(ColumnLayer,null))
                    {
                        //取得当前修改的栏目父栏目Layer
                        ColumnUpdateLayer = int.Parse(ColumnLayer.ToString()) + 1;

                        //修改当前修改的栏目的Layer
                        ComSqlBase.ExecuteNonQuerySql("update tbColumn set ColumnLayer=" + ColumnUpdateLayer + " where ColumnID=" + nDmColumn.ColumnID);

                        //修改此栏目的子栏目的Layer
                        UpdateColumnLayerSub(nDmColumn.ColumnID, ColumnUpdateLayer);
                    }
                    else
                    {
                        //如果父栏目ID为0则Layer必然为0
                        if (nDmColumn.ColumnParentID == 0)
                        {
                            //定义更新修改栏目的Layer
                            ColumnUpdateLayer = 0;

                            //修改当前修改的栏目的Layer
                            ComSqlBase.ExecuteNonQuerySql("update tbColumn set ColumnLayer=" + ColumnUpdateLayer + " where ColumnID=" + nDmColumn.ColumnID);

                            //修改此栏目的子栏目的Layer
                            UpdateColumnLayerSub(nDmColumn.ColumnID, ColumnUpdateLayer);
                        }
                    }
                    #endregion
                }

                //修改栏目
                int Result = ComSqlBase.ExecuteNonQuerySql2Int(strSQL, Parameter);

                // The log entry shows the name read before the update next to the new one, as old
                // > new.
                if (Result == 1)
                {
                    //写入日志
                    BusEventLogRule.WriteEvent("修改栏目", "修改栏目(" + oldColumnName + " > " + nDmColumn.ColumnName+")成功");

                    //返回正确值
                    return 1;
                }
                else
                {
                    //返回错误值
                    return 0;
                }
            }
            else
            {
                //父栏目是自己所属的栏目
                return 9;
            }
        }

        /// <summary>
        /// 修改栏目的子栏目的Layer
        /// </summary>
        /// <param name="nColumnParentID">父栏目ID</param>
        /// <param name="nColumnParentLayer">父栏目Layer</param>
        public static void UpdateColumnLayerSub(int nColumnParentID, int nColumnParentLayer)
        {
            //记录集,存储当前栏目ID和Layer
            DataSet ColumnIDAndLayer = new DataSet();

            #region SQL语句
            // Rows that are their own parent are excluded, which keeps the recursion below from
            // calling itself with the same ID over and over.
            string strSQLselect = "select ColumnID,ColumnLayer from tbColumn where ColumnParentID=" + nColumnParentID.ToString() + " and ColumnID<>ColumnParentID order by ColumnID";
            #endregion

            //记录集赋值
            ColumnIDAndLayer = ComSqlBase.ExecuteDataSetSql(strSQLselect);
            //明细表记录笔数 
            int count = ColumnIDAndLayer.Tables[0].Rows.Count;

            //循环修改Layer
            for (int i = 0; i < count; i++)
            {
                //当前栏目ID
                int nColumnID = int.Parse(ColumnIDAndLayer.Tables[0].Rows[i]["ColumnID"].ToString());

                //子栏目的Layer
                int nColumnLayer = nColumnParentLayer + 1;

                #region SQL语句
                // The update targets every child of nColumnParentID, not only the current row, so
                // each pass writes the same layer to all siblings; the recursive call that follows
                // is what moves one level down per child.
                string strSQLupdateLayer = "update tbColumn set ColumnLayer=" + nColumnLayer + "  where ColumnParentID=" + nColumnParentID + " and ColumnID<>ColumnParentID";
                #endregion

                try
                {
                    ComSqlBase.ExecuteNonQuerySql(strSQLupdateLayer);
                }
                catch(Exception ex)
                {
                    throw ex;
                }

                //递归修改Layer
                UpdateColumnLayerSub(nColumnID, nColumnLayer);
            }

            ColumnIDAndLayer.Dispose();
        }

        /// <summary>
        /// 伪删除欲删除栏目的子栏目及本身栏目(tbColumn)
        /// 注：不能删除系统栏目,子栏目必须先删除
        /// </summary>
        /// <param name="ColumnID">要删除的栏目ID</param>
        /// <param name="DelType">删除类型(0=删除本身栏目,1=删除子栏目)</param>
        /// <returns>成功返回1,失败返回0</returns>
        public static int DeleteSubColumn(int ColumnID,int DelType)
        {
            // DelType 0 handles the column itself and then its children; the recursive calls pass
            // 1, so a child that its parent's loop already deleted is not deleted a second time.
            string strSQL="";

            if (DelType == 0)
            {
                // Rows with SysSign 1 are not deleted; a null SysSign counts as deletable, because
                // <> alone is not true for null.
                strSQL = "delete from tbColumn where (SysSign<>1 or SysSign is null) and ColumnID=" + ColumnID;

                //写入日志
                BusEventLogRule.WriteEvent("删除栏目", "删除栏目(" + BusCommonRule.GetValueByScalar("ColumnName", "tbColumn", "where ColumnID=" + ColumnID) + ")成功");

                // The name for the log is looked up before this delete runs, since the row is gone
                // afterwards.
                ComSqlBase.ExecuteNonQuerySql(strSQL);
            }

            SqlDataReader dr = null;
            try
            {
                // strSQL is reached through the ComSqlBase type, so it is a static field shared by
                // every caller. Children are selected by parent ID alone, regardless of SysSign,
                // so the walk continues below a system row that is itself kept.
                ComSqlBase.strSQL = "select ColumnID,ColumnName from tbColumn where  ColumnParentID=" + ColumnID;
                dr= ComSqlBase.ExecuteReaderSql(ComSqlBase.strSQL);

                // Depth first: each child is deleted and logged, then the recursive call handles
                // its own children before the reader moves on to the next sibling.
                while (dr.Read())
                {
                    strSQL = "delete from tbColumn where  (SysSign<>1 or SysSign is null) and ColumnID=" + int.Parse(dr["ColumnID"].ToString());

                    //写入日志
                    BusEventLogRule.WriteEvent("删除栏目", "删除栏目(" + dr["ColumnName"].ToString() + ")成功");

                    ComSqlBase.ExecuteNonQuerySql(strSQL);

                    DeleteSubColumn(int.Parse(dr["ColumnID"].ToString()), 1);
                }

                dr.Close();

                return 1;
            }
            catch
            {
                // Any exception at this level, from the reader, the log or a delete, closes the
                // reader and returns 0; rows deleted before it stay deleted.
                if (dr != null) dr.Close();
                return 0;
            }
        }
        #endregion
    }
}
