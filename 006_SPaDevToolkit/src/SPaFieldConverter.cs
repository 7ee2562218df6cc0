/*
 * Reads and writes typed values on SharePoint list items. The static Get/Set helpers for simple
 * types first call CheckField, so an unknown field name throws before the item is touched. They
 * then pass the raw item value through System.Convert. The helpers for calculated, choice, lookup,
 * user and URL fields instead create a converter subclass for each call and hand the work to its
 * GetField or SetField. Those subclasses override the virtual CanGetField/CanSetField and the
 * culture-taking GetField/SetField overloads at the end, whose base versions do nothing. The
 * setters only change the in-memory item, and no method here saves it.
 */
using System;
using System.Globalization;
using Microsoft.SharePoint;
using Microsoft.Office.Workflow.Utility;

namespace SPaDevToolkit {
  public class SPaFieldConverter {
    public SPaFieldConverter() {
    }

    /// <summary>
    /// Maps the type through Type.GetTypeCode. Object is the code for any type without a more
    /// specific one, and Empty is what a null type gives, so class types and a null argument both
    /// return true here.
    /// </summary>
    public static bool IsNetType(Type type) {
      switch(Type.GetTypeCode(type)) { 
      case TypeCode.Empty:
      case TypeCode.Object:
      case TypeCode.DBNull:
      case TypeCode.Boolean:
      case TypeCode.Char:
      case TypeCode.SByte:
      case TypeCode.Byte:
      case TypeCode.Int16:
      case TypeCode.UInt16:
      case TypeCode.Int32:
      case TypeCode.UInt32:
      case TypeCode.Int64:
      case TypeCode.UInt64:
      case TypeCode.Single:
      case TypeCode.Double:
      case TypeCode.Decimal:
      case TypeCode.DateTime:
      case TypeCode.String: 
        return true;
      default:
        return false;
      }
    }

