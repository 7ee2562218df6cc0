/*
 * Converts SharePoint multi-choice field values to and from arrays of enum values, in which each
 * enum name stands for one selected choice. The CanSetField and CanGetField overrides gate the
 * instance SetField and GetField methods, which throw InvalidCastException when the gate refuses.
 * GetValue<T> and SetValue<T> are static shortcuts that check only that the field exists. Reading
 * parses the stored string into an SPFieldMultiChoiceValue and turns each entry back into an enum
 * member with Enum.Parse.
 */
using System;

using Microsoft.SharePoint;

namespace SPaDevToolkit
{
	/// <summary>
	/// Converter for SharePoint multi choice list fields.
	/// </summary>
	/// <remarks>
	/// <para>This class converts SharePoint multiple choice field values
	/// to arrays of enum values.</para>
	/// </remarks>
	public class SPaFieldMultiChoiceConverter : SPaFieldChoiceConverter
	{
		/// <summary>
		/// T is the enum element type. There is no check of the field type or of ChoicesMatch here,
		/// so a stored choice that is not a name of T makes Enum.Parse throw ArgumentException.
		/// </summary>
		public static T[] GetValue<T>(SPListItem listItem, string fieldName)
		{

			if (!listItem.Fields.ContainsField(fieldName)) throw new ArgumentOutOfRangeException("Unknown field " + fieldName);

			// A stored string such as ";#Red;#Blue;#" parses into two entries, so the result below
			// is the two-element array { Red, Blue }.
			SPFieldMultiChoiceValue choiceValue = new SPFieldMultiChoiceValue((string)listItem[fieldName]);
			T[] value = new T[choiceValue.Count];

			for (int i = 0; i < choiceValue.Count; i++)
			{
				value[i] = (T)Enum.Parse(typeof(T), choiceValue[i]);
			}

			return value;
		}

		public static void SetValue<T>(SPListItem listItem, string fieldName, T[] value)
		{
			if (!listItem.Fields.ContainsField(fieldName)) throw new ArgumentOutOfRangeException("Unknown field " + fieldName);

			SPFieldMultiChoiceValue newValue = new SPFieldMultiChoiceValue();

			foreach (object v in value)
			{
				// Each element is written as its enum name, so the stored choices are names and
				// not numbers.
				newValue.Add(Enum.GetName(typeof(T), v));
			}

			listItem[fieldName] = newValue;
		}

		public override bool CanSetField(SPListItem listItem, string fieldName, Type sourceType)
		{
			SPField field = SPaFieldConverter.CheckField(listItem, fieldName);

			// The field's type must be exactly SPFieldMultiChoice. A single choice field, whose
			// class derives from it, is refused here and is left to the base converter. Every enum
			// name must be one of the field's choices, but the field may have extra choices.
			if ((sourceType.IsArray) && (sourceType.GetElementType().IsEnum) && (field.GetType().Equals(typeof(SPFieldMultiChoice))) && (ChoicesMatch((SPFieldMultiChoice)field, sourceType.GetElementType())))
			{
				return true;
			}
			return false;
		}

		public override bool CanGetField(SPListItem listItem, string fieldName, Type destinationType)
		{
			SPField field = SPaFieldConverter.CheckField(listItem, fieldName);

			if ((destinationType.IsArray) && (destinationType.GetElementType().IsEnum) && (field.GetType().Equals(typeof(SPFieldMultiChoice))) && (ChoicesMatch((SPFieldMultiChoice)field, destinationType.GetElementType())))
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
			// CanSetField checks the field and the array element type, so the cast to Array below
			// only runs for an enum array.
			if (CanSetField(listItem, fieldName, value.GetType()))
			{
				SPFieldMultiChoiceValue newValue = new SPFieldMultiChoiceValue();
				foreach (object v in (Array)value)
				{
					newValue.Add(Enum.GetName(value.GetType().GetElementType(), v));
				}
				listItem[fieldName] = newValue;
			}
			else
				throw new InvalidCastException();
		}

		/// <summary>
		/// Gets a multiple choice field value.
		/// </summary>
		public override object GetField(SPListItem listItem, string fieldName, Type destinationType)
		{
			return GetField(listItem, fieldName, destinationType, System.Globalization.CultureInfo.CurrentCulture);
		}

		public override object GetField(SPListItem listItem, string fieldName, Type destinationType, System.Globalization.CultureInfo culture)
		{
			if (CanGetField(listItem, fieldName, destinationType))
			{
				// An empty field gives an empty array of the element type, not null as in the
				// single choice converter. Callers can therefore iterate the result without a null
				// check.
				if (listItem[fieldName] == null) return Array.CreateInstance(destinationType.GetElementType(), 0);

				SPFieldMultiChoiceValue choiceValue = new SPFieldMultiChoiceValue((string)listItem[fieldName]);
				// The result is an array of the requested element type.
				Array value = Array.CreateInstance(destinationType.GetElementType(), choiceValue.Count);

				for (int i = 0; i < choiceValue.Count; i++)
				{
					value.SetValue(Enum.Parse(destinationType.GetElementType(), choiceValue[i]), i);
				}
				return value;
			}
			else
				throw new InvalidCastException();
		}

		/// <summary>
		/// T is the element type. The gate is asked about T[], so the typed array is built directly
		/// and no Array.CreateInstance is needed.
		/// </summary>
		public T[] GetField<T>(SPListItem listItem, string fieldName, System.Globalization.CultureInfo culture)
		{
			if (CanGetField(listItem, fieldName, typeof(T[])))
			{
				if (listItem[fieldName] == null) return new T[] { };

				SPFieldMultiChoiceValue choiceValue = new SPFieldMultiChoiceValue((string)listItem[fieldName]);
				T[] value = new T[choiceValue.Count];

				for (int i = 0; i < choiceValue.Count; i++)
				{
					value[i] = (T)Enum.Parse(typeof(T), choiceValue[i]);
				}
				return value;
			}
			else
				throw new InvalidCastException();
		}

		public void SetField<T>(SPListItem listItem, string fieldName, T[] value, System.Globalization.CultureInfo culture)
		{
			SPaFieldConverter.CheckField(listItem, fieldName);

			// CheckField runs before this test, so the field is checked even for a null array. A
			// null array writes an empty multi-choice value rather than null.
			if (value == null) 
				listItem[fieldName] = new SPFieldMultiChoiceValue();
			else
			{
				if (CanSetField(listItem, fieldName, value.GetType()))
				{
					SPFieldMultiChoiceValue newValue = new SPFieldMultiChoiceValue();
					foreach (T v in value)
					{
						newValue.Add(Enum.GetName(value.GetType().GetElementType(), v));
					}
					listItem[fieldName] = newValue;
				}
				else
					throw new InvalidCastException();
			}
		}
	}
}
