/*
 * Tests for the toolkit's typed lists, typed items, field converters and workflow tasks, run
 * against a farm of each test's own. Every test first calls TestFarm.Open, which copies farm.xml
 * into a fresh hive, so items a test adds, changes or deletes are gone for the next test. Trip
 * maps the Trips columns to public fields through its SetProperties and SetFields overrides.
 * TripList and TaskItem add no members and use only what their base classes give. Some tests work
 * on raw SPListItem objects and call the converters directly, so they check what is stored and not
 * just the typed view.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Microsoft.SharePoint;
using Xunit;

namespace SPaDevToolkit.Tests
{
    /// <summary>
    /// The member names match the Visit choices, which read back as "Business", "Personal" and
    /// "Other", so GetChoiceField can turn the choice text into the member of the same name.
    /// </summary>
    public enum Visit { Business, Personal, Other }

    /// <summary>
    /// Used for the multi-choice Colors field, which stores an array such as Green and Blue as
    /// ";#Green;#Blue;#".
    /// </summary>
    public enum Color { Red, Green, Blue }

    /// <summary>
    /// Monday is not one of Visit's choices, so writing it to Visit must throw
    /// InvalidCastException.
    /// </summary>
    public enum Weekday { Monday, Tuesday }

    [Serializable]
    public class Trip : SPaListItem<Trip>
    {
        public string Title;
        public double Miles;
        public string[] People;
        public Visit Visit;

        /// <summary>
        /// Copies the item's columns into the fields. People becomes an array of login names, and
        /// the Visit choice text becomes the Visit member of the same name.
        /// </summary>
        protected override void SetProperties(SPListItem listItem)
        {
            Title = SPaFieldConverter.GetStringField(listItem, "Title");
            Miles = SPaFieldConverter.GetDoubleField(listItem, "Miles");
            People = SPaFieldConverter.GetMultiUserFieldLoginNameAsArray(listItem, "People");
            Visit = (Visit)SPaFieldConverter.GetChoiceField(listItem, "Visit", typeof(Visit));
        }

        /// <summary>
        /// Writes back only Title, Miles and Visit. People is read but not written here.
        /// </summary>
        protected override void SetFields(SPListItem listItem)
        {
            SPaFieldConverter.SetStringField(listItem, "Title", Title);
            SPaFieldConverter.SetDoubleField(listItem, "Miles", Miles);
            SPaFieldConverter.SetChoiceField(listItem, "Visit", Visit);
        }
    }

    /// <summary>
    /// GetList, Title, Description, Fields and Items all come from the SPaList base.
    /// </summary>
    public class TripList : SPaList<TripList, Trip>
    {
    }

    [Serializable]
    public class TaskItem : SPaWorkflowTask<TaskItem>
    {
    }

    /// <summary>
    /// J6-J9: the toolkit's lists, items, converters and tasks on a farm of the test's own.
    /// </summary>
    public class ToolkitTests
    {
        [Fact]
        public void GetListGivesTheListAndItsItemsAsTypedItems()
        {
            // Gives this test its own copy of the farm, so the item IDs and counts below start
            // from the file's contents.
            TestFarm.Open();
            TripList list = TripList.GetList(TestFarm.Trips);
            Assert.Equal("Trips", list.Title);
            Assert.Equal("Trips of the team", list.Description);
            // Half is a calculated field. Besides finding the field, this checks that it points
            // back to the Trips list.
            Assert.Contains(list.Fields, f => f.InternalName == "Half" && f.ParentList.ListID == TestFarm.Trips.ListID);
            // The starting Trips list holds exactly one item, "Kickoff" with ID 1. That is why the
            // next new item gets ID 2.
            Trip trip = Assert.Single(list.Items);
            Assert.Equal("Kickoff", trip.Title);
            Assert.Equal(12.5, trip.Miles);
            Assert.Equal(new[] { @"SPADEV\alice", @"SPADEV\bob" }, trip.People);
            Assert.Equal(@"SPADEV\bob", trip.LastModifiedByLoginName);
            Assert.Equal("Bob Stone", trip.LastModifiedByDisplayName);
            Assert.Equal(new DateTime(2008, 7, 3, 11, 0, 0), trip.LastModifiedDate);
            Assert.Equal(@"SPADEV\alice", trip.CreatedByLoginName);
            Assert.Equal("Alice Walker", trip.CreatedByDisplayName);
            Assert.Equal(new DateTime(2008, 7, 2, 10, 0, 0), trip.CreatedDate);
            Assert.Equal("0x0100AA", trip.ContentTypeID);
        }

        [Fact]
        public void ListItemIsCreatedSavedReadAndDeleted()
        {
            TestFarm.Open();
            // CreateListItem returns an unsaved item. IsNew stays true until the first Save.
            Trip trip = Trip.CreateListItem(TestFarm.Trips);
            Assert.True(trip.IsNew);
            trip.Title = "Review";
            trip.Visit = Visit.Personal;
            trip.Save();
            Assert.False(trip.IsNew);
            // The new item gets ID 2 because the copied list holds only item 1.
            Assert.Equal(2, trip.ID);
            Assert.NotEqual(Guid.Empty, trip.UniqueID);

            // A second Save on the same object updates item 2 rather than adding an item, so the
            // list still counts 2.
            trip.Miles = 3;
            trip.Save();
            Assert.Equal(2, TripList.GetList(TestFarm.Trips).Items.Count);

            Trip read = Trip.GetListItem(TestFarm.Trips, 2);
            Assert.Equal("Review", read.Title);
            Assert.Equal(3, read.Miles);
            Assert.Equal(Visit.Personal, read.Visit);
            Assert.Equal(trip.UniqueID, read.UniqueID);
            Assert.Equal("0x0100AA", read.ContentTypeID);
            // Saves made from this process are recorded under SPADEV\administrator.
            Assert.Equal(@"SPADEV\administrator", read.CreatedByLoginName);
            Assert.Equal("Administrator", read.CreatedByDisplayName);
            Assert.Equal("Administrator", read.LastModifiedByDisplayName);
            // Only the date part is compared, because the time of the save varies.
            Assert.Equal(DateTime.Today, read.CreatedDate.Date);
            Assert.Equal(DateTime.Today, read.LastModifiedDate.Date);

            // This overload picks the content type, so the saved item keeps 0x0100BB instead of
            // the 0x0100AA that items get above.
            Trip typed = Trip.CreateListItem(TestFarm.Trips, "0x0100BB");
            typed.Save();
            Assert.Equal("0x0100BB", Trip.GetListItem(TestFarm.Trips, typed.ID).ContentTypeID);

            // Deleting through the separately read copy removes item 2. GetListItem on a missing
            // ID throws ArgumentException.
            read.Delete();
            Assert.Throws<ArgumentException>(() => Trip.GetListItem(TestFarm.Trips, 2));
        }

        [Fact]
        public void ConvertersWriteAndReadEveryKindOfField()
        {
            TestFarm.Open();
            // TestFarm.Item returns the raw SPListItem. The writes below reach the farm only when
            // item.Update is called.
            SPListItem item = TestFarm.Item("Trips", 1);
            SPaFieldConverter.SetDateTimeField(item, "Day", new DateTime(2008, 7, 4));
            SPaFieldConverter.SetBooleanField(item, "Done", true);
            SPaFieldConverter.SetDecimalField(item, "Expenses", 31m);
            SPaFieldConverter.SetChoiceField(item, "Visit", Visit.Other);
            // The generic SetField with an enum array writes a multi-choice value, stored as
            // checked further down.
            SPaFieldConverter.SetField(item, "Colors", new[] { Color.Green, Color.Blue });
            // Guid.Empty is passed for the list, yet the value reads back with the Trips list ID.
            SPaFieldConverter.SetLookupField(item, "Place", new SPaLookupFieldValue(2, "Rome", TestFarm.Url, Guid.Empty));
            SPaFieldConverter.SetMultiLookupField(item, "Places", new[] { new SPaLookupFieldValue(2, "Rome", TestFarm.Url, Guid.Empty) });
            SPaFieldConverter.SetUserFieldLoginName(item, "Owner", @"SPADEV\bob");
            // Several logins are given as one comma-separated string.
            SPaFieldConverter.SetMultiUserFieldLoginNameAsString(item, "People", @"SPADEV\bob,SPADEV\administrator");
            SPaFieldConverter.SetUrlField(item, "Link", "http://example.org/review");
            item.Update();

            // The item is fetched again so that stored values are read, not the ones set in
            // memory.
            item = TestFarm.Item("Trips", 1);
            Assert.Equal(new DateTime(2008, 7, 4), SPaFieldConverter.GetDateTimeField(item, "Day"));
            Assert.True(SPaFieldConverter.GetBooleanField(item, "Done"));
            Assert.Equal(15.5m, SPaFieldConverter.GetCalculatedField(item, "Half", typeof(decimal)));
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma. Both the explicit InvariantCulture overload and
            // the static helper must still read 15.5. The finally block puts the thread's culture
            // back so later code is unaffected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(15.5m, new SPaFieldCalculatedConverter().GetField(item, "Half", typeof(decimal), CultureInfo.InvariantCulture));
                Assert.Equal(15.5m, SPaFieldConverter.GetCalculatedField(item, "Half", typeof(decimal)));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal(Visit.Other, SPaFieldConverter.GetChoiceField(item, "Visit", typeof(Visit)));
            SPaChoiceFieldValue choice = SPaFieldConverter.GetChoiceField(item, "Visit");
            Assert.Equal("Other", choice.Value);
            Assert.Equal(new[] { "Business", "Personal", "Other" }, choice.Choices);
            // The raw multi-choice value puts ";#" before, between and after the values.
            Assert.Equal(";#Green;#Blue;#", item["Colors"]);
            Assert.Equal(new[] { Color.Green, Color.Blue }, SPaFieldConverter.GetField<Color>(item, "Colors"));
            Assert.Equal(new[] { Color.Green, Color.Blue }, (Color[])new SPaFieldMultiChoiceConverter().GetField(item, "Colors", typeof(Color[])));
            SPaLookupFieldValue place = SPaFieldConverter.GetLookupField(item, "Place");
            Assert.Equal(2, place.LookupID);
            Assert.Equal("Rome", place.LookupValue);
            Assert.Equal(TestFarm.Trips.ListID, place.LookupListInfo.ListID);
            Assert.Equal("Rome", Assert.Single(SPaFieldConverter.GetMultiLookupField(item, "Places")).LookupValue);
            // The raw user value is an ID and a display name joined by ";#". The converters below
            // resolve the login and the display name from it.
            Assert.Equal("8;#Bob Stone", item["Owner"]);
            Assert.Equal(@"SPADEV\bob", SPaFieldConverter.GetUserFieldLoginName(item, "Owner"));
            Assert.Equal("Bob Stone", SPaFieldConverter.GetUserFieldDisplayName(item, "Owner"));
            Assert.Equal(new[] { @"SPADEV\bob", @"SPADEV\administrator" }, SPaFieldConverter.GetMultiUserFieldLoginNameAsArray(item, "People"));
            Assert.Equal("Bob Stone,Administrator", SPaFieldConverter.GetMultiUserFieldDisplayNameAsString(item, "People"));
            Assert.Equal("http://example.org/review", SPaFieldConverter.GetUrlField(item, "Link"));
            // This raw value is set in memory only. The reader drops the type before the first
            // ";#" and keeps the rest, so the "; " inside the value survives.
            item["Half"] = "string;#Paris; Rome";
            Assert.Equal("Paris; Rome", SPaFieldConverter.GetCalculatedField(item, "Half", typeof(string)));
            // Raw multi-user text pairs each ID with a name. The login string joins the entries
            // with commas, and an entry without a domain login (Approvers) comes back as its name.
            item["People"] = @"7;#SPADEV\alice;#5;#Approvers";
            Assert.Equal(@"SPADEV\alice,Approvers", SPaFieldConverter.GetMultiUserFieldLoginNameAsString(item, "People"));
            // Called through the base type, CanGetField reports that a URL field can be read as a
            // string.
            SPaFieldConverter urlConverter = new SPaFieldUrlConverter();
            Assert.True(urlConverter.CanGetField(item, "Link", typeof(string)));

            // Clearing: the multi-lookup reads back empty, the user null, the users an empty string.
            SPaFieldConverter.SetMultiLookupField(item, "Places", null);
            SPaFieldConverter.SetUserFieldLoginName(item, "Owner", "");
            SPaFieldConverter.SetMultiUserFieldLoginNameAsString(item, "People", null);
            // The clearing writes are saved and the item fetched again, so the empty results below
            // are what is stored.
            item.Update();
            item = TestFarm.Item("Trips", 1);
            Assert.Empty(SPaFieldConverter.GetMultiLookupField(item, "Places"));
            Assert.Equal("", SPaFieldConverter.GetMultiUserFieldLoginNameAsString(item, "People"));
            Assert.Null(SPaFieldConverter.GetUserFieldLoginName(item, "Owner"));
        }

        [Fact]
        public void ConvertersRefuseUnknownFieldsWrongTypesAndValuesOutsideTheChoices()
        {
            TestFarm.Open();
            SPListItem item = TestFarm.Item("Trips", 1);
            // An unknown field name throws ArgumentOutOfRangeException rather than returning null.
            Assert.Throws<ArgumentOutOfRangeException>(() => SPaFieldConverter.GetStringField(item, "Nowhere"));
            // Calculated fields are read-only through their converter.
            Assert.Throws<NotSupportedException>(() => new SPaFieldCalculatedConverter().SetField(item, "Half", 3m));
            // A string or an enum value outside Visit's choices is refused with
            // InvalidCastException.
            Assert.Throws<InvalidCastException>(() => SPaFieldConverter.SetChoiceField(item, "Visit", "Elsewhere"));
            Assert.Throws<InvalidCastException>(() => SPaFieldConverter.SetChoiceField(item, "Visit", Weekday.Monday));
            // Colors is a multi-choice field, so it cannot be read as a single Visit value in
            // either form.
            Assert.Throws<InvalidCastException>(() => SPaFieldConverter.GetChoiceField(item, "Colors", typeof(Visit)));
            Assert.Throws<InvalidCastException>(() => SPaFieldConverter.GetField<Visit>(item, "Colors"));
            // The lookup converter accepts SPaLookupFieldValue, not a bare ID.
            Assert.Throws<InvalidCastException>(() => new SPaFieldLookupConverter().SetField(item, "Place", 2));
            // An unknown login makes SharePoint throw SPException when the user is resolved.
            Assert.Throws<SPException>(() => SPaFieldConverter.SetUserFieldLoginName(item, "Owner", @"SPADEV\nobody"));
            // The Value setter checks the new value against Choices.
            Assert.Throws<ArgumentOutOfRangeException>(() => SPaFieldConverter.GetChoiceField(item, "Visit").Value = "Elsewhere");
        }

        [Fact]
        public void TaskMapsItsFieldsAndWorkflowTaskSavesThroughAlterTask()
        {
            // The hive path is kept so farm.xml can be read directly after the save.
            string hive = TestFarm.Open();
            // Priority, Status, AssignedTo, DueDate, WorkflowName and the others all come from
            // SPaWorkflowTask, since TaskItem adds nothing.
            TaskItem task = TaskItem.GetListItem(TestFarm.Tasks, 1);
            Assert.Equal("(2) Normal", task.Priority.Value);
            Assert.Equal("Not Started", task.Status.Value);
            Assert.Equal(@"SPADEV\alice", task.AssignedTo);
            Assert.Equal("Please approve", task.Description);
            Assert.Equal(new DateTime(2008, 7, 10), task.DueDate);
            Assert.Equal("Approve the trip", task.Title);
            Assert.Equal("Trip approval", task.WorkflowName);
            Assert.Equal(new Guid("EEEEEEEE-0000-0000-0000-000000000001"), task.WorkflowInstanceID);

            task.Status.Value = "Completed";
            task.PercentComplete = 1;
            task.AssignedTo = @"SPADEV\bob";
            // The string passed to Save is stored as the task's Command_ForHash property, which
            // the typed item does not expose. That is why farm.xml is read next.
            task.Save("Approve");

            TaskItem read = TaskItem.GetListItem(TestFarm.Tasks, 1);
            Assert.Equal("Completed", read.Status.Value);
            Assert.Equal(1, read.PercentComplete);
            Assert.Equal(@"SPADEV\bob", read.AssignedTo);
            XElement stored = XDocument.Load(Path.Combine(hive, "farm.xml")).Descendants("Item").Single(i => (string)i.Attribute("Title") == "Approve the trip");
            Assert.Equal("Approve", stored.Elements("Property").Single(p => (string)p.Attribute("Name") == "Command_ForHash").Attribute("Value").Value);

            // A new task needs no priority and no status.
            TaskItem created = TaskItem.CreateListItem(TestFarm.Tasks);
            created.Title = "Book the hotel";
            created.AssignedTo = @"SPADEV\alice";
            created.DueDate = new DateTime(2008, 7, 12);
            created.Save();
            read = TaskItem.GetListItem(TestFarm.Tasks, created.ID);
            Assert.Equal("Book the hotel", read.Title);
            // A task saved without a status reads back with a null Status value.
            Assert.Null(read.Status.Value);

            // Nor an assignee.
            created = TaskItem.CreateListItem(TestFarm.Tasks);
            created.Title = "Find a sitter";
            created.Save();
            Assert.Null(TaskItem.GetListItem(TestFarm.Tasks, created.ID).AssignedTo);
        }
    }
}
