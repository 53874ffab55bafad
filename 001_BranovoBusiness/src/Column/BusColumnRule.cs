/*
 * Builds breadcrumb text and child codes for the tbColumn tree. Each row points to its parent
 * through ColumnParentID and also carries a ColumnLayer depth and a ColumnCode. The two breadcrumb
 * entry points look up a column's own ID and layer, then pass them to GetParentColumnNameList.
 * That method walks the parent links upward with one query per level and joins the names from the
 * top down. GetCurrentAddCode works out the next free code for a new child from the highest code
 * already used under that parent. The remaining lookups hand a where clause they build themselves
 * to BusCommonRule.GetValueByScalar.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Branovo.DataModel;
using Branovo.Common;
using Branovo.Business.CommonRule;

namespace Branovo.Business.Column
{
    public class BusColumnRule:ComSqlBase
    {
        #region 根据栏目ID获取父栏目树状列表

        /// <summary>
        /// 根据栏目ID获取父栏目树状列表
        /// </summary>
        /// <param name="ColumnID">可以是自身的栏目ID或父栏目ID</param>
        /// <returns></returns>
        public static string GetParentColumnNameListByID(int ColumnID)
        {
            int columnParentID = 0;
            int columnLayer = 0;
            string strShowColumnName = "";

            // An ID of 0 skips every query and returns the empty string.
            if (ColumnID!=0)
            {
                string mSql = "select top 1 ColumnID,ColumnName,ColumnCode,ColumnLayer from tbColumn where ColumnID=@ColumnID";
                SqlParameter[] param ={
                                      new SqlParameter("@ColumnID",ColumnID)};
                SqlDataReader dr = ExecuteReaderSql(mSql, param);
                // If no row matches, both values stay 0, so the walk below reads ColumnID 0 once,
                // at layer 0.
                if (dr.Read())
                {
                    // This variable receives the column's own ColumnID, not its parent's. With
                    // IDType 0 the walk below therefore starts at the column itself, and the
                    // result ends with the column's own name.
                    columnParentID = ComStringHelper.IntParse(dr["ColumnID"]);
                    columnLayer = ComStringHelper.IntParse(dr["ColumnLayer"]);
                }
                dr.Dispose();

                // The column's layer is passed as the number of levels to climb, so the walk reads
                // layer+1 rows. If layers count up from 0 at the top, it ends at the root; for
                // example, a layer-2 column yields "Root > Parent > Self".
                strShowColumnName = GetParentColumnNameList(columnParentID, 0, columnLayer, "", " > ");
            }
            return strShowColumnName;
        }

        #endregion

        #region 根据栏目代码获取父栏目所有名称
        /// <summary>
        /// 根据栏目代码获取父栏目
        /// </summary>
        /// <param name="ColumnCode"></param>
        /// <returns></returns>
        public static string GetParentColumnNameListByCode(string ColumnCode)
        {
            int columnParentID = 0;
            int columnLayer = 0;
            string strShowColumnName = "";
            // A null or empty code returns "" without querying.
            if (ColumnCode!=null&&ColumnCode.Length!=0)
            {
                string mSql = "select top 1 ColumnID,ColumnName,ColumnCode,ColumnLayer from tbColumn where ColumnCode=@ColumnCode";
                SqlParameter[] param ={
                                      new SqlParameter("@ColumnCode",ColumnCode)};
                SqlDataReader dr = ExecuteReaderSql(mSql, param);
                if (dr.Read())
                {
                    columnParentID = ComStringHelper.IntParse(dr["ColumnID"]);
                    columnLayer = ComStringHelper.IntParse(dr["ColumnLayer"]);
                }
                dr.Dispose();

                // Same walk as the ID version, starting from the ID found for the code.
                strShowColumnName = GetParentColumnNameList(columnParentID, 0, columnLayer, "", " > ");
            }
            return strShowColumnName;
        }
        #endregion

        #region 根据父栏目ID获取父栏目树状列表

        /// <summary>
        /// 根据栏目ID获取父栏目树状列表
        /// </summary>
        /// <param name="nColumnID">可以是自身的栏目ID或父栏目ID</param>
        /// <returns></returns>
        public static string GetParentColumnNameList(int nColumnID, int IDType, int nUpLayers, string QueryCondition,string SplitSign)
        {
            // Walks from nColumnID up through ColumnParentID links for nUpLayers+1 levels and
            // collects one name per level. It then joins the names from the highest ancestor down
            // to the starting column, with SplitSign between them. IDType 1 means nColumnID is a
            // child's ID, so the walk starts one level higher at that child's parent; any other
            // value starts at nColumnID itself.
            int iColumnID = 0;
            string strTempID;
            if (IDType == 1)
            {
                //获取父ID 用于查询自身ColumnID
                if (QueryCondition != null && QueryCondition.Length != 0)
                {
                    // QueryCondition is put in front as written, so it must carry its own "where"
                    // and end so that "and" can follow directly, e.g. "where ColumnLayer=2 ".
                    strTempID = BusCommonRule.GetValueByScalar("ColumnParentID", "tbColumn", QueryCondition + "and  ColumnID=" + nColumnID);
                    // A missing row gives an empty string, which is mapped to 0 before parsing, so
                    // the walk then starts from ID 0.
                    if (strTempID == "")
                        strTempID = "0";
                    iColumnID = ComStringHelper.IntParse(strTempID);
                }
                else
                {
                    strTempID = BusCommonRule.GetValueByScalar("ColumnParentID", "tbColumn", "where ColumnID=" + nColumnID);
                    if (strTempID == "")
                        strTempID = "0";
                    iColumnID = ComStringHelper.IntParse(strTempID);
                }
                nColumnID = iColumnID;
            }

            // Slot 0 holds the starting column and slot nUpLayers holds the highest ancestor
            // reached.
            string[] ColumnName = new string[nUpLayers + 1]; //每一层一个栏目名称
            string strSql = string.Empty;
            string strShowColumnName = "";
            int i = 0;

            while (i <= nUpLayers)
            {
                if (QueryCondition != null && QueryCondition.Length != 0)
                {
                    // The same QueryCondition filter applies at every level, so an ancestor that
                    // fails it is read as a missing row.
                    strSql = "Select Top 1 ColumnName,ColumnParentID from tbColumn " + QueryCondition + "and ColumnID=@nColumnID";
                }
                else
                {
                    strSql = "Select Top 1 ColumnName,ColumnParentID from tbColumn where ColumnID=@nColumnID ";
                }
                // An exception at one level is swallowed. That slot stays null and nColumnID keeps
                // its value, so the next level queries the same ID again.
                try
                {
                    SqlParameter[] mParam ={
                                           new SqlParameter("@nColumnID",nColumnID)};
                    SqlDataReader dr = ExecuteReaderSql(strSql,mParam);
                    // A missing row stores an empty name and resets the ID to 0, so every later
                    // level queries ColumnID 0.
                    if (dr.Read())
                    {
                        ColumnName[i] = dr["ColumnName"].ToString();
                        nColumnID = ComStringHelper.IntParse(dr["ColumnParentID"].ToString());
                    }
                    else
                    {
                        ColumnName[i] = "";
                        nColumnID = 0;
                    }
                    dr.Dispose();
                }
                catch
                {

                }
                i++;
            }
            // The join runs from the top slot down to slot 0, so names read root first; with " >
            // ", slots ["Self","Parent","Root"] give "Root > Parent > Self".
            i = nUpLayers;
            while (i >= 0)
            {
                // Only null slots, left by swallowed exceptions, are skipped. Empty names from
                // missing rows are still appended, together with a separator.
                if (ColumnName[i] != null)
                {
                    strShowColumnName += ColumnName[i];
                    // No separator follows slot 0, so the string ends with the starting column's
                    // name.
                    if (i != 0)
                    {
                        strShowColumnName += SplitSign;
                    }
                }
                i--;
            }
            return strShowColumnName;
        }
        #endregion

        #region 获取当前可以添加的栏目代码

        /// <summary>
        /// 获取当前可以添加的栏目代码
        /// </summary>
        /// <param name="nColumnParentID"></param>
        /// <returns></returns>
        public static string GetCurrentAddCode(int nColumnParentID)
        {
            // Works out the next ColumnCode for a new child of nColumnParentID. Top-level codes
            // are a letter plus one digit, running A1..A9 and then B1..B9. Deeper codes are the
            // parent's code plus two digits, 01..99.
            string strAddCode = "";
            string strSql;
            SqlParameter[] param = { 
                                     new SqlParameter("@GetID",nColumnParentID)
                                   };
            if (nColumnParentID == 0)
            {
                // This is the result when no two-character A or B code exists under the root yet.
                strAddCode = "A1";
                // In descending text order every B code comes before every A code, so the first
                // row is the highest code in use.
                strSql = "select top 1 a.ColumnCode,a.ColumnName,a.ColumnLayer  from tbcolumn a where a.ColumnParentID=0 and len(a.ColumnCode)=2 and (a.ColumnCode like 'A%' or a.ColumnCode like 'B%') order by a.ColumnCode desc";
                SqlDataReader dr = ExecuteReaderSql(strSql);
                if (dr.Read())
                {
                    // Splits the code into its letter part and its final digit, e.g. "A7" into "A"
                    // and "7".
                    string tempCode = dr["ColumnCode"].ToString().Substring(0, dr["ColumnCode"].ToString().Length - 1);
                    string tempCode2 = dr["ColumnCode"].ToString().Substring(dr["ColumnCode"].ToString().Length - 1);
                    // Below 9 the digit is simply incremented, so "A7" becomes "A8".
                    if (ComStringHelper.IntParse(tempCode2) < 9)
                    {
                        tempCode2 = (ComStringHelper.IntParse(tempCode2) + 1).ToString();
                    }
                    else if (tempCode == "A")
                    {
                        //A9 之后接着 B1
                        tempCode = "B";
                        tempCode2 = "1";
                    }
                    else
                    {
                        // After "B9" there is no further step, and the result stays "B9".
                        tempCode2 = "9";
                    }
                    strAddCode = tempCode + tempCode2;
                }
                dr.Dispose();
            }
            else
            {
                // One query returns the highest existing child code together with the parent's own
                // code, fetched through a subquery. A row whose ID equals the parent ID is left
                // out, so a self-parented row does not count as its own child.
                strSql = "select top 1 a.ColumnCode,a.ColumnLayer,(select b.ColumnCode from tbColumn b where b.ColumnID=@GetID) as columnParentCode " + 
                         " from tbcolumn a where a.ColumnParentID=@GetID and a.ColumnID<>@GetID order by a.ColumnCode desc";
                try
                {
                    DataSet ds = ExecuteDataSetSql(strSql, param);
                    if (ds.Tables[0].Rows.Count != 0)
                    {
                        string strColumnCode = ds.Tables[0].Rows[0]["ColumnCode"].ToString();
                        string strParentColumnCode = ds.Tables[0].Rows[0]["columnParentCode"].ToString();
                        // A child code is expected to be exactly the parent code plus two digits;
                        // for parent "A1" that means length 4, as in "A103".
                        int istrLength = strParentColumnCode.Length + 2;
                        //有时候 从系统数据累计添加的编码无法对应添加 就用上面一行的语句截取
                        if (istrLength == strColumnCode.Length)
                        {
                            string tempCode = strColumnCode.Substring(0, strColumnCode.Length - 2);
                            // For example, "A103" splits into "A1" and "03"; since 3 < 9 the
                            // suffix becomes "04", giving "A104".
                            string tempCode2 = strColumnCode.Substring(strColumnCode.Length - 2);
                            if (tempCode2 == "")
                            {
                                tempCode2 = "0";
                            }
                            if (ComStringHelper.IntParse(tempCode2) < 9)
                            {
                                // Suffix values 0 to 8 become "01" to "09". A value of 9 goes to
                                // the else branch and becomes "10", with no padding needed from
                                // there on.
                                tempCode2 = "0" + (ComStringHelper.IntParse(tempCode2) + 1).ToString();
                            }
                            else
                            {
                                tempCode2 = (ComStringHelper.IntParse(tempCode2) + 1).ToString();
                                if (ComStringHelper.IntParse(tempCode2) > 99)
                                {
                                    // The suffix is capped at "99", so a parent whose highest
                                    // child is "A199" yields "A199" again.
                                    tempCode2 = "99";
                                }
                            }
                            strAddCode = tempCode + tempCode2;
                        }
                        else
                        {
                            // If the highest child's length doesn't equal the parent code plus
                            // two, the result is "" and no code is proposed.
                            strAddCode = "";
                        }
                        ds.Dispose();
                    }
                    else
                    {
                        // With no children yet, the first child code is the parent's own code plus
                        // "01", e.g. "A1" gives "A101". If the parent itself is missing, the
                        // result is "".
                        strSql = "select top 1 ColumnCode from tbcolumn where ColumnID=@GetID  order by ColumnCode desc";
                        object nScalar = ExecuteScalarSql(strSql, param);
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

        #region 根据栏目代码获取栏目ID

        /// <summary>
        /// 根据栏目代码获取到对应的栏目ID
        /// </summary>
        /// <param name="ColumnCode"></param>
        /// <returns></returns>
        public static int GetColumnIDByColumnCode(string ColumnCode)
        {
            int iColumnID = 0;
            // Null is treated as "" and single quotes are doubled before the code is embedded as a
            // string literal. The scalar text returned is then parsed by ComStringHelper.IntParse.
            iColumnID = ComStringHelper.IntParse(BusCommonRule.GetValueByScalar("ColumnID", "tbColumn", "where ColumnCode='" + (ColumnCode ?? "").Replace("'", "''") + "'"));
            return iColumnID;
        }
        #endregion

        #region 根据某字段的值得出栏目字段的值
        /// <summary>
        /// 根据某字段值得出当前栏目被返回的字段
        /// </summary>
        /// <param name="ReturnField"></param>
        /// <param name="OtherField"></param>
        /// <param name="OtherValue"></param>
        /// <returns></returns>
        public static string GetColumnFieldByOtherField(string ReturnField, string OtherField, string OtherValue)
        {
            string strReturn = "";
            // ReturnField and OtherField go into the SQL exactly as passed, as column names. Only
            // OtherValue is quoted, with its single quotes doubled.
            strReturn = BusCommonRule.GetValueByScalar(ReturnField, "tbColumn", "where " + OtherField + "='" + (OtherValue ?? "").Replace("'", "''") + "'");
            return strReturn;
        }
        #endregion

    }
}
