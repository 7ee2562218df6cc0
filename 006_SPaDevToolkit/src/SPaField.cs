/*
 * Keeps a SharePoint field as plain serializable data: its ID, internal name and, when it belongs
 * to a list, the list's ID and web URL. The collection class builds one such wrapper for each
 * field of a field collection. The wrappers hold no live SharePoint object after construction.
 */
using System;
using Microsoft.SharePoint;
using System.Xml.Serialization;

namespace SPaDevToolkit
{
  [Serializable]
  public class SPaField : SPaPeristedBase
  {
    #region Fields (3)

    private Guid _ID = Guid.Empty;
    private string _InternalName = string.Empty;
    private SPaListInfo _ParentList;
    #endregion Fields 

    #region Constructors (1)

    /// <summary>
    /// Copies the values once at construction, so later changes to the SPField are not reflected
    /// here.
    /// </summary>
    internal SPaField(SPField field)
    {
      _ID = field.Id;
      _InternalName = field.InternalName;
      // Storing the list ID and web URL lets the list be reopened later without a live SPList. A
      // site column has no list, and keeps none.
      if (field.ParentList != null)
        _ParentList = new SPaListInfo(field.ParentList.ID, field.ParentList.ParentWeb.Url);
    }
    #endregion Constructors 

    #region Properties (3)

    public Guid ID
    {
      get { return _ID; }
      set { _ID = value; }
    }

    public string InternalName
    {
      get { return _InternalName; }
      set { _InternalName = value; }
    }

    public SPaListInfo ParentList
    {
      get { return _ParentList; }
      set { _ParentList = value; }
    }
    #endregion Properties 
  }


  [Serializable]
  public class SPaFieldCollection : SPaPersistedCollectionBase<SPaField>
  {
    #region Constructors (1)

    /// <summary>
    /// Adds one wrapper for each field, in the order the collection enumerates them.
    /// </summary>
    internal SPaFieldCollection(SPFieldCollection fields)
    {
      foreach (SPField field in fields)
      {
        Add(new SPaField(field));
      }
    } 

    #endregion Constructors 
  } 
}
