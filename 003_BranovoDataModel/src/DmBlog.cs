/*
 * Holds one blog item as serializable read-write properties over private fields with defaults: its
 * display metadata, editorial names, publishing data and body text. Strings start empty except
 * CharacterCode ("0") and Language ("CN"), numeric flags and counters start at 0, and AddTime and
 * PublishTime both start at construction time. The IP field is filled from the current ASP.NET
 * request during construction, so an instance can only be built while a request is active.
 * DmDownload declares the same members with the same defaults, so the two types can be filled by
 * identical property assignments.
 */
using System;
namespace Branovo.DataModel
{
    /// <summary>
    /// DmBlog:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class DmBlog
    {
        public DmBlog()
        { }
        #region Model
        private int _infoid = 0;
        /// <summary>
        /// Starts empty; nothing in the class generates a value, so InfoRndCode stays empty until
        /// the caller assigns one.
        /// </summary>
        private string _inforndcode = "";
        private string _columncode = "";
        private string _title = "";
        private string _subtitle = "";
        private string _titlecolor = "";
        private string _keywords = "";
        private string _summary = "";
        private string _source = "";
        private string _author = "";
        private string _picturename = "";
        private string _picturesavepath = "";
        /// <summary>
        /// IsPictureNews and IsComment are ints rather than bools, so any integer is accepted and
        /// stored unchanged.
        /// </summary>
        private int _ispicturenews = 0;
        private int _iscomment = 0;
        /// <summary>
        /// Stored as the text "0", not a number, so it compares as a string.
        /// </summary>
        private string _charactercode = "0";
        private int _commend = 0;
        /// <summary>
        /// Defaults to "CN"; any other language has to be set explicitly.
        /// </summary>
        private string _language = "CN";
        private int _infosort = 0;
        /// <summary>
        /// There is no increment helper, so a click is counted by reading Clicks, adding one and
        /// assigning the result.
        /// </summary>
        private int _clicks = 0;
        private string _relationid = "";
        private string _relationstr = "";
        private string _inputby = "";
        /// <summary>
        /// AddTime and PublishTime come from two separate DateTime.Now reads. By default an item is
        /// therefore dated as published the moment it is built, give or take a few ticks.
        /// </summary>
        private DateTime _addtime = DateTime.Now;
        private string _modifyby = "";
        private string _checkby = "";
        private DateTime _publishtime = DateTime.Now;
        private string _htmlurl = "";
        /// <summary>
        /// Taken from HttpContext.Current.Request at construction. With no current request
        /// HttpContext.Current is null, and creating a DmBlog throws NullReferenceException.
        /// </summary>
        private string _ip = System.Web.HttpContext.Current.Request.UserHostAddress;
        private int _state = 0;
        private int _syssign = 0;
        /// <summary>
        /// The body lives on the same object as the metadata. DmInfoContent holds a property of the
        /// same name next to nothing but an InfoID.
        /// </summary>
        private string _infocontent = "";
        public int InfoID
        {
            set { _infoid = value; }
            get { return _infoid; }
        }
        public string InfoRndCode
        {
            set { _inforndcode = value; }
            get { return _inforndcode; }
        }
        public string ColumnCode
        {
            set { _columncode = value; }
            get { return _columncode; }
        }
        public string Title
        {
            set { _title = value; }
            get { return _title; }
        }
        public string SubTitle
        {
            set { _subtitle = value; }
            get { return _subtitle; }
        }
        public string TitleColor
        {
            set { _titlecolor = value; }
            get { return _titlecolor; }
        }
        public string Keywords
        {
            set { _keywords = value; }
            get { return _keywords; }
        }
        public string Summary
        {
            set { _summary = value; }
            get { return _summary; }
        }
        public string Source
        {
            set { _source = value; }
            get { return _source; }
        }
        public string Author
        {
            set { _author = value; }
            get { return _author; }
        }
        public string PictureName
        {
            set { _picturename = value; }
            get { return _picturename; }
        }
        public string PictureSavePath
        {
            set { _picturesavepath = value; }
            get { return _picturesavepath; }
        }
        public int IsPictureNews
        {
            set { _ispicturenews = value; }
            get { return _ispicturenews; }
        }
        public int IsComment
        {
            set { _iscomment = value; }
            get { return _iscomment; }
        }
        public string CharacterCode
        {
            set { _charactercode = value; }
            get { return _charactercode; }
        }
        public int Commend
        {
            set { _commend = value; }
            get { return _commend; }
        }
        public string Language
        {
            set { _language = value; }
            get { return _language; }
        }
        public int InfoSort
        {
            set { _infosort = value; }
            get { return _infosort; }
        }
        public int Clicks
        {
            set { _clicks = value; }
            get { return _clicks; }
        }
        public string RelationID
        {
            set { _relationid = value; }
            get { return _relationid; }
        }
        public string RelationStr
        {
            set { _relationstr = value; }
            get { return _relationstr; }
        }
        public string InputBy
        {
            set { _inputby = value; }
            get { return _inputby; }
        }
        public DateTime AddTime
        {
            set { _addtime = value; }
            get { return _addtime; }
        }
        public string ModifyBy
        {
            set { _modifyby = value; }
            get { return _modifyby; }
        }
        public string CheckBy
        {
            set { _checkby = value; }
            get { return _checkby; }
        }
        public DateTime PublishTime
        {
            set { _publishtime = value; }
            get { return _publishtime; }
        }
        public string HtmlUrl
        {
            set { _htmlurl = value; }
            get { return _htmlurl; }
        }
        public string IP
        {
            set { _ip = value; }
            get { return _ip; }
        }
        public int State
        {
            set { _state = value; }
            get { return _state; }
        }
        public int SysSign
        {
            set { _syssign = value; }
            get { return _syssign; }
        }
        public string InfoContent
        {
            set { _infocontent = value; }
            get { return _infocontent; }
        }
        #endregion Model
    }
}
