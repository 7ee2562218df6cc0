namespace SPaDevWorkflowSample
{

    public partial class TripApprovalTaskControl
    {
        protected global::System.Web.UI.WebControls.Label lblErrorMsg;

        protected global::System.Web.UI.WebControls.RadioButtonList radStatus;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator ApprovalStatusRequiredValidator;

        protected global::System.Web.UI.WebControls.TextBox txtComments;

        protected global::System.Web.UI.WebControls.Panel panelDates;

        protected global::System.Web.UI.WebControls.Label lblCreatedDate;

        protected global::System.Web.UI.WebControls.Label lblCreatedBy;

        protected global::System.Web.UI.WebControls.Label lblLastModifiedDate;

        protected global::System.Web.UI.WebControls.Label lblLastModifiedBy;

        protected global::System.Web.UI.WebControls.Button cmdOK;

        protected global::System.Web.UI.WebControls.Button cmdCancel;
    }
}
