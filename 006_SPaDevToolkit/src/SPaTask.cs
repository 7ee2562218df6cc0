/*
 * Maps a SharePoint task item to typed properties. SPaListItem calls SetProperties after loading
 * an item, reading each task field through the static SPaFieldConverter helpers. It calls
 * SetFields in Insert and Update just before listItem.Update(), writing the properties back. Each
 * override ends by calling the base method, so further subclasses and the base class keep their
 * part of the chain.
 */
using System;

using Microsoft.SharePoint;

namespace SPaDevToolkit
{
	[Serializable]
	public class SPaTask<TTask> : SPaListItem<TTask>
		where TTask : SPaTask<TTask>, new()
	{
		private SPaChoiceFieldValue _Priority;
		private SPaChoiceFieldValue _Status;
		private double _PercentComplete;
		private string _AssignedTo = string.Empty;
		private string _Description = string.Empty;
		private DateTime _DueDate;
		private DateTime _StartDate;
		private string _Title = string.Empty;

		public SPaChoiceFieldValue Priority
		{
			get { return _Priority; }
			set { _Priority = value; }
		}

		public SPaChoiceFieldValue Status
		{
			get { return _Status; }
			set { _Status = value; }
		}

		public double PercentComplete
		{
			get { return _PercentComplete; }
			set { _PercentComplete = value; }
		}

		public string AssignedTo
		{
			get { return _AssignedTo; }
			set { _AssignedTo = value; }
		}

		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}

		public DateTime DueDate
		{
			get { return _DueDate; }
			set { _DueDate = value; }
		}

		public DateTime StartDate
		{
			get { return _StartDate; }
			set { _StartDate = value; }
		}

		public string Title
		{
			get { return _Title; }
			set { _Title = value; }
		}

		protected override void SetProperties(SPListItem listItem)
		{
			// Priority and Status are read as choice values, not enums, so any choice text the
			// list defines is accepted.
			_Priority = SPaFieldConverter.GetChoiceField(listItem, "Priority");
			_Status = SPaFieldConverter.GetChoiceField(listItem, "Status");
			_PercentComplete = SPaFieldConverter.GetDoubleField(listItem, "PercentComplete");
			// Only the login name of the assigned user is kept, and SetFields writes it back by
			// login name.
			_AssignedTo = SPaFieldConverter.GetUserFieldLoginName(listItem, "AssignedTo");
			// The Description property is backed by the task's Body field, and SetFields writes it
			// to the same field.
			_Description = SPaFieldConverter.GetStringField(listItem, "Body");
			_DueDate = SPaFieldConverter.GetDateTimeField(listItem, "DueDate");
			_StartDate = SPaFieldConverter.GetDateTimeField(listItem, "StartDate");
			_Title = SPaFieldConverter.GetStringField(listItem, "Title");

			base.SetProperties(listItem);
		}

		protected override void SetFields(SPListItem listItem)
		{
			// A null Priority or Status (as CreateListItem leaves them) leaves the field empty.
			SPaFieldConverter.SetChoiceField(listItem, "Priority", (string)_Priority);
			SPaFieldConverter.SetChoiceField(listItem, "Status", (string)_Status);
			SPaFieldConverter.SetDoubleField(listItem, "PercentComplete", _PercentComplete);
			SPaFieldConverter.SetUserFieldLoginName(listItem, "AssignedTo", _AssignedTo);
			SPaFieldConverter.SetStringField(listItem, "Body", _Description);
			// Both dates are written as held. An item made by CreateListItem and saved without
			// setting them writes the DateTime default.
			SPaFieldConverter.SetDateTimeField(listItem, "DueDate", _DueDate);
			SPaFieldConverter.SetDateTimeField(listItem, "StartDate", _StartDate);
			SPaFieldConverter.SetStringField(listItem, "Title", _Title);

			base.SetFields(listItem);
		}
	}
}
