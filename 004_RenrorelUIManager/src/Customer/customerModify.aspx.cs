/*
 * An ASP.NET Web Forms code-behind page that shows one customer record in an edit form and saves
 * the edited values. On every request Page_Load checks the session, reads the column and customer
 * parameters from the query string, builds the navigator text and fills the customer-type
 * drop-down. On the first, non-postback load, CustomerDisplay reads the record through
 * BusCustomerRule and copies it into the form controls, keeping dictionary codes in hidden inputs
 * and their names in visible ones. When the query string carries type=modify, a rights check runs
 * and then CustomerModify rebuilds a DmCustomer from the request values, saves it, writes only the
 * numeric result to the response and ends it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Branovo.Common;
using Branovo.DataModel;
using Branovo.Business.Customer;
using Branovo.Business.Column;
using Branovo.Business.Dictionary;

namespace Renrorel.UI.Manager.Customer
{
    /// <summary>
    /// CustomerModify 的摘要说明
    /// </summary>
    public class customerModify : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        /// <summary>
        /// 页面导航
        /// </summary>
        protected System.Web.UI.WebControls.Label lblNavigator;
        /// <summary>
        /// Set from the ColumnID query parameter on each load; passed with "m" to
        /// OperatorRight.IsCodeRight before a save.
        /// </summary>
        protected int nColumnID = 0;
        /// <summary>
        /// Column code from the query string; it drives the navigator text and seeds the hidden
        /// txtColumnCode on first load.
        /// </summary>
        protected string nColumnCode = "";
        /// <summary>
        /// Customer type from the query string, passed to the dictionary drop-down builder on each
        /// request.
        /// </summary>
        protected string nCustomerType = "";
        protected int nCurrentPage = 1;
        protected int nRowNumPerPage = 0;
        protected int nInitRowNumPerPage = 15;
        protected string nCurrentUrl = "";
        protected int nIndex = 0;
        protected string nCurrentRequestUrl = "#";
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtOrganClass;
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtDistrict;
        /// <summary>
        /// Carries the customer ID from CustomerDisplay to CustomerModify, which reads it back by
        /// the form key txtCustomerID to pick the record to update.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtCustomerID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtColumnCode;//栏目编码
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtState;
        protected System.Web.UI.HtmlControls.HtmlInputText txtCustomerNumber;
        protected System.Web.UI.HtmlControls.HtmlInputText txtCustomerName;
        protected System.Web.UI.HtmlControls.HtmlSelect txtCustomerType;
        protected System.Web.UI.HtmlControls.HtmlInputText txtCustomerAccount;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPassword;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerEmail;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerTel;
        protected System.Web.UI.HtmlControls.HtmlInputText txtCustomerPhoto;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton txtPerSex1;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton txtPerSex2;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton txtPerSex3;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerNation;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerPoliticalStatus;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerIdentifyNumber;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerBirthday;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerMaritalStatus;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerRegisterName;
        /// <summary>
        /// Holds the stored register code list that CustomerModify saves; the text box above it
        /// only shows the names derived from these codes.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtPerRegister;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerRegisterNowName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtPerRegisterNow;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerIm;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerMobile;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerCompany;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerDuty;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerUniversity;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerSpecialty;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerEducation;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComType;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComRegisterDate;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComRegisterCapital;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComEntity;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComEntityDuty;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComEntityTel;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComEntityEmail;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComContact;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComContactDuty;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComContactTel;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComContactEmail;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComTel;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComFax;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComWeb;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComPersons;
        protected System.Web.UI.HtmlControls.HtmlInputText txtComBussinessScope;
        protected System.Web.UI.HtmlControls.HtmlInputText txtTradeClassName;
        /// <summary>
        /// Trade class codes that are posted back and saved; txtTradeClassName only displays their
        /// names and is never read on save.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtTradeClass;
        protected System.Web.UI.HtmlControls.HtmlInputText txtAddress;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPost;
        protected System.Web.UI.HtmlControls.HtmlTextArea txtBrief;
        protected System.Web.UI.HtmlControls.HtmlInputText txtScienceClass;
        protected System.Web.UI.HtmlControls.HtmlInputText txtPerProfessional;



        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Runs before any parameter is read or any data is touched, so the later steps only
            // execute once this call has returned.
            Renrorel.UI.Manager.CommonClass.SessionEntity.ValidSession();
            //读取参数
            nColumnID = ComStringHelper.QueryIntParse("ColumnID"); 
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");
            nCustomerType = ComStringHelper.QueryStringParse("CustomerType");
            // Kept local because only the first-load display uses it; a save takes the ID from the
            // posted hidden field instead.
            int nCustomerID = ComStringHelper.QueryIntParse("CustomerID");
            // Rebuilt on every request, postbacks included, since the label text is set from code
            // each time.
            lblNavigator.Text = BusColumnRule.GetParentColumnNameListByCode(nColumnCode);
            if (!IsPostBack)
            {
                // Set only on the first load; on a postback the hidden input keeps the value the
                // browser posted.
                txtColumnCode.Value = nColumnCode;
            }
            // Runs on every request and before CustomerDisplay, so the drop-down already holds its
            // items when CustomerDisplay looks up the stored type with FindByValue.
            BusDicRule.GetDicSelectByCode(txtCustomerType, "D1", nCustomerType);
            if (!IsPostBack)
                CustomerDisplay(nCustomerID);
            string type;
            // QueryString returns null for a missing key, so this check keeps ToString from being
            // called on null; a missing key leaves type empty and no save happens.
            if (Request.QueryString["type"] == null)
            {
                type = "";
            }
            else
            {
                // The value is passed through GetSafeString before it is compared with "modify".
                type = ComStringHelper.GetSafeString(Request.QueryString["type"].ToString());
            }

            //查看类型
            if (type == "modify")
            {
                // Called before CustomerModify so the check always comes before the update; a save
                // requires ColumnID in the query string as well as type=modify.
                Renrorel.UI.Manager.CommonClass.OperatorRight.IsCodeRight(nColumnID, "m");
                // If this request is also a first load, CustomerDisplay has already run above, and
                // CustomerModify then ends the response before the filled form is rendered.
                CustomerModify();
            }
        }
        /// <summary>
        /// 显示客户信息
        /// </summary>
        /// <param name="nCustomerID"></param>
        private void CustomerDisplay(int nCustomerID)
        {
            // Only CustomerID is set on the query object; GetCustomerItem returns the populated
            // record that replaces it.
            DmCustomer doCustomer = new DmCustomer();
            doCustomer.CustomerID = nCustomerID;
            doCustomer = BusCustomerRule.GetCustomerItem(doCustomer);

            // Every property below is read with ToString, so the returned object and each of its
            // string properties must be non-null here.
            txtCustomerID.Value = doCustomer.CustomerID.ToString();
            txtCustomerNumber.Value = doCustomer.CustomerNumber.ToString();
            txtCustomerAccount.Value = doCustomer.CustomerAccount.ToString();
            txtCustomerName.Value = doCustomer.CustomerName.ToString();
            txtCustomerPhoto.Value = doCustomer.CustomerPhoto.ToString();
            txtState.Value = doCustomer.State.ToString();
            // FindByValue returns null when no item carries the stored type value, so the null
            // check below leaves the selection as the drop-down builder set it.
            ListItem nTypeItem = txtCustomerType.Items.FindByValue(doCustomer.CustomerType.ToString());
            if (nTypeItem != null) nTypeItem.Selected = true; //类别已不在字典中时不选
            txtOrganClass.Value = doCustomer.Organ.ToString();
            txtScienceClass.Value = doCustomer.ScienceClass;
           
            //行业类别
            txtTradeClass.Value = doCustomer.TradeClass.ToString();
            // The codes and their display names are kept apart: the hidden field posts the raw
            // codes back, and the visible box gets the names looked up from them.
            txtTradeClassName.Value = BusDicRule.GetNameListByCodeList(doCustomer.TradeClass, "multi", "1", "");
            
            //个人信息
            string nPerSex = doCustomer.PerSex.ToString();
            // Each radio is checked when its own Value matches the stored sex according to
            // CompareString; if none matches, no radio is checked by this code. On save the choice
            // is read under the form key txtPerSex rather than these control IDs.
            if (ComStringHelper.CompareString(txtPerSex1.Value, nPerSex))
                txtPerSex1.Checked = true;
            if (ComStringHelper.CompareString(txtPerSex2.Value, nPerSex))
                txtPerSex2.Checked = true;
            if (ComStringHelper.CompareString(txtPerSex3.Value, nPerSex))
                txtPerSex3.Checked = true;
            txtPerBirthday.Value = doCustomer.PerBirthday.ToString();
            txtPerIdentifyNumber.Value = doCustomer.PerIdentifyNumber.ToString();
            //民族
            txtPerNation.Value = doCustomer.PerNation.ToString();
            txtPerPoliticalStatus.Value = doCustomer.PerPoliticalStatus.ToString();
            txtPerRegister.Value = doCustomer.PerRegister.ToString();
            //户籍
            txtPerRegisterName.Value = BusDicRule.GetNameListByCodeList(doCustomer.PerRegister, "single", "2", ">");
            txtPerRegisterNow.Value = doCustomer.PerRegisterNow.ToString();
            // The current register follows the same pattern, with its codes in txtPerRegisterNow
            // and the names here for display.
            txtPerRegisterNowName.Value = BusDicRule.GetNameListByCodeList(doCustomer.PerRegisterNow, "single", "2", ">");
            
            txtPerMaritalStatus.Value = doCustomer.PerMaritalStatus.ToString();
            txtPerUniversity.Value = doCustomer.PerUniversity.ToString();
            txtPerSpecialty.Value = doCustomer.PerSpecialty.ToString();
            txtPerEducation.Value = doCustomer.PerEducation.ToString();
            txtPerDuty.Value = doCustomer.PerDuty.ToString();
            txtPerProfessional.Value = doCustomer.PerProfessional;
            txtPerMobile.Value = doCustomer.PerMobile.ToString();
            txtPerTel.Value = doCustomer.PerTel.ToString();
            txtPerEmail.Value = doCustomer.PerEmail.ToString();
            txtPerIm.Value = doCustomer.PerIm.ToString();
            txtPerCompany.Value = doCustomer.PerCompany.ToString();
            //公司信息
            txtComEntity.Value = doCustomer.ComEntity.ToString();
            txtComEntityDuty.Value = doCustomer.ComEntityDuty.ToString();
            txtComEntityTel.Value = doCustomer.ComEntityTel.ToString();
            txtComEntityEmail.Value = doCustomer.ComEntityEmail.ToString();
            txtComRegisterDate.Value = doCustomer.ComRegisterDate.ToString();
            txtComRegisterCapital.Value = doCustomer.ComRegisterCapital.ToString();
            txtComPersons.Value = doCustomer.ComPersons.ToString();
            txtComContact.Value = doCustomer.ComContact.ToString();
            txtComContactDuty.Value = doCustomer.ComContactDuty.ToString();
            txtComContactTel.Value = doCustomer.ComContactTel.ToString();
            txtComContactEmail.Value = doCustomer.ComContactEmail.ToString();
            txtComTel.Value = doCustomer.ComTel.ToString();
            txtComFax.Value = doCustomer.ComFax.ToString();
            txtComWeb.Value = doCustomer.ComWeb.ToString();
            txtComType.Value = doCustomer.ComType.ToString();
            txtComBussinessScope.Value = doCustomer.ComBussinessScope.ToString();
            //区域
            txtDistrict.Value = doCustomer.District.ToString();
            txtAddress.Value = doCustomer.Address.ToString();
            txtPost.Value = doCustomer.Post.ToString();
            txtBrief.Value = doCustomer.Brief.ToString();
        }
        /// <summary>
        /// 客户信息修改
        /// </summary>
        private void CustomerModify()
        {
            // Starts at 0, which is also the value written when the update throws, so a client
            // cannot tell a failure from a 0 result returned by the business layer.
            int nResult = 0;
            DmCustomer doCustomer = new DmCustomer();
            // Request[...] searches the query string, form, cookies and server variables in turn,
            // so each value is looked up by key name and not through the server controls.
            doCustomer.CustomerID = ComStringHelper.IntParse(Request["txtCustomerID"]);
            doCustomer.CustomerNumber = ComStringHelper.StringParse(Request["txtCustomerNumber"]);
            doCustomer.CustomerAccount = ComStringHelper.StringParse(Request["txtCustomerAccount"]);
            // Length is read directly, so StringParse must return a non-null string. An empty
            // account falls back to the customer number: a number of "C001" with a blank account
            // saves the account as "C001".
            if (doCustomer.CustomerAccount.Length <= 0)
                //账号默认填充为CusomerNumber
                doCustomer.CustomerAccount = doCustomer.CustomerNumber;
            // CustomerDisplay never fills txtPassword, so the page opens with this field blank and
            // a blank value is passed on unless the user types one.
            doCustomer.Password = ComStringHelper.StringParse(Request["txtPassword"]);
            doCustomer.CustomerName = ComStringHelper.StringParse(Request["txtCustomerName"]);
            doCustomer.CustomerPhoto = ComStringHelper.StringParse(Request["txtCustomerPhoto"]);
            doCustomer.CustomerType = ComStringHelper.StringParse(Request["txtCustomerType"]);
            doCustomer.Organ = ComStringHelper.StringParse(Request["txtOrganClass"]);
            doCustomer.ScienceClass = ComStringHelper.StringParse(Request["txtScienceClass"]);
            doCustomer.TradeClass = ComStringHelper.StringParse(Request["txtTradeClass"]);
            doCustomer.UserGroup = ComStringHelper.StringParse(Request["txtUserGroup"]);
            doCustomer.AccessSign = ComStringHelper.StringParse(Request["txtAccessSign"]);
            // Parsed from the hidden txtState input that CustomerDisplay filled from the stored
            // record.
            doCustomer.State = ComStringHelper.IntParse(Request["txtState"]);
            // The adding user comes from the server session key UserNameSession, not from the
            // posted form.
            doCustomer.AddUser = ComStringHelper.StringParse(Session["UserNameSession"]);
            doCustomer.Remark = ComStringHelper.StringParse(Request["txtRemark"]);

            // Read from the shared key txtPerSex, which the three sex radios post under, not from
            // txtPerSex1 to txtPerSex3.
            doCustomer.PerSex = ComStringHelper.StringParse(Request["txtPerSex"]);
            doCustomer.PerBirthday = ComStringHelper.StringParse(Request["txtPerBirthday"]);
            doCustomer.PerIdentifyNumber = ComStringHelper.StringParse(Request["txtPerIdentifyNumber"]);
            doCustomer.PerNation = ComStringHelper.StringParse(Request["txtPerNation"]);
            doCustomer.PerPoliticalStatus = ComStringHelper.StringParse(Request["txtPerPoliticalStatus"]);
            doCustomer.PerRegister = ComStringHelper.StringParse(Request["txtPerRegister"]);
            doCustomer.PerRegisterNow = ComStringHelper.StringParse(Request["txtPerRegisterNow"]);
            doCustomer.PerMaritalStatus = ComStringHelper.StringParse(Request["txtPerMaritalStatus"]);
            doCustomer.PerUniversity = ComStringHelper.StringParse(Request["txtPerUniversity"]);
            doCustomer.PerSpecialty = ComStringHelper.StringParse(Request["txtPerSpecialty"]);
            doCustomer.PerEducation = ComStringHelper.StringParse(Request["txtPerEducation"]);
            doCustomer.PerDuty = ComStringHelper.StringParse(Request["txtPerDuty"]);
            doCustomer.PerProfessional = ComStringHelper.StringParse(Request["txtPerProfessional"]);
            doCustomer.PerMobile = ComStringHelper.StringParse(Request["txtPerMobile"]);
            doCustomer.PerTel = ComStringHelper.StringParse(Request["txtPerTel"]);
            doCustomer.PerEmail = ComStringHelper.StringParse(Request["txtPerEmail"]);
            doCustomer.PerIm = ComStringHelper.StringParse(Request["txtPerIm"]);
            doCustomer.PerCompany = ComStringHelper.StringParse(Request["txtPerCompany"]);
            doCustomer.ComEntity = ComStringHelper.StringParse(Request["txtComEntity"]);
            doCustomer.ComEntityDuty = ComStringHelper.StringParse(Request["txtComEntityDuty"]);
            doCustomer.ComEntityTel = ComStringHelper.StringParse(Request["txtComEntityTel"]);
            doCustomer.ComEntityEmail = ComStringHelper.StringParse(Request["txtComEntityEmail"]);
            doCustomer.ComRegisterDate = ComStringHelper.StringParse(Request["txtComRegisterDate"]);
            doCustomer.ComRegisterCapital = ComStringHelper.StringParse(Request["txtComRegisterCapital"]);
            doCustomer.ComPersons = ComStringHelper.StringParse(Request["txtComPersons"]);
            doCustomer.ComContact = ComStringHelper.StringParse(Request["txtComContact"]);
            doCustomer.ComContactDuty = ComStringHelper.StringParse(Request["txtComContactDuty"]);
            doCustomer.ComContactTel = ComStringHelper.StringParse(Request["txtComContactTel"]);
            doCustomer.ComContactEmail = ComStringHelper.StringParse(Request["txtComContactEmail"]);
            doCustomer.ComTel = ComStringHelper.StringParse(Request["txtComTel"]);
            doCustomer.ComFax = ComStringHelper.StringParse(Request["txtComFax"]);
            doCustomer.ComWeb = ComStringHelper.StringParse(Request["txtComWeb"]);
            doCustomer.ComType = ComStringHelper.StringParse(Request["txtComType"]);
            doCustomer.ComBussinessScope = ComStringHelper.StringParse(Request["txtComBussinessScope"]);
            doCustomer.District = ComStringHelper.StringParse(Request["txtDistrict"]);
            doCustomer.Address = ComStringHelper.StringParse(Request["txtAddress"]);
            doCustomer.Post = ComStringHelper.StringParse(Request["txtPost"]);
            doCustomer.Brief = ComStringHelper.StringParse(Request["txtBrief"]);

            // Only the business call is inside the try; any exception it raises is swallowed and
            // turns into a written result of 0.
            try
            {
                nResult = BusCustomerRule.CustomerModify(doCustomer);
            }
            catch
            {
                nResult = 0;
            }
            // The response body is just the digits of nResult, since the page has not rendered its
            // markup yet during Load.
            Response.Write(nResult.ToString());
            // Response.End stops page processing here, so the form is not rendered after a save;
            // because this call is outside the try, the abort it raises is not caught by the catch
            // above.
            Response.End();
        }
    }
}
