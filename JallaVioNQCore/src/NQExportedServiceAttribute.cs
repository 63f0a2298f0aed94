using System;

namespace JallaVio.NQ.Core {
	/// <summary>
	/// Markiert eine Klasse als Service, den der Standard-Component-Loader exportiert.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class )]
	public class NQExportedServiceAttribute : Attribute {
		public NQExportedServiceAttribute() {
		}

		public NQExportedServiceAttribute( string name ) {
			Name = name;
		}

		public string Name { get; private set; }
		public NQHostMode Category { get; set; }
		public bool SingleInstance { get; set; }
	}

	/// <summary>
	/// Hängt den Service an die angegebene Attach-Liste an.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
	public class NQServiceAttachmentAttribute : Attribute {
		public NQServiceAttachmentAttribute( string attachList ) {
			AttachList = attachList;
		}

		public string AttachList { get; private set; }
	}
}
