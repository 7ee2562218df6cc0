/*
 * Links one command property to its parameter attribute and validator attributes. Validate reads
 * the property from a command object and checks it against the validators.
 */
using System.Reflection;

namespace SPaDevToolkit.StsAdm
{
  struct SPaParameterInfo
  {
    #region Fields (3)

    public PropertyInfo PropertyInfo;
    public SPaParameterAttribute ParameterAttribute;
    public SPaParameterValidatorAttribute[] ValidatorAttributes;

    #endregion Fields 

    #region Constructors (1)

    public SPaParameterInfo(PropertyInfo propertyInfo, SPaParameterAttribute parameterAttribute, SPaParameterValidatorAttribute[] validatorAttributes)
    {
      PropertyInfo = propertyInfo;
      ParameterAttribute = parameterAttribute;
      ValidatorAttributes = validatorAttributes;
    } 

    #endregion Constructors 

    #region Methods (1)

    /// <summary>
    /// The property must be a string property, because its value is cast to string.
    /// </summary>
    public bool Validate(object command)
    {
      string v = (string)PropertyInfo.GetValue(command, null);

      // Flag parameters pass without running any validator. A parameter with no validators also
      // passes. Otherwise the first failing validator gives false.
      if (!ParameterAttribute.IsFlag)
      {
        if (ValidatorAttributes != null)
        {
          foreach (SPaParameterValidatorAttribute validatorAttribute in ValidatorAttributes)
          {
            if (!validatorAttribute.Validate(v))
            {
              return false;
            }
          }

          return true;
        }
      }

      return true;
    } 

    #endregion Methods 
  }
}
