/*
 * Holds a detached copy of a SharePoint content type's settings. The internal constructor reads
 * the description, form URLs, fields, id, parent content type id, owning list id and owning web
 * URL out of a live SPContentType. The public constructor keeps the defaults. Fields and ParentId
 * have no setters, so only the copying constructor fills them.
 */
namespace SPaDevToolkit
{
  using Microsoft.SharePoint;

  public class SPaContentType : SPaPeristedBase
  {
    #region -- in common

    // Method

    public SPaContentType()
    {
      // Do nothing.
    }

    /// <summary>
    /// A null content type leaves every field at its default.
    /// </summary>
    internal SPaContentType(SPContentType contentType)
    {
      if (contentType != null)
      {
        this._Description = contentType.Description;
        this._DisplayFormUrl = contentType.DisplayFormUrl;
        this._EditFormUrl = contentType.EditFormUrl;
        // Fields are wrapped in an SPaFieldCollection built from the live collection, not kept as
        // the SharePoint object.
        this._Fields = new SPaFieldCollection(contentType.Fields);
        this._Id = contentType.Id;
        this._NewFormUrl = contentType.NewFormUrl;
        this._ParentId = contentType.Parent.Id;
        // A content type not bound to a list has no ParentList, so Guid.Empty is stored instead.
        this._ParentListId = contentType.ParentList != null ? contentType.ParentList.ID : System.Guid.Empty;
        this._ParentWebUrl = contentType.ParentWeb.Url;
      }
    }

    // Property

    private string _Description = string.Empty;
    public string Description
    {
      get
      {
        return this._Description;
      }
      set
      {
        this._Description = value;
      }
    }

    private string _DisplayFormUrl = string.Empty;
    public string DisplayFormUrl
    {
      get
      {
        return this._DisplayFormUrl;
      }
      set
      {
        this._DisplayFormUrl = value;
      }
    }

    private string _EditFormUrl = string.Empty;
    public string EditFormUrl
    {
      get
      {
        return this._EditFormUrl;
      }
      set
      {
        this._EditFormUrl = value;
      }
    }

    /// <summary>
    /// Stays null when the object comes from the public constructor.
    /// </summary>
    private SPaFieldCollection _Fields;
    public SPaFieldCollection Fields
    {
      get
      {
        return this._Fields;
      }
    }

    private SPContentTypeId _Id;
    public SPContentTypeId Id
    {
      get
      {
        return this._Id;
      }
      set
      {
        this._Id = value;
      }
    }

    /// <summary>
    /// Unlike the other string fields, this one starts as null rather than empty.
    /// </summary>
    private string _NewFormUrl;
    public string NewFormUrl
    {
      get
      {
        return this._NewFormUrl;
      }
      set
      {
        this._NewFormUrl = value;
      }
    }

    private SPContentTypeId _ParentId;
    public SPContentTypeId ParentId
    {
      get
      {
        return this._ParentId;
      }
    }

    /// <summary>
    /// Guid.Empty marks a content type with no owning list, as set by the copying constructor.
    /// </summary>
    private System.Guid _ParentListId = System.Guid.Empty;
    public System.Guid ParentListId
    {
      get
      {
        return this._ParentListId;
      }
      set
      {
        this._ParentListId = value;
      }
    }

    private string _ParentWebUrl = string.Empty;
    public string ParentWebUrl
    {
      get
      {
        return this._ParentWebUrl;
      }
      set
      {
        this._ParentWebUrl = value;
      }
    }

    #endregion
  }
}
