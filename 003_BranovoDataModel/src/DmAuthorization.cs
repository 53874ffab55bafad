/*
 * Records which actions one user or group may take on one column: UserID and ColumnId identify the
 * pair, and seven boolean flags hold the grants. Every flag starts false, so a new instance grants
 * nothing until its flags are set. The flags are independent, and setting one never changes
 * another.
 */
using System;
namespace Branovo.DataModel
{
    /// <summary>
    /// DmAuthorization:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class DmAuthorization
    {
        public DmAuthorization()
        { }
        #region Model
        /// <summary>
        /// Per the UserID comment this holds either a group id or a user id in one number space, so
        /// the value alone does not say which kind it is.
        /// </summary>
        private int _userid = 0;
        /// <summary>
        /// Both ids default to 0, so an unset instance points at id 0 for the user and the column
        /// alike.
        /// </summary>
        private int _columnid = 0;
        private bool _canread = false;
        private bool _canwrite = false;
        private bool _canmodify = false;
        private bool _candelete = false;
        private bool _cancheck = false;
        private bool _canprint = false;
        private bool _canadmin = false;
        /// <summary>
        /// 组或用户ID
        /// </summary>
        public int UserID
        {
            set { _userid = value; }
            get { return _userid; }
        }
        /// <summary>
        /// 权限信息
        /// </summary>
        public int ColumnId
        {
            set { _columnid = value; }
            get { return _columnid; }
        }
        public bool CanRead
        {
            set { _canread = value; }
            get { return _canread; }
        }
        public bool CanWrite
        {
            set { _canwrite = value; }
            get { return _canwrite; }
        }
        public bool CanModify
        {
            set { _canmodify = value; }
            get { return _canmodify; }
        }
        public bool CanDelete
        {
            set { _candelete = value; }
            get { return _candelete; }
        }
        public bool CanCheck
        {
            set { _cancheck = value; }
            get { return _cancheck; }
        }
        public bool CanPrint
        {
            set { _canprint = value; }
            get { return _canprint; }
        }
        public bool CanAdmin
        {
            set { _canadmin = value; }
            get { return _canadmin; }
        }
        #endregion Model
    }
}
