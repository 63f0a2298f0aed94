using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;
using System.Security.Cryptography;
using System.Windows.Forms;

using JallaVio.NQ.Core;
using JallaVio.NQ.Core.Utility;


namespace JallaVio.NQ.Core {
	#region Konkrete Implementierung
	/// <summary>
	/// Diese ServiceManager-Klasse verwaltet die Laufzeit der Anwendung.
	/// </summary>
	public class NQServiceManagerImpl : INQServiceManager {
		#region Member-Variablen
		private Dictionary<Type, Type> _serviceList = new Dictionary<Type, Type>();
		private Dictionary<Type, Object> _serviceSinglesList = new Dictionary<Type, Object>();
		private Dictionary<string, IList<Type>> _attachLists = new Dictionary<string, IList<Type>>();
		private Dictionary<Type, Type> _substitutions = new Dictionary<Type, Type>();
		private Dictionary<string, INQComponentInfo> _componentInfos = new Dictionary<string, INQComponentInfo>();
		private Dictionary<Type, INQServiceInfo> _serviceInfos = new Dictionary<Type, INQServiceInfo>();
		private Dictionary<Type, INQServiceInstanceCreator> _serviceCreators = new Dictionary<Type, INQServiceInstanceCreator>();
		private List<string> _loadedAssemblies = new List<string>();
		private NQHostMode _hostMode;
		private Boolean _isActive;
		private String _componentPath;
		private bool _loadingSingletons = false;
		private object _loadedSingleton = null;
		private bool _singletonCtorLock = false;
		private INQComponentLoader _componentLoader = null;
		private string _logFile;
		private bool _noLog = false;
		private NQLogType _logTypesEvents = NQLogType.Error | NQLogType.Warning;
		private NQLogType _logTypesToFile = NQLogType.Error | NQLogType.Warning;
		private LogMessageCache _logMessageCache;
		private StreamWriter _logWriter = null;
		private CommandLineHelper _commandLineHelper = null;
		private object _syncObject;
		private Control _guiSyncObject = null;
		#endregion Member-Variablen

		#region Events
		/// <summary>
		/// Dieses Ereignis tritt auf, nachdem ein Dienst erzeugt worden ist.
		/// Der Code des EventHandlers sollte daher auch generell threadsicher
		/// sein, da das Ereignis auch in einem separaten Thread eintreten kann.
		/// </summary>
		public event NQServiceCreatedEventHandler ServiceCreated;
		/// <summary>
		/// Dieses Ereignis tritt auf, nachdem ein Dienst aus der Liste der aktiven
		/// Dienste entfernt wurde. Der Grund für die Entfernung des Dienstes ist
		/// unerheblich. Es muss daher nicht prinzipiell dasselbe Objekt sein, das von
		/// <c>ServiceCreated</c> spezifiziert wurde. Der Code des EventHandlers sollte 
		/// daher auch generell threadsicher sein, da das Ereignis auch in einem
		/// separaten Thread eintreten kann.
		/// </summary>
		public event NQServiceDestroyedEventHandler ServiceDestroyed;
		/// <summary>
		/// Dieses Ereignis tritt auf, nachdem eine Logging-Nachricht spezifiziert wurde.
		/// Der Code des EventHandlers sollte generell threadsicher sein, da das Ereignis 
		/// auch in einem separaten Thread eintreten kann. Innerhalb des Codes dieses
		/// EventHandlers sollten außer in den Rückgabewert keine Ausgabewerte geschrieben
		/// werden. Sämtliche LogMessage()-Aufrufe bzw. Logging-Aufrufe sollten innerhalb
		/// des Codes nicht mehr erfolgen. Falls es in diesem EventHandler zu einer
		/// exception kommt, wird das Logging mit sofortiger Wirkung unterbrochen und kann
		/// nur noch per Programmneustart reaktiviert werden.
		/// Der Rückgabewert muss für eine korrekte Funktionsweise des Loggings auf true gesetzt
		/// werden. Sollte eine Logging-Nachricht aus irgendeinem Grund wiederholt 
		/// zugestellt werden können, darf der EventHandler false zurückgeben.
		/// </summary>
		public event NQLogEventHandler MessageLogged;
		/// <summary>
		/// Dieses Ereignis tritt ein, wenn von einem Service oder der Applikation aus
		/// der Aufruf zum Beenden der Applikation erfolgt. Der EventHandler muss in diesem
		/// Fall selbst für das Beenden der Applikation sorgen und ggf. den entsprechenden
		/// Konfigurationsdialog aufrufen, in dem der Anwender die Erlaubnis zum Beenden
		/// der Anwendung geben muss.
		/// </summary>
		public event EventHandler<NQCancelEventArgs> AppExitRequested;
		#endregion Events

		#region Konstruktor
		/// <summary>
		/// Erzeugt eine Instanz dieser Klasse.
		/// Der Konstruktor muss mit einem String-Array aus den Command-Line-Parametern
		/// des Rahmenprogramms XYZ aufgerufen werden. Der Konstruktor verwendet den
		/// Standardcomponent-Loader.
		/// </summary>
		/// <param name="cmdargs">Ein String-Array aus Argumenten der Command-Line. Falls
		/// keine Command-Line-Parameter spezifiziert worden sind, muss ein leeres
		/// String-Array übergeben werden.</param>
		/// <param name="hostMode">Der Applikations-Startmodus, für den der ServiceManager
		/// erzeugt werden soll.</param>
		public NQServiceManagerImpl( String[] cmdargs, NQHostMode hostMode )
			: this( cmdargs, hostMode, null ) {

		}

		/// <summary>
		/// Erzeugt eine Instanz dieser Klasse.
		/// Der Konstruktor muss mit einem String-Array aus den Command-Line-Parametern
		/// des Rahmenprogramms XYZ aufgerufen werden.
		/// </summary>
		/// <param name="cmdargs">Ein String-Array aus Argumenten der Command-Line. Falls
		/// keine Command-Line-Parameter spezifiziert worden sind, muss ein leeres
		/// String-Array übergeben werden.</param>
		/// <param name="hostMode">Der Applikations-Startmodus, für den der ServiceManager
		/// erzeugt werden soll.</param>
		/// <param name="componentLoader">Der komponenten-Loader, der genutzt werden soll.
		/// Falls null angegeben wird, wird ein Standard-Component-Loader erzeugt.</param>
		public NQServiceManagerImpl( String[] cmdargs, NQHostMode hostMode,
			INQComponentLoader componentLoader ) {
			string[] arrtemp;

			if ( hostMode == NQHostMode.Undetermined ) {
				throw new ArgumentException( "No specific host mode has been set." );
			}

			// Set the current host mode
			_hostMode = hostMode;
			// The program's folder, which the default component loader reads.
			_componentPath = AppDomain.CurrentDomain.BaseDirectory;

			// Create a log message cache until the services have been loaded
			_logMessageCache = new LogMessageCache();

			// Create a CommandLineHelper using specified default configuration file.
			String configfile = null;
			// A config file given on the command line is recognised only as the very first
			// argument "-pf" followed by its value; in every other position the mode's default
			// file name below is used.
			if ( cmdargs.Length > 1 && cmdargs[0] == "-pf" ) {
				configfile = cmdargs[1];
			}
			else {
				switch ( _hostMode ) {
					case NQHostMode.Console:
						configfile = "nqcparam.config";
						break;
					case NQHostMode.WindowsService:
						configfile = "nqsparam.config";
						break;
					case NQHostMode.WebServer:
						configfile = "nqwebparam.config";
						break;
					default:
						configfile = "nqparam.config";
						break;
				}
			}
			_commandLineHelper = new CommandLineHelper( cmdargs, configfile );

			// Setup synchronization object
			_syncObject = new object();
			// The hidden control is created on the constructing thread and CreateControl forces
			// its window handle, so InvokeRequired and Invoke later refer to that thread. In GUI
			// mode the constructor must therefore run on the UI thread.
			if ( hostMode == NQHostMode.GUI ) {
				// Create a control object to be used for forwarding calls to the GUI thread
				_guiSyncObject = new Control();
				_guiSyncObject.CreateControl();
				_guiSyncObject.Visible = false;
			}

			// Determine logging properties and prepare log file
			if ( !_commandLineHelper.IsCmdLineParamSet( "ln" ) ) {
				// Lower-case switches widen the event filter and upper-case switches widen the
				// file filter. Error and Warning are already on in both by default, so "lw" and
				// "Lw" change nothing unless the filters were reset before.
				if ( _commandLineHelper.IsCmdLineParamSet( "li" ) ) {
					_logTypesEvents |= NQLogType.Info;
				}
				if ( _commandLineHelper.IsCmdLineParamSet( "ld" ) ) {
					_logTypesEvents |= NQLogType.Debug;
				}
				if ( _commandLineHelper.IsCmdLineParamSet( "lw" ) ) {
					_logTypesEvents |= NQLogType.Warning;
				}

				if ( _commandLineHelper.IsCmdLineParamSet( "Li" ) ) {
					_logTypesToFile |= NQLogType.Info;
				}
				if ( _commandLineHelper.IsCmdLineParamSet( "Ld" ) ) {
					_logTypesToFile |= NQLogType.Debug;
				}
				if ( _commandLineHelper.IsCmdLineParamSet( "Lw" ) ) {
					_logTypesToFile |= NQLogType.Warning;
				}

				// Only the first value of "lf" is used as the log file path; further values are
				// ignored.
				arrtemp = _commandLineHelper.IsCmdLineParamSet( "lf" ) ?
					_commandLineHelper["lf"] : null;
				if ( arrtemp != null && arrtemp.Length > 0 ) {
					_logFile = arrtemp[0];
				}
				else {
					// Create new ApplicationData folder and log-file if not existing yet
					_logFile = Path.Combine( Directory.CreateDirectory( Environment.GetFolderPath(
						Environment.SpecialFolder.ApplicationData ) ).FullName,
						"NQLog." + GetMD5Hash( Environment.CurrentDirectory )+".txt" );
				}
			
				// With "lni" the filters and the path are still set up but no writer is opened, so
				// file-bound messages are dropped while events still fire.
				if ( !_commandLineHelper.IsCmdLineParamSet( "lni" ) ) {
					try {
						// Existence is checked before opening, because StreamWriter in append mode
						// creates the file and the header line would otherwise never be written.
						Boolean needinitlog = !File.Exists( _logFile );

						_logWriter = new StreamWriter( _logFile, true );
						if ( needinitlog ) {
							_logWriter.WriteLine( "NQ Application Log File: " + this.ComponentPath );
							_logWriter.Flush();
						}
					}
					catch ( Exception ) {
						// A file that cannot be opened leaves _logWriter null; logging then
						// continues to listeners only and no error is raised.
						if ( _logWriter != null ) {
							_logWriter.Close();
							_logWriter = null;
						}
					}
				}
			}
			else {
				_noLog = true;
			}

			// An explicitly passed loader always wins; the "cl" command-line switch is only
			// consulted when null was passed.
			if ( componentLoader == null ) {
				#region Component-Loader festlegen
				arrtemp = this.GetCmdLineParam( "cl" );
				if ( arrtemp != null && arrtemp.Length > 0 ) {
					Object co = null;

					try {
						// GetType is called with throwOnError true, so an unknown type name lands
						// in the catch just like a failing constructor. The Info message goes into
						// the log message cache, which exists at this point.
						co = Activator.CreateInstance( Type.GetType( arrtemp[0], true ) );
					}
					catch ( Exception ) {
						LogMessage( NQLogType.Info,
							"The component loader \"" + arrtemp[0] + "\" could not be created. " +
							"Default component loader will be used instead." );
					}

					// An object that does not implement INQComponentLoader is dropped, and the
					// default loader is used below.
					if ( co != null ) {
						_componentLoader = co as INQComponentLoader;
						if ( _componentLoader == null ) {
							LogMessage( NQLogType.Info,
								"The component loader \"" + arrtemp[0] + "\" does not support the required interface. " +
								"Default component loader will be used instead." );
						}
					}
				}

				if ( _componentLoader == null ) {
					_componentLoader = new NQAttributeBasedComponentLoader();
				}
				#endregion
			}
			else {
				_componentLoader = componentLoader;
			}
		}

