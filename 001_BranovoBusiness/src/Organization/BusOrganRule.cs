/*
 * Manages the tbOrganization tree: each row points to its parent through OrganParentID, stores its
 * depth in OrganLayer and carries an OrganCode in which GetCurrentAddCode builds a child's code
 * from its parent's code plus two digits. Paged and filtered lists, name paths and code-to-name
 * lookups read the table; OrganAdd, OrganModifyBatch and DeleteSubOrgan write it, and the last two
 * walk descendants recursively. Successful writes are recorded through BusEventLogRule.WriteEvent.
 * The layer update, child count and code queries exclude a row whose OrganID equals its
 * OrganParentID, so it is not treated as its own child.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Branovo.Common;
using System.Text;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Branovo.DataModel;
using Branovo.Business.CommonRule;
using System.Transactions;
using System.Data.SqlTypes;

namespace Branovo.Business.Organization
{
    public class  BusOrganRule : Branovo.Common.ComSqlBase
    {
        #region  增加机构
        public static SqlParameter[] ParametersList(DmOrganization model)
        {
            SqlParameter[] Parameters = {					
					new SqlParameter("@OrganID", model.OrganID),
					new SqlParameter("@OrganName", model.OrganName),
					new SqlParameter("@OrganParentID", model.OrganParentID),
					new SqlParameter("@OrganCode", model.OrganCode),
                    new SqlParameter("@OrganType", model.OrganType),
					new SqlParameter("@OrganLayer", model.OrganLayer),
					new SqlParameter("@OrganGroup", model.OrganGroup),
					new SqlParameter("@OrganSort", model.OrganSort),
                    new SqlParameter("@OrganParameter", model.OrganParameter),
					new SqlParameter("@DefaultValue", model.DefaultValue),
					new SqlParameter("@AddUser", model.AddUser),
					new SqlParameter("@SysSign", model.SysSign),
					new SqlParameter("@AddTime", model.AddTime), 
					new SqlParameter("@Remark", model.Remark)};

            return Parameters;
        }
        #endregion

        /// <summary>
        /// Doubles single quotes so a value can be placed inside a quoted T-SQL literal, turning
        /// O'Neil into O''Neil; null becomes the empty string.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 从机构表获取当前分页机构数据信息列表
        /// </summary>
        /// <param name="queryString">查询条件</param>
        /// <param name="currentPage">当前页</param>
        /// <param name="rowNumPerPage">行数</param>
        /// <returns></returns>
        public static DataSet GetOrganList(string queryString, int currentPage, int rowNumPerPage)
        {
            string strSQL;
            // Each row also gets SubOrganNum, its count of direct children, and
            // OrganGrandParentID, its parent's parent. Rows are ordered by OrganCode, then
            // OrganSort descending, then OrganId, so a child's code sorts right after its parent's
            // prefix. queryString goes into both the count and the outer query under different
            // aliases, so it must be empty or a where clause on unqualified columns. Page 3 with
            // 10 rows keeps RowNum 21 to 30; an empty page returns null.
            strSQL = "select * from (select *, row_number() over(order by b.OrganCode,b.OrganSort desc,b.OrganId) as RowNum,"
                          +"(select count(c.OrganID) from tbOrganization c where c.OrganParentID=b.OrganID and c.OrganID<>c.OrganParentID) as SubOrganNum,"
                            +"(select d.OrganParentID from tbOrganization d where d.OrganID=b.OrganParentID) as OrganGrandParentID,"
                            +"(select count(e.OrganId) from tbOrganization e " +queryString+") as TotalNum from tbOrganization b " +queryString+") as a where a.rowNum>" + ((currentPage - 1) * rowNumPerPage)
                                  + " and a.rownum<=" + (currentPage * rowNumPerPage);
            DataSet ds = null;
            ds = ExecuteDataSetSql(strSQL);
            if (object.Equals(ds,null) || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            else
            {
                return ds;
            }
        }

        /// <summary>
        /// 从机构表获取当前分页机构数据信息列表例如(分页数据表，拥护数据表绑定）
        /// </summary>
        /// <param name="queryString"></param>
        /// <returns></returns>
        public static DataSet GetOrganSubList(string queryString)
        {
            string strSQL;
            // Uses the same numbering and count as GetOrganList but with no page bounds: rowNum>0
            // keeps every row, so the whole filtered set comes back in code order, or null when
            // nothing matches.
            strSQL = "select * from (select *, row_number() over(order by OrganCode,OrganSort desc,OrganId) as rowNum," +
                             "(select count(OrganId) from tbOrganization " + queryString + ") as totalNum " +
                             "from tbOrganization " + queryString + ") as d where d.rowNum>0";

            DataSet ds = null;
            ds = ExecuteDataSetSql(strSQL);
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
        /// 机构增加
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int OrganAdd(DmOrganization model)
        {
            // OrganID is not inserted, so the table supplies it; OrganType, OrganParameter and
            // Remark are not written at insert time.
            string strSQL = "insert into tbOrganization(OrganParentID,OrganLayer,OrganName,OrganCode,DefaultValue,SysSign,OrganGroup,OrganSort,AddUser,AddTime) values(@OrganParentID,@OrganLayer,@OrganName,@OrganCode,@DefaultValue,@SysSign,@OrganGroup,@OrganSort,@AddUser,@AddTime)";
            string strSQL2 = "select OrganID from tbOrganization where OrganCode=@OrganCode";


            #region 机构添加
            
            // The insert runs only when the OrganCode lookup yields 0. Any other value returns 2,
            // meaning the code is taken. Otherwise the result is 1 if exactly one row was inserted
            // and logged, and 0 if not.
            int intCodeExists = ExecuteReaderSql2Int(strSQL2, ParametersList(model));
            if (intCodeExists == 0)
            {
                int result = ExecuteNonQuerySql2Int(strSQL, ParametersList(model));
                if (result == 1)
                {
                    //写日志
                    BusEventLogRule.WriteEvent("增加机构", "增加机构(" + model.OrganName + ")成功");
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
            #endregion
        }

        /// <summary>
        /// Updates one organization and, when its parent has changed, recomputes OrganLayer for it
        /// and all its descendants. nCurrentOrganParentID is the parent before the edit; only a
        /// difference from model.OrganParentID triggers the layer rebuild. Returns 1 on success
        /// with a log entry, 0 if the update did not touch exactly one row, and 9 if the OrganID
        /// lookup yields 0.
        /// </summary>
        public static int OrganModifyBatch(DmOrganization model,int nCurrentOrganParentID)
        {
            // The old name is read before the update so the log entry can show the old name and
            // the new one.
            string strOrganName = BusCommonRule.GetValueByScalar("OrganName", "tbOrganization", "where OrganID=" + model.OrganID);
            string strSQL = "update tbOrganization set OrganName=@OrganName,OrganCode=@OrganCode,OrganType=@OrganType,OrganParentID=@OrganParentID,OrganParameter=@OrganParameter,DefaultValue=@DefaultValue,OrganGroup=@OrganGroup,OrganSort=@OrganSort where OrganID=@OrganID";
            string strSQL2 = "select OrganLayer from tbOrganization where OrganID=@OrganID";
            int intOrganExists = ExecuteReaderSql2Int(strSQL2, ParametersList(model));
            if (intOrganExists != 0)
            {
                string strSQLLayer;
                SqlParameter[] LayerParameters = { new SqlParameter("@OrganIDLayer", model.OrganParentID) };
                // Example: moving a row under a parent at layer 2 sets it to 3, then
                // UpdateOrganLayerSub sets its children to 4, their children to 5, and so on down
                // the tree.
                if (nCurrentOrganParentID != model.OrganParentID)
                {
                    strSQLLayer = "select OrganLayer from tbOrganization where OrganID=@OrganIDLayer";
                    object obj = ExecuteScalarSql(strSQLLayer,LayerParameters);
                    int IntNewOrganLayer=0;
                    if (!object.Equals(obj, null))
                    {
                        IntNewOrganLayer = int.Parse(obj.ToString()) + 1;
                        ExecuteNonQuerySql("update tbOrganization set OrganLayer=" + IntNewOrganLayer + " where OrganID=" + model.OrganID);
                        UpdateOrganLayerSub(model.OrganID, IntNewOrganLayer);
                    }
                    else
                    {
                        // Parent 0 has no row, so this is a move to the top level, which is layer
                        // 0. A nonzero parent that is not found leaves all layers unchanged.
                        if (model.OrganParentID == 0)
                        {
                            IntNewOrganLayer = 0;
                            ExecuteNonQuerySql("update tbOrganization set OrganLayer=" + IntNewOrganLayer + " where OrganID=" + model.OrganID);
                            UpdateOrganLayerSub(model.OrganID, IntNewOrganLayer);
                        }

                    }
                }
                int result = ExecuteNonQuerySql2Int(strSQL, ParametersList(model));
                if (result == 1)
                {
                    string strEventLog="更新机构";
                    string strEventLogContent = "更新机构(" + strOrganName + " > " + model.OrganName + ")成功";
                    //写日志
                    BusEventLogRule.WriteEvent(strEventLog, strEventLogContent);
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
        /// 递归更新下级机构层级
        /// </summary>
        /// <param name="modelParentID"></param>
        /// <param name="modelParentLayer"></param>
        public static void UpdateOrganLayerSub(int modelParentID, int modelParentLayer)
        {
            DataSet ds = new DataSet();
            // Leaving out self-parented rows keeps the recursion from revisiting a row as its own
            // child.
            string strsql = "select OrganID,OrganLayer from tbOrganization where OrganParentID=" + modelParentID + " and OrganID<>OrganParentID order by OrganID";

            ds = ExecuteDataSetSql(strsql);
            for (int i = 0, total = ds.Tables[0].Rows.Count; i < total; i++)
            {
                int intOrganSubID = int.Parse(ds.Tables[0].Rows[i]["OrganID"].ToString());
                int intSubOrganLayer = modelParentLayer +1;
                // This statement sets every child of modelParentID at once, so it runs again with
                // the same values for each sibling; the per-row work is the recursive call on that
                // child's ID.
                string strsqlsub = "update tbOrganization set OrganLayer=" + intSubOrganLayer + "  where OrganParentID=" + modelParentID + " and OrganID<>OrganParentID";

                try
                {
                    ExecuteNonQuerySql(strsqlsub);
                }
                catch (Exception ex)
                {
                    // Any failure propagates to the caller, and layers already written remain.
                    throw ex;
                }
                finally
                {
                }
                UpdateOrganLayerSub(intOrganSubID, intSubOrganLayer);
            }
            ds.Dispose();
        }
        

        #region 删除下级机构
        /// <summary>
        /// 删除下级机构
        /// </summary>
        /// <param name="OrganID"></param>
        /// <param name="DelType"></param>
        public static int DeleteSubOrgan(int OrganID, int DelType)
        {
            string strsql = "";
            // DelType 0 also deletes the given row. Recursive calls pass 1, because each child has
            // already been deleted by its parent's loop.
            if (DelType == 0)
            {
                // Rows with SysSign 1 are kept. The explicit null test is needed because
                // SysSign<>1 is not true for NULL in SQL.
                strsql = "delete from tbOrganization where (SysSign<>1 or SysSign is null) and OrganID=" + OrganID;
                // The event is written before the delete runs, so it is logged even when SysSign
                // protects the row and it stays.
                BusEventLogRule.WriteEvent("删除机构", "删除机构(" + BusCommonRule.GetValueByScalar("OrganName", "tbOrganization", "where OrganID=" + OrganID) + ")成功");
                ExecuteNonQuerySql(strsql);
            }
            System.Data.SqlClient.SqlDataReader myReader = null;
            try
            {
                // A protected child is still recursed into, so its unprotected descendants are
                // removed even though it remains.
                strSQL = "select OrganID,OrganName from tbOrganization where OrganParentID=" + OrganID;
                myReader = ExecuteReaderSql(strSQL);
                    while (myReader.Read())
                    {
                        strsql = "delete from tbOrganization where (SysSign<>1 or SysSign is null) and OrganID=" + int.Parse(myReader["OrganID"].ToString());
                        BusEventLogRule.WriteEvent("删除机构", "删除机构(" + myReader["OrganName"].ToString() + ")成功");
                        ExecuteNonQuerySql(strsql);
                        DeleteSubOrgan(int.Parse(myReader["OrganID"].ToString()),1);
                    }
                    myReader.Close();
                    return 1;
                }
                catch
                {
                    if (myReader != null) myReader.Close();
                    return 0;
                }
            }
        #endregion

        #region 根据机构ID获取机构名称列表
        /// <summary>
        /// 根据机构ID获取机构名称列表
        /// </summary>
        /// <param name="InputOrganID"></param>
        /// <param name="IDType">机构类型 0为递归父级ID ，1为机构ID直接获取名称</param>
        /// <param name="ParentOrganLayers">层级数</param>
        /// <param name="QueryCondition">查询语句</param>
        /// <returns></returns>
        public static string GetParentOrganNameListByID(int InputOrganID, int IDType, int ParentOrganLayers, string QueryCondition)
        {
            int nOrganID = 0;
            // With IDType 0 the walk starts at the parent of InputOrganID, so the organization
            // itself is left out of the path; a missing value becomes 0. QueryCondition must be a
            // where clause ending in a space, since "and" is appended directly after it.
            if (IDType == 0)
            {
                if (QueryCondition != null && QueryCondition.Length != 0)
                {
                    string strParentID =  BusCommonRule.GetValueByScalar("OrganParentID", "tbOrganization", QueryCondition + "and  OrganID=" + InputOrganID);
                    if (strParentID == "") strParentID = "0";
                    nOrganID = Branovo.Common.ComStringHelper.IntParse(strParentID);
                }
                else
                {
                    string strParentID =  BusCommonRule.GetValueByScalar("OrganParentID", "tbOrganization", "where OrganID=" + InputOrganID);
                    if (strParentID == "") strParentID = "0";
                    nOrganID = Branovo.Common.ComStringHelper.IntParse(strParentID);
                }
            }
            else
            {
                nOrganID = InputOrganID;
            }
            string[] OrganName = new string[ParentOrganLayers + 1];
            string stringquery = string.Empty;
            string showorganname = "";
            int n = 0;
            // Walks up ParentOrganLayers+1 levels, storing the nearest name first. After a lookup
            // misses or reaches parent 0, later slots hold empty strings. A swallowed error leaves
            // its slot null, and the join below skips it. Both branches build the same query, so
            // QueryCondition only affects the first parent lookup.
            for (; n <= ParentOrganLayers; n++)
            {
                if (QueryCondition != null && QueryCondition.Length != 0)
                {

                    stringquery = "Select Top 1 OrganName,OrganParentID from tbOrganization where OrganID= " + nOrganID;
                }
                else
                {
                    stringquery = "Select Top 1 OrganName,OrganParentID from tbOrganization where OrganID= " + nOrganID;
                }
                try
                {
                    System.Data.SqlClient.SqlDataReader orgreader = ExecuteReaderSql(stringquery);
                    if (orgreader.Read())
                    {
                        OrganName[n] = orgreader["OrganName"].ToString();
                        nOrganID = Branovo.Common.ComStringHelper.IntParse(orgreader["OrganParentID"].ToString());
                    }
                    else
                    {
                        OrganName[n] = "";
                        nOrganID = 0;
                    }
                    orgreader.Dispose();
                }
                catch { }
            }
            // Joins from the farthest ancestor down. With 2 layers and names [Dept, Branch, Head]
            // the result is "Head > Branch > Dept". Empty slots still get a separator, so reaching
            // the root early yields a leading " > ".
            for (; ParentOrganLayers >= 0; ParentOrganLayers--)
            {
                if (OrganName[ParentOrganLayers] != null)
                {
                    showorganname += OrganName[ParentOrganLayers];
                    if (ParentOrganLayers != 0)
                    {
                        showorganname += " > ";
                    }
                }
            }
            return showorganname;
        }
        #endregion

        #region 获取当前增加下级机构代码
        /// <summary>
        /// 获取当前增加下级机构代码
        /// </summary>
        /// <param name="modelParentID"></param>
        /// <returns></returns>
        public static string GetCurrentAddCode(int modelParentID)
        {
            string strOrganCode="";
            string strSQL;
            // Top-level codes are two characters, a letter and a digit, and the highest A or B
            // code in string order is used. A3 gives A4. A9 stays A9, equal to the existing code.
            // With no top-level row the default A1 is kept.
            if (modelParentID == 0)
            {
                strOrganCode = "A1";
                strSQL = "select top 1 a.OrganCode,a.OrganName,a.OrganLayer  from tbOrganization a where a.OrganParentID=0 and len(a.OrganCode)=2 and (a.OrganCode like 'A%' or a.OrganCode like 'B%') order by a.OrganCode desc";
                SqlDataReader reader = ExecuteReaderSql(strSQL);
                if (reader.Read())
                {
                    string strOrganCode1 = reader["OrganCode"].ToString().Substring(0, reader["OrganCode"].ToString().Length - 1);
                    string strOrganCode2 = reader["OrganCode"].ToString().Substring(reader["OrganCode"].ToString().Length - 1);
                    if (Branovo.Common.ComStringHelper.IntParse(strOrganCode2) < 9)
                    {
                        strOrganCode2 = (Branovo.Common.ComStringHelper.IntParse(strOrganCode2) + 1).ToString();
                    }
                    else
                    {
                        strOrganCode2 = "9";
                    }
                    strOrganCode = strOrganCode1 + strOrganCode2;
                }
                reader.Dispose();

            }
            else
            {
                string strOrganCode1, strOrganCode2, strOrganCode2Tag; 
                // Takes the child with the highest code in string order together with its parent's
                // code. That child code must be exactly two characters longer than the parent's;
                // otherwise the result is empty.
                strSQL = @"select top 1 a.OrganCode,a.OrganLayer,(select b.OrganCode from tbOrganization b where b.OrganID=" + modelParentID + ") as OrganParentCode "
                           + " from tbOrganization a where a.OrganParentID=" + modelParentID + " and a.OrganID<>" + modelParentID + " order by a.OrganCode desc";
                try
                {
                    DataSet ds = ExecuteDataSetSql(strSQL);
                    if (ds.Tables[0].Rows.Count != 0)
                    {
                        string strOldOrganCode = ds.Tables[0].Rows[0]["OrganCode"].ToString();//旧的机构代码
                        string strOrganParentCode = ds.Tables[0].Rows[0]["OrganParentCode"].ToString();//上级机构代码
                        int lenNew = strOrganParentCode.Length + 2;//新的机构代码长度
                        if (lenNew == strOldOrganCode.Length)
                        {
                            strOrganCode1 = strOldOrganCode.Substring(0, strOldOrganCode.Length - 2);//代码前部分
                            strOrganCode2Tag = strOldOrganCode.Substring(strOldOrganCode.Length - 2);
                            if (strOrganCode2Tag =="")
                            {
                                strOrganCode2Tag = "0";
                            }

                            // Example with parent A101: last child A10107 gives tag 07, then 08,
                            // then A10108. From 09 on, the digits are used without padding, so 09
                            // gives A10110, and 99 stays A10199.
                            if (Branovo.Common.ComStringHelper.IntParse(strOrganCode2Tag) < 9)
                            {
                                strOrganCode2 = "0" + (Branovo.Common.ComStringHelper.IntParse(strOrganCode2Tag) + 1).ToString(); //后部重加
                            }
                            else
                            {
                                strOrganCode2 = (Branovo.Common.ComStringHelper.IntParse(strOrganCode2Tag) + 1).ToString();//后部重加
                                if (Branovo.Common.ComStringHelper.IntParse(strOrganCode2) >= 99)
                                {
                                    strOrganCode2 = "99";
                                }
                            }
                            strOrganCode = strOrganCode1 + strOrganCode2;
                        }
                        else
                        {
                            strOrganCode = "";
                        }
                    }
                    else
                    {
                        //马上添加第一个下级机构
                        strSQL = "select top 1 OrganCode from tbOrganization where OrganID=" + modelParentID + " order by OrganCode desc";
                        // Example: parent A1 with no children yields A101; an unknown parent
                        // yields an empty string.
                        object objCode = ExecuteScalarSql(strSQL);
                       //判断当前查询的不为空
                        if (object.Equals(objCode, null))
                        {
                            strOrganCode = "";
                        }
                        else
                        {
                            strOrganCode = objCode.ToString()+"01";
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
            return strOrganCode;
            
        }
        #endregion

        /// <summary>
        /// 根据机构代码查询机构ID
        /// </summary>
        /// <param name="OrganCode"></param>
        /// <returns></returns>
        public static int GetOrganIDByOrganCode(string OrganCode)
        {
            int intOrganID= 0;
            // The code is embedded as an escaped quoted literal, and the scalar text is parsed to
            // an int.
            intOrganID = Branovo.Common.ComStringHelper.IntParse(BusCommonRule.GetValueByScalar("OrganID", "tbOrganization", "where OrganCode='" + SqlEscape(OrganCode) + "'"));

            return intOrganID;
        }

        /// <summary>
        /// 根据需要获取机构值如:(名称,父ID...)
        /// </summary>
        /// <param name="ReturnField">查询字段</param>
        /// <param name="OtherField">判断条件字段</param>
        /// <param name="OtherValue">判断条件值</param>
        /// <returns></returns>
        public static string GetOrganFieldByOtherField(string ReturnField,string OtherField,string OtherValue)
        {
            string temp = "";
            // Only OtherValue is escaped. ReturnField and OtherField are inserted as column names,
            // and in this class they are always literal names such as OrganName and OrganCode.
            temp = BusCommonRule.GetValueByScalar(ReturnField, "tbOrganization", "where " + OtherField + "='" + SqlEscape(OtherValue) + "'");

            return temp;
        }

        #region 机构列表初始化选择
        /// <summary>
        /// 机构列表初始化选择
        /// </summary>
        /// <param name="nSelectID"></param>
        /// <param name="nInitValue"></param>
        public static void GetOrganSelectByCode(HtmlSelect nSelectID, string modelCode, string nInitValue)
        {
            string queryString = "where 1=1 ";
           
            // Matches every descendant of modelCode by code prefix, leaving out the organization
            // itself: A1 matches A101 and A10102 but not A1 or A2.
            queryString += " and left(OrganCode,len('"+ SqlEscape(modelCode) + "'))='" + SqlEscape(modelCode) + "' and OrganCode<>'" + SqlEscape(modelCode) +"'";
            
            // Options are appended to whatever the control already holds, after a first option
            // with an empty value that stands for no choice.
            ListItem li = new ListItem("--选择会员类型--", "");
            nSelectID.Items.Add(li);
            DataSet ds = GetOrganSubList(queryString);
            if (!object.Equals(ds,null) && ds.Tables[0].Rows.Count != 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Each option shows the name and carries the code as its value, in the order
                    // GetOrganSubList returns.
                    li = new ListItem(dr["OrganName"].ToString(),  dr["OrganCode"].ToString());
                    nSelectID.Items.Add(li);
                }
                ds.Dispose();
            }
        }
        #endregion

        #region 获取机构名称列表 根据代码列表
        /// <summary>
        /// Turns a comma-separated list of organization codes into a comma-separated list of names,
        /// one entry per code in the same order. In multi mode (by ComStringHelper.CompareString),
        /// when nShowLayer is "1", or for a 4-character code, the entry is the plain name; codes
        /// shorter than 4 give an empty entry.
        /// </summary>
        public static string GetNameListByCodeList(string modelCode,string nSelectType,string nShowLayer,string nSplitSign)
        {
            string nNameList = "";
            string[] arrList = modelCode.Split(',');
            int nOrganCount = arrList.Length;
            for (int i = 0; i < nOrganCount; i++)
            {
                int intStrListLen = arrList[i].Length;
                string nReturnTemp = "";
                if (Branovo.Common.ComStringHelper.CompareString(nSelectType, "multi"))
                {
                    nReturnTemp = GetOrganFieldByOtherField("OrganName", "OrganCode", arrList[i].TrimEnd(','));
                    nNameList = nNameList + nReturnTemp + ",";
                    continue;
                }
                if (nShowLayer == "1")
                {
                    nReturnTemp = GetOrganFieldByOtherField("OrganName", "OrganCode", arrList[i].TrimEnd(','));
                    nNameList = nNameList + nReturnTemp + ",";
                    continue;
                }
                if (intStrListLen == 4)
                {
                    nReturnTemp = GetOrganFieldByOtherField("OrganName", "OrganCode", arrList[i].TrimEnd(','));
                    nNameList = nNameList + nReturnTemp + ",";
                    continue;
                }
                // Longer codes show the name of their 4-character prefix, then nSplitSign, then
                // their own name: with "/" the code A10102 becomes Name(A101)/Name(A10102).
                if (intStrListLen >= 4)
                {
                    nReturnTemp = GetOrganFieldByOtherField("OrganName", "OrganCode", (arrList[i].TrimEnd(',')).Substring(0, 4)) + nSplitSign + GetOrganFieldByOtherField("OrganName", "OrganCode", arrList[i].TrimEnd(','));
                }
                nNameList = nNameList + nReturnTemp + ",";
            }
            // Only the final comma is removed, so empty entries keep their places; an empty input
            // gives an empty string.
            nNameList = nNameList.TrimEnd(',');
            return nNameList;
        }
        #endregion
    }
}
