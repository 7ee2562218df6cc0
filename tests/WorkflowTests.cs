/*
 * Tests the trip approval task form through a live WebHost. The test posts the form for task 1
 * first without a status, then with one, and each time checks the page and the task stored in the
 * hive's farm.xml. It then opens task 2, which is already completed, and checks that its form is
 * read-only.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace SPaDevToolkit.Tests
{
    /// <summary>
    /// J13: the trip approval task form through the web host, on the starting farm's task list.
    /// </summary>
    public class WorkflowTests
    {
        /// <summary>
        /// The task's ID is appended to this edit-form URL.
        /// </summary>
        private const string Form = "/Lists/Trip%20Approval%20Tasks/Forms/TripLogTaskForm.aspx?List=3f2b7c1d-6e4a-4d8b-a2c9-5b1e0f7d3a62&mode=Edit&ID=";
        /// <summary>
        /// The form's field and button names carry this control prefix.
        /// </summary>
        private const string Control = "TripApprovalTaskControl1$";

        private static XElement Task(WebHost web, int id)
        {
            // Each call reloads the hive's farm.xml and finds the item by its UniqueId. The ID is
            // appended to a fixed prefix, so for ID 1 the key ends in "E51}".
            return XDocument.Load(Path.Combine(web.Host.Hive, "farm.xml")).Descendants("Item").Single(i => (string)i.Attribute("UniqueId") == "{9D4E2A1B-7C3F-4B5D-8E6A-1F0C2B3D4E5" + id + "}");
        }

        [Fact]
        public void ReviewerApprovesAnOpenTaskAndSeesACompletedOneReadOnly()
        {
            using (WebHost web = new WebHost())
            {
                web.Start();
                web.Get(Form + "1");
                Assert.Equal(200, web.Status);
                // No status radio is checked yet, so the first Post sends no status.
                Assert.DoesNotContain("checked=", web.Page);
                Assert.Contains("Please check the mileage.</textarea>", web.Page);

                Dictionary<string, string> values = new Dictionary<string, string> { { Control + "txtComments", "Mileage checked." } };
                // Without a status the form comes back with a 200 and a message, and the stored
                // task stays Open.
                web.Post(Form + "1", values, Control + "cmdOK");
                Assert.Equal(200, web.Status);
                Assert.Contains("Choose whether the trip is approved or rejected.", web.Page);
                Assert.Equal("Open", (string)Task(web, 1).Attribute("ApprovalTaskStatus"));

                // The comment entry stays in values, so this Post sends the comment and the
                // status.
                values[Control + "radStatus"] = "Approved";
                web.Post(Form + "1", values, Control + "cmdOK");
                // A successful save answers with a 302 redirect.
                Assert.Equal(302, web.Status);
                XElement task = Task(web, 1);
                Assert.Equal("Approved", (string)task.Attribute("ApprovalTaskStatus"));
                Assert.Equal("Mileage checked.", (string)task.Attribute("Comments"));
                Assert.Equal("Save", (string)task.Elements("Property").Single(p => (string)p.Attribute("Name") == "Command_ForHash").Attribute("Value"));

                web.Get(Form + "1");
                Assert.Contains("value=\"Approved\" checked=\"checked\"", web.Page);

                // Task 2 is already approved. Its comments box is disabled, and it has a Close
                // button and no OK button.
                web.Get(Form + "2");
                Assert.Contains("value=\"Approved\" checked=\"checked\"", web.Page);
                Assert.Contains("name=\"" + Control + "txtComments\" disabled=\"disabled\"", web.Page);
                Assert.Contains("Approved, enjoy the conference.</textarea>", web.Page);
                Assert.DoesNotContain(Control + "cmdOK", web.Page);
                Assert.Contains("value=\"Close\"", web.Page);
            }
        }
    }
}
