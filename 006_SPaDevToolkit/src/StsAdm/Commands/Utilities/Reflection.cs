using System;
using System.Linq;
using System.Reflection;

namespace SPaDevToolkit.StsAdm.Commands.Utilities
{
    /// <summary>
    /// Class implementing reflection utility methods.
    /// </summary>
    /// <remarks>
    /// The Gac class is  dependent on the ability to dynamically update the Redirection element on the assembly that is registered in the
    /// GAC. In order to do this, we have to take advantage of reflection to update members of the mscorcfg.dll, which is
    /// the .NET assebmly that encapsulates accessing the native Fusion store of .NET assemblies on a given machine
    /// </remarks>
    static class Reflection
    {
        /// <summary>
        /// Invoke a member of the given object.
        /// </summary>
        /// <param name="src">Object that contains the member to invoke</param>
        /// <param name="strName">Name of the member to invoke (i.e. propery, method, field, etc.)</param>
        /// <param name="type">Decribes what type of member is to be invoked on the object</param>
        /// <param name="args">Array of arguments to pass to the member being invoked</param>
        /// <returns>Returns the return value from the invoked object member</returns>
        /// <remarks>
        /// The IgnoreCase, Public and NonPublic flags are always added to the binder flags. If the src
        /// parameter is a Type, the Static flag is added as well. Otherwise, the Instance flag is added.
        /// </remarks>
        public static object InvokeMember(object src, string strName, BindingFlags type, object[] args)
        {
            // Passing a Type selects static members with no target instance; any other object
            // selects instance members on its runtime type.
            bool bIsTypeObject = (src is Type);
            Type ObjType = bIsTypeObject ? (Type)src : src.GetType();
            // Public and NonPublic are always included so that internal members of other
            // assemblies can be reached; IgnoreCase lets the member name differ in case.
            BindingFlags flags = BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.NonPublic | (bIsTypeObject ? BindingFlags.Static : BindingFlags.Instance) | type;
            object objInstance = bIsTypeObject ? null : src;
            // src must not be null, because GetType is called on it when it is not a Type.
            return ObjType.InvokeMember(strName, flags, null, objInstance, args);
        }
        /// <summary>
        /// Return a the value of a specific property on the given object.
        /// </summary>
        /// <param name="src">Object from which to read the property</param>
        /// <param name="strName">Name of the property to read.</param>
        /// <returns>Returns an object that for the specified property value.</returns>
        public static object GetProperty(object src, string strName)
        {
            return InvokeMember(src, strName, BindingFlags.GetProperty, null);
        }
        /// <summary>
        /// Stores the given value on the given property on the object.
        /// </summary>
        /// <param name="src"></param>
        /// <param name="strName"></param>
        /// <param name="args"></param>
        /// <returns>Returns status on method execution</returns>
        public static object SetProperty(object src, string strName, object[] args)
        {
            return InvokeMember(src, strName, BindingFlags.SetProperty, args);
        }
        /// <summary>
        /// Return a the value of a specific field on the given object.
        /// </summary>
        /// <param name="src">Object from which to read the field</param>
        /// <param name="strName">Name of the field to read.</param>
        /// <returns>Returns an object that for the specified field value.</returns>
        public static object GetField(object src, string strName)
        {
            return InvokeMember(src, strName, BindingFlags.GetField, null);
        }
        /// <summary>
        /// Stores the given value on the given field on the object.
        /// </summary>
        /// <param name="src">Object to which to store the given values</param>
        /// <param name="strName">Name of the field to set with the </param>
        /// <param name="args">Object to store on the given field</param>
        /// <returns>Returns status on method execution</returns>
        public static object SetField(object src, string strName, object[] args)
        {
            return InvokeMember(src, strName, BindingFlags.SetField, args);
        }
    }
}
