/*
 * Converts between SharePoint multi-lookup field values and SPaLookupFieldValue arrays. Both
 * directions first check, through CanSetField or CanGetField, that the field exists and that the
 * type is exactly SPaLookupFieldValue[]. Any other type throws InvalidCastException.
 */
using System;
using System.Globalization;
using Microsoft.SharePoint;

namespace SPaDevToolkit {
  public class SPaFieldMultiLookupConverter : SPaFieldConverter {

    public override bool CanSetField(SPListItem listItem, string fieldName, Type sourceType) {
      CheckField(listItem, fieldName);
      return sourceType.Equals(typeof(SPaLookupFieldValue[]));
    }
    public override bool CanGetField(SPListItem listItem, string fieldName, Type destinationType) {
      CheckField(listItem, fieldName);
      return destinationType.Equals(typeof(SPaLookupFieldValue[]));
    }

    public override void SetField(SPListItem listItem, string fieldName, object value) {
      SetField(listItem, fieldName, value, CultureInfo.CurrentCulture);
    }
    public override void SetField(SPListItem listItem, string fieldName, object value, CultureInfo culture) {
      CheckField(listItem, fieldName);

      // Null clears the field by storing an empty collection instead of null.
      if (value == null) {
        listItem[fieldName] = new SPFieldLookupValueCollection();
      } else {
        if (CanSetField(listItem, fieldName, value.GetType())) {
          SPaLookupFieldValue[] valueArray = (SPaLookupFieldValue[])value;
          SPFieldLookupValueCollection fieldLookupValueCollection = new SPFieldLookupValueCollection();

          // Only LookupID and LookupValue are carried over, in array order, so a two-element array
          // becomes a two-entry collection.
          foreach (SPaLookupFieldValue valueItem in valueArray) {
            fieldLookupValueCollection.Add(new SPFieldLookupValue(valueItem.LookupID, valueItem.LookupValue));
          }

          listItem[fieldName] = fieldLookupValueCollection;
        }
        else
          throw new InvalidCastException();
      }
    }

    public override object GetField(SPListItem listItem, string fieldName, Type destinationType) {
      return GetField(listItem, fieldName, destinationType, CultureInfo.CurrentCulture);
    }
    public override object GetField(SPListItem listItem, string fieldName, Type destinationType, CultureInfo culture) {
      if (CanGetField(listItem, fieldName, destinationType)) {
        // An empty field yields a zero-length array, never null.
        if (listItem[fieldName] == null)
          return new SPaLookupFieldValue[0];

        SPField field = listItem.Fields.GetFieldByInternalName(fieldName);
        SPFieldLookupValueCollection lvCollection = (SPFieldLookupValueCollection)listItem[fieldName];
        SPaLookupFieldValue[] result = new SPaLookupFieldValue[lvCollection.Count];

        for (int itemIndex = 0; itemIndex < lvCollection.Count; itemIndex++) {
          // Each entry also carries the URL of the web and the ID of the list that own this field,
          // both taken from the field's parent list.
          result[itemIndex] = 
            new SPaLookupFieldValue(
              lvCollection[itemIndex].LookupId, 
              lvCollection[itemIndex].LookupValue, 
              field.ParentList.ParentWeb.Url, 
              field.ParentList.ID);
        }

        return result;
      }
      else
        throw new InvalidCastException();
    }
  }
}
