/*
 * Renders a read-only detail page for one customer. Page_Load checks the session, resolves the
 * column, and writes the parent-column breadcrumb into lblNavigator. It then loads the customer
 * whose ID is given in the query string and copies each field into its Literal or Label. Type,
 * trade class and register fields are translated from stored codes into display names through
 * BusDicRule, and the other fields are shown as stored. The same steps run on every request,
 * whether or not it is a postback.
 */
using System;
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
    public partial class customerItemShow : System.Web.UI.Page
    {
        /// <summary>
        /// 栏目流水号
        /// </summary>
        protected int nColumnID = 0;
        /// <summary>
        /// 栏目编码
        /// </summary>
        protected string nColumnCode = "";         
        /// <summary>
        /// 栏目名称
        /// </summary>
        protected string nColumnName = "";
        /// <summary>
        /// 当前页
        /// </summary>
        protected int nCurrentPage = 1;
        /// <summary>
        /// 每页显示行数
        /// </summary>
        protected int nRowNumPerPage = 0;
        /// <summary>
        /// 默认每页显示行数
        /// </summary>
        protected int nInitRowNumPerPage = 15;
        /// <summary>
        /// Declared for use outside this class; none of the code here assigns it.
        /// </summary>
        protected string nCurrentUrl = "";
        /// <summary>
        /// Declared for use outside this class; none of the code here assigns it.
        /// </summary>
        protected int nIndex = 0;
        /// <summary>
        /// 当前请求URL
        /// </summary>
        protected string nCurrentRequestUrl = "#";

        /// <summary>
        /// 客户类别
        /// </summary>
        protected string nCustomerType = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check comes first, so no customer data is loaded without a valid
            // session.
            CommonClass.SessionEntity.ValidSession();

            nColumnID = ComStringHelper.QueryIntParse("ColumnID");
            nColumnCode = ComStringHelper.QueryStringParse("ColumnCode");
            // The customer to show comes only from the CustomerID query parameter.
            int nCustomerID = ComStringHelper.QueryIntParse("CustomerID");
            // A non-empty ColumnCode replaces the numeric ColumnID read from the query string.
            if (nColumnCode != "")
            {
                nColumnID = BusColumnRule.GetColumnIDByColumnCode(nColumnCode);
            }
            string nTop = "";
            // The breadcrumb text is the list of parent-column names for this column code, put
            // directly into lblNavigator.
            nTop = BusColumnRule.GetParentColumnNameListByCode(nColumnCode);
            // Looks up the ColumnName field of the column whose ColumnCode equals nColumnCode.
            nColumnName = BusColumnRule.GetColumnFieldByOtherField("ColumnName", "ColumnCode", nColumnCode);
      
            lblNavigator.Text = nTop;

            // Only CustomerID is set on the lookup object. GetCustomerItem returns the filled
            // record, which replaces the lookup object.
            DmCustomer nDmCustomer = new DmCustomer();
            nDmCustomer.CustomerID = nCustomerID;
            nDmCustomer = BusCustomerRule.GetCustomerItem(nDmCustomer);
             // The raw type code is kept in nCustomerType, apart from txtCustomerType, which shows
             // the translated name.
             nCustomerType= nDmCustomer.CustomerType;
             // Heading in the form "Name(Number)" followed by a fixed suffix.
             txtTitle.Text = nDmCustomer.CustomerName + "(" + nDmCustomer.CustomerNumber + ")的详细信息";
             txtCustomerNumber.Text = nDmCustomer.CustomerNumber;
             txtCustomerAccount.Text = nDmCustomer.CustomerAccount;
             txtCustomerName.Text = nDmCustomer.CustomerName;
             txtCustomerPhoto.Text = nDmCustomer.CustomerPhoto;
            // Customer type is translated as a single code, while trade class is passed with
            // "multi" because the field can hold several codes.
            txtCustomerType.Text = BusDicRule.GetNameListByCodeList(nDmCustomer.CustomerType, "single", "1", "");
            txtTradeClass.Text = BusDicRule.GetNameListByCodeList(nDmCustomer.TradeClass, "multi", "1", "");
            txtPerSex.Text = nDmCustomer.PerSex;
            txtPerBirthday.Text = nDmCustomer.PerBirthday;
            txtPerIdentifyNumber.Text = nDmCustomer.PerIdentifyNumber;             
            txtPerNation.Text = nDmCustomer.PerNation;
            txtPerPoliticalStatus.Text = nDmCustomer.PerPoliticalStatus;
            // Both register fields are translated with the level argument "2" and the separator
            // ">", unlike the type fields, which use "1" and an empty separator.
            txtPerRegister.Text = BusDicRule.GetNameListByCodeList(nDmCustomer.PerRegister, "single", "2", ">");
             txtPerRegisterNow.Text =BusDicRule.GetNameListByCodeList(nDmCustomer.PerRegisterNow,"single","2",">");
             txtPerMaritalStatus.Text = nDmCustomer.PerMaritalStatus;
             txtPerUniversity.Text = nDmCustomer.PerUniversity;
             txtPerSpecialty.Text = nDmCustomer.PerSpecialty;
             txtPerEducation.Text = nDmCustomer.PerEducation;
             txtPerDuty.Text = nDmCustomer.PerDuty; 
             txtPerMobile.Text = nDmCustomer.PerMobile;
             txtPerTel.Text = nDmCustomer.PerTel;
             txtPerEmail.Text = nDmCustomer.PerEmail;
             txtPerIm.Text = nDmCustomer.PerIm;
             txtPerCompany.Text = nDmCustomer.PerCompany;                        
             // The legal-entity name and its duty are joined with one space; the contact field
             // below is built the same way.
             txtComEntity.Text = nDmCustomer.ComEntity+" "+nDmCustomer.ComEntityDuty;
             txtComEntityTel.Text = nDmCustomer.ComEntityTel;
             txtComEntityEmail.Text = nDmCustomer.ComEntityEmail;
             txtComRegisterDate.Text = nDmCustomer.ComRegisterDate;
             txtComRegisterCapital.Text = nDmCustomer.ComRegisterCapital;
             txtComPersons.Text = nDmCustomer.ComPersons; 
             txtComContact.Text = nDmCustomer.ComContact+" "+nDmCustomer.ComContactDuty;
             txtComContactTel.Text = nDmCustomer.ComContactTel;
             txtComContactEmail.Text = nDmCustomer.ComContactEmail; 
             txtComTel.Text = nDmCustomer.ComTel;
             txtComFax.Text = nDmCustomer.ComFax;
             txtComWeb.Text = nDmCustomer.ComWeb;
             txtComType.Text = nDmCustomer.ComType;  
             txtComBussinessScope.Text = nDmCustomer.ComBussinessScope; 
             txtAddress.Text = nDmCustomer.Address; 
             txtPost.Text = nDmCustomer.Post;
             txtBrief.Text = nDmCustomer.Brief;

        }
    }
}
