// Stand-in for SharePoint's Microsoft.SharePoint.Workflow.SPWorkflowTask.AlterTask.
using System.Collections;

namespace Microsoft.SharePoint.Workflow
{
    public static class SPWorkflowTask
    {
        /// <summary>
        /// Writes the values whose keys are fields of the task into those fields, keeps the other keys as the
        /// task's extended properties (where the workflow reads them) and updates the task.
        /// </summary>
        public static bool AlterTask(SPListItem task, Hashtable htData, bool fSynchronous)
        {
            foreach (DictionaryEntry entry in htData)
            {
                string key = (string)entry.Key;
                if (task.Fields.ContainsField(key))
                    task[key] = entry.Value;
                else
                    task.SetProperty(key, entry.Value);
            }
            task.Update();
            return true;
        }
    }
}
