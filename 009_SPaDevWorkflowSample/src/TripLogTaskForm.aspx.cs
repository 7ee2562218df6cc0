/*
 * Page class that holds the trip approval task user control as TripApprovalTaskControl1.
 */
using System.Security;
using System.Web.UI;
using SPaDevToolkit;
using SPaDevToolkit.UI;
using SPaDevToolkit.UI.Web;


namespace SPaDevWorkflowSample
{
    public partial class TripLogTaskForm : Page
    {
        protected UserControl TripApprovalTaskControl1;
    }
}
