using JallaVio.NQ.Core;

namespace JallaVio.NQ.Example
{
	/// <summary>
	/// Example component: attached to no list, so it runs only when named with
	/// -is JallaVio.NQ.Example.HelloService,JallaVioNQExample
	/// </summary>
	[NQExportedService]
	public class HelloService : INQInvokableService
	{
		public void InvokeService()
		{
			string[] name = NQServiceManager.Instance.GetCmdLineParam("name");
			NQServiceManager.Instance.LogMessage(this, NQLogType.Info, "Hello, {0}!", name != null && name.Length > 0 ? name[0] : "world");
		}

		public void QuitService()
		{
		}
	}
}
