/*
 * Carries one admin log entry as read-write properties, each passing straight through to a private
 * field with a preset default. Strings start empty, the numbers start at 0 and the time is the
 * moment of construction, so a new instance has no null strings unless a caller assigns one.
 * Building it reads the client address of the current ASP.NET request, so it must be constructed
 * while a request is being handled.
 */
using System;
namespace Branovo.DataModel
{
    /// <summary>
    /// DmAdminLog:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class DmAdminLog
    {
        public DmAdminLog()
        { }
        #region Model
        private int _logid = 0;
        private string _logusername = "";
        /// <summary>
        /// Read from HttpContext.Current during construction. With no current request that property
        /// is null and the constructor throws NullReferenceException. A caller can still overwrite
        /// the value afterwards through LogUserHostAddress.
        /// </summary>
        private string _loguserhostaddress = System.Web.HttpContext.Current.Request.UserHostAddress;
        private string _logpage = "";
        private string _logreferrerpage = "";
        private string _logtitle = "";
        private string _loginfo = "";
        /// <summary>
        /// Local server time, read once per instance. An entry built early and saved later keeps
        /// the build moment unless LogAddTime is reset.
        /// </summary>
        private DateTime _logaddtime = DateTime.Now;
        private int _state = 0;
        public int LogID
        {
            set { _logid = value; }
            get { return _logid; }
        }
        public string LogUserName
        {
            set { _logusername = value; }
            get { return _logusername; }
        }
        public string LogUserHostAddress
        {
            set { _loguserhostaddress = value; }
            get { return _loguserhostaddress; }
        }
        public string LogPage
        {
            set { _logpage = value; }
            get { return _logpage; }
        }
        public string LogReferrerPage
        {
            set { _logreferrerpage = value; }
            get { return _logreferrerpage; }
        }
        public string LogTitle
        {
            set { _logtitle = value; }
            get { return _logtitle; }
        }
        public string LogInfo
        {
            set { _loginfo = value; }
            get { return _loginfo; }
        }
        public DateTime LogAddTime
        {
            set { _logaddtime = value; }
            get { return _logaddtime; }
        }
        public int State
        {
            set { _state = value; }
            get { return _state; }
        }
        #endregion Model
    }
}
