namespace Renrorel.UI.Manager.Customer
{
    public partial class customerInput
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.WebControls.Label lblNavigator;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtOrganClass;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtDistrict;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtColumnCode;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtCustomerNumber;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtCustomerName;
        protected global::System.Web.UI.HtmlControls.HtmlSelect txtCustomerType;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtCustomerAccount;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPassword;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerEmail;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerTel;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtCustomerPhoto;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerNation;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerPoliticalStatus;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerIdentifyNumber;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerBirthday;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerMaritalStatus;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerRegisterName;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtPerRegister;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerRegisterNowName;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtPerRegisterNow;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerIm;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerMobile;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerCompany;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerDuty;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerUniversity;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerSpecialty;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPerEducation;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComType;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComRegisterDate;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComRegisterCapital;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComEntity;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComEntityDuty;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComEntityTel;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComEntityEmail;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComContact;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComContactDuty;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComContactTel;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComContactEmail;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComTel;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComFax;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComWeb;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComPersons;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtComBussinessScope;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtTradeClassName;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtTradeClass;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtAddress;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPost;
    }
}