		/// <summary>
		/// Finalisiert eine Instanz dieser Klasse.
		/// </summary>
		~NQServiceManagerImpl() {
			if ( _logWriter != null ) {
				try {
					_logWriter.Close();
					_logWriter = null;
				}
				catch ( Exception ) { }
			}
		}
		#endregion Konstruktor

		#region Interface INQServiceManager
		/// <summary>
		/// Bringt den ServiceManager dazu, die entsprechenden Komponenten zu laden. Zu diesem
		/// Zeitpunkt sind noch keine Services aktiv und auch noch keine Services bekannt.
		/// Es können allerdings optional Metainformationen in Bezug auf die Services geladen
		/// werden, da diese eine Abhängigkeit zwischen verschiedenen Komponenten schaffen
		/// können. Daher muss zur Erstellung von Services ebenfalls jeweils eine eigene
		/// Methode verwendet werden, die auch explizit die Existenz des entsprechenden
		/// Services prüft.
		/// </summary>
		public void LoadComponents() {
			// Requirements are checked only against components accepted earlier in this loop. A
			// component is therefore loaded only if everything it requires comes before it in the
			// loader's enumeration.
			Boolean flag, condresult;
			IEnumerable<INQComponentInfo> comps = _componentLoader.LoadComponentData();

			// Finish component loading
			if ( comps != null ) {
				foreach ( INQComponentInfo ci in comps ) {
					if ( CheckCategory( ci.Category ) ) {
						// determine requirements
						flag = true;
						if ( ci.Requires != null ) {
							foreach ( INQComponentRequirement req in ci.Requires ) {
								// Once one requirement fails, flag stays false, and the later
								// version checks are skipped through the flag test.
								flag = flag && _componentInfos.ContainsKey( req.ComponentName );
								if ( flag && req.Version != null ) {
									// The loaded version of the required component is tested
									// against the requirement. If that fails, the required
									// component's compatibility entries are tried, each testing
									// the requested version against that entry's condition; one
									// match is enough.
									condresult = NQComparer<Version>.CheckCondition(
										_componentInfos[req.ComponentName].Version,
										req.Condition, req.Version );
									if ( !condresult && _componentInfos[req.ComponentName].Compatibility != null ) {
										foreach ( INQComponentRequirement crq in _componentInfos[req.ComponentName].Compatibility ) {
											condresult = condresult || NQComparer<Version>.CheckCondition(
												req.Version, crq.Condition, crq.Version );
										}
									}
									flag = flag && condresult;
								}
							}
						}

						// A component without requirements always passes. NoAutoLoad components
						// are taken only when "ca" is given, with any value.
						if ( ( flag || ci.Requires == null ) &&
							( !ci.NoAutoLoad || this.GetCmdLineParam( "ca" ) != null ) ) {
							// The component is registered before its assemblies load, so it stays
							// registered, and counts for later requirements, even when loading its
							// assemblies fails. A duplicate name throws from Dictionary.Add.
							_componentInfos.Add( ci.Name, ci );
							if ( _componentLoader.LoadComponentAssemblies( ci ) ) {
								LogMessage( NQLogType.Info, "Loaded component " + ci.Name );
							}
							else {
								LogMessage( NQLogType.Error, "Loading assemblies for component " + ci.Name +" has failed!" );
							}
						}
					}
					else {
						LogMessage( NQLogType.Info, "The component " + ci.Name + " has not been loaded. It doesn't accept the current host mode." );
					}
				}
			}

			// Mark ServiceManager as active.
			_isActive = true;
		}

		/// <summary>
		/// Bringt den ServiceManager dazu, die Serviceinformationen von den mithilfe
		/// von <c>LoadComponents()</c> geladenen Komponenten zu übernehmen und die nur
		/// global zu startenden Services (alle mit AttachTo="ServiceManager/...") zu 
		/// erzeugen.
		/// Hinweis: Optional kann eine Funktion explizit eine Service-Instanz erstellen, 
		/// falls für den Service Alternativimplementierungen vorliegen können.
		/// </summary>
		public void LoadServices() {
			LoadServices( null );
		}

		/// <summary>
		/// Bringt den ServiceManager dazu, die Serviceinformationen von den mithilfe
		/// von <c>LoadComponents()</c> geladenen Komponenten zu übernehmen und die nur
		/// global zu startenden Services (alle mit AttachTo="ServiceManager/...") zu 
		/// erzeugen.
		/// </summary>
		/// <param name="serviceInstanceCreatorFunc">Funktion, die eine Instanz eines speziellen
		/// Service-Instanz-Erstellers erzeugen soll.</param>
		public void LoadServices( Func<INQServiceInstanceCreator> serviceInstanceCreatorFunc ) {
			IEnumerable<INQServiceInfo> servs = _componentLoader.LoadServiceData();
			if ( servs != null ) {
				foreach ( INQServiceInfo si in servs ) {
					// Services whose parent component was not accepted by LoadComponents are
					// skipped without a log entry.
					if ( _componentInfos.ContainsKey( si.ParentComponent ) ) {
						#region Service übernehmen
						Boolean flag, condresult;
						flag = true;
						if ( si.Requires != null ) {
							foreach ( INQComponentRequirement req in si.Requires ) {
								flag = flag && _componentInfos.ContainsKey( req.ComponentName );
								if ( flag && req.Version != null ) {
									condresult = NQComparer<Version>.CheckCondition(
										_componentInfos[req.ComponentName].Version,
										req.Condition, req.Version );
									if ( !condresult && _componentInfos[req.ComponentName].Compatibility != null ) {
										foreach ( INQComponentRequirement crq in _componentInfos[req.ComponentName].Compatibility ) {
											condresult = condresult || NQComparer<Version>.CheckCondition(
												req.Version, crq.Condition, crq.Version );
										}
									}
									flag = flag && condresult;
								}
							}
						}

						if ( flag && CheckCategory( si.ServiceCategory ) ) {
							// A second service with the same interface makes Dictionary.Add throw
							// and aborts LoadServices.
							_serviceInfos.Add( si.ServiceInterface, si );

							// Single-instance services are deliberately kept out of _serviceList.
							// IsServiceCreatable is therefore false for them, and they are
							// reachable only through GetService.
							if ( !si.SingleInstance && !_serviceList.ContainsKey( si.ServiceInterface ) ) {
								_serviceList.Add( si.ServiceInterface, si.ServiceType );
							}

							if ( si.Substitutes != null ) {
								foreach ( Type st in si.Substitutes ) {
									// When several services substitute the same type, the last one
									// enumerated wins.
									_substitutions[st] = si.ServiceInterface;
								}
							}

							if ( si.AttachedTo != null ) {
								foreach ( string alName in si.AttachedTo ) {
									IList<Type> attachedServices;

									if ( !_attachLists.ContainsKey( alName ) ) {
										attachedServices = new List<Type>();
										_attachLists.Add( alName, attachedServices );
									}
									else {
										attachedServices = _attachLists[alName];
									}

									attachedServices.Add( si.ServiceInterface );
								}
							}

							// Each service gets its own creator instance; the factory delegate is
							// called once per accepted service.
							INQServiceInstanceCreator serviceInstanceCreator=null;
							if ( serviceInstanceCreatorFunc != null)
								serviceInstanceCreator = serviceInstanceCreatorFunc();
							else
								serviceInstanceCreator = new ServiceInstanceCreator();

							serviceInstanceCreator.Initialize( si );
							_serviceCreators.Add( si.ServiceInterface, serviceInstanceCreator );
						}
						#endregion
					}
				}
			}

			// Check for service consistency
			var validator = new NQServiceInfoValidator( _serviceInfos, _substitutions, _attachLists );
			// Only the first inconsistency is logged and thrown, so any further faulty definitions
			// stay unreported until that one is resolved.
			var faultyServs = validator.CheckServiceConsistency();
			foreach ( var faultyInfo in faultyServs ) {
				LogMessage( NQLogType.Error, faultyInfo.Message );
				throw new NQServiceDefinitionException( faultyInfo.Reason,
					faultyInfo.Message );
			}

			// Create all single-instance services that could not be loaded due
			// to dependencies
			_loadingSingletons = true;
			foreach ( INQServiceInfo si in _serviceInfos.Values ) {
				if ( si.SingleInstance && !_serviceSinglesList.ContainsKey( si.ServiceInterface ) ) {
					// singleInstance true makes a second creation attempt for the same interface
					// throw ServiceMultiplyLoaded.
					this.CreateServiceInstanceDirect<object>( si.ServiceInterface, null, null, true );
				}
			}
			_loadingSingletons = false;
			_loadedSingleton = null;

			// Finish the creation of the log writer cache
			_logMessageCache.DissolveCache();
			_logMessageCache = null;

			object[] arrsrv;

			// Invoke PostServiceInit
			arrsrv = this.GetAttachedServices<object>( "JallaVio.NQ.Core.ServiceManager/PostServiceInit", true, true );
			if ( arrsrv != null ) {
				foreach ( object srv in arrsrv ) {
					InvokeService( srv );
				}
			}

			// Invoke PostServiceInit2
			arrsrv = this.GetAttachedServices<object>( "JallaVio.NQ.Core.ServiceManager/PostServiceInit2", true, true );
			if ( arrsrv != null ) {
				foreach ( object srv in arrsrv ) {
					InvokeService( srv );
				}
			}
		}

