/*
 * Declares the read-only list, item, content type and edit mode values a form control reports; the
 * modes are New 0, Edit 1 and Display 2.
 */
using System;

namespace SPaDevToolkit.UI
{
    public interface ISPaListItemFormControl
    {
        Guid ListID { get; }

        int ItemID { get; }

        string ContentTypeID { get; }

        SPaListItemEditMode EditMode { get; }
    }

    public enum SPaListItemEditMode
    {
        New = 0,
        Edit,
        Display
    }
}
