/*
 * Finds the components and their services for the service manager by reflection. Every file in
 * ComponentPath that reads as a .NET assembly becomes a component named after its assembly, with
 * that assembly's version. The three loader methods share state and must run in order:
 * LoadComponentData records each name's file, LoadComponentAssemblies loads the file for a chosen
 * component, and LoadServiceData scans only the assemblies loaded so far. In those assemblies,
 * classes marked NQExportedService become services. NQComponentInfo and NQServiceInfo are plain
 * settable holders for the results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace JallaVio.NQ.Core {
	public interface INQComponentLoader {
		IEnumerable<INQComponentInfo> LoadComponentData();
		bool LoadComponentAssemblies( INQComponentInfo component );
		IEnumerable<INQServiceInfo> LoadServiceData();
	}

	/// <summary>
	/// Standard-Component-Loader: jede .NET-Assembly (*.dll, *.exe) im Programmordner ist eine
	/// Komponente; ihre mit [NQExportedService] markierten Klassen sind die Services.
	/// </summary>
	public class NQAttributeBasedComponentLoader : INQComponentLoader {
		private Dictionary<string, string> _componentFiles = new Dictionary<string, string>();
		private List<KeyValuePair<string, Assembly>> _assemblies = new List<KeyValuePair<string, Assembly>>();

		public IEnumerable<INQComponentInfo> LoadComponentData() {
			List<INQComponentInfo> comps = new List<INQComponentInfo>();
			string folder = NQServiceManager.Instance.ComponentPath;

			// The *.dll files are listed before the *.exe files. When both carry the same assembly
			// name, the .dll is kept and the later file is skipped by the ContainsKey check.
			foreach ( string file in Directory.GetFiles( folder, "*.dll" ).Concat( Directory.GetFiles( folder, "*.exe" ) ) ) {
				try {
					// GetAssemblyName reads the assembly's name and version from its file. It
					// throws for native or unreadable files, which the catch below turns into "not
					// a component".
					AssemblyName an = AssemblyName.GetAssemblyName( file );
					if ( !_componentFiles.ContainsKey( an.Name ) ) {
						_componentFiles.Add( an.Name, file );
						comps.Add( new NQComponentInfo { Name = an.Name, Version = an.Version } );
					}
				}
				catch ( Exception ) {
					// No .NET assembly: not a component.
				}
			}

			return comps;
		}

		public bool LoadComponentAssemblies( INQComponentInfo component ) {
			try {
				// The dictionary lookup throws KeyNotFoundException for a name LoadComponentData
				// did not record. The catch reports that as false, the same as any failed load.
				_assemblies.Add( new KeyValuePair<string, Assembly>( component.Name,
					Assembly.LoadFrom( _componentFiles[component.Name] ) ) );
				return true;
			}
			catch ( Exception ) {
				return false;
			}
		}

		public IEnumerable<INQServiceInfo> LoadServiceData() {
			List<INQServiceInfo> servs = new List<INQServiceInfo>();

			foreach ( KeyValuePair<string, Assembly> comp in _assemblies ) {
				Type[] types;
				try {
					types = comp.Value.GetTypes();
				}
				catch ( ReflectionTypeLoadException ex ) {
					// On a partial load, ex.Types holds null for each type that failed. Those
					// nulls are filtered out below, so the loadable services of the assembly are
					// still found.
					types = ex.Types;
				}
				catch ( Exception ) {
					continue;
				}

				foreach ( Type t in types.Where( t => t != null ) ) {
					try {
						NQExportedServiceAttribute exported = ( NQExportedServiceAttribute )Attribute.GetCustomAttribute(
							t, typeof( NQExportedServiceAttribute ), false );
						if ( exported != null ) {
							NQServiceSubstituteAttribute substitute = ( NQServiceSubstituteAttribute )Attribute.GetCustomAttribute(
								t, typeof( NQServiceSubstituteAttribute ), false );
							// Each exported class serves as its own interface and type.
							// Substitutes stays null without NQServiceSubstitute, and AttachedTo
							// gets one entry per NQServiceAttachment attribute, so two attributes
							// give two lists.
							servs.Add( new NQServiceInfo {
								ParentComponent = comp.Key,
								ServiceCategory = exported.Category,
								ServiceInterface = t,
								ServiceType = t,
								SingleInstance = exported.SingleInstance,
								Substitutes = substitute != null ? substitute.ServiceList : null,
								AttachedTo = t.GetCustomAttributes( typeof( NQServiceAttachmentAttribute ), false )
									.Cast<NQServiceAttachmentAttribute>().Select( a => a.AttachList ).ToArray()
							} );
						}
					}
					catch ( Exception ) {
						// A type whose attributes can't load is skipped.
					}
				}
			}

			return servs;
		}
	}

	public class NQComponentInfo : INQComponentInfo {
		public string Name { get; set; }
		public NQHostMode Category { get; set; }
		public IEnumerable<INQComponentRequirement> Requires { get; set; }
		public Version Version { get; set; }
		public IEnumerable<INQComponentRequirement> Compatibility { get; set; }
		public bool NoAutoLoad { get; set; }
	}

	public class NQServiceInfo : INQServiceInfo {
		public string ParentComponent { get; set; }
		public IEnumerable<INQComponentRequirement> Requires { get; set; }
		public NQHostMode ServiceCategory { get; set; }
		public Type ServiceInterface { get; set; }
		public Type ServiceType { get; set; }
		public bool SingleInstance { get; set; }
		public IEnumerable<Type> Substitutes { get; set; }
		public IEnumerable<string> AttachedTo { get; set; }
		public MethodInfo InvokeMethod { get; set; }
		public MethodInfo QuitMethod { get; set; }
	}
}
