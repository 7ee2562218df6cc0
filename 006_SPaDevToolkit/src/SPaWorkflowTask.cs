/*
 * Typed workflow task that saves its changes through SharePoint's workflow task update. Saving
 * runs the base field writes first. It then fills a hashtable with the task values and a command,
 * and passes that table to SPWorkflowTask.AlterTask. Each value is stored under its field name and
 * again under the name with "_ForHash" appended, and GetTaskField reads only the suffixed copy.
 * Loading adds the workflow name and instance ID to the base properties.
 */
using System;
using System.Collections;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Workflow;
using Microsoft.SharePoint.Utilities;
using System.Web.UI;
using System.Web;
using Microsoft.SharePoint.WebControls;

namespace SPaDevToolkit
{
  [Serializable]
  public class SPaWorkflowTask<TTask> : SPaTask<TTask>
    where TTask : SPaWorkflowTask<TTask>, new()
  {
    protected string _Command = string.Empty;
    private string _WorkflowName = string.Empty;
    private Guid _WorkflowInstanceID = Guid.Empty;

    public string WorkflowName
    {
      get
      {
        return _WorkflowName;
      }
      set
      {
        _WorkflowName = value;
      }
    }

    public Guid WorkflowInstanceID
    {
      get
      {
        return _WorkflowInstanceID;
      }
      set
      {
        _WorkflowInstanceID = value;
      }
    }

    /// <summary>
    /// Writes both keys. A value added under one key only would not be seen by GetTaskField, which
    /// reads the "_ForHash" copy.
    /// </summary>
    public static void SetTaskField(string fieldName, object value, Hashtable ht)
    {
      ht[fieldName] = value;
      ht[fieldName + "_ForHash"] = value;
    }

    /// <summary>
    /// Returns null when the suffixed key is missing, even if the plain key is present.
    /// </summary>
    public static object GetTaskField(string fieldName, Hashtable ht)
    {
      try
      {
        if (ht.ContainsKey(fieldName + "_ForHash"))
        {
          return ht[fieldName + "_ForHash"];
        }
        else
          return null;
      }
      catch (Exception)
      {
        throw;
      }
    }

    public static void AlterTask(SPListItem taskListItem, Hashtable ht, string command, bool redirectToSource)
    {
      try
      {
        // The command is added under the suffixed key only, next to the field values.
        ht["Command_ForHash"] = command;

        // The true argument makes the task update synchronous.
        SPWorkflowTask.AlterTask(taskListItem, ht, true);

        if (redirectToSource)
        {
          SPUtility.Redirect(taskListItem.ParentList.DefaultViewUrl, SPRedirectFlags.UseSource, HttpContext.Current);
        }
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Stores the command before saving, because SetFields reads _Command during the save.
    /// </summary>
    public void Save(string command)
    {
      _Command = command;
      base.Save();
    }

    protected override void SetProperties(SPListItem listItem)
    {
      _WorkflowName = SPaFieldConverter.GetStringField(listItem, "WorkflowName");
      _WorkflowInstanceID = SPaFieldConverter.GetGuidField(listItem, "WorkflowInstanceID");

      base.SetProperties(listItem);
    }

    /// <summary>
    /// The base write comes first. The workflow task update then writes Priority, Status and the
    /// other task values with the command.
    /// </summary>
    protected override void SetFields(SPListItem listItem)
    {
      base.SetFields(listItem);

      Hashtable ht = new Hashtable();
      SetTaskFields(ht);
      AlterTask(listItem, ht, _Command, false);
    }

    /// <summary>
    /// Override this to add more values. Call the base method so the standard task values are still
    /// sent.
    /// </summary>
    protected virtual void SetTaskFields(Hashtable ht)
    {
      SetTaskField("Priority", (string)Priority, ht);
      SetTaskField("Status", (string)Status, ht);
      SetTaskField("PercentComplete", PercentComplete, ht);

      using (SPSite site = new SPSite(ParentList.WebUrl))
      {
        using (SPWeb web = site.OpenWeb())
        {
          // AssignedTo must be a login name known to the web, because the stored value needs that
          // user's ID. An unassigned task leaves it out of the update.
          if (!string.IsNullOrEmpty(AssignedTo))
          {
            SPUser user = web.AllUsers[AssignedTo];
            SPFieldUserValue assign = new SPFieldUserValue(web, user.ID, AssignedTo);
            SetTaskField("AssignedTo", assign, ht);
          }
        }
      }

      SetTaskField("Body", Description, ht);

      // DateTime.MinValue marks an unset date, and such a date is left out of the update rather
      // than written.
      if (DueDate != DateTime.MinValue)
        SetTaskField("DueDate", DueDate, ht);
      if (StartDate != DateTime.MinValue)
        SetTaskField("StartDate", StartDate, ht);

      SetTaskField("Title", Title, ht);
    }
  }
}
