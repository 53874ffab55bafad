-- Branovo back office: seed data (T-SQL), run once after schema.sql on a new database.
-- Only the base dictionary the customer pages need and no code writes. The webmaster account,
-- system sections and rights are seeded by the application (BusInitSystemRule.InitSystemRuleInsert).
--
-- Dictionary layout (BusDicRule): a root has DicParentID 0, DicLayer 0 and a two-character code,
-- each child has its parent DicID as DicParentID, the parent layer + 1, and the parent code
-- plus two digits. Explicit IDs so that DicParentID can name the parent.
--   D1  会员类型  customer type: Customer/customerInput and customerModify fill txtCustomerType with
--                 BusDicRule.GetDicSelectByCode(..., "D1", ...), which lists every code that starts
--                 with D1 except D1 itself, customerItemShow shows the name (one layer).
--   D2  行政区划  region, two layers (province D2xx, city D2xxxx): picker for txtPerRegister and
--                 txtPerRegisterNow, Dictionary/dictionarySelect.aspx?DicCode=D2&DicLayers=2, names shown
--                 as "province>city" by GetNameListByCodeList(code, "single", "2", ">").
--   D3  行业类别  trade class, one layer: picker for txtTradeClass,
--                 Dictionary/dictionarySelect.aspx?DicCode=D3&DicLayers=1, several codes comma-separated.
-- Root codes must not start with "D1", or GetDicSelectByCode("D1") would list them as customer types.

set IDENTITY_INSERT tbDictionary on;

insert into tbDictionary(DicID,DicName,DicParentID,DicCode,DicType,DicLayer,DicGroup,DicSort,DicParameter,DefaultValue,AddUser,SysSign,Remark) values(1,'会员类型',0,'D1','',0,'0',0,'','0','webmaster',1,'');
insert into tbDictionary(DicID,DicName,DicParentID,DicCode,DicType,DicLayer,DicGroup,DicSort,DicParameter,DefaultValue,AddUser,SysSign,Remark) values(2,'个人',1,'D101','',1,'0',0,'','0','webmaster',1,'');
insert into tbDictionary(DicID,DicName,DicParentID,DicCode,DicType,DicLayer,DicGroup,DicSort,DicParameter,DefaultValue,AddUser,SysSign,Remark) values(3,'团体',1,'D102','',1,'0',0,'','0','webmaster',1,'');

insert into tbDictionary(DicID,DicName,DicParentID,DicCode,DicType,DicLayer,DicGroup,DicSort,DicParameter,DefaultValue,AddUser,SysSign,Remark) values(4,'行政区划',0,'D2','',0,'0',0,'','0','webmaster',1,'');
insert into tbDictionary(DicID,DicName,DicParentID,DicCode,DicType,DicLayer,DicGroup,DicSort,DicParameter,DefaultValue,AddUser,SysSign,Remark) values(5,'甘肃省',4,'D201','',1,'0',0,'','0','webmaster',0,'');
insert into tbDictionary(DicID,DicName,DicParentID,DicCode,DicType,DicLayer,DicGroup,DicSort,DicParameter,DefaultValue,AddUser,SysSign,Remark) values(6,'兰州市',5,'D20101','',2,'0',0,'','0','webmaster',0,'');

insert into tbDictionary(DicID,DicName,DicParentID,DicCode,DicType,DicLayer,DicGroup,DicSort,DicParameter,DefaultValue,AddUser,SysSign,Remark) values(7,'行业类别',0,'D3','',0,'0',0,'','0','webmaster',1,'');
insert into tbDictionary(DicID,DicName,DicParentID,DicCode,DicType,DicLayer,DicGroup,DicSort,DicParameter,DefaultValue,AddUser,SysSign,Remark) values(8,'信息技术',7,'D301','',1,'0',0,'','0','webmaster',0,'');
insert into tbDictionary(DicID,DicName,DicParentID,DicCode,DicType,DicLayer,DicGroup,DicSort,DicParameter,DefaultValue,AddUser,SysSign,Remark) values(9,'制造业',7,'D302','',1,'0',0,'','0','webmaster',0,'');

set IDENTITY_INSERT tbDictionary off;
