/*
 * Holds one dictionary entry as serializable read-write properties over defaulted fields: name,
 * code, type, parent id, layer, group, sort order, parameter and default value. Parent id and
 * layer let callers arrange entries into levels, but the class keeps no list of children and
 * checks no link. DmCommunityType has the same members; here DicType starts empty while DicGroup
 * and DefaultValue start as the text "0".
 */
using System;
namespace Branovo.DataModel
{
    /// <summary>
    /// DmDictionary:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class DmDictionary
    {
        public DmDictionary()
        { }
        #region Model
        private int _dicid = 0;
        private string _dicname = "";
        /// <summary>
        /// The parent is stored as a bare id, and the default 0 is indistinguishable from an unset
        /// DicID.
        /// </summary>
        private int _dicparentid = 0;
        private string _diccode = "";
        private string _dictype = "";
        private int _diclayer = 0;
        /// <summary>
        /// The default is the string "0" rather than empty, so a test for empty text fails on a
        /// fresh instance.
        /// </summary>
        private string _dicgroup = "0";
        private int _dicsort = 0;
        private string _dicparameter = "";
        /// <summary>
        /// Also the text "0", so a caller that parses it as a number gets 0 on a blank entry.
        /// </summary>
        private string _defaultvalue = "0";
        private string _adduser = "";
        private int _syssign = 0;
        /// <summary>
        /// Stamped with DateTime.Now at construction.
        /// </summary>
        private DateTime _addtime = DateTime.Now;
        private string _remark = "";
        public int DicID
        {
            set { _dicid = value; }
            get { return _dicid; }
        }
        public string DicName
        {
            set { _dicname = value; }
            get { return _dicname; }
        }
        public int DicParentID
        {
            set { _dicparentid = value; }
            get { return _dicparentid; }
        }
        public string DicCode
        {
            set { _diccode = value; }
            get { return _diccode; }
        }
        public string DicType
        {
            set { _dictype = value; }
            get { return _dictype; }
        }
        public int DicLayer
        {
            set { _diclayer = value; }
            get { return _diclayer; }
        }
        public string DicGroup
        {
            set { _dicgroup = value; }
            get { return _dicgroup; }
        }
        public int DicSort
        {
            set { _dicsort = value; }
            get { return _dicsort; }
        }
        public string DicParameter
        {
            set { _dicparameter = value; }
            get { return _dicparameter; }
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
