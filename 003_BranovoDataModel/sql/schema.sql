-- Branovo back office: database schema (T-SQL, SQL Server).
-- One CREATE TABLE for every table the code in 001_BranovoBusiness/src and 004_RenrorelUIManager/src
-- reads or writes. Column names follow the data-model classes (003_BranovoDataModel/src) and the SQL.
-- Run once on a new, empty database (the TDS stand-in in stubs/SqlServer runs it when it creates one);
-- data.sql holds the seed dictionary. The webmaster account, system sections and their rights are
-- seeded by the application itself (BusInitSystemRule.InitSystemRuleInsert) while tbAdminUser is empty.
-- Defaults cover the columns some insert leaves out but a later read, ORDER BY or comparison needs.

-- Back-office accounts: roles (GroupOrUser=0) and users (GroupOrUser=1) share this table.
-- State: 0 = disabled, any other value may log in (BusLoginRule); a group counts only when State=1.
-- GroupID: "0" = own rights, else a comma-separated list of role UserIDs (read with ToString()=="0").
-- UserID is int: BusAuthorization.IfAuthorizationUserDouble reads it through ExecuteScalarSql2Int's (Int32) cast.
create table tbAdminUser (
    UserID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    UserName nvarchar(50) NOT NULL,
    Password nvarchar(50) NULL,
    GroupOrUser int NOT NULL DEFAULT (0),
    GroupID nvarchar(500) NULL DEFAULT ('0'),
    TrueName nvarchar(50) NULL DEFAULT (''),
    OrganID int NULL DEFAULT (0),
    OrganName nvarchar(100) NULL DEFAULT (''),
    AddUser nvarchar(50) NULL DEFAULT (''),
    LoginDateTime datetime NULL DEFAULT (getdate()),
    LoginTimes int NOT NULL DEFAULT (0),
    Sort int NOT NULL DEFAULT (0),
    State int NOT NULL DEFAULT (0),
    SysSign int NOT NULL DEFAULT (0),
    AddTime datetime NULL DEFAULT (getdate()),
    Remark nvarchar(500) NULL DEFAULT ('')
);

-- Operation log written by BusEventLogRule; State 1 = locked (kept by delete/clear).
create table tbAdminLog (
    LogID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LogUserName nvarchar(50) NULL DEFAULT (''),
    LogUserHostAddress nvarchar(50) NULL DEFAULT (''),
    LogPage nvarchar(500) NULL DEFAULT (''),
    LogReferrerPage nvarchar(500) NULL DEFAULT (''),
    LogTitle nvarchar(100) NULL DEFAULT (''),
    LogInfo nvarchar(500) NULL DEFAULT (''),
    LogAddTime datetime NULL DEFAULT (getdate()),
    State int NOT NULL DEFAULT (0)
);

-- Rights of one role or user (UserID) on one section (ColumnID).
-- The Can* flags are bit: inserted as 1/0, copied into the session with ToString() ("True"/"False")
-- and read back with ComStringHelper.BoolParse, which accepts "true" as well as "1".
-- No code names a key column, so AuthorizationID is only the identity key.
create table tbAuthorization (
    AuthorizationID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    UserID int NOT NULL,
    ColumnID int NOT NULL,
    CanRead bit NOT NULL DEFAULT (0),
    CanWrite bit NOT NULL DEFAULT (0),
    CanModify bit NOT NULL DEFAULT (0),
    CanDelete bit NOT NULL DEFAULT (0),
    CanCheck bit NOT NULL DEFAULT (0),
    CanPrint bit NOT NULL DEFAULT (0),
    CanAdmin bit NOT NULL DEFAULT (0)
);

-- Section tree (navigation). ColumnType is int although DmColumn holds a string: SQL compares it with
-- the number 8 (ColumnType<>8 in BusAuthorization.GetSubColumnPower) and BusTreeRule reads it with
-- IntParse; BusColumnList.ColumnAdd and BusInitSystemRule leave it out, so it defaults to 0 (a NULL
-- would drop the section from ColumnType<>8). UserUrl and ColumnSort are left out by those inserts too.
create table tbColumn (
    ColumnID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ColumnName nvarchar(100) NULL DEFAULT (''),
    ColumnParentID int NOT NULL DEFAULT (0),
    ColumnCode nvarchar(50) NULL DEFAULT (''),
    ColumnType int NOT NULL DEFAULT (0),
    ColumnLayer int NOT NULL DEFAULT (0),
    ColumnGroup nvarchar(50) NULL DEFAULT (''),
    ColumnSort int NOT NULL DEFAULT (0),
    Process nvarchar(100) NULL DEFAULT (''),
    AdminUrl nvarchar(200) NULL DEFAULT (''),
    UserUrl nvarchar(200) NULL DEFAULT (''),
    SysSign int NOT NULL DEFAULT (0),
    AddTime datetime NULL DEFAULT (getdate()),
    Remark nvarchar(500) NULL DEFAULT ('')
);

