/*
 * Runs the AsmVersionUpdater tool's entry point against a temporary source file and version XML,
 * then checks how the file's version strings and the stored old version were rewritten. Each test
 * writes an XML with an oldversion and a newversion element. The new version may contain *inc* or
 * *date* placeholders, and the assertions show how these resolve against the old version. The
 * cases cover C# and C++ AssemblyInfo files, resource scripts, and configuration filtering.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace JallaVio.NQ.Tests
{
	/// <summary>AsmVersionUpdater's Program.Main on files each test writes.</summary>
	public class AsmVersionUpdaterTests
	{
		/// <summary>
		/// Month times 100 plus day, so month 3, day 23 gives 323. A *date* build is expected to
		/// equal this number or this number plus 1200.
		/// </summary>
		private static readonly int Today = DateTime.Today.Month * 100 + DateTime.Today.Day;

		private static XElement Version(string name, string version, string verstr)
		{
			// Expects exactly four dot-separated parts, and any part may be a placeholder such as
			// *inc*.
			string[] parts = version.Split('.');
			return new XElement(name, new XAttribute("major", parts[0]), new XAttribute("minor", parts[1]),
				new XAttribute("build", parts[2]), new XAttribute("rev", parts[3]), new XAttribute("verstr", verstr));
		}

		/// <summary>Runs the tool; returns the rewritten file and the version stored in the XML.</summary>
		private static string[] Run(string kind, string text, string oldVersion, string newVersion,
			string config = "Release", string onlyConfig = null)
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, "file.txt"), xml = Path.Combine(dir, "version.xml");
			XElement root = new XElement("version", Version("oldversion", oldVersion, "1.0 beta"), Version("newversion", newVersion, "1.0 rc"));
			if (onlyConfig != null)
				root.Add(new XAttribute("onlyconfig", onlyConfig));
			root.Save(xml);
			File.WriteAllText(file, text);

			// Runs the tool in-process through its assembly's entry point, with arguments kind,
			// configuration, file and XML path in that order.
			Assembly.Load("AsmVersionUpdater").EntryPoint.Invoke(null, new object[] { new[] { kind, config, file, xml } });

			XElement stored = XElement.Load(xml).Element("oldversion");
			return new[] { File.ReadAllText(file), string.Join(".", (string)stored.Attribute("major"), (string)stored.Attribute("minor"),
				(string)stored.Attribute("build"), (string)stored.Attribute("rev")) };
		}

		[Fact]
		public void CSharpAssemblyInfo()
		{
			string[] result = Run("-ai", "[assembly: AssemblyVersion(\"1.0.5.7\")]\n[assembly: AssemblyDescription(\"V1.0 beta\")]\n",
				"1.0.5.7", "1.0.*inc*.*inc*");
			Assert.Equal("[assembly: AssemblyVersion(\"1.0.6.0\")]\n[assembly: AssemblyDescription(\"V1.0 rc\")]\n", result[0]);
			Assert.Equal("1.0.6.0", result[1]);
		}

		[Fact]
		public void CppAssemblyInfoTakesFixedValues()
		{
			string[] result = Run("-ac", "[assembly:AssemblyVersionAttribute(\"1.0.5.7\")];\n[assembly:AssemblyDescriptionAttribute(\"V1.0 beta\")];\n",
				"1.0.5.7", "2.0.9.3");
			Assert.Equal("[assembly:AssemblyVersionAttribute(\"2.0.9.3\")];\n[assembly:AssemblyDescriptionAttribute(\"V1.0 rc\")];\n", result[0]);
		}

		[Fact]
		public void ResourceScriptIncrementsTheRevisionOfAnUnchangedBuild()
		{
			string rc = " FILEVERSION {0}\n PRODUCTVERSION {0}\n VALUE \"FileVersion\", \"{1}\"\n VALUE \"ProductVersion\", \"{2}\"\n VALUE \"Comments\", \"V{2}\"\n";
			// The build stays 5, so only the revision rises from 7 to 8. FILEVERSION writes it
			// with commas, and the FileVersion string writes it with commas and spaces.
			string[] result = Run("-rc", string.Format(rc, "1,0,5,7", "1, 0, 5, 7", "1.0 beta"), "1.0.5.7", "1.0.5.*inc*");
			Assert.Equal(string.Format(rc, "1,0,5,8", "1, 0, 5, 8", "1.0 rc"), result[0]);
		}

		[Fact]
		public void IncRestartsAtZeroWhenMinorChanges()
		{
			Assert.Equal("1.1.0.0", Run("-ai", "", "1.0.5.7", "1.1.*inc*.*inc*")[1]);
		}

		[Fact]
		public void DateBuildAdds1200OnlyBelowTheStoredBuildOfTheSameMinor()
		{
			// The stored build 9999 with the same minor 0 lies above today's number, so 1200 is
			// added. With minor 1 the plain date number is used.
			Assert.Equal("1.0." + (Today + 1200) + ".0", Run("-ai", "", "1.0.9999.1", "1.0.*date*.0")[1]);
			Assert.Equal("1.1." + Today + ".0", Run("-ai", "", "1.0.9999.1", "1.1.*date*.0")[1]);
		}

		[Fact]
		public void DateBuildWithIncRevisionKeepsRising()
		{
			// When the date build equals the stored build, an *inc* revision goes on from 3 to 4
			// instead of restarting.
			Assert.Equal("1.0." + Today + ".4", Run("-ai", "", "1.0." + Today + ".3", "1.0.*date*.*inc*")[1]);
		}

		[Fact]
		public void OtherConfigurationLeavesBothFilesUntouched()
		{
			// Configuration Debug against onlyconfig Release writes nothing to either file. The
			// second run shows that the configuration match ignores case.
			string[] result = Run("-ai", "[assembly: AssemblyVersion(\"1.0.5.7\")]", "1.0.5.7", "1.0.*inc*.0", "Debug", "Release");
			Assert.Equal("[assembly: AssemblyVersion(\"1.0.5.7\")]", result[0]);
			Assert.Equal("1.0.5.7", result[1]);
			Assert.Equal("1.0.6.0", Run("-ai", "", "1.0.5.7", "1.0.*inc*.0", "RELEASE", "Release")[1]);
		}
	}
}
