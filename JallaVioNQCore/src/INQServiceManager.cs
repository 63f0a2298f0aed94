/*
 * Defines the service manager contract that host programs and services talk to, plus a static
 * holder for the single implementation a host installs. A host constructs its manager, hands it to
 * SetImplementation, then calls LoadComponents, LoadServices and finally DestroyServices. In
 * between, services create, fetch and query each other through that same instance. Instance
 * returns whatever SetImplementation stored last, and it is null until the first call.
 */
using System;

namespace JallaVio.NQ.Core {
	/// <summary>
	/// Der ServiceManager, den die Hostprogramme und die Services ansprechen.
	/// </summary>
	public interface INQServiceManager {
		event NQServiceCreatedEventHandler ServiceCreated;
		event NQServiceDestroyedEventHandler ServiceDestroyed;
		event NQLogEventHandler MessageLogged;
		event EventHandler<NQCancelEventArgs> AppExitRequested;

		void LoadComponents();
		void LoadServices();
		void DestroyServices();

		string[] GetCmdLineParam( string paramname );
		bool IsCmdLineParamSet( string paramname );
		/// <summary>
		/// CreateService resolves substitutions first, so asking for BaseService can yield a
		/// BestService. The Direct variants build the named type itself. The Dependent variants
		/// pass one or two objects on to the new service.
		/// </summary>
		T CreateService<T>( Type serviceInterface );
		T CreateDependentService<T, S>( Type serviceInterface, S dependent );
		T CreateDependentService2<T, S1, S2>( Type serviceInterface, S1 dep1, S2 dep2 );
		T CreateServiceDirect<T>( Type serviceInterface );
		T CreateDependentServiceDirect<T, S>( Type serviceInterface, S dependent );
		T CreateDependentServiceDirect2<T, S1, S2>( Type serviceInterface, S1 dep1, S2 dep2 );
		/// <summary>
		/// Returns only singletons that already run. For an unknown service, or one that is not a
		/// running singleton, it throws NQServiceLoadingException with UnknownService.
		/// </summary>
		T GetService<T>( Type serviceInterface );
		S[] CreateAttachedServices<S>( string attList );
		S[] GetAttachedServices<S>( string attList, bool includeMultiInstServices, bool includeSingleInstServices );
		T[] CreateAttachedDepServices<T, S>( string attList, S dependent );
		T[] CreateAttachedDepServices2<T, S1, S2>( string attList, S1 dep1, S2 dep2 );
		Type[] GetAttachedServices( string listname );
		string[] GetComponentList();
		Type[] GetServiceList();
		string[] GetAllAttachLists();
		bool IsServiceRunning( Type serviceInterface );
		bool IsServiceCreatable( Type serviceInterface );
		bool IsComponentLoaded( string componentName );
		INQComponentInfo GetComponentInfo( String componentName );
		INQServiceInfo GetServiceInfo( Type serviceInterface );
		INQServiceInfo GetServiceInfoFromObject( object serviceObject );
		bool IsServiceOfType( Type serviceInterface, Type type );
		Type GetSubstitutingService( Type serviceInterface );
		void InvokeService( Object serviceObject );
		void QuitService( Object serviceObject );
		string ComponentPath { get; }
		NQHostMode HostMode { get; }
		object SyncObject { get; }
		void InvokeSyncMethod<P>( NQSynchronizedProcDelegate<P> method, P param );
		R InvokeSyncMethod<P, R>( NQSynchronizedDelegate<P, R> method, P param );
		void LogMessage( NQLogType logType, string logMessage, params object[] args );
		void LogMessage( NQLogType logType, Exception logException );
		void LogMessage( Object fromService, NQLogType logType, Exception logException );
		void LogMessage( Object fromService, NQLogType logType, string logMessage, params object[] args );
		void LogMessage( Object fromService, NQLogType logType, Exception logException, string logMessage, params object[] args );
		string LogFile { get; }
		bool IsActive { get; }
		NQLogType LogEventFilter { get; set; }
		NQLogType LogFileFilter { get; set; }
	}

	/// <summary>
	/// Hält den ServiceManager, den das Hostprogramm festgelegt hat.
	/// </summary>
	public static class NQServiceManager {
		/// <summary>
		/// One static slot for the whole AppDomain. LogMessageCache casts it to
		/// NQServiceManagerImpl to deliver held messages, so it must point at the manager that is
		/// loading.
		/// </summary>
		private static INQServiceManager _instance;

		/// <summary>
		/// No check for null or for an earlier value; the last call wins.
		/// </summary>
		public static void SetImplementation( INQServiceManager implementation ) {
			_instance = implementation;
		}

		public static INQServiceManager Instance {
			get {
				return _instance;
			}
		}
	}
}
