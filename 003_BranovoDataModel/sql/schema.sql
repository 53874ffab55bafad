-- Branovo back office: database schema (T-SQL, SQL Server).
-- One CREATE TABLE for every table the code in 001_BranovoBusiness/src and 004_RenrorelUIManager/src
-- reads or writes. Column names follow the data-model classes (003_BranovoDataModel/src) and the SQL.
-- Run once on a new, empty database (the TDS stand-in in stubs/SqlServer runs it when it creates one),
-- data.sql holds the seed dictionary. The webmaster account, system sections and their rights are
-- seeded by the application itself (BusInitSystemRule.InitSystemRuleInsert) while tbAdminUser is empty.
-- Defaults cover the columns some insert leaves out but a later read, ORDER BY or comparison needs.

-- Back-office accounts: roles (GroupOrUser=0) and users (GroupOrUser=1) share this table.
-- State: 0 = disabled, any other value may log in (BusLoginRule), a group counts only when State=1.
-- GroupID: "0" = own rights, else a comma-separated list of role UserIDs (read with ToString()=="0").
-- UserID is int: BusAuthorization.IfAuthorizationUserDouble reads it through the ExecuteScalarSql2Int (Int32) cast.
create table tbAdminUser (
    UserID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    UserName nvarchar(50) NOT NULL,
    Password nvarchar(50),
    GroupOrUser int NOT NULL DEFAULT (0),
    GroupID nvarchar(500) DEFAULT ('0'),
    TrueName nvarchar(50) DEFAULT (''),
    OrganID int DEFAULT (0),
    OrganName nvarchar(100) DEFAULT (''),
    AddUser nvarchar(50) DEFAULT (''),
    LoginDateTime datetime DEFAULT (getdate()),
    LoginTimes int NOT NULL DEFAULT (0),
    Sort int NOT NULL DEFAULT (0),
    State int NOT NULL DEFAULT (0),
    SysSign int NOT NULL DEFAULT (0),
    AddTime datetime DEFAULT (getdate()),
    Remark nvarchar(500) DEFAULT ('')
);

