/*
 * Shared vocabulary of the service framework. It holds the host modes that components and services
 * are filtered by, the log levels, and the error reasons carried by the loading and definition
 * exceptions. It also holds the event and delegate types the manager raises or runs, and the
 * interfaces a service may implement to be invoked, quit or given dependents after creation.
 */
using System;
using System.ComponentModel;

namespace JallaVio.NQ.Core {
	public enum NQHostMode {
		Undetermined,
		Console,
		WindowsService,
		WebServer,
		GUI,
		ServiceHost
	}

	/// <summary>
	/// The values are bit flags, so one value can hold several levels. For example, Error | Warning
	/// is 3, and Error | Warning | Info | Debug is 15.
	/// </summary>
	[Flags]
	public enum NQLogType {
		Error = 1,
		Warning = 2,
		Info = 4,
		Debug = 8
	}

	/// <summary>
	/// ServiceMultiplyLoaded, UnknownService and ServiceInitLock go with NQServiceLoadingException.
	/// The last three are the reasons NQServiceInfoValidator puts on NQServiceDefinitionException.
	/// </summary>
	public enum NQErrorReason {
		ServiceMultiplyLoaded,
		UnknownService,
		ServiceInitLock,
		InvalidServiceType,
		InvalidSubstitute,
		CyclicSubstitution
	}

	public delegate void NQLogEventHandler( object sender, NQLogEventArgs e );
	public delegate void NQServiceCreatedEventHandler( object sender, NQServiceCreatedEventArgs e );
	public delegate void NQServiceDestroyedEventHandler( object sender, NQServiceDestroyedEventArgs e );
	public delegate void NQSynchronizedProcDelegate<P>( P param );
	public delegate R NQSynchronizedDelegate<P, R>( P param );

	public class NQLogEventArgs : EventArgs {
		public NQLogEventArgs( DateTime logTime, object sourceService, NQLogType logType, string logMessage ) {
			LogTime = logTime;
			SourceService = sourceService;
			LogType = logType;
			LogMessage = logMessage;
		}

		public DateTime LogTime { get; private set; }
		public object SourceService { get; private set; }
		public NQLogType LogType { get; private set; }
		public string LogMessage { get; private set; }
	}

	public class NQServiceCreatedEventArgs : EventArgs {
		public NQServiceCreatedEventArgs( object service ) {
			Service = service;
		}

		public object Service { get; private set; }
	}

	public class NQServiceDestroyedEventArgs : EventArgs {
		public NQServiceDestroyedEventArgs( Type serviceInterface ) {
			ServiceInterface = serviceInterface;
		}

		public Type ServiceInterface { get; private set; }
	}

	/// <summary>
	/// Cancel = true verweigert das Beenden der Anwendung (siehe ExitApplication).
	/// </summary>
	public class NQCancelEventArgs : CancelEventArgs {
	}

	/// <summary>
	/// Raised when creating or fetching a service fails at run time, for example a service that is
	/// unknown to the manager.
	/// </summary>
	public class NQServiceLoadingException : Exception {
		public NQServiceLoadingException( NQErrorReason reason, string message )
			: base( message ) {
			Reason = reason;
		}

		public NQErrorReason Reason { get; private set; }
	}

	/// <summary>
	/// Produced by the consistency check of the loaded definitions, and thrown from LoadServices as
	/// the tests show.
	/// </summary>
	public class NQServiceDefinitionException : Exception {
		public NQServiceDefinitionException( NQErrorReason reason, string message )
			: base( message ) {
			Reason = reason;
		}

		public NQErrorReason Reason { get; private set; }
	}

	public interface INQInvokableService {
		void InvokeService();
		void QuitService();
	}

	public interface INQDependentService<S> {
		void InitDependent( S dependent );
	}

	public interface INQDependentService2<S1, S2> {
		void InitDependent( S1 dep1, S2 dep2 );
	}
}