		/// <summary>
		/// Bringt den Servicemanager dazu, bezüglich aller Komponenten zu entladen.
		/// </summary>
		public void DestroyServices() {
			// Mark ServiceManager as inactive.
			_isActive = false;

			// Deactivate services
			foreach ( Object o in _serviceSinglesList.Values ) {
				// Only singletons are destroyed and disposed. Multi-instance services handed out
				// earlier are owned by their callers; ServiceDestroyed is raised for each singleton
				// once it is removed below.
				if ( o is INQService ) {
					( ( INQService )o ).DestroyService();
				}
				if ( o is IDisposable ) {
					( ( IDisposable )o ).Dispose();
				}
			}

			// Cleanup
			Type[] destroyed = _serviceSinglesList.Keys.ToArray();
			_serviceSinglesList.Clear();
			foreach ( Type t in destroyed ) {
				OnServiceDestroyed( t );
			}
			_serviceList.Clear();
			_substitutions.Clear();
			_attachLists.Clear();
			_serviceInfos.Clear();
			_componentInfos.Clear();
			if ( _componentLoader != null ) {
				_componentLoader = null;
			}
		}
		#endregion Interface INQServiceManager

		#region Objekteigenschaften und -methoden
		/// <summary>
		/// Ruft den Wert des angegebenen Parameters ab.
		/// </summary>
		/// <param name="paramname">Name des Parameters, der abgefragt werden soll.</param>
		/// <returns>Null, wenn kein entsprechender Parameter in den Command-Line-Argumenten
		/// angegeben ist. Sonst ein String-Array mit allen Werten des Parameters.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.GetCmdLineParam"/>
		public string[] GetCmdLineParam( string paramname ) {
			// Returns null rather than an empty array for a missing switch; callers test for null.
			if ( _commandLineHelper.IsCmdLineParamSet( paramname ) ) {
				return _commandLineHelper[paramname];
			}
			else {
				return null;
			}
		}

		/// <summary>
		/// Gibt an, ob der angegebene Parameter in den Command-Line-Argumenten angegeben ist.
		/// </summary>
		/// <param name="paramname">Name des Parameters, der abgefragt werden soll.</param>
		/// <returns>True, wenn der Parameter in den Command-Line-Argumenten angegeben ist,
		/// sonst false.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.IsCmdLineParamSet"/>
		public bool IsCmdLineParamSet( string paramname ) {
			return _commandLineHelper.IsCmdLineParamSet( paramname );
		}

		/// <summary>
		/// Falls bereits eine Instanz des angefragten Service für das Rahmenprogramm existiert,
		/// wird der Methodenaufruf abgewiesen. Andernfalls eine Instanz des angefragten Service
		/// erzeugt und an den Aufrufer zurückgegeben.
		/// </summary>
		/// <typeparam name="T">Typ des angefragten Service.</typeparam>
		/// <param name="serviceInterface">Der angefragte Service als <c>System.Type</c>.</param>
		/// <returns>Eine Instanz des angefragten Service oder eine Unterklasse dieses Service.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.CreateService"/>
		public T CreateService<T>( Type serviceInterface ) {
			lock ( _syncObject ) {
				return CreateServiceInstance<T>( serviceInterface, null, null, false );
			}
		}

		/// <summary>
		/// Falls bereits eine Instanz des angefragten Service für das Rahmenprogramm existiert,
		/// wird der Methodenaufruf abgewiesen. Andernfalls eine Instanz des angefragten Service
		/// erzeugt und an den Aufrufer zurückgegeben. Dieser Service implementiert das
		/// Interface <c>INQDependentService</c>.
		/// </summary>
		/// <typeparam name="T">Typ des angefragten Service.</typeparam>
		/// <typeparam name="S">Typ des übergebenen Hostobjektes.</typeparam>
		/// <param name="serviceInterface">Der angefragte Service als <c>System.Type</c>.</param>
		/// <param name="dependent">Das übergebene Hostobjekt.</param>
		/// <returns>Eine Instanz des angefragten Service oder eine Unterklasse dieses Service.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.CreateDependentService"/>
		public T CreateDependentService<T, S>( Type serviceInterface, S dependent ) {
			lock ( _syncObject ) {
				// If T implements INQDependentService<S>, the service is built through its
				// parameterless constructor and receives the host object through InitDependent.
				// Otherwise a constructor taking exactly the static type S is required.
				if ( typeof( INQDependentService<S> ).IsAssignableFrom( typeof( T ) ) ) {
					T instance = (T)this.CreateServiceInstance<INQDependentService<S>>( serviceInterface, null, null, false );
					(( INQDependentService<S> )instance).InitDependent( dependent );
					return instance;
				}
				else {
					return this.CreateServiceInstance<T>( serviceInterface,
						new object[] { dependent }, new Type[] { typeof( S ) }, false );
				}
			}
		}

		/// <summary>
		/// Falls bereits eine Instanz des angefragten Service für das Rahmenprogramm existiert,
		/// wird der Methodenaufruf abgewiesen. Andernfalls eine Instanz des angefragten Service
		/// erzeugt und an den Aufrufer zurückgegeben. Dieser Service implementiert das
		/// Interface <c>INQDependentService2</c>.
		/// </summary>
		/// <typeparam name="T">Typ des angefragten Service.</typeparam>
		/// <typeparam name="S1">Erster Typ des übergebenen Hostobjektes.</typeparam>
		/// <typeparam name="S2">Zweiter Typ des übergebenen Hostobjektes.</typeparam>
		/// <param name="serviceInterface">Der angefragte Service als <c>System.Type</c>.</param>
		/// <param name="dep1">Das erste übergebene Hostobjekt.</param>
		/// <param name="dep2">Das zweite übergebene Hostobjekt.</param>
		/// <returns>Eine Instanz des angefragten Service oder eine Unterklasse dieses Service.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.CreateDependentService2"/>
		public T CreateDependentService2<T, S1, S2>( Type serviceInterface, S1 dep1, S2 dep2 ) {
			lock ( _syncObject ) {
				// Same rule as CreateDependentService with two host objects: InitDependent(dep1,
				// dep2) for INQDependentService2 implementers, otherwise a constructor with the
				// static types S1, S2.
				if ( typeof( INQDependentService2<S1, S2> ).IsAssignableFrom( typeof( T ) ) ) {
					T instance = ( T )this.CreateServiceInstance<INQDependentService2<S1, S2>>( serviceInterface, null, null, false );
					( ( INQDependentService2<S1, S2> )instance ).InitDependent( dep1, dep2 );
					return instance;
				}
				else {
					return this.CreateServiceInstance<T>( serviceInterface,
						new object[] { dep1, dep2 }, new Type[] { typeof( S1 ), typeof( S2 ) }, false );
				}
			}
		}

		/// <summary>
		/// Falls bereits eine Instanz des angefragten Service für das Rahmenprogramm existiert,
		/// wird der Methodenaufruf unabhängig von der Instanziierungsmethode ohne Folgen abgewiesen.
		/// Andernfalls eine Instanz des angefragten Service erzeugt und an den Aufrufer zurückgegeben.
		/// Benutzen Sie diese Methode nur mit Bedacht, falls das System beispielsweise vererbte 
		/// per <c>AttachTo</c> angehängte Dienste instanzieren muss.
		/// </summary>
		/// <typeparam name="T">Typ des angefragten Service.</typeparam>
		/// <param name="serviceInterface">Der angefragte Service als <c>System.Type</c>.</param>
		/// <returns>Eine Instanz des angefragten Service oder eine Unterklasse dieses Service.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.CreateServiceDirect"/>
		public T CreateServiceDirect<T>( Type serviceInterface ) {
			lock ( _syncObject ) {
				// The Direct variants skip substitution and create the named interface itself.
				return CreateServiceInstanceDirect<T>( serviceInterface, null, null, false );
			}
		}

