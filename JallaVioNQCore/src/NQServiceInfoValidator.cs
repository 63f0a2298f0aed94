/*
 * Checks the service definitions gathered by the manager and returns one
 * NQServiceDefinitionException per fault instead of throwing; an empty result means nothing was
 * found. Two rules are checked. First, each implementing type must be assignable to its service.
 * Second, each substitution must name a type compatible with the replaced service and must not
 * lead back into itself.
 */
using System;
using System.Collections.Generic;

namespace JallaVio.NQ.Core {
	/// <summary>
	/// Prüft die geladenen Service-Definitionen; jede fehlerhafte Definition wird mit Grund und
	/// Meldung geliefert.
	/// </summary>
	internal class NQServiceInfoValidator {
		private Dictionary<Type, INQServiceInfo> _serviceInfos;
		private Dictionary<Type, Type> _substitutions;

		public NQServiceInfoValidator( Dictionary<Type, INQServiceInfo> serviceInfos,
			Dictionary<Type, Type> substitutions, Dictionary<string, IList<Type>> attachLists ) {
			_serviceInfos = serviceInfos;
			_substitutions = substitutions;
		}

		public IEnumerable<NQServiceDefinitionException> CheckServiceConsistency() {
			List<NQServiceDefinitionException> faulty = new List<NQServiceDefinitionException>();

			foreach ( INQServiceInfo si in _serviceInfos.Values ) {
				if ( !si.ServiceInterface.IsAssignableFrom( si.ServiceType ) ) {
					faulty.Add( new NQServiceDefinitionException( NQErrorReason.InvalidServiceType,
						si.ServiceType + " does not implement the service " + si.ServiceInterface + "." ) );
				}
			}

			foreach ( KeyValuePair<Type, Type> subst in _substitutions ) {
				// Assumes each substituting type has a definition of its own; otherwise this
				// lookup throws KeyNotFoundException.
				if ( !subst.Key.IsAssignableFrom( _serviceInfos[subst.Value].ServiceType ) ) {
					faulty.Add( new NQServiceDefinitionException( NQErrorReason.InvalidSubstitute,
						subst.Value + " can't substitute " + subst.Key + ": it is no " + subst.Key.Name + "." ) );
				}

				// Follow the chain as GetSubstitutingService does; a type met twice closes a loop.
				HashSet<Type> chain = new HashSet<Type>();
				// Example with A→B and B→A: starting at A, the chain collects A and then B.
				// Reaching A again makes Add fail, so the loop is reported once for each key on
				// it. A self-substitution A→A fails on the second step.
				Type t = subst.Key;
				while ( _substitutions.ContainsKey( t ) ) {
					if ( !chain.Add( t ) ) {
						faulty.Add( new NQServiceDefinitionException( NQErrorReason.CyclicSubstitution,
							"The substitution of " + subst.Key + " loops." ) );
						break;
					}
					t = _substitutions[t];
				}
			}

			return faulty;
		}
	}
}
