/*
 * Serializable list base for collections of persisted objects. It adds nothing to List<T> beyond
 * the element constraint and the collection interface.
 */
using System;
using System.Collections.Generic;
using Microsoft.SharePoint;

namespace SPaDevToolkit
{
  [Serializable]
  public class SPaPersistedCollectionBase<T> : List<T>, ISpaPersistedObjectCollection<T>
    where T : ISPaPersistedObject
  {
    #region Constructors (1)

    public SPaPersistedCollectionBase()
    {

    }

    #endregion Constructors 
  } 
}
