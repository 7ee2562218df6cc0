using System;

namespace SPaDevToolkit.StsAdm.Validators
{
    public class SPaUrlValidatorAttribute : SPaNotNullOrEmptyValidatorAttribute
    {
        private bool _AllowFragment;
        private bool _AllowQuery;

        public SPaUrlValidatorAttribute()
            : base()
        {
        }

        #region Public Parameters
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
        #endregion

        /// <summary>
        /// Accepts only absolute http or https URLs. A fragment or a query is rejected unless it is
        /// explicitly allowed.
        /// </summary>
        public override bool Validate(string value)
        {
            if (base.Validate(value))
            {
                // Don't feel like writing a regex for this, so relying on .NETs URI object to do the validation
                try
                {
                    // The Uri constructor throws UriFormatException for relative or malformed
                    // input; that exception is handled below as invalid.
                    Uri url = new Uri(value);

                    if (url.Scheme == Uri.UriSchemeHttp || url.Scheme == Uri.UriSchemeHttps)
                    {
                        // If fragments aren't allowed, check to see if there one
                        if (!_AllowFragment && url.Fragment != String.Empty)
                            return false;
                        // If queries aren't allowed, check to see if there one
                        if (!_AllowQuery && url.Query != String.Empty)
                            return false;

                        return true;
                    }

                    return false;
                }
                catch (UriFormatException)
                {
                    return false;
                }
            }
            else
                return false;
        }
    }
}
