using System;
using System.Collections.Generic;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Utilities;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace SPaDevToolkit.UI.Web
{
  /// <summary>
  /// Base class for custom list item forms. The query string decides which item is shown and in
  /// which mode.
  /// </summary>
  public class SPaListItemFormControl<TControl, TItem> : System.Web.UI.UserControl, ISPaListItemFormControl
    where TControl : SPaListItemFormControl<TControl, TItem>, new()
    where TItem : SPaListItem<TItem>, new()
  {
    #region Consts (1)

    /// <summary>
    /// The item is kept in view state between postbacks, so TItem must be serializable.
    /// </summary>
    private const string ViewState_ListItem = "ListItem";

    #endregion Consts 

    #region Fields (4)

    private string _WebUrl;
    private TItem _ListItem;
    private Guid _ListID = Guid.Empty;
    private int _ItemID = 0;
    private SPaListItemEditMode _EditMode = SPaListItemEditMode.Display;

    #endregion Fields 

    #region Properties (5)

    public string WebURL
    {
      get { return _WebUrl; }
      internal set { _WebUrl = value; }
    }
    public TItem ListItem
    {
      get { return _ListItem; }
    }

    public Guid ListID
    {
      get { return _ListID; }
      internal set { _ListID = value; }
    }

    public int ItemID
    {
      get { return _ItemID; }
      internal set { _ItemID = value; }
    }

    private string _ContentTypeID = string.Empty;
    public string ContentTypeID
    {
      get { return _ContentTypeID; }
      internal set { _ContentTypeID = value; }
    }

    public SPaListItemEditMode EditMode
    {
      get { return _EditMode; }
    }


    #endregion Properties 

    #region Constructors (1)

    public SPaListItemFormControl()
    {
    }

    #endregion Constructors 

    #region Methods (13)

    protected virtual void Page_Load(object sender, EventArgs e)
    {
      // The query string is parsed on every request, postbacks included, so the IDs and mode are
      // always set.
      ParseQueryString();

      if (IsPostBack)
      {
        // On postback the item comes back from view state rather than being read again from the
        // list. This keeps edits made earlier in the request cycle.
        _ListItem = (TItem)ViewState[ViewState_ListItem];
      }
      else
      {
        // Display and Edit load the existing item by ID. Any other mode creates a new item of the
        // given content type.
        if (_EditMode == SPaListItemEditMode.Display ||
            _EditMode == SPaListItemEditMode.Edit)
          _ListItem = SPaListItem<TItem>.GetListItem(new SPaListInfo(_ListID, _WebUrl), _ItemID);
        else
          _ListItem = SPaListItem<TItem>.CreateListItem(new SPaListInfo(_ListID, _WebUrl), _ContentTypeID);

        ViewState[ViewState_ListItem] = _ListItem;
      }
    }

    #region Helper Functions (12)

    /// <summary>
    /// Redirects to the parent list in the current web.
    /// </summary>
    /// <param name="lblErrorMsg">The label in which to display errors.</param>
    protected void RedirectToParentList(Label lblErrorMsg)
    {
      try
      {
        // A new SPSite is opened from the context URL so it can be disposed here, without touching
        // the context's own objects.
        using (SPSite site = new SPSite(SPContext.Current.Web.Url))
        {
          using (SPWeb web = site.OpenWeb())
          {
            SPList list = web.Lists[ListID];
            string url = list.DefaultViewUrl;
            // Redirect works by ending the response, and the resulting exception is caught below
            // and its text shown in the label.
            SPUtility.Redirect(url, SPRedirectFlags.UseSource, Context);
          }
        }
      }
      catch (Exception ex)
      {
        ShowFormError(ex.Message, lblErrorMsg);
      }
    }

    /// <summary>
    /// Displays an error label.
    /// </summary>
    /// <param name="errorMsg">The error to be displayed.</param>
    /// <param name="lblErrorMsg">The label in which to display errors.</param>
    protected void ShowFormError(string errorMsg, Label lblErrorMsg)
    {
      // Showing the label is required, because the text is otherwise invisible.
      if (!lblErrorMsg.Visible)
        lblErrorMsg.Visible = true;
      lblErrorMsg.Text = errorMsg;
    }

    /// <summary>
    /// Sets a controls <i>Enabled</i> property.
    /// </summary>
    /// <param name="ctl">The control for which to set the <i>Enabled</i> property.</param>
    /// <param name="isEnabled">Whether the control is enabled or disabled.</param>
    public void SetEnabled(WebControl ctl, bool isEnabled)
    {
      if (ctl.Enabled != isEnabled)
        ctl.Enabled = isEnabled;
    }

    /// <summary>
    /// Sets a controls <i>ReadOnly</i> property.
    /// </summary>
    /// <param name="ctl">The control for which to set the <i>ReadOnly</i> property.</param>
    /// <param name="isReadOnly">Whether the control is Read-Only.</param>
    protected void SetReadOnly(TextBox ctl, bool isReadOnly)
    {
      if (ctl.ReadOnly != isReadOnly)
        ctl.ReadOnly = isReadOnly;
    }

    /// <summary>
    /// Sets a controls <i>Visible</i> property.
    /// </summary>
    /// <param name="ctl">The controls for which to set the <i>Visible</i> property.</param>
    /// <param name="isVisible">Whether the control is visible or invisible.</param>
    protected void SetVisibility(Control ctl, bool isVisible)
    {
      if (ctl.Visible != isVisible)
        ctl.Visible = isVisible;
    }

    /// <summary>
    /// Registers the confirmation script on the client.
    /// </summary>
    /// <param name="confirmationMsg">The user confirmation question.</param>
    /// <param name="resultMsg">The user confirmation result.</param>
    /// <param name="cancelButton">The cancel button on the form.</param>
    protected void RegsiterConfirmation(string confirmationMsg, string resultMsg, Button cancelButton)
    {
      // Both messages are encoded as script strings, so quotes and line breaks in them stay text.
      string strScript = @"<script type=""text/javascript"" language=""Javascript"">"
                            + "function doconfirm() { var answer = confirm(\""+ System.Web.HttpUtility.JavaScriptStringEncode(confirmationMsg) +"\"); if(answer) { alert(\""+ System.Web.HttpUtility.JavaScriptStringEncode(resultMsg) +"\");  window.location=\"\"; } } </script> ";

      // The fixed key means only the first registration on a page is rendered.
      Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "ConfirmWithUser", strScript);
      cancelButton.Attributes["onclick"] = "doconfirm()";
    }

    /// <summary>
    /// Parses the query string to set meta data about what list item is being interacted with.
    /// </summary>
    private void ParseQueryString()
    {
      _WebUrl = SPContext.Current.Web.Url;

      string list = Request.QueryString["List"];
      try
      {
        // A missing or malformed List parameter becomes Guid.Empty rather than an error.
        _ListID = new Guid(list);
      }
      catch (Exception)
      {
        _ListID = Guid.Empty;
      }

      _ContentTypeID = Request.QueryString["ContentTypeId"];

      string itemID = Request.QueryString["ID"];
      // A missing or non-numeric ID gives 0.
      int.TryParse(itemID, out  _ItemID);

      string mode = Request.QueryString["mode"];

      try
      {
        // Enum.Parse is case-sensitive here. A missing or unknown mode falls back to Display.
        _EditMode = (SPaListItemEditMode)Enum.Parse(typeof(SPaListItemEditMode), mode);
      }
      catch (Exception)
      {
        _EditMode = SPaListItemEditMode.Display;
      }
    }

    #endregion Helper Functions 

    #endregion Methods 
  }
}
