/*
 * Serializable locator for one list item: the list ID, the URL of its web, and the item's integer
 * ID.
 */
using System;

namespace SPaDevToolkit
{
  [Serializable]
  public struct SPaListItemInfo
  {
    #region Fields (3)

    public Guid ListID;
    public string WebUrl;
    public int ItemID;
    #endregion Fields 

    #region Constructors (1)

    public SPaListItemInfo(Guid listID, string webUrl, int itemID)
    {
      ListID = listID;
      WebUrl = webUrl;
      ItemID = itemID;
    }
    #endregion Constructors 
  }
}