		/// <summary>
		/// Falls bereits eine Instanz des angefragten Service für das Rahmenprogramm existiert,
		/// wird der Methodenaufruf unabhängig von der Instanziierungsmethode ohne Folgen abgewiesen.
		/// Andernfalls eine Instanz des angefragten Service erzeugt und an den Aufrufer zurückgegeben.
		/// Benutzen Sie diese Methode nur mit Bedacht, falls das System beispielsweise vererbte
		/// per <c>AttachTo</c> angehängte Dienste instanzieren muss.
		/// </summary>
		/// <typeparam name="T">Typ des angefragten Service.</typeparam>
		/// <typeparam name="S">Typ des übergebenen Hostobjektes.</typeparam>
		/// <param name="serviceInterface">Der angefragte Service als <c>System.Type</c>.</param>
		/// <param name="dependent">Das übergebene Hostobjekt.</param>
		/// <returns>Eine Instanz des angefragten Service oder eine Unterklasse dieses Service.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.CreateDependentServiceDirect"/>
		public T CreateDependentServiceDirect<T, S>( Type serviceInterface, S dependent ) {
			lock ( _syncObject ) {
				if ( typeof( INQDependentService<S> ).IsAssignableFrom( typeof( T ) ) ) {
					T instance = ( T )this.CreateServiceInstanceDirect<INQDependentService<S>>( serviceInterface, null, null, false );
					( ( INQDependentService<S> )instance ).InitDependent( dependent );
					return instance;
				}
				else {
					return this.CreateServiceInstanceDirect<T>( serviceInterface,
						new object[] { dependent }, new Type[] { typeof( S ) }, false );
				}
			}
		}

		/// <summary>
		/// Falls bereits eine Instanz des angefragten Service für das Rahmenprogramm existiert,
		/// wird der Methodenaufruf unabhängig von der Instanziierungsmethode ohne Folgen abgewiesen.
		/// Andernfalls eine Instanz des angefragten Service erzeugt und an den Aufrufer zurückgegeben.
		/// Benutzen Sie diese Methode nur mit Bedacht, falls das System beispielsweise vererbte
		/// per <c>AttachTo</c> angehängte Dienste instanzieren muss.
		/// </summary>
		/// <typeparam name="T">Typ des angefragten Service.</typeparam>
		/// <typeparam name="S1">Erster Typ des übergebenen Hostobjektes.</typeparam>
		/// <typeparam name="S2">Zweiter Typ des übergebenen Hostobjektes.</typeparam>
		/// <param name="serviceInterface">Der angefragte Service als <c>System.Type</c>.</param>
		/// <param name="dep1">Das erste übergebene Hostobjekt.</param>
		/// <param name="dep2">Das zweite übergebene Hostobjekt.</param>
		/// <returns>Eine Instanz des angefragten Service oder eine Unterklasse dieses Service.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.CreateDependentServiceDirect2"/>
		public T CreateDependentServiceDirect2<T, S1, S2>( Type serviceInterface, S1 dep1, S2 dep2 ) {
			lock ( _syncObject ) {
				if ( typeof( INQDependentService2<S1, S2> ).IsAssignableFrom( typeof( T ) ) ) {
					T instance = ( T )this.CreateServiceInstanceDirect<INQDependentService2<S1, S2>>( serviceInterface, null, null, false );
					( ( INQDependentService2<S1, S2> )instance ).InitDependent( dep1, dep2 );
					return instance;
				}
				else {
					return this.CreateServiceInstanceDirect<T>( serviceInterface,
						new object[] { dep1, dep2 }, new Type[] { typeof( S1 ), typeof( S2 ) }, false );
				}
			}
		}

		/// <summary>
		/// Falls bereits eine Instanz des angefragten Service für das Rahmenprogramm existiert,
		/// wird diese Instanz zurückgegeben. Andernfalls wird das Method-Object der angefragten
		/// Service-Instanz zurückgegeben, die jederzeit Service-Instanzen erzeugen kann.
		/// </summary>
		/// <typeparam name="T">Typ des angefragten Service.</typeparam>
		/// <param name="serviceInterface">Der angefragte Service als <c>System.Type</c>.</param>
		/// <returns>Eine Instanz des angefragten Service oder eine Unterklasse dieses Service.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.GetService"/>
		public T GetService<T>( Type serviceInterface ) {
			lock ( _syncObject ) {
				// The request is resolved through the substitution chain first, so asking for a
				// substituted interface returns the substitute's singleton.
				Type realserv = GetSubstitutingService( serviceInterface );
				if ( realserv == null ) {
					realserv = serviceInterface;
				}

				if ( _serviceSinglesList.ContainsKey( realserv ) ) {
					// _singletonCtorLock is true while a singleton constructor runs; any
					// GetService of a singleton from inside such a constructor throws.
					if ( !_singletonCtorLock ) {
						if ( _loadingSingletons && _serviceSinglesList[realserv] != _loadedSingleton ) {
							LogMessage( NQLogType.Error, "Single-instance services are in initialization phase and are not accessible." );
							throw new NQServiceLoadingException( NQErrorReason.ServiceInitLock,
								"Single-instance services are in initialization phase and are not accessible.");
						}

						return ( T ) _serviceSinglesList[realserv];
					}
					else {
						LogMessage( NQLogType.Error, serviceInterface.Name +
							": Single-instance services can't access other single-instance services "+
							"in their constructors." );
						throw new NQServiceLoadingException( NQErrorReason.ServiceInitLock, serviceInterface.Name + ": Single-instance services can't access other single-instance services " +
							"in their constructors." );
					}
				}
				else {
					// Multi-instance services are also reported as unknown here, because
					// GetService serves only created singletons.
					LogMessage( NQLogType.Error, "Unknown service " + realserv + "." );
					throw new NQServiceLoadingException( NQErrorReason.UnknownService,
						"Unknown service " + realserv + "." );
				}
			}
		}

		/// <summary>
		/// Diese Funktion instanziert alle an die entsprechende Angriffsliste
		/// angefügten Serviceerweiterungen und gibt diese zurück. Falls kein Dienst
		/// angefügt worden ist, wird null zurückgegeben. Falls der angefügte Dienst 
		/// nicht von diesem Typ oder einem Subtyp ist, wird er ignoriert. Existieren nicht alle
		/// im Nursprung angeforderten Dienste, werden die verfügbaren zurückgegeben. 
		/// Parameterübergabe: 
		/// attList - der Name der Anfügeliste ohne vorhergehenden 'ServiceManager/'-Präfix.
		/// Diese Methode darf nie eine Exception auswerfen.
		/// </summary>
		/// <typeparam name="S">Service-Typ, dessen angegebene Unterdienste geladen werden sollen.</typeparam>
		/// <param name="attList">Attach-Liste, die abgearbeitet werden solle.</param>
		/// <returns>Array des Typs des Service, dessen Unterdienste geladen werden sollen.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.CreateAttachedServices"/>
		public S[] CreateAttachedServices<S>( string attList ) {
			return GetAttachedServices<S>( attList, true, false );
		}

		/// <summary>
		/// Diese Funktion instanziert alle an die entsprechende Angriffsliste
		/// angefügten Serviceerweiterungen und gibt diese zurück. Falls kein Dienst
		/// angefügt worden ist, wird null zurückgegeben. Falls der angefügte Dienst 
		/// nicht von diesem Typ oder einem Subtyp ist, wird er ignoriert. Existieren nicht alle
		/// im Nursprung angeforderten Dienste, werden die verfügbaren zurückgegeben. 
		/// Parameterübergabe: 
		/// attList - der Name der Anfügeliste ohne vorhergehenden 'ServiceManager/'-Präfix.
		/// Diese Methode darf nie eine Exception auswerfen.
		/// </summary>
		/// <typeparam name="S">Service-Typ, dessen angegebene Unterdienste geladen werden sollen.</typeparam>
		/// <param name="attList">Attach-Liste, die abgearbeitet werden solle.</param>
		/// <param name="includeMultiInstServices">True, falls Services mit mehreren Instanzen
		/// ebenfalls instanziert werden sollen.</param>
		/// <param name="includeSingleInstServices">True, falls Services, deren Single-Instance-Attribut
		/// auf True gesetzt ist und die bereits existieren, auch geladen werden sollen.</param>
		/// <returns>Array des Typs des Service, dessen Unterdienste geladen werden sollen.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.GetAttachedServices"/>
		public S[] GetAttachedServices<S>( string attList, bool includeMultiInstServices,
			bool includeSingleInstServices ) {

			lock ( _syncObject ) {
				S[] rslt = null;
				List<S> resList;

				// Returns null for an unknown list name but an empty array for a known list with
				// no matching services.
				if ( _attachLists.ContainsKey( attList ) ) {
					resList = new List<S>();
					IList<Type> attachedList = _attachLists[attList];

					if ( attachedList != null && attachedList.Count > 0 ) {
						for ( int i = 0; i < attachedList.Count; i++ ) {
							// Überprüfung, ob Service auch ein Subtyp des angeforderten
							// Typen
							if ( IsServiceOfType( attachedList[i], typeof( S ) ) ) {
								// A multi-instance service is always created fresh, with
								// substitution applied; a singleton is returned only if it is
								// already running, and never created here.
								if ( includeMultiInstServices && IsServiceCreatable( attachedList[i] ) ) {
									resList.Add( CreateServiceInstance<S>(
										attachedList[i], null, null, false ) );
								}
								else if ( includeSingleInstServices && IsServiceRunning( attachedList[i] ) ) {
									resList.Add( GetService<S>( attachedList[i] ) );
								}
							}
							else {
								LogMessage( NQLogType.Error, attList +
									" contains an incompatible service of type " +
									_serviceInfos[attachedList[i]].ServiceType.Name );
							}
						}
					}

					rslt = new S[resList.Count];
					resList.CopyTo( rslt );
				}

				return rslt;
			}
		}

