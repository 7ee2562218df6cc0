/*
 * Defines the Northwind service instance, the object tying a NorthwindService to one SPServer.
 * DisplayName and TypeName both return ServiceInstanceDefaultDisplayName, which the two-argument
 * constructor also uses as the Name. DefaultName returns the same text from a separate literal, so
 * the two must be changed together to stay equal.
 */
using System;
using SPaDevToolkit.Diagnostics;
using Microsoft.SharePoint.Administration;
using System.Runtime.InteropServices;
using Microsoft.SharePoint;
using SPaDevToolkit.Samples.Northwind.Diagnostics;

namespace SPaDevToolkit.Samples.Northwind
{
    [Guid("3F7F70C3-F356-49F8-8871-5350F9376356")]
    public sealed class NorthwindServiceInstance : SPIisWebServiceInstance
    {
        public static string ServiceInstanceDefaultDisplayName = "Northwind Service";

        public static string ServiceApplicationDefaultDisplayName = "Manages a Northwind Service";

        public static string DefaultName { get { return "Northwind Service"; } }

        #region Constructors

        /// <summary>
        /// Parameterless constructor needed for rebuilding the persisted object from storage.
        /// </summary>
        public NorthwindServiceInstance()
            : base()
        {
        }

        /// <summary>
        /// Gives the instance ServiceInstanceDefaultDisplayName as its Name.
        /// </summary>
        public NorthwindServiceInstance(SPServer server, NorthwindService service)
            : this(ServiceInstanceDefaultDisplayName, server, service)
        {
        }

        public NorthwindServiceInstance(string name, SPServer server, NorthwindService service)
            : base(server, service)
        {
            // Name is set after the base constructor has tied the instance to the server and
            // service.
            Name = name;
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public override string DisplayName
        {
            get
            {
                return ServiceInstanceDefaultDisplayName;
            }
        }


        /// <summary>
        /// Gets the name of the type.
        /// </summary>
        /// <value>The name of the type.</value>
        public override string TypeName
        {
            get { return ServiceInstanceDefaultDisplayName; }
        }

        #endregion
    }
}
