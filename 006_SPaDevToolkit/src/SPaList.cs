using System;

using Microsoft.SharePoint;

namespace SPaDevToolkit
{
	/// <summary>
	/// Base class for entities that manage a SharePoint list.
	/// </summary>
	/// <remarks>
	/// Classes inheriting from SPaList expose properties and methods
	/// to get, create, delete, update and view lists and their items.
	/// With this class, there is no need to constantly work with the 
	/// SharePoint object model.
	/// </remarks>
	[Serializable]
	public class SPaList<TList, TItem> : SPaPeristedBase
		where TList : SPaList<TList, TItem>, new()
		where TItem : SPaListItem<TItem>, new()
	{
		private string _Title = string.Empty;
		private string _Description = string.Empty;
		private SPaFieldCollection _Fields;
		private SPaListItemCollection<TItem> _Items;
		private string _WebURL = string.Empty;

		#region Constructors
		public SPaList()
		{
		}
		#endregion

		#region Properties

		#region Title
		/// <summary>
		/// Gets the title of the list.
		/// </summary>
		public string Title
		{
			get { return _Title; }
			set { _Title = value; }
		}
		#endregion

		#region Description
		/// <summary>
		/// Gets the description of the list.
		/// </summary>
		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}
		#endregion

		#region Fields
		public SPaFieldCollection Fields
		{
			get { return _Fields; }
			set { _Fields = value; }
		}
		#endregion

		#region Items
		/// <summary>
		/// Gets the list items.
		/// </summary>
		public SPaListItemCollection<TItem> Items
		{
			// Items has no setter, so it is only set by GetList, and stays null on an SPaList
			// created with new.
			get { return _Items; }
		}
		#endregion

		#region WebURL
		/// <summary>
		/// Gets the URL of the web where this list resides.
		/// </summary>
		public string WebURL
		{
			get { return _WebURL; }
			set { _WebURL = value; }
		}
		#endregion
		#endregion

		#region Methods
		public static TList GetList(SPaListInfo listInfo)
		{
			TList spaList = new TList();
			using (SPSite spSite = new SPSite(listInfo.WebUrl))
			{
				using (SPWeb spWeb = spSite.OpenWeb())
				{
					SPList spList = spWeb.Lists[listInfo.ListID];

					spaList.Description = spList.Description;
					spaList.Fields = new SPaFieldCollection(spList.Fields);
					// Items wraps spList.Items, which was read while the SPWeb was open. The web
					// is disposed when this method returns.
					spaList._Items = new SPaListItemCollection<TItem>(spList.Items);
					spaList.Title = spList.Title;
					// WebURL is copied from listInfo, not read from spList, so it matches the URL
					// the list was opened with.
					spaList.WebURL = listInfo.WebUrl;
				}
			}
			return spaList;
		}
		#endregion
	}
}
