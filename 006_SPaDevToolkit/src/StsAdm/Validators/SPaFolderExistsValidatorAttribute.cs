/*
 * Accepts a parameter value only when the inherited not-null-or-empty check passes and
 * Directory.Exists finds a directory at that path.
 */
using System.IO;

namespace SPaDevToolkit.StsAdm.Validators
{
    public class SPaFolderExistsValidatorAttribute : SPaNotNullOrEmptyValidatorAttribute
    {

        public SPaFolderExistsValidatorAttribute()
            : base()
        {
        }

        public override bool Validate(string value)
        {
            if (base.Validate(value))
                return Directory.Exists(value);
            else
                return false;
        }
    }
}
