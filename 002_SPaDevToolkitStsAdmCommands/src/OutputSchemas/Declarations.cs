/*
 * Groups a single string constant, SchemaVersion, under the output schemas namespace.
 */
namespace SPaDevToolkit.StsAdm.Commands.OutputSchemas
{
    public struct Declarations
    {
        public const string SchemaVersion = "http://spadevtoolkit/stsadm/commands/2008/07";
    }
}
