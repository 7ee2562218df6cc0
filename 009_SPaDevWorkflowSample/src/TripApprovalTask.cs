using System;
using System.Collections;

using Microsoft.SharePoint;
using SPaDevToolkit;

namespace SPaDevWorkflowSample
{
	/// <summary>
	/// Task of the trip approval workflow: the reviewer's decision and comments, handed to the
	/// workflow with the other task fields.
	/// </summary>
	[Serializable]
	public class TripApprovalTask : SPaWorkflowTask<TripApprovalTask>
	{
		private SPaChoiceFieldValue _ApprovalTaskStatus;
		private string _Comments = string.Empty;

		/// <summary>
		/// "Open" until the reviewer decides.
		/// </summary>
		public SPaChoiceFieldValue ApprovalTaskStatus
		{
			get { return _ApprovalTaskStatus; }
			set { _ApprovalTaskStatus = value; }
		}

		public string Comments
		{
			get { return _Comments; }
			set { _Comments = value; }
		}

		protected override void SetProperties(SPListItem listItem)
		{
			_ApprovalTaskStatus = SPaFieldConverter.GetChoiceField(listItem, "ApprovalTaskStatus");
			_Comments = SPaFieldConverter.GetStringField(listItem, "Comments");

			base.SetProperties(listItem);
		}

		protected override void SetTaskFields(Hashtable ht)
		{
			SetTaskField("ApprovalTaskStatus", _ApprovalTaskStatus.Value, ht);
			SetTaskField("Comments", _Comments, ht);

			base.SetTaskFields(ht);
		}
	}
}
