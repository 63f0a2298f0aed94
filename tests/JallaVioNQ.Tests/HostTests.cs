/*
 * Runs each host's entry point in-process by reflection with console output captured, then checks
 * the Probe.Calls record and the logged text. The constructor clears Probe.Calls before each test,
 * as xUnit creates a new instance per test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace JallaVio.NQ.Tests
{
	/// <summary>
	/// Each host through its Main as the exe joins it; the hosts load the components lying
	/// beside the tests, this assembly among them.
	/// </summary>
	public class HostTests
	{
		private const string IsProbeName = "JallaVio.NQ.Tests.IsProbe,JallaVioNQ.Tests";

		public HostTests()
		{
			Probe.Calls.Clear();
		}

		/// <summary>
		/// Console.Out is swapped for a StringWriter and restored in finally, so a throwing Main
		/// (surfacing as TargetInvocationException) still leaves later tests writing to the real
		/// console.
		/// </summary>
		private static string RunMain(string assembly, params string[] args)
		{
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			try
			{
				Assembly.Load(assembly).EntryPoint.Invoke(null, new object[] { args });
			}
			finally
			{
				Console.SetOut(console);
			}
			return output.ToString();
		}

		[Fact]
		public void ConsoleHostRunsTheNamedServiceOnceAndLogsToTheFile()
		{
			string file = Path.GetTempFileName();
			RunMain("JallaVioNQConsoleHost", "-lf", file, "-Li", "-is", IsProbeName);
			// Filtering to "IsProbe" entries and comparing with a one-element array asserts the
			// service ran exactly once.
			Assert.Equal(new[] { "IsProbe" }, Probe.Calls.Where(c => c == "IsProbe"));
			Assert.Contains("] [<Base code>] INFO: probe ran", Probe.ReadShared(file));
		}

		[Fact]
		public void ConsoleHostPrintsAFailureAndStillDestroysTheServices()
		{
			string output = RunMain("JallaVioNQConsoleHost", "-lni", "-is", "JallaVio.NQ.Tests.ThrowingProbe,JallaVioNQ.Tests");
			Assert.Contains("System.InvalidOperationException: probe failed", output);
			Assert.Contains("Dispose", Probe.Calls);
		}

		[Fact]
		public void ServiceHostPrintsEachDeliveredMessage()
		{
			string output = RunMain("JallaVioNQHost", "-lni", "-li", "-is", IsProbeName);
			Assert.Matches(@"(?m)^\[[^\]]+\] INFO: probe ran\r?$", output);
			Assert.Equal(new[] { "IsProbe" }, Probe.Calls.Where(c => c == "IsProbe"));
		}

		[Fact]
		public void GuiHostRunsTheNamedServiceAndReturns()
		{
			// Logs no Error: JallaVio.NQ.UILogService would wait for a click on its message box.
			RunMain("JallaVioNQ", "-lni", "-is", IsProbeName);
			// Entries starting with "Post" are dropped so the assertion pins only the order of the
			// remaining calls.
			Assert.Equal(new[] { "Init", "IsProbe", "Destroy", "Dispose" }, Probe.Calls.Where(c => !c.StartsWith("Post")));
		}
	}
}
