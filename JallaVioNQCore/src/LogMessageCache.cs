using System;
using System.Collections.Generic;

namespace JallaVio.NQ.Core {
	/// <summary>
	/// Hält die Logmeldungen zurück, bis LoadServices die Services erzeugt hat, und stellt sie
	/// dann in ihrer Reihenfolge an MessageLogged zu.
	/// </summary>
	internal class LogMessageCache {
		private List<NQLogEventArgs> _messages = new List<NQLogEventArgs>();

		public void CacheMessage( DateTime time, object service, NQLogType logType, string logMessage ) {
			_messages.Add( new NQLogEventArgs( time, service, logType, logMessage ) );
		}

		public void DissolveCache() {
			// The host has set its manager as the implementation before loading the services.
			NQServiceManagerImpl manager = ( NQServiceManagerImpl )NQServiceManager.Instance;
			foreach ( NQLogEventArgs e in _messages ) {
				manager.InvokeSyncMethod( manager.OnMessageLogged, e );
			}
			_messages.Clear();
		}
	}
}
