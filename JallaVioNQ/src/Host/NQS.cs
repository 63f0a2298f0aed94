/*
 * Runs a service host. Main registers the manager implementation, logs every message to the
 * console, loads components and services, and always unsubscribes and destroys the services
 * afterwards. Two exported services work through the same manager. One shows a message box for
 * each Error log entry. The other creates and invokes the types named in the "is" command-line
 * parameter.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

using JallaVio.NQ.Core;

namespace JallaVio.NQ.Host
{
	#region Services

	#region UI Log Service
	[NQExportedServiceAttribute(Category=NQHostMode.ServiceHost, SingleInstance = true)]
	public class UILogService : IDisposable
	{
		private bool _disposed;

		public UILogService()
		{
			NQServiceManager.Instance.MessageLogged +=
				new NQLogEventHandler(NQServiceManager_MessageLogged);
		}

		~UILogService()
		{
			if (!_disposed)
			{
				this.Dispose();
			}
		}

		public void Dispose()
		{
			// Removing a new delegate works because delegates compare by target and method, so
			// this detaches the handler added in the constructor.
			NQServiceManager.Instance.MessageLogged -=
				new NQLogEventHandler(NQServiceManager_MessageLogged);
			_disposed = true;
		}

		private void NQServiceManager_MessageLogged(object sender, NQLogEventArgs e)
		{
			if (e.LogType == NQLogType.Error)
			{
				// The name stays empty, giving a blank caption, when the source service is null or
				// unknown to the manager.
				string sourceServiceName = "";
				if (e.SourceService != null)
				{
					INQServiceInfo serviceInfo =
						NQServiceManager.Instance.GetServiceInfoFromObject(e.SourceService);
					if (serviceInfo != null)
					{
						sourceServiceName = serviceInfo.ServiceInterface.Name;
					}
				}
				ShowMessageBox(e, sourceServiceName);
			}
		}

		/// <summary>
		/// Kept apart from the handler: Mono, which lacks WPF, compiles a whole method on its
		/// first call, so only this Error path needs WPF.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ShowMessageBox(NQLogEventArgs e, string sourceServiceName)
		{
			MessageBox.Show(e.LogMessage, sourceServiceName, MessageBoxButton.OK,
			                MessageBoxImage.Exclamation);
		}
	}
	#endregion
	#region NQS Startup Service
	[NQServiceAttachment("JallaVio.NQ.Core.ServiceManager/PostServiceInit")]
	[NQExportedService()]
	public class NQSStartUpService
	{
		public NQSStartUpService()
		{
			string[] initServices = NQServiceManager.Instance.GetCmdLineParam("is");
			// Null means the parameter was absent. Unresolvable names are skipped because GetType
			// is called with throwOnError false.
			if (initServices != null)
			{
				foreach (string serviceTypeName in initServices)
				{
					Type serviceType = Type.GetType(serviceTypeName, false);
					if (serviceType != null)
					{
						object serviceInstance =
							NQServiceManager.Instance.CreateService<object>(serviceType);
						NQServiceManager.Instance.InvokeService(serviceInstance);
					}
				}
			}
		}
	}
	#endregion
	#endregion

	internal static class StartUp
	{
		[STAThread]
		public static void Main(string[] args)
		{
			// catch unhandled exceptions on the UI thread, as the GUI host does
			System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(new NQExceptionHandler().OnThreadException);
			// The implementation must be set before Instance is read on the next line.
			NQServiceManagerImpl serviceManager = new NQServiceManagerImpl(args, NQHostMode.ServiceHost);
			NQServiceManager.SetImplementation(serviceManager);
			NQServiceManager.Instance.MessageLogged += new NQLogEventHandler(ServiceManager_MessageLogged);
			try
			{
				serviceManager.LoadComponents();
				serviceManager.LoadServices();
			}
			catch (Exception e)
			{
				NQExceptionHandler.ShowExceptionMessage(e);
			}
			finally
			{
				// The console logger is removed before DestroyServices, so messages logged during
				// shutdown are not printed.
				NQServiceManager.Instance.MessageLogged -= new NQLogEventHandler(ServiceManager_MessageLogged);
				serviceManager.DestroyServices();
			}
		}

		private static void ServiceManager_MessageLogged(object sender, NQLogEventArgs e)
		{
			string category = String.Empty;
			// A log type not listed here prints an empty category.
			switch (e.LogType)
			{
				case NQLogType.Debug:
					category = "DEBUG";
					break;
				case NQLogType.Error:
					category = "ERROR";
					break;
				case NQLogType.Info:
					category = "INFO";
					break;
				case NQLogType.Warning:
					category = "WARN";
					break;
			}
			Console.WriteLine("[{0:G}] {1}: {2}", DateTime.Now, category, e.LogMessage);
		}
	}
}
