// Stand-in for SharePoint's DateTimeControl: a plain ASP.NET text box holding the date.
using System;
using System.Globalization;
using System.Web.UI.WebControls;

namespace Microsoft.SharePoint.WebControls
{
    public class DateTimeControl : TextBox
    {
        public DateTime SelectedDate
        {
            get
            {
                DateTime date;
                return DateTime.TryParse(Text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : DateTime.MinValue;
            }
            set { Text = value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }
        }
    }
}
