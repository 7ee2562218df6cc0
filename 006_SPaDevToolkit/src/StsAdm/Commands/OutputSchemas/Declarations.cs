/*
 * Holds one constant string that names the version of the command output schema.
 */
namespace SPaDevToolkit.StsAdm.Commands.OutputSchemas {
	public struct Declarations {
		public const string SchemaVersion = "http://spadevtoolkit/stsadm/commands/2008/07";
	}
}
