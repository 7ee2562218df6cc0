using System;
using System.Reflection;

namespace SPaDevToolkit.StsAdm.Commands.Utilities {
    internal static class Reflection {
        /// <summary>
        /// Invokes the specified member using the src passed based on whether it is a type/instance, the type of member and any aruments
        /// </summary>
        /// <param name="src">The src.</param>
        /// <param name="strName">Name of the STR.</param>
        /// <param name="type">The type.</param>
        /// <param name="args">The args.</param>
        public static object InvokeMember(object src, string strName, BindingFlags type, object[] args) {
            // A Type argument means a static call on that type; any other object means an instance
            // call on its runtime type.
            bool IsType = (src is Type);
            Type t = (IsType ? (src as Type) : src.GetType());

            // DeclaredOnly limits lookup to members declared on that exact type, so inherited
            // members cannot be invoked through this helper. Public and non-public members are
            // both reachable.
            BindingFlags iFlags = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | (IsType ? BindingFlags.Static : BindingFlags.Instance) | type;

            // A static call requires a null target.
            object TargetSrc = (IsType ? null : src);

            return (t.InvokeMember(strName, iFlags, null, TargetSrc, args));
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="src">The src.</param>
        /// <param name="strName">Name of the STR.</param>
        public static object GetProperty(object src, string strName) { return (InvokeMember(src, strName, BindingFlags.GetProperty, null)); }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="src">The src.</param>
        /// <param name="strName">Name of the STR.</param>
        /// <param name="args">The args.</param>
        public static object SetProperty(object src, string strName, object[] args) { return (InvokeMember(src, strName, BindingFlags.SetProperty, args)); }

        /// <summary>
        /// Gets the field.
        /// </summary>
        /// <param name="src">The src.</param>
        /// <param name="strName">Name of the STR.</param>
        public static object GetField(object src, string strName) { return (InvokeMember(src, strName, BindingFlags.GetField, null)); }

        /// <summary>
        /// Sets the field.
        /// </summary>
        /// <param name="src">The src.</param>
        /// <param name="strName">Name of the STR.</param>
        /// <param name="args">The args.</param>
        public static object SetField(object src, string strName, object[] args) { return (InvokeMember(src, strName, BindingFlags.SetField, args)); }
    }
}
