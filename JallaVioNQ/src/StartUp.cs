using System;

using System.Windows.Forms;
using JallaVio.NQ.Core;
using JallaVio.NQ.Host;

namespace JallaVio.NQ
{
	/// <summary>
	/// Starts up the GUI Host with NQ support and then invokes services
	/// </summary>
	internal static class StartUp
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			// catch unhandled exceptions
			NQExceptionHandler EH = new NQExceptionHandler();
			// Subscribed before the manager exists so exceptions on the UI thread during setup are
			// reported.
			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(EH.OnThreadException);

			NQServiceManagerImpl manager = new NQServiceManagerImpl(args, NQHostMode.GUI);
			// Set before loading so services reaching NQServiceManager.Instance during load find
			// this manager.
			NQServiceManager.SetImplementation(manager);

			try
			{
				manager.LoadComponents();
				manager.LoadServices();
			}
			catch(Exception ex)
			{
				NQExceptionHandler.ShowExceptionMessage(ex);
			}
			finally
			{
				// Runs even after a load failure, so services already started are torn down.
				manager.DestroyServices();
			}
		}
	}
}
