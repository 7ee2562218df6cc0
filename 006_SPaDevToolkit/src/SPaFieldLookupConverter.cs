/*
 * Converts between a list item's lookup field and SPaLookupFieldValue objects, accepting no other
 * type in either direction and throwing InvalidCastException for any other. A write builds an
 * SPFieldLookupValue from the ID and text. A read parses the stored string and adds the web URL
 * and ID of the field's parent list. The overloads without a culture pass the current culture,
 * which the conversion itself does not use.
 */
using System;
using System.Globalization;
using Microsoft.SharePoint;

namespace SPaDevToolkit
{
    // We need a seperate class for this, because SetField expects the SPFieldLookupValue object
    public class SPaFieldLookupConverter : SPaFieldConverter
    {
        public override bool CanSetField(SPListItem listItem, string fieldName, System.Type sourceType)
        {
            CheckField(listItem, fieldName);

            // Only the exact type SPaLookupFieldValue is accepted; subclasses are refused.
            return sourceType.Equals(typeof(SPaLookupFieldValue));
        }

        public override bool CanGetField(SPListItem listItem, string fieldName, Type destinationType)
        {
            CheckField(listItem, fieldName);

            return destinationType.Equals(typeof(SPaLookupFieldValue));
        }

        public override void SetField(SPListItem listItem, string fieldName, object value)
        {
            SetField(listItem, fieldName, value, CultureInfo.CurrentCulture);
        }

        public override void SetField(SPListItem listItem, string fieldName, object value, CultureInfo culture)
        {
            // The value's runtime type is read before any check, so value must not be null.
            if (CanSetField(listItem, fieldName, value.GetType()))
            {
                SPaLookupFieldValue lookupFieldValue = (SPaLookupFieldValue)value;
                SPFieldLookupValue lookupValue = new SPFieldLookupValue(lookupFieldValue.LookupID, lookupFieldValue.LookupValue);

                listItem[fieldName] = lookupValue;
            }
            else
                throw new InvalidCastException();
        }

        public override object GetField(SPListItem listItem, string fieldName, Type destinationType)
        {
            return GetField(listItem, fieldName, destinationType, CultureInfo.CurrentCulture);
        }

        public override object GetField(SPListItem listItem, string fieldName, Type destinationType, CultureInfo culture)
        {
            if (CanGetField(listItem, fieldName, destinationType))
            {
                SPField field = listItem.Fields.GetFieldByInternalName(fieldName);
                // The stored value is cast to string and parsed in the ID;#text form, so "3;#Blue"
                // gives LookupId 3 and LookupValue "Blue".
                SPFieldLookupValue lookupValue = new SPFieldLookupValue((string)listItem[fieldName]);

                // The web URL and list ID come from the list that holds this field, found through
                // the item's own field collection.
                SPaLookupFieldValue lookupFieldValue = new SPaLookupFieldValue(lookupValue.LookupId, lookupValue.LookupValue, field.ParentList.ParentWeb.Url, field.ParentList.ID);
                return lookupFieldValue;
            }
            else
                throw new InvalidCastException();
        }
    }
}
