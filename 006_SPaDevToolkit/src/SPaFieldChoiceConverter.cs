using System;

using Microsoft.SharePoint;

namespace SPaDevToolkit
{
	/// <summary>
	/// Converter for SharePoint choice list fields.
	/// </summary>
	/// <remarks>
	/// <para>This class converts SharePoint single choice field values
	/// to enum values.</para>
	/// </remarks>
	public class SPaFieldChoiceConverter : SPaFieldConverter
	{
		/// <summary>
		/// The field matches only if every enum name is one of the field's choices. The field may
		/// have extra choices that the enum does not name.
		/// </summary>
		protected static bool ChoicesMatch(SPFieldMultiChoice choiceField, Type enumType)
		{
			string[] choices = Enum.GetNames(enumType);
			foreach (string s in choices)
			{
				if (!choiceField.Choices.Contains(s)) return false;
			}
			return true;
		}

		public override bool CanSetField(SPListItem listItem, string fieldName, Type sourceType)
		{
			SPField field = SPaFieldConverter.CheckField(listItem, fieldName);

			// The type check is exact, so an SPFieldMultiChoice does not pass here even though
			// SPFieldChoice derives from it.
			if ((sourceType.IsEnum) && (field.GetType().Equals(typeof(SPFieldChoice))) && (ChoicesMatch((SPFieldMultiChoice)field, sourceType)))
			{
				return true;
			}
			return false;
		}

		public override bool CanGetField(SPListItem listItem, string fieldName, Type destinationType)
		{
			SPField field = SPaFieldConverter.CheckField(listItem, fieldName);

			if ((destinationType.IsEnum) && (field.GetType().Equals(typeof(SPFieldChoice))) && (ChoicesMatch((SPFieldMultiChoice)field, destinationType)))
			{
				return true;
			}
			return false;
		}

		public override void SetField(SPListItem listItem, string fieldName, object value)
		{
			SetField(listItem, fieldName, value, System.Globalization.CultureInfo.CurrentCulture);
		}

		public override void SetField(SPListItem listItem, string fieldName, object value, System.Globalization.CultureInfo culture)
		{
			SPaFieldConverter.CheckField(listItem, fieldName);

			// A null value clears the field without checking the type.
			if (value == null)
				listItem[fieldName] = null;
			else
			{
				if ((CanSetField(listItem, fieldName, value.GetType())) && Enum.IsDefined(value.GetType(), value))
				{
					// The enum name is stored, not its number. A value with no name, such as a
					// combination of flags, is refused below.
					listItem[fieldName] = Enum.GetName(value.GetType(), value);
				}
				else
					throw new InvalidCastException();
			}
		}

		/// <summary>
		/// Gets a single choice field value.
		/// </summary>
		public override object GetField(SPListItem listItem, string fieldName, Type destinationType)
		{
			return GetField(listItem, fieldName, destinationType, System.Globalization.CultureInfo.CurrentCulture);
		}

		public override object GetField(SPListItem listItem, string fieldName, Type destinationType, System.Globalization.CultureInfo culture)
		{
			if (CanGetField(listItem, fieldName, destinationType))
			{
				// An empty field gives null instead of a default enum value.
				if (listItem[fieldName] == null) return null;
				// Parse is case-sensitive and throws if the stored text is not a name in the enum.
				return Enum.Parse(destinationType, (string)listItem[fieldName]);
			}
			else
				throw new InvalidCastException();
		}
	}
}
