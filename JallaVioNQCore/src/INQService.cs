/*
 * Declares a service contract with parameterless initialization and teardown methods returning
 * nothing.
 */
namespace JallaVio.NQ.Core
{
	public interface INQService
	{
		void InitService();
		
		void DestroyService();
	}
}
