namespace Renrorel.UI.Manager.Customer
{
    public partial class customerItemShow
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lblNavigator;

        protected global::System.Web.UI.WebControls.Literal txtTitle;

        protected global::System.Web.UI.WebControls.Literal txtCustomerNumber;

        protected global::System.Web.UI.WebControls.Literal txtCustomerName;

        protected global::System.Web.UI.WebControls.Literal txtCustomerType;

        protected global::System.Web.UI.WebControls.Literal txtCustomerAccount;

        protected global::System.Web.UI.WebControls.Literal txtPerEmail;

        protected global::System.Web.UI.WebControls.Literal txtPerTel;

        protected global::System.Web.UI.WebControls.Label txtCustomerPhoto;

        protected global::System.Web.UI.WebControls.Literal txtPerSex;

        protected global::System.Web.UI.WebControls.Literal txtPerNation;

        protected global::System.Web.UI.WebControls.Literal txtPerPoliticalStatus;

        protected global::System.Web.UI.WebControls.Literal txtPerIdentifyNumber;

        protected global::System.Web.UI.WebControls.Literal txtPerBirthday;

        protected global::System.Web.UI.WebControls.Literal txtPerMaritalStatus;

        protected global::System.Web.UI.WebControls.Literal txtPerRegister;

        protected global::System.Web.UI.WebControls.Literal txtPerRegisterNow;

        protected global::System.Web.UI.WebControls.Literal txtPerIm;

        protected global::System.Web.UI.WebControls.Literal txtPerMobile;

        protected global::System.Web.UI.WebControls.Literal txtPerCompany;

        protected global::System.Web.UI.WebControls.Literal txtPerDuty;

        protected global::System.Web.UI.WebControls.Literal txtPerUniversity;

        protected global::System.Web.UI.WebControls.Literal txtPerSpecialty;

        protected global::System.Web.UI.WebControls.Literal txtPerEducation;

        protected global::System.Web.UI.WebControls.Literal txtComType;

        protected global::System.Web.UI.WebControls.Literal txtComRegisterDate;

        protected global::System.Web.UI.WebControls.Literal txtComRegisterCapital;

        protected global::System.Web.UI.WebControls.Literal txtComEntity;

        protected global::System.Web.UI.WebControls.Literal txtComEntityTel;

        protected global::System.Web.UI.WebControls.Literal txtComEntityEmail;

        protected global::System.Web.UI.WebControls.Literal txtComContact;

        protected global::System.Web.UI.WebControls.Literal txtComContactTel;

        protected global::System.Web.UI.WebControls.Literal txtComContactEmail;

        protected global::System.Web.UI.WebControls.Literal txtComTel;

        protected global::System.Web.UI.WebControls.Literal txtComFax;

        protected global::System.Web.UI.WebControls.Literal txtComWeb;

        protected global::System.Web.UI.WebControls.Literal txtComPersons;

        protected global::System.Web.UI.WebControls.Literal txtComBussinessScope;

        protected global::System.Web.UI.WebControls.Literal txtTradeClass;

        protected global::System.Web.UI.WebControls.Literal txtAddress;

        protected global::System.Web.UI.WebControls.Literal txtPost;

        protected global::System.Web.UI.WebControls.Literal txtBrief;
    }
}
