/*
 * When the feature is activated on a web, it creates a "Sample Trip Log" list from the
 * "SPaDevToolkit Trip Log" template and shows it on Quick Launch. It also points the Item content
 * type's New, Display and Edit forms at TripLogListForm.aspx, with a mode query value.
 * Deactivating the feature deletes that list.
 */
using System;
using System.Security.Permissions;
using Microsoft.SharePoint;

namespace SpaDevSimpleFormSample
{
    public class TripLogListFeatureReceiver : SPFeatureReceiver
    {
        public override void FeatureActivated(SPFeatureReceiverProperties properties)
        {
            SPWeb web = properties.Feature.Parent as SPWeb;
            SPListTemplate template = web.ListTemplates["SPaDevToolkit Trip Log"];
            Guid newListId = web.Lists.Add("Sample Trip Log", "Sample Trip Log created for SPaDevToolkit Simple Form Example", template);
            // Lists.Add returns only the ID, so the list is fetched to change its properties, and
            // Update persists them.
            SPList newList = web.Lists[newListId];
            newList.OnQuickLaunch = true;
            newList.Update();
            SPContentType contentType = newList.ContentTypes["Item"];
            // The mode value in each URL tells the shared form page which mode to open in.
            contentType.NewFormUrl = "Forms/TripLogListForm.aspx?mode=New";
            contentType.DisplayFormUrl = "Forms/TripLogListForm.aspx?mode=Display";
            contentType.EditFormUrl = "Forms/TripLogListForm.aspx?mode=Edit";
            contentType.Update();
        }
        public override void FeatureDeactivating(SPFeatureReceiverProperties properties)
        {
            SPWeb web = properties.Feature.Parent as SPWeb;
            // The list is found by the title given at creation.
            SPList list = web.Lists["Sample Trip Log"];
            list.Delete();
        }
        public override void FeatureInstalled(SPFeatureReceiverProperties properties)
        {
        }

        public override void FeatureUninstalling(SPFeatureReceiverProperties properties)
        {
        }
    }
}
