using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Microsoft.SharePoint;

namespace SPaDevToolkit
{
    public class SPaFieldMultiUserConverter : SPaFieldConverter
    {
        /// <summary>
        /// Accepts strings and string arrays, and leaves any other source type to the base
        /// converter.
        /// </summary>
        public override bool CanSetField(SPListItem listItem, string fieldName, Type sourceType)
        {
            CheckField(listItem, fieldName);

            if (sourceType.Equals(typeof(string)) || sourceType.Equals(typeof(string[])))
                return true;
            else
                return base.CanSetField(listItem, fieldName, sourceType);
        }

        public override bool CanGetField(SPListItem listItem, string fieldName, Type destinationType)
        {
            CheckField(listItem, fieldName);

            if (destinationType.Equals(typeof(string)) || destinationType.Equals(typeof(string[])))
                return true;
            else
                return base.CanGetField(listItem, fieldName, destinationType);
        }

        public override void SetField(SPListItem listItem, string fieldName, object value)
        {
            SetField(listItem, fieldName, value, CultureInfo.CurrentCulture);
        }

        public override void SetField(SPListItem listItem, string fieldName, object value, CultureInfo culture)
        {
            CheckField(listItem, fieldName);

            // A null value clears the field without further type checks.
            if ( value == null )
                listItem[fieldName] = null;
            else if ( CanSetField(listItem, fieldName, value.GetType()) )
            {
                SPField field = listItem.Fields.GetFieldByInternalName(fieldName);
                SPFieldUserValueCollection fieldValue = new SPFieldUserValueCollection();
                string[] values = new string[] { };

                // If value is a string, check to see if it contains multiple
                // user names. If so, separate them
                if ( value.GetType().Equals(typeof(string)) )
                    values = value.ToString().Split(new char[] {','});
                else if ( value.GetType().Equals(typeof(string[])))
                    values = (string[]) value;
                else
                    listItem[fieldName] = null;

                foreach ( string userName in values )
                {
                    // Each name is looked up in the web's AllUsers collection, so every name must
                    // belong to a user already known to that web.
                    if ( !String.IsNullOrEmpty(userName) )
                    {
                        SPUser user = field.ParentList.ParentWeb.AllUsers[userName];
                        SPFieldUserValue userFieldValue = new SPFieldUserValue(field.ParentList.ParentWeb, user.ID, userName);

                        fieldValue.Add(userFieldValue);
                    }
                }

                // The collection built above replaces the field value, including any null assigned
                // in the branch above.
                listItem[fieldName] = fieldValue;
            }
            else
                throw new InvalidCastException();
        }

        public override object GetField(SPListItem listItem, string fieldName, Type destinationType)
        {
            return GetField(listItem, fieldName, destinationType, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Retrieves the value of a multi-user field. The destination type can be a string or string array.
        /// If the destination type is a string, the users logins will be seperated by a comma.
        /// </summary>
        /// <param name="listItem">The item to return the field value from</param>
        /// <param name="fieldName">The field reference as a string. If referencing a nested
        /// field, use directory naming style. For example, field1/nestedfield1 specifies
        /// that the store should traverse into a field named 'field1 to get a field named 'nestedfield1'</param>
        /// <param name="destinationType">The type to cast the field value to. Supports strings and string arrays</param>
        /// <param name="culture">Culture to use when reading the field value. If local time is specified
        /// for the data/time field value, the value will be converted from UTC to the specified culture.
        /// Ignored for this converter.</param>
        /// <returns>The value of the user field</returns>
        /// <exception cref="System.ArgumentException">One of the parameters is an empty string (String.Empty)</exception>
        /// <exception cref="System.ArgumentNullException">One or more parameters is null</exception>
        /// <exception cref="System.FieldAccessException">Field not found</exception>
        /// <exception cref="InvalidCastException">Cast is not supported</exception>
        public override object GetField(SPListItem listItem, string fieldName, Type destinationType, CultureInfo culture)
        {
            if ( CanGetField(listItem, fieldName, destinationType))
            {
                // An empty field gives an empty string or an empty array, as requested.
                if (listItem[fieldName] == null)
                    return destinationType.Equals(typeof(string)) ? (object)string.Empty : new string[] { };

                SPFieldUserValueCollection values = (SPFieldUserValueCollection)listItem[fieldName];
                StringBuilder sb = new StringBuilder();
                string strValue = String.Empty;

                // Each login name (a group's name for a group) is followed by a comma; the last
                // comma is removed below, so two users "a" and "b" give "a,b".
                foreach ( SPFieldUserValue userFieldValue in values )
                    sb.Append(userFieldValue.User != null ? userFieldValue.User.LoginName : userFieldValue.LookupValue).Append(",");

                if (sb.Length > 0)
                    strValue = sb.Remove(sb.Length - 1, 1).ToString();

                // For a string array the joined text is split again, so a login name containing a
                // comma would be split into two entries.
                if ( destinationType.Equals(typeof(string)) )
                    return strValue;
                else
                    return strValue.Split(new char[] { ',' });
            }
            else
                throw new InvalidCastException();
        }
    }
}
