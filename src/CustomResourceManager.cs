using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace ZalriNia.CameraStatusReport {
	/// <summary>
	/// The resource manager that Properties.Resources creates.
	/// </summary>
	public class CustomResourceManager : ResourceManager {
		public CustomResourceManager(string baseName, Assembly assembly) : base(baseName, assembly) {
		}
	}

	/// <summary>
	/// The resource manager that the forms' InitializeComponent creates.
	/// </summary>
	public class CustomComponentResourceManager : ComponentResourceManager {
		public CustomComponentResourceManager(Type type) : base(type) {
		}
	}
}
