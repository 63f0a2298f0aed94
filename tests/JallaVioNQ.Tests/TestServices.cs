/*
 * Test fixtures for NQServiceManager: service classes that record each call by adding a fixed
 * string to a shared static list, plus a loader that gives the manager the component and service
 * infos a test sets. Tests reset Probe.Calls and then read the order of its entries to see what
 * the manager did. Because Probe and TestLoader hold static state, test parallelization is
 * disabled for the whole assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using JallaVio.NQ.Core;
using Xunit;

// The tests share NQServiceManager's static implementation.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: AssemblyDescription("V2.1 beta")]
[assembly: AssemblyCopyright("(c) Test Makers")]

namespace JallaVio.NQ.Tests
{
	/// <summary>What the services below did; reset by each test.</summary>
	public static class Probe
	{
		/// <summary>
		/// Static, so entries stay from one test to the next until a test resets the list.
		/// </summary>
		public static List<string> Calls = new List<string>();

		/// <summary>Reads a log file that a manager still holds open.</summary>
		public static string ReadShared(string path)
		{
			// FileShare.ReadWrite lets this open succeed while another handle still has the file
			// open for writing, and disposing the reader also closes the stream.
			using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				return reader.ReadToEnd();
		}
	}

	/// <summary>
	/// Init, Destroy and Dispose each record their own entry, so a test can see which of the three
	/// ran and in what order.
	/// </summary>
	[NQExportedService(SingleInstance = true)]
	public class SingletonService : INQService, IDisposable
	{
		public void InitService() { Probe.Calls.Add("Init"); }
		public void DestroyService() { Probe.Calls.Add("Destroy"); }
		public void Dispose() { Probe.Calls.Add("Dispose"); }
	}

	/// <summary>
	/// Attached to two paths, so it can be found under either one.
	/// </summary>
	[NQExportedService]
	[NQServiceAttachment("JallaVio.NQ.Core.ServiceManager/PostServiceInit")]
	[NQServiceAttachment("Tests/Plugins")]
	public class PostInitService : INQInvokableService
	{
		public void InvokeService() { Probe.Calls.Add("PostServiceInit"); }
		public void QuitService() { Probe.Calls.Add("Quit"); }
	}

	[NQExportedService]
	[NQServiceAttachment("JallaVio.NQ.Core.ServiceManager/PostServiceInit2")]
	public class PostInit2Service : INQInvokableService
	{
		public void InvokeService() { Probe.Calls.Add("PostServiceInit2"); }
		public void QuitService() { }
	}

	/// <summary>Named with -is by the host tests.</summary>
	[NQExportedService]
	public class IsProbe : INQInvokableService
	{
		public void InvokeService()
		{
			Probe.Calls.Add("IsProbe");
			// Uses the manager's static Instance, so running this probe also writes one Info
			// message to the manager's log.
			NQServiceManager.Instance.LogMessage(NQLogType.Info, "probe ran");
		}
		public void QuitService() { }
	}

	[NQExportedService]
	public class ThrowingProbe
	{
		/// <summary>
		/// The constructor always throws, so every attempt to create this service fails.
		/// </summary>
		public ThrowingProbe() { throw new InvalidOperationException("probe failed"); }
	}

	[NQExportedService]
	public class BaseService { }

	[NQExportedService]
	[NQServiceSubstitute(typeof(BaseService))]
	public class BetterService : BaseService { }

	/// <summary>
	/// Together with BetterService this forms a chain: Best substitutes Better, which substitutes
	/// Base, and each subclasses the type it replaces.
	/// </summary>
	[NQExportedService]
	[NQServiceSubstitute(typeof(BetterService))]
	public class BestService : BetterService { }

	[NQExportedService]
	public class DependentService : INQDependentService<string>, INQDependentService2<string, int>
	{
		public string Host;
		public void InitDependent(string dependent) { Host = dependent; }
		/// <summary>
		/// The two values are joined as strings, so "host" and 3 give "host3".
		/// </summary>
		public void InitDependent(string dep1, int dep2) { Host = dep1 + dep2; }
	}

	[NQExportedService]
	public class CtorDependentService
	{
		public string Host;
		public CtorDependentService(string host) { Host = host; }
		/// <summary>
		/// Like InitDependent, ("host", 3) sets Host to "host3".
		/// </summary>
		public CtorDependentService(string host, int count) { Host = host + count; }
	}

	/// <summary>Given to the manager only by TestLoader, with its methods in the service info.</summary>
	public class MethodService
	{
		public void Start() { Probe.Calls.Add("Start"); }
		public void Stop() { Probe.Calls.Add("Stop"); }
	}

	/// <summary>A singleton that reaches another singleton in its constructor (TestLoader only).</summary>
	public class ReachingSingleton
	{
		/// <summary>
		/// Asks for SingletonService while this object is still being constructed.
		/// </summary>
		public ReachingSingleton() { NQServiceManager.Instance.GetService<object>(typeof(SingletonService)); }
	}

	public class Requirement : INQComponentRequirement
	{
		public string ComponentName { get; set; }
		public Version Version { get; set; }
		public NQCondition Condition { get; set; }
	}

	/// <summary>Hands the manager the components and service infos a test sets.</summary>
	public class TestLoader : INQComponentLoader
	{
		public static List<INQComponentInfo> Components = new List<INQComponentInfo>();
		public static List<INQServiceInfo> Services = new List<INQServiceInfo>();

		public IEnumerable<INQComponentInfo> LoadComponentData() { return Components; }
		/// <summary>
		/// Returns true without loading anything.
		/// </summary>
		public bool LoadComponentAssemblies(INQComponentInfo component) { return true; }
		public IEnumerable<INQServiceInfo> LoadServiceData() { return Services; }

		public static NQServiceInfo Info(Type type, bool singleInstance = false)
		{
			// The interface and the type are both the given type, and the parent is "Tests", the
			// component that Set registers.
			return new NQServiceInfo { ParentComponent = "Tests", ServiceInterface = type, ServiceType = type, SingleInstance = singleInstance };
		}

		public static void Set(params INQServiceInfo[] services)
		{
			// Replaces both lists, so nothing carries over from an earlier Set call.
			Components = new List<INQComponentInfo> { new NQComponentInfo { Name = "Tests", Version = new Version(1, 0) } };
			Services = new List<INQServiceInfo>(services);
		}
	}
}