    /// <summary>
    /// Guard used by every simple Get/Set helper and by SPaFieldMultiLookupConverter. It throws
    /// ArgumentOutOfRangeException when the item's field collection lacks the name, and otherwise
    /// returns the field looked up by internal name. The Get/Set helpers ignore the returned field
    /// and rely only on the throw.
    /// </summary>
    public static SPField CheckField(SPListItem listItem, string fieldName) {
      if (!listItem.Fields.ContainsField(fieldName))
        throw new ArgumentOutOfRangeException("Unknown field " + fieldName);
      return listItem.Fields.GetFieldByInternalName(fieldName);
    }
    #region Get/Set SPField
    /// <summary>
    /// Each getter below converts with System.Convert, which turns a null (empty) item value into
    /// the type's default: false, 0, DateTime.MinValue, or an empty string for GetStringField.
    /// Values outside the target range throw OverflowException, for example a stored 300 read
    /// through GetByteField.
    /// </summary>
    public static bool GetBooleanField(SPListItem listItem, string fieldName) {
      CheckField(listItem, fieldName);
      return Convert.ToBoolean(listItem[fieldName]);
    }
    public static byte GetByteField(SPListItem listItem, string fieldName) {
      CheckField(listItem, fieldName);
      return Convert.ToByte(listItem[fieldName]);
    }
    public static DateTime GetDateTimeField(SPListItem listItem, string fieldName) {
      CheckField(listItem, fieldName);
      // An empty date column comes back as DateTime.MinValue, which SetDateTimeField turns back
      // into null, so a read-then-write round trip keeps the field empty.
      return Convert.ToDateTime(listItem[fieldName]);
    }
    public static decimal GetDecimalField(SPListItem listItem, string fieldName) {
      CheckField(listItem, fieldName);
      return Convert.ToDecimal(listItem[fieldName]);
    }
    public static double GetDoubleField(SPListItem listItem, string fieldName) {
      CheckField(listItem, fieldName);
      return Convert.ToDouble(listItem[fieldName]);
    }
    public static Int16 GetInt16Field(SPListItem listItem, string fieldName) {
      CheckField(listItem, fieldName);
      return Convert.ToInt16(listItem[fieldName]);
    }
    public static Int32 GetInt32Field(SPListItem listItem, string fieldName) {
      CheckField(listItem, fieldName);
      // Fractional numbers are rounded to the nearest integer with ties going to the even number,
      // so a stored 2.5 gives 2 and 3.5 gives 4.
      return Convert.ToInt32(listItem[fieldName]);
    }
    public static Int64 GetInt64Field(SPListItem listItem, string fieldName) {
      CheckField(listItem, fieldName);
      return Convert.ToInt64(listItem[fieldName]);
    }
    public static SByte GetSByteField(SPListItem listItem, string fieldName) {
      CheckField(listItem, fieldName);
      return Convert.ToSByte(listItem[fieldName]);
    }
    public static Single GetSingleField(SPListItem listItem, string fieldName) {
      CheckField(listItem, fieldName);
      return Convert.ToSingle(listItem[fieldName]);
    }
    public static string GetStringField(SPListItem listItem, string fieldName) {
      CheckField(listItem, fieldName);
      return Convert.ToString(listItem[fieldName]);
    }
    public static UInt16 GetUInt16Field(SPListItem listItem, string fieldName) {
      CheckField(listItem, fieldName);
      return Convert.ToUInt16(listItem[fieldName]);
    }
    public static UInt32 GetUInt32Field(SPListItem listItem, string fieldName) {
      CheckField(listItem, fieldName);
      return Convert.ToUInt32(listItem[fieldName]);
    }
    public static UInt64 GetUInt64Field(SPListItem listItem, string fieldName) {
      CheckField(listItem, fieldName);
      return Convert.ToUInt64(listItem[fieldName]);
    }
    public static Guid GetGuidField(SPListItem listItem, string fieldName) {
      CheckField(listItem, fieldName);
      if (listItem[fieldName] == null)
        return Guid.Empty;

      // A null value maps to Guid.Empty. Any other value must be a string in Guid format, because
      // the as cast turns a non-string into null and the Guid constructor then throws.
      return new Guid(listItem[fieldName] as string);
    }
    /// <summary>
    /// Each setter converts the incoming object before assigning it, so strings are parsed with the
    /// current culture and invalid or out-of-range input throws before the item changes. Under a
    /// comma-decimal culture, "1,5" becomes 1.5. A null value stores the type's default, such as
    /// false or 0, rather than clearing the field.
    /// </summary>
    public static void SetBooleanField(SPListItem listItem, string fieldName, object value) {
      CheckField(listItem, fieldName);
      listItem[fieldName] = Convert.ToBoolean(value);
    }
    public static void SetByteField(SPListItem listItem, string fieldName, object value) {
      CheckField(listItem, fieldName);
      listItem[fieldName] = Convert.ToByte(value);
    }
    public static void SetDateTimeField(SPListItem listItem, string fieldName, object value) {
      CheckField(listItem, fieldName);
      DateTime dateValue = Convert.ToDateTime(value);
      // DateTime.MinValue, which is also what Convert gives for a null value, is written as null
      // to clear the column instead of storing that date.
      if (dateValue == DateTime.MinValue)
        listItem[fieldName] = null;
      else
        listItem[fieldName] = dateValue;
    }
    public static void SetDecimalField(SPListItem listItem, string fieldName, object value) {
      CheckField(listItem, fieldName);
      listItem[fieldName] = Convert.ToDecimal(value);
    }
    public static void SetDoubleField(SPListItem listItem, string fieldName, object value) {
      CheckField(listItem, fieldName);
      listItem[fieldName] = Convert.ToDouble(value);
    }
    public static void SetInt16Field(SPListItem listItem, string fieldName, object value) {
      CheckField(listItem, fieldName);
      listItem[fieldName] = Convert.ToInt16(value);
    }
    public static void SetInt32Field(SPListItem listItem, string fieldName, object value) {
      CheckField(listItem, fieldName);
      listItem[fieldName] = Convert.ToInt32(value);
    }
    public static void SetInt64Field(SPListItem listItem, string fieldName, object value) {
      CheckField(listItem, fieldName);
      listItem[fieldName] = Convert.ToInt64(value);
    }
    public static void SetSByteField(SPListItem listItem, string fieldName, object value) {
      CheckField(listItem, fieldName);
      listItem[fieldName] = Convert.ToSByte(value);
    }
    public static void SetSingleField(SPListItem listItem, string fieldName, object value) {
      CheckField(listItem, fieldName);
      listItem[fieldName] = Convert.ToSingle(value);
    }
    public static void SetStringField(SPListItem listItem, string fieldName, object value) {
      CheckField(listItem, fieldName);
      listItem[fieldName] = Convert.ToString(value);
    }
    public static void SetUInt16Field(SPListItem listItem, string fieldName, object value) {
      CheckField(listItem, fieldName);
      listItem[fieldName] = Convert.ToUInt16(value);
    }
    public static void SetUInt32Field(SPListItem listItem, string fieldName, object value) {
      CheckField(listItem, fieldName);
      listItem[fieldName] = Convert.ToUInt32(value);
    }
    public static void SetUInt64Field(SPListItem listItem, string fieldName, object value) {
      CheckField(listItem, fieldName);
      listItem[fieldName] = Convert.ToUInt64(value);
    }
    public static void SetGuidField(SPListItem listItem, string fieldName, Guid value) {
      CheckField(listItem, fieldName);
      listItem[fieldName] = value;
    }
    /// <summary>
    /// Unlike the Guid overload above, which stores the value as given, this one parses first. A
    /// malformed string throws FormatException and a null one throws before the item changes.
    /// </summary>
    public static void SetGuidField(SPListItem listItem, string fieldName, string value) {
      CheckField(listItem, fieldName);
      listItem[fieldName] = new Guid(value);
    }
    #endregion
    #region Get/Set Field V2.3
    /// <summary>
    /// Each helper from here on creates a new converter for the call and delegates to it, so the
    /// type checks and conversion rules live in that subclass.
    /// </summary>
    public static object GetCalculatedField(SPListItem listItem, string fieldName, Type destinationType) {
      return new SPaFieldCalculatedConverter().GetField(listItem, fieldName, destinationType);
    }
    public static object GetChoiceField(SPListItem listItem, string fieldName, Type destinationType) {
      return new SPaFieldChoiceConverter().GetField(listItem, fieldName, destinationType);
    }
    /// <summary>
    /// The result of GetField is cast to the declared return type, so the converter must return
    /// that exact type or null.
    /// </summary>
    public static SPaChoiceFieldValue GetChoiceField(SPListItem listItem, string fieldName) {
      return (SPaChoiceFieldValue)new SPaFieldGenericChoiceConverter().GetField(
        listItem, 
        fieldName, 
        typeof(SPaChoiceFieldValue));
    }
    public static void SetChoiceField(SPListItem listItem, string fieldName, object value) {
      new SPaFieldChoiceConverter().SetField(listItem, fieldName, value);
    }
    /// <summary>
    /// An argument whose static type is string binds to this overload and goes to
    /// SPaFieldGenericChoiceConverter. Any other argument type, including a string held in an
    /// object variable, binds to the overload above and goes to SPaFieldChoiceConverter.
    /// </summary>
    public static void SetChoiceField(SPListItem listItem, string fieldName, string value) {
      new SPaFieldGenericChoiceConverter().SetField(listItem, fieldName, value);
    }
    public static SPaLookupFieldValue GetLookupField(SPListItem listItem, string fieldName) {
      return (SPaLookupFieldValue)new SPaFieldLookupConverter().GetField(
        listItem, 
        fieldName, 
        typeof(SPaLookupFieldValue));
    }
    public static void SetLookupField(SPListItem listItem, string fieldName, SPaLookupFieldValue value) {
      new SPaFieldLookupConverter().SetField(listItem, fieldName, value);
    }
    /// <summary>
    /// For MultiChoice
    /// </summary>
    public static T[] GetField<T>(SPListItem listItem, string fieldName) {
      // Passes CurrentCulture explicitly, as the non-generic overloads do through the base class
      // forwarding methods.
      return new SPaFieldMultiChoiceConverter().GetField<T>(listItem, fieldName, CultureInfo.CurrentCulture);
    }
    /// <summary>
    /// For MultiChoice
    /// </summary>
    public static void SetField<T>(SPListItem listItem, string fieldName, T[] value) {
      new SPaFieldMultiChoiceConverter().SetField<T>(listItem, fieldName, value, CultureInfo.CurrentCulture);
    }
    public static SPaLookupFieldValue[] GetMultiLookupField(SPListItem listItem, string fieldName) {
      return (SPaLookupFieldValue[])new SPaFieldMultiLookupConverter().GetField(
        listItem, 
        fieldName, 
        typeof(SPaLookupFieldValue[]));
    }
    public static void SetMultiLookupField(SPListItem listItem, string fieldName, SPaLookupFieldValue[] value) {
      new SPaFieldMultiLookupConverter().SetField(listItem, fieldName, value);
    }
    public static string[] GetMultiUserFieldLoginNameAsArray(SPListItem listItem, string fieldName) {
      return (string[])new SPaFieldMultiUserConverter().GetField(listItem, fieldName, typeof(string[]));
    }
    public static void SetMultiUserFieldLoginNameAsArray(SPListItem listItem, string fieldName, string[] value) {
      new SPaFieldMultiUserConverter().SetField(listItem, fieldName, value);
    }
    public static string GetMultiUserFieldLoginNameAsString(SPListItem listItem, string fieldName) {
      return (string)new SPaFieldMultiUserConverter().GetField(listItem, fieldName, typeof(string));
    }
    public static void SetMultiUserFieldLoginNameAsString(SPListItem listItem, string fieldName, string value) {
      new SPaFieldMultiUserConverter().SetField(listItem, fieldName, value);
    }
    public static string[] GetMultiUserFieldDisplayNameAsArray(SPListItem listItem, string fieldName) {
      string[] userList = GetMultiUserFieldLoginNameAsArray(listItem, fieldName);
      string[] result = new string[userList.Length];
      for (int userIndex = 0; userIndex < userList.Length; userIndex++) {
        // Each login name is resolved through Contact.FromName against the item's web, so the
        // result has the same length and order as the login-name array.
        Contact user = Contact.FromName(userList[userIndex], listItem.Web);
        result[userIndex] = user.DisplayName;
      }
      return result;
    }
    public static string GetMultiUserFieldDisplayNameAsString(SPListItem listItem, string fieldName) {
      string[] userList = GetMultiUserFieldDisplayNameAsArray(listItem, fieldName);

      // Joins with a bare comma: {"Alpha", "Beta"} becomes "Alpha,Beta". Display names that
      // contain commas cannot be split back apart.
      return string.Join(",", userList);
    }
    public static string GetUserFieldLoginName(SPListItem listItem, string fieldName) {
      return (string)new SPaFieldUserConverter().GetField(listItem, fieldName, typeof(string));
    }
    public static string GetUserFieldDisplayName(SPListItem listItem, string fieldName) {
      string userFieldVal = GetUserFieldLoginName(listItem, fieldName);
      // Resolves the single login name the same way as the multi-user version and returns only its
      // display name.
      Contact user = Contact.FromName(userFieldVal, listItem.Web);
      return user.DisplayName;
    }
    public static void SetUserFieldLoginName(SPListItem listItem, string fieldName, string value) {
      new SPaFieldUserConverter().SetField(listItem, fieldName, value);
    }
    
