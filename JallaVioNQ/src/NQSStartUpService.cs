using JallaVio.NQ.Core;

namespace JallaVio.NQ
{
	/// <summary>
	/// Starts the HostStartup service. This is very handy as I can call other services from this one unlike
	/// it is not possible from within the Main entry point.
	/// </summary>
	[NQExportedService("NQ.GUI.HostStartup")]
	[NQServiceAttachment("NQ.Base.ServiceManager/PostServiceInit")]
	public class NQSStartUpService : INQService
	{
		#region INQService Members

		public void InitService()
		{
			// A null result means no "is" switch was given, so nothing runs.
			string[] invokableServices = NQServiceManager.Instance.GetCmdLineParam("is");

			if (invokableServices != null)
			{
				foreach(string invokableService in invokableServices)
				{
					// The cast throws if the named service does not implement INQInvokableService,
					// which stops the services listed after it.
					INQInvokableService service = (INQInvokableService)NQServiceManager.Instance.CreateService(invokableService);
					service.InvokeService();
				}
			}
		}

		public void DestroyService()
		{	
		}

		#endregion
	}
}
