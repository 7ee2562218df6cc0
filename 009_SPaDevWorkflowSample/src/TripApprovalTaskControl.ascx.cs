/*
 * Shows or edits a trip approval task list item in a form control. On the first request it copies
 * the item's status and comments into the inputs, and for existing items also who created and last
 * modified it and when. Inputs and OK are enabled only in Edit or New mode while the task isn't
 * Completed. OK, on a valid page, writes comments and the selected status back, saves and
 * redirects to the parent list, showing any exception message in the error label; Cancel just
 * redirects.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using SPaDevToolkit;
using SPaDevToolkit.UI;
using SPaDevToolkit.UI.Web;


namespace SPaDevWorkflowSample
{
    public partial class TripApprovalTaskControl : SPaListItemFormControl<TripApprovalTaskControl, TripApprovalTask>
    {

        #region Event Handlers

        protected override void Page_Load(object sender, EventArgs e) 
        {
            base.Page_Load(sender, e);

            // The error label is reset to hidden on every request, postbacks included, so an
            // earlier failure message does not linger.
            SetVisibility(lblErrorMsg, false);

            // Inputs are filled only on the first request; on postback they keep what the user
            // entered, which Save then reads.
            if (!IsPostBack)
            {
                // An Open status is not preselected, leaving the radio list at its markup default.
                if (ListItem.ApprovalTaskStatus != "Open") radStatus.SelectedValue = ListItem.ApprovalTaskStatus;
                txtComments.Text = ListItem.Comments;
                if (EditMode == SPaListItemEditMode.New)
                    panelDates.Visible = false; // only show for existing items
                else
                {
                    panelDates.Visible = true;// only show for existing items
                    lblLastModifiedBy.Text = ListItem.LastModifiedByDisplayName;
                    lblLastModifiedDate.Text = ListItem.LastModifiedDate.ToShortDateString();
                    lblCreatedBy.Text = ListItem.CreatedByDisplayName;
                    lblCreatedDate.Text = ListItem.CreatedDate.ToShortDateString();
                }
                SetControlState();
            }
        }

        private void SetControlState()
        {
            SetEnabled(txtComments,
                (EditMode == SPaListItemEditMode.Edit || EditMode == SPaListItemEditMode.New) &&
                ListItem.Status.Value != "Completed");
            SetEnabled(radStatus,
                (EditMode == SPaListItemEditMode.Edit || EditMode == SPaListItemEditMode.New) &&
                ListItem.Status.Value != "Completed");
            SetVisibility(cmdOK,
                (EditMode == SPaListItemEditMode.Edit || EditMode == SPaListItemEditMode.New) &&
                ListItem.Status.Value != "Completed");
            // For example, Display mode, or any mode with status Completed, shows Close because
            // nothing can be saved; otherwise the button reads Cancel.
            cmdCancel.Text =
                EditMode == SPaListItemEditMode.Display || ListItem.Status.Value == "Completed" ?
                "Close" : "Cancel";
        }



        protected void cmdOK_Click(object sender, EventArgs e) 
        {
            try
            {
                if (this.Page.IsValid) 
                {
                    Save();
                    RedirectToParentList(lblErrorMsg);
                }
            }
            catch (Exception ex)
            {
                ShowFormError("Error saving Trip Approval Task: " + ex.Message, lblErrorMsg);
            }
        }

        protected void cmdCancel_Click(object sender, EventArgs e) 
        {
            RedirectToParentList(lblErrorMsg);
        }

        #endregion

        #region Operation

        private void Save()
        {
            ListItem.Comments = txtComments.Text;
            ListItem.ApprovalTaskStatus.Value = radStatus.SelectedValue; 
            ListItem.Save("Save");
        }

        #endregion
    }
}