    public static string GetUrlField(SPListItem listItem, string fieldName) {
      return (string)new SPaFieldUrlConverter().GetField(listItem, fieldName, typeof(string));
    }
    public static void SetUrlField(SPListItem listItem, string fieldName, string value) {
      new SPaFieldUrlConverter().SetField(listItem, fieldName, value);
    }
    #endregion

    #region Virtual methods
    /// <summary>
    /// In the base class both checks answer false, SetField does nothing and GetField returns null.
    /// The overloads without a culture forward CurrentCulture, so a subclass that overrides only
    /// the culture overload still serves both calls.
    /// </summary>
    public virtual bool CanSetField(SPListItem listItem, string fieldName, Type sourceType) {
      return false;
    }
    public virtual bool CanGetField(SPListItem listItem, string fieldName, Type destinationType) {
      return false;
    }

    public virtual void SetField(SPListItem listItem, string fieldName, object value) {
      SetField(listItem, fieldName, value, CultureInfo.CurrentCulture);
    }
    public virtual void SetField(SPListItem listItem, string fieldName, object value, CultureInfo culture) { }

    public virtual object GetField(SPListItem listItem, string fieldName, Type destinationType) {
      return GetField(listItem, fieldName, destinationType, CultureInfo.CurrentCulture);
    }
    public virtual object GetField(SPListItem listItem, string fieldName, Type destinationType, CultureInfo culture) {
      return null;
    }
    #endregion
  }
}
