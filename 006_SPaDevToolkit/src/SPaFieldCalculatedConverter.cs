/*
 * Converter for calculated fields that only reads. Writing is refused: CanSetField is false and
 * both SetField overloads throw. Reading checks CanGetField, strips the result-type prefix from
 * the stored text, and converts the remaining value to the requested primitive type with Convert.
 * The overload without a culture uses the invariant culture.
 */
using Microsoft.SharePoint;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SPaDevToolkit
{
    public class SPaFieldCalculatedConverter : SPaFieldConverter
    {
        /// <summary>
        /// Calculated values are computed by SharePoint, so this converter never reports that it
        /// can write.
        /// </summary>
        public override bool CanSetField(SPListItem listItem, string fieldName, System.Type sourceType)
        {
            return false;
        }

        /// <summary>
        /// A null stored value is readable for any destination type. Otherwise the stored value
        /// must be a non-empty string and IsNetType must accept the destination type.
        /// </summary>
        public override bool CanGetField(SPListItem listItem, string fieldName, System.Type destinationType)
        {
            SPField field = CheckField(listItem, fieldName);

            // In this case GetField goes on with a null fieldValue and converts null.
            if (listItem[fieldName] == null)
                return true;

            // A non-string or empty stored value makes the result false, and GetField then throws
            // InvalidCastException.
            return (IsNetType(destinationType) && listItem[fieldName].GetType().Equals(typeof(string)) && !string.IsNullOrEmpty((string)listItem[fieldName]));

        }

        public override void SetField(SPListItem listItem, string fieldName, object value)
        {
            throw new NotSupportedException();
        }

        public override void SetField(SPListItem listItem, string fieldName, object value, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object GetField(SPListItem listItem, string fieldName, System.Type destinationType)
        {
            // The stored value is in the invariant format, whatever the server's culture.
            return GetField(listItem, fieldName, destinationType, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Throws InvalidCastException whenever CanGetField is false, and also for the DBNull,
        /// Empty and Object type codes.
        /// </summary>
        public override object GetField(SPListItem listItem, string fieldName, System.Type destinationType, CultureInfo culture)
        {
            if (CanGetField(listItem, fieldName, destinationType))
            {
                string fieldValue = null;
                // With no stored value, fieldValue stays null, and Convert gives the type's
                // default. For example, Int32 gives 0, Boolean gives false, DateTime gives
                // DateTime.MinValue and String gives null.
                if (listItem[fieldName] != null)
                {
                    SPFieldCalculated field = (SPFieldCalculated)listItem.Fields.GetFieldByInternalName(fieldName);
                    // The stored text is expected to be the result type, then ';', then '#' and
                    // the value, for example "float;#12.5". Index 1 holds "#12.5" (with any further
                    // ';' of a text value), and removing the first character leaves "12.5". Text
                    // with no ';' makes the indexer throw.
                    string[] valueArray = ((string)listItem[fieldName]).Split(new char[] { ';' }, 2);
                    fieldValue = valueArray[1].Remove(0, 1);
                }

                // The requested type is chosen by its TypeCode. An enum therefore takes the path
                // of its underlying integer type, and the result is that integer, not the enum.
                switch (Type.GetTypeCode(destinationType))
                {
                    case TypeCode.Boolean:
                        return Convert.ToBoolean(fieldValue, culture);
                    case TypeCode.Byte:
                        return Convert.ToByte(fieldValue, culture);
                    // Convert.ToChar throws for a null string and for text that is not exactly one
                    // character long. A null stored value therefore cannot be read as Char.
                    case TypeCode.Char:
                        return Convert.ToChar(fieldValue, culture);
                    case TypeCode.DBNull:
                        throw new InvalidCastException();
                    case TypeCode.DateTime:
                        return Convert.ToDateTime(fieldValue, culture);
                    case TypeCode.Decimal:
                        return Convert.ToDecimal(fieldValue, culture);
                    case TypeCode.Double:
                        return Convert.ToDouble(fieldValue, culture);
                    case TypeCode.Empty:
                        throw new InvalidCastException();
                    case TypeCode.Int16:
                        return Convert.ToInt16(fieldValue, culture);
                    case TypeCode.Int32:
                        return Convert.ToInt32(fieldValue, culture);
                    case TypeCode.Int64:
                        return Convert.ToInt64(fieldValue, culture);
                    // Object covers every class other than string, such as SPaChoiceFieldValue,
                    // and this converter does not build those.
                    case TypeCode.Object:
                        throw new InvalidCastException();
                    case TypeCode.SByte:
                        return Convert.ToSByte(fieldValue, culture);
                    case TypeCode.Single:
                        return Convert.ToSingle(fieldValue, culture);
                    case TypeCode.String:
                        return Convert.ToString(fieldValue, culture);
                    case TypeCode.UInt16:
                        return Convert.ToUInt16(fieldValue, culture);
                    case TypeCode.UInt32:
                        return Convert.ToUInt32(fieldValue, culture);
                    case TypeCode.UInt64:
                        return Convert.ToUInt64(fieldValue, culture);
                    default:
                        throw new InvalidCastException();
                }
            }
            else
                throw new InvalidCastException();
        }
    }
}
