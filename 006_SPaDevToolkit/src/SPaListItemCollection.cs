/*
 * Serializable collection of typed list items, built by wrapping each SPListItem through
 * SPaListItem<T>.GetListItem, in the order the items are enumerated.
 */
using System;
using Microsoft.SharePoint;

namespace SPaDevToolkit
{
  [Serializable]
  public class SPaListItemCollection<T> : SPaPersistedCollectionBase<T>
    where T : SPaListItem<T>, new()
  {
    #region Constructors (1)

    internal SPaListItemCollection(SPListItemCollection listItems)
    {
      foreach (SPListItem listItem in listItems)
      {
        Add(SPaListItem<T>.GetListItem(listItem));
      }
    } 

    #endregion Constructors 
  } 
}
