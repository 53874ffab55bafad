/*
 * Keeps a tree of dictionary entries in tbDictionary, where each row points to its parent through
 * DicParentID, stores its depth in DicLayer, and has a DicCode that is two characters longer than
 * its parent's code. It offers paged and full list queries, adding, updating and deleting entries
 * with event-log entries, cascading layer changes down the tree, building a parent-name path,
 * proposing the next child code, and lookups and dropdown filling by code. All members are static
 * and share no state of their own; every read and write goes through the ComSqlBase and
 * BusCommonRule helpers. DicModifyBatch rewrites the layers of the moved subtree before it runs
 * its main update.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Branovo.Common;
using Branovo.Business.CommonRule;
using Branovo.DataModel;

/// <summary>
/// 字典规则类
/// </summary>
namespace Branovo.Business.Dictionary
{
    /// <summary>
    /// 字典规则类
    /// </summary>
    public class BusDicRule : ComSqlBase
    {
        #region 字典的[增、删、改、查]函数

        /// <summary>
        /// 字典的[增、删、改、查]函数
        /// </summary>
        /// <param name="queryString"></param>
        /// <returns></returns>
        public static DataSet GetDicList(string queryString,int currentPage,int rowNumPerPage)
        {
            // queryString must be a complete WHERE clause with unqualified column names, because
            // it is inserted twice: once in the TotalNum count subquery (alias e) and once on the
            // paged table b. SubDicNum counts real children and leaves out a row that is its own
            // parent. DicGrandParentID is the parent's DicParentID. The window keeps RowNum in
            // ((currentPage-1)*n, currentPage*n]; for example, page 3 with 20 rows per page keeps
            // rows 41 to 60.
            string sql = "select * from (select *, row_number() over(order by b.DicCode,b.DicSort desc,b.DicId) as RowNum,(select count(c.DicID) from tbDictionary c where c.DicParentID=b.DicID and c.DicID<>c.DicParentID) as SubDicNum,(select d.DicParentID from tbDictionary d where d.DicID=b.DicParentID) as DicGrandParentID,(select count(e.DicId) from tbDictionary e " + queryString + ") as TotalNum from tbDictionary b " + queryString + ") as a where a.rowNum>" + (currentPage - 1) * rowNumPerPage + " and a.rownum<=" + currentPage * rowNumPerPage;
            DataSet ds = ExecuteDataSetSql(sql);
            // Callers get null rather than an empty DataSet when the page has no rows.
            if (Equals(ds, null) || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            return ds;
        }

        /// <summary>
        /// 字典子项的[增、删、改、查]函数
        /// </summary>
        /// <param name="queryString"></param>
        /// <returns></returns>
        public static DataSet GetDicSubList(string queryString)
        {
            // This uses the same ordering as GetDicList but has no paging, since rowNum>0 keeps
            // every row. queryString is again used both for totalNum and for the row filter, so it
            // must be a full WHERE clause.
            string sql = "select * from (select *, row_number() over(order by DicCode,DicSort desc,DicId) as rowNum,(select count(DicId) from tbDictionary " + queryString + ") as totalNum from tbDictionary " + queryString + ") as d where d.rowNum>0";
            DataSet ds = ExecuteDataSetSql(sql);
            if (Equals(ds, null) || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            return ds;
        }

        /// <summary>
        /// 字典增加函数（先检查字典有没有存在）
        /// </summary>
        /// <param name="nDic"></param>
        /// <returns></returns>
        public static int DicAdd(DmDictionary nDic)
        {
            string sql = "insert into tbDictionary(DicParentID,DicLayer,DicName,DicCode,DefaultValue,SysSign,DicGroup,DicSort,AddUser,AddTime) values(@DicParentID,@DicLayer,@DicName,@DicCode,@DefaultValue,@SysSign,@DicGroup,@DicSort,@AddUser,@AddTime)";
            SqlParameter[] para = {
                                      new SqlParameter("@DicParentID",nDic.DicParentID),
                                      new SqlParameter("@DicLayer",nDic.DicLayer),
                                      new SqlParameter("@DicName",nDic.DicName),
                                      new SqlParameter("@DicCode",nDic.DicCode),
                                      new SqlParameter("@DefaultValue",nDic.DefaultValue),
                                      new SqlParameter("@SysSign",nDic.SysSign),
                                      new SqlParameter("@DicGroup",nDic.DicGroup),
                                      new SqlParameter("@DicSort",nDic.DicSort),
                                      new SqlParameter("@AddUser",nDic.AddUser),
                                      new SqlParameter("@AddTime",nDic.AddTime)
                                  };
            // This checks for a duplicate by DicCode before inserting, so a code can be added only
            // once through this method.
            string sql2 = "select DicID from tbDictionary where DicCode=@DicCodeSelect";
            SqlParameter[] para2 = {
                                      new SqlParameter("@DicCodeSelect",nDic.DicCode)                                     
                                  };
            // A lookup result of zero is taken to mean that no row has this code yet. Any other
            // value skips the insert.
            int DicNum = ExecuteReaderSql2Int(sql2, para2);
            if (DicNum == 0)
            {
                int result = ExecuteNonQuerySql2Int(sql, para);
                // The result codes are: 1 means exactly one row was inserted and the event was
                // logged; 0 means the insert did not affect exactly one row; 2 means the code
                // already exists.
                if (result == 1)
                {
                    BusEventLogRule.WriteEvent("增加字典", "增加字典(" + nDic.DicName + ")成功");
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

        /// <summary>
        /// 字典更新函数
        /// </summary>
        /// <param name="nDic"></param>
        /// <param name="nCurrentDicParentID"></param>
        /// <returns></returns>
        public static int DicModifyBatch(DmDictionary nDic, int nCurrentDicParentID)
        {
            // The old name is read before the update so that the log message can show "old > new".
            string strOldDicName = BusCommonRule.GetValueByScalar("DicName", "tbDictionary", "where DicID=" + nDic.DicID);
            string sql = "update tbDictionary set DicName=@DicName,DicCode=@DicCode,DicType=@DicType,DicParentID=@DicParentID,DicParameter=@DicParameter,DefaultValue=@DefaultValue,DicGroup=@DicGroup,DicSort=@DicSort where DicID=@DicID";
            SqlParameter[] para = {
                                      new SqlParameter("@DicName",nDic.DicName),
                                      new SqlParameter("@DicCode",nDic.DicCode),
                                      new SqlParameter("@DicType",nDic.DicType),
                                      new SqlParameter("@DicParentID",nDic.DicParentID),
                                      new SqlParameter("@DicParameter",nDic.DicParameter),
                                      new SqlParameter("@DefaultValue",nDic.DefaultValue),
                                      new SqlParameter("@DicGroup",nDic.DicGroup),
                                      new SqlParameter("@DicSort",nDic.DicSort),
                                      new SqlParameter("@DicID",nDic.DicID)
                                  };
            //检查父字典的等级是否改变
            //先检查字典是否存在 
            string sql1 = "select DicLayer from tbDictionary where DicID=@DicIDSelect";
            SqlParameter[] para1 = {
                                      new SqlParameter("@DicIDSelect",nDic.DicID)
                                  };
            // The rest of the method runs only when this lookup returns a nonzero value. Otherwise
            // it returns 9 without touching the row.
            int DicNum = ExecuteReaderSql2Int(sql1, para1);
            if (DicNum != 0)
            {
                //再检查父字典是否改变了
                if (nCurrentDicParentID != nDic.DicParentID)
                {
                    string sql2 = "select DicLayer from tbDictionary where DicID=@DicIDLayer";
                    SqlParameter[] para2 = {
                                          new SqlParameter("@DicIDLayer",nDic.DicParentID)
                                      };
                    object result2 = ExecuteScalarSql(sql2, para2);
                    int nDicLayer = 0;
                    //如果父字典存在
                    if (!Equals(result2, null))
                    {

                        // The new layer is the parent's layer plus one, and then every descendant
                        // is renumbered from it. For example, moving under a parent at layer 2
                        // gives this row layer 3 and its children layer 4.
                        nDicLayer = int.Parse(result2.ToString()) + 1;
                        ExecuteNonQuerySql("update tbDictionary set DicLayer=" + nDicLayer + " where DicID=" + nDic.DicID + "");
                        UpdateDicLayerSub(nDic.DicID, nDicLayer);
                    }
                    else
                    {
                        // When the new parent is not found, only a move to the root (DicParentID
                        // 0) resets the layer to 0. A missing nonzero parent leaves the layers as
                        // they were.
                        if (nDic.DicParentID == 0)
                        {
                            nDicLayer = 0;
                            ExecuteNonQuerySql("update tbDictionary set DicLayer=" + nDicLayer + " where DicID=" + nDic.DicID + "");
                            UpdateDicLayerSub(nDic.DicID, nDicLayer);
                        }
                    }
                }
                // The layer writes above have already run when this update executes, and they stay
                // in place even if it affects no row.
                int result = ExecuteNonQuerySql2Int(sql, para);
                if (result == 1)
                {
                    // The result codes are: 1 means exactly one row was updated and logged; 0
                    // means the update did not affect exactly one row; 9 means the record was not
                    // found.
                    BusEventLogRule.WriteEvent("更新字典", "更新字典(" + strOldDicName + " > " + nDic.DicName + ")成功");
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 9;
            }
        }

        /// <summary>
        /// 大批量更新字典层次
        /// </summary>
        /// <param name="nDicParentID"></param>
        /// <param name="nDicParentLayer"></param>
        /// <returns></returns>
        public static void UpdateDicLayerSub(int nDicParentID, int nDicParentLayer)
        {
            DataSet ds = new DataSet();
            // Rows that are their own parent (DicID = DicParentID) are left out, so such a row
            // cannot make this recursion call itself for the same ID.
            string sql = "select DicID,DicLayer from tbDictionary where DicParentID=" + nDicParentID + " and DicID<>DicParentID order by DicID";//上一级的ID
            ds = ComSqlBase.ExecuteDataSetSql(sql);
            int SearchDicCountNum = ds.Tables[0].Rows.Count;
            for (int i = 0; i < SearchDicCountNum; i++)
            {
                int nCurrentDicID = int.Parse(ds.Tables[0].Rows[i]["DicID"].ToString());//当前类别的ID
                int updateDicLayer = nDicParentLayer + 1;//当前类别的父Layer加1
                // This statement covers every child of nDicParentID, not only nCurrentDicID, so
                // each pass of the loop writes the same layer to all siblings.
                string updateDicLayerSql = "update tbDictionary set DicLayer=" + updateDicLayer + "  where DicParentID=" + nDicParentID + " and DicID<>DicParentID";//更新当前字典的层次
                //执行回写
                try
                {
                    ExecuteNonQuerySql(updateDicLayerSql);//本字典信息

                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {

                }
                //递归
                UpdateDicLayerSub(nCurrentDicID, updateDicLayer);
            }
            //关闭字典表

            ds.Dispose();
        }


        /// <summary>
        /// 删除下级字典函数
        /// </summary>
        /// <returns></returns>
        public static int DeleteSubDic(int DicID, int DelType)
        {
            string sql = "";
            //删除子字典
            if (DelType == 0)
            {
                // DelType 0 also removes the row itself. Recursive calls pass 1 so that a child
                // deleted by its parent's loop is not deleted a second time.
                sql = "delete from tbDictionary where (SysSign<>1 or SysSign is null) and DicID=" + DicID;
                // The name is looked up and logged before the delete, so it still exists. The log
                // is written whether or not the row is protected by SysSign=1.
                BusEventLogRule.WriteEvent("删除字典", "删除字典(" + BusCommonRule.GetValueByScalar("DicName", "tbDictionary", "where DicID=" + DicID) + ")成功");
                    ExecuteNonQuerySql(sql);
            }
            //结束
            try
            {
                SqlDataReader read;
                // Children are listed without regard to SysSign, so descendants of a protected row
                // are still visited and deleted when they themselves are not protected.
                strSQL = "select DicID,DicName from tbDictionary where DicParentID=" + DicID;
                read = ExecuteReaderSql(strSQL);
                while (read.Read())
                {
                    sql = "delete from tbDictionary where (SysSign<>1 or SysSign is null) and DicID=" + int.Parse(read["DicID"].ToString());
                    BusEventLogRule.WriteEvent("删除字典", "删除字典(" + read["DicName"].ToString() + ")成功");
                    ExecuteNonQuerySql(sql);
                    // The recursion removes the whole subtree depth-first. Each child is deleted
                    // before its own children are read.
                    DeleteSubDic(int.Parse(read["DicID"].ToString()), 1);
                }
                read.Close();
                return 1;

            }
            catch
            {
                // Any exception during the child walk gives 0. Deletes that have already run are
                // not undone.
                return 0;
            }

        }

        #endregion

        #region 字典的辅助函数

        /// <summary>
        /// 根据输入的ID或者SQL语句条件查找栏目上层类，用逗号","分隔，栏目名称排序 
        /// </summary>
        /// <param name="InputDicID">输入的ID，可以是地区ID，可以是SQL条件如:" where DicID =" + DicID;</param>
        /// <param name="IDType">ID类型：0-ID;1-SQL语句条件</param>
        /// <param name="ParentDicLayers">获取父类的层数</param>
        /// <param name="QueryCondition">特殊查询条件，如果giprMDDicID=181,则查询条件="where 1=1 and left(giprMDDicCode,3)='003'"</param>
        /// <returns></returns>
        public static string GetParentDicNameListByID(int InputDicID, int IDType, int ParentDicLayers, string QueryCondition)
        {
            int inID = 0;
            // With IDType 0 the walk starts at the input's parent, so the input entry's own name
            // is not part of the result. With any other IDType the walk starts at InputDicID
            // itself.
            if (IDType == 0)
            {
                if (QueryCondition != null && QueryCondition.Length != 0)
                {
                    // QueryCondition must begin with "where" and end with a space or another
                    // separator, because "and  DicID=" is appended to it directly.
                    string dicParentID = BusCommonRule.GetValueByScalar("DicParentID", "tbDictionary", QueryCondition + "and  DicID=" + InputDicID);
                    // An empty lookup result becomes 0 so that the walk starts from no row instead
                    // of failing to parse.
                    if (dicParentID == "") { dicParentID = "0"; }
                    inID = ComStringHelper.IntParse(dicParentID);
                }
                else
                {
                    string dicParentID = BusCommonRule.GetValueByScalar("DicParentID", "tbDictionary", "where DicID=" + InputDicID);
                    if (dicParentID == "") { dicParentID = "0"; }                   
                    inID = ComStringHelper.IntParse(dicParentID);
                }
            }
            else
            {
                inID = InputDicID;
            }
            // There are ParentDicLayers + 1 slots, indexed from the start entry (0) upward through
            // its ancestors.
            string[] DicName = new string[ParentDicLayers + 1];
            string sqlStr = string.Empty;
            string resultStr = "";
            int i = 0;

            // Each pass reads one row and moves inID to its parent. A missing row stores an empty
            // name and sets inID to 0, so the remaining passes also find nothing.
            while (i <= ParentDicLayers)
            {

                if (QueryCondition != null && QueryCondition.Length != 0)
                {
                    sqlStr = "Select Top 1 DicName,DicParentID from tbDictionary where DicID= " + inID;
                }
                else
                {
                    sqlStr = "Select Top 1 DicName,DicParentID from tbDictionary where DicID= " + inID;
                }
                try
                {
                    SqlDataReader read = ExecuteReaderSql(sqlStr);
                    if (read.Read())
                    {
                        DicName[i] = read["DicName"].ToString();
                        inID = ComStringHelper.IntParse(read["DicParentID"].ToString());
                    }
                    else
                    {
                        DicName[i] = "";
                        inID = 0;
                    }
                    read.Dispose();
                }
                catch
                {
                }
                i++;
            }
            // The join runs from the highest ancestor down to index 0, so the result reads
            // top-down. For example, with IDType 1 on a child whose parent is a root and
            // ParentDicLayers 1, the result is "Root > Child". Empty names read past the root
            // still add a " > " separator.
            i = ParentDicLayers;
            while (i >= 0)
            {
                if (DicName[i] != null)
                {
                    resultStr += DicName[i];
                    if (i != 0)
                    {
                        resultStr += " > ";
                    }
                }
                i--;
            }
            return resultStr;
        }

        /// <summary>
        /// 得到当前需要添加的编码数量（含补位数）
        /// </summary>
        /// <param name="nDicParentID"></param>
        /// <returns></returns>
        public static string GetCurrentAddCode(int nDicParentID)
        {
            string placeCode = "";
            if (nDicParentID == 0)
            {
                // "A1" is used when no two-character root code starting with A or B exists yet.
                placeCode = "A1";
                string sqlStr = "select top 1 a.DicCode,a.DicName,a.DicLayer  from tbDictionary a where a.DicParentID=0 and len(a.DicCode)=2 and (a.DicCode like 'A%' or a.DicCode like 'B%') order by a.DicCode desc";
                SqlDataReader readerTemp = ComSqlBase.ExecuteReaderSql(sqlStr);
                if (readerTemp.Read())
                {
                    // The last character is treated as a one-digit counter and everything before
                    // it as the prefix. For example, "A3" becomes "A4" and "B2" becomes "B3".
                    string prefixTemp = readerTemp["DicCode"].ToString().Substring(0, readerTemp["DicCode"].ToString().Length - 1);
                    string postfixTemp = readerTemp["DicCode"].ToString().Substring(readerTemp["DicCode"].ToString().Length - 1);
                    if (ComStringHelper.IntParse(postfixTemp) < 9)
                    {
                        postfixTemp = ComStringHelper.IntParse(postfixTemp) + 1 + "";
                    }
                    else
                    {
                        // The counter stops at 9, so "A9" is returned unchanged rather than moving
                        // on to a new prefix.
                        postfixTemp = "9";
                    }
                    placeCode = prefixTemp + postfixTemp;
                }
                readerTemp.Dispose();
                readerTemp.Close();
            }
            else
            {
                // This takes the child with the greatest DicCode in string order, together with
                // the parent's code. The ordering relies on child codes all having the same width.
                string sqlStr = "select top 1 a.DicCode,a.DicLayer,(select b.DicCode from tbDictionary b where b.DicID=" + nDicParentID + ") as DicParentCode  from tbDictionary a where a.DicParentID=" + nDicParentID + " and a.DicID<>" + nDicParentID + " order by a.DicCode desc";
                try
                {
                    DataSet ds = ComSqlBase.ExecuteDataSetSql(sqlStr);
                    if (ds.Tables[0].Rows.Count != 0)
                    {
                        string maxCode = ds.Tables[0].Rows[0]["DicCode"].ToString();
                        string parentCode = ds.Tables[0].Rows[0]["DicParentCode"].ToString();
                        int nCodeLength = parentCode.Length + 2;
                        // A child code is expected to be exactly the parent code plus two digits.
                        // If the largest child code has any other length, the result is an empty
                        // string.
                        if (nCodeLength == maxCode.Length)
                        {
                            string prefixTemp = maxCode.Substring(0, maxCode.Length - 2);
                            string postfixTemp = maxCode.Substring(maxCode.Length - 2);
                            if (postfixTemp == "")
                            {
                                postfixTemp = "0";
                            }
                            if (ComStringHelper.IntParse(postfixTemp) < 9)
                            {
                                // This keeps the two-digit suffix padded, for example "0107"
                                // becomes "0108".
                                postfixTemp = "0" + (ComStringHelper.IntParse(postfixTemp) + 1);
                            }
                            else
                            {
                                // From 9 upward the value is written unpadded, for example "0109"
                                // becomes "0110". The value is capped at 99, so "0199" also gives
                                // "0199", and repeated calls there return the same code.
                                postfixTemp = ComStringHelper.IntParse(postfixTemp) + 1 + "";
                                if (ComStringHelper.IntParse(postfixTemp) >= 99)
                                {
                                    postfixTemp = "99";
                                }
                            }
                            placeCode = prefixTemp + postfixTemp;
                        }
                        else
                        {
                            placeCode = "";
                        }
                        ds.Dispose();
                    }
                    else
                    {
                        sqlStr = "select top 1 DicCode from tbDictionary where DicID=" + nDicParentID + " order by DicCode desc";
                        object objTemp = ComSqlBase.ExecuteScalarSql(sqlStr);
                        if (Equals(objTemp, null))
                        {
                            placeCode = "";
                        }
                        else
                        {
                            // The first child of a parent with no children yet is the parent code
                            // plus "01", for example "0103" becomes "010301". If the parent does
                            // not exist, the result is an empty string.
                            placeCode = objTemp.ToString() + "01";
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
            return placeCode;
        }

        /// <summary>
        /// 通过DicCode得到相应的DicID
        /// </summary>
        /// <param name="DicCode">字典代码</param>
        /// <returns></returns>
        public static int GetDicIDByDicCode(string DicCode)
        {
            int nDicID = 0;

            // The code is quote-escaped before it goes into the WHERE clause. The scalar text
            // result is converted to an int through ComStringHelper.IntParse.
            nDicID = ComStringHelper.IntParse(BusCommonRule.GetValueByScalar("DicID", "tbDictionary", "where DicCode='" + SqlQuote(DicCode) + "'"));

            return nDicID;
        }

        /// <summary>
        /// 根据其他字段输出字典指定的字段
        /// </summary>
        /// <param name="ReturnField">返回的字段</param>
        /// <param name="OtherField">其他字段</param>
        /// <param name="OtherValue">其他字段</param>
        public static string GetDicFieldByOtherField(string ReturnField, string OtherField, string OtherValue)
        {
            string str = "";

            // Only OtherValue is quote-escaped. ReturnField and OtherField are inserted as given,
            // so callers must pass actual tbDictionary column names.
            str = BusCommonRule.GetValueByScalar(ReturnField, "tbDictionary", "where " + OtherField + "='" + SqlQuote(OtherValue) + "'");

            return (str);

        }
        /// <summary>
        /// 根据字典代码在下拉菜单中显示
        /// </summary>
        /// <param name="nSelectID">下拉菜单ID</param>
        /// <param name="nDicCode">查询的输入代码</param>
        /// <param name="nInitValue">初始化的输入值</param>
        public static void GetDicSelectByCode(HtmlSelect nSelectID, string nDicCode, string nInitValue)
        {
            string queryString = "where 1=1 ";
            // A placeholder item with an empty value is always added first, even when no entries
            // match.
            ListItem lstTempRootDic = new ListItem("--选择会员类型--", "");
            nSelectID.Items.Add(lstTempRootDic);
            //分离出查询条件
            queryString = queryString + " and left(DicCode,len('" + SqlQuote(nDicCode) + "'))='" + SqlQuote(nDicCode) + "' and DicCode<>'" + SqlQuote(nDicCode) + "'";
            DataSet ds = GetDicSubList(queryString);
            if (!Equals(ds, null) && ds.Tables[0].Rows.Count != 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Item text is DicName and item value is DicCode, in the order GetDicSubList
                    // returns: by DicCode, then DicSort descending, then DicId.
                    ListItem lstTempRoot = new ListItem(dr["DicName"].ToString(), dr["DicCode"].ToString());
                    nSelectID.Items.Add(lstTempRoot);
                }
                ds.Dispose();
            }
        }

        /// <summary>
        /// 根据字典CODE串获取名称串
        /// </summary>
        /// <param name="nDicCode"></param>
        /// <param name="nSelectType"></param>
        /// <param name="nShowLayer"></param>
        /// <param name="nSplitSign"></param>
        /// <returns></returns>
        public static string GetNameListByCodeList(string nDicCode, string nSelectType, string nShowLayer, string nSplitSign)
        {
            string strDicNameList = "";
            #region [获取栏目的名字例如：甘肃 > 嘉峪关]
            string strDicCodes = nDicCode;
            string[] strDicCodeArray = strDicCodes.Split(',');
            int nCodeCount = strDicCodeArray.Length;
            int nCodeIndex = 0;
            while (nCodeIndex < nCodeCount)
            {
                //代码长度
                int nCodeLength = strDicCodeArray[nCodeIndex].Length;
                string strGetDicName = "";
                // In "multi" mode, or when nShowLayer is "1", each code yields only its own name.
                if (ComStringHelper.CompareString(nSelectType, "multi"))//多选
                {
                    strGetDicName = GetDicFieldByOtherField("DicName", "DicCode", strDicCodeArray[nCodeIndex].TrimEnd(','));
                    strDicNameList = strDicNameList + strGetDicName + ",";
                }
                else if (nShowLayer == "1")//打印显示的字典只有一级
                {

                    strGetDicName = GetDicFieldByOtherField("DicName", "DicCode", strDicCodeArray[nCodeIndex].TrimEnd(','));
                    strDicNameList = strDicNameList + strGetDicName + ",";
                }
                else//打印显示的字典有多级
                {
                    // In multi-level mode, a four-character code yields its own name. A longer
                    // code yields the name of its first four characters, then nSplitSign, then its
                    // own name; for example, "00120105" with " > " gives "name(0012) >
                    // name(00120105)".
                    if (nCodeLength == 4)
                    {
                        strGetDicName = GetDicFieldByOtherField("DicName", "DicCode", strDicCodeArray[nCodeIndex].TrimEnd(','));
                        strDicNameList = strDicNameList + strGetDicName + ",";
                    }
                    else
                    {
                        if (nCodeLength >= 4)
                        {
                            strGetDicName = GetDicFieldByOtherField("DicName", "DicCode", strDicCodeArray[nCodeIndex].TrimEnd(',').Substring(0, 4)) + nSplitSign + GetDicFieldByOtherField("DicName", "DicCode", strDicCodeArray[nCodeIndex].TrimEnd(','));
                        }
                        // A code shorter than four characters leaves strGetDicName empty, so an
                        // empty entry still takes a place in the list.
                        strDicNameList = strDicNameList + strGetDicName + ",";
                    }
                }
                nCodeIndex++;
            }
            // The trailing comma added after the last entry is removed here. An empty input string
            // gives an empty result.
            strDicNameList = strDicNameList.TrimEnd(',');
            #endregion
            return strDicNameList;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlQuote(string value)
        {
            // Null becomes an empty string, and each single quote is doubled so the value fits
            // inside a quoted SQL literal; for example, "a'b" becomes "a''b".
            return (value ?? "").Replace("'", "''");
        }


        #endregion
    }
}
