/*
 * Defines the validator attributes that the interpreter runs against a parameter's entered text.
 * Each subclass first calls base.Validate, so checks build up down the inheritance chain. For
 * example, the range validators parse only after their parent's TryParse has succeeded. The file,
 * folder, enum, GUID, true/false and URL validators first refuse null or empty text.
 */
using System;
using System.Collections.Generic;

namespace SPaDevToolkit.StsAdm
{
    /// <summary>
    /// Base class for these custom validators
    /// </summary>
    public abstract class SPaParameterValidatorAttribute : Attribute
    {
        /// <summary>
        /// Called to perform the actual validation. This base class always returns true;
        /// derived custom validators override it to provide their own checks.
        /// </summary>
        /// <param name="value">Parameter value in text form to be validated</param>
        /// <returns>true if the value is valid, false otherwise</returns>
        public virtual bool Validate(string value)
        {
            // The base accepts anything, including null, so a subclass's call to base.Validate
            // never refuses at this level.
            return true;
        }

    }
}
namespace SPaDevToolkit.StsAdm.Validators
{
    public class SPaNotNullOrEmptyValidatorAttribute : SPaParameterValidatorAttribute
    {
        public SPaNotNullOrEmptyValidatorAttribute()
        { }

        public override bool Validate(string value)
        {
            if (base.Validate(value)) {
                // Whitespace-only text such as " " passes, since only null and "" are refused.
                return !string.IsNullOrEmpty(value);
            }
            else
                return false;
        }
    }
    public class SPaIntValidatorAttribute : SPaParameterValidatorAttribute
    {
        public SPaIntValidatorAttribute()
        { }
        public override bool Validate(string value)
        {
            if (base.Validate(value))
            {
                int intValue;
                // TryParse uses the current culture and refuses values outside the Int32 range, so
                // "2147483648" fails here rather than overflowing.
                return (Int32.TryParse(value, out intValue));
            }
            else
                return false;
        }

    }
    /// <summary>
    /// Bounds are inclusive. With min 1 and max 10, "1" and "10" pass and "11" fails; "abc" fails
    /// in the parent's TryParse before Parse is reached.
    /// </summary>
    public class SPaIntRangeValidatorAttribute : SPaIntValidatorAttribute
    {
        private int _MinValue;
        private int _MaxValue;

        /// <summary>
        /// Creates a parameter validator for an int value
        /// </summary>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        public SPaIntRangeValidatorAttribute(int minValue, int maxValue)
        {
            _MinValue = minValue;
            _MaxValue = maxValue;
        }

        public int MinValue
        {
            get { return _MinValue; }
            set { _MinValue = value; }
        }

        public int MaxValue
        {
            get { return _MaxValue; }
            set { _MaxValue = value; }
        }

        public override bool Validate(string value)
        {
            if (base.Validate(value))
            {

                return ((Int32.Parse(value) >= _MinValue) && (Int32.Parse(value) <= _MaxValue));
            }
            else
                return false;
        }
    }
    public class SPaFileExistsValidatorAttribute : SPaNotNullOrEmptyValidatorAttribute
    {
        public SPaFileExistsValidatorAttribute()
        { }

        public override bool Validate(string value)
        {
            if (base.Validate(value))
            {
                // FileInfo.Exists is false for a directory or a missing file; a relative path is
                // resolved against the process's current directory.
                System.IO.FileInfo fi = new System.IO.FileInfo(value);
                return fi.Exists;
            }
            else
                return false;
        }
    }
    public class SPaEnumValidatorAttribute : SPaNotNullOrEmptyValidatorAttribute
    {
        private Type _EnumType;
        private string[] _AdditionalValues;

        public SPaEnumValidatorAttribute( Type enumType)
        {
            _EnumType = enumType;
        }
        public SPaEnumValidatorAttribute(Type enumType, string[] additionalValues)
            : this(enumType)
        {
            _AdditionalValues = additionalValues;
        }

        public Type EnumType
        {
            get { return _EnumType; }
            set { _EnumType = value; }
        }

        public string[] AdditionalValues
        {
            get { return _AdditionalValues; }
            set { _AdditionalValues = value; }
        }

        public override bool Validate(string value)
        {
            if (base.Validate(value))
            {
                // Accepts only enum member names, compared case-sensitively, plus any additional
                // values. Numeric text such as "1" is refused unless it is listed, and a type that
                // is not an enum refuses everything.
                if (_EnumType.IsEnum)
                {
                    string[] values = Enum.GetNames(_EnumType);
                    List<string> lst = new List<string>(values);
                    if (_AdditionalValues != null)
                        lst.AddRange(_AdditionalValues);
                    return lst.Contains(value);
                }
                else
                    return false;

            }
            else
                return false;
        }
    }
    public class SPaGuidValidatorAttribute : SPaNotNullOrEmptyValidatorAttribute
    {
        public SPaGuidValidatorAttribute()
        { }

