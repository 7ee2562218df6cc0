/*
 * Validator that accepts only a non-empty value that names a member of the given enum or matches
 * one of the additional values.
 */
using System;
using System.Collections.Generic;

namespace SPaDevToolkit.StsAdm.Validators
{
  public class SPaEnumValidatorAttribute : SPaNotNullOrEmptyValidatorAttribute 
  {
    #region Fields (2)

    private Type _EnumType;
    private string[] _AdditionalValues;

    #endregion Fields 

    #region Constructors (2)

    public SPaEnumValidatorAttribute(Type enumType)
    {
      _EnumType = enumType;
    }

    public SPaEnumValidatorAttribute(Type enumType, string[] additionalValues) : this(enumType)
    {
      _AdditionalValues = additionalValues;
    }

    #endregion Constructors 

    #region Properties (2)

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

    #endregion Properties 

    #region Methods (1)

    public override bool Validate(string value)
    {
      if (base.Validate(value))
      {
        if (_EnumType.IsEnum)
        {
          // The names are compared by exact, case-sensitive string equality. For example, with an
          // enum of A and B and the additional value "All", "All" and "A" pass, and "a" fails.
          string[] enumValues = Enum.GetNames(_EnumType);
          List<string> validValues = new List<string>(enumValues);
          
          if (_AdditionalValues != null)
            validValues.AddRange(_AdditionalValues);

          // A type that is not an enum always fails, even if the value appears among the
          // additional values.
          return validValues.Contains(value);
        }
        else
          return false;
      }
      else
        return false;
    }

    #endregion Methods 

  }
}
