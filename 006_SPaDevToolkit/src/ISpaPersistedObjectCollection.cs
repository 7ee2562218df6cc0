using System.Collections.Generic;

namespace SPaDevToolkit
{
  /// <summary>
  /// Collection of objects that can be saved to or deleted from SharePoint.
  /// </summary>
  public interface ISpaPersistedObjectCollection<T> : IList<T>
    where T : ISPaPersistedObject
  {
  }
}
