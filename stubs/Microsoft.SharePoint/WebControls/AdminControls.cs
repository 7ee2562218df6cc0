// Stand-in for SharePoint's application page classes and the controls of its administration pages, as plain ASP.NET
// controls.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.SharePoint.Administration;

namespace Microsoft.SharePoint.WebControls
{
    /// <summary>
    /// Empty here; SharePoint's LayoutsPageBase adds members such as Web and Site and checks the
    /// user's rights before the page runs.
    /// </summary>
    public class LayoutsPageBase : Page
    {
    }

    /// <summary>
    /// The request digest a SharePoint form posts back.
    /// </summary>
    public class FormDigest : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
            // A new random GUID is written on every render; SharePoint's FormDigest writes a
            // digest that the server validates when the form posts back.
            writer.Write("<input type=\"hidden\" name=\"__REQUESTDIGEST\" value=\"{0}\" />", Guid.NewGuid());
        }
    }

    public class InputFormTextBox : TextBox
    {
    }

    public class InputFormRequiredFieldValidator : RequiredFieldValidator
    {
    }

    /// <summary>
    /// Begin writes LeadingHTML as the page shown while the work runs; EndScript sends the script and ends the response.
    /// </summary>
    public sealed class SPLongOperation : IDisposable
    {
        private readonly Page _Page;

        public SPLongOperation(Page page)
        {
            _Page = page;
        }

        public string LeadingHTML { get; set; }

        public void Begin()
        {
            _Page.Response.Write("<div>" + (LeadingHTML ?? "Processing...") + "</div>");
        }

        public void EndScript(string script)
        {
            _Page.Response.Write("<script type=\"text/javascript\">" + script + "</script>");
            _Page.Response.Flush();
            _Page.Response.End();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The application pool section: an existing pool of the farm, or a new one by the name typed.
    /// </summary>
    public class IisWebServiceApplicationPoolSection : UserControl
    {
        private readonly DropDownList _ExistingPools = new DropDownList();
        private readonly TextBox _NewPoolName = new TextBox();

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            _ExistingPools.ID = "existingPool";
            _NewPoolName.ID = "newPoolName";
            SPFarm farm = SPFarm.Local;
            foreach (SPIisWebServiceApplicationPool pool in new SPPersistedChildCollection<SPIisWebServiceApplicationPool>(farm))
                _ExistingPools.Items.Add(pool.Name);
            Controls.Add(new LiteralControl("Use an existing application pool: "));
            Controls.Add(_ExistingPools);
            Controls.Add(new LiteralControl("<br />or create a new application pool: "));
            Controls.Add(_NewPoolName);
        }

        public SPIisWebServiceApplicationPool GetOrCreateApplicationPool()
        {
            SPFarm farm = SPFarm.Local;
            string name = _NewPoolName.Text.Trim() != string.Empty ? _NewPoolName.Text.Trim() : _ExistingPools.SelectedValue;
            SPIisWebServiceApplicationPool pool = (SPIisWebServiceApplicationPool)farm.GetObject(name, farm.Id, typeof(SPIisWebServiceApplicationPool));
            if (pool == null)
            {
                pool = new SPIisWebServiceApplicationPool(name, farm);
                pool.Update();
            }
            return pool;
        }

        public void SetSelectedApplicationPool(SPIisWebServiceApplicationPool pool)
        {
            _ExistingPools.SelectedValue = pool.Name;
        }
    }
}

namespace Microsoft.SharePoint.WebControls
{
    /// <summary>
    /// The database section of an administration page: server (the farm's database server unless changed), database
    /// name, and the account (empty for the farm's).
    /// </summary>
    public class ContentDatabaseSection : UserControl
    {
        private readonly TextBox _Server = new TextBox();
        private readonly TextBox _Name = new TextBox();
        private readonly TextBox _UserName = new TextBox();
        private readonly TextBox _Password = new TextBox();

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            _Server.ID = "databaseServer";
            _Server.Text = (string)FarmData.Root.Attribute("DatabaseServer");
            _Name.ID = "databaseName";
            _UserName.ID = "databaseUserName";
            _Password.ID = "databasePassword";
            _Password.TextMode = TextBoxMode.Password;
            Controls.Add(new LiteralControl("Database server: "));
            Controls.Add(_Server);
            Controls.Add(new LiteralControl("<br />Database name: "));
            Controls.Add(_Name);
            Controls.Add(new LiteralControl("<br />Account (empty for the farm's): "));
            Controls.Add(_UserName);
            Controls.Add(new LiteralControl("<br />Password: "));
            Controls.Add(_Password);
        }

        public string DatabaseServer
        {
            get { return _Server.Text.Trim(); }
            set { _Server.Text = value; }
        }

        public string DatabaseName
        {
            get { return _Name.Text.Trim(); }
            set { _Name.Text = value; }
        }

        public string DatabaseUserName
        {
            get { return _UserName.Text.Trim(); }
        }

        public string DatabasePassword
        {
            get { return _Password.Text; }
        }
    }
}
