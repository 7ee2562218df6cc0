/*
 * The page that holds the trip log user control, TripLogListControl1.
 */
using System.Web.UI;

namespace SpaDevSimpleFormSample
{
    public class TripLogListForm : Page
    {
        protected System.Web.UI.UserControl TripLogListControl1;
    }
}
