/*
 * Serializable value of a lookup field. It holds the ID and display text of the looked-up item,
 * and locates that item's list by list ID and web URL so the list can be reopened later.
 */
using System;

namespace SPaDevToolkit
{
    [Serializable]
    public class SPaLookupFieldValue
    {
      #region Fields (3)

      private SPaListInfo _LookupListInfo;

      private int _LookupID = -1;
      private string _LookupValue = string.Empty;

      #endregion Fields 

      #region Constructors (1)

      /// <summary>
      /// The only constructor sets every field, so the default values of -1 and the empty string
      /// are overwritten whenever it runs.
      /// </summary>
      public SPaLookupFieldValue(int lookupID, string lookupValue, string lookupListWebUrl, Guid lookupListID)
      {
        _LookupID = lookupID;
        _LookupValue = lookupValue;
        _LookupListInfo = new SPaListInfo(lookupListID, lookupListWebUrl);
      }

      #endregion Constructors 

      #region Properties (2)

      public int LookupID
      {
        get
        {
          return _LookupID;
        }
        set
        {
          _LookupID = value;
        }
      }

      public string LookupValue
      {
        get
        {
          return _LookupValue;
        }
        set
        {
          _LookupValue = value;
        }
      }

      public  SPaListInfo LookupListInfo
      {

        get { return _LookupListInfo; }
        set { _LookupListInfo = value; }
      } 

      #endregion Properties 
    }
}
