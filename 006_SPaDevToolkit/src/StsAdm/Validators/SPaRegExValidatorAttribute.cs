/*
 * Validator that checks a value against a regular expression with the given options, after the
 * base validator has passed it.
 */
using System;
using System.Text.RegularExpressions;

namespace SPaDevToolkit.StsAdm.Validators
{
  public class SPaRegExValidatorAttribute : SPaParameterValidatorAttribute
  {

    #region Fields (2)

    private string _Pattern;
    private RegexOptions _Options = RegexOptions.None;

    #endregion Fields 

    #region Constructors (2)

    public SPaRegExValidatorAttribute(string pattern)
    {
      _Pattern = pattern;
    }

    public SPaRegExValidatorAttribute(string pattern, RegexOptions options) : this(pattern)
    {
      _Options = options;
    }

    #endregion Constructors 

    #region Properties (2)

    public string Pattern
    {
      get { return _Pattern; }
      set { _Pattern = value; }
    }

    public RegexOptions Options
    {
      get { return _Options; }
      set { _Options = value; }
    }

    #endregion Properties 

    #region Methods (1)

    public override bool Validate(string value)
    {
      if (base.Validate(value))
      {
        // Any exception from the match, such as one raised by an invalid pattern, makes the value
        // fail.
        try
        {
          return Regex.IsMatch(value, _Pattern, _Options);
        }
        catch (Exception)
        {
          return false;
        }
      }
      else
        return false;
    }

    #endregion Methods 
  }
}
