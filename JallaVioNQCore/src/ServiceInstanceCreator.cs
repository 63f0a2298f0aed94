using System;
using System.Reflection;

namespace JallaVio.NQ.Core {
	public interface INQServiceInstanceCreator {
		void Initialize( INQServiceInfo serviceInfo );
		T CreateInstance<T>( Type[] cctorParamTypes, object[] constructorParams );
	}

	/// <summary>
	/// Standard-Instanz-Ersteller: erzeugt ServiceType über den zu den Parametertypen passenden
	/// Konstruktor und ruft INQService.InitService der neuen Instanz auf.
	/// </summary>
	public class ServiceInstanceCreator : INQServiceInstanceCreator {
		private INQServiceInfo _serviceInfo;

		public void Initialize( INQServiceInfo serviceInfo ) {
			_serviceInfo = serviceInfo;
		}

		public T CreateInstance<T>( Type[] cctorParamTypes, object[] constructorParams ) {
			ConstructorInfo ctor = _serviceInfo.ServiceType.GetConstructor( cctorParamTypes ?? Type.EmptyTypes );
			if ( ctor == null ) {
				throw new MissingMethodException( _serviceInfo.ServiceType.FullName, ".ctor" );
			}

			// A throwing constructor surfaces as TargetInvocationException, which the manager unwraps.
			object instance = ctor.Invoke( constructorParams );
			if ( instance is INQService ) {
				( ( INQService )instance ).InitService();
			}

			return ( T )instance;
		}
	}
}
