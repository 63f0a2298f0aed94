using System;
using System.Collections.Generic;
using System.Reflection;

namespace JallaVio.NQ.Core {
	public interface INQComponentInfo {
		string Name { get; }
		/// <summary>
		/// Undetermined: die Komponente wird in jedem Host-Modus geladen.
		/// </summary>
		NQHostMode Category { get; }
		IEnumerable<INQComponentRequirement> Requires { get; }
		Version Version { get; }
		/// <summary>
		/// Versionen, zu denen diese Komponente kompatibel ist; jeder Eintrag prüft die
		/// angeforderte Version gegen seine Bedingung.
		/// </summary>
		IEnumerable<INQComponentRequirement> Compatibility { get; }
		/// <summary>
		/// Die Komponente wird nur mit dem Parameter "ca" geladen.
		/// </summary>
		bool NoAutoLoad { get; }
	}

	public interface INQComponentRequirement {
		string ComponentName { get; }
		/// <summary>
		/// Null: nur das Vorhandensein der Komponente wird geprüft.
		/// </summary>
		Version Version { get; }
		NQCondition Condition { get; }
	}

	public interface INQServiceInfo {
		string ParentComponent { get; }
		IEnumerable<INQComponentRequirement> Requires { get; }
		NQHostMode ServiceCategory { get; }
		Type ServiceInterface { get; }
		Type ServiceType { get; }
		bool SingleInstance { get; }
		IEnumerable<Type> Substitutes { get; }
		IEnumerable<string> AttachedTo { get; }
		MethodInfo InvokeMethod { get; }
		MethodInfo QuitMethod { get; }
	}

	public enum NQCondition {
		Equal,
		NotEqual,
		Less,
		LessOrEqual,
		Greater,
		GreaterOrEqual
	}

	public static class NQComparer<T> where T : IComparable<T> {
		/// <summary>
		/// Prüft "left condition right", z. B. geladene Version GreaterOrEqual geforderte Version.
		/// </summary>
		public static bool CheckCondition( T left, NQCondition condition, T right ) {
			int c = left.CompareTo( right );
			switch ( condition ) {
				case NQCondition.Equal:
					return c == 0;
				case NQCondition.NotEqual:
					return c != 0;
				case NQCondition.Less:
					return c < 0;
				case NQCondition.LessOrEqual:
					return c <= 0;
				case NQCondition.Greater:
					return c > 0;
				default:
					return c >= 0;
			}
		}
	}
}
