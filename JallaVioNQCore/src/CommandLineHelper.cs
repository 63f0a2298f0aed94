using System;
using System.Collections.Generic;
using System.IO;

namespace JallaVio.NQ.Core.Utility {
	/// <summary>
	/// Liest die Parameter "-name wert wert ..." aus der Parameterdatei (falls vorhanden) und
	/// aus der Command-Line; die Parameter der Command-Line ersetzen die der Datei.
	/// </summary>
	public class CommandLineHelper {
		private Dictionary<string, List<string>> _params = new Dictionary<string, List<string>>();

		public CommandLineHelper( string[] args, string configFile ) {
			if ( File.Exists( configFile ) ) {
				Parse( File.ReadAllText( configFile ).Split( ( char[] )null, StringSplitOptions.RemoveEmptyEntries ) );
			}
			Parse( args );
		}

		public bool IsCmdLineParamSet( string name ) {
			return _params.ContainsKey( name );
		}

		public string[] this[string name] {
			get {
				return _params[name].ToArray();
			}
		}

		private void Parse( string[] tokens ) {
			List<string> values = null;
			foreach ( string token in tokens ) {
				if ( token.Length > 1 && token[0] == '-' ) {
					values = new List<string>();
					_params[token.Substring( 1 )] = values;
				}
				else if ( values != null ) {
					values.Add( token );
				}
			}
		}
	}
}
