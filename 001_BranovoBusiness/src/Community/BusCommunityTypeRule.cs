/*
 * Manages the tbCommunityType dictionary tree, where each row links to its parent through
 * DicParentID and stores a DicLayer depth and a hierarchical DicCode. List reads return null
 * instead of an empty DataSet when nothing matches. Adding or editing an entry first checks
 * DicCode or DicID, returns a status number, and writes an event log entry through BusEventLogRule
 * on success. Moving an entry to a new parent recomputes DicLayer for it and then, recursively,
 * for its descendants; deletion walks the subtree in the same recursive way. Code generation and
 * breadcrumb text follow the scheme used by BusColumnRule.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Branovo.Common;
using Branovo.Business.CommonRule;
using Branovo.DataModel;



namespace Branovo.Business.Community
{
    public class BusCommunityTypeRule:ComSqlBase
    {
        #region 参数列表
        /// <summary>
        /// 参数列表
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static SqlParameter[] ParametersList(DmCommunityType model)
        {
            // Builds a new parameter for every model field on each call. DicAdd and DicModifyBatch
            // call it once per statement, so no two commands share the same SqlParameter objects.
            SqlParameter[] parameters = { 
					new SqlParameter("@DicID",model.DicID),
					new SqlParameter("@DicName",model.DicName),
					new SqlParameter("@DicParentID",model.DicParentID),
					new SqlParameter("@DicCode",model.DicCode),
					new SqlParameter("@DicType",model.DicType),
					new SqlParameter("@DicLayer",model.DicLayer),
					new SqlParameter("@DicGroup",model.DicGroup),
					new SqlParameter("@DicSort",model.DicSort),
					new SqlParameter("@DicParameter",model.DicParameter),
					new SqlParameter("@DefaultValue",model.DefaultValue),
					new SqlParameter("@AddUser",model.AddUser),
                    new SqlParameter("@SysSign",model.SysSign),
					new SqlParameter("@AddTime",model.AddTime),
					new SqlParameter("@Remark",model.Remark)};
            return parameters;
        }
        #endregion

        #region 读取字典列表

        /// <summary>
        /// 字典列表分页与队形封装
        /// </summary>
        /// <param name="nNum"></param>
        /// <param name="nWhereString"></param>
        /// <param name="nOrderString"></param>
        /// <returns></returns>
        public static DataSet GetDicListCover(int nNum, string nWhereString, string nOrderString)
        {
            string nSql;
            DataSet ds;
            // nWhereString and nOrderString are inserted as written. The first must include
            // "where" or be empty; the second must not be empty, because "order by" is always
            // emitted.
            nSql = "select top " + nNum + " * from tbCommunityType " + nWhereString + " order by " + nOrderString;
            ds = ExecuteDataSetSql(nSql);
            // No rows means null rather than an empty DataSet, so callers must check for null
            // before reading tables.
            if (object.Equals(ds, null) || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            else
            {
                return ds;
            }
        }

        /// <summary>
        /// 读取字典列表
        /// </summary>
        /// <returns></returns>
        public static DataSet GetDicList(string queryString, int currentPage, int rowNumPerPage)
        {
            // Returns one page of rows, ordered by DicCode, then DicSort descending, then DicID;
            // currentPage counts from 1.
            string nSql;
            DataSet ds;
            // Each row also carries three extra columns. SubDicNum is its child count, not
            // counting a self-parented row. DicGrandParentID is its parent's parent. TotalNum is
            // the count of all rows matching queryString, repeated on every row. queryString is
            // used under both alias b and alias e, so it must use unqualified column names.
            nSql = "select * from "
                + "(select *, row_number() over(order by b.DicCode,b.DicSort desc,b.DicId) as RowNum,"
                + "(select count(c.DicID) from tbCommunityType c where c.DicParentID=b.DicID and c.DicID<>c.DicParentID) as SubDicNum,"
                + "(select d.DicParentID from tbCommunityType d where d.DicID=b.DicParentID) as DicGrandParentID,"
                + "(select count(e.DicId) from tbCommunityType e " + queryString + ") as TotalNum "
                + "from tbCommunityType b " + queryString
                + ") as a where a.rowNum>" + (currentPage - 1) * rowNumPerPage + " and a.rownum<=" + currentPage * rowNumPerPage;
            // For currentPage 3 with 20 rows per page, the filter keeps RowNum 41 through 60.
            // currentPage 0 or below matches nothing, so the method returns null.
            ds = ExecuteDataSetSql(nSql);
            if (object.Equals(ds, null) || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            else
            {
                return ds;
            }
        }

        /// <summary>
        /// 读取字典明细表 不分页
        /// </summary>
        public static DataSet GetDicSubList(string queryString)
        {
            string nSql;
            DataSet ds;
            // Uses the same ordering and total-count column as GetDicList, but rowNum > 0 holds
            // for every row, so all matching rows come back in one set.
            nSql = "select * from "
                + "(select *, row_number() over(order by DicCode,DicSort desc,DicId) as rowNum,"
                + "(select count(DicId) from tbCommunityType " + queryString + ") as totalNum from tbCommunityType " + queryString
               + ") as d where d.rowNum>0";
            ds = ExecuteDataSetSql(nSql);
            if (object.Equals(ds, null) || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            else
            {
                return ds;
            }
        }
        #endregion

        #region 字典修改及添加
        /// <summary>
        /// 添加字典
        /// </summary>
        /// <param name="model"></param>
        public static int DicAdd(DmCommunityType model)
        {
            // DicParameter and Remark are not among the inserted columns, so those model values
            // are not stored by an add.
            string strSQL = "insert into tbCommunityType(DicParentID,DicLayer,DicName,DicCode,DicType,DefaultValue,SysSign,DicGroup,DicSort,AddUser,AddTime) values"
                            + "(@DicParentID,@DicLayer,@DicName,@DicCode,@DicType,@DefaultValue,@SysSign,@DicGroup,@DicSort,@AddUser,@AddTime)";
            string strSql1 = "select DicID from tbCommunityType where DicCode=@DicCode";
            // A zero result from the DicCode lookup means the code is not in use. Any other result
            // returns 2 and inserts nothing.
            int nCount = ExecuteReaderSql2Int(strSql1, BusCommunityTypeRule.ParametersList(model));
            if (nCount == 0)
            {
                int nResult = ExecuteNonQuerySql2Int(strSQL, BusCommunityTypeRule.ParametersList(model));
                // Exactly one affected row counts as success: the new name is logged and 1 is
                // returned. Any other count returns 0.
                if (nResult == 1)
                {
                    BusEventLogRule.WriteEvent("增加互助类型", "增加互助类型(" + model.DicName + ")成功");
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 2;
            }
            
        }
        #endregion

        #region 更新字典
        /// <summary>
        /// 更新字典
        /// </summary>
        /// <param name="model"></param>
        public static int DicModifyBatch(DmCommunityType model, int nCurrentDicParentID)
        {
            // The stored name is read before the update, so the log entry can show the old name
            // beside the new one.
            string strDicName = BusCommonRule.GetValueByScalar("DicName", "tbCommunityType", "where DicID=" + model.DicID);
            string strSQL = "update tbCommunityType set DicName=@DicName,DicCode=@DicCode,DicType=@DicType,DicParentID=@DicParentID,DicParameter=@DicParameter,DefaultValue=@DefaultValue"
                            + ",DicGroup=@DicGroup,DicSort=@DicSort where DicID=@DicID";
            string strSql1 = "select DicLayer from tbCommunityType where DicID=@DicID";
            //查找字典ID是否存在
            int nCount = ExecuteReaderSql2Int(strSql1, BusCommunityTypeRule.ParametersList(model));
            // A zero result from the DicLayer lookup is treated as a missing entry: the method
            // returns 9 and changes nothing.
            if (nCount != 0)
            {
                // nCurrentDicParentID is the parent the caller last saw. DicLayer is recomputed
                // only when that differs from the model's parent, because the main update below
                // never writes DicLayer.
                if (nCurrentDicParentID != model.DicParentID)
                {
                    string strSqlLayer = "select DicLayer from tbCommunityType where DicID=@DicIDLayer";
                    SqlParameter[] param1 ={
                                      new SqlParameter("@DicIDLayer",model.DicParentID)};
                    object objParentLayer = ExecuteScalarSql(strSqlLayer, param1);
                    int iModifyLayer = 0;
                    if (!object.Equals(objParentLayer, null))
                    {
                        // The new layer is the parent's layer plus one. For example, moving under
                        // a layer-2 parent makes the entry layer 3; UpdateDicLayerSub then sets
                        // its children to 4, their children to 5, and so on.
                        iModifyLayer = int.Parse(objParentLayer.ToString()) + 1;
                        ExecuteNonQuerySql("update tbCommunityType set DicLayer=" + iModifyLayer + " where DicID=" + model.DicID);
                        UpdateDicLayerSub(model.DicID, iModifyLayer);
                    }
                    else
                    {
                        // If the parent row isn't found, layers are left alone, except when the
                        // new parent is 0; that case makes the entry top-level at layer 0.
                        if (model.DicParentID == 0)
                        {
                            iModifyLayer = 0;
                            ExecuteNonQuerySql("update tbCommunityType set DicLayer=" + iModifyLayer + " where DicID=" + model.DicID);
                            UpdateDicLayerSub(model.DicID, iModifyLayer);
                        }
                    }
                }

                //更新字典
                int nResult = ExecuteNonQuerySql2Int(strSQL, BusCommunityTypeRule.ParametersList(model));
                // The layer writes above run before, and separately from, this update, so they
                // remain even when it returns 0.
                if (nResult == 1)
                {
                    BusEventLogRule.WriteEvent("更新互助类型", "更新互助类型(" + strDicName + " > " + model.DicName + ")成功");
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                //字典ID不存在
                return 9;
            }
        }
        /// <summary>
        /// 递归方式 更新替换相应下级字典信息
        /// </summary>
        /// <param name="nDicParentID"></param>
        public static void UpdateDicLayerSub(int nDicParentID, int nDicParentLayer)
        {
            // Sets DicLayer to nDicParentLayer+1 for the children of nDicParentID, then recurses
            // into each child with that layer, renumbering the whole subtree depth first. Rows
            // whose DicParentID equals their own DicID are left out, so such a row is never
            // treated as its own child.
            DataSet ds = new DataSet();
            string strSql = "select DicID,DicLayer from tbCommunityType where DicParentID=" + nDicParentID + " and DicID<>DicParentID order by DicID";
            ds = ExecuteDataSetSql(strSql);
            int iCount = ds.Tables[0].Rows.Count;
            for (int i = 0; i < iCount; i++)
            {
                int iDicID = int.Parse(ds.Tables[0].Rows[i]["DicID"].ToString());
                int iModifyLayer = nDicParentLayer + 1;
                string usql;
                // This statement updates every child of nDicParentID at once, so each pass of the
                // loop writes the same values. With no children the loop doesn't run, nothing is
                // written, and the recursion stops.
                usql = "update tbCommunityType set DicLayer=" + iModifyLayer + "  where DicParentID=" + nDicParentID + " and DicID<>DicParentID";
                try
                {
                    ExecuteNonQuerySql(usql);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                }
                // The recursion goes as deep as the subtree below the moved entry.
                UpdateDicLayerSub(iDicID, iModifyLayer);
            }
            ds.Dispose();
        }
        /// <summary>
        /// 删除字典
        /// </summary>
        /// <param name="DicID"></param>
        /// <param name="DelType">被删除的字典的父字典ID 0 删除本身 1 删除所有下级字典</param>
        /// <returns></returns>
        public static int DeleteSubDic(int DicID, int DelType)
        {
            string strSql = "";

            // DelType 0 removes the entry itself before its descendants. DelType 1 removes only
            // the descendants, which is how the recursive calls avoid going back to the row they
            // just deleted.
            if (DelType == 0)
            {
                // Rows with SysSign 1 are kept; rows with SysSign 0 or null can be deleted.
                strSql = "delete from tbCommunityType where (SysSign<>1 or SysSign is null) and " + "DicID=" + DicID;  //SysSign 当为0时表示用户新增加的字典 可以修改和删除
                // The name lookup runs as a log argument, before the delete, so the row is still
                // there to read. The entry is logged even when the SysSign rule keeps the row.
                BusEventLogRule.WriteEvent("删除互助类型", "删除互助类型(" + BusCommonRule.GetValueByScalar("DicName", "tbCommunityType", "where DicID=" + DicID) + ")成功");
                ComSqlBase.ExecuteNonQuerySql(strSql);
            }
            // Errors from this point on are caught and reported as 0. Errors in the DelType 0 step
            // above are not caught and reach the caller.
            System.Data.SqlClient.SqlDataReader dr = null;
            try
            {
                // The query text is stored in the static ComSqlBase.strSQL field, which every user
                // of that class shares.
                ComSqlBase.strSQL = "select DicID,DicName from tbCommunityType where DicParentID=" + DicID;
                dr = ComSqlBase.ExecuteReaderSql(ComSqlBase.strSQL);
                while (dr.Read())
                {
                    // Each child is deleted (subject to the SysSign rule), logged, and then
                    // recursed into with DelType 1. The children of a SysSign 1 row that was kept
                    // are still visited and deleted.
                    strSql = "delete from tbCommunityType where (SysSign<>1 or SysSign is null) and " + "DicID=" + int.Parse(dr["DicID"].ToString());
                    BusEventLogRule.WriteEvent("删除互助类型", "删除互助类型(" + dr["DicName"].ToString() + ")成功");
                    ComSqlBase.ExecuteNonQuerySql(strSql);
                    DeleteSubDic(int.Parse(dr["DicID"].ToString()), 1);
                }
                dr.Close();
                // Returns 1 once the whole subtree has been walked, however many rows the SysSign
                // rule kept.
                return 1;
            }
            catch
            {
                if (dr != null) dr.Close();
                return 0;
            }
        }

        #endregion

        #region 根据字典ID获取父字典名称列表
        /// <summary>
        /// 根据字典ID获取父字典名称列表
        /// </summary>
        /// <param name="InputDicID">输入的字典 可以是自身或子字典ID</param>
        /// <param name="IDType">0 是自身ID 1是父ID</param>
        /// <param name="ParentDicLayers">向上显示的上级层数</param>
        /// <param name="QueryCondition">查询条件如 (where DicLayer=4 and DicParentID=4266 and DicID=4266) and 注意！ where带and</param>
        /// <returns>最后返回的是 1 2 3 4 最上级到最下级排序</returns>
        public static string GetParentDicNameListByID(int InputDicID, int IDType, int ParentDicLayers, string QueryCondition)
        {
            // Here IDType 0 means InputDicID is the entry's own ID, and it is first replaced by
            // the entry's parent, so the entry's own name is not in the result. IDType 1 starts
            // the walk at InputDicID itself.
            int iInputDicID = 0;
            string strTempID;
            if (IDType == 0)
            {
                if (QueryCondition != null && QueryCondition.Length != 0)
                {
                    // QueryCondition filters only this first parent lookup. It is put in front as
                    // written and must end so that "and" can follow directly.
                    strTempID = BusCommonRule.GetValueByScalar("DicParentID", "tbCommunityType", QueryCondition + "and  DicID=" + InputDicID);
                    if (strTempID == "")
                        strTempID = "0";
                    iInputDicID = ComStringHelper.IntParse(strTempID);
                }
                else
                {
                    strTempID = BusCommonRule.GetValueByScalar("DicParentID", "tbCommunityType", "where DicID=" + InputDicID);
                    if (strTempID == "")
                        strTempID = "0";
                    iInputDicID = ComStringHelper.IntParse(strTempID);
                }
            }
            else
            {
                iInputDicID = InputDicID;
            }

            string[] DicName = new string[ParentDicLayers + 1];
            string strSql = string.Empty;
            string strShowDicName = "";
            int i = 0;
            while (i <= ParentDicLayers)
            {
                if (QueryCondition != null && QueryCondition.Length != 0)
                {
                    // Both branches build the same query, so QueryCondition has no effect on the
                    // walk itself.
                    strSql = "Select Top 1 DicName,DicParentID from tbCommunityType where DicID= " + iInputDicID;
                }
                else
                {
                    strSql = "Select Top 1 DicName,DicParentID from tbCommunityType where DicID= " + iInputDicID;
                }
                try
                {
                    SqlDataReader dr = ExecuteReaderSql(strSql);
                    // A missing row stores an empty name and moves the walk to ID 0. A swallowed
                    // exception leaves the slot null and the ID unchanged.
                    if (dr.Read())
                    {
                        DicName[i] = dr["DicName"].ToString();
                        iInputDicID = ComStringHelper.IntParse(dr["DicParentID"].ToString());
                    }
                    else
                    {
                        DicName[i] = "";
                        iInputDicID = 0;
                    }
                    dr.Dispose();
                }
                catch
                {

                }
                i++;
            }
            // Names are joined from the highest slot down with " > ", skipping null and empty
            // slots alike. For example, IDType 0 on an entry with parent P and grandparent G, and
            // ParentDicLayers 1, gives "G > P".
            i = ParentDicLayers;
            while (i >= 0)
            {
                if (!string.IsNullOrEmpty(DicName[i]))
                {
                    strShowDicName += DicName[i];
                    if (i != 0)
                    {
                        strShowDicName += " > ";
                    }
                }
                i--;
            }
            return strShowDicName;
        }
        #endregion

        #region 获取当前可以添加的字典代码

        /// <summary>
        /// 获取当前可以添加的字典代码
        /// </summary>
        /// <param name="nDicParentID"></param>
        /// <returns></returns>
        public static string GetCurrentAddCode(int nDicParentID)
        {
            // Follows the BusColumnRule code scheme, with two differences in the top-level branch.
            // The fallback is "A101" rather than a two-character code. A highest code ending in 9
            // stays at 9 instead of moving on to the B series.
            string strAddCode = "";
            string strSql;
            if (nDicParentID == 0)
            {
                strAddCode = "A101";
                strSql = "select top 1 a.DicCode,a.DicName,a.DicLayer  from tbCommunityType a where a.DicParentID=0 and len(a.DicCode)=2 and (a.DicCode like 'A%' or a.DicCode like 'B%') order by a.DicCode desc";
                // Two-character root codes step up by one, so "A3" becomes "A4", while "A9" or
                // "B9" comes back unchanged.
                SqlDataReader dr = ExecuteReaderSql(strSql);
                if (dr.Read())
                {
                    string tempCode = dr["DicCode"].ToString().Substring(0, dr["DicCode"].ToString().Length - 1);
                    string tempCode2 = dr["DicCode"].ToString().Substring(dr["DicCode"].ToString().Length - 1);
                    if (ComStringHelper.IntParse(tempCode2) < 9)
                    {
                        tempCode2 = (ComStringHelper.IntParse(tempCode2) + 1).ToString();
                    }
                    else
                    {
                        tempCode2 = "9";
                    }
                    strAddCode = tempCode + tempCode2;
                    dr.Dispose();
                }
            }
            else
            {
                // The parent ID is an int written straight into the SQL text. The query returns
                // the highest child code together with the parent's own code.
                strSql = "select top 1 a.DicCode,a.DicLayer,(select b.DicCode from tbCommunityType b where b.DicID=" + nDicParentID + ") as DicParentCode"
                        + "  from tbCommunityType a where a.DicParentID=" + nDicParentID + " and a.DicID<>" + nDicParentID + " order by a.DicCode desc";
                try
                {
                    DataSet ds = ExecuteDataSetSql(strSql);
                    if (ds.Tables[0].Rows.Count != 0)
                    {
                        string strDicCode = ds.Tables[0].Rows[0]["DicCode"].ToString();
                        string strParentDicCode = ds.Tables[0].Rows[0]["DicParentCode"].ToString();
                        // A child code must be the parent code plus two digits. For example,
                        // parent "A101" with highest child "A10109" gives "A10110", and "A10199"
                        // stays "A10199".
                        int istrLength = strParentDicCode.Length + 2;
                        //有时候 从系统数据累计添加的编码无法对应添加 就用上面一行的语句截取
                        if (istrLength == strDicCode.Length)
                        {
                            string tempCode = strDicCode.Substring(0, strDicCode.Length - 2);
                            string tempCode2 = strDicCode.Substring(strDicCode.Length - 2);
                            if (tempCode2 == "")
                            {
                                tempCode2 = "0";
                            }
                            if (ComStringHelper.IntParse(tempCode2) < 9)
                            {
                                tempCode2 = "0" + (ComStringHelper.IntParse(tempCode2) + 1).ToString();
                            }
                            else
                            {
                                tempCode2 = (ComStringHelper.IntParse(tempCode2) + 1).ToString();
                                if (ComStringHelper.IntParse(tempCode2) > 99)
                                {
                                    tempCode2 = "99";
                                }
                            }
                            strAddCode = tempCode + tempCode2;
                        }
                        else
                        {
                            // Any other child code length gives "".
                            strAddCode = "";
                        }
                    }
                    else
                    {
                        // With no children, the first code is the parent code plus "01", e.g.
                        // "A101" gives "A10101". A missing parent gives "".
                        strSql = "select top 1 DicCode from tbCommunityType where DicID=" + nDicParentID + " order by DicCode desc";
                        object nScalar = ComSqlBase.ExecuteScalarSql(strSql);
                        if (object.Equals(nScalar, null))
                        {
                            strAddCode = "";
                        }
                        else
                        {
                            strAddCode = nScalar.ToString() + "01";
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                }
            }

            return strAddCode;
        }

        #endregion

        #region 根据字典代码获取字典ID

        /// <summary>
        /// 根据字典代码获取到对应的字典ID
        /// </summary>
        /// <param name="DicCode"></param>
        /// <returns></returns>
        public static int GetDicIDByDicCode(string DicCode)
        {
            int iDicID = 0;
            // Null is treated as "" and single quotes are doubled; the scalar text is then parsed
            // by ComStringHelper.IntParse.
            iDicID = ComStringHelper.IntParse(BusCommonRule.GetValueByScalar("DicID", "tbCommunityType", "where DicCode='" + (DicCode ?? "").Replace("'", "''") + "'"));
            return iDicID;
        }
        #endregion

        #region 根据某字段的值得出字典字段的值
        /// <summary>
        /// 根据某字段值得出当前字典被返回的字段
        /// </summary>
        /// <param name="ReturnField"></param>
        /// <param name="OtherField"></param>
        /// <param name="OtherValue"></param>
        /// <returns></returns>
        public static string GetDicFieldByOtherField(string ReturnField, string OtherField, string OtherValue)
        {
            string strReturn = "";
            // Only OtherValue is quoted, with doubled single quotes; both field names are inserted
            // as written.
            strReturn = BusCommonRule.GetValueByScalar(ReturnField, "tbCommunityType", "where " + OtherField + "='" + (OtherValue ?? "").Replace("'", "''") + "'");
            return strReturn;
        }
        /// <summary>
        /// 根据某字段值得出当前字典被返回的字段
        /// </summary>
        /// <param name="ReturnField"></param>
        /// <param name="OtherField"></param>
        /// <param name="OtherValue"></param>
        /// <returns></returns>
        public static string GetDicFieldByOtherField(string ReturnField, string OtherField, int OtherValue)
        {
            string strReturn = "";
            // The int overload compares OtherField with an unquoted number.
            strReturn = BusCommonRule.GetValueByScalar(ReturnField, "tbCommunityType", "where " + OtherField + "=" + OtherValue);
            return strReturn;
        }
        #endregion

        #region 根据DicCode列表得到DicName名称列表
        /// <summary>
        /// 根据DicCode列表得到DicName名称列表
        /// </summary>
        /// <param name="nDicCode"></param>
        /// <param name="nSelectType"></param>
        /// <param name="nShowLayer"></param>
        /// <param name="nSplitSign"></param>
        /// <returns></returns>
        public static string GetNameListByCodeList(string nDicCode, string nSelectType, string nShowLayer, string nSplitSign)
        {
            // Turns a comma-separated list of DicCode values into a comma-separated list of names,
            // one entry per code. An empty name is kept as an empty entry between commas. nDicCode
            // must not be null, because it is split directly.
            string strDicName = "";
            string strDicString = nDicCode;
            string[] strDic = strDicString.Split(',');
            int i = strDic.Length; //以,分割后的个数
            int j;
            int nCodeLength;
            string strTmpDicName = "";
            for (j = 0; j < i; j++)
            {
                nCodeLength = strDic[j].Length;
                strTmpDicName = "";

                // When nSelectType matches "multi" under ComStringHelper.CompareString, each code
                // shows only its own name, whatever its length.
                if (ComStringHelper.CompareString(nSelectType, "multi"))
                {
                    strTmpDicName = BusCommunityTypeRule.GetDicFieldByOtherField("DicName", "DicCode", strDic[j].TrimEnd(','));
                    strDicName = strDicName + strTmpDicName + ",";
                    continue;
                }

                //不为多选则进行以下操作
                if (nShowLayer == "1")  //显示第一层
                {
                    strTmpDicName = BusCommunityTypeRule.GetDicFieldByOtherField("DicName", "DicCode", strDic[j].TrimEnd(','));
                    strDicName = strDicName + strTmpDicName + ",";
                    continue;
                }

                if (nCodeLength == 4)   //截取字符串长度为4则显示本身字典
                {
                    strTmpDicName = BusCommunityTypeRule.GetDicFieldByOtherField("DicName", "DicCode", strDic[j].TrimEnd(','));
                    strDicName = strDicName + strTmpDicName + ",";
                    continue;
                }

                // Codes longer than four characters show their four-character ancestor's name,
                // then nSplitSign, then their own name. For example, "A10103" with " / " gives the
                // name of A101, " / ", and then the name of A10103.
                if (nCodeLength >= 4)
                {
                    strTmpDicName = BusCommunityTypeRule.GetDicFieldByOtherField("DicName", "DicCode", strDic[j].TrimEnd(',').Substring(0, 4))
                                    + nSplitSign + BusCommunityTypeRule.GetDicFieldByOtherField("DicName", "DicCode", strDic[j].TrimEnd(','));
                }
                // Codes shorter than four characters that none of the cases above caught add an
                // empty entry.
                strDicName = strDicName + strTmpDicName + ",";
            }
            // Every trailing comma is removed, including those left by empty names at the end of
            // the list.
            return strDicName.TrimEnd(',');
        }
        #endregion
    }
}
