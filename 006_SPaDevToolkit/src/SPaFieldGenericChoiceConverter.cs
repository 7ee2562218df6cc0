/*
 * Converter between choice fields and plain values. Writing accepts a string that is one of the
 * field's choices, and a null value clears the field. Reading returns an SPaChoiceFieldValue. The
 * culture argument is accepted but does not change the result.
 */
using Microsoft.SharePoint;
using System;
using System.Globalization;

namespace SPaDevToolkit
{
    public class SPaFieldGenericChoiceConverter : SPaFieldConverter
    {
        protected static bool IsChoiceValid(SPFieldChoice choicefield, string value)
        {
            return choicefield.Choices.Contains(value);
        }

        public override bool CanSetField(SPListItem listItem, string fieldName, System.Type sourceType)
        {
            SPField field = CheckField(listItem, fieldName);

            // Compares exact runtime types. A field class derived from SPFieldChoice is refused,
            // as is any source type other than string.
            if (sourceType.Equals(typeof(string)) && field.GetType().Equals(typeof(SPFieldChoice)))
            {
                return true;
            }
            else
                return false;
        }

        public override bool CanGetField(SPListItem listItem, string fieldName, System.Type destinationType)
        {
            SPField field = CheckField(listItem, fieldName);

            // Only SPaChoiceFieldValue can be requested, and only from a field whose exact type is
            // SPFieldChoice.
            if (destinationType.Equals(typeof(SPaChoiceFieldValue)) && field.GetType().Equals(typeof(SPFieldChoice)))
            {
                return true;
            }
            else
                return false;
        }

        public override void SetField(SPListItem listItem, string fieldName, object value)
        {
            SetField(listItem, fieldName, value, CultureInfo.CurrentCulture);
        }

        public override void SetField(SPListItem listItem, string fieldName, object value, CultureInfo culture)
        {
            SPField field = CheckField(listItem, fieldName);

            // A null value clears the field before any type or choice check is made.
            if (value == null)
            {
                listItem[fieldName] = null;
                return;
            }

            // The string must match one of the field's choices. For example, with choices "High"
            // and "Low", the value "Medium" throws InvalidCastException.
            if (CanSetField(listItem, fieldName, value.GetType()) &&
                ((SPFieldChoice)field).Choices.Contains((string)value))
            {
                listItem[fieldName] = (string)value;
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
                // An empty field gives an SPaChoiceFieldValue made with its parameterless
                // constructor, not null.
                if (listItem[fieldName] == null)
                    return new SPaChoiceFieldValue();

                SPFieldChoice field = listItem.Fields.GetFieldByInternalName(fieldName) as SPFieldChoice;

                return new SPaChoiceFieldValue(field, (string)listItem[fieldName]);
            }
            else
                throw new InvalidCastException();
        }
    }
}
