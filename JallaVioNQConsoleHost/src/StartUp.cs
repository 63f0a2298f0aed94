/*
 * Hosts the service manager as a console program: registers it globally, loads components then
 * services, prints any exception, and destroys services afterward.
 */
using System;
using JallaVio.NQ.Core;

namespace JallaVio.NQ.ConsoleHost
{
	static class StartUp
	{
		[STAThread]
		public static void Main(string[] args)
		{
			NQServiceManagerImpl svcMgr = new NQServiceManagerImpl(args, NQHostMode.Console);
			NQServiceManager.SetImplementation(svcMgr);
			try
			{
				svcMgr.LoadComponents();
				svcMgr.LoadServices();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
			finally
			{
				// Runs even when loading throws, so teardown happens after a failed load too.
				svcMgr.DestroyServices();
			}
		}
	}
}
