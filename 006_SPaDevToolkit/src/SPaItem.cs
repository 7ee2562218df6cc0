namespace SPaDevToolkit
{
    using System;
    using Microsoft.SharePoint;

    /// <summary>
    /// This is a common base class for SPList items.
    /// </summary>
    [Serializable]
    public abstract class SPaItem : SPaPeristedBase
    {
        #region Non-Public-Members
        
        /// <summary>
        /// A private Id to support the public ID
        /// </summary>
        private int _ID;
        
        /// <summary>
        /// A private Fields collection to support the public collection.
        /// </summary>
        private SPaFieldCollection _Fields;
        #endregion Non-Public-Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SPaItem class with no values.
        /// </summary>
        internal SPaItem()
        {
            // Leaves ID at 0 and Fields at null. This lets derived types or a deserializer fill
            // the values in afterwards.
            return;
        }

        /// <summary>
        /// Initializes a new instance of the SPaItem class.
        /// </summary>
        /// <param name="id">The Item id.</param>
        /// <param name="fields">The fields collection.</param>
        internal SPaItem(int id, SPFieldCollection fields)
        {
            this._ID = id;
            // Wraps the SharePoint field collection that is passed in. Passing null here is
            // handled by the SPaFieldCollection constructor, not by this class.
            this._Fields = new SPaFieldCollection(fields);
        }
        #endregion Constructors

        #region Public-Members

        #region Properties

        /// <summary>
        /// Gets or sets the item ID.
        /// </summary>
        /// <value>A int value representing the item ID.</value>
        public int ID
        {
            get 
            { 
                return this._ID; 
            }

            set 
            { 
                this._ID = value; 
            }
        }

        /// <summary>
        /// Gets or sets the item's fields.
        /// </summary>
        /// <value>A <see cref="SPaFieldCollection"/> representing the items fields.</value>
        public SPaFieldCollection Fields
        {
            // May return null for instances created with the parameterless constructor, until a
            // value is assigned.
            get 
            { 
                return this._Fields; 
            }

            set
            {
                this._Fields = value;
            }
        }
        #endregion Properties
        #endregion Public-Members
    }
}
