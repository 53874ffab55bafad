/*
 * Pairs an InfoID with its InfoContent body text as two serializable read-write properties,
 * defaulting to 0 and an empty string.
 */
using System;
namespace Branovo.DataModel
{
    /// <summary>
    /// DmInfoContent:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class DmInfoContent
    {
        public DmInfoContent()
        { }
        #region Model
        private int _infoid = 0;
        private string _infocontent = "";
        public int InfoID
        {
            set { _infoid = value; }
            get { return _infoid; }
        }
        public string InfoContent
        {
            set { _infocontent = value; }
            get { return _infocontent; }
        }
        #endregion Model
    }
}