-- Operation log written by BusEventLogRule, State 1 = locked (kept by delete/clear).
create table tbAdminLog (
    LogID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LogUserName nvarchar(50) DEFAULT (''),
    LogUserHostAddress nvarchar(50) DEFAULT (''),
    LogPage nvarchar(500) DEFAULT (''),
    LogReferrerPage nvarchar(500) DEFAULT (''),
    LogTitle nvarchar(100) DEFAULT (''),
    LogInfo nvarchar(500) DEFAULT (''),
    LogAddTime datetime DEFAULT (getdate()),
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
-- IntParse. BusColumnList.ColumnAdd and BusInitSystemRule leave it out, so it defaults to 0 (a NULL
-- would drop the section from ColumnType<>8). UserUrl and ColumnSort are left out by those inserts too.
create table tbColumn (
    ColumnID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ColumnName nvarchar(100) DEFAULT (''),
    ColumnParentID int NOT NULL DEFAULT (0),
    ColumnCode nvarchar(50) DEFAULT (''),
    ColumnType int NOT NULL DEFAULT (0),
    ColumnLayer int NOT NULL DEFAULT (0),
    ColumnGroup nvarchar(50) DEFAULT (''),
    ColumnSort int NOT NULL DEFAULT (0),
    Process nvarchar(100) DEFAULT (''),
    AdminUrl nvarchar(200) DEFAULT (''),
    UserUrl nvarchar(200) DEFAULT (''),
    SysSign int NOT NULL DEFAULT (0),
    AddTime datetime DEFAULT (getdate()),
    Remark nvarchar(500) DEFAULT ('')
);

-- Customers (members), main record. CustomerType holds a dictionary code under D1 (data.sql),
-- TradeClass a comma-separated list of trade codes. LoginDateTime and AddTime are read with
-- DateTime.Parse, so they must never be NULL. The list query selects tbCustomer.* beside
-- tbCustomerContent.District etc., so no column here may share a name with tbCustomerContent
-- (other than CustomerID), or the derived table gets a duplicate column.
create table tbCustomer (
    CustomerID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CustomerNumber nvarchar(50) DEFAULT (''),
    CustomerAccount nvarchar(50) DEFAULT (''),
    Password nvarchar(50) DEFAULT (''),
    CustomerName nvarchar(100) DEFAULT (''),
    CustomerPhoto nvarchar(200) DEFAULT (''),
    CustomerType nvarchar(50) DEFAULT (''),
    Organ nvarchar(200) DEFAULT (''),
    ScienceClass nvarchar(500) DEFAULT (''),
    TradeClass nvarchar(500) DEFAULT (''),
    UserGroup nvarchar(200) DEFAULT (''),
    IfOnline int NOT NULL DEFAULT (0),
    AccessSign nvarchar(100) DEFAULT (''),
    LoginDateTime datetime NOT NULL DEFAULT (getdate()),
    LoginTimes int NOT NULL DEFAULT (0),
    Sort int NOT NULL DEFAULT (0),
    State int NOT NULL DEFAULT (0),
    SysSign int NOT NULL DEFAULT (0),
    AddUser nvarchar(50) DEFAULT (''),
    AddTime datetime NOT NULL DEFAULT (getdate()),
    Remark nvarchar(500) DEFAULT ('')
);

-- Customers, detail record: one row per customer, keyed by the CustomerID of tbCustomer
-- (inserted explicitly by BusCustomerRule.CustomerAdd after SCOPE_IDENTITY()).
-- PerRegister/PerRegisterNow hold region codes (root D2, data.sql), all Per*/Com* fields are text.
create table tbCustomerContent (
    CustomerID int NOT NULL PRIMARY KEY,
    PerSex nvarchar(10) DEFAULT (''),
    PerBirthday nvarchar(50) DEFAULT (''),
    PerIdentifyNumber nvarchar(50) DEFAULT (''),
    PerNation nvarchar(50) DEFAULT (''),
    PerPoliticalStatus nvarchar(50) DEFAULT (''),
    PerRegister nvarchar(100) DEFAULT (''),
    PerRegisterNow nvarchar(100) DEFAULT (''),
    PerMaritalStatus nvarchar(50) DEFAULT (''),
    PerUniversity nvarchar(100) DEFAULT (''),
    PerSpecialty nvarchar(100) DEFAULT (''),
    PerEducation nvarchar(50) DEFAULT (''),
    PerDuty nvarchar(100) DEFAULT (''),
    PerProfessional nvarchar(100) DEFAULT (''),
    PerMobile nvarchar(50) DEFAULT (''),
    PerTel nvarchar(50) DEFAULT (''),
    PerEmail nvarchar(100) DEFAULT (''),
    PerIm nvarchar(100) DEFAULT (''),
    PerCompany nvarchar(200) DEFAULT (''),
    PerDistrict nvarchar(100) DEFAULT (''),
    ComEntity nvarchar(100) DEFAULT (''),
    ComEntityDuty nvarchar(100) DEFAULT (''),
    ComEntityTel nvarchar(50) DEFAULT (''),
    ComEntityEmail nvarchar(100) DEFAULT (''),
    ComRegisterDate nvarchar(50) DEFAULT (''),
    ComRegisterCapital nvarchar(50) DEFAULT (''),
    ComPersons nvarchar(50) DEFAULT (''),
    ComContact nvarchar(100) DEFAULT (''),
    ComContactDuty nvarchar(100) DEFAULT (''),
    ComContactTel nvarchar(50) DEFAULT (''),
    ComContactEmail nvarchar(100) DEFAULT (''),
    ComTel nvarchar(50) DEFAULT (''),
    ComFax nvarchar(50) DEFAULT (''),
    ComWeb nvarchar(200) DEFAULT (''),
    ComType nvarchar(100) DEFAULT (''),
    ComBussinessScope nvarchar(max),
    District nvarchar(100) DEFAULT (''),
    Address nvarchar(200) DEFAULT (''),
    Post nvarchar(20) DEFAULT (''),
    Brief nvarchar(max)
);

-- Base dictionary tree (BusDicRule): DicParentID links to the parent DicID (0 = root), a child
-- DicCode is the parent code plus two digits. DicGroup and DefaultValue default to "0" as in DmDictionary.
create table tbDictionary (
    DicID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    DicName nvarchar(100) DEFAULT (''),
    DicParentID int NOT NULL DEFAULT (0),
    DicCode nvarchar(50) DEFAULT (''),
    DicType nvarchar(50) DEFAULT (''),
    DicLayer int NOT NULL DEFAULT (0),
    DicGroup nvarchar(50) DEFAULT ('0'),
    DicSort int NOT NULL DEFAULT (0),
    DicParameter nvarchar(200) DEFAULT (''),
    DefaultValue nvarchar(200) DEFAULT ('0'),
    AddUser nvarchar(50) DEFAULT (''),
    SysSign int NOT NULL DEFAULT (0),
    AddTime datetime DEFAULT (getdate()),
    Remark nvarchar(500) DEFAULT ('')
);

-- Articles (BusInfoRule, BusInfoUI), the body text lives in tbInfoContent. IsPictureNews, IsComment,
-- Commend are int flags (DmInfo holds int, read with IntParse). AddTime/PublishTime are read with
-- DateTime.Parse. Detail pages show only State=1.
create table tbInfo (
    InfoID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    InfoRndCode nvarchar(50) DEFAULT (''),
    ColumnCode nvarchar(50) DEFAULT (''),
    Title nvarchar(200) DEFAULT (''),
    SubTitle nvarchar(200) DEFAULT (''),
    TitleColor nvarchar(50) DEFAULT (''),
    Keywords nvarchar(200) DEFAULT (''),
    Summary nvarchar(1000) DEFAULT (''),
    Source nvarchar(100) DEFAULT (''),
    Author nvarchar(50) DEFAULT (''),
    PictureName nvarchar(200) DEFAULT (''),
    PictureSavePath nvarchar(500) DEFAULT (''),
    IsPictureNews int NOT NULL DEFAULT (0),
    IsComment int NOT NULL DEFAULT (0),
    CharacterCode nvarchar(50) DEFAULT ('0'),
    Commend int NOT NULL DEFAULT (0),
    Language nvarchar(10) DEFAULT ('CN'),
    InfoSort int NOT NULL DEFAULT (0),
    Clicks int NOT NULL DEFAULT (0),
    RelationID nvarchar(200) DEFAULT (''),
    RelationStr nvarchar(500) DEFAULT (''),
    InputBy nvarchar(50) DEFAULT (''),
    AddTime datetime NOT NULL DEFAULT (getdate()),
    ModifyBy nvarchar(50) DEFAULT (''),
    CheckBy nvarchar(50) DEFAULT (''),
    PublishTime datetime NOT NULL DEFAULT (getdate()),
    HtmlUrl nvarchar(200) DEFAULT (''),
    IP nvarchar(50) DEFAULT (''),
    State int NOT NULL DEFAULT (0),
    SysSign int NOT NULL DEFAULT (0)
);

-- Article body, one row per article, keyed by the InfoID of tbInfo (inserted explicitly by InfoAdd).
create table tbInfoContent (
    InfoID int NOT NULL PRIMARY KEY,
    InfoContent nvarchar(max)
);

-- Downloads (BusDownRule): same fields as tbInfo. The SQL never names InfoContent here, the column
-- is kept because DmDownload carries the body text on the same record.
create table tbDownload (
    InfoID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    InfoRndCode nvarchar(50) DEFAULT (''),
    ColumnCode nvarchar(50) DEFAULT (''),
    Title nvarchar(200) DEFAULT (''),
    SubTitle nvarchar(200) DEFAULT (''),
    TitleColor nvarchar(50) DEFAULT (''),
    Keywords nvarchar(200) DEFAULT (''),
    Summary nvarchar(1000) DEFAULT (''),
    Source nvarchar(100) DEFAULT (''),
    Author nvarchar(50) DEFAULT (''),
    PictureName nvarchar(200) DEFAULT (''),
    PictureSavePath nvarchar(500) DEFAULT (''),
    IsPictureNews int NOT NULL DEFAULT (0),
    IsComment int NOT NULL DEFAULT (0),
    CharacterCode nvarchar(50) DEFAULT ('0'),
    Commend int NOT NULL DEFAULT (0),
    Language nvarchar(10) DEFAULT ('CN'),
    InfoSort int NOT NULL DEFAULT (0),
    Clicks int NOT NULL DEFAULT (0),
    RelationID nvarchar(200) DEFAULT (''),
    RelationStr nvarchar(500) DEFAULT (''),
    InputBy nvarchar(50) DEFAULT (''),
    AddTime datetime NOT NULL DEFAULT (getdate()),
    ModifyBy nvarchar(50) DEFAULT (''),
    CheckBy nvarchar(50) DEFAULT (''),
    PublishTime datetime NOT NULL DEFAULT (getdate()),
    HtmlUrl nvarchar(200) DEFAULT (''),
    IP nvarchar(50) DEFAULT (''),
    State int NOT NULL DEFAULT (0),
    SysSign int NOT NULL DEFAULT (0),
    InfoContent nvarchar(max)
);

-- Community (mutual-help) types (BusCommunityTypeRule/UI): same fields as tbDictionary.
-- DicType is text read with IntParse, the UI tree shows only DicType 1, the DmCommunityType default.
create table tbCommunityType (
    DicID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    DicName nvarchar(100) DEFAULT (''),
    DicParentID int NOT NULL DEFAULT (0),
    DicCode nvarchar(50) DEFAULT (''),
    DicType nvarchar(50) DEFAULT ('1'),
    DicLayer int NOT NULL DEFAULT (0),
    DicGroup nvarchar(50) DEFAULT (''),
    DicSort int NOT NULL DEFAULT (0),
    DicParameter nvarchar(200) DEFAULT (''),
    DefaultValue nvarchar(200) DEFAULT (''),
    AddUser nvarchar(50) DEFAULT (''),
    SysSign int NOT NULL DEFAULT (0),
    AddTime datetime DEFAULT (getdate()),
    Remark nvarchar(500) DEFAULT ('')
);

-- Organisations tree (BusOrganRule), laid out like the dictionary.
create table tbOrganization (
    OrganID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    OrganName nvarchar(100) DEFAULT (''),
    OrganParentID int NOT NULL DEFAULT (0),
    OrganCode nvarchar(50) DEFAULT (''),
    OrganType nvarchar(50) DEFAULT (''),
    OrganLayer int NOT NULL DEFAULT (0),
    OrganGroup nvarchar(50) DEFAULT (''),
    OrganSort int NOT NULL DEFAULT (0),
    OrganParameter nvarchar(200) DEFAULT (''),
    DefaultValue nvarchar(200) DEFAULT (''),
    AddUser nvarchar(50) DEFAULT (''),
    SysSign int NOT NULL DEFAULT (0),
    AddTime datetime DEFAULT (getdate()),
    Remark nvarchar(500) DEFAULT ('')
);

-- IM accounts kept in step with customers by BusImRule (username = CustomerNumber, domainid 5).
-- No code names a key column (BusCustomerRule.GetImUserIDFieldByOtherField takes the field name
-- from its caller), userid is the identity key.
create table imeeting_users (
    userid int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    username nvarchar(50) NOT NULL,
    password nvarchar(50) DEFAULT (''),
    nickname nvarchar(100) DEFAULT (''),
    domainid int NOT NULL DEFAULT (0),
    mobile nvarchar(50) DEFAULT (''),
    State int NOT NULL DEFAULT (0)
);