		/// <summary>
		/// Diese Funktion instanziert alle an die entsprechende Angriffsliste
		/// angefügten Serviceerweiterungen und gibt diese zurück. Falls kein Dienst
		/// angefügt worden ist, wird null zurückgegeben. Falls der angefügte Dienst 
		/// nicht von diesem Typ oder einem Subtyp ist, wird er ignoriert. Existieren nicht alle
		/// im Nursprung angeforderten Dienste, werden die verfügbaren zurückgegeben.
		/// Parameterübergabe: 
		/// attList - der Name der Anfügeliste ohne vorhergehenden 'ServiceManager/'-Präfix.
		/// dependent - das Hostobjekt, das bei der Erstellung der Dienste als
		/// Parameter angegeben werden soll.
		/// Diese Methode darf nie eine Exception auswerfen.
		/// In Bezug auf die Methode <c>CreateAttachedServices</c> werden die zu erstellenden
		/// Services an einen einzigen Parameter gebunden.
		/// </summary>
		/// <typeparam name="T">Service-Typ, dessen angegebene Unterdienste geladen werden sollen.</typeparam>
		/// <typeparam name="S">Typ des Hostobjekt-Übergabe-Parameters.</typeparam>
		/// <param name="attList">Attach-Liste, die abgearbeitet werden solle.</param>
		/// <param name="dependent">Das an alle zu erstellenden Services zu übergebende Hostobjekt.</param>
		/// <returns>Array des Typs des Service, dessen Unterdienste geladen werden sollen.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.CreateAttachedDepServices"/>
		public T[] CreateAttachedDepServices<T, S>( string attList, S dependent ) {
			lock ( _syncObject ) {
				T[] rslt = null;

				// Unlike GetAttachedServices there is no type filter; the array always has the
				// list's length, and any failing creation throws out of the loop.
				if ( _attachLists.ContainsKey( attList ) ) {
					IList<Type> attachedList = _attachLists[attList];

					if ( attachedList != null && attachedList.Count > 0 ) {
						rslt = new T[attachedList.Count];
						for ( int i = 0; i < attachedList.Count; i++ ) {
							rslt[i] = CreateDependentService<T,S>(attachedList[i], dependent);
						}
					}
				}

				return rslt;
			}
		}

		/// <summary>
		/// Diese Funktion instanziert alle an die entsprechende Angriffsliste
		/// angefügten Serviceerweiterungen und gibt diese zurück. Falls kein Dienst
		/// angefügt worden ist, wird null zurückgegeben. Falls der angefügte Dienst 
		/// nicht von diesem Typ oder einem Subtyp ist, wird er ignoriert. Existieren nicht alle
		/// im Nursprung angeforderten Dienste, werden die verfügbaren zurückgegeben.
		/// Parameterübergabe: 
		/// attList - der Name der Anfügeliste ohne vorhergehenden 'ServiceManager/'-Präfix.
		/// dep1 - das erste Hostobjekt, das bei der Erstellung der Dienste als
		/// Parameter angegeben werden soll.
		/// dep2 - das zweite Hostobjekt, das bei der Erstellung der Dienste als
		/// Parameter angegeben werden soll.
		/// Diese Methode darf nie eine Exception auswerfen.
		/// In Bezug auf die Methode <c>CreateAttachedServices</c> werden die zu erstellenden
		/// Services an zwei Parameter gebunden.
		/// </summary>
		/// <typeparam name="T">Service-Typ, dessen angegebene Unterdienste geladen werden sollen.</typeparam>
		/// <typeparam name="S1">Erster Typ des Hostobjekt-Übergabe-Parameters.</typeparam>
		/// <typeparam name="S2">Zweiter Typ des Hostobjekt-Übergabe-Parameters.</typeparam>
		/// <param name="attList">Attach-Liste, die abgearbeitet werden solle.</param>
		/// <param name="dep1">Das an alle zu erstellenden Services zu übergebende erste Hostobjekt.</param>
		/// <param name="dep2">Das an alle zu erstellenden Services zu übergebende zweite Hostobjekt.</param>
		/// <returns>Array des Typs des Service, dessen Unterdienste geladen werden sollen.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.CreateAttachedDepServices2"/>
		public T[] CreateAttachedDepServices2<T,S1,S2>( string attList, S1 dep1, S2 dep2 ) {
			lock ( _syncObject ) {
				T[] rslt = null;

				if ( _attachLists.ContainsKey( attList ) ) {
					IList<Type> attachedList = _attachLists[attList];

					if ( attachedList != null && attachedList.Count > 0 ) {
						rslt = new T[attachedList.Count];
						for ( int i = 0; i < attachedList.Count; i++ ) {
							rslt[i] = CreateDependentService2<T,S1,S2>(attachedList[i], dep1, dep2);
						}
					}
				}

				return rslt;
			}
		}