-- Customers (members), main record. CustomerType holds a dictionary code under D1 (data.sql),
-- TradeClass a comma-separated list of trade codes. LoginDateTime and AddTime are read with
-- DateTime.Parse, so they must never be NULL. The list query selects tbCustomer.* beside
-- tbCustomerContent.District etc., so no column here may share a name with tbCustomerContent
-- (other than CustomerID), or the derived table gets a duplicate column.
create table tbCustomer (
    CustomerID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CustomerNumber nvarchar(50) NULL DEFAULT (''),
    CustomerAccount nvarchar(50) NULL DEFAULT (''),
    Password nvarchar(50) NULL DEFAULT (''),
    CustomerName nvarchar(100) NULL DEFAULT (''),
    CustomerPhoto nvarchar(200) NULL DEFAULT (''),
    CustomerType nvarchar(50) NULL DEFAULT (''),
    Organ nvarchar(200) NULL DEFAULT (''),
    ScienceClass nvarchar(500) NULL DEFAULT (''),
    TradeClass nvarchar(500) NULL DEFAULT (''),
    UserGroup nvarchar(200) NULL DEFAULT (''),
    IfOnline int NOT NULL DEFAULT (0),
    AccessSign nvarchar(100) NULL DEFAULT (''),
    LoginDateTime datetime NOT NULL DEFAULT (getdate()),
    LoginTimes int NOT NULL DEFAULT (0),
    Sort int NOT NULL DEFAULT (0),
    State int NOT NULL DEFAULT (0),
    SysSign int NOT NULL DEFAULT (0),
    AddUser nvarchar(50) NULL DEFAULT (''),
    AddTime datetime NOT NULL DEFAULT (getdate()),
    Remark nvarchar(500) NULL DEFAULT ('')
);

-- Customers, detail record: one row per customer, keyed by the CustomerID of tbCustomer
-- (inserted explicitly by BusCustomerRule.CustomerAdd after SCOPE_IDENTITY()).
-- PerRegister/PerRegisterNow hold region codes (root D2, data.sql); all Per*/Com* fields are text.
create table tbCustomerContent (
    CustomerID int NOT NULL PRIMARY KEY,
    PerSex nvarchar(10) NULL DEFAULT (''),
    PerBirthday nvarchar(50) NULL DEFAULT (''),
    PerIdentifyNumber nvarchar(50) NULL DEFAULT (''),
    PerNation nvarchar(50) NULL DEFAULT (''),
    PerPoliticalStatus nvarchar(50) NULL DEFAULT (''),
    PerRegister nvarchar(100) NULL DEFAULT (''),
    PerRegisterNow nvarchar(100) NULL DEFAULT (''),
    PerMaritalStatus nvarchar(50) NULL DEFAULT (''),
    PerUniversity nvarchar(100) NULL DEFAULT (''),
    PerSpecialty nvarchar(100) NULL DEFAULT (''),
    PerEducation nvarchar(50) NULL DEFAULT (''),
    PerDuty nvarchar(100) NULL DEFAULT (''),
    PerProfessional nvarchar(100) NULL DEFAULT (''),
    PerMobile nvarchar(50) NULL DEFAULT (''),
    PerTel nvarchar(50) NULL DEFAULT (''),
    PerEmail nvarchar(100) NULL DEFAULT (''),
    PerIm nvarchar(100) NULL DEFAULT (''),
    PerCompany nvarchar(200) NULL DEFAULT (''),
    PerDistrict nvarchar(100) NULL DEFAULT (''),
    ComEntity nvarchar(100) NULL DEFAULT (''),
    ComEntityDuty nvarchar(100) NULL DEFAULT (''),
    ComEntityTel nvarchar(50) NULL DEFAULT (''),
    ComEntityEmail nvarchar(100) NULL DEFAULT (''),
    ComRegisterDate nvarchar(50) NULL DEFAULT (''),
    ComRegisterCapital nvarchar(50) NULL DEFAULT (''),
    ComPersons nvarchar(50) NULL DEFAULT (''),
    ComContact nvarchar(100) NULL DEFAULT (''),
    ComContactDuty nvarchar(100) NULL DEFAULT (''),
    ComContactTel nvarchar(50) NULL DEFAULT (''),
    ComContactEmail nvarchar(100) NULL DEFAULT (''),
    ComTel nvarchar(50) NULL DEFAULT (''),
    ComFax nvarchar(50) NULL DEFAULT (''),
    ComWeb nvarchar(200) NULL DEFAULT (''),
    ComType nvarchar(100) NULL DEFAULT (''),
    ComBussinessScope nvarchar(max) NULL,
    District nvarchar(100) NULL DEFAULT (''),
    Address nvarchar(200) NULL DEFAULT (''),
    Post nvarchar(20) NULL DEFAULT (''),
    Brief nvarchar(max) NULL
);

