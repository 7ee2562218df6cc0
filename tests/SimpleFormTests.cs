/*
 * Checks the trip log sample. Activating its feature through stsadm must write the Sample Trip Log
 * list into the hive's farm.xml, with its fields and one form page serving all three modes, and
 * deactivating must remove the list. The second test serves the site over HTTP, posts the form,
 * and reads the stored item back in-process with TripLogListItem.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SpaDevSimpleFormSample;
using Xunit;

namespace SPaDevToolkit.Tests
{
    /// <summary>
    /// J11-J12: the trip log feature through stsadm and the trip log form through the web host.
    /// </summary>
    public class SimpleFormTests
    {
        /// <summary>
        /// The space in the list's folder is percent-encoded. Control is the prefix ASP.NET puts
        /// before each child control's posted name, '$' being its UniqueID separator.
        /// </summary>
        private const string Form = "/Lists/Sample%20Trip%20Log/Forms/TripLogListForm.aspx";
        private const string Control = "TripLogListControl1$";

        private static XElement TripLog(Host host)
        {
            // SingleOrDefault yields null once the list is gone, which the deactivation check
            // relies on. Two lists with this title would make it throw.
            return XDocument.Load(Path.Combine(host.Hive, "farm.xml")).Descendants("List").SingleOrDefault(l => (string)l.Attribute("Title") == "Sample Trip Log");
        }

        [Fact]
        public void ActivationMakesTheTripLogAndDeactivationDeletesIt()
        {
            using (Host host = new Host())
            {
                Assert.Equal(0, host.Stsadm("-o", "activatefeature", "-filename", "SpaDevSimpleFormSample/feature.xml", "-url", "http://127.0.0.1:8080"));
                XElement list = TripLog(host);
                Assert.Equal("true", (string)list.Attribute("OnQuickLaunch"));
                // Internal names are compared in schema order, and a space in a name appears as
                // _x0020_, as in Trip_x0020_Date.
                Assert.Equal(new[] { "Trip_x0020_Date", "Title", "Description", "Total_x0020_Miles", "MetWith", "Expenses", "HalfOfExpenses", "Link", "VisitType", "TripApprovalStatus" },
                    list.Elements("Field").Select(f => (string)f.Attribute("Name")));
                XElement item = list.Elements("ContentType").Single(c => (string)c.Attribute("Name") == "Item");
                // The Item content type's ID must start with 0x0100. New, Display and Edit all
                // point at TripLogListForm.aspx and differ only in the mode parameter.
                Assert.StartsWith("0x0100", (string)item.Attribute("ID"));
                Assert.Equal("Forms/TripLogListForm.aspx?mode=New", (string)item.Attribute("NewFormUrl"));
                Assert.Equal("Forms/TripLogListForm.aspx?mode=Display", (string)item.Attribute("DisplayFormUrl"));
                Assert.Equal("Forms/TripLogListForm.aspx?mode=Edit", (string)item.Attribute("EditFormUrl"));

                Assert.Equal(0, host.Stsadm("-o", "deactivatefeature", "-filename", "SpaDevSimpleFormSample/feature.xml", "-url", "http://127.0.0.1:8080"));
                Assert.Null(TripLog(host));
            }
        }

        [Fact]
        public void TripLogFormCreatesShowsAndEditsAnItem()
        {
            using (WebHost web = new WebHost())
            {
                Assert.Equal(0, web.Host.Stsadm("-o", "activatefeature", "-filename", "SpaDevSimpleFormSample/feature.xml", "-url", web.Site));
                // The list ID is read from farm.xml after activation and before Start, and it
                // feeds both the List query value and SPaListInfo.
                string list = "?List=" + (string)TripLog(web.Host).Attribute("ID");
                SPaListInfo listInfo = new SPaListInfo(new Guid((string)TripLog(web.Host).Attribute("ID")), web.Site);
                web.Start();

                web.Get(Form + list + "&mode=New");
                Assert.Equal(200, web.Status);
                Assert.Contains(">New</span></h2>", web.Page);
                // The New form pre-fills today's date in yyyy-MM-dd form.
                Assert.Contains("value=\"" + DateTime.Today.ToString("yyyy-MM-dd") + "\" name=\"" + Control + "dtTripDate\"", web.Page);
                Dictionary<string, string> values = new Dictionary<string, string>
                {
                    { Control + "txtPurpose", "Customer visit" },
                    { Control + "ppMetWith", @"SPADEV\alice,SPADEV\bob" },
                    { Control + "txtTotalMiles", "lots" },
                    { Control + "txtExpenses", "31" },
                    { Control + "txtRelatedLink", "http://example.org/visit" },
                    { Control + "radVisitType", "Personal" },
                };
                // With "lots" as Total Miles, the post must re-render the form (200) with the
                // validation message and store no item.
                web.Post(Form + list + "&mode=New", values, Control + "cmdOK");
                Assert.Equal(200, web.Status);
                Assert.Contains("Total Miles must be a number.", web.Page);
                Assert.Empty(TripLog(web.Host).Elements("Item"));

                values[Control + "txtTotalMiles"] = "12.5";
                web.Post(Form + list + "&mode=New", values, Control + "cmdOK");
                // Once Total Miles is 12.5, the post redirects (302) to AllItems.aspx. Location is
                // unescaped because it carries the list name's encoded space.
                Assert.Equal(302, web.Status);
                Assert.Equal("/Lists/Sample Trip Log/AllItems.aspx", Uri.UnescapeDataString(web.Location));

                TestFarm.Use(web.Host.Hive);
                // TestFarm.Use points the in-process object model at the same hive, where the new
                // item must have ID 1.
                TripLogListItem trip = TripLogListItem.GetListItem(listInfo, 1);
                Assert.Equal("Customer visit", trip.Purpose);
                Assert.Equal(DateTime.Today, trip.TripDate);
                // The comma-separated MetWith text comes back as two accounts, and HalfOfExpenses
                // is 31 / 2 = 15.5. TripApprovalStatus is Open although the form never posted it.
                Assert.Equal(new[] { @"SPADEV\alice", @"SPADEV\bob" }, trip.MetWith);
                Assert.Equal(12.5m, trip.TotalMiles);
                Assert.Equal(15.5m, trip.HalfOfExpenses);
                Assert.Equal("http://example.org/visit", trip.Link);
                Assert.Equal(VisitType.Personal, trip.VisitType);
                Assert.Equal("Open", trip.TripApprovalStatus);

                web.Get(Form + list + "&mode=Edit&ID=1");
                Assert.Contains(">Edit</span></h2>", web.Page);
                Assert.Contains("value=\"Customer visit\" name=\"" + Control + "txtPurpose\"", web.Page);
                Assert.Contains("value=\"SPADEV\\alice,SPADEV\\bob\" name=\"" + Control + "ppMetWith\"", web.Page);
                Assert.Contains("value=\"Personal\" checked=\"checked\"", web.Page);
                Assert.Contains("Administrator", web.Page);
                // The edit posts only txtPurpose, and the item count staying at one shows the post
                // updated item 1 rather than adding an item.
                web.Post(Form + list + "&mode=Edit&ID=1", new Dictionary<string, string> { { Control + "txtPurpose", "Follow-up visit" } }, Control + "cmdOK");
                Assert.Equal(302, web.Status);
                Assert.Equal("Follow-up visit", TripLogListItem.GetListItem(listInfo, 1).Purpose);
                Assert.Single(TripLog(web.Host).Elements("Item"));

                web.Get(Form + list + "&mode=Display&ID=1");
                Assert.Contains(">Display</span></h2>", web.Page);
                // Display mode renders inputs disabled and offers a Close button in place of the
                // OK button.
                Assert.Contains("value=\"Follow-up visit\" name=\"" + Control + "txtPurpose\" disabled=\"disabled\"", web.Page);
                Assert.DoesNotContain(Control + "cmdOK", web.Page);
                Assert.Contains("value=\"Close\"", web.Page);
            }
        }
    }
}
