/*
 * Contract for a persisted wrapper: reports whether it is new, and can be saved or deleted.
 */
using Microsoft.SharePoint ;

namespace SPaDevToolkit 
{
    public interface ISPaPersistedObject : ISPaObject 
    {
        #region Properties (1) 

        bool IsNew { get;  }


        #endregion Properties 

        #region Methods (2) 

        void Delete();

        void Save();


        #endregion Methods 
    }
}
