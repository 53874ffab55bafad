/*
 * Holds one administrative account or group as serializable read-write properties, each backed by
 * a private field with a default. A blank instance has empty strings, zero numbers and the
 * construction time in both date fields. GroupOrUser says whether the row is a group or a user,
 * and GroupID links a user to a group by a string id; nothing here checks that the two agree. No
 * setter validates, hashes or trims its input: each stores exactly what it receives.
 */
using System;
namespace Branovo.DataModel
{
    /// <summary>
    /// DmAdminUser:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class DmAdminUser
    {
        public DmAdminUser()
        { }
        #region Model
        private int _userid = 0;
        private string _username = "";
        /// <summary>
        /// Stored as given, with no hashing or trimming in this class, so the value is whatever the
        /// caller put in.
        /// </summary>
        private string _password = "";
        /// <summary>
        /// Defaults to 0, which is neither of the two documented values. A new instance counts as a
        /// group or a user only after the caller sets 1 or 2.
        /// </summary>
        private int _grouporuser = 0;
        /// <summary>
        /// A string rather than an int, with the default text "0", so tests against it must be
        /// string comparisons.
        /// </summary>
        private string _groupid = "0";
        private string _truename = "";
        private int _organid = 0;
        private string _organname = "";
        private string _adduser = "";
        /// <summary>
        /// Starts as the construction time, so an account that has never logged in still shows a
        /// login moment unless the caller replaces it.
        /// </summary>
        private DateTime _logindatetime = DateTime.Now;
        private int _logintimes = 0;
        private int _sort = 0;
        /// <summary>
        /// The default 0 is the normal state in the State comment, so a new account is active
        /// unless set otherwise.
        /// </summary>
        private int _state = 0;
        /// <summary>
        /// The default 0 marks a business account per the SysSign comment; a system account needs 1
        /// set explicitly.
        /// </summary>
        private int _syssign = 0;
        /// <summary>
        /// Read from the clock separately from _logindatetime, so the two defaults can differ by a
        /// few ticks.
        /// </summary>
        private DateTime _addtime = DateTime.Now;
        private string _remark = "";
        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserID
        {
            set { _userid = value; }
            get { return _userid; }
        }
        /// <summary>
        /// 登录用户名
        /// </summary>
        public string UserName
        {
            set { _username = value; }
            get { return _username; }
        }
        /// <summary>
        /// 登录密码
        /// </summary>
        public string Password
        {
            set { _password = value; }
            get { return _password; }
        }
        /// <summary>
        /// 1:组 2：用户
        /// </summary>
        public int GroupOrUser
        {
            set { _grouporuser = value; }
            get { return _grouporuser; }
        }
        /// <summary>
        /// 所属用户组
        /// </summary>
        public string GroupID
        {
            set { _groupid = value; }
            get { return _groupid; }
        }
        /// <summary>
        /// 用户组名为真实姓名
        /// </summary>
        public string TrueName
        {
            set { _truename = value; }
            get { return _truename; }
        }
        /// <summary>
        /// 归属机构
        /// </summary>
        public int OrganID
        {
            set { _organid = value; }
            get { return _organid; }
        }
        /// <summary>
        /// 归属机构
        /// </summary>
        public string OrganName
        {
            set { _organname = value; }
            get { return _organname; }
        }
        /// <summary>
        /// 新增者
        /// </summary>
        public string AddUser
        {
            set { _adduser = value; }
            get { return _adduser; }
        }
        /// <summary>
        /// 最后登录时间
        /// </summary>
        public DateTime LoginDateTime
        {
            set { _logindatetime = value; }
            get { return _logindatetime; }
        }
        /// <summary>
        /// 登录次数统计
        /// </summary>
        public int LoginTimes
        {
            set { _logintimes = value; }
            get { return _logintimes; }
        }
        /// <summary>
        /// 排序号
        /// </summary>
        public int Sort
        {
            set { _sort = value; }
            get { return _sort; }
        }
        /// <summary>
        /// 0：正常  ，1：未验证  ；2：禁止登录
        /// </summary>
        public int State
        {
            set { _state = value; }
            get { return _state; }
        }
        /// <summary>
        /// 系统标志 1:系统用户 ，0：业务用户
        /// </summary>
        public int SysSign
        {
            set { _syssign = value; }
            get { return _syssign; }
        }
        /// <summary>
        /// 新增时间
        /// </summary>
        public DateTime AddTime
        {
            set { _addtime = value; }
            get { return _addtime; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
        #endregion Model
    }
}
