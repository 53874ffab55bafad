/*
 * Holds one organisation entry as serializable read-write properties over defaulted fields: name,
 * code, type, parent id, layer, group, sort order, parameter and default value. It has the same
 * shape as DmDictionary under Organ-prefixed names. All strings here start empty, ints start at 0
 * and AddTime at construction time. OrganID and OrganName line up by name and type with the
 * OrganID and OrganName properties on DmAdminUser.
 */
using System;
namespace Branovo.DataModel
{
    /// <summary>
    /// DmOrganization:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class DmOrganization
    {
        public DmOrganization()
        { }
        #region Model
        private int _organid = 0;
        private string _organname = "";
        /// <summary>
        /// The parent id defaults to 0, the same as an unset OrganID. The link is stored without
        /// any check that it names a real entry or avoids a cycle.
        /// </summary>
        private int _organparentid = 0;
        private string _organcode = "";
        private string _organtype = "";
        /// <summary>
        /// The layer is stored independently of the parent link, so changing OrganParentID leaves
        /// OrganLayer as it was.
        /// </summary>
        private int _organlayer = 0;
        private string _organgroup = "";
        private int _organsort = 0;
        private string _organparameter = "";
        private string _defaultvalue = "";
        private string _adduser = "";
        private int _syssign = 0;
        /// <summary>
        /// Stamped from DateTime.Now when the object is created.
        /// </summary>
        private DateTime _addtime = DateTime.Now;
        private string _remark = "";
        public int OrganID
        {
            set { _organid = value; }
            get { return _organid; }
        }
        public string OrganName
        {
            set { _organname = value; }
            get { return _organname; }
        }
        public int OrganParentID
        {
            set { _organparentid = value; }
            get { return _organparentid; }
        }
        public string OrganCode
        {
            set { _organcode = value; }
            get { return _organcode; }
        }
        public string OrganType
        {
            set { _organtype = value; }
            get { return _organtype; }
        }
        public int OrganLayer
        {
            set { _organlayer = value; }
            get { return _organlayer; }
        }
        public string OrganGroup
        {
            set { _organgroup = value; }
            get { return _organgroup; }
        }
        public int OrganSort
        {
            set { _organsort = value; }
            get { return _organsort; }
        }
        public string OrganParameter
        {
            set { _organparameter = value; }
            get { return _organparameter; }
        }
        public string DefaultValue
        {
            set { _defaultvalue = value; }
            get { return _defaultvalue; }
        }
        public string AddUser
        {
            set { _adduser = value; }
            get { return _adduser; }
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
