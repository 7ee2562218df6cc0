/*
 * Maps one trip log entry between a SharePoint list item and typed fields. SetProperties reads
 * each column through SPaFieldConverter into the private fields, SetFields writes them back, and
 * Create sets defaults for a new entry; each override then calls its base version. HalfOfExpenses
 * is only read, since SetFields does not write it.
 */
using System;
using System.Web;

using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using System.Security.Permissions;
using SPaDevToolkit;

namespace SpaDevSimpleFormSample {
	/// <summary>
	/// Passes its own type to the SPaListItem base and overrides its SetProperties, SetFields and
	/// Create methods.
	/// </summary>
	[Serializable]
	public class TripLogListItem : SPaListItem<TripLogListItem> {

		#region Fields

		private DateTime _TripDate;
		/// <summary>
		/// Purpose, Description and TripApprovalStatus start empty rather than null, while _MetWith
		/// and _Link stay null until read or set.
		/// </summary>
		private string _Purpose = string.Empty;
		private string _Description = string.Empty;
		private decimal _TotalMiles;
		private string[] _MetWith;
		private decimal _Expenses;
		private decimal _HalfOfExpenses;
		private string _Link;
		private VisitType _VisitType;
		private string _TripApprovalStatus = string.Empty;

		#endregion

		#region Properties

		public DateTime TripDate {
			get { return _TripDate; }
			set { _TripDate = value; }
		}

		public string Purpose {
			get { return _Purpose; }
			set { _Purpose = value; }
		}

		public string Description {
			get { return _Description; }
			set { _Description = value; }
		}

		public decimal TotalMiles {
			get { return _TotalMiles; }
			set { _TotalMiles = value; }
		}

		public string[] MetWith {
			get { return _MetWith; }
			set { _MetWith = value; }
		}

		public decimal Expenses {
			get { return _Expenses; }
			set { _Expenses = value; }
		}

		public decimal HalfOfExpenses {
			get { return _HalfOfExpenses; }
			set { _HalfOfExpenses = value; }
		}

		public string Link {
			get { return _Link; }
			set { _Link = value; }
		}

		public VisitType VisitType {
			get { return _VisitType; }
			set { _VisitType = value; }
		}

		public string TripApprovalStatus {
			get { return _TripApprovalStatus; }
			set { _TripApprovalStatus = value; }
		}

		#endregion

		#region Constructors

		public TripLogListItem()
			: base() {
		}

		#endregion

		#region Methods

		protected override void SetProperties(SPListItem listItem) {
			// Internal column names encode spaces as _x0020_, so "Trip_x0020_Date" is the column
			// displayed as Trip Date.
			this._TripDate = SPaFieldConverter.GetDateTimeField(listItem, "Trip_x0020_Date");
			// Purpose is stored in the list's Title column.
			this._Purpose = SPaFieldConverter.GetStringField(listItem, "Title");
			this._Description = SPaFieldConverter.GetStringField(listItem, "Description");
			this._TotalMiles = SPaFieldConverter.GetDecimalField(listItem, "Total_x0020_Miles");
			// Each array element holds one user's login name.
			this._MetWith = SPaFieldConverter.GetMultiUserFieldLoginNameAsArray(listItem, "MetWith");
			this._Expenses = SPaFieldConverter.GetDecimalField(listItem, "Expenses");
			// The cast works only if the converter returns a boxed decimal for the calculated
			// column.
			this._HalfOfExpenses = (decimal)SPaFieldConverter.GetCalculatedField(listItem, "HalfOfExpenses", typeof(decimal));
			this._Link = SPaFieldConverter.GetUrlField(listItem, "Link");
			// The choice text is converted to the VisitType enum and cast back from object.
			this._VisitType = (VisitType)SPaFieldConverter.GetChoiceField(listItem, "VisitType", typeof(VisitType));
			this._TripApprovalStatus = SPaFieldConverter.GetStringField(listItem, "TripApprovalStatus");
			base.SetProperties(listItem);
		}

		protected override void SetFields(SPListItem listItem) {
			SPaFieldConverter.SetDateTimeField(listItem, "Trip_x0020_Date", this._TripDate);
			SPaFieldConverter.SetStringField(listItem, "Title", this._Purpose);
			SPaFieldConverter.SetStringField(listItem, "Description", this._Description);
			SPaFieldConverter.SetDecimalField(listItem, "Total_x0020_Miles", this._TotalMiles);
			SPaFieldConverter.SetMultiUserFieldLoginNameAsArray(listItem, "MetWith", this._MetWith);
			SPaFieldConverter.SetDecimalField(listItem, "Expenses", this._Expenses);
			// Reads the Link property, which returns the same value as _Link.
			SPaFieldConverter.SetUrlField(listItem, "Link", this.Link);
			// HalfOfExpenses is left out here because its column is calculated by SharePoint.
			SPaFieldConverter.SetChoiceField(listItem, "VisitType", this._VisitType);
			SPaFieldConverter.SetStringField(listItem, "TripApprovalStatus", this._TripApprovalStatus);
			base.SetFields(listItem);
		}

		protected override void Create() {
			// Keeps only the date part, so a 14:30 timestamp becomes 00:00 of the same day, and
			// the status starts as Open.
			this._TripDate = DateTime.Now.Date;
			this._TripApprovalStatus = "Open";
			base.Create();
		}

		#endregion
	}
}
