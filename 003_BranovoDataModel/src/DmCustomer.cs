/*
 * Holds one customer record as serializable read-write properties. It covers account data and
 * login statistics, a block of personal fields prefixed Per, a block of organisation fields
 * prefixed Com, and trailing address fields with neither prefix. Every string starts empty, every
 * int at 0 and both DateTime fields at construction time, so a blank instance returns no nulls
 * unless a caller assigns one. The CustomerType comment says a record is a person or a group, yet
 * both blocks are always present and nothing here clears the unused one. Dates, counts and capital
 * inside the blocks are kept as text and never parsed.
 */
using System;
namespace Branovo.DataModel
{
    /// <summary>
    /// DmCustomer:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class DmCustomer
	{
		/// <summary>
		/// Empty body; all defaults come from the field initialisers, which run before it.
		/// </summary>
		public DmCustomer()
		{

		}

		#region Model
		/// <summary>
		/// 0 until assigned; the class never generates an id itself.
		/// </summary>
		private int _customerid= 0 ;
		private string _customernumber= "" ;
		private string _customeraccount= "" ;
		/// <summary>
		/// Stored exactly as set; no hashing or comparison logic lives here.
		/// </summary>
		private string _password= "" ;
		private string _customername = "";
		private string _customerphoto= "" ;
		private string _customertype= "" ;
		private string _organ= "" ;
		private string _scienceclass= "" ;
		private string _tradeclass= "" ;
		private string _usergroup= "" ;
		/// <summary>
		/// An int flag, not a bool, and nothing restricts it to 0 and 1.
		/// </summary>
		private int _ifonline= 0 ;
		/// <summary>
		/// A string marker with no format defined in this class; empty by default.
		/// </summary>
		private string _accesssign = "";
		/// <summary>
		/// Construction time by default. It is read from the clock separately from _addtime, so the
		/// two can differ by a few ticks.
		/// </summary>
		private DateTime _logindatetime= DateTime.Now ;
		/// <summary>
		/// There is no increment helper, so a login is counted by reading LoginTimes, adding one
		/// and assigning the sum back.
		/// </summary>
		private int _logintimes= 0 ;
		private int _sort= 0 ;
		/// <summary>
		/// The default 0 is the normal state in the State comment, so a new customer is active
		/// unless set otherwise.
		/// </summary>
		private int _state= 0 ;
		private int _syssign= 0 ;
		private string _adduser= "" ;
		private DateTime _addtime= DateTime.Now ;
		private string _remark= "" ;
		private string _persex= "" ;
		/// <summary>
		/// A string, so any text is accepted and no date check or parsing takes place here; the
		/// same holds for _comregisterdate.
		/// </summary>
		private string _perbirthday= "" ;
		/// <summary>
		/// A plain string with no length or checksum check.
		/// </summary>
		private string _peridentifynumber= "" ;
		private string _pernation= "" ;
		private string _perpoliticalstatus= "" ;
		private string _perregister= "" ;
		private string _perregisternow= "" ;
		private string _permaritalstatus= "" ;
		private string _peruniversity= "" ;
		private string _perspecialty= "" ;
		private string _pereducation= "" ;
		private string _perduty= "" ;
		private string _perprofessional= "" ;
		private string _permobile= "" ;
		private string _pertel= "" ;
		private string _peremail= "" ;
		private string _perim= "" ;
		private string _percompany= "" ;
		private string _perdistrict= "" ;
		/// <summary>
		/// The Com-prefixed fields begin here. They sit alongside the Per fields on every instance,
		/// whatever CustomerType holds.
		/// </summary>
		private string _comentity= "" ;
		private string _comentityduty= "" ;
		private string _comentitytel= "" ;
		private string _comentityemail= "" ;
		private string _comregisterdate= "" ;
		/// <summary>
		/// Capital is text, so arithmetic or numeric sorting on it needs a conversion by the
		/// caller, as does _compersons below.
		/// </summary>
		private string _comregistercapital= "" ;
		private string _compersons= "" ;
		private string _comcontact= "" ;
		private string _comcontactduty= "" ;
		private string _comcontacttel= "" ;
		private string _comcontactemail= "" ;
		private string _comtel= "" ;
		private string _comfax= "" ;
		private string _comweb= "" ;
		private string _comtype= "";
		private string _combussinessscope = "";
		/// <summary>
		/// District, Address, Post and Brief carry no Per or Com prefix and sit outside both
		/// blocks; like the rest they default to empty.
		/// </summary>
		private string _district = "";
		private string _address = "";
		private string _post = "";
		private string _brief = ""; 
		public int CustomerID
		{
			set{ _customerid=value;}
			get{return _customerid;}
		}
		/// <summary>
		/// 编号
		/// </summary>
		public string CustomerNumber
		{
			set{ _customernumber=value;}
			get{return _customernumber;}
		}
		/// <summary>
		/// 帐号
		/// </summary>
		public string CustomerAccount
		{
			set{ _customeraccount=value;}
			get{return _customeraccount;}
		}
		/// <summary>
		/// 密码
		/// </summary>
		public string Password
		{
			set{ _password=value;}
			get{return _password;}
		}
		/// <summary>
		/// 姓名
		/// </summary>
		public string CustomerName
		{
			set{ _customername=value;}
			get{return _customername;}
		}
		/// <summary>
		/// 照片
		/// </summary>
		public string CustomerPhoto
		{
			set{ _customerphoto=value;}
			get{return _customerphoto;}
		}
		/// <summary>
		/// 个人、团体
		/// </summary>
		public string CustomerType
		{
			set{ _customertype=value;}
			get{return _customertype;}
		}
		/// <summary>
		/// 行政区划
		/// </summary>
		public string Organ
		{
			set{ _organ=value;}
			get{return _organ;}
		}
		/// <summary>
		/// 科技类型
		/// </summary>
		public string ScienceClass
		{
			set{ _scienceclass=value;}
			get{return _scienceclass;}
		}
		/// <summary>
		/// 行业类型
		/// </summary>
		public string TradeClass
		{
			set{ _tradeclass=value;}
			get{return _tradeclass;}
		}
		/// <summary>
		/// 所属用户组
		/// </summary>
		public string UserGroup
		{
			set{ _usergroup=value;}
			get{return _usergroup;}
		}
		/// <summary>
		/// 在线标记
		/// </summary>
		public int IfOnline
		{
			set{ _ifonline=value;}
			get{return _ifonline;}
		}
		/// <summary>
		/// 访问权标记
		/// </summary>
		public string AccessSign
		{
			set{ _accesssign=value;}
			get{return _accesssign;}
		}
		/// <summary>
		/// 最后登录时间
		/// </summary>
		public DateTime LoginDateTime
		{
			set{ _logindatetime=value;}
			get{return _logindatetime;}
		}
		/// <summary>
		/// 登陆次数
		/// </summary>
		public int LoginTimes
		{
			set{ _logintimes=value;}
			get{return _logintimes;}
		}
		/// <summary>
		/// 序号
		/// </summary>
		public int Sort
		{
			set{ _sort=value;}
			get{return _sort;}
		}
		/// <summary>
		/// 0:正常，1：未验证 ，2：注销
		/// </summary>
		public int State
		{
			set{ _state=value;}
			get{return _state;}
		}
		/// <summary>
		/// An undocumented int flag defaulting to 0. DmAdminUser's comment gives 1 as system user
		/// for a property of the same name, but nothing here ties this one to that meaning.
		/// </summary>
		public int SysSign
		{
			set{ _syssign=value;}
			get{return _syssign;}
		}
		public string AddUser
		{
			set{ _adduser=value;}
			get{return _adduser;}
		}
		public DateTime AddTime
		{
			set{ _addtime=value;}
			get{return _addtime;}
		}
		public string Remark
		{
			set{ _remark=value;}
			get{return _remark;}
		}
		/// <summary>
		/// 性别
		/// </summary>
		public string PerSex
		{
			set{ _persex=value;}
			get{return _persex;}
		}
		/// <summary>
		/// 出生日期
		/// </summary>
		public string PerBirthday
		{
			set{ _perbirthday=value;}
			get{return _perbirthday;}
		}
		/// <summary>
		/// 身份证号
		/// </summary>
		public string PerIdentifyNumber
		{
			set{ _peridentifynumber=value;}
			get{return _peridentifynumber;}
		}
		/// <summary>
		/// 民族
		/// </summary>
		public string PerNation
		{
			set{ _pernation=value;}
			get{return _pernation;}
		}
		/// <summary>
		/// 政治面貌
		/// </summary>
		public string PerPoliticalStatus
		{
			set{ _perpoliticalstatus=value;}
			get{return _perpoliticalstatus;}
		}
		/// <summary>
		/// 户籍所属
		/// </summary>
		public string PerRegister
		{
			set{ _perregister=value;}
			get{return _perregister;}
		}
		/// <summary>
		/// 户籍实际所在地
		/// </summary>
		public string PerRegisterNow
		{
			set{ _perregisternow=value;}
			get{return _perregisternow;}
		}
		/// <summary>
		/// 婚姻
		/// </summary>
		public string PerMaritalStatus
		{
			set{ _permaritalstatus=value;}
			get{return _permaritalstatus;}
		}
		/// <summary>
		/// 毕业院校
		/// </summary>
		public string PerUniversity
		{
			set{ _peruniversity=value;}
			get{return _peruniversity;}
		}
		/// <summary>
		/// 专业
		/// </summary>
		public string PerSpecialty
		{
			set{ _perspecialty=value;}
			get{return _perspecialty;}
		}
		/// <summary>
		/// 学历
		/// </summary>
		public string PerEducation
		{
			set{ _pereducation=value;}
			get{return _pereducation;}
		}
		/// <summary>
		/// PerDuty has no description of its own; like its neighbours it is a free-text string
		/// defaulting to empty.
		/// </summary>
		public string PerDuty
		{
			set{ _perduty=value;}
			get{return _perduty;}
		}
		/// <summary>
		/// 职称
		/// </summary>
		public string PerProfessional
		{
			set{ _perprofessional=value;}
			get{return _perprofessional;}
		}
		/// <summary>
		/// 手机
		/// </summary>
		public string PerMobile
		{
			set{ _permobile=value;}
			get{return _permobile;}
		}
		/// <summary>
		/// 固定电话
		/// </summary>
		public string PerTel
		{
			set{ _pertel=value;}
			get{return _pertel;}
		}
		/// <summary>
		/// 电子邮件
		/// </summary>
		public string PerEmail
		{
			set{ _peremail=value;}
			get{return _peremail;}
		}
		/// <summary>
		/// 即时消息
		/// </summary>
		public string PerIm
		{
			set{ _perim=value;}
			get{return _perim;}
		}
		/// <summary>
		/// 工作单位
		/// </summary>
		public string PerCompany
		{
			set{ _percompany=value;}
			get{return _percompany;}
		}
		/// <summary>
		/// 地区
		/// </summary>
		public string PerDistrict
		{
			set{ _perdistrict=value;}
			get{return _perdistrict;}
		}
		/// <summary>
		/// 法人代表
		/// </summary>
		public string ComEntity
		{
			set{ _comentity=value;}
			get{return _comentity;}
		}
		/// <summary>
		/// 法人代表职称
		/// </summary>
		public string ComEntityDuty
		{
			set{ _comentityduty=value;}
			get{return _comentityduty;}
		}
		/// <summary>
		/// 法人代表固定电话
		/// </summary>
		public string ComEntityTel
		{
			set{ _comentitytel=value;}
			get{return _comentitytel;}
		}
		/// <summary>
		/// 法人代表电子邮件
		/// </summary>
		public string ComEntityEmail
		{
			set{ _comentityemail=value;}
			get{return _comentityemail;}
		}
		/// <summary>
		/// 注册日期
		/// </summary>
		public string ComRegisterDate
		{
			set{ _comregisterdate=value;}
			get{return _comregisterdate;}
		}
		/// <summary>
		/// 注册资本
		/// </summary>
		public string ComRegisterCapital
		{
			set{ _comregistercapital=value;}
			get{return _comregistercapital;}
		}
		/// <summary>
		/// 人数
		/// </summary>
		public string ComPersons
		{
			set{ _compersons=value;}
			get{return _compersons;}
		}
		/// <summary>
		/// 联系人
		/// </summary>
		public string ComContact
		{
			set{ _comcontact=value;}
			get{return _comcontact;}
		}
		/// <summary>
		/// 联系人职称
		/// </summary>
		public string ComContactDuty
		{
			set{ _comcontactduty=value;}
			get{return _comcontactduty;}
		}
		/// <summary>
		/// 联系人固定电话
		/// </summary>
		public string ComContactTel
		{
			set{ _comcontacttel=value;}
			get{return _comcontacttel;}
		}
		/// <summary>
		/// 联系人电子邮件
		/// </summary>
		public string ComContactEmail
		{
			set{ _comcontactemail=value;}
			get{return _comcontactemail;}
		}
		/// <summary>
		/// 固定电话
		/// </summary>
		public string ComTel
		{
			set{ _comtel=value;}
			get{return _comtel;}
		}
		/// <summary>
		/// 传真
		/// </summary>
		public string ComFax
		{
			set{ _comfax=value;}
			get{return _comfax;}
		}
		/// <summary>
		/// 主页
		/// </summary>
		public string ComWeb
		{
			set{ _comweb=value;}
			get{return _comweb;}
		}
		/// <summary>
		/// 企业类型
		/// </summary>
		public string ComType
		{
			set{ _comtype=value;}
			get{return _comtype;}
		}
		/// <summary>
		/// 企业经营范围
		/// </summary>
		public string ComBussinessScope
		{
			set{ _combussinessscope=value;}
			get{return _combussinessscope;}
		}

        public string District
        {
            set { _district = value; }
            get { return _district; }
        }
        public string Address
        {
            set { _address = value; }
            get { return _address; }
        }
        public string Post
        {
            set { _post = value; }
            get { return _post; }
        }
        /// <summary>
        /// Free text of any length, empty by default like every other string here.
        /// </summary>
        public string Brief
        {
            set { _brief = value; }
            get { return _brief; }
        }
		#endregion Model
	}
}
