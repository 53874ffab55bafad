/*
 * Serves the customer entry form and also accepts its submission on the same page. Every request
 * first passes the session check, reads the column and customer-type parameters, and fills the
 * navigator, the customer-type dropdown and a suggested customer number. Only when the query
 * string carries type=add does it check the write right, build a customer record from the posted
 * fields and write the numeric result of the insert as the whole response body. The form view and
 * the add request share Page_Load, and the add path ends the response before any page markup is
 * rendered.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Renrorel.UI.Manager.CommonClass;
using Branovo.Business;
using Branovo.Common;
using Branovo.Business.Column;
using Branovo.Business.Customer;
using Branovo.Business.Dictionary;
using Branovo.DataModel;
/**
* 功能描述：客户信息管理的输入界面
*/
namespace Renrorel.UI.Manager.Customer
{
    public partial class customerInput : System.Web.UI.Page
    {
        /// <summary>
        /// Column ID from the query string; its "w" right is checked before an add.
        /// </summary>
        protected int nColumnID = 0;
        /// <summary>
        /// Column code from the query string; it drives the navigator text and seeds the hidden
        /// txtColumnCode field on the first load.
        /// </summary>
        protected string nColumnCode = "";
        /// <summary>
        /// Customer type from the query string, used as the preselected value when the D1
        /// dictionary list is loaded into txtCustomerType.
        /// </summary>
        protected string nCustomerType = "";
        protected int nCurrentPage = 1;
        protected int nRowNumPerPage = 0;
        protected int nInitRowNumPerPage = 15;
        protected String nCurrentUrl = "";
        protected int nIndex = 0;
        protected String nCurrentRequestUrl = "#";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check comes before any query value is read or any data is loaded, for
            // the form view and the add request alike.
            Renrorel.UI.Manager.CommonClass.SessionEntity.ValidSession();
            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");
            nCustomerType = ComStringHelper.QueryStringParse("CustomerType");
            string strNavigator = BusColumnRule.GetParentColumnNameListByCode(nColumnCode);
            lblNavigator.Text = strNavigator;


            // The column code is copied into the hidden field only on the first load, so a
            // posted-back value is not overwritten.
            if (!IsPostBack)
            {
                txtColumnCode.Value = nColumnCode;
            }
            // Runs on every request, postbacks and add requests included, rebuilding the
            // customer-type options from dictionary code D1 with nCustomerType preselected.
            BusDicRule.GetDicSelectByCode(txtCustomerType, "D1",nCustomerType);
            