-- Base dictionary tree (BusDicRule): DicParentID links to the parent's DicID (0 = root); a child's
-- DicCode is its parent's code plus two digits. DicGroup and DefaultValue default to "0" as in DmDictionary.
create table tbDictionary (
    DicID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    DicName nvarchar(100) NULL DEFAULT (''),
    DicParentID int NOT NULL DEFAULT (0),
    DicCode nvarchar(50) NULL DEFAULT (''),
    DicType nvarchar(50) NULL DEFAULT (''),
    DicLayer int NOT NULL DEFAULT (0),
    DicGroup nvarchar(50) NULL DEFAULT ('0'),
    DicSort int NOT NULL DEFAULT (0),
    DicParameter nvarchar(200) NULL DEFAULT (''),
    DefaultValue nvarchar(200) NULL DEFAULT ('0'),
    AddUser nvarchar(50) NULL DEFAULT (''),
    SysSign int NOT NULL DEFAULT (0),
    AddTime datetime NULL DEFAULT (getdate()),
    Remark nvarchar(500) NULL DEFAULT ('')
);

-- Articles (BusInfoRule, BusInfoUI); the body text lives in tbInfoContent. IsPictureNews, IsComment,
-- Commend are int flags (DmInfo holds int, read with IntParse). AddTime/PublishTime are read with
-- DateTime.Parse. Detail pages show only State=1.
create table tbInfo (
    InfoID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    InfoRndCode nvarchar(50) NULL DEFAULT (''),
    ColumnCode nvarchar(50) NULL DEFAULT (''),
    Title nvarchar(200) NULL DEFAULT (''),
    SubTitle nvarchar(200) NULL DEFAULT (''),
    TitleColor nvarchar(50) NULL DEFAULT (''),
    Keywords nvarchar(200) NULL DEFAULT (''),
    Summary nvarchar(1000) NULL DEFAULT (''),
    Source nvarchar(100) NULL DEFAULT (''),
    Author nvarchar(50) NULL DEFAULT (''),
    PictureName nvarchar(200) NULL DEFAULT (''),
    PictureSavePath nvarchar(500) NULL DEFAULT (''),
    IsPictureNews int NOT NULL DEFAULT (0),
    IsComment int NOT NULL DEFAULT (0),
    CharacterCode nvarchar(50) NULL DEFAULT ('0'),
    Commend int NOT NULL DEFAULT (0),
    Language nvarchar(10) NULL DEFAULT ('CN'),
    InfoSort int NOT NULL DEFAULT (0),
    Clicks int NOT NULL DEFAULT (0),
    RelationID nvarchar(200) NULL DEFAULT (''),
    RelationStr nvarchar(500) NULL DEFAULT (''),
    InputBy nvarchar(50) NULL DEFAULT (''),
    AddTime datetime NOT NULL DEFAULT (getdate()),
    ModifyBy nvarchar(50) NULL DEFAULT (''),
    CheckBy nvarchar(50) NULL DEFAULT (''),
    PublishTime datetime NOT NULL DEFAULT (getdate()),
    HtmlUrl nvarchar(200) NULL DEFAULT (''),
    IP nvarchar(50) NULL DEFAULT (''),
    State int NOT NULL DEFAULT (0),
    SysSign int NOT NULL DEFAULT (0)
);

-- Article body, one row per article, keyed by the InfoID of tbInfo (inserted explicitly by InfoAdd).
create table tbInfoContent (
    InfoID int NOT NULL PRIMARY KEY,
    InfoContent nvarchar(max) NULL
);

