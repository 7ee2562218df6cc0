using System;

using Microsoft.SharePoint;

namespace SPaDevToolkit
{
	/// <summary>
	/// Base class for entities that are list items.
	/// </summary>
	[Serializable]
	public class SPaListItem<T> : SPaItem
		where T : SPaListItem<T>, new()
	{
		private Guid _UniqueID;
		private string _CreatedByLoginName = string.Empty;
		private string _CreatedByDisplayName = string.Empty;
		private string _LastModifiedByLoginName;
		private string _LastModifiedByDisplayName;
		private DateTime _LastModifiedDate;
		private DateTime _CreatedDate;
		private SPaListInfo _ParentList;
		private string _ContentTypeID;

		#region Constructors
		public SPaListItem()
		{
		}

		internal SPaListItem(SPListItem listItem)
			: base(listItem.ID, listItem.Fields)
		{
			// ParentList is rebuilt from the list's ID and web URL, so the item does not hold on
			// to the SharePoint objects it was read from.
			_ParentList = new SPaListInfo(listItem.ParentList.ID, listItem.ParentList.ParentWeb.Url);
			_UniqueID = listItem.UniqueId;
			// Only the editor's login name is filled in here, not the editor's display name or the
			// dates that GetListItem(SPaListInfo, int) sets.
			_LastModifiedByLoginName = (string)(new SPaFieldUserConverter()).GetField(listItem, "Editor", typeof(string));

			// SetProperties runs last, so a subclass override can read ID, UniqueID and
			// ParentList, which are already set.
			SetProperties(listItem);
		}
		#endregion

		#region Properties, standard
		#region UniqueID
		/// <summary>
		/// Gets the unique identifier of the list item.
		/// </summary>
		[System.ComponentModel.DisplayName("UniqueID")]
		[System.ComponentModel.Category("Advanced")]
		[System.ComponentModel.Description("Unique identifier of list item.")]
		public Guid UniqueID
		{
			get { return _UniqueID; }
			protected set { _UniqueID = value; }
		}
		#endregion

		#region LastModifiedByLoginName
		/// <summary>
		/// Gets the login name of the user that last modified the list item.
		/// </summary>
		[System.ComponentModel.Category("Advanced")]
		[System.ComponentModel.DisplayName("LastModifiedByLoginName")]
		[System.ComponentModel.Description("Login name of last user to modify list item.")]
		public string LastModifiedByLoginName
		{
			get { return _LastModifiedByLoginName; }
			protected set { _LastModifiedByLoginName = value; }
		}
		#endregion

		#region LastModifiedByDisplayName
		/// <summary>
		/// Gets the display name of the user that last modified the list item.
		/// </summary>
		[System.ComponentModel.DisplayName("LastModifiedByDisplayName")]
		[System.ComponentModel.Category("Advanced")]
		[System.ComponentModel.Description("Display name of last user to modify list item.")]
		public string LastModifiedByDisplayName
		{
			get { return _LastModifiedByDisplayName; }
			protected set { _LastModifiedByDisplayName = value; }
		}
		#endregion

		#region LastModifedDate
		/// <summary>
		/// Gets the date that was last modified the list item.
		/// </summary>
		public DateTime LastModifiedDate
		{
			get { return _LastModifiedDate; }
			protected set { _LastModifiedDate = value; }
		}
		#endregion

		#region CreatedByLoginName
		/// <summary>
		/// User that created the list item.
		/// </summary>
		public string CreatedByLoginName
		{
			get { return _CreatedByLoginName; }
			protected set { _CreatedByLoginName = value; }
		}
		#endregion

		#region CreatedByDisplayName
		/// <summary>
		/// Display name of user that created the list item.
		/// </summary>
		public string CreatedByDisplayName
		{
			get { return _CreatedByDisplayName; }
			protected set { _CreatedByDisplayName = value; }
		}
		#endregion

		#region CreatedDate
		/// <summary>
		/// Date and time the list item was created.
		/// </summary>
		public DateTime CreatedDate
		{
			get { return _CreatedDate; }
			protected set { _CreatedDate = value; }
		}
		#endregion

		#region ParentList
		/// <summary>
		/// Gets the SPaListInfo object for the list containing this item.
		/// </summary>
		public SPaListInfo ParentList
		{
			get { return _ParentList; }
			protected set { _ParentList = value; }
		}
		#endregion

		#region ContentTypeID
		/// <summary>
		/// Gets and sets the Content Type ID for this list item.
		/// </summary>
		public string ContentTypeID
		{
			get { return _ContentTypeID; }
			set { _ContentTypeID = value; }
		}
		#endregion
		#endregion

		#region Methods

		#region GetListItem
		/// <summary>
		/// Gets the SPaListItem corresponding to specified list and item ID.
		/// </summary>
		public static T GetListItem(SPaListInfo listInfo, int itemID)
		{
			// The item is loaded through its own SPSite and SPWeb, which are disposed before the
			// method returns, so it holds plain values only.
			T listItem = new T();
			using (SPSite spSite = new SPSite(listInfo.WebUrl))
			{
				using (SPWeb spWeb = spSite.OpenWeb())
				{
					SPList spList = spWeb.Lists[listInfo.ListID];
					// GetItemById throws if no item with this ID exists in the list.
					SPListItem spListItem = spList.GetItemById(itemID);

					listItem.ParentList = listInfo;
					listItem.ID = spListItem.ID;
					listItem.UniqueID = spListItem.UniqueId;
					// Fields are taken from the list here, whereas GetListItem(SPListItem) takes
					// them from the item.
					listItem.Fields = new SPaFieldCollection(spList.Fields);

					listItem.LastModifiedByLoginName = SPaFieldConverter.GetUserFieldLoginName(spListItem, "Editor");
					listItem.LastModifiedByDisplayName = SPaFieldConverter.GetUserFieldDisplayName(spListItem, "Editor");
					// The last-modified date is read from the field named "Last_x0020_Modified",
					// not from "Modified".
					listItem.LastModifiedDate = SPaFieldConverter.GetDateTimeField(spListItem, "Last_x0020_Modified");

					listItem.CreatedByLoginName = SPaFieldConverter.GetUserFieldLoginName(spListItem, "Author");
					listItem.CreatedByDisplayName = SPaFieldConverter.GetUserFieldDisplayName(spListItem, "Author");
					listItem.CreatedDate = SPaFieldConverter.GetDateTimeField(spListItem, "Created");

					// The content type ID is kept as a string so that Insert can turn it back into
					// an SPContentTypeId.
					listItem.ContentTypeID = spListItem.ContentType.Id.ToString();

					listItem.SetProperties(spListItem);
				}
			}
			return listItem;
		}
		#endregion

		#region CreateListItem
		public static T CreateListItem(SPaListInfo listInfo)
		{
			T spaListItem = new T();

			spaListItem.ParentList = listInfo;
			// Create only marks the item as new, so nothing is written to the list until Save is
			// called.
			spaListItem.Create();

			return spaListItem;
		}
		/// <summary>
		/// Creates an in-memory SPaListItem in the specified list with the specified content type.
		/// </summary>
		public static T CreateListItem(SPaListInfo listInfo, string contentTypeId)
		{
			T spaListItem = new T();

			spaListItem.ParentList = listInfo;
			spaListItem.ContentTypeID = contentTypeId;
			spaListItem.Create();

			return spaListItem;
		}
		#endregion

		#region GetListItem
		/// <summary>
		/// Creates a SPaListItem from an SPListItem.
		/// </summary>
		internal static T GetListItem(SPListItem listItem)
		{
			T spaListItem = new T();

			spaListItem.ParentList = new SPaListInfo(listItem.ParentList.ID, listItem.ParentList.ParentWeb.Url);
			spaListItem.ID = listItem.ID;
			spaListItem.UniqueID = listItem.UniqueId;
			spaListItem.Fields = new SPaFieldCollection(listItem.Fields);

			spaListItem.LastModifiedByLoginName = (string)(new SPaFieldUserConverter()).GetField(listItem, "Editor", typeof(string));
			spaListItem.LastModifiedByDisplayName = SPaFieldConverter.GetUserFieldDisplayName(listItem, "Editor");
			spaListItem.LastModifiedDate = SPaFieldConverter.GetDateTimeField(listItem, "Last_x0020_Modified");
			spaListItem.CreatedByLoginName = SPaFieldConverter.GetUserFieldLoginName(listItem, "Author");
			spaListItem.CreatedByDisplayName = SPaFieldConverter.GetUserFieldDisplayName(listItem, "Author");
			spaListItem.CreatedDate = SPaFieldConverter.GetDateTimeField(listItem, "Created");
			spaListItem.ContentTypeID = listItem.ContentType.Id.ToString();

			spaListItem.SetProperties(listItem);

			return spaListItem;
		}
		#endregion

		#region Delete
		/// <summary>
		/// Deletes the SPaListItem from the parent list.
		/// </summary>
		public override void Delete()
		{
			using (SPSite spSite = new SPSite(ParentList.WebUrl))
			{
				using (SPWeb spWeb = spSite.OpenWeb())
				{
					SPList spList = spWeb.Lists[this.ParentList.ListID];
					SPListItem listItem = spList.GetItemById(this.ID);

					listItem.Delete();
				}
			}
		}
		#endregion

		#region Create
		/// <summary>
		/// Initializes an instance of an SPaListItem.
		/// </summary>
		protected override void Create()
		{
			// While _IsNew is set, Save inserts a new item instead of updating the one with this
			// ID.
			_IsNew = true;
		}
		#endregion

		#region Save
		/// <summary>
		/// Saves an SPaListItem.
		/// </summary>
		public override void Save()
		{
			// Save chooses between Insert and Update using _IsNew, so an item that came from
			// GetListItem is always updated.
			if (_IsNew)
				Insert();
			else
				Update();

			// After a successful Save the item counts as saved, and the next Save updates it. If
			// Insert or Update throws, this line is not reached and the flag is unchanged.
			_IsNew = false;
		}
		#endregion

		#region Insert
		/// <summary>
		/// Inserts an SPaListItem into a list.
		/// </summary>
		protected override void Insert()
		{
			using (SPSite spSite = new SPSite(ParentList.WebUrl))
			{
				using (SPWeb spWeb = spSite.OpenWeb())
				{
					SPList spList = spWeb.Lists[this.ParentList.ListID];

					// Items.Add returns an item that is not stored in the list until Update is
					// called.
					SPListItem listItem = spList.Items.Add();

					if (!String.IsNullOrEmpty(_ContentTypeID))
					{
						// The indexer throws if the list has no content type with this ID.
						SPContentType spContentType = spList.ContentTypes[new SPContentTypeId(_ContentTypeID)];
						listItem["ContentTypeId"] = spContentType.Id;
						// The content type is stored in its own Update, before SetFields runs, so
						// the fields are written against that content type.
						listItem.Update();
					}

					SetFields(listItem);

					// Added this to get new id, etc.
					listItem.Update();

					// ID and UniqueId only hold their final values after the Update above.
					this.ID = listItem.ID;
					this._UniqueID = listItem.UniqueId;
					this._IsNew = false;
				}
			}
		}
		#endregion

		#region Update
		/// <summary>
		/// Updates an SPaListItem.
		/// </summary>
		protected override void Update()
		{
			using (SPSite spSite = new SPSite(ParentList.WebUrl))
			{
				using (SPWeb spWeb = spSite.OpenWeb())
				{
					SPList spList = spWeb.Lists[this.ParentList.ListID];

					// Update needs an item that already exists, so ID must be the ID of an item
					// that has been saved.
					SPListItem listItem = spList.GetItemById(this.ID);

					SetFields(listItem);
					listItem.Update();
				}
			}
		}
		#endregion

		#region SetFields
		/// <summary>
		/// Must be overridden to set fields using SPaFieldConverter objects.
		/// </summary>
		protected virtual void SetFields(SPListItem listItem)
		{
		}
		#endregion

		#region SetProperties
		/// <summary>
		/// Must be overridden to set properties using SPaFieldConverter objects.
		/// </summary>
		protected virtual void SetProperties(SPListItem listItem)
		{
		}
		#endregion
		#endregion
	}
}