            //获得自动生成的最大客户编号
            txtCustomerNumber.Value = BusCustomerRule.GetCustomerMaxNumber().ToString();
            string strType;
            // A missing type parameter becomes an empty string, which matches no case below, so
            // the request just renders the form.
            if (Request.QueryString["type"] == null)
            {
                strType = "";
            }
            else
            {
                strType = ComStringHelper.GetSafeString(Request.QueryString["type"].ToString());
            }
            switch (strType)
            {
                case "add":
                    {
                        // The write-right check for this column runs before CustomerAdd reads
                        // anything posted.
                        OperatorRight.IsCodeRight(nColumnID, "w");
                        CustomerAdd();
                        break;
                    }
            }
        }
        //客户信息返回数据添加函数
        private void CustomerAdd()
        {
            // Stays 0 unless BusCustomerRule.CustomerAdd returns normally; this number is the only
            // output of the add request.
            int result = 0;
            DmCustomer dmItem = new DmCustomer();
            // Read from the raw posted form value rather than the txtCustomerNumber control, so
            // the suggested number that Page_Load puts into the control on this same request does
            // not replace what the user submitted.
            dmItem.CustomerNumber = ComStringHelper.StringParse(Request["txtCustomerNumber"]);
            dmItem.CustomerAccount = ComStringHelper.StringParse(Request["txtCustomerAccount"]);
            // An empty account falls back to the customer number, so a record posted with number
            // 1024 and no account is saved with account 1024.
            if (dmItem.CustomerAccount.Length <= 0)
            {
                dmItem.CustomerAccount=dmItem.CustomerNumber;
            }
            // The trim is only for the emptiness test: a password of spaces only gets
            // StaticVariable.DefaultCustomerPassword, while " ab " is stored with its spaces.
            if (ComStringHelper.StringParse(Request["txtPassword"]).Trim() != "")
            {
                dmItem.Password = ComStringHelper.StringParse(Request["txtPassword"]);
            }
            else
            {
                dmItem.Password = StaticVariable.DefaultCustomerPassword;
            }
            dmItem.CustomerName = ComStringHelper.StringParse(Request["txtCustomerName"]);
            dmItem.CustomerPhoto = ComStringHelper.StringParse(Request["txtCustomerPhoto"]);
            dmItem.CustomerType = ComStringHelper.StringParse(Request["txtCustomerType"]);
            // The only posted field whose name differs from its property: txtOrganClass fills
            // Organ.
            dmItem.Organ = ComStringHelper.StringParse(Request["txtOrganClass"]);
            dmItem.ScienceClass = ComStringHelper.StringParse(Request["txtScienceClass"]);
            dmItem.TradeClass = ComStringHelper.StringParse(Request["txtTradeClass"]);
            dmItem.UserGroup = ComStringHelper.StringParse(Request["txtUserGroup"]);
            dmItem.AccessSign = ComStringHelper.StringParse(Request["txtAccessSign"]);
            // AddUser comes from the session's UserNameSession value, not from the form.
            dmItem.AddUser = ComStringHelper.StringParse(Session["UserNameSession"]);
            dmItem.Remark = ComStringHelper.StringParse(Request["txtRemark"]);
            dmItem.PerSex = ComStringHelper.StringParse(Request["txtPerSex"]);
            dmItem.PerBirthday = ComStringHelper.StringParse(Request["txtPerBirthday"]);
            dmItem.PerIdentifyNumber = ComStringHelper.StringParse(Request["txtPerIdentifyNumber"]);
            dmItem.PerNation = ComStringHelper.StringParse(Request["txtPerNation"]);
            dmItem.PerPoliticalStatus = ComStringHelper.StringParse(Request["txtPerPoliticalStatus"]);
            dmItem.PerRegister = ComStringHelper.StringParse(Request["txtPerRegister"]);
            dmItem.PerRegisterNow = ComStringHelper.StringParse(Request["txtPerRegisterNow"]);
            dmItem.PerMaritalStatus = ComStringHelper.StringParse(Request["txtPerMaritalStatus"]);
            dmItem.PerUniversity = ComStringHelper.StringParse(Request["txtPerUniversity"]);
            dmItem.PerSpecialty = ComStringHelper.StringParse(Request["txtPerSpecialty"]);
            dmItem.PerEducation = ComStringHelper.StringParse(Request["txtPerEducation"]);
            dmItem.PerDuty = ComStringHelper.StringParse(Request["txtPerDuty"]);
            dmItem.PerProfessional = ComStringHelper.StringParse(Request["txtPerProfessional"]);
            dmItem.PerMobile = ComStringHelper.StringParse(Request["txtPerMobile"]);
            dmItem.PerTel = ComStringHelper.StringParse(Request["txtPerTel"]);
            dmItem.PerEmail = ComStringHelper.StringParse(Request["txtPerEmail"]);
            dmItem.PerIm = ComStringHelper.StringParse(Request["txtPerIm"]);
            dmItem.PerCompany = ComStringHelper.StringParse(Request["txtPerCompany"]);
            dmItem.ComEntity = ComStringHelper.StringParse(Request["txtComEntity"]);
            dmItem.ComEntityDuty = ComStringHelper.StringParse(Request["txtComEntityDuty"]);
            dmItem.ComEntityTel = ComStringHelper.StringParse(Request["txtComEntityTel"]);
            dmItem.ComEntityEmail = ComStringHelper.StringParse(Request["txtComEntityEmail"]);
            dmItem.ComRegisterDate = ComStringHelper.StringParse(Request["txtComRegisterDate"]);
            dmItem.ComRegisterCapital = ComStringHelper.StringParse(Request["txtComRegisterCapital"]);
            dmItem.ComPersons = ComStringHelper.StringParse(Request["txtComPersons"]);
            dmItem.ComContact = ComStringHelper.StringParse(Request["txtComContact"]);
            dmItem.ComContactDuty = ComStringHelper.StringParse(Request["txtComContactDuty"]);
            dmItem.ComContactTel = ComStringHelper.StringParse(Request["txtComContactTel"]);
            dmItem.ComContactEmail = ComStringHelper.StringParse(Request["txtComContactEmail"]);
            dmItem.ComTel = ComStringHelper.StringParse(Request["txtComTel"]);
            dmItem.ComFax = ComStringHelper.StringParse(Request["txtComFax"]);
            dmItem.ComWeb = ComStringHelper.StringParse(Request["txtComWeb"]);
            dmItem.ComType = ComStringHelper.StringParse(Request["txtComType"]);
            dmItem.ComBussinessScope = ComStringHelper.StringParse(Request["txtComBussinessScope"]);
            dmItem.District = ComStringHelper.StringParse(Request["txtDistrict"]);
            dmItem.Address = ComStringHelper.StringParse(Request["txtAddress"]);
            dmItem.Post = ComStringHelper.StringParse(Request["txtPost"]);
            dmItem.Brief = ComStringHelper.StringParse(Request["txtBrief"]);
            
            // Any exception from the insert is caught and reported as 0, so the caller gets the
            // same answer for a thrown error as for a zero return.
            try
            {
                result = BusCustomerRule.CustomerAdd(dmItem);
            }
            catch
            {
                result = 0;
            }
            // The result is written as plain text and the response is ended, so none of the page
            // markup follows the number.
            Response.Write(result.ToString());
            Response.End();
        }
    }
}
