/*
 * Converter for hyperlink fields that works only with plain strings. Writing wraps the string as
 * the link URL. Reading parses the stored hyperlink value and returns only its URL. A null value
 * clears the field, and an empty field reads back as null.
 */
using Microsoft.SharePoint;
using System;
using System.Globalization;

namespace SPaDevToolkit
{
    public class SPaFieldUrlConverter : SPaFieldConverter
    {
        /// <summary>
        /// Checks only the source type, so any field that CheckField accepts passes.
        /// </summary>
        public override bool CanSetField(SPListItem listItem, string fieldName, System.Type sourceType)
        {
            CheckField(listItem, fieldName);

            if (sourceType.Equals(typeof(string)))
                return true;
            else
                return false;
        }

        public override bool CanGetField(SPListItem listItem, string fieldName, System.Type destinationType)
        {
            CheckField(listItem, fieldName);

            if (destinationType.Equals(typeof(string)))
                return true;
            else
                return false;
        }

        public override void SetField(SPListItem listItem, string fieldName, object value)
        {
            SetField(listItem, fieldName, value, CultureInfo.CurrentCulture);
        }

        public override void SetField(SPListItem listItem, string fieldName, object value, CultureInfo culture)
        {
            CheckField(listItem, fieldName);

            if (value == null)
            {
                listItem[fieldName] = null;
                return;
            }

            if (CanSetField(listItem, fieldName, value.GetType()))
            {
                // Only Url is set. The link's description is left empty by this write.
                SPFieldUrlValue url = new SPFieldUrlValue();
                url.Url = (string)value;

                listItem[fieldName] = url;
            }
            else
                throw new InvalidCastException();
        }

        public override object GetField(SPListItem listItem, string fieldName, System.Type destinationType)
        {
            return GetField(listItem, fieldName, destinationType, CultureInfo.CurrentCulture);
        }

        public override object GetField(SPListItem listItem, string fieldName, System.Type destinationType, CultureInfo culture)
        {
            if (CanGetField(listItem, fieldName, destinationType))
            {
                if (listItem[fieldName] == null)
                    return null;

                SPFieldUrlValue url = new SPFieldUrlValue((string)listItem[fieldName]);
                return url.Url;
            }
            else
                throw new InvalidCastException();
        }
    }
}
