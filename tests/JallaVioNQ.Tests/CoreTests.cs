/*
 * Exercises NQServiceManagerImpl end to end the way a host uses it. It covers loading, service
 * creation, substitution, component requirements, command-line parameters, logging and queries.
 * Start installs a manager and records every MessageLogged event into _logged; Load adds
 * LoadComponents and LoadServices on top. Tests either scan the real program folder with the
 * default loader or feed definitions through TestLoader's static Set, Components and Services. The
 * shared Probe.Calls list records which service hooks ran.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JallaVio.NQ.Core;
using Xunit;

namespace JallaVio.NQ.Tests
{
	/// <summary>
	/// Through NQServiceManagerImpl as the hosts join it: constructor, SetImplementation,
	/// LoadComponents, LoadServices, DestroyServices.
	/// </summary>
	public class CoreTests
	{
		/// <summary>
		/// A fresh list per test, because xUnit builds a new CoreTests instance for each test. It
		/// fills only once LoadServices releases the held messages.
		/// </summary>
		private readonly List<NQLogEventArgs> _logged = new List<NQLogEventArgs>();

		public CoreTests()
		{
			// Probe.Calls is static and shared by every test, so it is emptied before each one.
			// Otherwise counts such as a single Init would include earlier runs.
			Probe.Calls.Clear();
		}

		private NQServiceManagerImpl Start(NQHostMode mode, INQComponentLoader loader, params string[] args)
		{
			NQServiceManagerImpl manager = new NQServiceManagerImpl(args, mode, loader);
			// Must come before loading, because the default loader reads ComponentPath through
			// NQServiceManager.Instance and held log messages are delivered through it too.
			NQServiceManager.SetImplementation(manager);
			manager.MessageLogged += (sender, e) => _logged.Add(e);
			return manager;
		}

		private NQServiceManagerImpl Load(NQHostMode mode, INQComponentLoader loader, params string[] args)
		{
			NQServiceManagerImpl manager = Start(mode, loader, args);
			manager.LoadComponents();
			manager.LoadServices();
			return manager;
		}

		private NQServiceManagerImpl Load()
		{
			// -lni keeps logging out of the file while events still fire, so these loads write no
			// log file.
			return Load(NQHostMode.Console, null, "-lni");
		}

		private static string TempFile()
		{
			// GetTempFileName creates the file. Deleting it leaves a unique unused path, so a test
			// can check whether the manager created it.
			string file = Path.GetTempFileName();
			File.Delete(file);
			return file;
		}

		[Fact]
		public void DefaultLoaderLoadsTheProgramFolderAndRunsSingletons()
		{
			NQServiceManagerImpl manager = Start(NQHostMode.Console, null, "-lni");
			manager.LoadComponents();
			Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, manager.ComponentPath);
			Assert.Equal(typeof(Probe).Assembly.GetName().Version, manager.GetComponentInfo("JallaVioNQ.Tests").Version);
			Assert.True(manager.IsComponentLoaded("JallaVioNQCore"));
			// LoadComponents alone creates no service, so no hook has run yet.
			Assert.Empty(Probe.Calls);

			manager.LoadServices();
			object single = manager.GetService<object>(typeof(SingletonService));
			Assert.Same(single, manager.GetService<SingletonService>(typeof(SingletonService)));
			// Both GetService calls return the same object and Init ran exactly once, so
			// LoadServices created the singleton up front rather than on demand.
			Assert.Equal(1, Probe.Calls.Count(c => c == "Init"));

			manager.DestroyServices();
			// Destroy is recorded before Dispose, and the manager reports itself inactive
			// afterwards.
			Assert.Equal(new[] { "Destroy", "Dispose" }, Probe.Calls.Where(c => c == "Destroy" || c == "Dispose"));
			Assert.False(manager.IsActive);
		}

		[Fact]
		public void AttachListsAndPostServiceInit()
		{
			NQServiceManagerImpl manager = Load();
			// LoadServices ran both post-init hooks in this order.
			Assert.Equal(new[] { "PostServiceInit", "PostServiceInit2" }, Probe.Calls.Where(c => c.StartsWith("Post")));

			Assert.IsType<PostInitService>(Assert.Single(manager.CreateAttachedServices<INQInvokableService>("Tests/Plugins")));
			Assert.Equal(new[] { typeof(PostInitService) }, manager.GetAttachedServices("Tests/Plugins"));
			// An unknown attach list yields null. A known list yields an empty array when none of
			// its services fits the requested type, and that mismatch is logged as an error.
			Assert.Null(manager.CreateAttachedServices<object>("Tests/Unknown"));

			Assert.Empty(manager.CreateAttachedServices<string>("Tests/Plugins"));
			Assert.Contains(_logged, e => e.LogType == NQLogType.Error && e.LogMessage == "Tests/Plugins contains an incompatible service of type PostInitService");

			// A running singleton of another type is logged the same way, not thrown.
			NQServiceInfo single = TestLoader.Info(typeof(SingletonService), true);
			// TestLoader is reconfigured so the singleton sits on a list of its own.
			// GetAttachedServices with both includes set then meets the running instance rather
			// than a new one.
			single.AttachedTo = new[] { "Tests/Singles" };
			TestLoader.Set(single);
			Assert.Empty(Load(NQHostMode.Console, new TestLoader(), "-lni").GetAttachedServices<string>("Tests/Singles", true, true));
			Assert.Contains(_logged, e => e.LogType == NQLogType.Error && e.LogMessage == "Tests/Singles contains an incompatible service of type SingletonService");
		}

		[Fact]
		public void CreatesServicesDirectlyAndAsDependents()
		{
			NQServiceManagerImpl manager = Load();
			object first = manager.CreateService<object>(typeof(PostInitService));
			Assert.IsType<PostInitService>(first);
			// For a service that is not a singleton, each CreateService call builds a new
			// instance.
			Assert.NotSame(first, manager.CreateService<object>(typeof(PostInitService)));
			Assert.IsType<BaseService>(manager.CreateServiceDirect<BaseService>(typeof(BaseService)));

			Assert.Equal("host", manager.CreateDependentService<DependentService, string>(typeof(DependentService), "host").Host);
			Assert.Equal("host2", manager.CreateDependentService2<DependentService, string, int>(typeof(DependentService), "host", 2).Host);
			Assert.Equal("host", manager.CreateDependentService<CtorDependentService, string>(typeof(CtorDependentService), "host").Host);
			Assert.Equal("host2", manager.CreateDependentServiceDirect2<CtorDependentService, string, int>(typeof(CtorDependentService), "host", 2).Host);
		}

		[Fact]
		public void UnknownServicesAndFailingConstructorsThrow()
		{
			NQServiceManagerImpl manager = Load();
			// A type with no definition throws UnknownService from creation and from
			// IsServiceOfType alike, and the error is also logged with the type's short name.
			Assert.Equal(NQErrorReason.UnknownService, Assert.Throws<NQServiceLoadingException>(() => manager.CreateService<object>(typeof(string))).Reason);
			// GetService serves created singletons only.
			Assert.Equal(NQErrorReason.UnknownService, Assert.Throws<NQServiceLoadingException>(() => manager.GetService<object>(typeof(BaseService))).Reason);
			Assert.Equal(NQErrorReason.UnknownService, Assert.Throws<NQServiceLoadingException>(() => manager.IsServiceOfType(typeof(string), typeof(object))).Reason);
			Assert.Contains(_logged, e => e.LogType == NQLogType.Error && e.LogMessage == "Unknown service String.");

			// The constructor's own exception, not the reflection wrapper.
			Assert.Equal("probe failed", Assert.Throws<InvalidOperationException>(() => manager.CreateService<object>(typeof(ThrowingProbe))).Message);
		}

		[Fact]
		public void SingletonReachingAnotherSingletonInItsConstructorFails()
		{
			TestLoader.Set(TestLoader.Info(typeof(SingletonService), true), TestLoader.Info(typeof(ReachingSingleton), true));
			NQServiceManagerImpl manager = Start(NQHostMode.Console, new TestLoader(), "-lni");
			manager.LoadComponents();
			// With these two singletons, LoadServices throws with ServiceInitLock, and
			// ReachingSingleton is not left running.
			Assert.Equal(NQErrorReason.ServiceInitLock, Assert.Throws<NQServiceLoadingException>(() => manager.LoadServices()).Reason);
			Assert.False(manager.IsServiceRunning(typeof(ReachingSingleton)));
		}

		[Fact]
		public void SingletonDefinedTwiceAbortsLoading()
		{
			TestLoader.Set(TestLoader.Info(typeof(SingletonService), true), TestLoader.Info(typeof(SingletonService), true));
			NQServiceManagerImpl manager = Start(NQHostMode.Console, new TestLoader(), "-lni");
			manager.LoadComponents();
			// Two definitions of the same singleton make LoadServices throw ArgumentException
			// before any service hook has run.
			Assert.Throws<ArgumentException>(() => manager.LoadServices());
			Assert.Empty(Probe.Calls);
		}

		[Fact]
		public void SubstitutionFollowsTheChain()
		{
			NQServiceManagerImpl manager = Load();
			// Both BaseService and BetterService resolve to BestService, and BestService itself
			// has no substitute, so it returns null. CreateService for BaseService therefore
			// builds a BestService.
			Assert.Equal(typeof(BestService), manager.GetSubstitutingService(typeof(BaseService)));
			Assert.Equal(typeof(BestService), manager.GetSubstitutingService(typeof(BetterService)));
			Assert.Null(manager.GetSubstitutingService(typeof(BestService)));
			Assert.IsType<BestService>(manager.CreateService<BaseService>(typeof(BaseService)));
		}

		[Fact]
		public void FaultyServiceDefinitionsAreRejected()
		{
			// One fault per validator rule. wrongType declares MethodService as the implementation
			// of BaseService, which is not assignable. wrongSubstitute lets MethodService stand in
			// for BaseService. loop lets BaseService stand in for itself.
			NQServiceInfo wrongType = TestLoader.Info(typeof(BaseService));
			wrongType.ServiceType = typeof(MethodService);
			NQServiceInfo wrongSubstitute = TestLoader.Info(typeof(MethodService));
			wrongSubstitute.Substitutes = new[] { typeof(BaseService) };
			NQServiceInfo loop = TestLoader.Info(typeof(BaseService));
			loop.Substitutes = new[] { typeof(BaseService) };

			foreach (var fault in new[] {
				Tuple.Create(wrongType, NQErrorReason.InvalidServiceType),
				Tuple.Create(wrongSubstitute, NQErrorReason.InvalidSubstitute),
				Tuple.Create(loop, NQErrorReason.CyclicSubstitution) })
			{
				TestLoader.Set(fault.Item1);
				NQServiceManagerImpl manager = Start(NQHostMode.Console, new TestLoader(), "-lni");
				manager.LoadComponents();
				// Each fault alone makes LoadServices throw NQServiceDefinitionException carrying
				// its own reason.
				Assert.Equal(fault.Item2, Assert.Throws<NQServiceDefinitionException>(() => manager.LoadServices()).Reason);
			}
		}

		private static Requirement[] Needs(string component, Version version, NQCondition condition)
		{
			return new[] { new Requirement { ComponentName = component, Version = version, Condition = condition } };
		}

		[Fact]
		public void ComponentRequirementsVersionsAndCompatibility()
		{
			// Base is version 2.0 but declares itself compatible with requested versions up to
			// 3.0. NeedsBase asks for at least 1.5, which 2.0 meets. NeedsCompatible asks for 3.0,
			// which the compatibility entry accepts because 3.0 <= 3.0. NeedsNewer asks for 4.0,
			// which fails both checks. NeedsMissing names a component that does not exist.
			TestLoader.Components = new List<INQComponentInfo> {
				new NQComponentInfo { Name = "Base", Version = new Version(2, 0),
					Compatibility = new[] { new Requirement { Version = new Version(3, 0), Condition = NQCondition.LessOrEqual } } },
				new NQComponentInfo { Name = "NeedsBase", Requires = Needs("Base", new Version(1, 5), NQCondition.GreaterOrEqual) },
				new NQComponentInfo { Name = "NeedsCompatible", Requires = Needs("Base", new Version(3, 0), NQCondition.GreaterOrEqual) },
				new NQComponentInfo { Name = "NeedsNewer", Requires = Needs("Base", new Version(4, 0), NQCondition.GreaterOrEqual) },
				new NQComponentInfo { Name = "NeedsMissing", Requires = Needs("Missing", null, NQCondition.Equal) } };
			// This service lives in Base, which loads, but it requires NeedsNewer, which does not,
			// so it is dropped. inNeedsNewer is dropped together with its component, leaving only
			// MethodService.
			NQServiceInfo needsNewer = TestLoader.Info(typeof(BaseService));
			needsNewer.ParentComponent = "Base";
			needsNewer.Requires = Needs("NeedsNewer", null, NQCondition.Equal);
			NQServiceInfo inNeedsBase = TestLoader.Info(typeof(MethodService));
			inNeedsBase.ParentComponent = "NeedsBase";
			NQServiceInfo inNeedsNewer = TestLoader.Info(typeof(PostInitService));
			inNeedsNewer.ParentComponent = "NeedsNewer";
			TestLoader.Services = new List<INQServiceInfo> { needsNewer, inNeedsBase, inNeedsNewer };

			NQServiceManagerImpl manager = Load(NQHostMode.Console, new TestLoader(), "-lni");
			Assert.Equal(new[] { "Base", "NeedsBase", "NeedsCompatible" }, manager.GetComponentList());
			Assert.Equal(new[] { typeof(MethodService) }, manager.GetServiceList());
		}

		[Fact]
		public void NoAutoLoadNeedsCaAndCategoriesFollowTheHostMode()
		{
			TestLoader.Set();
			// Optional has NoAutoLoad and GuiOnly accepts only GUI hosts. In Console mode without
			// -ca, both stay out and only Tests remains.
			TestLoader.Components.Add(new NQComponentInfo { Name = "Optional", NoAutoLoad = true });
			TestLoader.Components.Add(new NQComponentInfo { Name = "GuiOnly", Category = NQHostMode.GUI });
			NQServiceInfo hostOnly = TestLoader.Info(typeof(MethodService));
			// The ServiceHost-only service is dropped in Console mode, while the Console one
			// stays.
			hostOnly.ServiceCategory = NQHostMode.ServiceHost;
			NQServiceInfo consoleOnly = TestLoader.Info(typeof(BaseService));
			consoleOnly.ServiceCategory = NQHostMode.Console;
			TestLoader.Services = new List<INQServiceInfo> { hostOnly, consoleOnly };

			NQServiceManagerImpl manager = Load(NQHostMode.Console, new TestLoader(), "-lni", "-li");
			Assert.Equal(new[] { "Tests" }, manager.GetComponentList());
			Assert.Contains(_logged, e => e.LogMessage == "The component GuiOnly has not been loaded. It doesn't accept the current host mode.");
			Assert.Equal(new[] { typeof(BaseService) }, manager.GetServiceList());

			// With -ca, the NoAutoLoad component is loaded as well.
			Assert.True(Load(NQHostMode.Console, new TestLoader(), "-lni", "-ca").IsComponentLoaded("Optional"));
		}

		[Fact]
		public void ComponentLoaderNamedWithCl()
		{
			TestLoader.Set();
			// -cl takes a type name in the form "Type,Assembly" for the loader the manager creates
			// instead of the default one.
			NQServiceManagerImpl manager = Load(NQHostMode.Console, null, "-cl", "JallaVio.NQ.Tests.TestLoader,JallaVioNQ.Tests", "-lni");
			Assert.Equal(new[] { "Tests" }, manager.GetComponentList());
		}

		[Fact]
		public void UnusableComponentLoaderFallsBackToTheDefault()
		{
			// Neither a type that can't be created nor a type lacking INQComponentLoader stops
			// loading. Each is logged as Info, and the default folder loader takes over.
			Assert.True(Load(NQHostMode.Console, null, "-cl", "No.Such.Loader,Nowhere", "-li", "-lni").IsComponentLoaded("JallaVioNQCore"));
			Assert.True(Load(NQHostMode.Console, null, "-cl", "System.Object", "-li", "-lni").IsComponentLoaded("JallaVioNQCore"));
			Assert.Contains(_logged, e => e.LogType == NQLogType.Info && e.LogMessage.StartsWith("The component loader \"No.Such.Loader,Nowhere\" could not be created."));
			Assert.Contains(_logged, e => e.LogType == NQLogType.Info && e.LogMessage.StartsWith("The component loader \"System.Object\" does not support the required interface."));
		}

		[Fact]
		public void LogFiltersFileAndHeldMessages()
		{
			string file = TempFile();
			NQServiceManagerImpl manager = Start(NQHostMode.Console, null, "-lf", file, "-li", "-Ld", "-ls");
			manager.LogMessage(NQLogType.Info, "early {0}", 1);
			manager.LogMessage(NQLogType.Debug, "debug line");
			// Messages logged before LoadServices are held back from MessageLogged.
			Assert.Empty(_logged);

			manager.LoadComponents();
			manager.LoadServices();
			// After LoadServices, the held Info message arrives first, while the Debug message
			// never reaches the event.
			Assert.Equal("early 1", _logged[0].LogMessage);
			Assert.DoesNotContain(_logged, e => e.LogType == NQLogType.Debug);
			try
			{
				throw new IOException("disk");
			}
			catch (IOException ex)
			{
				manager.LogMessage(NQLogType.Error, ex);
			}

			string text = Probe.ReadShared(file);
			Assert.StartsWith("NQ Application Log File: " + manager.ComponentPath, text);
			// Each line in the file carries its source in brackets. A message logged without a
			// service object shows "<Base code>".
			Assert.Contains("] [<Base code>] DEBUG: debug line", text);
			Assert.DoesNotContain("early 1", text);
			// An exception is written as its type and message followed by a line break. The text
			// that follows includes this test method's name from the stack trace.
			Assert.Contains("ERROR: System.IO.IOException: disk" + Environment.NewLine, text);
			Assert.Contains(nameof(LogFiltersFileAndHeldMessages), text);
		}

		[Fact]
		public void LnSilencesAllLoggingAndLniOnlyTheFile()
		{
			string file = TempFile();
			// -ln stops both the event and the file. -lni stops only the file, so exactly one
			// event arrives and the file is never created.
			Load(NQHostMode.Console, null, "-ln", "-lf", file).LogMessage(NQLogType.Error, "silenced");
			Assert.Empty(_logged);
			Load(NQHostMode.Console, null, "-lni", "-lf", file).LogMessage(NQLogType.Error, "event only");
			Assert.Equal("event only", Assert.Single(_logged).LogMessage);
			Assert.False(File.Exists(file));
		}

		[Fact]
		public void DefaultLogFileLiesInApplicationData()
		{
			NQServiceManagerImpl manager = Start(NQHostMode.Console, null);
			// Without -lf, the log file lies in the roaming application data folder and its name
			// starts with "NQLog.".
			Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.GetDirectoryName(manager.LogFile));
			Assert.StartsWith("NQLog.", Path.GetFileName(manager.LogFile));
			manager.LogMessage(NQLogType.Warning, "to the default file");
			Assert.Contains("WARN: to the default file", Probe.ReadShared(manager.LogFile));
		}

		[Fact]
		public void ParameterFileAndCommandLine()
		{
			string dir = TempFile();
			Directory.CreateDirectory(dir);
			string paramFile = Path.Combine(dir, "params.txt");
			// The parameter file is split on any whitespace, newlines included, into the same
			// "-name value" tokens the command line uses.
			File.WriteAllText(paramFile, "-is A B\n-lni -name file");
			NQServiceManagerImpl manager = Start(NQHostMode.Console, null, "-pf", paramFile, "-name", "cmd", "-ca");
			// -is from the file survives because the command line doesn't repeat it. -name from
			// the command line replaces the file's values as a whole rather than adding to them.
			Assert.Equal(new[] { "A", "B" }, manager.GetCmdLineParam("is"));
			Assert.Equal(new[] { "cmd" }, manager.GetCmdLineParam("name"));
			// A flag without values maps to an empty array. Names are case-sensitive, so "Ca"
			// counts as unset and yields null.
			Assert.Empty(manager.GetCmdLineParam("ca"));
			Assert.Null(manager.GetCmdLineParam("Ca"));

			string cwd = Environment.CurrentDirectory;
			Directory.SetCurrentDirectory(dir);
			try
			{
				// In Console mode, nqcparam.config in the current directory is read without -pf.
				// The ServiceHost start does not pick it up.
				File.WriteAllText("nqcparam.config", "-lni -from console");
				Assert.Equal(new[] { "console" }, Start(NQHostMode.Console, null).GetCmdLineParam("from"));
				Assert.Null(Start(NQHostMode.ServiceHost, null, "-lni").GetCmdLineParam("from"));
			}
			finally
			{
				Directory.SetCurrentDirectory(cwd);
			}
		}

		[Fact]
		public void InvokeQuitAndLifecycleEvents()
		{
			NQServiceInfo withMethods = TestLoader.Info(typeof(MethodService));
			// The info names Start and Stop as the methods that InvokeService and QuitService call
			// on MethodService.
			withMethods.InvokeMethod = typeof(MethodService).GetMethod("Start");
			withMethods.QuitMethod = typeof(MethodService).GetMethod("Stop");
			TestLoader.Set(withMethods, TestLoader.Info(typeof(PostInitService)), TestLoader.Info(typeof(SingletonService), true));
			NQServiceManagerImpl manager = Start(NQHostMode.Console, new TestLoader(), "-lni");
			List<object> created = new List<object>();
			List<Type> destroyed = new List<Type>();
			object reached = null;
			manager.ServiceCreated += (sender, e) => created.Add(e.Service);
			// While the singletons load, the one just created is reachable from ServiceCreated.
			manager.ServiceCreated += (sender, e) => { if (e.Service is SingletonService) reached = manager.GetService<object>(typeof(SingletonService)); };
			manager.ServiceDestroyed += (sender, e) => destroyed.Add(e.ServiceInterface);
			manager.LoadComponents();
			manager.LoadServices();
			// The handler got the instance that GetService serves later, so the singleton is
			// registered before ServiceCreated fires.
			Assert.Same(manager.GetService<object>(typeof(SingletonService)), reached);

			object methods = manager.CreateService<object>(typeof(MethodService));
			manager.InvokeService(methods);
			manager.QuitService(methods);
			manager.QuitService(manager.CreateService<object>(typeof(PostInitService)));
			// Only Init is recorded during LoadServices, then Start and Stop through the info's
			// methods, then Quit for the PostInitService instance.
			Assert.Equal(new[] { "Init", "Start", "Stop", "Quit" }, Probe.Calls);
			Assert.Contains(methods, created);

			bool asked = false;
			// A handler that cancels keeps the process running.
			manager.AppExitRequested += (sender, e) => { asked = true; e.Cancel = true; };
			// ExitApplication raises AppExitRequested. The handler sets Cancel, which keeps the
			// test process alive.
			manager.ExitApplication();
			Assert.True(asked);

			manager.DestroyServices();
			// Only the singleton is reported as destroyed, not the instances made with
			// CreateService.
			Assert.Equal(new[] { typeof(SingletonService) }, destroyed);
		}

		[Fact]
		public void Queries()
		{
			NQServiceManagerImpl manager = Load();
			Assert.Contains("JallaVioNQ.Tests", manager.GetComponentList());
			Assert.Contains(typeof(SingletonService), manager.GetServiceList());
			Assert.Contains("Tests/Plugins", manager.GetAllAttachLists());
			Assert.True(manager.IsServiceRunning(typeof(SingletonService)));
			// A running singleton counts as not creatable. An ordinary service is creatable but
			// never counts as running.
			Assert.False(manager.IsServiceCreatable(typeof(SingletonService)));
			Assert.True(manager.IsServiceCreatable(typeof(BaseService)));
			Assert.False(manager.IsServiceRunning(typeof(BaseService)));
			Assert.Equal("JallaVioNQ.Tests", manager.GetServiceInfo(typeof(BaseService)).ParentComponent);
			Assert.Null(manager.GetServiceInfo(typeof(string)));
			Assert.Null(manager.GetComponentInfo("Nope"));
			Assert.Same(manager.GetServiceInfo(typeof(SingletonService)),
				manager.GetServiceInfoFromObject(manager.GetService<object>(typeof(SingletonService))));
			// IsServiceOfType answers by assignability: BestService is a BaseService, and
			// SingletonService is an IDisposable while BaseService is not.
			Assert.True(manager.IsServiceOfType(typeof(BestService), typeof(BaseService)));
			Assert.True(manager.IsServiceOfType(typeof(SingletonService), typeof(IDisposable)));
			Assert.False(manager.IsServiceOfType(typeof(BaseService), typeof(IDisposable)));
			Assert.Equal(42, manager.InvokeSyncMethod<int, int>(x => x * 2, 21));
			// With version details present, the string reads "Name text (Build: version)". The
			// core assembly yields only the given name.
			Assert.Equal("Tests 2.1 beta (Build: 1.0.0.0)", manager.GetAssemblyVersionString(typeof(Probe).Assembly, "Tests"));
			Assert.Equal("Core", manager.GetAssemblyVersionString(typeof(NQServiceManager).Assembly, "Core"));
			Assert.Equal("(c) Test Makers. All rights reserved.", manager.GetAssemblyCopyright(typeof(Probe).Assembly));
		}
	}
}
