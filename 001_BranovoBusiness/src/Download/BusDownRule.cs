/*
 * Reads and writes rows of the tbDownload table, mapping them to and from DmDownload objects.
 * ParametersList turns one model into the full set of named SQL parameters, and the insert and
 * both update statements draw on it, each referencing only the columns it changes. GetDownList
 * returns one page of a filtered list ranked with ROW_NUMBER, and GetDownItem fills a model from
 * one row. The add, modify and delete methods return 1 on success and write an event log entry
 * through BusEventLogRule; modify and delete return 0 otherwise, and add returns 2 for a
 * duplicate. All members are static and keep no state.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;
using System.Web;
using Branovo.Common;
using Branovo.DataModel;
using Branovo.Business.CommonRule;

namespace Branovo.Business.Download
{
    /// <summary>
    /// 下载信息业务逻辑类
    /// </summary>
    public class BusDownRule : ComSqlBase
    {
        /// <summary>
        /// 下载模型参数组
        /// </summary>
        /// <param name="model">实体对象</param>
        /// <returns>参数组</returns>
        public static SqlParameter[] ParametersList(DmDownload model)
        {
            // Holds 30 parameters, one per column, including @InfoID even though the insert never
            // uses it. The two dates are sent as text formatted to whole seconds, so fractional
            // seconds are not passed.
            SqlParameter[] parameters = 
			{	
				new SqlParameter("@InfoID", model.InfoID),
				new SqlParameter("@InfoRndCode", model.InfoRndCode),
				new SqlParameter("@ColumnCode", model.ColumnCode),
				new SqlParameter("@Title", model.Title),
				new SqlParameter("@SubTitle", model.SubTitle),
				new SqlParameter("@TitleColor", model.TitleColor),
				new SqlParameter("@Keywords", model.Keywords),
				new SqlParameter("@Summary", model.Summary),
				new SqlParameter("@Source", model.Source),
				new SqlParameter("@Author", model.Author),
				new SqlParameter("@PictureName", model.PictureName),
				new SqlParameter("@PictureSavePath", model.PictureSavePath),
				new SqlParameter("@IsPictureNews", model.IsPictureNews),
				new SqlParameter("@IsComment", model.IsComment),
				new SqlParameter("@CharacterCode", model.CharacterCode),
				new SqlParameter("@Commend", model.Commend),
				new SqlParameter("@Language", model.Language),
				new SqlParameter("@InfoSort", model.InfoSort),
				new SqlParameter("@Clicks", model.Clicks),
				new SqlParameter("@RelationID", model.RelationID),
				new SqlParameter("@RelationStr", model.RelationStr),
				new SqlParameter("@InputBy", model.InputBy),
                new SqlParameter("@AddTime", model.AddTime.ToString("yyyy/MM/dd HH:mm:ss")),
				new SqlParameter("@ModifyBy", model.ModifyBy),
				new SqlParameter("@CheckBy", model.CheckBy),
                new SqlParameter("@PublishTime", model.PublishTime.ToString("yyyy/MM/dd HH:mm:ss")),
				new SqlParameter("@HtmlUrl", model.HtmlUrl),
				new SqlParameter("@IP", model.IP),
				new SqlParameter("@State", model.State),
				new SqlParameter("@SysSign", model.SysSign)
			};
            // A new array is built on every call because a SqlParameter can belong to only one
            // command's parameter collection at a time.
            return parameters;
        }

        /// <summary>
        /// 获取带分页列表数据集
        /// </summary>
        /// <returns></returns>
        public static DataSet GetDownList(string queryString, int currentPage, int rowNumPerPage)
        {
            string sqlStr = "";
            // Rows are ranked by InfoSort descending, then Commend descending, then InfoID
            // descending; the unique InfoID tiebreak keeps page boundaries stable. TotalNum
            // repeats the filtered row count on every row.
            sqlStr = "select * from (select [InfoID],[InfoRndCode],[ColumnCode],[Title],[SubTitle],[TitleColor],[Keywords],[Summary],[Source],[Author],[PictureName],[PictureSavePath],[IsPictureNews],[IsComment],[CharacterCode],[Commend],[Language],[InfoSort],[Clicks],[RelationID],[RelationStr],[InputBy],[AddTime],[ModifyBy],[CheckBy],[PublishTime],[HtmlUrl],[IP],[State],[SysSign], row_number() over(order by b.InfoSort desc,b.Commend desc,b.InfoID desc) as RowNum," +
                     "(select count(e.InfoID) from tbDownload e " + queryString + ") as TotalNum from tbDownload b " + queryString + ") as a " +
                     "where a.rowNum>" + (currentPage - 1) * rowNumPerPage + " and a.rownum<=" + (currentPage * rowNumPerPage) + "";

            DataSet ds = ComSqlBase.ExecuteDataSetSql(sqlStr);
            // An empty page, including any page past the last, gives null rather than an empty
            // DataSet, so callers must test for null.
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
        /// 获取单条下载记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static DmDownload GetDownItem(DmDownload model)
        {
            string sqlStr = "";
            sqlStr = "select top 1 [InfoID],[InfoRndCode],[ColumnCode],[Title],[SubTitle],[TitleColor],[Keywords],[Summary],[Source],[Author],[PictureName],[PictureSavePath],[IsPictureNews],[IsComment],[CharacterCode],[Commend],[Language],[InfoSort],[Clicks],[RelationID],[RelationStr],[InputBy],[AddTime],[ModifyBy],[CheckBy],[PublishTime],[HtmlUrl],[IP],[State],[SysSign] from tbDownload where InfoID=@InfoID";
            // The parameter is declared as a 4-byte int, and its value is assigned separately on
            // the next line.
            SqlParameter[] parameters = 
            {
					new SqlParameter("@InfoID",SqlDbType.Int,4)
			};
            parameters[0].Value = model.InfoID;
            SqlDataReader dataReader = ComSqlBase.ExecuteReaderSql(sqlStr, parameters);
            // If no row matches, the same object comes back holding only the caller's values, so a
            // missing record is not signalled separately.
            if (dataReader.Read())
            {
                // Fields are written into the caller's object in place, and that same instance is
                // returned.
                model.InfoID = ComStringHelper.IntParse(dataReader["InfoID"]);
                model.InfoRndCode = ComStringHelper.StringParse(dataReader["InfoRndCode"]);
                model.ColumnCode = ComStringHelper.StringParse(dataReader["ColumnCode"]);
                model.Title = ComStringHelper.StringParse(dataReader["Title"]);
                model.SubTitle = ComStringHelper.StringParse(dataReader["SubTitle"]);
                model.TitleColor = ComStringHelper.StringParse(dataReader["TitleColor"]);
                model.Keywords = ComStringHelper.StringParse(dataReader["Keywords"]);
                model.Summary = ComStringHelper.StringParse(dataReader["Summary"]);
                model.Source = ComStringHelper.StringParse(dataReader["Source"]);
                model.Author = ComStringHelper.StringParse(dataReader["Author"]);
                model.PictureName = ComStringHelper.StringParse(dataReader["PictureName"]);
                model.PictureSavePath = ComStringHelper.StringParse(dataReader["PictureSavePath"]);
                model.IsPictureNews = ComStringHelper.IntParse(dataReader["IsPictureNews"]);
                model.IsComment = ComStringHelper.IntParse(dataReader["IsComment"]);
                model.CharacterCode = ComStringHelper.StringParse(dataReader["CharacterCode"]);
                model.Commend = ComStringHelper.IntParse(dataReader["Commend"]);
                model.Language = ComStringHelper.StringParse(dataReader["Language"]);
                model.InfoSort = ComStringHelper.IntParse(dataReader["InfoSort"]);
                model.Clicks = ComStringHelper.IntParse(dataReader["Clicks"]);
                model.RelationID = ComStringHelper.StringParse(dataReader["RelationID"]);
                model.RelationStr = ComStringHelper.StringParse(dataReader["RelationStr"]);
                model.InputBy = ComStringHelper.StringParse(dataReader["InputBy"]);
                // Dates are read back by converting to a string and then calling DateTime.Parse,
                // which parses with the current culture's formats.
                model.AddTime = DateTime.Parse(ComStringHelper.StringParse(dataReader["AddTime"]));
                model.ModifyBy = ComStringHelper.StringParse(dataReader["ModifyBy"]);
                model.CheckBy = ComStringHelper.StringParse(dataReader["CheckBy"]);
                model.PublishTime = DateTime.Parse(ComStringHelper.StringParse(dataReader["PublishTime"]));
                model.HtmlUrl = ComStringHelper.StringParse(dataReader["HtmlUrl"]);
                model.IP = ComStringHelper.StringParse(dataReader["IP"]);
                model.State = ComStringHelper.IntParse(dataReader["State"]);
                model.SysSign = ComStringHelper.IntParse(dataReader["SysSign"]);
            }
            dataReader.Dispose();
            return model;
        }

        #region 公用保存方式（DataModelSave）
        /// <summary>
        /// 新增下载信息
        /// </summary>
        /// <param name="model">实体对象</param>
        /// <returns>1、成功2、存在</returns>
        public static int DownAdd(DmDownload model)
        {
            string sqlStr = "";
            string sqlStr1 = "";

            // InfoID is left out of the column list so the database assigns it. SCOPE_IDENTITY is
            // selected, but the scalar result is discarded, so model.InfoID is not updated with
            // the new id.
            sqlStr = "insert into tbDownload([InfoRndCode],[ColumnCode],[Title],[SubTitle],[TitleColor],[Keywords],[Summary],[Source],[Author],[PictureName],[PictureSavePath],[IsPictureNews],[IsComment],[CharacterCode],[Commend],[Language],[InfoSort],[Clicks],[RelationID],[RelationStr],[InputBy],[AddTime],[ModifyBy],[CheckBy],[PublishTime],[HtmlUrl],[IP],[State],[SysSign]) " +
               " values(@InfoRndCode,@ColumnCode,@Title,@SubTitle,@TitleColor,@Keywords,@Summary,@Source,@Author,@PictureName,@PictureSavePath,@IsPictureNews,@IsComment,@CharacterCode,@Commend,@Language,@InfoSort,@Clicks,@RelationID,@RelationStr,@InputBy,@AddTime,@ModifyBy,@CheckBy,@PublishTime,@HtmlUrl,@IP,@State,@SysSign);" +
               "SELECT SCOPE_IDENTITY() AS ArticleID";
            SqlParameter[] parameters = ParametersList(model);

            // A row counts as a duplicate only when both InfoRndCode and Title match; a difference
            // in either one allows the insert.
            sqlStr1 = "select InfoRndCode from tbDownload where InfoRndCode=@nInfoRndCode and Title=@nTitle";
            SqlParameter[] parameters2 = 
			{
                new SqlParameter("@nInfoRndCode", model.InfoRndCode),
                new SqlParameter("@nTitle",model.Title)
			};

            // Any nonzero lookup result is treated as an existing record, and 2 is returned with
            // no insert and no log entry.
            int queryResult = ComSqlBase.ExecuteReaderSql2Int(sqlStr1, parameters2);
            int Result = 0;

            if (queryResult == 0)
            {
                Result = 0;
                // An exception from the insert propagates to the caller. Otherwise success is
                // logged and 1 is returned.
                ComSqlBase.ExecuteScalarSql(sqlStr, parameters);
                Result = 1;
                if (Result == 1)
                {
                    BusEventLogRule.WriteEvent("下载信息管理", "新增下载信息(" + model.Title + ")成功");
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
        /// 修改下载信息（单条）
        /// </summary>
        /// <param name="model">实体对象</param>
        /// <returns>1成功0失败</returns>
        public static int DownModifySingle(DmDownload model)
        {
            // Only the content fields and ModifyBy are changed. State, Clicks, InfoSort, AddTime
            // and InputBy keep their stored values, while PublishTime is overwritten from the
            // model.
            string sqlStr = "update tbDownload  set \r\n" +
                                   "[Title]=@Title,\r\n" +
                                   "[SubTitle]=@SubTitle,\r\n" +
                                   "[TitleColor]=@TitleColor,\r\n" +
                                   "[Keywords]=@Keywords,\r\n" +
                                   "[Summary]=@Summary,\r\n" +
                                   "[Source]=@Source,\r\n" +
                                   "[PublishTime]=@PublishTime,\r\n" +
                                   "[PictureName]=@PictureName,\r\n" +
                                   "[PictureSavePath]=@PictureSavePath,\r\n" +
                                   "[IsPictureNews]=@IsPictureNews,\r\n" +
                                   "[IsComment]=@IsComment,\r\n" +
                                   "[Language]=@Language,\r\n" +
                                   "[ModifyBy]=@ModifyBy\r\n" +
                                    "where InfoID=@InfoID";
            SqlParameter[] parameters1 = BusDownRule.ParametersList(model);
            // Only a result of exactly 1 counts as success. Any other value returns 0 and writes
            // no log entry.
            int Result = ComSqlBase.ExecuteNonQuerySql2Int(sqlStr, parameters1);
            if (Result == 1)
            {
                BusEventLogRule.WriteEvent("下载信息管理", "修改下载信息(" + model.Title + ")成功");
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 修改下载信息（列表中的相关信息）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int DownModifyList(DmDownload model)
        {
            // Only the list-level fields change. The log entry below takes its text from
            // model.Title, which this statement does not touch, so the caller must set Title for
            // the entry to name the item.
            string sqlStr = "update tbDownload set \r\n" +
                                  "[CharacterCode]=@CharacterCode,\r\n" +
                                  "[Commend]=@Commend,\r\n" +
                                  "[InfoSort]=@InfoSort,\r\n" +
                                  "[Clicks]=@Clicks,\r\n" +
                                  "[State]=@State \r\n" +
                                  "where InfoID=@InfoID";
            SqlParameter[] parameters = BusDownRule.ParametersList(model);
            int Result = ComSqlBase.ExecuteNonQuerySql2Int(sqlStr, parameters);
            if (Result == 1)
            {
                BusEventLogRule.WriteEvent("下载信息管理", "批量修改下载信息(" + model.Title + ")成功");
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 删除下载信息（单条）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int DownDelete(DmDownload model)
        {
            // The row is matched by InfoID alone; model.Title is used only in the log text.
            string sqlStr = "delete from tbDownload  where InfoID=@InfoID";
            SqlParameter[] parameters =
            {
					new SqlParameter("@InfoID",SqlDbType.Int,4)
			};
            parameters[0].Value = model.InfoID;

            // Only a result of exactly 1 is logged and returned as 1; any other value yields 0.
            int Result = ComSqlBase.ExecuteNonQuerySql2Int(sqlStr, parameters);
            if (Result == 1)
            {
                BusEventLogRule.WriteEvent("下载信息管理", "删除下载信息(" + model.Title + ")成功");
                return 1;
            }
            else
            {
                return 0;
            }
        }
        #endregion 公用保存方式（DataModelSave）

    }
}
