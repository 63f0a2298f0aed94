/*
 * Shows an unhandled exception's full text in a message box. If that box itself throws, it tries a
 * short fatal-error notice and then shuts the WPF application down.
 */
using System;
using System.Threading;
using System.Windows;

namespace JallaVio.NQ.Host
{
	public class NQExceptionHandler
	{
		public void OnThreadException(object sender, ThreadExceptionEventArgs e)
		{
			ShowExceptionMessage(e.Exception);
		}

		public static void ShowExceptionMessage(Exception catchedex)
		{
			try
			{
				MessageBox.Show(catchedex.ToString(), "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
			catch (Exception)
			{
				try
				{
					MessageBox.Show("A fatal error has occured. The application will be closed.", "", MessageBoxButton.OK, MessageBoxImage.Stop);
				}
				finally
				{
					// This runs even when the fallback box throws, so a failed display still ends
					// the application.
					Application.Current.Shutdown();
				}
			}
		}
	}
}
