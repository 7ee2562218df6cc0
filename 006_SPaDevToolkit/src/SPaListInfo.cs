/*
 * Serializable pair of a list ID and its web URL, enough to reopen the list later.
 */
using System;

namespace SPaDevToolkit
{
  [Serializable]
  public struct SPaListInfo
  {
    #region Fields (2)

    public Guid ListID;
    public string WebUrl;
    #endregion Fields 

    #region Constructors (1)

    public SPaListInfo(Guid listID, string webUrl)
    {
      ListID = listID;
      WebUrl = webUrl;
    }

    #endregion Constructors 

  }
}