-- Downloads (BusDownRule): same fields as tbInfo. The SQL never names InfoContent here; the column
-- is kept because DmDownload carries the body text on the same record.
create table tbDownload (
    InfoID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    InfoRndCode nvarchar(50) NULL DEFAULT (''),
    ColumnCode nvarchar(50) NULL DEFAULT (''),
    Title nvarchar(200) NULL DEFAULT (''),
    SubTitle nvarchar(200) NULL DEFAULT (''),
    TitleColor nvarchar(50) NULL DEFAULT (''),
    Keywords nvarchar(200) NULL DEFAULT (''),
    Summary nvarchar(1000) NULL DEFAULT (''),
    Source nvarchar(100) NULL DEFAULT (''),
    Author nvarchar(50) NULL DEFAULT (''),
    PictureName nvarchar(200) NULL DEFAULT (''),
    PictureSavePath nvarchar(500) NULL DEFAULT (''),
    IsPictureNews int NOT NULL DEFAULT (0),
    IsComment int NOT NULL DEFAULT (0),
    CharacterCode nvarchar(50) NULL DEFAULT ('0'),
    Commend int NOT NULL DEFAULT (0),
    Language nvarchar(10) NULL DEFAULT ('CN'),
    InfoSort int NOT NULL DEFAULT (0),
    Clicks int NOT NULL DEFAULT (0),
    RelationID nvarchar(200) NULL DEFAULT (''),
    RelationStr nvarchar(500) NULL DEFAULT (''),
    InputBy nvarchar(50) NULL DEFAULT (''),
    AddTime datetime NOT NULL DEFAULT (getdate()),
    ModifyBy nvarchar(50) NULL DEFAULT (''),
    CheckBy nvarchar(50) NULL DEFAULT (''),
    PublishTime datetime NOT NULL DEFAULT (getdate()),
    HtmlUrl nvarchar(200) NULL DEFAULT (''),
    IP nvarchar(50) NULL DEFAULT (''),
    State int NOT NULL DEFAULT (0),
    SysSign int NOT NULL DEFAULT (0),
    InfoContent nvarchar(max) NULL
);

-- Community (mutual-help) types (BusCommunityTypeRule/UI): same fields as tbDictionary.
-- DicType is text read with IntParse; the UI tree shows only DicType 1, DmCommunityType's default.
create table tbCommunityType (
    DicID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    DicName nvarchar(100) NULL DEFAULT (''),
    DicParentID int NOT NULL DEFAULT (0),
    DicCode nvarchar(50) NULL DEFAULT (''),
    DicType nvarchar(50) NULL DEFAULT ('1'),
    DicLayer int NOT NULL DEFAULT (0),
    DicGroup nvarchar(50) NULL DEFAULT (''),
    DicSort int NOT NULL DEFAULT (0),
    DicParameter nvarchar(200) NULL DEFAULT (''),
    DefaultValue nvarchar(200) NULL DEFAULT (''),
    AddUser nvarchar(50) NULL DEFAULT (''),
    SysSign int NOT NULL DEFAULT (0),
    AddTime datetime NULL DEFAULT (getdate()),
    Remark nvarchar(500) NULL DEFAULT ('')
);

-- Organisations tree (BusOrganRule), laid out like the dictionary.
create table tbOrganization (
    OrganID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    OrganName nvarchar(100) NULL DEFAULT (''),
    OrganParentID int NOT NULL DEFAULT (0),
    OrganCode nvarchar(50) NULL DEFAULT (''),
    OrganType nvarchar(50) NULL DEFAULT (''),
    OrganLayer int NOT NULL DEFAULT (0),
    OrganGroup nvarchar(50) NULL DEFAULT (''),
    OrganSort int NOT NULL DEFAULT (0),
    OrganParameter nvarchar(200) NULL DEFAULT (''),
    DefaultValue nvarchar(200) NULL DEFAULT (''),
    AddUser nvarchar(50) NULL DEFAULT (''),
    SysSign int NOT NULL DEFAULT (0),
    AddTime datetime NULL DEFAULT (getdate()),
    Remark nvarchar(500) NULL DEFAULT ('')
);

-- IM accounts kept in step with customers by BusImRule (username = CustomerNumber, domainid 5).
-- No code names a key column (BusCustomerRule.GetImUserIDFieldByOtherField takes the field name
-- from its caller); userid is the identity key.
create table imeeting_users (
    userid int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    username nvarchar(50) NOT NULL,
    password nvarchar(50) NULL DEFAULT (''),
    nickname nvarchar(100) NULL DEFAULT (''),
    domainid int NOT NULL DEFAULT (0),
    mobile nvarchar(50) NULL DEFAULT (''),
    State int NOT NULL DEFAULT (0)
);
