/*
 * Defines one compile-time string constant in a static class, so it needs no instance.
 */
namespace JallaVio.NQ.Core
{
	public static class NQCoreServices
	{
		public const string XMLDefinitionExporter = "NQ.Base.XMLDefinitionExporter";
	}
}
