/*
 * Names a command class for the interpreter, which matches this name ignoring case and returns
 * HelpMessage as the command's help; because AllowMultiple is true, one class can answer to
 * several names.
 */
using System;

namespace SPaDevToolkit.StsAdm
{
    [AttributeUsage(AttributeTargets.Class,AllowMultiple=true,Inherited=true)]
    public class SPaCommandAttribute : Attribute
    {
        private string _Name = string.Empty;
        private string _HelpMessage = string.Empty;

        public SPaCommandAttribute(string name)
        {
            _Name = name;
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string HelpMessage
        {
            get { return _HelpMessage; }
            set { _HelpMessage = value; }
        }
    }
}