		/// <summary>
		/// Falls eine entsprechende Liste von Erweiterungen an den angegebenen Dienst angefügt
		/// worden ist, wird der Typ dieser Erweiterungen in einem Array zurückgegeben.
		/// Andernfalls wird null zurückgegeben. Die Liste darf auch leer sein.
		/// Parameterübergabe: 
		/// attList - der Name der Anfügeliste mit 'ServiceManager/'-Präfix.
		/// Diese Methode darf nie eine Exception auswerfen.
		/// </summary>
		/// <param name="listname">Liste der gewünschten angefügten Dienste.</param>
		/// <returns>Liste der gewünschten angefügten Dienste in einem Array aus Typen von Services oder null.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.GetAttachedServices_1"/>
		public Type[] GetAttachedServices( string listname ) {
			lock ( _syncObject ) {
				if ( _attachLists.ContainsKey( listname ) ) {
					IList<Type> attachedList = _attachLists[listname];

					if ( attachedList != null ) {
						int c = attachedList.Count;
						// An existing but empty list yields null, the same as an unknown name.
						if ( c > 0 ) {
							Type[] rslt = new Type[c];
							attachedList.CopyTo( rslt, 0 );
							return rslt;
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Gibt eine Liste aller geladenen Komponenten zurück. Falls nicht einmal die Basiskomponente
		/// geladen worden ist, wird null zurückgegeben.
		/// </summary>
		/// <returns>Eine Schlüsselliste der geladenen Komponenten, die auf der Strukturinformation
		/// der entsprechenden Komponente basiert.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.GetComponentList"/>
		public string[] GetComponentList() {
			lock ( _syncObject ) {
				Dictionary<string, INQComponentInfo>.KeyCollection keys =
					_componentInfos.Keys;

				// Keys is never null for a Dictionary; an empty collection gives null instead of
				// an empty array.
				if ( keys != null ) {
					int c = keys.Count;
					if ( c > 0 ) {
						string[] rslt = new string[c];
						keys.CopyTo( rslt, 0 );
						return rslt;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Gibt eine Liste aller geladenen Dienste zurück. Falls kein Dienst geladen
		/// worden ist, wird null zurückgegeben.
		/// </summary>
		/// <returns>Eine Schlüsselliste der geladenen Dienste, die auf dem Typ des entsprechenden
		/// Service-Interfaces basiert.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.GetServiceList"/>
		public Type[] GetServiceList() {
			lock ( _syncObject ) {
				Dictionary<Type, INQServiceInfo>.KeyCollection keys =
					_serviceInfos.Keys;

				if ( keys != null ) {
					int c = keys.Count;
					if ( c > 0 ) {
						Type[] rslt = new Type[c];
						keys.CopyTo( rslt, 0 );
						return rslt;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Gibt eine Liste aller verfügbaren Angriffslisten zurück. Falls keine Angriffsliste
		/// registriert ist, wird null zurückgegeben.
		/// </summary>
		/// <returns>Ein Schlüsselliste der verfügbaren Angriffslisten, die an einen 
		/// globalen Dienst angefügt werden können.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.GetAllAttachLists"/>
		public string[] GetAllAttachLists() {
			lock ( _syncObject ) {
				Dictionary<string, IList<Type>>.KeyCollection keys =
					_attachLists.Keys;

				if ( keys != null ) {
					int c = keys.Count;
					if ( c > 0 ) {
						string[] rslt = new string[c];
						keys.CopyTo( rslt, 0 );
						return rslt;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Gibt an, ob der angegebene Dienst bereits existiert und aktiv ist. Dieser Wert kann
		/// durch <c>IsServiceCreatable</c> widerlegt werden. <c>CreateService</c> kann dann im Anschluss
		/// immer noch die Existenz des Dienstes widerlegen, falls kein Service vom passenden Typ definiert
		/// ist. In kritischen Situationen kann somit kein Verfügbarkeitsstatus validiert werden.
		/// </summary>
		/// <param name="serviceInterface">Service, für den der Existenzstatus geprüft werden soll.</param>
		/// <returns>True, falls der Service instanziert worden ist. Hinweis: Das bedeutet, dass der Service
		/// existiert. Falls die Methode False zurückgibt, ist allerdings entweder <c>IsServiceCreatable</c>
		/// zu erfragen, ob bei Bedarf dieser Service erstellt werden kann.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.IsServiceRunning"/>
		public bool IsServiceRunning( Type serviceInterface ) {
			lock ( _syncObject ) {
				return _serviceSinglesList.ContainsKey( serviceInterface );
			}
		}

		/// <summary>
		/// Gibt an, ob der angegebene Dienst bereits existiert und aktiv ist. Dieser Wert kann
		/// durch <c>IsServiceCreatable</c> widerlegt werden. <c>CreateService</c> kann dann im Anschluss
		/// immer noch die Existenz des Dienstes widerlegen, falls kein Service vom passenden Typ definiert
		/// ist. In kritischen Situationen kann somit kein Verfügbarkeitsstatus validiert werden.
		/// </summary>
		/// <param name="serviceInterface">Service, für den der Existenzstatus geprüft werden soll.</param>
		/// <returns>True, falls der Service instanziert worden ist. Falls die Methode False zurückgibt,
		/// ist allerdings entweder <c>IsServiceCreatable</c> zu erfragen, ob bei Bedarf dieser Service
		/// erstellt werden kann.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.IsServiceCreatable"/>
		public bool IsServiceCreatable( Type serviceInterface ) {
			lock ( _syncObject ) {
				return _serviceList.ContainsKey( serviceInterface );
			}
		}

		/// <summary>
		/// Gibt an, ob eine bestimmte Komponente des Hostprogramms geladen ist.
		/// Serviceseitige Abhängigkeiten können letztendlich nur durch Nutzung
		/// des INQComponentRequirement-Interfaces festgestellt werden.
		/// </summary>
		/// <param name="componentName">Der Name der Komponente, deren Laden festgestellt
		/// werden soll.</param>
		/// <returns>True, wenn die Komponente geladen ist, sonst false.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.IsComponentLoaded"/>
		public bool IsComponentLoaded( string componentName ) {
			lock ( _syncObject ) {
				return _componentInfos.ContainsKey( componentName );
			}
		}

		/// <summary>
		/// Gibt den Initialisierungsinhalt der angegebenen Komponente weiter. Falls
		/// die Komponente nicht geladen wurde, wird <c>null</c> zurückgegeben.
		/// </summary>
		/// <param name="componentName">Der Name der Komponente, deren Initialisierungsinhalt
		/// geladen werden soll.</param>
		/// <returns>Komponenten-Information oder null.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.GetComponentInfo"/>
		public INQComponentInfo GetComponentInfo( String componentName ) {
			lock ( _syncObject ) {
				if ( _componentInfos.ContainsKey( componentName ) ) {
					return _componentInfos[componentName];
				}
				else {
					return null;
				}
			}
		}

		/// <summary>
		/// Gibt den Initialisierungsinhalt des angegebenen Dienstes weiter. Falls
		/// der Dienst nicht geladen wurde, wird <c>null</c> zurückgegeben.
		/// </summary>
		/// <param name="serviceInterface">Der Dienst, dessen Initialisierungsinhalt
		/// geladen werden soll.</param>
		/// <returns>Service-Information oder null.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.GetServiceInfo"/>
		public INQServiceInfo GetServiceInfo( Type serviceInterface ) {
			lock ( _syncObject ) {
				if ( _serviceInfos.ContainsKey( serviceInterface ) ) {
					return _serviceInfos[serviceInterface];
				}
				else {
					return null;
				}
			}
		}

		/// <summary>
		/// Ruft anhand der Dienst-Instanz die mit dem Dienst in der Serviceliste
		/// korrespondierende Serviceinformation ab. Falls die Instanz nicht in der Serviceliste
		/// existiert, wird <c>null</c> zurückgegeben.
		/// </summary>
		/// <param name="serviceObject">Das Serviceobjekt, das angefragt wird.</param>
		/// <returns>Service-Information oder null.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.GetServiceInfoFromObject"/>
		public INQServiceInfo GetServiceInfoFromObject( object serviceObject ) {
			lock ( _syncObject ) {
				if ( serviceObject != null ) {
					try {
						// The match is on the exact runtime type, so a subclass instance finds no
						// info. If two infos share a ServiceType, SingleOrDefault throws and the
						// catch returns null.
						return _serviceInfos.Values.Where(
							s => s.ServiceType == serviceObject.GetType() ).SingleOrDefault();
					}
					catch ( Exception ) {
						return null;
					}
				}
				else {
					return null;
				}
			}
		}

		/// <summary>
		/// Stellt fest, ob ein bestimmter Dienst ein Subtyp eines angegebenen Typen ist.
		/// </summary>
		/// <param name="serviceInterface">Der abzufragende Dienst.</param>
		/// <param name="type">Der Typ, nach dem der Dienst abgefragt werden soll.</param>
		/// <returns>True, falls der Dienst exisitert und der Typ sich auf das
		/// angegebene Interface bezieht. Andernfalls falsch.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.IsServiceOfType"/>
		public bool IsServiceOfType( Type serviceInterface, Type type ) {
			lock ( _syncObject ) {
				// Multi-instance services are checked against their registered implementation
				// type, and singletons against the runtime type of the live instance. A service in
				// neither table throws UnknownService.
				if ( IsServiceCreatable( serviceInterface ) ) {
					return type.IsAssignableFrom( _serviceList[serviceInterface] );
				}
				else if ( IsServiceRunning( serviceInterface ) ) {
					return type.IsAssignableFrom(
						_serviceSinglesList[serviceInterface].GetType() );
				}
				else {
					LogMessage( NQLogType.Error, "Unknown service " + serviceInterface.Name + "." );
					throw new NQServiceLoadingException( NQErrorReason.UnknownService, "Unknown service " + serviceInterface.Name + "." );
				}
			}
		}

		/// <summary>
		/// Übersetzt den tatsächlich anzufordernden Service, falls dieser durch den
		/// angegebenen Service substituiert wird. Falls der angegebene Dienst nicht
		/// substituiert wird, wird <c>null</c> zurückgegeben.
		/// </summary>
		/// <param name="serviceInterface">Der Dienst, dessen Ersetzung festgestellt
		/// werden soll.</param>
		/// <returns>Der Substitudsname eines gültigen Service, der zum angegebenen
		/// Service aufwärtskompatibel ist, oder null.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.GetSubstitutingService"/>
		public Type GetSubstitutingService( Type serviceInterface ) {
			// The chain is followed to its end. For example, with A substituted by B and B by C,
			// asking for A or B returns C, and asking for C returns null.
			if ( _substitutions.ContainsKey( serviceInterface ) ) {
				Type realserv = _substitutions[serviceInterface];
				// Rekursion für mehrere Ersetzungen hintereinander
				Type res = GetSubstitutingService( realserv );
				if ( res != null ) {
					return res;
				}
				else {
					return realserv;
				}
			}
			else {
				return null;
			}
		}

		/// <summary>
		/// Invoziert den angegebenen Dienst durch implizite Methodenausführung.
		/// Der Dienst muss entweder <c>INQInvokableService</c> implementieren, damit die
		/// <c>InvokeService</c>-Methode aufgerufen werden kann, oder es muss die
		/// entsprechende Methode in der <c>ServiceInfo</c>-Struktur bekannt sein.
		/// Eine anschließende Aktion kann jederzeit durch <c>QuitService</c> angefordert
		/// werden. Falls weder das Interface noch die <c>ServiceInfo</c> registriert
		/// sind, wird keine Aktion durchgeführt.
		/// </summary>
		/// <param name="serviceObject">Das aufzurufende Dienstobjekt.</param>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.InvokeService"/>
		public void InvokeService( Object serviceObject ) {
			// The interface takes precedence over a reflected InvokeMethod, which is called
			// without arguments. Exceptions from a reflected call come wrapped in
			// TargetInvocationException.
			if ( serviceObject is INQInvokableService ) {
				((INQInvokableService)serviceObject).InvokeService();
			}
			else {
				INQServiceInfo servinfo = GetServiceInfoFromObject(serviceObject);
				if ( servinfo != null && servinfo.InvokeMethod != null ) {
					servinfo.InvokeMethod.Invoke( serviceObject, null);
				}
			}
		}

		/// <summary>
		/// Quittiert die Invozierung des angegebenen Dienstes und löst eine angemessene
		/// Aktion aus. Der Dienst muss entweder <c>INQInvokableService</c> implementieren,
		/// damit die <c>QuitService</c>-Methode aufgerufen werden kann, oder es muss die
		/// entsprechende Methode in der <c>ServiceInfo</c>-Struktur bekannt sein.
		/// Falls weder das Interface noch die <c>ServiceInfo</c> registriert
		/// sind, wird keine Aktion durchgeführt.
		/// </summary>
		/// <param name="serviceObject">Das aufzurufende Dienstobjekt.</param>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.QuitService"/>
		public void QuitService( Object serviceObject ) {
			// Same precedence as InvokeService: the interface first, otherwise the reflected
			// QuitMethod without arguments, otherwise nothing.
			if ( serviceObject is INQInvokableService ) {
				((INQInvokableService)serviceObject).QuitService();
			}
			else {
				INQServiceInfo servinfo = GetServiceInfoFromObject(serviceObject);
				if ( servinfo != null && servinfo.QuitMethod != null ) {
					servinfo.QuitMethod.Invoke( serviceObject, null);
				}
			}
		}

		/// <summary>
		/// Ruft den Komponentenpfad der Anwendung ab.
		/// </summary>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.ComponentPath"/>
		public string ComponentPath {
			get {
				return _componentPath;
			}
		}

		/// <summary>
		/// Ruft den Applikations-Startmodus ab, für den der ServiceManager erzeugt wurde.
		/// </summary>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.HostMode"/>
		public NQHostMode HostMode {
			get {
				lock ( _syncObject ) {
					return _hostMode;
				}
			}
		}
		#endregion Objekteigenschaften und -methoden


		#region Utility-Methoden
		public string GetAssemblyVersionString( System.Reflection.Assembly assembly, string productName ) {
			string res;

			try {
				System.Reflection.AssemblyDescriptionAttribute adesc =
					( System.Reflection.AssemblyDescriptionAttribute )System.Attribute.GetCustomAttribute(
					assembly, typeof( System.Reflection.AssemblyDescriptionAttribute ) );

				System.Version aver = assembly.GetName().Version;

				res = string.Format( "{0} {5} (Build: {1}.{2}.{3}.{4})",
					productName, aver.Major, aver.Minor, aver.Build,
					aver.Revision, adesc.Description.Substring( 1 ) );
			}
			catch ( Exception ) {
				res = productName;
			}

			return res;
		}

		public string GetAssemblyCopyright( System.Reflection.Assembly assembly ) {
			string res;

			try {
				System.Reflection.AssemblyCopyrightAttribute acright =
					( System.Reflection.AssemblyCopyrightAttribute )System.Attribute.GetCustomAttribute(
					assembly, typeof( System.Reflection.AssemblyCopyrightAttribute ) );

				res = acright.Copyright + ". All rights reserved.";
			}
			catch ( Exception ) {
				res = String.Empty;
			}

			return res;
		}

		public void ExitApplication() {
			// The process exits only if a handler is attached and Cancel stays false; with no
			// handler attached, nothing happens.
			if ( OnAppExitRequested() ) {
				Environment.Exit( 0 );
			}
		}

		#endregion Utility-Methoden

		#region Multithreading
		/// <summary>
		/// Ruft ein bestimmtes Synchronisationsobjekt ab.
		/// </summary>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.SyncObject"/>
		public object SyncObject {
			get {
				return _syncObject;
			}
		}

		/// <summary>
		/// Ruft die angegebene synchronisierte Methode auf und übergibt den angegebenen
		/// Parameter als einen Verweis auf ein Objekt, das den Zustand akuell halten
		/// kann. Allerdings kann das Objekt nicht in der Methode geändert werden.
		/// </summary>
		/// <typeparam name="P">Ein beliebiger Typ des zu übergebenden Verweises.</typeparam>
		/// <param name="method">Zu aufrufendes synchonisiertes Methodendelegat.</param>
		/// <param name="param">Zu übergebender Parameter der aufzurufenden Methode.</param>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.InvokeSyncMethod_1"/>
		public void InvokeSyncMethod<P>( NQSynchronizedProcDelegate<P> method, P param ) {
			// In GUI mode a call from another thread is marshalled with the blocking
			// Control.Invoke instead of taking the lock. On the UI thread the method runs
			// directly, and also without the lock.
			if ( _hostMode == NQHostMode.GUI && _guiSyncObject != null ) {
				// Check for GUI threads
				if ( _guiSyncObject.InvokeRequired ) {
					_guiSyncObject.Invoke( method, new object[] {param} );
				}
				else {
					method( param );
				}
			}
			else {
				// This is the same lock the service methods take; it is reentrant, so the method
				// may call back into the manager from the same thread.
				lock ( _syncObject ) {
					method( param );
				}
			}
		}

		/// <summary>
		/// Ruft die angegebene synchronisierte Methode auf und übergibt den angegebenen
		/// Parameter als einen Verweis auf ein Objekt, das den Zustand akuell halten
		/// kann. Allerdings kann das Objekt nicht in der Methode geändert werden. Als
		/// Rückgabewert wird der andere angegebene Typ erwartet.
		/// </summary>
		/// <typeparam name="P">Ein beliebiger Typ des zu übergebenden Verweises.</typeparam>
		/// <typeparam name="R">Ein beliebiger Typ des Rückgabeverweises.</typeparam>
		/// <param name="method">Zu aufrufendes synchonisiertes Methodendelegat.</param>
		/// <param name="param">Zu übergebender Parameter der aufzurufenden Methode.</param>
		/// <returns>Vom synchonisierten Methodendelegate als Methodenende-Wert zurückgegebenes Objekt.</returns>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.InvokeSyncMethod_2"/>
		public R InvokeSyncMethod<P, R>( NQSynchronizedDelegate<P, R> method, P param ) {
			if ( _hostMode == NQHostMode.GUI && _guiSyncObject != null ) {
				// Check for GUI threads
				if ( _guiSyncObject.InvokeRequired ) {
					// Invoke returns object, so the result is cast back to R; exceptions from the
					// method surface on the calling thread.
					return (R) _guiSyncObject.Invoke( method, new object[] { param } );
				}
				else {
					return method( param );
				}
			}
			else {
				lock ( _syncObject ) {
					return method( param );
				}
			}
		}
		#endregion Multithreading

		#region Logging
		/// <summary>
		/// Gibt eine Logging-Nachricht an die Logging-Unterklasse des
		/// Hostprogramms weiter.
		/// </summary>
		/// <param name="logType">Der zu verwendende Kategoriebuchstabe für die
		/// Logging-Nachricht. I = Information, W = Warning, E = Error, D = Debug.</param>
		/// <param name="logMessage">Die von der Servicemethode zu loggende Textnachricht.</param>
		/// <param name="args">Die optionalen Textparameter, die in die übergebene Nachricht
		/// eingesetzt werden sollen.</param>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.LogMessage_1"/>
		public void LogMessage( NQLogType logType, string logMessage, params object[] args ) {
			LogMessage( null, logType, null, logMessage, args );
		}

		/// <summary>
		/// Gibt eine Logging-Nachricht an die Logging-Unterklasse des
		/// Hostprogramms weiter.
		/// </summary>
		/// <param name="logType">Der zu verwendende Kategoriebuchstabe für die
		/// Logging-Nachricht. I = Information, W = Warning, E = Error, D = Debug.</param>
		/// <param name="logException">Die von der Servicemethode zu loggende Nachricht als
		/// <c>System.Exception</c>.</param>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.LogMessage_2"/>
		public void LogMessage( NQLogType logType, Exception logException ) {
			LogMessage( null, logType, logException, null );
		}

		/// <summary>
		/// Gibt eine Logging-Nachricht an die Logging-Unterklasse des
		/// Hostprogramms weiter.
		/// </summary>
		/// <param name="fromService">Der Service, von dem aus die Logging-Nachricht
		/// kommt.</param>
		/// <param name="logType">Der zu verwendende Kategoriebuchstabe für die
		/// Logging-Nachricht. I = Information, W = Warning, E = Error, D = Debug.</param>
		/// <param name="logException">Die von der Servicemethode zu loggende Nachricht als
		/// <c>System.Exception</c>.</param>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.LogMessage_3"/>
		public void LogMessage( Object fromService, NQLogType logType, Exception logException ) {
			LogMessage( fromService, logType, logException, null );
		}
		/// <summary>
		/// Gibt eine Logging-Nachricht an die Logging-Unterklasse des
		/// Hostprogramms weiter.
		/// </summary>
		/// <param name="fromService">Der Service, von dem aus die Logging-Nachricht
		/// kommt.</param>
		/// <param name="logType">Der zu verwendende Kategoriebuchstabe für die
		/// Logging-Nachricht. I = Information, W = Warning, E = Error, D = Debug.</param>
		/// <param name="logMessage">Die von der Servicemethode zu loggende Textnachricht.</param>
		/// <param name="args">Die optionalen Textparameter, die in die übergebene Nachricht
		/// eingesetzt werden sollen.</param>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.LogMessage_4"/>
		public void LogMessage( Object fromService, NQLogType logType, string logMessage, params object[] args ) {
			LogMessage( fromService, logType, null, logMessage, args );
		}

		/// <summary>
		/// Gibt eine Logging-Nachricht an die Logging-Unterklasse des
		/// Hostprogramms weiter.
		/// </summary>
		/// <param name="fromService">Der Service, von dem aus die Logging-Nachricht
		/// kommt.</param>
		/// <param name="logType">Der zu verwendende Kategoriebuchstabe für die
		/// Logging-Nachricht. I = Information, W = Warning, E = Error, D = Debug.</param>
		/// <param name="logException">Die von der Servicemethode zu loggende Nachricht als
		/// <c>System.Exception</c>.</param>
		/// <param name="logMessage">Die von der Servicemethode zu loggende Textnachricht.</param>
		/// <param name="args">Die optionalen Textparameter, die in die übergebene Nachricht
		/// eingesetzt werden sollen.</param>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.LogMessage_5"/>
		public void LogMessage( Object fromService, NQLogType logType, Exception logException, string logMessage, params object[] args ) {
			// This check must come first, because the constructor sets _noLog before any filter
			// and any file exist.
			if ( _noLog ) {
				return;
			}

			DateTime t = DateTime.Now;
			Boolean cond_logfile = false, cond_logevent = false;
			string category = null;
			string service = null;

			// create logging message
			string logmsg;
			if ( logException != null ) {
				logmsg = logException.GetType().ToString() + ": " + logException.Message;
				// The stack trace is appended only when the "ls" switch is present.
				if ( GetCmdLineParam( "ls" ) != null ) {
					logmsg += Environment.NewLine + logException.StackTrace;
				}

				if ( string.IsNullOrEmpty( logMessage ) ) {
					logMessage = logmsg;
				}
				else {
					// The formatted message comes first and the exception text after a colon. For
					// example, "Load {0}" with args "X" and an IOException gives "Load X:
					// System.IO.IOException: …".
					logMessage = String.Format( "{0}: {1}", String.Format( logMessage, args ), logmsg );
				}
			}
			else {
				// String.Format always runs, even without args, so literal braces in a message
				// must be doubled. A null message without an exception throws here.
				logMessage = String.Format( logMessage, args );
			}

			// Only a single flag is routed; a combined NQLogType falls to default and is neither
			// written nor raised.
			switch ( logType ) {
				case NQLogType.Debug:
					cond_logevent = ( _logTypesEvents & NQLogType.Debug ) == NQLogType.Debug;
					cond_logfile = ( _logTypesToFile & NQLogType.Debug ) == NQLogType.Debug;
					break;
				case NQLogType.Error:
					cond_logevent = ( _logTypesEvents & NQLogType.Error ) == NQLogType.Error;
					cond_logfile = ( _logTypesToFile & NQLogType.Error ) == NQLogType.Error;
					break;
				case NQLogType.Warning:
					cond_logevent = ( _logTypesEvents & NQLogType.Warning ) == NQLogType.Warning;
					cond_logfile = ( _logTypesToFile & NQLogType.Warning ) == NQLogType.Warning;
					break;
				case NQLogType.Info:
					cond_logevent = ( _logTypesEvents & NQLogType.Info ) == NQLogType.Info;
					cond_logfile = ( _logTypesToFile & NQLogType.Info ) == NQLogType.Info;
					break;
				default:
					break;
			}

			// Log to file
			if ( cond_logfile ) {
				category = string.Empty;
				switch ( logType ) {
					case NQLogType.Debug:
						category = "DEBUG";
						break;
					case NQLogType.Error:
						category = "ERROR";
						break;
					case NQLogType.Warning:
						category = "WARN";
						break;
					case NQLogType.Info:
						category = "INFO";
						break;
					default:
						break;
				}

				if ( fromService != null ) {
					// Without a service info for the sender, the line is tagged "<Base code>".
					INQServiceInfo sv = GetServiceInfoFromObject( fromService );
					if ( sv != null ) {
						service = sv.ServiceInterface.Name;
					}
				}

				if ( service == null ) {
					service = "<Base code>";
				}

				if ( _logWriter != null ) {
					// {0:G} gives the date and long time, and {0:fff} appends milliseconds. The
					// line then reads "[time.ms] [service] CATEGORY: message". Each line is
					// flushed so the file stays current if the process dies.
					_logWriter.WriteLine( "[{0:G}.{0:fff}] [{1}] {2}: {3}", t, service, category, logMessage );
					_logWriter.Flush();
				}
			}

			if ( cond_logevent ) {
				// Until LoadServices dissolves the cache, event messages are only buffered and no
				// handler is called.
				if ( _logMessageCache != null ) {
					_logMessageCache.CacheMessage( t, fromService, logType, logMessage );
				}
				else {
					// Dispatch goes through InvokeSyncMethod, so in GUI mode MessageLogged
					// handlers always run on the UI thread.
					InvokeSyncMethod( OnMessageLogged, new NQLogEventArgs( t, fromService, logType, logMessage ) );
				}
			}
		}

		/// <summary>
		/// Ruft den vollständigen Pfad der aktuell aktiven Logdatei ab. Falls keine
		/// aktive Logdatei vorhanden ist, wird der eigentliche logische Pfad zurückgegeben.
		/// </summary>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.LogFile"/>
		public string LogFile {
			get {
				return _logFile;
			}
		}

		/// <summary>
		/// Gibt an, ob das ServiceManager-Objekt noch gültige Ergebnisse zurückgibt.
		/// Diese Eigenschaft ist mit <c>true</c> belegt, falls mindestens eine Komponente
		/// erfolgreich geladen worden ist und <c>LoadComponents</c> erfolgreich beendet worden
		/// ist und <c>DestroyServices</c> noch nicht aufgerufen worden ist.
		/// </summary>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.IsActive"/>
		public bool IsActive {
			get {
				return _isActive;
			}
		}

		/// <summary>
		/// Ruft die momentan vorhandenen Ereignistypen für den Erhalt von Logmeldungen ab.
		/// Die entsprechenden Kategorien können hierbei auch kombiniert werden. Um den K-or
		/// innerhalb des Logfiltertyps zu prüfen, ohne einen bitweisen Maskenvergleich (&amp;)
		/// vorzunehmen, kann die Prüfung so aussehen: x == (NQLogType.LogTypeA |
		/// NQLogType.LogTypeB), wobei x der zu vergleichende Wert ist. Dann wird x nur gleich
		/// true sein, wenn beide in Klammern angegebenen NQLogTypes korrekt gesetzt wurden
		/// und kein zusätzliches Flag.
		/// </summary>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.LogEventFilter"/>
		public NQLogType LogEventFilter {
			get {
				return _logTypesEvents;
			}
			set {
				_logTypesEvents = value;
			}
		}

		/// <summary>
		/// Ruft die momentan vorhandenen Ereignistypen für den Datenstrom der Logmeldungen
		/// in die Logdatei ab. Die entsprechenden Kategorien können hierbei auch kombiniert
		/// werden. Um den K-or innerhalb des Logfiltertyps zu prüfen, ohne einen bitweisen
		/// Maskenvergleich (&amp;) vorzunehmen, kann die Prüfung so aussehen: x == 
		/// (NQLogType.LogTypeA | NQLogType.LogTypeB), wobei x der zu vergleichende Wert ist.
		/// Dann wird x nur gleich true sein, wenn beide in Klammern angegebenen NQLogTypes
		/// korrekt gesetzt wurden und kein zusätzliches Flag.
		/// </summary>
		/// <see cref="JallaVio.NQ.Core.INQServiceManager.LogFileFilter"/>
		public NQLogType LogFileFilter {
			get {
				return _logTypesToFile;
			}
			set {
				_logTypesToFile = value;
			}
		}
		#endregion Logging

		#region Protected and private methods
		protected void OnServiceCreated( Object service ) {
			if ( ServiceCreated != null ) {
				ServiceCreated( this, new NQServiceCreatedEventArgs( service ));
			}
		}

		protected void OnServiceDestroyed( Type serviceInterface ) {
			if ( ServiceDestroyed != null ) {
				ServiceDestroyed( this, new NQServiceDestroyedEventArgs( serviceInterface ) );
			}
		}

		protected bool OnAppExitRequested() {
			if ( AppExitRequested != null ) {
				NQCancelEventArgs args = new NQCancelEventArgs();
				AppExitRequested( this, args );
				// True, permission to exit, unless a handler set Cancel to refuse.
				return !args.Cancel;
			}

			return false;
		}

		private bool CheckCategory( NQHostMode cat ) {
			// Undetermined on a component or service means it accepts every host mode.
			if ( cat == NQHostMode.Undetermined ) {
				return true;
			}
			else {
				return _hostMode == cat;
			}
		}

		internal bool OnMessageLogged( NQLogEventArgs e ) {
			if ( MessageLogged != null ) {
				MessageLogged( this, e );
			}

			// Always reports delivery, whether or not a handler is attached.
			return true;
		}

		private string GetMD5Hash( string source ) {
			MD5 hasher = MD5CryptoServiceProvider.Create();
			byte[] sourcebytes = System.Text.Encoding.UTF8.GetBytes( source );
			byte[] hashedbytes = hasher.ComputeHash( sourcebytes );
			StringBuilder sb = new StringBuilder();

			for ( int i = 0; i < hashedbytes.Length; ++i ) {
				// Each byte becomes two lower-case hex digits, so the 16-byte MD5 value gives a
				// 32-character string.
				sb.Append( hashedbytes[i].ToString( "x2" ) );
			}

			return sb.ToString();
		}

		private T CreateServiceInstance<T>( Type serviceInterface, object[] constructorParams,
			Type[] cctorParamTypes, bool singleInstance ) {

			// Substitution is applied before creation. A substituted singleton request returns
			// default(T) and creates nothing, because the substitute is loaded as its own
			// singleton.
			Type realserv = GetSubstitutingService( serviceInterface );
			if ( realserv == null ) {
				realserv = serviceInterface;
			}
			else {
				//Exit, if a substituation applies and singleton is specified
				if ( singleInstance ) {
					return default( T );
				}
			}

			return CreateServiceInstanceDirect<T>( realserv,
				constructorParams, cctorParamTypes, singleInstance );
		}

		private T CreateServiceInstanceDirect<T>( Type serviceInterface, object[] constructorParams,
			Type[] cctorParamTypes, bool singleInstance ) {

			T newservice = default(T);

			if ( _serviceInfos.ContainsKey( serviceInterface ) ) {
				// allow constructing the neccessary services for the current service,
				// otherwise forbid creation of the same service of the same depth
				if ( singleInstance ) {
					// A second singleton creation for the same interface always throws; singleton
					// constructors may not request further singletons while the lock is set.
					if ( _serviceSinglesList.ContainsKey( serviceInterface ) ) {
						LogMessage( NQLogType.Error, "Tried to multiply load " + serviceInterface.Name + "." );
						throw new NQServiceLoadingException( NQErrorReason.ServiceMultiplyLoaded,
							"Tried to multiply load " + serviceInterface.Name + "." );
					}
					else {
						_singletonCtorLock = true;
					}
				}

				try {
					INQServiceInfo si = _serviceInfos[serviceInterface];
					INQServiceInstanceCreator svic = _serviceCreators[serviceInterface];

					newservice = svic.CreateInstance<T>( cctorParamTypes, constructorParams );

					if ( singleInstance ) {
						// The instance is registered only after its constructor returned, so a
						// failing constructor leaves no entry behind.
						_serviceSinglesList.Add( serviceInterface, newservice );
						_loadedSingleton = newservice;
						_singletonCtorLock = false;
					}

					// ServiceCreated is raised on the calling thread, while the caller's lock is
					// still held.
					OnServiceCreated( newservice );

					return newservice;
				}
				catch ( TargetInvocationException tex ) {
					// The constructor's own exception is rethrown instead of the reflection
					// wrapper, so callers see the real failure type.
					if ( tex.InnerException != null ) {
						throw tex.InnerException;
					}
					else {
						throw tex;
					}
				}
				finally {
					// The lock is reset on every exit path; without it, one failing singleton
					// constructor would block all later GetService calls.
					if ( singleInstance ) {
						_singletonCtorLock = false;
					}
				}
			}
			else {
				// Creation needs a service info registered by LoadServices; before that call, or
				// after DestroyServices, every request ends here.
				LogMessage( NQLogType.Error, "Unknown service " + serviceInterface.Name + "." );
				throw new NQServiceLoadingException( NQErrorReason.UnknownService,
					"Unknown service " + serviceInterface.Name + "." );
			}
		}
		#endregion
	}
	#endregion

}
