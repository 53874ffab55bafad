/*
 * Writes admin audit entries to tbAdminLog, taking the user name, client address and page URLs
 * from the current HTTP request and session. The public WriteEvent overloads create a fresh
 * EventBody whose properties read HttpContext.Current only when accessed, and the private overload
 * copies them with the title and message into a DmAdminLog and inserts it. Calls must happen
 * inside a request with a session; errors raised while building and running the insert are
 * swallowed, so a failed log write does not stop the caller.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using Branovo.Common;
using Branovo.DataModel;
namespace Branovo.Business.CommonRule
{
    /// <summary>
    /// BusEventLogRule log事件类
    /// </summary>
    public class BusEventLogRule : ComSqlBase
    {
        #region  构造函数

        /// <summary>
        /// A private constructor means the class is used only through its static WriteEvent
        /// overloads.
        /// </summary>
        private BusEventLogRule()
        {
        }

        #endregion

        #region  事件体结构

        /// <summary>
        /// 事件体结构
        /// </summary>
        private struct EventBody
        {
            /// <summary>
            /// 得到当前操作此页的管理员
            /// </summary>
            public string CurrentUserName
            {
                get
                {
                    // A null session entry and an empty name both end up logged as "Anonymous".
                    string strTemp = (HttpContext.Current.Session["UserNameSession"]==null)?"":HttpContext.Current.Session["UserNameSession"].ToString();
                    return (!strTemp.Equals("") ? strTemp : "Anonymous");
                }
            }

            /// <summary>
            /// 登陆IP
            /// </summary>
            public string UserHostAddress
            {
                get { return HttpContext.Current.Request.UserHostAddress; }
            }

            /// <summary>
            /// 目标页
            /// </summary>
            public string LogPage
            {
                get
                {
                    // HTML is stripped first, then the stripped text is cut to 100 characters.
                    string strTemp = ComStringHelper.RegStripHtml(HttpContext.Current.Request.Url.ToString());
                    // A URL of 150 characters keeps its first 100; one of 100 or fewer is kept
                    // whole.
                    strTemp = strTemp.Length < 100 ? strTemp : strTemp.Substring(0, 100);
                    return strTemp;
                }
            }

            /// <summary>
            /// 来源页
            /// </summary>
            public string ReferrerPage
            {
                get
                {
                    // Requests with no referrer log an empty string instead of reading a null
                    // UrlReferrer.
                    if (HttpContext.Current.Request.UrlReferrer != null)
                    {
                        string strTemp = ComStringHelper.RegStripHtml(HttpContext.Current.Request.UrlReferrer.ToString());
                        strTemp = strTemp.Length < 100 ? strTemp : strTemp.Substring(0, 100);
                        return strTemp;
                    }
                    return "";
                }
            }
        }

        #endregion

        #region 公共方法

        private static void WriteEvent(EventBody oEventBody, string strTitle, string strInfo)
        {
            DmAdminLog nDmLogInfo = new DmAdminLog();
            nDmLogInfo.LogUserName   = oEventBody.CurrentUserName;
            nDmLogInfo.LogUserHostAddress   = oEventBody.UserHostAddress;
            nDmLogInfo.LogPage              = oEventBody.LogPage;
            nDmLogInfo.LogReferrerPage      = oEventBody.ReferrerPage;
            nDmLogInfo.LogTitle             = strTitle;
            // The message is trimmed to the same 100-character limit as the URLs.
            strInfo = ComStringHelper.RegStripHtml(strInfo.ToString());
            if (strInfo.Length > 100)
                strInfo = strInfo.Substring(0, 100);
            nDmLogInfo.LogInfo = strInfo;
            
            // LogAddTime and State are not assigned in this method, so they carry whatever a new
            // DmAdminLog holds.
            string sql = "insert into tbAdminLog(LogUserName,LogUserHostAddress,LogPage,LogReferrerPage,LogTitle,LogInfo,LogAddTime,State) "
                         + "values(@LogUserName,@LogUserHostAddress,@LogPage,@LogReferrerPage,@LogTitle,@LogInfo,@LogAddTime,@State)";
            // Any exception from building the parameters or running the insert is caught and
            // dropped, leaving no log row and no error for the caller.
            try
            {
                SqlParameter[] parameters = { 
					new SqlParameter("@LogUserName",nDmLogInfo.LogUserName),
					new SqlParameter("@LogUserHostAddress",nDmLogInfo.LogUserHostAddress),
					new SqlParameter("@LogPage",nDmLogInfo.LogPage),
					new SqlParameter("@LogReferrerPage",nDmLogInfo.LogReferrerPage),
					new SqlParameter("@LogTitle",nDmLogInfo.LogTitle),
					new SqlParameter("@LogInfo",nDmLogInfo.LogInfo),
                    new SqlParameter("@LogAddTime",nDmLogInfo.LogAddTime),
                    new SqlParameter("@State",nDmLogInfo.State)};
                ExecuteNonQuerySql2Int(sql, parameters);
            }   
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// 记录事件
        /// </summary>
        /// <param name="strInfo">具体信息</param>
        public static void WriteEvent(string strInfo)
        {
            // The single-argument overload logs with an empty title.
            WriteEvent(new EventBody(), "", strInfo);
        }

        /// <summary>
        /// 记录事件
        /// </summary>
        /// <param name="strTitle">事件标题</param>
        /// <param name="strInfo">具体信息</param>
        public static void WriteEvent(string strTitle, string strInfo)
        {
            WriteEvent(new EventBody(), strTitle, strInfo);
        }

        #endregion
    }
}
