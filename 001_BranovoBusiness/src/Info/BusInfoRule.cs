/*
 * Stores and reads articles split over two tables: tbInfo holds the header columns and
 * tbInfoContent holds the body text under the same InfoID. Every write builds its parameters with
 * ParametersList, and each SQL text uses only the names it needs. Loading one item is a two-step
 * read: the header query fills the caller's model in place, and then a second query by the InfoID
 * just read adds the body. Writes report integer codes: 1 for success, 0 when the helper call does
 * not report success, and 2 from InfoAdd when a matching row already exists. Each success is
 * recorded through BusEventLogRule.WriteEvent.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;
using Branovo.Common;
using Branovo.Business.CommonRule;
using Branovo.DataModel;

namespace Branovo.Business.Info
{
    /// <summary>
    /// 信息管理层
    /// </summary>
    public class BusInfoRule : ComSqlBase
    {
        #region SqlParameter定义
        /// <summary>
        /// 参数列表
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static SqlParameter[] ParametersList(DmInfo model)
        {
            // One parameter is made for every tbInfo column plus @InfoContent, so this one list
            // can back the insert, both updates and the content update. AddTime and PublishTime
            // are sent as text in yyyy/MM/dd HH:mm:ss form with a 24-hour clock, so two in the
            // afternoon is written as 14:00:00.
            SqlParameter[] parametersList = 
			{		                        
			    new SqlParameter("@InfoID",model.InfoID),
				new SqlParameter("@InfoRndCode",model.InfoRndCode),
                new SqlParameter("@ColumnCode",model.ColumnCode),
                new SqlParameter("@Title",model.Title),
                new SqlParameter("@SubTitle",model.SubTitle),
                new SqlParameter("@TitleColor",model.TitleColor),
                new SqlParameter("@Keywords",model.Keywords),
                new SqlParameter("@Summary",model.Summary),
                new SqlParameter("@Source",model.Source),
                new SqlParameter("@Author",model.Author),
                new SqlParameter("@PictureName",model.PictureName),
                new SqlParameter("@PictureSavePath",model.PictureSavePath),
                new SqlParameter("@IsPictureNews",model.IsPictureNews),
                new SqlParameter("@IsComment",model.IsComment),
                new SqlParameter("@CharacterCode",model.CharacterCode),
                new SqlParameter("@Commend",model.Commend),
                new SqlParameter("@Language",model.Language),
                new SqlParameter("@InfoSort",model.InfoSort),
                new SqlParameter("@Clicks",model.Clicks),
                new SqlParameter("@RelationID",model.RelationID),
                new SqlParameter("@RelationStr",model.RelationStr),
                new SqlParameter("@InputBy",model.InputBy),
                new SqlParameter("@AddTime",model.AddTime.ToString("yyyy/MM/dd HH:mm:ss")),
                new SqlParameter("@ModifyBy",model.ModifyBy),
                new SqlParameter("@CheckBy",model.CheckBy),
                new SqlParameter("@PublishTime",model.PublishTime.ToString("yyyy/MM/dd HH:mm:ss")),
                new SqlParameter("@HtmlUrl",model.HtmlUrl),
                new SqlParameter("@IP",model.IP),
                new SqlParameter("@State",model.State),
                new SqlParameter("@SysSign",model.SysSign),
				new SqlParameter("@InfoContent",model.InfoContent)
			};
            // A new array is built on every call. A SqlParameter can belong to only one command's
            // collection, so each command gets its own set.
            return parametersList;
        }
        #endregion

        #region 信息列表
        /// <summary>
        /// 信息列表
        /// </summary>
        /// <param name="queryString"></param>
        /// <param name="currentPage"></param>
        /// <param name="rowNumPerPage"></param>
        /// <returns></returns>
        public static DataSet GetInfoList(string queryString, int currentPage, int rowNumPerPage)
        {
            // The inner query numbers the matching rows by InfoSort, Commend and InfoID, all
            // descending. It also puts the count of all matching rows on every row as TotalNum.
            // The outer query keeps RowNum in the range ((currentPage-1)*rowNumPerPage,
            // currentPage*rowNumPerPage]; for example, page 3 with 10 per page keeps rows 21 to
            // 30. queryString is pasted in twice, after the aliases e and b. It must therefore be
            // empty or a complete "where ..." clause whose column names fit both.
            string commandText = "";
            commandText = "select * from (select " +
                  "[InfoID],[InfoRndCode],[ColumnCode],[Title],[SubTitle],[TitleColor],[Keywords],[Summary],[Source],[Author],[PictureName],[PictureSavePath],[IsPictureNews],[IsComment],[CharacterCode],[Commend],[Language],[InfoSort],[Clicks],[RelationID],[RelationStr],[InputBy],[AddTime],[ModifyBy],[CheckBy],[PublishTime],[HtmlUrl],[IP],[State],[SysSign]" +
                  ", row_number() over(order by b.InfoSort desc,b.Commend desc,b.InfoID desc) as RowNum,(select count(e.InfoID) from tbInfo e " +
                  queryString +
                  ") as TotalNum from tbInfo b " +
                  queryString +
                  ") as a where a.rowNum>" + (currentPage - 1) * rowNumPerPage + " and a.rownum<=" + currentPage * rowNumPerPage;
            DataSet dataTmp = ComSqlBase.ExecuteDataSetSql(commandText);
            // When no row lands on the page, the method returns null rather than an empty DataSet.
            // This happens past the last page, or for a currentPage of 0 or less, where the upper
            // bound is 0 or below. Callers must check for null before reading TotalNum.
            if (object.Equals(dataTmp, null) || dataTmp.Tables[0].Rows.Count == 0)
                return null;
            return dataTmp;
        }
        #endregion

        #region 获取信息明细
        /// <summary>
        /// 获取信息明细
        /// </summary>
        /// <returns></returns>
        public static DmInfo GetInfoItem(DmInfo model)
        {
            // The lookup has two modes. A nonzero InfoID fetches that article. An InfoID of 0
            // fetches the leading article of model.ColumnCode, ranked by Commend, InfoSort and
            // InfoID, all descending. Both modes match only rows with state=1.
            string commandText = "";
            SqlDataReader dataTmp;
            //获取资料明细
            if (model.InfoID != 0)
            {
                commandText = "select top 1 [InfoID],[InfoRndCode],[ColumnCode],[Title],[SubTitle],[TitleColor],[Keywords],[Summary],[Source],[Author],[PictureName],[PictureSavePath],[IsPictureNews],[IsComment],[CharacterCode],[Commend],[Language],[InfoSort],[Clicks],[RelationID],[RelationStr],[InputBy],[AddTime],[ModifyBy],[CheckBy],[PublishTime],[HtmlUrl],[IP],[State],[SysSign] from tbInfo where  state=1 and InfoID=@InfoID";
                SqlParameter[] parameters = new SqlParameter[]{
                    new SqlParameter("@InfoID",SqlDbType.Int,4)
				};
                // The (name, SqlDbType, size) constructor takes no value, so the id is assigned
                // after the array is built.
                parameters[0].Value = model.InfoID;
                dataTmp = ComSqlBase.ExecuteReaderSql(commandText, parameters);
            }
            else
            {
                // When several rows in the column share the top Commend, InfoSort decides the
                // order and then the highest InfoID. The ranking here puts Commend first, which is
                // not the order GetInfoList uses.
                commandText = "select top 1 [InfoID],[InfoRndCode],[ColumnCode],[Title],[SubTitle],[TitleColor],[Keywords],[Summary],[Source],[Author],[PictureName],[PictureSavePath],[IsPictureNews],[IsComment],[CharacterCode],[Commend],[Language],[InfoSort],[Clicks],[RelationID],[RelationStr],[InputBy],[AddTime],[ModifyBy],[CheckBy],[PublishTime],[HtmlUrl],[IP],[State],[SysSign] from tbInfo where state=1 and ColumnCode=@ColumnCode order by Commend desc,InfoSort desc,InfoID desc";
                SqlParameter[] parameters = new SqlParameter[]{		                        
			        new SqlParameter("@ColumnCode",model.ColumnCode)
			    };
                dataTmp = ComSqlBase.ExecuteReaderSql(commandText, parameters);
            }

            // When no row matches, the model comes back unchanged from how the caller passed it
            // in. A miss can only be spotted by its fields still holding their input values.
            if (dataTmp.Read())
            {
                // Every header field of the caller's object is overwritten here. In ColumnCode
                // mode this includes InfoID, which then holds the id of the chosen article.
                model.InfoID = ComStringHelper.IntParse(dataTmp["InfoID"]);
                model.InfoRndCode = ComStringHelper.StringParse(dataTmp["InfoRndCode"]);
                model.ColumnCode = ComStringHelper.StringParse(dataTmp["ColumnCode"]);
                model.Title = ComStringHelper.StringParse(dataTmp["Title"]);
                model.SubTitle = ComStringHelper.StringParse(dataTmp["SubTitle"]);
                model.TitleColor = ComStringHelper.StringParse(dataTmp["TitleColor"]);
                model.Keywords = ComStringHelper.StringParse(dataTmp["Keywords"]);
                model.Summary = ComStringHelper.StringParse(dataTmp["Summary"]);
                model.Source = ComStringHelper.StringParse(dataTmp["Source"]);
                model.Author = ComStringHelper.StringParse(dataTmp["Author"]);
                model.PictureName = ComStringHelper.StringParse(dataTmp["PictureName"]);
                model.PictureSavePath = ComStringHelper.StringParse(dataTmp["PictureSavePath"]);
                model.IsPictureNews = ComStringHelper.IntParse(dataTmp["IsPictureNews"]);
                model.IsComment = ComStringHelper.IntParse(dataTmp["IsComment"]);
                model.CharacterCode = ComStringHelper.StringParse(dataTmp["CharacterCode"]);
                model.Commend = ComStringHelper.IntParse(dataTmp["Commend"]);
                model.Language = ComStringHelper.StringParse(dataTmp["Language"]);
                model.InfoSort = ComStringHelper.IntParse(dataTmp["InfoSort"]);
                model.Clicks = ComStringHelper.IntParse(dataTmp["Clicks"]);
                model.RelationID = ComStringHelper.StringParse(dataTmp["RelationID"]);
                model.RelationStr = ComStringHelper.StringParse(dataTmp["RelationStr"]);
                model.InputBy = ComStringHelper.StringParse(dataTmp["InputBy"]);
                // The column value goes through text before DateTime.Parse. DateTime.Parse throws
                // if that text is not a date.
                model.AddTime = DateTime.Parse(ComStringHelper.StringParse(dataTmp["AddTime"]));
                model.ModifyBy = ComStringHelper.StringParse(dataTmp["ModifyBy"]);
                model.CheckBy = ComStringHelper.StringParse(dataTmp["CheckBy"]);
                model.PublishTime = DateTime.Parse(ComStringHelper.StringParse(dataTmp["PublishTime"]));
                model.HtmlUrl = ComStringHelper.StringParse(dataTmp["HtmlUrl"]);
                model.IP = ComStringHelper.StringParse(dataTmp["IP"]);
                model.State = ComStringHelper.IntParse(dataTmp["State"]);
                model.SysSign = ComStringHelper.IntParse(dataTmp["SysSign"]);
                // The header reader is closed before dataTmp is reassigned to the content reader.
                dataTmp.Dispose();

                //获取副表内容
                commandText = "";
                // The content is found by the InfoID just read from tbInfo, not by the id the
                // caller supplied. The two differ in ColumnCode mode.
                commandText = "select top 1 * from tbInfoContent where InfoID=@InfoID";
                SqlParameter[] parameters = new SqlParameter[]{
                    new SqlParameter("@InfoID",SqlDbType.Int,4)
				};
                parameters[0].Value = model.InfoID;
                dataTmp = ComSqlBase.ExecuteReaderSql(commandText, parameters);

                // The query has top 1, so this loop runs at most once. When there is no content
                // row, InfoContent keeps whatever value the caller's model already held.
                while (dataTmp.Read())
                {
                    model.InfoContent = ComStringHelper.StringParse(dataTmp["InfoContent"]);
                }
                dataTmp.Dispose();
            }
            else
            {
                // The reader is disposed on a miss as well, so both branches close the first
                // query.
                dataTmp.Dispose();
            }
            return model;
        }
        #endregion

        #region 新增
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int InfoAdd(DmInfo model)
        {
            string commandText = "";
            string commandText2 = "";
            // InfoID is left out of the insert, and SCOPE_IDENTITY() returns the identity value
            // generated in this scope. That lets the scalar call below return the new id.
            commandText = "insert into tbInfo(" +
                  "[InfoRndCode],[ColumnCode],[Title],[SubTitle],[TitleColor],[Keywords],[Summary],[Source],[Author],[PictureName],[PictureSavePath],[IsPictureNews],[IsComment],[CharacterCode],[Commend],[Language],[InfoSort],[Clicks],[RelationID],[RelationStr],[InputBy],[AddTime],[ModifyBy],[CheckBy],[PublishTime],[HtmlUrl],[IP],[State],[SysSign])" +
                  "  values(" +
                  "@InfoRndCode,@ColumnCode,@Title,@SubTitle,@TitleColor,@Keywords,@Summary,@Source,@Author,@PictureName,@PictureSavePath,@IsPictureNews,@IsComment,@CharacterCode,@Commend,@Language,@InfoSort,@Clicks,@RelationID,@RelationStr,@InputBy,@AddTime,@ModifyBy,@CheckBy,@PublishTime,@HtmlUrl,@IP,@State,@SysSign);SELECT SCOPE_IDENTITY() AS ArticleID";
            //判断随机码与标题重复性
            commandText2 = "select InfoRndCode from tbInfo where InfoRndCode=@nInfoRndCode and Title=@nTitle";
            // The new article counts as a duplicate only when both InfoRndCode and Title match an
            // existing row. The check runs before the transaction scope opens.
            SqlParameter[] parameters2 = new SqlParameter[] 
			{ 
			    new SqlParameter("@nInfoRndCode",model.InfoRndCode),
                new SqlParameter("@nTitle",model.Title)
            };
            int nExists = ComSqlBase.ExecuteReaderSql2Int(commandText2, parameters2);
            // Any nonzero result from the check skips both inserts, and the method returns 2.
            if (nExists == 0)
            {
                // Database work opened inside this scope enlists in one ambient transaction. The
                // header insert and the content insert commit together at Complete. If an
                // exception is thrown before Complete, disposing the scope rolls both inserts
                // back.
                using (TransactionScope myTrans = new TransactionScope())
                {
                    try
                    {
                        // iResult becomes 1 only when the header insert returned an id and the
                        // content row was written.
                        int iResult = 0;
                        int iNewID = 0;                       
                        //返回的结果示
                        object objNewID = ComSqlBase.ExecuteScalarSql(commandText, ParametersList(model));
                        //写入内容表
                        if (!object.Equals(objNewID, null))
                        {
                            //将新的索引值返回
                            iNewID = ComStringHelper.IntParse(objNewID.ToString());
                            // The content row is keyed by the new identity value, so the two
                            // tables share InfoID.
                            string commandText3 = "insert into tbInfoContent(InfoID,InfoContent) values(@cInfoID,@cInfoContent)";
                            //执行命令语句
                            SqlParameter[] parameters3 = new SqlParameter[]{
                                new SqlParameter("@cInfoID",iNewID),
                                new SqlParameter("@cInfoContent",model.InfoContent)
                            };
                            ComSqlBase.ExecuteNonQuerySql(commandText3, parameters3);
                            iResult = 1;
                        }
                        // Complete is reached even when no id came back. In that case nothing is
                        // inserted into tbInfoContent, and the method returns 0.
                        myTrans.Complete();
                        if (iResult == 1)
                        {
                            //操作签名
                            BusEventLogRule.WriteEvent("信息管理", "新增信息(" + model.Title + ")成功");
                            //成功                            
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        //错误
                        throw new Exception("异常,原因:" + ex.Message);
                    } 
                    finally
                    {
                        // Disposing the scope ends the transaction. It commits only if Complete
                        // was called first.
                        myTrans.Dispose();
                    }
                }        
            }
            //已经存在
            return 2;            
        }
        #endregion       
        
        #region 修改
        /// <summary>
        /// 修改单条信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int InfoModifySingle(DmInfo model)
        {            
            // A single batch updates the editable header fields and the body text, both keyed by
            // the same @InfoID. Columns such as Summary, Author, AddTime, InputBy and ColumnCode
            // are left as they are. Only a helper result of exactly 1 is logged and returned as 1;
            // any other result returns 0.
            string commandText = "update tbInfo  set " +
                                   "[Title]=@Title,"+
                                   "[SubTitle]=@SubTitle,"+
                                   "[TitleColor]=@TitleColor,"+
                                   "[Keywords]=@Keywords,"+
                                   "[Source]=@Source,"+
                                   "[PublishTime]=@PublishTime,"+
                                   "[PictureSavePath]=@PictureSavePath,"+
                                   "[IsPictureNews]=@IsPictureNews,"+
                                   "[IsComment]=@IsComment,"+
                                   "[Language]=@Language,"+
                                   "[ModifyBy]=@ModifyBy"+
                                    " where InfoID=@InfoID;"+
                                   "update tbInfoContent set "+
                                   "[InfoContent]=@InfoContent\r\n"+
                                    " where InfoID=@InfoID";
            int iResult = ComSqlBase.ExecuteNonQuerySql2Int(commandText, ParametersList(model));
            if (iResult == 1)
            {
                //操作签名
                BusEventLogRule.WriteEvent("信息管理", "修改信息(" + model.Title + ")成功");
                //成功                            
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 修改附加信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int InfoModifyList(DmInfo model)
        {
            // Only the listing and admin columns are updated. The article text and its descriptive
            // fields are left untouched.
            string commandText = "update tbInfo set " +                                  
                                  "[CharacterCode]=@CharacterCode," +
                                  "[Commend]=@Commend," +
                                  "[InfoSort]=@InfoSort,"+
                                  "[Clicks]=@Clicks," +
                                  "[State]=@State " +
                                  "where InfoID=@InfoID";
            int iResult = ComSqlBase.ExecuteNonQuerySql2Int(commandText, ParametersList(model));
            if (iResult == 1)
            {
                //操作签名
                BusEventLogRule.WriteEvent("信息管理", "批量修改信息(" + model.Title + ")成功");
                //成功                            
                return 1;
            }
            else
            {
                return 0;
            }
        }
        #endregion

        #region 刪除
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static int InfoDelete(DmInfo model)
        {      
            // Both tables are cleared for the InfoID in one batch, the header row first and then
            // its content row.
            string commandText = "delete from tbInfo " +
                                 " where InfoID=@InfoID;"+
                                 "delete from tbInfoContent where InfoID=@InfoID";
			SqlParameter[] parameters = {
                new SqlParameter("@InfoID",SqlDbType.Int,4)
			};
			parameters[0].Value = model.InfoID;

            int iResult = ComSqlBase.ExecuteNonQuerySql2Int(commandText, parameters);
            // A successful delete is logged with model.Title. The delete itself uses only InfoID,
            // so Title must be filled in by the caller for the log text to name the article.
            if (iResult == 1)
            {
                //操作签名
                BusEventLogRule.WriteEvent("信息管理", "删除信息(" + model.Title + ")成功");
                //成功                            
                return 1;
            }
            else
            {
                return 0;
            }
        }
        #endregion
    }
}
