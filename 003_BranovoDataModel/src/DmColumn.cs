/*
 * Holds one column record as serializable read-write properties with defaults. Its parent id,
 * layer and sort number let callers arrange records into levels, and two URL strings and a Process
 * string carry free text. Nothing here checks that the parent, layer and code agree, so keeping
 * them consistent is left to the code that sets them.
 */
using System;
namespace Branovo.DataModel
{
    /// <summary>
    /// DmColumn:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class DmColumn
    {
        public DmColumn()
        { }
        #region Model
        private int _columnid = 0;
        private string _columnname = "";
        /// <summary>
        /// Defaults to 0, the same value as an unset ColumnID, so an unassigned parent and an
        /// unassigned id look alike.
        /// </summary>
        private int _columnparentid = 0;
        /// <summary>
        /// A string not tied to ColumnID. DmBlog and DmDownload carry a ColumnCode string of the
        /// same name, while DmAuthorization uses the int ColumnId instead.
        /// </summary>
        private string _columncode = "";
        private string _columntype = "";
        private int _columnlayer = 0;
        private string _columngroup = "";
        private int _columnsort = 0;
        /// <summary>
        /// Process, AdminUrl and UserUrl are free text with no format check, and each defaults to
        /// empty.
        /// </summary>
        private string _process = "";
        private string _adminurl = "";
        private string _userurl = "";
        private int _syssign = 0;
        /// <summary>
        /// Construction time by the server's local clock, until the caller overwrites it.
        /// </summary>
        private DateTime _addtime = DateTime.Now;
        private string _remark = "";
        public int ColumnID
        {
            set { _columnid = value; }
            get { return _columnid; }
        }
        public string ColumnName
        {
            set { _columnname = value; }
            get { return _columnname; }
        }
        public int ColumnParentID
        {
            set { _columnparentid = value; }
            get { return _columnparentid; }
        }
        public string ColumnCode
        {
            set { _columncode = value; }
            get { return _columncode; }
        }
        public string ColumnType
        {
            set { _columntype = value; }
            get { return _columntype; }
        }
        public int ColumnLayer
        {
            set { _columnlayer = value; }
            get { return _columnlayer; }
        }
        public string ColumnGroup
        {
            set { _columngroup = value; }
            get { return _columngroup; }
        }
        public int ColumnSort
        {
            set { _columnsort = value; }
            get { return _columnsort; }
        }
        public string Process
        {
            set { _process = value; }
            get { return _process; }
        }
        public string AdminUrl
        {
            set { _adminurl = value; }
            get { return _adminurl; }
        }
        public string UserUrl
        {
            set { _userurl = value; }
            get { return _userurl; }
        }
        public int SysSign
        {
            set { _syssign = value; }
            get { return _syssign; }
        }
        public DateTime AddTime
        {
            set { _addtime = value; }
            get { return _addtime; }
        }
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
        #endregion Model
    }
}