        public override bool Validate(string value)
        {
            if (base.Validate(value))
            {
                try
                {
                    // Any format the Guid constructor understands is accepted; a parse failure is
                    // caught and reported as invalid.
                    new Guid(value);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
                return false;
        }

    }
    public class SPaFolderExistsValidatorAttribute : SPaNotNullOrEmptyValidatorAttribute
    {
        public SPaFolderExistsValidatorAttribute()
        { }

        public override bool Validate(string value)
        {
            // Directory.Exists returns false for a file path or a missing folder rather than
            // throwing.
            if (base.Validate(value))
                return (System.IO.Directory.Exists(value));
            return false;
        }
    }
    /// <summary>
    /// Works like the int range validator but over Int64: with min 0 and max 5000000000,
    /// "5000000000" passes here, though it would fail Int32 parsing.
    /// </summary>
    public class SPaLongRangeValidatorAttribute : SPaLongValidatorAttribute
    {
        private long _MinValue;
        private long _MaxValue;

        /// <summary>
        /// Creates a parameter validator for a long value
        /// </summary>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        public SPaLongRangeValidatorAttribute(long minValue, long maxValue)
        {
            _MinValue = minValue;
            _MaxValue = maxValue;
        }

        public long MinValue
        {
            get { return _MinValue; }
            set { _MinValue = value; }
        }

        public long MaxValue
        {
            get { return _MaxValue; }
            set { _MaxValue = value; }
        }

        public override bool Validate(string value)
        {
            if (base.Validate(value))
            {

                return ((Int64.Parse(value) >= _MinValue) && (Int64.Parse(value) <= _MaxValue));
            }
            else
                return false;
        }
    }
    public class SPaLongValidatorAttribute : SPaParameterValidatorAttribute
    {
        public SPaLongValidatorAttribute()
        { }
        /// <summary>
        /// Accepts any text Int64.TryParse can read under the current culture, including a leading
        /// sign.
        /// </summary>
        public override bool Validate(string value)
        {
            if (base.Validate(value))
            {
                Int64 intValue;
                return (Int64.TryParse(value, out intValue));
            }
            else
                return false;
        }

    }
    public class SPaRegExValidatorAttribute : SPaParameterValidatorAttribute
    {
        private string _Pattern;
        private System.Text.RegularExpressions.RegexOptions _Options = System.Text.RegularExpressions.RegexOptions.None;

        public SPaRegExValidatorAttribute(string pattern)
        {
            _Pattern = pattern;
        }
        public SPaRegExValidatorAttribute(string pattern, System.Text.RegularExpressions.RegexOptions options)
            : this(pattern)
        {
            _Options = options;
        }

        public string Pattern
        {
            get { return _Pattern; }
            set { _Pattern = value; }
        }
        public System.Text.RegularExpressions.RegexOptions Options
        {
            get { return _Options; }
            set { _Options = value; }
        }
        public override bool Validate(string value)
        {
            if (base.Validate(value))
            {
                try
                {
                    // No anchors are added, so the pattern matches anywhere in the text unless it
                    // uses ^ and $ itself. An invalid pattern or a null value makes IsMatch throw,
                    // which is caught and reported as invalid.
                    return System.Text.RegularExpressions.Regex.IsMatch(value, _Pattern, _Options);
                }
                catch (Exception)
                {
                    return false;

                }
            }
            else
                return false;
        }
    }
    public class SPaTrueFalseValidatorAttribute : SPaNotNullOrEmptyValidatorAttribute
    {
        public SPaTrueFalseValidatorAttribute()
        { }

        public override bool Validate(string value)
        {
            if (base.Validate(value))
            {
                // Accepts "true" and "false" in any letter case, and exactly "0" or "1"; text such
                // as "yes" or " true" is refused.
                if (value.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                    return true;
                else
                    if (value.Equals("false", StringComparison.InvariantCultureIgnoreCase))
                        return true;
                    else
                        if ((value == "0") || (value == "1"))
                            return true;
                        else
                            return false;

            }
            return false;
        }
    }
    public class SPaUrlValidatorAttribute : SPaNotNullOrEmptyValidatorAttribute
    {
        private bool _AllowFragment;
        private bool _AllowQuery;

        public SPaUrlValidatorAttribute()
        { }
        public bool AllowFragment
        {
            get { return _AllowFragment; }
            set { _AllowFragment = value; }
        }

        public bool AllowQuery
        {
            get { return _AllowQuery; }
            set { _AllowQuery = value; }
        }

        public override bool Validate(string value)
        {
            if (base.Validate(value))
            {
                Uri u;
                try
                {
                    // new Uri requires an absolute URI, so relative text throws UriFormatException
                    // and is refused; only the http and https schemes pass.
                    u = new Uri(value);
                    if ((u.Scheme == Uri.UriSchemeHttp) || (u.Scheme == Uri.UriSchemeHttps))
                    {
                        // Fragment and Query include their leading # and ?, so they are empty only
                        // when absent. A URL ending in "?a=1" fails unless AllowQuery is true, and
                        // both options default to false.
                        if (!_AllowFragment)
                            if (u.Fragment != string.Empty)
                                return false;
                        if (!_AllowQuery)
                            if (u.Query != string.Empty)
                                return false;
                        return true;

                    }
                    else
                        return false;

                }
                catch (UriFormatException)
                {
                    return false;
                }

            }
            return false;
        }
    }
}
