/*
 * Converter for person fields that works with login names. Writing looks the login name up among
 * the web's users and stores a user value with that user's ID. Reading returns the login name, or
 * the group name when the stored entry is a group. Types other than string are decided by the base
 * converter.
 */
using Microsoft.SharePoint;
using System;
using System.Globalization;

namespace SPaDevToolkit
{
    public class SPaFieldUserConverter : SPaFieldConverter
    {
        /// <summary>
        /// A string is always accepted here. Any other source type is left to the base class.
        /// </summary>
        public override bool CanSetField(SPListItem listItem, string fieldName, System.Type sourceType)
        {
            CheckField(listItem, fieldName);

            if (sourceType.Equals(typeof(string)))
                return true;
            else
                return base.CanSetField(listItem, fieldName, sourceType);

        }

        public override bool CanGetField(SPListItem listItem, string fieldName, System.Type destinationType)
        {
            CheckField(listItem, fieldName);

            if (destinationType.Equals(typeof(string)))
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

            // Null and an empty string both clear the field.
            if (string.IsNullOrEmpty((string)value))
            {
                listItem[fieldName] = null;
                return;
            }

            if (CanSetField(listItem, fieldName, value.GetType()))
            {
                SPField field = listItem.Fields.GetFieldByInternalName(fieldName);
                // The login name must belong to a user in the web's AllUsers collection, because
                // the stored value needs that user's ID.
                SPUser user = field.ParentList.ParentWeb.AllUsers[value.ToString()];
                SPFieldUserValue userValue = new SPFieldUserValue(field.ParentList.ParentWeb, user.ID, value.ToString());
                listItem[fieldName] = userValue;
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

                SPField field = listItem.Fields.GetFieldByInternalName(fieldName);
                // The stored text has the form "ID;#name", and the user is resolved against the
                // field's parent web.
                SPFieldUserValue userValue = new SPFieldUserValue(field.ParentList.ParentWeb, (string)listItem[fieldName]);
                // A group has no user; its name stands in for the login name.
                return userValue.User != null ? userValue.User.LoginName : userValue.LookupValue;
            }
            else
                throw new InvalidCastException();
        }
    }
}
