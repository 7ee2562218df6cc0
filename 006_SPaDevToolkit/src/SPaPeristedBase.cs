using System;

namespace SPaDevToolkit
{
  /// <summary>
  /// Base of the toolkit's objects that can be saved to or deleted from SharePoint. Save inserts
  /// a new object and updates one that exists; derived classes say how.
  /// </summary>
  [Serializable]
  public abstract class SPaPeristedBase : ISPaPersistedObject
  {
    #region Fields (1)

    /// <summary>
    /// Set by Create, cleared once the object is saved.
    /// </summary>
    protected bool _IsNew;

    #endregion Fields 

    #region Properties (1)

    public bool IsNew
    {
      get { return _IsNew; }
    }

    #endregion Properties 

    #region Methods (5)

    /// <summary>
    /// Marks the object as new, so that Save inserts it.
    /// </summary>
    protected virtual void Create()
    {
      _IsNew = true;
    }

    protected virtual void Insert()
    {
    }

    protected virtual void Update()
    {
    }

    public virtual void Delete()
    {
    }

    public virtual void Save()
    {
      if (_IsNew)
        Insert();
      else
        Update();
      _IsNew = false;
    }

    #endregion Methods 
  }
}
