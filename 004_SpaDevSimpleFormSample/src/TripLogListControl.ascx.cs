/*
 * Lets a user view, create or edit one Trip Log list item through a form. On the first request,
 * Page_Load copies each ListItem field into its control, then SetControlState enables or hides
 * controls according to EditMode. On OK, the page validators run first, then Save copies the
 * control values back and calls ListItem.Save, and the user is sent back to the parent list. Any
 * exception is shown in lblErrorMsg instead. The two numeric validators accept only empty text or
 * text that decimal.TryParse accepts, so Save's decimal.Parse gets either one of those or an empty
 * value, which becomes 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using SPaDevToolkit;
using SPaDevToolkit.UI;
using SPaDevToolkit.UI.Web;
using Microsoft.SharePoint.WebControls;

namespace SpaDevSimpleFormSample
{
    /// <summary>
    /// The names are used as the radio button values, so radVisitType's item values must match them
    /// exactly for Page_Load and Save to round-trip.
    /// </summary>
    public enum VisitType { Business, Personal, Other }

    public class TripLogListControl : SPaListItemFormControl<TripLogListControl, TripLogListItem>
    {
        /// <summary>
        /// These protected fields are wired by ID to the controls declared in the .ascx markup.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblFormMode;
        protected System.Web.UI.WebControls.Label lblErrorMsg;
        protected Microsoft.SharePoint.WebControls.DateTimeControl dtTripDate;
        protected System.Web.UI.WebControls.TextBox DateTimeControl1Date;
        protected System.Web.UI.WebControls.DropDownList DateTimeControl1DateHours;
        protected System.Web.UI.WebControls.DropDownList DateTimeControl1DateMinutes;
        protected System.Web.UI.WebControls.TextBox txtPurpose;
        protected System.Web.UI.WebControls.TextBox txtDescription;
        protected Microsoft.SharePoint.WebControls.PeopleEditor ppMetWith;
        protected System.Web.UI.WebControls.TextBox txtTotalMiles;
        protected System.Web.UI.WebControls.CustomValidator TotalMilesValidator;
        protected System.Web.UI.WebControls.TextBox txtExpenses;
        protected System.Web.UI.WebControls.CustomValidator ExpensesValidator;
        protected System.Web.UI.WebControls.TextBox txtRelatedLink;
        protected System.Web.UI.WebControls.RegularExpressionValidator UrlValidator;
        protected System.Web.UI.WebControls.RadioButtonList radVisitType;
        protected System.Web.UI.WebControls.Panel panelDates;
        protected System.Web.UI.WebControls.Label lblCreatedDate;
        protected System.Web.UI.WebControls.Label lblCreatedBy;
        protected System.Web.UI.WebControls.Label lblLastModifiedDate;
        protected System.Web.UI.WebControls.Label lblLastModifiedBy;
        protected System.Web.UI.WebControls.Button cmdOK;
        protected System.Web.UI.WebControls.Button cmdCancel;

        protected override void Page_Load(object sender, EventArgs e)
        {
            base.Page_Load(sender, e);
            // The error label starts hidden on every request, including postbacks, so an earlier
            // error does not stay on screen.
            SetVisibility(lblErrorMsg, false);
            lblFormMode.Text = EditMode.ToString();
            // The fields are filled only on the first request, because on a postback the controls
            // already hold the user's posted edits, and reloading would overwrite them.
            if (!IsPostBack)
            {
                // Initialize the form control with record's values
                dtTripDate.SelectedDate = ListItem.TripDate;
                txtPurpose.Text = ListItem.Purpose;
                txtDescription.Text = ListItem.Description;
                txtTotalMiles.Text = ListItem.TotalMiles.ToString();
                txtExpenses.Text = ListItem.Expenses.ToString();
                if (ListItem.MetWith != null)
                    ppMetWith.CommaSeparatedAccounts = string.Join(",", ListItem.MetWith);
                // A null Link is shown as an empty box.
                txtRelatedLink.Text = ListItem.Link == null ? string.Empty : ListItem.Link;
                radVisitType.SelectedValue = ListItem.VisitType.ToString();
                // A new item has no author or modification data yet, so that panel is shown only
                // in Display and Edit modes.
                if (EditMode == SPaListItemEditMode.New)
                {
                    // Hide the author, edit date fields on a 'New' item
                    panelDates.Visible = false;
                }
                else
                {
                    panelDates.Visible = true;
                    lblLastModifiedBy.Text = ListItem.LastModifiedByDisplayName;
                    lblLastModifiedDate.Text = ListItem.LastModifiedDate.ToShortDateString();
                    lblCreatedBy.Text = ListItem.CreatedByDisplayName;
                    lblCreatedDate.Text = ListItem.CreatedDate.ToShortDateString();
                }
                SetControlState();
            }
        }
        /// <summary>
        /// Input controls and the OK button are active only in Edit and New modes, so Display mode
        /// is read-only.
        /// </summary>
        private void SetControlState()
        {
            // Enable/Visiblize controls based on form mode
            dtTripDate.Enabled = (EditMode == SPaListItemEditMode.Edit || EditMode == SPaListItemEditMode.New);
            SetEnabled(txtPurpose, (EditMode == SPaListItemEditMode.Edit || EditMode == SPaListItemEditMode.New));
            SetEnabled(txtDescription, (EditMode == SPaListItemEditMode.Edit || EditMode == SPaListItemEditMode.New));
            SetEnabled(txtTotalMiles, (EditMode == SPaListItemEditMode.Edit || EditMode == SPaListItemEditMode.New));
            SetEnabled(txtExpenses, (EditMode == SPaListItemEditMode.Edit || EditMode == SPaListItemEditMode.New));
            SetEnabled(txtRelatedLink, (EditMode == SPaListItemEditMode.Edit || EditMode == SPaListItemEditMode.New));
            SetEnabled(ppMetWith, (EditMode == SPaListItemEditMode.Edit || EditMode == SPaListItemEditMode.New));
            SetEnabled(radVisitType, (EditMode == SPaListItemEditMode.Edit || EditMode == SPaListItemEditMode.New));
            SetVisibility(cmdOK, (EditMode == SPaListItemEditMode.Edit || EditMode == SPaListItemEditMode.New));
            // In Display mode there is nothing to cancel, so the button reads "Close".
            cmdCancel.Text = (EditMode == SPaListItemEditMode.Display ? "Close" : "Cancel");
        }
        private void Save()
        {
            // Transfer the form contol values to the record object and save
            ListItem.Description = txtDescription.Text;
            ListItem.Purpose = txtPurpose.Text;
            ListItem.TripDate = dtTripDate.SelectedDate;
            // Reverses the join in Page_Load; for example "a,b" becomes ["a","b"].
            ListItem.MetWith = ppMetWith.CommaSeparatedAccounts.Split(',');
            ListItem.Link = txtRelatedLink.Text;
            // Whitespace-only or empty text is stored as 0. Otherwise the text is parsed as it is,
            // for example "12.5" becomes 12.5m. The validator has already accepted it.
            ListItem.TotalMiles = string.IsNullOrEmpty(txtTotalMiles.Text.Trim()) ? 0 : decimal.Parse(txtTotalMiles.Text);
            ListItem.Expenses = string.IsNullOrEmpty(txtExpenses.Text.Trim()) ? 0 : decimal.Parse(txtExpenses.Text);
            // Turns the selected value back into the enum by name, for example "Personal" becomes
            // VisitType.Personal.
            ListItem.VisitType = (VisitType)Enum.Parse(typeof(VisitType), radVisitType.SelectedValue);
            ListItem.Save();

        }
        protected void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The button's click runs after server validation, so a failed miles, expenses or
                // URL check skips the save and leaves the form on screen.
                if (Page.IsValid)
                {
                    // Save and return to the List view
                    Save();
                    RedirectToParentList(lblErrorMsg);
                }
            }
            catch (Exception ex)
            {
                // Whatever Save or the redirect throws is shown with the item-specific prefix, and
                // the user stays on the form.
                ShowFormError("Error saving Trip Log item: " + ex.Message, lblErrorMsg);
            }
        }

        protected void cmdCancel_Click(object sender, EventArgs e)
        {
            // Nothing is written back; the user simply leaves the form.
            RedirectToParentList(lblErrorMsg);
        }

        /// <summary>
        /// Blank or whitespace-only input is valid, which matches Save treating it as 0. For
        /// example, "abc" fails and "3.75" passes.
        /// </summary>
        protected void TotalMilesValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Validate that value is empty or a valid numeric value
            if (string.IsNullOrEmpty(args.Value.Trim()))
                args.IsValid = true;
            else
            {
                decimal num;
                args.IsValid = decimal.TryParse(args.Value, out num);
            }
        }

        protected void ExpensesValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            // Validate that value is empty or a valid numeric value
            if (string.IsNullOrEmpty(args.Value.Trim()))
                args.IsValid = true;
            else
            {
                decimal num;
                args.IsValid = decimal.TryParse(args.Value, out num);
            }
        }
    }
}
