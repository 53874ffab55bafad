/*
 * Builds a "Select Top 1" query from a field, a table and an optional raw condition clause, runs
 * it through the inherited ExecuteScalarSql and returns the single value. The two methods handle
 * failure differently: GetObjectByScalar catches any exception and returns null, while
 * GetValueByScalar lets exceptions through and turns a null result into an empty string.
 */
using System;
using System.Data.SqlClient;
using Branovo.Common;
using Branovo.DataModel;

namespace Branovo.Business.CommonRule
{
    /// <summary>
    /// 类名：BusCommonRule
    /// 创建日期：2013-07-25
    /// 最后修改日期：2013-07-25
    /// 功能描述：实现通用查询对数据库的操作
    /// </summary>
    public class BusCommonRule : ComSqlBase
    {
        /// <summary>
        /// 根据数据表、查询条件得object对象
        /// </summary>
        /// <param name="FieldName">要查询的字段</param>
        /// <param name="TableName">表名</param>
        /// <param name="QueryCondition">查询条件,如:where id=id</param>
        /// <returns>返回序列</returns>
        public static object GetObjectByScalar(string FieldName, string TableName, string QueryCondition)
        {
            string strSql = string.Empty;
            // Null and empty conditions both drop the clause; for example ("Name", "tbUser",
            // "where id=3") gives "Select Top 1 Name from tbUser where id=3", while ("Name",
            // "tbUser", null) gives "Select Top 1 Name from tbUser".
            if (QueryCondition != null && QueryCondition.Length != 0)
            {
                strSql = "Select Top 1 " + FieldName + " from " + TableName + " " + QueryCondition;
            }
            else {
                strSql = "Select Top 1 " + FieldName + " from " + TableName;
            }
            try
            {
                return ExecuteScalarSql(strSql);
            }
            catch (Exception)
            {
                // Any exception becomes a null return, so a caller cannot tell a failed query from
                // a null value.
                return null;
            }
        }

        /// <summary>
        /// 根据数据表、查询条件得特性值
        /// 如果存在则返回其字符串形式，否则返回空字符串
        /// </summary>
        /// <param name="FieldName">要查询的字段</param>
        /// <param name="TableName">表名</param>
        /// <param name="QueryCondition">查询条件,如:where id=id</param>
        /// <returns>返回序列</returns>
        public static string GetValueByScalar(string FieldName, string TableName, string QueryCondition)
        {
            string strSql = string.Empty;
            string strReturnValue = "";
            // The condition is appended without a check; a null condition concatenates as an empty
            // string and leaves a trailing space.
            strSql = "select top 1 " + FieldName + " from " + TableName + " " + QueryCondition;
            object objReturnValue = ExecuteScalarSql(strSql);
           
            // Only a null result maps to the empty string here; a DBNull result also ends as an
            // empty string, because its ToString is empty.
            if (!Object.Equals(objReturnValue, null))
            {
                strReturnValue = objReturnValue.ToString();
            }
            return strReturnValue;
        }
    }
}
